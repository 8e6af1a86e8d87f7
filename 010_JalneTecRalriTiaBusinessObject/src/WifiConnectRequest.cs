namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// Asks an adapter to join a WiFi network.
    /// </summary>
    public class WifiConnectRequest
    {
        public string AdapterId { get; set; }

        public string Ssid { get; set; }

        public string Password { get; set; }

        public bool Hidden { get; set; }
    }
}
