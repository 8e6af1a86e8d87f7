namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a timeline follows incoming timecode.</summary>
    public enum TimecodeChaseMode
    {
        None,
        LockOnly,
        Off,
        TimecodeOnly
    }
}
