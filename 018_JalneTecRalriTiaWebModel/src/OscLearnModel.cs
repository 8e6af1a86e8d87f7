namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model class for reporting a learned OSC inbound message.
    /// </summary>
    public class OscLearnModel
    {

        /// <summary>
        ///   Gets or sets the full OSC address-path of the learned message.
        /// </summary>
        public string AddressPath { get; set; } = string.Empty;

        /// <summary>
        ///   Gets or sets the learned argument's index (zero based), if converged to one argument.
        /// </summary>
        public int ArgIndex { get; set; }

        /// <summary>
        ///   Gets or sets the learned argument's text representation, if converged to one argument.
        /// </summary>
        public string ArgValueText { get; set; }
    }
}
