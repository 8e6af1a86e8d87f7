namespace JalneTec.RalriTia.Services;

/// <summary>
/// A request to open one tunnelled HTTP request.
/// </summary>
public class TunnelNotification
{
    /// <summary>
    /// Identifies the one tunnelled request this notification asks to open.
    /// </summary>
    public Guid RequestId { get; set; }
    public string Method { get; set; }
    public string Path { get; set; }
    public bool IsWebSocket { get; set; }
}
