namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model of one target a plugin action provider offers
    ///   (with an optional group key — Cast children group under their unit).
    /// </summary>
    public class PluginActionTargetModel
    {

        /// <summary>
        ///   Gets or sets the target id referenced by DataSheetCueMessage.Target.
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        ///   Gets or sets the target display label.
        /// </summary>
        public string Label { get; set; }

        /// <summary>
        ///   Gets or sets the group key (Cast children group under their unit;
        ///   empty for plugins without groups).
        /// </summary>
        public string Group { get; set; }
    }
}
