namespace JalneTec.RalriTia.Models;

/// <summary>
/// Remembers the network configuration JalneTec overwrote to put a Linux node on the Internet through
/// another node, so passthrough can be deactivated and the original addresses restored.
/// </summary>
public class InternetPassthroughState
{
    /// <summary>Node running the NAT helper that passthrough points at.</summary>
    public string HelperAddress { get; set; }

    /// <summary>
    /// Port the NAT helper listens on.
    /// </summary>
    public int HelperPort { get; set; }

    /// <summary>When passthrough was activated, UTC.</summary>
    public System.DateTime ActivatedUtc { get; set; }

    // The profile JalneTec edited and what was there before it touched anything, so deactivation can put
    // them back.
    public string ProfileName { get; set; }

    /// <summary>
    /// These values are put back on deactivation, so they must be read before the profile is
    /// changed.
    /// </summary>
    public string OriginalProfileUuid { get; set; }
    public bool OriginalUseDHCP { get; set; }
    public string OriginalAddress { get; set; }
    public int OriginalNetmaskLength { get; set; }
    public string OriginalGateway { get; set; }
}
