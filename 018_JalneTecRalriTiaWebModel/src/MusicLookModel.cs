namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a single look a music zone can play.
    /// </summary>
    public class MusicLookModel
    {

        /// <summary>
        ///   Gets or sets the look's name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the look's band.
        /// </summary>
        public string Band { get; set; }

        /// <summary>
        ///   Gets or sets the look's preset code.
        /// </summary>
        public string PresetCode { get; set; }

        /// <summary>
        ///   Gets or sets the look's effect code.
        /// </summary>
        public string EffectCode { get; set; }

        /// <summary>
        ///   Gets or sets the look's palette code.
        /// </summary>
        public string PaletteCode { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the look takes its palette from the show's palette group.
        /// </summary>
        public bool PaletteFromGroup { get; set; }

        /// <summary>
        ///   Gets or sets the look's brightness.
        /// </summary>
        public double Brightness { get; set; }

        /// <summary>
        ///   Gets or sets the look's background level, if any.
        /// </summary>
        public double? Background { get; set; }

        /// <summary>
        ///   Gets or sets how strongly the music energy drives the effect speed, if any.
        /// </summary>
        public double? EnergyToSpeed { get; set; }

        /// <summary>
        ///   Gets or sets how strongly the music energy drives the effect amount, if any.
        /// </summary>
        public double? EnergyToAmount { get; set; }
    }
}
