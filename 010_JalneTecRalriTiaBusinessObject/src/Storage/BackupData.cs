namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// The "backup.id" record of a backup file: where and when it was made, what kind it is and the
/// cues, sounds and timelines it holds.
/// </summary>
public class BackupData
{
    public int SerializationVersion { get; set; }
    public string MachineName { get; set; }
    public DateTimeOffset Timestamp { get; set; }
    public BackupTypes BackupType { get; set; }
    public List<SubItem> Cues { get; set; }
    public List<SubItem> Sounds { get; set; }
    public List<SubItem> Timelines { get; set; }

    /// <summary>
    /// One file in the backup, as it is listed for a restore.
    /// </summary>
    public class SubItem
    {
        public string Name { get; set; }
        public string Folder { get; set; }
        public string Description { get; set; }
        /// <summary>Links a metadata entry with its content entry in the backup.</summary>
        public string ContentHash { get; set; }
        /// <summary>The content file in the backup that belongs to this metadata entry, when known.</summary>
        public string ContentFileName { get; set; }

        public SubItem()
        {
        }

        public SubItem(BackupFile file)
        {
            Name = Path.GetFileName(file.File);
            Folder = file.Folder;
            Description = file.Description;
            ContentHash = file.ContentHash;
        }
    }
}
