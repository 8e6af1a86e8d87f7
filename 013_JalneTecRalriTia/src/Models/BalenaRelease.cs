/*
 * Binds a release record from the Balena API and turns it into the business-layer Release. Version
 * joins the semver text with a revision suffix, and GetRelease copies id, commit, known issues,
 * notes, the finalize date and that version into a new Release, with the current flag supplied by
 * the caller.
 */
namespace JalneTec.RalriTia.Models
{
    using Newtonsoft.Json;
    using System;

    public class BalenaRelease
    {
        [JsonProperty("id")]
        public long Id { get; set; }

        [JsonProperty("belongs_to__application")]
        public BalenaId BelongsToApplication { get; set; }

        [JsonProperty("build_log")]
        public string BuildLog { get; set; }

        [JsonProperty("commit")]
        public string Commit { get; set; }

        [JsonProperty("composition")]
        public BalenaComposition Composition { get; set; }

        [JsonProperty("contract")]
        public object Contract { get; set; }

        [JsonProperty("created_at")]
        public DateTimeOffset CreatedAt { get; set; }

        [JsonProperty("end_timestamp")]
        public DateTimeOffset EndTimestamp { get; set; }

        [JsonProperty("invalidation_reason")]
        public object InvalidationReason { get; set; }

        [JsonProperty("is_created_by__user")]
        public BalenaId IsCreatedByUser { get; set; }

        [JsonProperty("is_final")]
        public bool IsFinal { get; set; }

        /// <summary>
        /// A JSON null here fails to bind, and a missing key leaves default(DateTimeOffset), which
        /// GetRelease then passes on as ReleaseDate.
        /// </summary>
        [JsonProperty("is_finalized_at__date")]
        public DateTimeOffset IsFinalizedAtDate { get; set; }

        [JsonProperty("is_invalidated")]
        public bool IsInvalidated { get; set; }

        [JsonProperty("is_passing_tests")]
        public bool IsPassingTests { get; set; }

        /// <summary>
        /// KnownIssueList and Note are copied unchanged into KnownIssues and ReleaseNotes by
        /// GetRelease.
        /// </summary>
        [JsonProperty("known_issue_list")]
        public string KnownIssueList { get; set; }

        [JsonProperty("note")]
        public string Note { get; set; }

        [JsonProperty("phase")]
        public object Phase { get; set; }

        [JsonProperty("release_version")]
        public object ReleaseVersion { get; set; }

        /// <summary>
        /// Feeds the Version suffix; only values above zero add +rev.
        /// </summary>
        [JsonProperty("revision")]
        public long Revision { get; set; }

        /// <summary>
        /// Base text of Version; the numeric semver_major, minor and patch fields below are bound
        /// separately and are not used to build it.
        /// </summary>
        [JsonProperty("semver")]
        public string Semver { get; set; }

        [JsonProperty("semver_build")]
        public string SemverBuild { get; set; }

        [JsonProperty("semver_major")]
        public long SemverMajor { get; set; }

        [JsonProperty("semver_minor")]
        public long SemverMinor { get; set; }

        [JsonProperty("semver_patch")]
        public long SemverPatch { get; set; }

        [JsonProperty("semver_prerelease")]
        public string SemverPrerelease { get; set; }

        [JsonProperty("source")]
        public string Source { get; set; }

        [JsonProperty("start_timestamp")]
        public DateTimeOffset StartTimestamp { get; set; }

        [JsonProperty("status")]
        public string Status { get; set; }

        [JsonProperty("update_timestamp")]
        public DateTimeOffset UpdateTimestamp { get; set; }

        [JsonProperty("variant")]
        public string Variant { get; set; }

        [JsonProperty("release_type")]
        public string ReleaseType { get; set; }

        /// <summary>
        /// Gets the version
        /// </summary>
        public string Version => $"{Semver}{(Revision > 0 ? $"+rev{Revision}" : string.Empty)}";

        /// <summary>
        /// Get the release as a business object
        /// </summary>
        public JalneTec.RalriTia.BusinessObject.Release GetRelease(bool isCurrent)
        {
            // IsFinalizedAtDate.DateTime drops the offset and keeps the date and time relative to
            // that offset, with DateTimeKind.Unspecified. Version traces as: Semver 1.4.2 with
            // Revision 3 gives 1.4.2+rev3, Revision 0 gives 1.4.2, and a null Semver leaves just
            // +rev3. Channel is set to an empty string, not null.
            return new BusinessObject.Release()
            {
                Id = this.Id,
                Commit = this.Commit,
                KnownIssues = this.KnownIssueList,
                ReleaseNotes = this.Note,
                ReleaseDate = this.IsFinalizedAtDate.DateTime,
                Version = this.Version,
                IsCurrent = isCurrent,
                Channel = string.Empty
            };
        }
    }
}
