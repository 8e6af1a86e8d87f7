namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A user script and the events it runs on.
    /// </summary>
    public class Script : DataEntity
    {
        public int ScriptId { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }
        public string Description { get; set; }
        public bool Enabled { get; set; }
        public string Source { get; set; }
        public int? TimeoutSeconds { get; set; }
        public List<ScriptEventTypes> RunOn { get; set; } = new();
    }
}
