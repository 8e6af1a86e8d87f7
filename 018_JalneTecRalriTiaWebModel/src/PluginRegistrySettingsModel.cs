using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the plugin registry feeds and update policy shown on the Plugins page.
    /// </summary>
    public class PluginRegistrySettingsModel
    {

        /// <summary>
        ///   Gets or sets the NuGet v3 JSON feeds to merge packages from (the first is the default).
        /// </summary>
        public List<string> Feeds { get; set; } = new List<string>();

        /// <summary>
        ///   Gets or sets the default feed URL.
        /// </summary>
        public string DefaultFeed { get; set; }

        /// <summary>
        ///   Gets or sets the automatic-update policy (manual, notify, or automatic).
        /// </summary>
        public string UpdatePolicy { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether pre-release package versions may be installed.
        /// </summary>
        public bool IncludePrerelease { get; set; }
    }
}
