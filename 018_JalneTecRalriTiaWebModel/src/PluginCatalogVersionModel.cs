using System;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model of one version of a NuGet package.
    /// </summary>
    public class PluginCatalogVersionModel
    {

        /// <summary>
        ///   Gets or sets the version string.
        /// </summary>
        public string Version { get; set; }

        /// <summary>
        ///   Gets or sets the JalneTec product-line version range the version declares compatibility with, "*" meaning any.
        /// </summary>
        public string SdkRange { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating when the version was published, if known.
        /// </summary>
        public DateTimeOffset? Published { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the version is compatible with this host.
        /// </summary>
        public bool Compatible { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the version is a pre-release.
        /// </summary>
        public bool Prerelease { get; set; }
    }
}
