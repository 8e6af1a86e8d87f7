using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Runs the Drives of every enabled Level Control Value that has one, in both directions.
///
/// Forward: a change in the Control Value is applied to its target through the control
/// surface manager, tagged with the drive's own origin.
///
/// Back: a change in the target is written back to the Control Value, compared against the
/// last target value seen rather than against the Control Value itself.
///
/// The two directions do not echo: the forward pass skips statuses that carry only the
/// drive's own origin, and a Control Value that drives itself is ignored.
/// </summary>
public class ControlValueDriveLinker : IDisposable
{
    // Below this, a change is not worth a write.
    private const double Step = 0.005905511811023622;

    private readonly ILogger log;
    private readonly IStorageManager storageManager;
    private readonly IServiceProvider serviceProvider;

    private bool initialized;
    private readonly object lockObject = new();
    private readonly Dictionary<string, ContinuousAction> drives = new(StringComparer.OrdinalIgnoreCase);

    // The last value applied from the Control Value, and the last target value written back.
    private readonly Dictionary<string, double> lastForwardValue = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, double> lastTargetValue = new(StringComparer.OrdinalIgnoreCase);
    private readonly List<IDisposable> subscriptions = new();

    public ControlValueDriveLinker(ILogger<ControlValueDriveLinker> logger, IStorageManager storageManager,
        IServiceProvider serviceProvider)
    {
        log = logger;
        this.storageManager = storageManager;
        this.serviceProvider = serviceProvider;
    }

    // Resolved on use rather than taken in the constructor.
    private IControlValueManager ControlValueManager => serviceProvider.GetRequiredService<IControlValueManager>();
    private IControlSurfaceManager ControlSurfaceManager => serviceProvider.GetRequiredService<IControlSurfaceManager>();

    /// <summary>The codes that currently have a Drive, sorted by code.</summary>
    public IReadOnlyList<string> DrivenCodes
    {
        get
        {
            // Returns a copy, so callers can enumerate it while drives is reloaded.
            lock (lockObject) return drives.Keys.OrderBy(x => x).ToList();
        }
    }

    /// <summary>
    /// Loads the drives and subscribes to reload them. It runs once; later calls return at once.
    /// </summary>
    public async Task Initialize()
    {
        // The flag is not set under the lock, so two calls that overlap can both pass this test.
        if (initialized) return;
        initialized = true;

        await Reload();

        // The Control Value set changed: reload the drives.
        subscriptions.Add(storageManager.ControlValuesUpdated.Subscribe(_ =>
            Reload().ContinueWith(t => log.LogError(t.Exception, "Failed to reload Control Value drives"),
                CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default)));

        // A Control Value's updates drive its target.
        subscriptions.Add(ControlValueManager.ControlValueUpdated.Subscribe(status =>
        {
            try
            {
                OnControlValueStatus(status);
            }
            catch (Exception e)
            {
                log.LogWarning(e, "Control Value drive forward apply failed: {Message}", e.Message);
            }
        }));

        // A change in the fixture control state may have moved a target, so write it back.
        subscriptions.Add(storageManager.FixtureControlStateChanged.Subscribe(_ =>
        {
            try
            {
                Reconcile();
            }
            catch (Exception e)
            {
                log.LogWarning(e, "Control Value drive write-back failed: {Message}", e.Message);
            }
        }));
    }

    public void Dispose()
    {
        // Cleared after disposing, so a second Dispose does nothing more.
        foreach (var subscription in subscriptions) subscription.Dispose();
        subscriptions.Clear();
    }

