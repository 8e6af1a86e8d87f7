namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the request model for a user-entered network monitoring device.
    /// </summary>
    public class ManualMonitorModel
    {

        /// <summary>
        ///   Gets or sets the device's host (IP address or hostname) to ping, probe and poll over HTTP.
        /// </summary>
        public string Host { get; set; }

        /// <summary>
        ///   Gets or sets an optional friendly name for the device.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the optional kind of device (e.g. Orange Pi, Ubiquiti router, Netgear switch), applying its autoconfigured defaults.
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        ///   Gets or sets the optional check interval in seconds (minimum 30).
        /// </summary>
        public System.Nullable<int> CheckIntervalSeconds { get; set; }
    }
}
