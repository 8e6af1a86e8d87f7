namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of value a control value holds.</summary>
    public enum ControlValueKinds
    {
        ContinuousAction,
        Counter,
        Level,
        List,
        Param,
        Selector,
        Toggle
    }
}
