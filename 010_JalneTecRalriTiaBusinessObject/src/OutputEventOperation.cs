/*
 * Four trigger operations on an output event, then aliases that share their values.
 */
namespace JalneTec.RalriTia.BusinessObject
{
    /// <summary>What a trigger does with an output event.</summary>
    public enum OutputEventOperation
    {
        /// <summary>
        /// At 0, an unset operation equals FireAndForget and its aliases.
        /// </summary>
        FireAndForget,
        Release,
        ToggleOn,
        TurnOn,
        Activate = TurnOn,
        Clear = Release,
        DEFAULT = FireAndForget,
        Fire = FireAndForget,
        OFF = Release,
        On = ToggleOn,
        OnOff = TurnOn,
        play = FireAndForget,
        TOGGLE = ToggleOn,
        Trigger = FireAndForget
    }
}
