namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>
    /// The actions offered for a user file. The file list offers Import, ImportProfile,
    /// ImportTimeline and ImportPluginFile under the names that carrying them out reads.
    /// </summary>
    public enum FileActions
    {
        Analyze,
        ImportBundle,
        ImportFixtureProfile,
        ImportFseqCue,
        ImportMagusCue,
        ImportPluginCue,
        ImportSound,
        Import = ImportSound,
        ImportProfile = ImportFixtureProfile,
        ImportTimeline = ImportFseqCue,
        ImportPluginFile = ImportPluginCue
    }
}
