namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A file or folder in the user's file area, with the actions that can be taken on it.
    /// </summary>
    public class UserFile
    {
        public string Filename { get; set; }
        public string Description { get; set; }
        public bool IsFolder { get; set; }
        public long Bytes { get; set; }
        public List<FileActions> Actions { get; set; } = new();
        public Dictionary<FileActions, string> ActionLabels { get; set; } = new();
    }
}
