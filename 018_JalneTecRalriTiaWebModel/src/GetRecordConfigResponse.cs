namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a response model to return a recording input configuration.
    /// </summary>
    public class GetRecordConfigResponse : BaseResponse
    {

        /// <summary>
        ///   Gets or sets the port-type.
        /// </summary>
        public string PortType { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name for the port-type.
        /// </summary>
        public string PortTypeText { get; set; }

        /// <summary>
        ///   Gets or sets a value describing the number of port-types mapped to universe-ids.
        /// </summary>
        public int MappedPortTypeCount { get; set; }

        /// <summary>
        ///   Gets or sets the friendly description for the configured input trigger.
        /// </summary>
        public string TriggerText { get; set; }

        /// <summary>
        ///   Gets or sets the configured InputTriggerId.
        /// </summary>
        public int? InputTriggerId { get; set; }

        /// <summary>
        ///   Gets or sets the list of input mappings for this recording.
        /// </summary>
        public System.Collections.Generic.IList<SearchInputMappingModel> InputMappings { get; set; }

        /// <summary>
        ///   Gets or sets the list of input triggers for this recording.
        /// </summary>
        public System.Collections.Generic.IList<InputOptionModel<System.Nullable<int>>> InputTriggers { get; set; }
    }
}
