namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the request model for "forgetting" a saved Wi-Fi network.
    /// </summary>
    public class WifiForgetModel
    {

        /// <summary>
        ///   Gets or sets the SSID of the saved network to forget.
        /// </summary>
        public string Ssid { get; set; } = string.Empty;
    }
}
