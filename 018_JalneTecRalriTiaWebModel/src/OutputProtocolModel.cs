using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{
    /// <summary>
    /// Describes one selectable output protocol service, keyed by Value and shown by Name.
    /// OutputTypes and MappingFields start as empty lists, so a new instance reports no output
    /// types and no fields rather than null until they are filled.
    /// </summary>
    public class OutputProtocolModel
    {

        /// <summary>
        ///   Gets or sets the IPlugin attribute static GUID of the protocol servce.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name of the service.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the list of output types (i.e., "PLUGIN_OPEN_PIXEL_CONTROL", "simple", etc...) that are valid for the protocol.
        /// </summary>
        public System.Collections.Generic.List<string> OutputTypes { get; set; } = new List<string>();

        /// <summary>
        ///   Gets or sets a value indicating whether the output protocol supports multicasting&#160;(sending to all devices on the subnet), limits this to every device directly attached.
        /// </summary>
        public bool SupportsDiscovery { get; set; }

        /// <summary>
        ///   Gets or sets the list of mapping fields (e.g., "SubPort", "DestinationVersion", etc...) relevant to port → device → universe mappings, that if plugin-provided,
        ///   should be rendered into the gui.
        /// </summary>
        public System.Collections.Generic.List<OutputProtocolFieldModel> MappingFields { get; set; } = new List<OutputProtocolFieldModel>();
    }
}
