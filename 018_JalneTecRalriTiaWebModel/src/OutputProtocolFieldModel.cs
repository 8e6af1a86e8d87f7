using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines an additional destination property specific to the output protocol (e.g.: Subnet for Art-Net, protocol version for E1.31).
    /// </summary>
    public class OutputProtocolFieldModel
    {

        /// <summary>
        ///   Gets or sets the option's unique Key, entered into the output's property bag (OutputProtocolDestinationOptions or UniverseOptions).
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name for the destination option in the gui (label text).
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        ///   Gets or sets the rendered input's type (number, text, select).
        /// </summary>
        public string Type { get; set; }

        /// <summary>
        ///   Gets or sets the helper rendered alongside the input (i.e., "On the Art-Net DataSheet, subnet number selection is from 0 through 14.").
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        ///   Gets or sets the default to rendered into the input (defaults to empty).
        /// </summary>
        public string DefaultValue { get; set; }

        /// <summary>
        ///   Gets or sets the additional renderable choices for the dropdown input.
        /// </summary>
        public System.Collections.Generic.List<PluginSettingChoiceModel> Choices { get; set; } = new List<PluginSettingChoiceModel>();
    }
}
