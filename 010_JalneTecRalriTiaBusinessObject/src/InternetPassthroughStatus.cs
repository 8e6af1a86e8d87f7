namespace JalneTec.RalriTia.BusinessObject;

using System;

/// <summary>
/// API result for an Internet passthrough state and live reachability.
/// </summary>
public class InternetPassthroughStatus
{
    /// <summary>
    /// Whether passthrough can be used on this unit at all; the rest only matters when it is.
    /// </summary>
    public bool Supported { get; set; }

    public bool Active { get; set; }

    /// <summary>The Helper address which passthrough is taken through</summary>
    public string HelperAddress { get; set; }
    public int HelperPort { get; set; }

    /// <summary>When passthrough was enabled</summary>
    public DateTime? ActivatedUtc { get; set; }

    /// <summary>
    /// Live reachability results for the helper and for the internet.
    /// </summary>
    public bool HelperReachable { get; set; }
    public bool InternetReachable { get; set; }

    public bool VpnConnected { get; set; }

    public bool AlreadyOnline { get; set; }
}
