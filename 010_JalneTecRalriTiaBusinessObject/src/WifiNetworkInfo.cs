namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A WiFi network seen in a scan.
    /// </summary>
    public class WifiNetworkInfo
    {
        public string Ssid { get; set; }

        /// <summary>Signal strength in percent.</summary>
        public int Strength { get; set; }

        public WifiSecurity Security { get; set; }

        /// <summary>The network the adapter is connected to.</summary>
        public bool Active { get; set; }

        /// <summary>A connection profile for the network is stored on the unit.</summary>
        public bool Saved { get; set; }
    }
}
