namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Device information sent when registering a device.
    /// </summary>
    public class DeviceRegistrationInfo
    {
        /// <summary>
        /// Gets or sets the device name.
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        public string AppVersion { get; set; }

        /// <summary>
        /// Gets or sets the machine/instance identifier.
        /// </summary>
        public string InstanceId { get; set; }

        /// <summary>
        /// Gets or sets the machine name.
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// Whether the device offers its web interface through the remote proxy. Defaults to <c>true</c>.
        /// </summary>
        public bool ProxyEnabled { get; set; } = true;
    }
}