    private async Task Reload()
    {
        var all = await storageManager.ListControlValues();
        lock (lockObject)
        {
            drives.Clear();
            foreach (var value in all)
            {
                var action = value.Drives;
                // Only an enabled Level Control Value with a target is a drive.
                if (!value.Enabled || value.Kind != ControlValueKinds.Level || action == null || action.Target == ContinuousActionTarget.None)
                    continue;

                // TargetCode is trimmed before comparing; a null TargetCode never matches, so it
                // is not treated as a self drive.
                if (action.Target == ContinuousActionTarget.ControlValue &&
                    string.Equals(action.TargetCode?.Trim(), value.Code, StringComparison.OrdinalIgnoreCase))
                {
                    log.LogWarning("Control Value {Code} drives itself, which would loop; drive ignored.", value.Code);
                    continue;
                }

                drives[value.Code] = action;
            }

            // Drop the memory of any control that no longer drives anything, so a code added
            // later with the same name starts afresh.
            foreach (var code in lastForwardValue.Keys.Where(x => !drives.ContainsKey(x)).ToList())
                lastForwardValue.Remove(code);
            foreach (var code in lastTargetValue.Keys.Where(x => !drives.ContainsKey(x)).ToList())
                lastTargetValue.Remove(code);
        }

        // Remember where each driven Control Value already stands, outside the lock since
        // reading a level goes through the manager's own locking.
        foreach (var code in DrivenCodes)
        {
            // A null level leaves the code with no reading, so its first status only sets the
            // reading.
            var target = ControlValueManager.GetLevel(code);
            if (target == null) continue;
            lock (lockObject)
                lastForwardValue.TryAdd(code, target.Value);
        }

        log.LogDebug("Loaded {Count} Control Value drives", drives.Count);
    }

    private void OnControlValueStatus(ControlValueStatus status)
    {
        // Only level statuses with a value are driven; Kind is matched ignoring case.
        if (status == null || !status.HasValue ||
            !string.Equals(status.Kind, "LEVEL", StringComparison.OrdinalIgnoreCase))
            return;

        ContinuousAction action;
        string origin;
        lock (lockObject)
        {
            // A code with no drive is ignored before any reading is stored, so lastForwardValue
            // only holds driven codes.
            if (!drives.TryGetValue(status.Code, out action)) return;

            // TryGetValue gives false only for a code with no reading yet; the stored value is
            // replaced only once a change passes the step, so small changes add up against it.
            bool moved = lastForwardValue.TryGetValue(status.Code, out var previous);
            if (moved && Math.Abs(status.Value - previous) < Step) return;
            lastForwardValue[status.Code] = status.Value;
            // The first status a control has had since the drive loaded sets the reading only.
            if (!moved) return;
        }

        // The origin marks the drive's own apply, so a status it caused is not acted on again.
        origin = ControlValueOrigins.Drive(status.Code);
        // A status that carries only this drive's origin came from the drive's own apply; acting
        // on it would bounce the value between Control Value and target.
        if (!status.HasOriginOtherThan(origin)) return;

        log.LogDebug("Control Value {Code} = {Value:F3} drives {Target} '{TargetCode}'",
            status.Code, status.Value, action.Target, action.TargetCode);
        ControlSurfaceManager.ApplyContinuousActionValue(action, status.Value, origin);
    }

    /// <summary>
    /// Writes each drive's target position back to its Control Value. Only a change in the
    /// target since the last one seen is acted on. The level is written with its drive origin,
    /// so the write does not drive the target it came from.
    /// </summary>
    private void Reconcile()
    {
        List<(string Code, ContinuousAction Action)> current;
        // Copied under the lock so the target reads and level writes below run without holding it,
        // while Reload can replace the dictionary.
        lock (lockObject) current = drives.Select(x => (x.Key, x.Value)).ToList();

        foreach (var (code, action) in current)
        {
            var target = ControlSurfaceManager.ReadContinuousTargetNormalized(action);

            lock (lockObject)
            {
                // The target is compared with the last target value seen, not with the Control
                // Value, so a Control Value edited by hand is not overwritten until the target
                // itself moves.
                if (!lastTargetValue.TryGetValue(code, out var previous))
                {
                    // The first reading since the drive loaded sets the target only.
                    lastTargetValue[code] = target;
                    continue;
                }

                if (Math.Abs(target - previous) < Step) continue;
                // Updated only once the change passes the step, so drift below the step adds up
                // against the old value until it crosses it.
                lastTargetValue[code] = target;
            }

            // The Control Value already stands at the target: nothing to write.
            var currentLevel = ControlValueManager.GetLevel(code);
            if (currentLevel != null && Math.Abs(target - currentLevel.Value) < Step)
                continue;

            log.LogDebug("{Target} '{TargetCode}' = {Value:F3} writes back to Control Value {Code}",
                action.Target, action.TargetCode, target, code);
            // Tagged with the drive origin, so the resulting status fails the origin test in
            // OnControlValueStatus and is not applied forward again.
            ControlValueManager.SetLevel(code, target, ControlValueOrigins.Drive(code));
        }
    }
}
