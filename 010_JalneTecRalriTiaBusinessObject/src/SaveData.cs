namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// The outcome of a save: the id and code of the stored item and when it was created and last changed.
    /// </summary>
    public class SaveData : DataEntity
    {
        public int Id { get; set; }

        public string Code { get; set; }

        public GenericValueSetting Value { get; set; }

        public SaveData()
        {
        }

        public SaveData(int id, DateTimeOffset created, DateTimeOffset? lastModified = null)
        {
            Id = id;
            Created = created;
            LastModified = lastModified;
        }

        public SaveData(int id, string code, DateTimeOffset created, DateTimeOffset? lastModified = null)
            : this(id, created, lastModified)
        {
            Code = code;
        }
    }
}
