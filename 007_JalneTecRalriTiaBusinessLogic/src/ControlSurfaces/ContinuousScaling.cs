/*
 * Converts between an action's software value and a control position; the raw 0..127 methods only
 * scale by RawMax and hand off to the normalized 0..1 pair.
 */
using System;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.BusinessLogic.ControlSurfaces;

/// <summary>
/// Maps a normalized (0..1) or raw (0..127) physical control to the action's software value.
/// software = min + normalized·(max−min), inverted ⇒ normalized = 1−n.
/// </summary>
public static class ContinuousScaling
{
    public const byte RawMax = 127;

    public static double FromRaw(ContinuousAction action, byte rawValue)
        => FromNormalized(action, rawValue / (double)RawMax);

    /// <summary>
    /// Rounds to the nearest step, e.g. min 0, max 10, target 5 gives 0.5·127 = 63.5, which
    /// Math.Round's default to-even rounding makes 64; the clamp in ToNormalized keeps the result
    /// within byte range.
    /// </summary>
    public static byte ToRaw(ContinuousAction action, double targetValue)
        => (byte)Math.Round(ToNormalized(action, targetValue) * RawMax);

    public static double FromNormalized(ContinuousAction action, double normalized)
    {
        normalized = Math.Clamp(normalized, 0d, 1d);
        if (action.Inverted) normalized = 1d - normalized;
        return action.MinValue + normalized * (action.MaxValue - action.MinValue);
    }

    public static double ToNormalized(ContinuousAction action, double targetValue)
    {
        var range = action.MaxValue - action.MinValue;
        // A zero range would divide by zero, so every target maps to 0 before inversion.
        var n = range == 0 ? 0d : (targetValue - action.MinValue) / range;
        if (action.Inverted) n = 1d - n;
        return Math.Clamp(n, 0d, 1d);
    }
}
