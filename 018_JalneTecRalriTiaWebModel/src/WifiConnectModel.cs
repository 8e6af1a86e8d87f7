namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the request model for joining a Wi-Fi network, or updating an already-saved one.
    /// </summary>
    public class WifiConnectModel
    {

        /// <summary>
        ///   Gets or sets the SSID to join.
        /// </summary>
        public string Ssid { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the passphrase.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the SSID is hidden (not broadcast).
        /// </summary>
        public bool Hidden { get; set; }

        /// <summary>
        ///   Gets or sets the adapter id (e.g. "wifi0") to join on; null for the first Wi-Fi adapter.
        /// </summary>
        public string AdapterId { get; set; }
    }
}
