namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Host-reported state of one network adapter.
/// </summary>
public class NetworkAdapterInfo
{
    /// <summary>
    /// Inclusive upper bound for a route metric (the UInt16 maximum).
    /// </summary>
    public const int MaxRouteMetric = 65535;

    public string Id { get; set; } = string.Empty;
    public string Label { get; set; } = string.Empty;                    // Human-readable display name
    public NetworkAdapterKind Kind { get; set; }
    public bool IsUsb { get; set; }
    public bool Connected { get; set; }
    public string InterfaceName { get; set; } = string.Empty;            // Actual adapter name as seen on the host
    public string Driver { get; set; } = string.Empty;

    // Live addressing as the host reports it.
    public bool UseDHCP { get; set; } = true;
    public string Address { get; set; }
    /// <summary>
    /// Prefix length, e.g. 24 for a /24 network.
    /// </summary>
    public int NetmaskLength { get; set; }
    public string Gateway { get; set; }

    /// <summary>
    /// Metric currently effective on this interface's own default route (null when this interface has
    /// none).
    /// </summary>
    public int? RouteMetric { get; set; }

    /// <summary>
    /// The system's own default-route metric for this adapter; null where no such route exists.
    /// </summary>
    public int? DefaultRouteMetric { get; set; }

    /// <summary>
    /// Wi-Fi only: the network this adapter is currently associated with; null when nothing is joined.
    /// </summary>
    public string ActiveSsid { get; set; }

    /// <summary>Wi-Fi only: the associated network's signal strength.</summary>
    public int Strength { get; set; }
}
