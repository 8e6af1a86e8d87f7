using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Rules for surface buttons that must be held for the configured time before their action runs.
/// </summary>
public static class HoldToConfirm
{
    /// <summary>
    /// A button confirms by holding when its assignment asks for it and has an action. A
    /// held-while-pressed action already runs only while held, so it is left out.
    /// </summary>
    public static bool IsApplicable(ControlSurfaceAssignment assignment) =>
        assignment is { HoldToConfirm: true, Action: not null } && !assignment.Action.IsHeldWhilePressed;

    /// <summary>A control value nudge repeats while its button stays held.</summary>
    public static bool IsHoldRepeatable(TriggerActionBase action) =>
        action is { Type: TriggerActionTypes.ControlValue, ControlValueOperation: ControlValueOperation.Up or ControlValueOperation.Down };
}
