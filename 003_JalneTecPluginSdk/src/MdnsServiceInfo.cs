using System.Collections.Generic;

namespace JalneTec.PluginSdk;

/// <summary>
/// Discovered mDNS service registration. Instance is the service instance name
/// (e.g. <c>"Rainbow._http._tcp.local."</c>); <see cref="Properties"/> mirrors the service's
/// TXT record; <see cref="Hostname"/> and <see cref="Address"/> are populated from the
/// additional A/AAAA record when the responder provides one.
/// </summary>
public sealed record MdnsServiceInfo
{
    /// <summary>
    /// Full instance name including the service type and domain.
    /// </summary>
    public required string InstanceName { get; init; }
    /// <summary>
    /// Hostname and Address stay null when the response has no A or AAAA record.
    /// </summary>
    public string? Hostname { get; init; }
    public string? Address { get; init; }
    public required int Port { get; init; }
    /// <summary>
    /// Required, so a service without TXT entries carries an empty dictionary instead of null.
    /// </summary>
    public required IReadOnlyDictionary<string, string> Properties { get; init; }
}
