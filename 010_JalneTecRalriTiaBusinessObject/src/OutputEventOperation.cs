namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a trigger does with an output event.</summary>
    public enum OutputEventOperation
    {
        Activate,
        Clear,
        DEFAULT,
        Fire,
        FireAndForget,
        OFF,
        On,
        OnOff,
        play,
        Release,
        TOGGLE,
        ToggleOn,
        Trigger,
        TurnOn
    }
}
