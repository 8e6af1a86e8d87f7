/*
 * Audit details for a recorded cue, keeping its id, code and name together.
 */
namespace JalneTec.RalriTia.BusinessObject.AuditModels
{
    /// <summary>A cue that was recorded.</summary>
    public class Recording : IAuditModel
    {
        public int CueId { get; set; }
        public string CueCode { get; set; }
        public string CueName { get; set; }
    }
}
