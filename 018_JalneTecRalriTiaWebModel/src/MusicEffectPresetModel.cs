namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines an effect preset of a music zone for a given state and band.
    /// </summary>
    public class MusicEffectPresetModel
    {

        /// <summary>
        ///   Gets or sets the state the preset applies to.
        /// </summary>
        public string State { get; set; }

        /// <summary>
        ///   Gets or sets the band the preset applies to.
        /// </summary>
        public string Band { get; set; }

        /// <summary>
        ///   Gets or sets the preset code.
        /// </summary>
        public string PresetCode { get; set; }
    }
}
