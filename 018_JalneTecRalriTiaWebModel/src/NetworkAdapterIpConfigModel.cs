namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the web-friendly IP-configuration request model.
    /// </summary>
    public class NetworkAdapterIpConfigModel
    {

        /// <summary>
        ///   Gets or sets a value indicating whether this adapter should be configured via DHCP.
        /// </summary>
        public bool UseDhcp { get; set; }

        /// <summary>
        ///   Gets or sets the IPv4 address to statically assign when UseDhcp is false; ignored otherwise.
        /// </summary>
        public string Address { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the netmask length (CIDR bits) to statically assign when UseDhcp is false; ignored otherwise.
        /// </summary>
        public int NetmaskLength { get; set; }

        /// <summary>
        ///   Gets or sets the default gateway IPv4 address when UseDhcp is false; ignored otherwise.
        /// </summary>
        public string Gateway { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the adapter's static default-route metric, or null to keep the adapter's existing value.
        /// </summary>
        public int? RouteMetric { get; set; }

        /// <summary>
        ///   Gets or sets the opaque id of the adapter this applies to.
        /// </summary>
        public string AdapterId { get; set; } = string.Empty;
    }
}
