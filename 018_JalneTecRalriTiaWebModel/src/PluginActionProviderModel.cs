namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model of a loaded plugin offering action targets
    ///   (for the TriggerAction's plugin-action scope picker).
    /// </summary>
    public class PluginActionProviderModel
    {

        /// <summary>
        ///   Gets or sets the plugin's load key (the value plugin-action triggers reference).
        /// </summary>
        public string PluginName { get; set; }

        /// <summary>
        ///   Gets or sets the plugin's friendly display name.
        /// </summary>
        public string DisplayName { get; set; }
    }
}
