/*
 * Layers two per-fixture overlays, a blinder and a strobe, over fixture values that have already
 * been composed. Blinder level changes go through FadeBlinder, which either sets blinderLevel at
 * once or hands a fader to the fixture player. Strobe start and stop swap the strobe reference
 * under lockObject. Every change sets fixtureControlChanged so output is recomputed. ApplyOverlays
 * copies a modifier into a shared scratch object, lerps toward the blinder target, then gates
 * intensity with StrobeGate at overlayFrameTicks.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

public partial class FixtureManager : IFixtureManager
{
    private void FadeBlinder(double from, double to, Milliseconds duration, Action? postAction)
    {
        // For fades shorter than the minimum, any running blinder fader is cancelled first so it
        // cannot overwrite the level jumped to here. postAction still runs, so callers get the
        // same completion step either way.
        if (duration < Consts.MinimumFadeDuration)
        {
            portOperationManager.FixturePlayer.CancelFader(BlinderFadeKey);
            lock (lockObject) blinderLevel = to;
            postAction?.Invoke();
            fixtureControlChanged.Set();
            return;
        }

        // The fader reports each intermediate level between from and to through this setter, under
        // the same lock that guards blinderLevel, and runs postAction at the end.
        portOperationManager.FixturePlayer.AddFader(BlinderFadeKey, null, duration,
            p => { lock (lockObject) blinderLevel = p; }, from, to, null, postAction);
    }

    public void StopBlinder(Milliseconds fadeOut)
    {
        double from;
        // The current level is read under the lock so the fade out starts where the blinder is
        // now. Returning early when no blinder is set skips the log and the fade.
        lock (lockObject)
        {
            if (blinder is null) return;
            from = blinderLevel;
        }
        log.LogDebug("Blinder off, fade out {Fade}", fadeOut);
        FadeBlinder(from, 0, fadeOut, () =>
        {
            lock (lockObject)
            {
                // The overlay is cleared only if the level is still at or below zero when the
                // callback runs. Any higher level leaves it in place.
                if (blinderLevel <= 0) blinder = null;
            }
            fixtureControlChanged.Set();
        });
    }

    public void StartStrobe(IReadOnlyCollection<int> fixtureIds, double rateHz, StrobeShapes shape)
    {
        EnsureFixtureOutputRunning();
        // NaN or infinite rates fall back to 10 Hz. Finite rates are clamped, so a request of 0.2
        // becomes 0.5.
        var rate = double.IsFinite(rateHz) ? Math.Clamp(rateHz, 0.5, MaxStrobeRateHz) : 10;
        lock (lockObject)
        {
            // Replaces any strobe already running. Copying the ids into a new set detaches them
            // from the caller's collection. StartTicks anchors the pulse phase at zero.
            strobe = new StrobeOverlay(fixtureIds.ToHashSet(), rate, shape, Environment.TickCount64);
        }
        log.LogDebug("Strobe on {Count} fixtures at {Rate} Hz, {Shape}", fixtureIds.Count, rate, shape);
        fixtureControlChanged.Set();
    }

    public void StopStrobe()
    {
        lock (lockObject)
        {
            if (strobe is null) return;
            strobe = null;
        }
        log.LogDebug("Strobe off");
        fixtureControlChanged.Set();
    }

    /// <summary>True while an overlay is claiming this fixture.</summary>
    private bool HasOverlay(int fixtureInstanceId)
    {
        // A blinder faded to zero no longer claims its fixtures.
        return (blinder is { } && blinderLevel > 0 && blinder.FixtureIds.Contains(fixtureInstanceId))
            || (strobe is { } && strobe.FixtureIds.Contains(fixtureInstanceId));
    }

    /// <summary>
    /// Run the still-composed modifier through the overlays: blinder lerps
    /// toward its target levels, strobe gates intensity by pulse phase.
    /// Returns a scratch copy -- the caller must use it at once, never store it.
    /// </summary>
    private FixtureModifier ApplyOverlays(int fixtureInstanceId, FixtureModifier source)
    {
        // The same scratch instance is overwritten on every call.
        var working = overlayScratch;
        working.CopyValuesFrom(source);

        if (blinder is { } b && blinderLevel > 0 && b.FixtureIds.Contains(fixtureInstanceId))
        {
            // k is the blinder level limited to 0..1. With an intensity of 0.2, a target of 1 and
            // a level of 0.5, the result is 0.2 + 0.8 × 0.5 = 0.6.
            var k = Math.Clamp(blinderLevel, 0, 1);
            var t = b.Target;
            working.Intensity = Lerp(working.Intensity, t.Intensity, k);
            working.Red = Lerp(working.Red, t.Red, k);
            working.Green = Lerp(working.Green, t.Green, k);
            working.Blue = Lerp(working.Blue, t.Blue, k);
            working.Amber = Lerp(working.Amber, t.Amber, k);
            working.White = Lerp(working.White, t.White, k);
            working.CoolWhite = Lerp(working.CoolWhite, t.CoolWhite, k);
            working.WarmWhite = Lerp(working.WarmWhite, t.WarmWhite, k);
            working.UltraViolet = Lerp(working.UltraViolet, t.UltraViolet, k);
        }

        // The strobe runs after the blinder, so it gates the already blinded values.
        if (strobe is { } s && s.FixtureIds.Contains(fixtureInstanceId))
        {
            var elapsed = overlayFrameTicks - s.StartTicks;
            if (StrobeGate(s.Shape, s.RateHz, elapsed, fixtureInstanceId))
            {
                working.Intensity = 1;
                // A colourless fixture has nothing to go bright with, so it
                // flashes to neutral white rather than nothing.
                if (working.Red + working.Green + working.Blue + working.White
                    + working.Amber + working.CoolWhite + working.WarmWhite < 0.01)
                {
                    working.Red = working.Green = working.Blue = 1;
                }
            }
            else
            {
                working.Intensity = 0;
            }
        }

        return working;
    }

    private static double Lerp(double a, double b, double k) => a + (b - a) * k;

    /// <summary>
    /// Is the strobe lit at this point of the overlay?
    /// </summary>
    public static bool StrobeGate(StrobeShapes shape, double rateHz, long elapsedMs, int fixtureInstanceId)
    {
        // At 10 Hz the period is 100 ms. At an elapsed time of 1234 ms, that gives period 12 and
        // frac 34. The default shape is lit because 34 < 50. Pulsed is dark because its window is
        // max(15, 20) = 20 ms. The 15 ms floor matters at high rates: at 40 Hz, 20% of the period
        // would be only 5 ms.
        var periodMs = 1000.0 / rateHz;
        var period = (long)(elapsedMs / periodMs);
        var frac = elapsedMs - period * periodMs;
        switch (shape)
        {
            case StrobeShapes.Pulsed:
                return frac < Math.Max(15, periodMs * 0.2);
            case StrobeShapes.Random:
                // The pulse is half-duty, and each period is kept or dropped per fixture by the
                // hash's low bit. The same period and id always give the same answer.
                return frac < periodMs * 0.5 && (Hash(period, fixtureInstanceId) & 1) == 0;
            default:
                return frac < periodMs * 0.5;
        }
    }

    // Stateless integer hash, so every fixture agrees on a period.
    private static uint Hash(long period, int id)
    {
        unchecked
        {
            // unchecked lets the multiplications wrap. The period is truncated to 32 bits first.
            var x = (uint)period * 0x9E3779B1u ^ (uint)id * 0x85EBCA77u;
            x = (x ^ (x >> 15)) * 0x85EBCA77u;
            return x ^ (x >> 13);
        }
    }

    private static readonly Milliseconds MaxEffectEventLead = Milliseconds.FromMS(1500);

    private static readonly Milliseconds RenderLagWorthLogging = Milliseconds.FromMS(1000);
    /// <summary>
    /// Entries are upper-cased, and the set uses the default case-sensitive comparer, so lookups
    /// must upper-case their key too.
    /// </summary>
    private static readonly HashSet<string> s_colorFunctionNames =
    [
        FixtureFunctions.Red.ToString().ToUpper(),
        FixtureFunctions.Green.ToString().ToUpper(),
        FixtureFunctions.Blue.ToString().ToUpper(),
        FixtureFunctions.White.ToString().ToUpper(),
        FixtureFunctions.Amber.ToString().ToUpper(),
        FixtureFunctions.CoolWhite.ToString().ToUpper(),
        FixtureFunctions.WarmWhite.ToString().ToUpper(),
        FixtureFunctions.Color.ToString().ToUpper()
    ];

    private sealed record PresetFade(HashSet<int> FixtureIds, Action<HashSet<int>> OnSuperseded);

    private sealed class MusicDriver
    {
        public MusicDriver(int zoneId, FixtureModifier target, EffectGenerator effect)
        {
            ZoneId = zoneId;
            Target = target;
            Effect = effect;
        }

        public int ZoneId { get; }

        public FixtureModifier Target { get; }

        /// <summary>
        /// Effect can be replaced in place, while ZoneId and Target are fixed at construction.
        /// </summary>
        public EffectGenerator Effect { get; set; }
    }

    private sealed class BlinderOverlay
    {
        public BlinderOverlay(HashSet<int> fixtureIds, FixtureModifier target)
        {
            FixtureIds = fixtureIds;
            Target = target;
        }

        public HashSet<int> FixtureIds { get; }

        /// <summary>
        /// The levels ApplyOverlays lerps toward, in proportion to blinderLevel.
        /// </summary>
        public FixtureModifier Target { get; }
    }

    private sealed class StrobeOverlay
    {
        public StrobeOverlay(HashSet<int> fixtureIds, double rateHz, StrobeShapes shape, long startTicks)
        {
            FixtureIds = fixtureIds;
            RateHz = rateHz;
            Shape = shape;
            StartTicks = startTicks;
        }

        public HashSet<int> FixtureIds { get; }

        public double RateHz { get; }

        public StrobeShapes Shape { get; }

        /// <summary>
        /// Taken from Environment.TickCount64 in milliseconds, and subtracted from
        /// overlayFrameTicks to get the elapsed time that StrobeGate reads.
        /// </summary>
        public long StartTicks { get; }
    }
}
