namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The events a script runs on.</summary>
    public enum ScriptEventTypes
    {
        CUE_FINISH,
        CUE_START,
        Initialize,
        ScheduleEnd,
        ScheduleStart
    }
}
