namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the main-page status snapshot of one of this unit's adapters.
    /// </summary>
    public class NetworkAdapterModel
    {

        /// <summary>
        ///   Gets or sets the adapter's opaque id; echoed back on the IP-config call.
        /// </summary>
        public string Id { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the operator-facing adapter label.
        /// </summary>
        public string Label { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the OS interface name (eth0, wlan0, enx..., etc.), for reference only.
        /// </summary>
        public string InterfaceName { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the reportable driver name (e.g.: iwlwifi, mt7921u, r8152), or empty when unknown.
        /// </summary>
        public string Driver { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets a value indicating whether this adapter is attached over USB rather than being a built-in.
        /// </summary>
        public bool IsUsb { get; set; }

        /// <summary>
        ///   Gets or sets the kind of adapter: "WiFi" or "Ethernet".
        /// </summary>
        public string Kind { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets a value indicating whether the adapter is linked (media connected) or not.
        /// </summary>
        public bool Connected { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the adapter is currently DHCP-configured.
        /// </summary>
        public bool UseDHCP { get; set; }

        /// <summary>
        ///   Gets or sets the adapter's own current IPv4 address, if any.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        ///   Gets or sets the adapter's own current netmask length (CIDR).
        /// </summary>
        public int NetmaskLength { get; set; }

        /// <summary>
        ///   Gets or sets the unit's default gateway only when it's egressing through this adapter, if any.
        /// </summary>
        public string Gateway { get; set; }

        /// <summary>
        ///   Gets or sets the adapter's current default-route metric
        ///   (or null when there is no active L3 connection).
        /// </summary>
        public int? RouteMetric { get; set; }

        /// <summary>
        ///   Gets or sets the adapter's static metric (DefaultRouteMetric).
        /// </summary>
        public int? DefaultRouteMetric { get; set; }

        /// <summary>
        ///   Gets or sets the SSID of the currently-connected network (Wi-Fi adapters only; null otherwise, or when not associated).
        /// </summary>
        public string ActiveSsid { get; set; }

        /// <summary>
        ///   Gets or sets the Wi-Fi signal strength as a percentage 0-100 (0 when not associated or for Ethernet).
        /// </summary>
        public int Strength { get; set; }

    }
}
