namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly summary of an auto-managed output mapping attributed to a
    ///   plugin, for the Plugins page "restore recommended mappings" panel.  One entry per
    ///   plugin mapping row, regardless of how many device connections it serves.
    /// </summary>
    public class PluginMappingModel
    {

        /// <summary>
        ///   Gets or sets the OutputId of the mapping row.
        /// </summary>
        public int OutputId { get; set; }

        /// <summary>
        ///   Gets or sets a human-readable name for the mapping.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        ///   Gets or sets the destination protocol ("Art-Net", "E1.31", "USB Serial", etc.).
        /// </summary>
        public string Protocol { get; set; }

        /// <summary>
        ///   Gets or sets the first cosmos ID the mapping uses.
        /// </summary>
        public int CosmosId { get; set; }

        /// <summary>
        ///   Gets or sets the mapping's start channel, where meaningful (0 otherwise).
        /// </summary>
        public int StartChannel { get; set; }

        /// <summary>
        ///   Gets or sets the mapping's fixture profile, if chosen.
        /// </summary>
        public System.Nullable<int> FixtureProfileId { get; set; }

        /// <summary>
        ///   Gets or sets the mapping's personality, if chosen.
        /// </summary>
        public string Personality { get; set; }
    }
}
