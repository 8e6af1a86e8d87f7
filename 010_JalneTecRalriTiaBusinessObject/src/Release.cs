using System.Globalization;

namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// A published version of the server.
    /// </summary>
    public class Release
    {
        public long Id { get; set; }

        public string Version { get; set; }

        public string Channel { get; set; }

        public string Commit { get; set; }

        public DateTime? ReleaseDate { get; set; }

        public string ReleaseNotes { get; set; }

        public string KnownIssues { get; set; }

        /// <summary>The version that is installed.</summary>
        public bool IsCurrent { get; set; }

        /// <summary>E.g. "2.4.1 (3/14/2026)" in the given culture; the version alone without a date.</summary>
        public string GetDisplayVersion(CultureInfo cultureInfo)
            => ReleaseDate.HasValue
                ? $"{Version} ({ReleaseDate.Value.ToString("d", cultureInfo ?? CultureInfo.CurrentCulture)})"
                : Version;
    }
}
