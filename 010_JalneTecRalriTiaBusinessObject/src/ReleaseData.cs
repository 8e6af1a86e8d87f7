namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// The version of the running server: set at start from the build, the snap or the device release.
    /// </summary>
    public class ReleaseData
    {
        public string VersionPrefix { get; set; }

        public string Version { get; set; }

        public DateTime? Date { get; set; }

        public string AppCommitId { get; set; }

        /// <summary>The version with its prefix, e.g. "balena.1.2.3".</summary>
        public string FullVersion => VersionPrefix + Version;
    }
}
