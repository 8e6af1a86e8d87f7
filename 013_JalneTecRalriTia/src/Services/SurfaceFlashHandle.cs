/*
 * Wraps one flash trigger action so it can be started, optionally dimmed, and ended exactly once.
 * Preset-mode handles drive the fixture manager directly, while other handles only invoke a
 * release callback when stopped. The state field lets Activate and Dispose arrive in either order
 * or on different threads, and a handle disposed before activation is stopped as soon as it
 * activates.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;

using System.Threading;

#nullable enable

namespace JalneTec.RalriTia.Services;

internal sealed class SurfaceFlashHandle : IDisposable
{
    private readonly IFixtureManager? fixtureManager;
    private readonly Action? release;
    private readonly string presetCode;

    /// <summary>
    /// 0 = created, 1 = active, 2 = disposed before activation, 3 = disposed after activation;
    /// changed only by compare-exchange.
    /// </summary>
    private int state;
    private double sceneDimmer = 1.0;

    private SurfaceFlashHandle(TriggerActionBase action, IFixtureManager? fixtureManager, Action? release)
    {
        Action = action;
        this.fixtureManager = fixtureManager;
        this.release = release;
        presetCode = action.PlayCode ?? "";
    }

    public TriggerActionBase Action { get; }

    public string PlayCode => presetCode;

    /// <summary>
    /// True only for preset-path handles whose action asks for after-touch dimming.
    /// </summary>
    public bool AfterTouchDimmer => fixtureManager != null && Action.AfterTouchDimmer == true;

    public static bool UsesPresetPath(TriggerActionBase action)
        => action.Mode == TriggerActionMode.Flash
        && action.Type == TriggerActionTypes.Preset;

    public static SurfaceFlashHandle ForPreset(IFixtureManager fixtureManager, TriggerActionBase action)
        => new(action, fixtureManager, release: null);

    public static SurfaceFlashHandle ForAction(TriggerActionBase action, Action release)
        => new(action, fixtureManager: null, release);

    public void Activate()
    {
        if (fixtureManager != null)
            sceneDimmer = fixtureManager.GetPresetDimmer(presetCode);

        // The 0→1 swap fails when Dispose already ran, so the action is stopped at once instead of
        // staying on.
        if (Interlocked.CompareExchange(ref state, 1, 0) != 0)
            Stop();
    }

    public void Dispose()
    {
        if (Interlocked.CompareExchange(ref state, 2, 0) == 0)
            return;
        // Only an active handle is restored and stopped; a second Dispose finds 2 or 3 and does
        // nothing.
        if (Interlocked.CompareExchange(ref state, 3, 1) == 1)
        {
            // Restores the scene dimmer read at activation, so the preset is never left at a
            // scaled level.
            fixtureManager?.SetPresetDimmer(presetCode, sceneDimmer);
            Stop();
        }
    }

    public void UpdateDimmer(double scale)
    {
        if (fixtureManager == null || Volatile.Read(ref state) != 1)
            return;
        // Scales relative to the level read at activation, e.g. scene 0.8 and scale 0.5 give 0.4.
        fixtureManager.SetPresetDimmer(presetCode, scale * sceneDimmer);
    }

    private void Stop()
    {
        if (fixtureManager != null)
            fixtureManager.StopPreset(presetCode, Milliseconds.FromMS(0));
        else
            release?.Invoke();
    }
}
