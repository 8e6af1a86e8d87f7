using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a response model to get a DMX recording input configuration.
    /// </summary>
    public class GetInputsConfigResponse : BaseResponse
    {

        /// <summary>
        ///   Gets or sets the recording port-type.
        /// </summary>
        public string RecordingPortType { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name for the port-type.
        /// </summary>
        public string RecordingPortTypeText { get; set; }

        /// <summary>
        ///   Gets or sets the list of port-types mapped to universeIds.
        /// </summary>
        public IList<InputProtocolModel> MappedPortTypes { get; set; }

        /// <summary>
        ///   Gets or sets the list of supported input port-types.
        /// </summary>
        public IList<InputProtocolModel> InputProtocols { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating if the input routing should be enabled;
        /// </summary>
        public bool RoutingEnabled { get; set; }

        /// <summary>
        ///   Gets or sets the input priority of the engine, when no scope overrides it.
        /// </summary>
        public int InputPriority { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether to override the input priority per scope.
        /// </summary>
        public bool OverrideInputPriority { get; set; }

        /// <summary>
        ///   Gets or sets the amount of time to wait for input before restoring any playing cues.
        /// </summary>
        public int InputLossTimeoutMS { get; set; }

        /// <summary>
        ///   Gets or sets the selected input loss operation ("Resume", "Next", etc.).
        /// </summary>
        public string InputLossOperation { get; set; }

        /// <summary>
        ///   Gets or sets the selected serial passthru input kind.
        /// </summary>
        public string SerialPassthru { get; set; }

        /// <summary>
        ///   Gets or sets the list of input mappings for this recording.
        /// </summary>
        public IList<SearchInputMappingModel> InputMappings { get; set; }

    }
}
