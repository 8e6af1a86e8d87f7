namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The actions offered for a user file.</summary>
    public enum FileActions
    {
        Analyze,
        Import,
        ImportBundle,
        ImportFixtureProfile,
        ImportFseqCue,
        ImportMagusCue,
        ImportPluginCue,
        ImportPluginFile,
        ImportProfile,
        ImportSound,
        ImportTimeline
    }
}
