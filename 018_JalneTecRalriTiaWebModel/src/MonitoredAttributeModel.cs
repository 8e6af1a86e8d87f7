namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a single monitored attribute belonging to an external network device;
    ///   Status values: Active, Missing, Limit or Unknown.
    /// </summary>
    public class MonitoredAttributeModel
    {

        /// <summary>
        ///   Gets or sets the monitored attribute's unique database identifier.
        /// </summary>
        public int MonitoredAttributeId { get; set; }

        /// <summary>
        ///   Gets or sets the key of the owning device (a serial number, MAC address, or "host:port").
        /// </summary>
        public string DeviceKey { get; set; }

        /// <summary>
        ///   Gets or sets the attribute category (DMX_CHANNEL, OSC_PARAM, ARTNET_PORT, SACN_PORT or MIDI).
        /// </summary>
        public string Kind { get; set; }

        /// <summary>
        ///   Gets or sets the category-specific selector string (universe+channel, OSC path+arg, or MIDI status+data1).
        /// </summary>
        public string Selector { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the attribute's activity is checked.
        /// </summary>
        public bool Enabled { get; set; }

        /// <summary>
        ///   Gets or sets the optional lower bound of the acceptable value range.
        /// </summary>
        public System.Nullable<float> MinValue { get; set; }

        /// <summary>
        ///   Gets or sets the optional upper bound of the acceptable value range.
        /// </summary>
        public System.Nullable<float> MaxValue { get; set; }

        /// <summary>
        ///   Gets or sets the attribute's cached status (Active, Missing, Limit or Unknown).
        /// </summary>
        public string Status { get; set; }

        /// <summary>
        ///   Gets or sets the last activity check time (UTC).
        /// </summary>
        public System.Nullable<System.DateTimeOffset> LastCheckUtc { get; set; }

        /// <summary>
        ///   Gets or sets a human-readable detail about the last check (a value summary or an error).
        /// </summary>
        public string LastDetail { get; set; }
    }
}
