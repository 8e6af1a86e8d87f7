namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a model class to represent a single OutputEvent.
    /// </summary>
    public class OutputEventModel : DataEntityModel
    {

        /// <summary>
        ///   Gets or sets the unique Id of the OutputEvent instance.
        /// </summary>
        public int OutputEventId { get; set; }

        /// <summary>
        ///   Gets or sets the code of the OutputEvent.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name of the OutputEvent.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the OutputEvent is active and to output.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        ///   Gets or sets the output event type code (e.g., "ENTTEC_MK2", "SIMPLE", "ARTNET", etc...) used to instantiate the OutputEvent.
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        ///   Gets or sets the destination to send the output event's payload to (IPv4 address, MIDI port name, etc...).
        /// </summary>
        public string Destination { get; set; }

        /// <summary>
        ///   Gets or sets the address where the output event's payload will be sent.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        ///   Gets or sets the data to be sent to the output event's destination.
        /// </summary>
        public string Payload { get; set; }

        /// <summary>
        ///   Gets or sets the TCP, UDP, or similar port number (depending on output-event type) to communicate the output event's payload on.
        /// </summary>
        public int Port { get; set; }

        /// <summary>
        ///   Gets or sets the universeId to address for the output event.
        /// </summary>
        public int UniverseId { get; set; }

        /// <summary>
        ///   Gets or sets the channel number to communicate on (depending on output and message/plugin types).
        /// </summary>
        public int Channel { get; set; }

        /// <summary>
        ///   Gets or sets the number of milliseconds to pulse and then release the output event value (JOLT, DMX_JOLT).
        /// </summary>
        public int PulseWidthMS { get; set; } = 1000;

        /// <summary>
        ///   Gets or sets the plugin type to use for the output.
        /// </summary>
        public string PluginName { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the output should be inverted.
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether to ignore output and input blackouts.
        /// </summary>
        public bool IgnoreBlackout { get; set; }

        /// <summary>
        ///   Gets or sets the FK to the SatelliteUnitApi that defines where to send UI events to.
        /// </summary>
        public int SatelliteUnitApiId { get; set; }
    }
}
