namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>The kind of value a control value holds.</summary>
    public enum ControlValueKinds
    {
        ContinuousAction,
        Counter,
        Level,
        Param,
        Selector,
        List = Selector,
        Toggle
    }
}
