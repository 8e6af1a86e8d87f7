namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a channel rule does to the DMX values of its channels.</summary>
    public enum ChannelRuleTypes
    {
        None,
        Cap,
        Clone,
        Copy,
        FanSpeed,
        MoveRange,
        Repeat,
        Scale,
        ShiftChannel,
        Static
    }
}
