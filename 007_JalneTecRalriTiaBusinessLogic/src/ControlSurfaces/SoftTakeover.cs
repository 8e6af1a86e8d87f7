using System;

namespace JalneTec.RalriTia.BusinessLogic.ControlSurfaces;

/// <summary>
/// Per-action soft-takeover state. While takeover is active a hardware knob whose position
/// doesn't match the software value neither applies nor jumps; it is released when the knob
/// reaches or crosses that value, by a web change close to the knob's last position, or by
/// reconciliation.
/// </summary>
public sealed class KnobTakeoverState
{
    /// <summary>
    /// Last value taken or set in software; the knob must meet it before it is applied while
    /// takeover is active.
    /// </summary>
    public byte SoftwareValue;
    /// <summary>
    /// Null until the knob has reported once, or after a seed that resets the position.
    /// </summary>
    public byte? LastPhysicalValue;
    /// <summary>
    /// Starts engaged so a knob's first movement can't make the value jump.
    /// </summary>
    public bool TakeoverActive = true;
}

public static class SoftTakeover
{
    /// <summary>
    /// Widest distance, in raw steps, at which the knob counts as matching the software value.
    /// </summary>
    public const int CrossoverTolerance = 2;
    public const int ReconcileTolerance = 1;

    public readonly record struct PhysicalResult(bool Apply, byte BroadcastValue, byte? PhysicalValue, bool TakeoverActive, byte SoftwareValue);

    public readonly record struct WebResult(byte BroadcastValue, byte? PhysicalValue, bool TakeoverActive, byte SoftwareValue);

    public readonly record struct SeedResult(byte BroadcastValue, byte? PhysicalValue, bool TakeoverActive, byte SoftwareValue);

    /// <summary>
    /// Hardware-edge rule. While takeover is active the value is taken only once the knob is
    /// within tolerance of, or has reached or crossed, the software value; otherwise only the
    /// physical position is recorded. Without takeover every value is taken.
    /// </summary>
    public static PhysicalResult ApplyPhysical(KnobTakeoverState state, byte value, bool hasTarget)
    {
        var apply = false;
        if (state.TakeoverActive)
        {
            // With no previous position a crossing can't be told, so the first report after a
            // reset is only recorded.
            if (state.LastPhysicalValue is { } previous && WithinTakeoverBand(previous, state.SoftwareValue, value))
            {
                state.TakeoverActive = false;
                state.SoftwareValue = value;
                apply = true;
            }
        }
        else
        {
            state.SoftwareValue = value;
            apply = true;
        }

        // Always recorded, so the next call can tell whether the knob crossed the software value.
        state.LastPhysicalValue = value;
        // The state still changes when there is no target; only Apply is withheld.
        return new PhysicalResult(apply && hasTarget, state.SoftwareValue, state.LastPhysicalValue, state.TakeoverActive, state.SoftwareValue);
    }

    /// <summary>Drops any takeover and takes the physical value at once.</summary>
    public static PhysicalResult ApplyPhysicalDirect(KnobTakeoverState state, byte value, bool hasTarget)
    {
        state.TakeoverActive = false;
        state.SoftwareValue = value;
        state.LastPhysicalValue = value;
        return new PhysicalResult(hasTarget, value, value, false, value);
    }

    /// <summary>
    /// Web rule. The software value is taken; takeover stays engaged unless the knob's last
    /// physical position is within tolerance of it.
    /// </summary>
    public static WebResult ApplyWeb(KnobTakeoverState state, byte rawValue)
    {
        state.SoftwareValue = rawValue;
        // With software 60 and knob last at 62, takeover is released; at 63 it stays engaged.
        state.TakeoverActive = state.LastPhysicalValue is not { } previous
            || Math.Abs(previous - rawValue) > CrossoverTolerance;

        return new WebResult(rawValue, state.LastPhysicalValue, state.TakeoverActive, rawValue);
    }

    /// <summary>System seeding/defaults: set the software value and re-engage takeover.</summary>
    public static SeedResult Seed(KnobTakeoverState state, byte targetSoftwareValue, bool resetPhysicalPosition)
    {
        state.SoftwareValue = targetSoftwareValue;
        state.TakeoverActive = true;
        // Clearing the position also prevents a crossing from being detected against a stale
        // reading.
        if (resetPhysicalPosition) state.LastPhysicalValue = null;
        return new SeedResult(targetSoftwareValue, state.LastPhysicalValue, true, targetSoftwareValue);
    }

    /// <summary>
    /// Moves the software value to the action target when they differ by more than the
    /// reconcile tolerance; returns null when nothing changed.
    /// </summary>
    public static WebResult? Reconcile(KnobTakeoverState state, byte targetRaw, bool feedbackSynced)
    {
        // A difference of one step is treated as rounding noise, which keeps repeated conversions
        // from re-engaging takeover.
        if (Math.Abs(state.SoftwareValue - targetRaw) <= ReconcileTolerance)
            return null;

        // Not yet synced: treat the target like a web change.
        if (!feedbackSynced)
            return ApplyWeb(state, targetRaw);

        // Synced: take the target and release takeover.
        state.SoftwareValue = targetRaw;
        // When feedback is synced the knob is taken to already show the target, so it is released
        // at once.
        state.TakeoverActive = false;
        return new WebResult(targetRaw, state.LastPhysicalValue, false, targetRaw);
    }

    /// <summary>
    /// True when the knob has reached or crossed the software value since its previous
    /// position, or lies within the crossover tolerance of it.
    /// </summary>
    private static bool WithinTakeoverBand(int previous, int software, int physical)
        => Math.Abs(software - physical) <= CrossoverTolerance
        || (physical <= software && previous >= software)
        || (physical >= software && previous <= software);
}
