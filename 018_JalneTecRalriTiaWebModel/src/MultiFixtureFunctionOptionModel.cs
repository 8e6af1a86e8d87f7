namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a multi-fixture function option.
    /// </summary>
    public class MultiFixtureFunctionOptionModel
    {

        /// <summary>
        ///   Gets or sets the friendly display name for the option.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the discrete EL Cue byte value.
        /// </summary>
        public byte Value { get; set; }

        /// <summary>
        ///   Gets or sets the continuous start EL Cue byte value.
        /// </summary>
        public byte Start { get; set; }

        /// <summary>
        ///   Gets or sets the continuous end EL Cue byte value.
        /// </summary>
        public byte End { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the option is continuous (Start..End) or discrete (Value).
        /// </summary>
        public bool Continuous { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the option is this hardware's default for the function.
        /// </summary>
        public bool Default { get; set; }
    }
}
