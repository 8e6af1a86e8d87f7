using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a single zone of a music show with its looks and presets.
    /// </summary>
    public class MusicZoneModel
    {

        /// <summary>
        ///   Gets or sets the zone's code.
        /// </summary>
        public string ZoneCode { get; set; }

        /// <summary>
        ///   Gets or sets the zone's role.
        /// </summary>
        public string Role { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the zone takes part in blinder holds.
        /// </summary>
        public bool AllowBlinder { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the zone takes part in strobes.
        /// </summary>
        public bool AllowStrobe { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the zone may be blacked out by the music.
        /// </summary>
        public bool AllowMusicBlackout { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the zone goes dark on silence.
        /// </summary>
        public bool BlackoutOnSilence { get; set; }

        /// <summary>
        ///   Gets or sets the number of seconds a mover preset dwells before changing.
        /// </summary>
        public double MoverDwellSeconds { get; set; }

        /// <summary>
        ///   Gets or sets the looks the zone can play.
        /// </summary>
        public List<MusicLookModel> Looks { get; set; } = new List<MusicLookModel>();

        /// <summary>
        ///   Gets or sets the effect presets of the zone.
        /// </summary>
        public List<MusicEffectPresetModel> EffectPresets { get; set; } = new List<MusicEffectPresetModel>();

        /// <summary>
        ///   Gets or sets the codes of the mover presets of the zone.
        /// </summary>
        public List<string> MoverPresetCodes { get; set; } = new List<string>();
    }
}
