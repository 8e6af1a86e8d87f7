namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model class for a DMX port/universe configuration (for output).
    /// </summary>
    public class OutputModel
    {

        /// <summary>
        ///   Gets or sets the database identifier for this output definition.
        /// </summary>
        public int OutputId { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name for the output host/port for reference (is never used in playback or configuration).
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the webGUI friendly port identifier key.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        ///   Gets or sets the first cosmosId to pull universes from, and map to the output sub-port.
        /// </summary>
        public int StartCosmosId { get; set; }

        /// <summary>
        ///   Gets or sets the OutputInstanceId referenced to determine DMX output method.
        /// </summary>
        public int OutputInstanceId { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name of the output instance.
        /// </summary>
        public string Destination { get; set; }

        /// <summary>
        ///   Gets or sets the IP address, or other address of where the DMX should be sent (if the OutputInstanceId requires one).
        /// </summary>
        public string DestinationAddress { get; set; }

        /// <summary>
        ///   Gets or sets the universeId effected by this port/universe mapping (for OutputInstanceId that supports a universeId).
        /// </summary>
        public ushort StartUniverseId { get; set; }

        /// <summary>
        ///   Gets or sets the number of sequential universes to address across the output device,
        ///   starting at StartUniverseId (which allows for mapping multiple Art-Net universe ids).
        /// </summary>
        public int UniverseCount { get; set; }

        /// <summary>
        ///   Gets or sets an string identifier referencing the port DataEntity record, a unique and often more friendly reference to the output device than a byte (for USB serial) or IP (for DMX).
        /// </summary>
        public string PortId { get; set; }

        /// <summary>
        ///   Gets or sets an string identifier referencing the peripheral DataEntity record, a unique and often more friendly reference to the output device than any fragile device path (for both USB serial and DMX).
        /// </summary>
        public string DeviceId { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the output is enabled and to receive DMX data.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        ///   Gets or sets the output priority to use for the port, this is compared by the engine to other VLC outputs
        ///   to determine which should take priority, all else being equal the first port configured will be used.
        /// </summary>
        public byte SendPriority { get; set; } = 100;

        /// <summary>
        ///   Gets or sets the output protocol, Simple, ArtNet, sACN, or WLED
        /// </summary>
        public string OutputProtocol { get; set; }

        /// <summary>
        ///   Gets or sets the output protocol options.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> Options { get; set; }

        /// <summary>
        ///   Gets or sets the subPort indicating which sub-output of the output port to use, when the destination has more than one port (e.g., Open Pixel Control).
        /// </summary>
        public string SubPort { get; set; }

        /// <summary>
        ///   Gets or sets the universe's starting channel (for protocols using a start channel).
        /// </summary>
        public int StartChannel { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the destination protocol needs a universe Id.
        /// </summary>
        public bool SupportsUniverseId { get; set; }

        /// <summary>
        ///   Gets or sets the Cosmos zone that this DataSheetOutput is restricted to during playback
        ///   (restricted when there is a zone, and the command has a zone ...
        ///   otherwise the zone is ignored during playback).
        /// </summary>
        public System.Nullable<int> ZoneId { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether to send arbitration frames to the destination device.
        /// </summary>
        public bool SendSync { get; set; }

        /// <summary>
        ///   Gets or sets the owning device's key for plugin-synced mappings (null for manual and login-token-synced ones).
        /// </summary>
        public string SourceDeviceKey { get; set; }

        /// <summary>
        ///   Gets or sets the owning plugin's Selector value for plugin-synced mappings (null for manual and login-token-synced ones).
        /// </summary>
        public string SourceSelector { get; set; }

        /// <summary>
        ///   Gets or sets when this mapping was created from its source (UTC), if known.
        /// </summary>
        public System.Nullable<System.DateTimeOffset> SourceCreatedUtc { get; set; }
    }
}
