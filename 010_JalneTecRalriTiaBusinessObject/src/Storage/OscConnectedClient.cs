namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Describes a connected OSC client observed by OSC 1.1 services.
/// </summary>
public class OscConnectedClient
{
    /// <summary>
    /// Parameterless constructor so the client record can be created by a deserializer.
    /// </summary>
    public OscConnectedClient() { }

    public string SourceIp { get; set; }
    public int SourcePort { get; set; }
    public DateTime? LastSeenUtc { get; set; }
    public bool Subscribed { get; set; }
    public string Name { get; set; }
}
