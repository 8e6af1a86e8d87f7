using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a web-friendly model of one NuGet package representing a JalneTec plugin.
    /// </summary>
    public class PluginCatalogPackageModel
    {

        /// <summary>
        ///   Gets or sets the NuGet package id.
        /// </summary>
        public string PackageId { get; set; }

        /// <summary>
        ///   Gets or sets the package title.
        /// </summary>
        public string Title { get; set; }

        /// <summary>
        ///   Gets or sets the package description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        ///   Gets or sets the package authors.
        /// </summary>
        public string Authors { get; set; }

        /// <summary>
        ///   Gets or sets a URL with information about the plugin.
        /// </summary>
        public string ProjectUrl { get; set; }

        /// <summary>
        ///   Gets or sets a URL with an icon image for the plugin.
        /// </summary>
        public string IconUrl { get; set; }

        /// <summary>
        ///   Gets or sets a URL with licensing information for the plugin.
        /// </summary>
        public string LicenseUrl { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the package is from a verified author.
        /// </summary>
        public bool Verified { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the package is authored by the plugin host's maker.
        /// </summary>
        public bool FirstParty { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the package bundles an MQTT client.
        /// </summary>
        public bool RequiresMqtt { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating the MQTT licensing warning shown when installing.
        /// </summary>
        public string MqttWarning { get; set; }

        /// <summary>
        ///   Gets or sets the total download count of the package.
        /// </summary>
        public long TotalDownloads { get; set; }

        /// <summary>
        ///   Gets or sets the feed the package was found in.
        /// </summary>
        public string FeedUrl { get; set; }

        /// <summary>
        ///   Gets or sets the newest version available (stable, unless pre-releases are opted in).
        /// </summary>
        public string LatestVersion { get; set; }

        /// <summary>
        ///   Gets or sets the newest version compatible with this host, if any.
        /// </summary>
        public string LatestCompatibleVersion { get; set; }

        /// <summary>
        ///   Gets or sets a message describing why LatestVersion is not installable on this host, if it is not.
        /// </summary>
        public string IncompatibleReason { get; set; }

        /// <summary>
        ///   Gets or sets the install code of the plugin this package provides, if installed.
        /// </summary>
        public string InstalledCode { get; set; }

        /// <summary>
        ///   Gets or sets the currently-installed version of this package, if installed.
        /// </summary>
        public string InstalledVersion { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether an update that is compatible with this host is available.
        /// </summary>
        public bool UpdateAvailable { get; set; }

        /// <summary>
        ///   Gets or sets all available versions, newest first.
        /// </summary>
        public List<PluginCatalogVersionModel> Versions { get; set; } = new List<PluginCatalogVersionModel>();
    }
}
