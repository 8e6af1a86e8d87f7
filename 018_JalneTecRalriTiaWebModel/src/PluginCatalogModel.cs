using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines the response model for the NuGet catalog of JalneTec plugins, merged
    ///   across all configured feeds.  The cached catalog may be a stale fallback, in
    ///   which case Stale is true and Error describes why a refresh failed.
    /// </summary>
    public class PluginCatalogModel
    {

        /// <summary>
        ///   Gets or sets the packages available in the catalog.
        /// </summary>
        public List<PluginCatalogPackageModel> Packages { get; set; } = new List<PluginCatalogPackageModel>();

        /// <summary>
        ///   Gets or sets the configured feeds the packages were searched across, in order.
        /// </summary>
        public List<string> Feeds { get; set; } = new List<string>();

        /// <summary>
        ///   Gets or sets the per-feed errors, keyed by the feed URL
        ///   (empty when the catalog refreshed from every feed).
        /// </summary>
        public System.Collections.Generic.Dictionary<string, string> FeedErrors { get; set; } = new System.Collections.Generic.Dictionary<string, string>();

        /// <summary>
        ///   Gets or sets a value indicating when the cached catalog was fetched, if known.
        /// </summary>
        public System.Nullable<System.DateTimeOffset> FetchedAt { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the returned catalog is a cached fallback after a failed refresh.
        /// </summary>
        public bool Stale { get; set; }

        /// <summary>
        ///   Gets or sets the failure message when Stale is true.
        /// </summary>
        public string Error { get; set; }

        /// <summary>
        ///   Gets or sets the JalneTec product-line version the server checks compatibility with.
        /// </summary>
        public string HostSdkVersion { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether pre-release package versions are listed.
        /// </summary>
        public bool IncludePrerelease { get; set; }

        /// <summary>
        ///   Gets or sets the automatic-update policy (manual, notify, or automatic).
        /// </summary>
        public string UpdatePolicy { get; set; }

        /// <summary>
        ///   Gets or sets the last time the catalog was searched, for any purpose (catalog display or update management), if any.
        /// </summary>
        public System.Nullable<System.DateTimeOffset> LastUpdateCheck { get; set; }

        /// <summary>
        ///   Gets or sets the search failure from the last check (all feeds failed), if any.
        /// </summary>
        public string LastUpdateCheckError { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether an update check is in progress.
        /// </summary>
        public bool UpdateCheckInProgress { get; set; }
    }
}
