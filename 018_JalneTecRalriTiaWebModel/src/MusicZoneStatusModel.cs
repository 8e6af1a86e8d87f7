using System;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the Sweeps page's per-zone status row.
    /// </summary>
    public class MusicZoneStatusModel
    {

        /// <summary>
        ///   Gets or sets the zone's code.
        /// </summary>
        public string ZoneCode { get; set; }

        /// <summary>
        ///   Gets or sets the zone's friendly name, if any.
        /// </summary>
        public string ZoneName { get; set; }

        /// <summary>
        ///   Gets or sets the zone's role.
        /// </summary>
        public string Role { get; set; }

        /// <summary>
        ///   Gets or sets the index of the look playing (&lt;0 = dark phase).
        /// </summary>
        public int LookIndex { get; set; }

        /// <summary>
        ///   Gets or sets the playing look's name.
        /// </summary>
        public string LookName { get; set; }

        /// <summary>
        ///   Gets or sets the playing look's band.
        /// </summary>
        public string LookBand { get; set; }

        /// <summary>
        ///   Gets or sets the playing look's preset code.
        /// </summary>
        public string PresetCode { get; set; }

        /// <summary>
        ///   Gets or sets the playing look's palette code.
        /// </summary>
        public string PaletteCode { get; set; }

        /// <summary>
        ///   Gets or sets why the zone is dark ("blackout sign", "section",
        ///   "silence", or a raw blackout reason).
        /// </summary>
        public string DarkReason { get; set; }

        /// <summary>
        ///   Gets or sets when the zone last started a look, if any yet.
        /// </summary>
        public DateTimeOffset? Since { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the zone's trigger currently
        ///   reports audio present.
        /// </summary>
        public bool Present { get; set; }
    }
}
