/*
 * Holds host details: supervisor and OS versions, app commit, device name, VPN state and optional
 * string tags.
 */
namespace JalneTec.RalriTia.BusinessObject;

public class HostInfo
{
    public string? SupervisorVersion { get; set; }
    public string? OSVersion { get; set; }
    public string? DeviceName { get; set; }
    public bool VpnEnabled { get; set; }
    public bool VpnConnected { get; set; }

    public string? AppCommitId { get; set; }

    public IDictionary<string, string>? Tags { get; set; }
}
