namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines an input port-type with its friendly name.
    /// </summary>
    public class InputProtocolModel
    {

        /// <summary>
        ///   Gets or sets the port-type key.
        /// </summary>
        public string PortType { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name for the port-type.
        /// </summary>
        public string PortTypeText { get; set; }
    }
}
