using System.ComponentModel;

namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// How inputs are combined when several sources feed the same channels.
    /// </summary>
    public enum MergeModes
    {
        /// <summary>
        /// Inputs are blended according to the defined priorities
        /// </summary>
        Blend = 0,

        /// <summary>
        /// Use Highest Takes Precedence merging when channels with different priorities are received
        /// </summary>
        [Description("HTP")]
        Htp = 1,
    }
}
