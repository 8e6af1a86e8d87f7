namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a backup holds.</summary>
    public enum BackupTypes
    {
        None,
        Automatic,
        CapturedActs,
        Complete,
        Cue,
        Cues,
        DatabaseOnly,
        Full,
        FullServer,
        Preset,
        SingleCue,
        SingleSound,
        Sound,
        SoundLibrary,
        Sounds,
        Timelines
    }
}
