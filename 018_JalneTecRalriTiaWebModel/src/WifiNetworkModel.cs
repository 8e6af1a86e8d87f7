namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a Wi-Fi scan result and/or saved-connection entry to populate a picker.
    /// </summary>
    public class WifiNetworkModel
    {

        /// <summary>
        ///   Gets or sets the network's SSID (may be empty for a hidden SSID).
        /// </summary>
        public string Ssid { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the signal strength as a percentage 0-100 (0 for a saved-only entry, or when not heard in the current scan).
        /// </summary>
        public int Strength { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether this is the network the selected adapter is currently associated with.
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether a saved connection already exists in the backend for this SSID.
        /// </summary>
        public bool Saved { get; set; }

        /// <summary>
        ///   Gets or sets the backend's security label: "Open", "WPA", or "WPA-EAP" (EAP is recognized but its credentials are not entered at first join).
        /// </summary>
        public string Security { get; set; } = string.Empty;
    }
}
