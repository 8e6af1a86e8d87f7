namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a timeline does when timecode starts.</summary>
    public enum TimecodeOnStart
    {
        AutoStart,
        Ignore,
        PlayAndStop,
        SYNC
    }
}
