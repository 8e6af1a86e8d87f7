namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a request model to download and install a NuGet package as a JalneTec plugin.
    /// </summary>
    public class PluginInstallRequestModel
    {

        /// <summary>
        ///   Gets or sets the NuGet package id to install.
        /// </summary>
        public string PackageId { get; set; }

        /// <summary>
        ///   Gets or sets the specific version to install; empty to install the newest version compatible with this host.
        /// </summary>
        public string Version { get; set; }
    }
}
