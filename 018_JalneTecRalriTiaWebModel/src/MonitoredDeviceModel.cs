namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a single monitored network device; OverallStatus is a rolled-up Up, Down, Limit or Unknown (Monitoring tab).
    /// </summary>
    public class MonitoredDeviceModel
    {

        /// <summary>
        ///   Gets or sets the device's unique database identifier.
        /// </summary>
        public int MonitoredDeviceId { get; set; }

        /// <summary>
        ///   Gets or sets the device's friendly name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the device's unique key (usually the serial number, MAC address, pairing-name, or "host:port").
        /// </summary>
        public string DeviceKey { get; set; }

        /// <summary>
        ///   Gets or sets the optional device family/model hint.
        /// </summary>
        public string DeviceType { get; set; }

        /// <summary>
        ///   Gets or sets the connection type (NETWORK, OSC, ARTNET, SACN, MIDI, DMXSERIAL or DMXADMIN).
        /// </summary>
        public string ConnectionType { get; set; }

        /// <summary>
        ///   Gets or sets the IP address (or "host:port" for OSC endpoints); null for MIDI/serial peripherals.
        /// </summary>
        public string IPAddress { get; set; }

        /// <summary>
        ///   Gets or sets the MAC address, if known; null for MIDI/serial peripherals.
        /// </summary>
        public string MacAddress { get; set; }

        /// <summary>
        ///   Gets or sets the serial number, if known; null otherwise.
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        ///   Gets or sets the local device path/name for serial/MIDI peripherals; null for network devices.
        /// </summary>
        public string DevicePath { get; set; }

        /// <summary>
        ///   Gets or sets the check method (Ping, PingAndHttp, Http, I2C, Channel, Heartbeat or Transmission).
        /// </summary>
        public string CheckMethod { get; set; }

        /// <summary>
        ///   Gets or sets the check interval in seconds.
        /// </summary>
        public int CheckIntervalSeconds { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether monitoring of the device is enabled.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the device is reached through the unit's internet-passthrough tunnel (per check).
        /// </summary>
        public bool ExposeViaTunnel { get; set; }

        /// <summary>
        ///   Gets or sets the optional implicit (non-persisted) password-based login for the network device (populated on detection only).
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        ///   Gets or sets the reachability status towards the unit (Up, Down or Unknown).
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        ///   Gets or sets the rolled-up overall status (Up, Down, Limit or Unknown) folding in its attributes.
        /// </summary>
        public string OverallStatus { get; set; }

        /// <summary>
        ///   Gets or sets the last time contact was seen (UTC).
        /// </summary>
        public System.Nullable<System.DateTimeOffset> LastSeenUtc { get; set; }

        /// <summary>
        ///   Gets or sets the last check time (UTC).
        /// </summary>
        public System.Nullable<System.DateTimeOffset> LastCheckUtc { get; set; }

        /// <summary>
        ///   Gets or sets the last check error, if any.
        /// </summary>
        public string LastError { get; set; }

        /// <summary>
        ///   Gets or sets the number of consecutive failed checks.
        /// </summary>
        public int ConsecutiveFailures { get; set; }
    }
}
