/*
 * An OSC client record holds a name, a source IP or any-source flag, an optional feedback port, a
 * timeout defaulting to 24 hours, and two flags.
 */
namespace JalneTec.RalriTia.BusinessObject;


public class OscClient : DataEntity
{
    public int OscClientId { get; set; }
    public string Name { get; set; }
    public string SourceIp { get; set; }
    public bool AnySource { get; set; }
    public int? FeedbackPort { get; set; }
    public int FeedbackTimeoutHours { get; set; } = 24;
    public bool SendStatusUpdates { get; set; }
    public bool Enabled { get; set; } = true;
}
