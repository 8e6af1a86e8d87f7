namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a request model to update the input configuration.
    /// </summary>
    public class UpdateInputsConfigRequest
    {

        /// <summary>
        ///   Gets or sets the recording port-type.
        /// </summary>
        public string RecordingPortType { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the input routing should be enabled, if changed.
        /// </summary>
        public System.Nullable<bool> RoutingEnabled { get; set; }
    }
}
