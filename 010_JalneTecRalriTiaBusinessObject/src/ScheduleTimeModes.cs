namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>How a schedule time is given: Fixed, Absolute and Relative read the clock time; Sunrise and Sunset take that day's sun time plus the offset minutes.</summary>
    public enum ScheduleTimeModes
    {
        Absolute,
        Fixed,
        Relative,
        Sunrise,
        Sunset
    }
}
