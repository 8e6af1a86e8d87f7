using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a multi-fixture function with its intermingled options.
    /// </summary>
    public class MultiFixtureFunctionModel
    {

        /// <summary>
        ///   Gets or sets the EL Cue function id.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///   Gets or sets the EL Cue function display name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the selected mechanical value for the function, if any.
        /// </summary>
        public double? SelectedValue { get; set; }

        /// <summary>
        ///   Gets or sets the options both discrete and continuous available on the function.
        /// </summary>
        public List<MultiFixtureFunctionOptionModel> Options { get; set; } = new List<MultiFixtureFunctionOptionModel>();
    }
}
