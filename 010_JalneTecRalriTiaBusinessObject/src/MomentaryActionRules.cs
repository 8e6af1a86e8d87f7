namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// How a trigger action reacts to a key press and release: Toggle flips the current
/// state, Flash starts on press and stops on release, otherwise the target state decides.
/// </summary>
public static class MomentaryActionRules
{
    /// <summary>
    /// Any mode other than Toggle or Flash follows TargetState, and with neither On nor Off it acts
    /// like Toggle. Example: Toggle with active = true gives false.
    /// </summary>
    public static bool StartOnPress(TriggerActionBase action, bool active) => action.Mode switch
    {
        TriggerActionMode.Toggle => !active,
        TriggerActionMode.Flash => true,
        _ => action.TargetState switch
        {
            ToggleTargetState.On => true,
            ToggleTargetState.Off => false,
            _ => !active,
        },
    };

    public static bool StopOnRelease(TriggerActionBase action) => action.Mode == TriggerActionMode.Flash;

    /// <summary>
    /// Whether a Music Mode press turns Music Mode on, and with which show code (null = no
    /// specific show). Without a fixed target state, a press turns it off when it is on and
    /// already playing the requested show (or no show was requested).
    /// </summary>
    public static (bool, string?) MusicModePress(TriggerActionBase action, bool on, string? activeShowCode)
    {
        // A blank or whitespace play code counts as no show. Trimming keeps surrounding spaces
        // from defeating the comparison with the active show code.
        var playCode = string.IsNullOrWhiteSpace(action.PlayCode) ? null : action.PlayCode.Trim();

        switch (action.TargetState)
        {
            case ToggleTargetState.On:
                return (true, playCode);
            case ToggleTargetState.Off:
                return (false, null);
        }

        // The match ignores case. Example: on with active "ABC" and play code "abc" turns off; on
        // with "ABC" and play code "XYZ" stays on and switches to XYZ.
        return on && (playCode == null || string.Equals(playCode, activeShowCode, StringComparison.OrdinalIgnoreCase))
            ? (false, null)
            : (true, playCode);
    }
}
