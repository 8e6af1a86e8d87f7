using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a enumerated value for an DataSheetOutput service destination properties specific to the protocol
    ///   (e.g., 255.255.255.255 for broadcast destination in E1.31).
    /// </summary>
    public class OutputProtocolDestinationModel
    {

        /// <summary>
        ///   Gets or sets the option's unique ID, entered into the OutputProtocolOptions property for OutputModel.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name for the destination option.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the optional name/value key pairs for the destination option (that will automatically be added and/or updated in
        ///   the DataSheetOutput OutputProtocolDestinationOptions or UniverseOptions properties if set and non-empty).
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> Options { get; set; }
    }
}
