namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a timeline does when timecode drops out.</summary>
    public enum TimecodeOnDropout
    {
        FreerunSequentialClock,
        HoldAtWantedTimecode,
        Pause,
        STOP,
        StopAndDerelease
    }
}
