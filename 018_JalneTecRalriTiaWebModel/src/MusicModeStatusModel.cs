using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the Sweeps page's polled snapshot of Sweeps (music mode) and its zones.
    /// </summary>
    public class MusicModeStatusModel
    {

        /// <summary>
        ///   Gets or sets a value indicating whether Sweeps is currently machine-driving.
        /// </summary>
        public bool On { get; set; }

        /// <summary>
        ///   Gets or sets the code of the show currently driving the zones, if any.
        /// </summary>
        public string ShowCode { get; set; }

        /// <summary>
        ///   Gets or sets the name of the show currently driving the zones, if any.
        /// </summary>
        public string ShowName { get; set; }

        /// <summary>
        ///   Gets or sets the code of the palette group driving the zones, if any.
        /// </summary>
        public string GroupPaletteCode { get; set; }

        /// <summary>
        ///   Gets or sets the section curator's accepted section changes this run.
        /// </summary>
        public int AcceptedSectionChanges { get; set; }

        /// <summary>
        ///   Gets or sets the section curator's ignored section changes this run.
        /// </summary>
        public int IgnoredSectionChanges { get; set; }

        /// <summary>
        ///   Gets or sets when the section curator last accepted a change
        ///   (null = never this run).
        /// </summary>
        public DateTimeOffset? LastSectionChange { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the run-wide blinder hold is on.
        /// </summary>
        public bool BlinderActive { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the run-wide strobe fast-forward is on.
        /// </summary>
        public bool StrobeActive { get; set; }

        /// <summary>
        ///   Gets or sets the live global brightness ceiling, if any zone has
        ///   spoken lately (null = vacuum).
        /// </summary>
        public double? Brightness { get; set; }

        /// <summary>
        ///   Gets or sets the live global density override, if any zone has
        ///   spoken lately (null = vacuum).
        /// </summary>
        public double? Excitement { get; set; }

        /// <summary>
        ///   Gets or sets the live global color override, if any zone has
        ///   spoken lately (null = vacuum).
        /// </summary>
        public double? Background { get; set; }

        /// <summary>
        ///   Gets or sets the per-zone status.
        /// </summary>
        public List<MusicZoneStatusModel> Zones { get; set; } = new List<MusicZoneStatusModel>();
    }
}
