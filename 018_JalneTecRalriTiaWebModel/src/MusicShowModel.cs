using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a model class to represent a single music-driven show and its zones.
    /// </summary>
    public class MusicShowModel : DataEntityModel
    {

        /// <summary>
        ///   Gets or sets the unique Id of the music show.
        /// </summary>
        public int MusicShowId { get; set; }

        /// <summary>
        ///   Gets or sets the code of the music show.
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        ///   Gets or sets the friendly name of the music show.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the description of the music show.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        ///   Gets or sets the crossfade time between looks in milliseconds.
        /// </summary>
        public int CrossfadeMS { get; set; }

        /// <summary>
        ///   Gets or sets the code of the palette group used by the show.
        /// </summary>
        public string PaletteGroupCode { get; set; }

        /// <summary>
        ///   Gets or sets the show's density level.
        /// </summary>
        public double Excitement { get; set; }

        /// <summary>
        ///   Gets or sets the show's background level.
        /// </summary>
        public double Background { get; set; }

        /// <summary>
        ///   Gets or sets the show's brightness ceiling.
        /// </summary>
        public double Brightness { get; set; } = 1;

        /// <summary>
        ///   Gets or sets the zones driven by the show.
        /// </summary>
        public List<MusicZoneModel> Zones { get; set; } = new List<MusicZoneModel>();
    }
}
