namespace JalneTec.RalriTia.BusinessObject.AuditModels
{
    /// <summary>
    /// The details of an audit entry, stored as JSON with it.
    /// </summary>
    public interface IAuditModel
    {
    }

    /// <summary>An item that was changed or deleted: its id, name and anything else worth keeping.</summary>
    public class DataEntity : IAuditModel
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public object Extra { get; set; }
    }

    /// <summary>A backup that was started or finished, and where it went.</summary>
    public class Backup : IAuditModel
    {
        public BackupDestinationTypes DestinationType { get; set; }
        public string Filename { get; set; }
    }

    /// <summary>A cue that was played.</summary>
    public class PlayCue : IAuditModel
    {
        public int InternalId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }

    /// <summary>A timeline that was played.</summary>
    public class PlayTimeline : IAuditModel
    {
        public int InternalId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
