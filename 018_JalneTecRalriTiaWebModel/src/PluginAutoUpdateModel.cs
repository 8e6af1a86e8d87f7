namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a request model to toggle automatic updates for a plugin.
    /// </summary>
    public class PluginAutoUpdateModel
    {

        /// <summary>
        ///   Gets or sets a value indicating whether the plugin should be updated automatically
        ///   when a compatible update appears; null to revert to the registry-wide policy.
        /// </summary>
        public bool? AutoUpdate { get; set; }
    }
}
