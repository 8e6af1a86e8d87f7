using System.Text.RegularExpressions;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// The installed version and the releases that can be installed.
    /// </summary>
    public class ReleaseInfo
    {
        private static readonly Regex VersionPattern = new(@"\d+\.\d+(\.\d+)?", RegexOptions.Compiled);

        public string CurrentVersion { get; set; }

        public string CurrentChannel { get; set; }

        public string TargetVersion { get; set; }

        /// <summary>Where the releases came from.</summary>
        public string Source { get; set; }

        /// <summary>Updates are handled by the platform, not by the server.</summary>
        public bool Managed { get; set; }

        public bool AutoUpgrade { get; set; }

        public DateTimeOffset? PortalFetchedAt { get; set; }

        public IList<Release> Releases { get; set; } = new List<Release>();

        /// <summary>The first "major.minor[.build]" in the text, e.g. "v2.4.1-beta" gives "2.4.1"; null when there is none.</summary>
        public static string ExtractVersion(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return null;
            var match = VersionPattern.Match(text);
            return match.Success ? match.Value : null;
        }

        /// <summary>Marks the release whose version is the current one.</summary>
        public void UpdateCurrent()
        {
            foreach (var release in Releases ?? new List<Release>())
                release.IsCurrent = Parse(release.Version) is { } v && v == Parse(CurrentVersion);
        }

        /// <summary>True when a listed release has a higher version than the current one.</summary>
        public bool IsRemoteVersionNewer()
        {
            var current = Parse(CurrentVersion);
            return current != null && (Releases ?? new List<Release>()).Any(x => Parse(x.Version) is { } v && v > current);
        }

        private static Version Parse(string text)
            => ExtractVersion(text) is { } v && System.Version.TryParse(v, out var version)
                ? new Version(version.Major, version.Minor, Math.Max(0, version.Build))
                : null;
    }
}
