using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The result of registering a device, telling it what to do next with the cloud tunnel.
/// </summary>
public class DeviceRegistrationResult
{
    /// <summary>Whether the device should start the tunnel.</summary>
    public bool TunnelEnabled { get; set; }

    /// <summary>The proxy subdomain for the tunnel.</summary>
    public string SubdomainSlug { get; set; }

    /// <summary>True when a WebSocket relay request is queued for the device.</summary>
    public bool QueuedWebSocketRelay { get; set; }
}
