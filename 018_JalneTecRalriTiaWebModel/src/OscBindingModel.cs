namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly OSC trigger identity (path plus optional argument position).
    /// </summary>
    public class OscBindingModel
    {

        /// <summary>
        ///   Gets or sets the literal OSC address path of the trigger, e.g. "/cue/go".
        /// </summary>
        public string AddressPath { get; set; }

        /// <summary>
        ///   Gets or sets the argument position to match; -1 (or lower) to match on path alone.
        /// </summary>
        public int ArgIndex { get; set; }
    }
}
