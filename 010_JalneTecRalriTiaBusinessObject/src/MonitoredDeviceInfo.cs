using Destructurama.Attributed;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A device monitored for uptime (see MonitoredAttributeInfo for attribute checks).
    /// </summary>
    public class MonitoredDeviceInfo : DataEntity
    {
        public int MonitoredDeviceId { get; set; } = 0;
        public string Name { get; set; }
        /// <summary>
        /// TunnelToken is hashed from this key, so changing the key changes the token. A null key
        /// makes the UTF-8 encoding throw when the token is read.
        /// </summary>
        public string DeviceKey { get; set; }
        public PeripheralDeviceTypes DeviceType { get; set; }
        public PeripheralDeviceConnections ConnectionType { get; set; }
        /// <summary>
        /// IsTunnelExposed requires this to be non-empty, so a device without an IP never
        /// qualifies.
        /// </summary>
        public string? IPAddress { get; set; }
        public string MacAddress { get; set; }
        public string? SerialNumber { get; set; }
        /// <summary>OS-level device path (serial or USB port) for devices on a connection with no IP.</summary>
        public string DevicePath { get; set; }
        /// <summary>
        /// Default of 60 seconds between checks.
        /// </summary>
        public int CheckIntervalSeconds { get; set; } = 60;
        /// <summary>Master switch for monitoring this device.</summary>
        public bool Enabled { get; set; } = true;
        public MonitoredDeviceCheckMethods CheckMethod { get; set; }
        /// <summary>Whether the device's web interface is exposed through the tunnel; Advatek only.</summary>
        public bool ExposeViaTunnel { get; set; }
        /// <summary>Controller web-interface login for tunnel exposure.</summary>
        [NotLogged]
        public string? Password { get; set; }

        /// <summary>
        /// Status through ConsecutiveFailures are check results, separate from the configured
        /// fields above; the failure count starts at 0.
        /// </summary>
        public PeripheralDeviceStatuses Status { get; set; }
        public DateTimeOffset? LastSeenUtc { get; set; }
        public DateTimeOffset? LastCheckUtc { get; set; }
        public string? LastError { get; set; }
        public int ConsecutiveFailures { get; set; } = 0;

        /// <summary>
        /// Stable key for the web interface tunnel: the first 8 lowercase hex characters of the SHA-256 of the device key. Derived, never persisted.
        /// </summary>
        public string TunnelToken => ComputeTunnelToken(DeviceKey);

        /// <summary>
        /// Whether this device currently qualifies for web interface tunnel exposure: Advatek, exposure enabled, enabled for monitoring
        /// and with a known IP address.
        /// </summary>
        public bool IsTunnelExposed => ExposeViaTunnel && Enabled && DeviceType == PeripheralDeviceTypes.Advatek && !string.IsNullOrEmpty(IPAddress);

        /// <summary>
        /// The tunnel token of a device key.
        /// </summary>
        public static string ComputeTunnelToken(string deviceKey)
            => Convert.ToHexString(System.Security.Cryptography.SHA256.HashData(System.Text.Encoding.UTF8.GetBytes(deviceKey))).Substring(0, 8).ToLowerInvariant();
    }
}
