namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a timeline does when timecode returns.</summary>
    public enum TimecodeOnReturn
    {
        ReleaseToClock,
        RESUME,
        ResumeOrSnap,
        StopAndRewind
    }
}
