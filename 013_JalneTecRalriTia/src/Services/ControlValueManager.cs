/*
 * Resolves every Control Value operation (set, nudge, toggle, on) by Code against an in-memory
 * table that Reload rebuilds from storage, writes the result to the plugin manager named by the
 * Control Value, and publishes a ControlValueStatus to the observable, to all SignalR clients and,
 * when one is registered, to an OSC server. Reload builds three indexes: by Code, by plugin and
 * status control, and by plugin and mute control. Backend updates arrive through
 * OnControlDataUpdated and refresh the cached values. Level writes are rate-limited and status
 * publishes coalesced per Control Value. One on-demand timer steps ramps, sends pending writes and
 * publishes, then stops itself when idle. All shared state is guarded by lockObject.
 */
using System.Diagnostics;
using System.Globalization;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The single answer to "what value is X right now?".
///
/// Every Control Value operation lands here. This class resolves the operation
/// against the last known state, drives the physical surface
/// (<see cref="IExtCtrlManager.SetLevel"/>), and broadcasts a
/// <see cref="ControlValueStatus"/> to every client.
/// </summary>
public class ControlValueManager : IControlValueManager, IDisposable
{
    /// <summary>
    /// Method name that PublishStatusCore uses when it sends each status to all SignalR clients.
    /// </summary>
    public const string StatusSignalRName = "ControlValueStatus";

    /// <summary>
    /// Minimum spacing between level writes for one Control Value.
    /// 50 ms = 20 writes/s.
    /// </summary>
    private const int WriteIntervalMS = 50;

    /// <summary>
    /// How often status updates for one Control Value are published to clients.
    /// </summary>
    private const int PublishIntervalMS = 100;

    /// <summary>
    /// After setting a fader, don't re-send Mute=Off faster than this.
    /// </summary>
    private const int UnmuteCooldownMS = 500;

    private readonly ILogger log;
    private readonly IStorageManager storageManager;
    private readonly IServiceProvider serviceProvider;
    private readonly IHubContext<ConnectionHub> hubContext;
    /// <summary>
    /// Created stopped. StartFlushTimerLocked arms it and StopFlushTimerIfIdle disarms it.
    /// </summary>
    private readonly Timer flushTimer;
    /// <summary>
    /// Guards the dictionaries, the runtime fields that the timer reads and flushRunning. Nested
    /// locking from GetStatuses into GetStatus works because Monitor locks are reentrant.
    /// </summary>
    private readonly object lockObject = new();
    private readonly ISubject<ControlValueStatus> statusSubject = new Subject<ControlValueStatus>();
    /// <summary>
    /// Only enabled Control Values, matched case-insensitively. Reload clears and refills this.
    /// </summary>
    private readonly Dictionary<string, ControlValueRuntime> byCode = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Keyed by upper-cased plugin name and StatusIdOf. The value is a list because several Control
    /// Values can read the same backend control. The control id part is compared exactly.
    /// </summary>
    private readonly Dictionary<(string PluginName, string ControlId), List<ControlValueRuntime>> byControlId = new();
    /// <summary>
    /// Filled only for Level Control Values that have a MuteControlId, so mute updates can
    /// republish the level they belong to.
    /// </summary>
    private readonly Dictionary<(string PluginName, string ControlId), List<ControlValueRuntime>> byMuteControlId = new();
    /// <summary>
    /// Cache of resolved backends, keyed by upper-cased plugin name. Operations and reads look here
    /// before they go to the registry.
    /// </summary>
    private readonly Dictionary<string, IExtCtrlManager> pluginManagers = new();
    /// <summary>
    /// One subscription to each cached manager's ControlDataUpdated, under the same key as
    /// pluginManagers. It is disposed whenever that cache entry is dropped.
    /// </summary>
    private readonly Dictionary<string, IDisposable> pluginManagerSubscriptions = new();
    /// <summary>
    /// Subscriptions made in Initialize, disposed in Dispose.
    /// </summary>
    private readonly List<IDisposable> subscriptions = new();

    /// <summary>
    /// True while the timer is armed. It is read and written only under lockObject, so arming and
    /// disarming cannot race.
    /// </summary>
    private bool flushRunning;
    /// <summary>
    /// Set before the first await, so a second Initialize call made while the first is still
    /// loading returns at once.
    /// </summary>
    private bool initialized;

    public ControlValueManager(ILogger<ControlValueManager> logger,
        IStorageManager storageManager,
        IServiceProvider serviceProvider,
        IHubContext<ConnectionHub> hubContext)
    {
        this.log = logger;
        this.storageManager = storageManager;
        this.serviceProvider = serviceProvider;
        this.hubContext = hubContext;

        // Infinite due time and period, so no callback runs until a ramp, deferred write or
        // deferred publish arms the timer.
        flushTimer = new Timer(FlushTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
    }

    /// <summary>
    /// Emits every status that PublishStatusCore sends. AsObservable hides the subject, so
    /// subscribers cannot push values into it.
    /// </summary>
    public IObservable<ControlValueStatus> ControlValueUpdated => statusSubject.AsObservable();

    public async Task Initialize()
    {
        if (initialized)
        {
            return;
        }
        // Set before the await, so re-entry during the first load is already blocked.
        initialized = true;

        // The first load is awaited before any change subscription exists, so changes that happen
        // during it do not start overlapping reloads.
        await Reload();

        // Each storage change starts a reload that is not awaited. Only a faulted reload is
        // observed, and it is logged.
        subscriptions.Add(storageManager.ControlValuesUpdated.Subscribe(_ =>
        {
            Reload().ContinueWith(t => log.LogError(t.Exception, "Failed to reload Control Values"),
                CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
        }));

        // A backend can appear or vanish at runtime. Drop the cached instance with it,
        // and reload so Control Values resolve against the live one.
        var registry = serviceProvider.GetRequiredService<PluginControlValueRegistry>();

        subscriptions.Add(registry.BackendRegistered.Subscribe(backendName =>
        {
            // The cache is dropped before the reload, so GetPluginManager resolves and subscribes
            // to the newly registered instance rather than a stale one.
            DropCachedPluginManager(backendName);
            Reload().ContinueWith(t => log.LogError(t.Exception, "Failed to reload Control Values after backend registration"),
                CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
        }));

        // Unregistering only drops the cache. If the registry no longer resolves the name, later
        // operations on that plugin's Control Values log a warning and do nothing, while cached
        // values stay as they were.
        subscriptions.Add(registry.BackendUnregistered.Subscribe(backendName => DropCachedPluginManager(backendName)));

        // Control Values are sent back over OSC when an OSC server is available.
        var oscServer = serviceProvider.GetService<OscServer>();

        // OSC is optional: GetService returns null when no server is registered, and then nothing
        // is forwarded.
        if (oscServer != null)
        {
            subscriptions.Add(ControlValueUpdated.Subscribe(status =>
            {
                // A Control Value whose value has never been known is not sent, so OSC clients do
                // not get a false 0.
                if (!status.HasValue)
                {
                    return;
                }

                // A choice is sent as its index.
                switch (status.Kind)
                {
                    case "LEVEL":
                    case "TOGGLE":
                        // A Toggle arrives here as exactly 0 or 1, because GetStatus normalises
                        // it.
                        oscServer.BroadcastControlValue(status.Code, (float) status.Value);
                        break;
                    // No case handles COUNTER, so counter statuses are not forwarded over OSC.
                    case "SELECTOR":
                        if (status.ChoiceIndex != null)
                        {
                            oscServer.BroadcastControlValue(status.Code, status.ChoiceIndex.Value);
                        }
                        break;
                }
            }));
        }
    }

    /// <summary>
    /// Forget the cached plugin manager so the next operation re-resolves it (and
    /// re-subscribes) from the registry.
    /// </summary>
    private void DropCachedPluginManager(string backendName)
    {
        // Upper-cased to match the cache keys, which callers always build with ToUpper.
        var key = backendName.ToUpper();

        lock (lockObject)
        {
            pluginManagers.Remove(key);

            // Disposing stops OnControlDataUpdated calls from the dropped instance. The next
            // GetPluginManager call subscribes again.
            if (pluginManagerSubscriptions.Remove(key, out var sub))
            {
                sub.Dispose();
            }
        }
    }

    public IList<ControlValueStatus> GetStatuses()
    {
        // Builds the list under the lock, so it reflects one consistent set of runtimes even while
        // a reload runs.
        lock (lockObject)
        {
            return byCode.Values.Select(GetStatus).ToList();
        }
    }

    /// <summary>
    /// Act on a Control Value.
    ///
    /// <paramref name="code"/> is the Control Value's <b>Code</b> only — it never selects
    /// a plugin. The plugin is read from the Control Value's own <c>PluginName</c> when
    /// the operation runs.
    ///
    /// Values for <see cref="ControlValueOperation.Set"/>:
    ///   - LEVEL:    "0".."1", or "50%"
    ///   - SELECTOR: a choice name or index, e.g. "Touring"
    ///   - TOGGLE:   "on" / "off" / "true" / "false" / "1" / "0"
    ///   - COUNTER:  a number, e.g. "4"
    /// </summary>
    public Task ProcessOperation(string? code, ControlValueOperation operation, string? setValue, string origin,
        double? fadeMs = null, double? stepAmount = null)
    {
        // A missing code is logged and ignored, not thrown, so a misconfigured action cannot break
        // its caller.
        if (string.IsNullOrEmpty(code))
        {
            log.LogWarning("ControlValue action has no code");
            return Task.CompletedTask;
        }

        // Any operation not listed below reaches the default branch and throws
        // ArgumentOutOfRangeException.
        switch (operation)
        {
            case ControlValueOperation.Set:
                // Set parses the text by the Control Value's kind. fadeMs is used only for Level.
                return Set(code!, setValue, origin, fadeMs);

            case ControlValueOperation.Up:
                return Nudge(code!, true, origin, stepAmount);

            case ControlValueOperation.Down:
                return Nudge(code!, false, origin, stepAmount);

            case ControlValueOperation.Toggle:
                return Toggle(code!, origin);

            case ControlValueOperation.On:
                // On always sets true, and only a Toggle is accepted. Other kinds are logged by
                // FindRuntime and skipped.
                return SetOn(code!, true, origin);

            default:
                throw new ArgumentOutOfRangeException(nameof(operation));
        }
    }

    // ---------------------------------------------------------------------
    // Kind-safe setters

    /// <summary>
    /// Immediate, no ramp — snaps to the value.
    /// </summary>
    public Task SetValue(string code, double value, string origin)
    {
        // Looked up with no kind so that any kind passes here. A non-Toggle goes to SetLevel,
        // which again rejects everything but Level, so a Selector or Counter is only logged. For a
        // Toggle, 0 means off and any other value, such as 0.5, means on.
        var rt = FindRuntime(code, null);
        if (rt == null)
        {
            return Task.CompletedTask;
        }
        return rt.Definition.Kind != ControlValueKinds.Toggle
            ? SetLevel(code, value, origin)
            : SetOn(code, value != 0, origin);
    }

    public Task SetLevel(string code, double level, string origin)
    {
        var rt = FindRuntime(code, ControlValueKinds.Level);
        if (rt == null)
        {
            return Task.CompletedTask;
        }

        // Stops any running ramp first, otherwise the next timer tick would move the level away
        // from the value just snapped to.
        CancelRamp(rt);
        ApplyLevel(rt, Math.Clamp(level, 0, 1), origin);
        return Task.CompletedTask;
    }

    public Task RampLevel(string code, double target, double durationMs, string origin)
    {
        var rt = FindRuntime(code, ControlValueKinds.Level);
        if (rt == null)
        {
            return Task.CompletedTask;
        }

        target = Math.Clamp(target, 0, 1);

        // A zero or negative duration snaps to the target just as SetLevel does.
        if (durationMs <= 0)
        {
            CancelRamp(rt);
            ApplyLevel(rt, target, origin);
            return Task.CompletedTask;
        }

        lock (lockObject)
        {
            // Starts from the cached position, else the backend's, else 0. Because each ramp step
            // updates Position through ApplyLevel, a new ramp started mid-fade continues from
            // where the old one had got to. For example, 0.2 to 0.8 over 1000 ms reaches 0.5 at
            // 500 ms.
            rt.RampStart   = rt.Position ?? GetBackendPosition(rt) ?? 0;  
            rt.RampTarget = target;
            rt.RampStartTicks = Environment.TickCount64;
            rt.RampDurationMs = durationMs;
            rt.RampOrigin = origin;
            rt.Ramping = true;
            // Requires lockObject to be held, which the enclosing lock provides.
            StartFlushTimerLocked();
        }

        log.LogDebug("Control Value {Code} ramp {From:F3} -> {To:F3} over {Duration}ms",
            rt.Definition.Code, rt.RampStart, target, durationMs);

        return Task.CompletedTask;
    }

    private void CancelRamp(ControlValueRuntime rt)
    {
        lock (lockObject)
        {
            // Clearing the flag is enough: the timer skips this runtime, and StopFlushTimerIfIdle
            // can stop once nothing else is pending.
            rt.Ramping = false;
        }
    }

    public double? GetLevel(string code)
    {
        lock (lockObject)
        {
            // Returns null both for an unknown code and for a Control Value of another kind.
            if (!byCode.TryGetValue(code, out var rt) || rt.Definition.Kind != ControlValueKinds.Level)
            {
                return null;
            }
            // A cached position wins. The backend is asked only before any value has been seen.
            return rt.Position ?? GetBackendPosition(rt);
        }
    }

    public int? GetNumber(string code)
    {
        lock (lockObject)
        {
            if (!byCode.TryGetValue(code, out var rt) || rt.Definition.Kind != ControlValueKinds.Counter)
            {
                return null;
            }
            var raw = rt.RawValue ?? GetBackendRaw(rt);
            // Rounds the raw value to the nearest integer. The result is null when neither the
            // cache nor the backend has a value.
            return raw != null ? (int) Math.Round(raw.Value) : null;
        }
    }

    public Task SetNumber(string code, int value, string origin)
    {
        var rt = FindRuntime(code, ControlValueKinds.Counter);
        if (rt == null)
        {
            return Task.CompletedTask;
        }

        // Out-of-range values are clamped, not rejected. For example, 12 with range 0..10 writes
        // 10.
        ApplyNumber(rt, ClampCounter(rt.Definition, value), origin);
        return Task.CompletedTask;
    }

    public Task Nudge(string code, bool up, string origin, double? amount = null)
    {
        // Looked up without a kind, because each kind nudges differently below.
        var rt = FindRuntime(code, null);
        if (rt == null)
        {
            return Task.CompletedTask;
        }

        // A nudge supersedes a ramp in flight, from wherever that ramp has got to.
        CancelRamp(rt);

        switch (rt.Definition.Kind)
        {
            case ControlValueKinds.Level:
            {
                // With no cached or backend position, the nudge starts from 0.
                var current = rt.Position ?? GetBackendPosition(rt) ?? 0;
                // An explicit amount goes through LevelAmount. Otherwise a positive StepSize is
                // used, else 0.05. For example, an amount of 5 becomes 0.05 and an amount of 0.1
                // stays 0.1.
                var delta = amount != null ? LevelAmount(amount.Value) : rt.Definition.StepSize > 0 ? rt.Definition.StepSize : 0.05;

                // The result is clamped, so a down step of 0.05 from 0.03 lands on 0.
                ApplyLevel(rt, Math.Clamp(current + (up ? delta : -delta), 0, 1), origin);
                break;
            }

            case ControlValueKinds.Selector:
            {
                var choices = rt.Definition.Choices;

                if (choices == null || choices.Count == 0)
                {
                    log.LogWarning("Control Value {Code} has no choices configured", rt.Definition.Code);
                    break;
                }

                // The step is the amount rounded to a whole number of choices, by default 1.
                var stepAmount = amount != null ? (int)Math.Round(amount.Value) : 1;
                // When the current choice is unknown, up starts from -1 so that one step lands on
                // the first choice. Down starts from 0, so one step gives -1, which then wraps to
                // the last choice or clamps to the first.
                var index = (GetNearestChoiceIndex(rt) ?? (up ? -1 : 0)) + (up ? stepAmount : -stepAmount);

                if (rt.Definition.WrapSelector)
                {
                    // A plain % can be negative in C#, so Count is added before the second modulo.
                    // For example, -1 with 4 choices gives 3.
                    index = (index % choices.Count + choices.Count) % choices.Count;
                }
                else
                {
                    // Without wrapping, the index stops at the first or last choice.
                    index = Math.Clamp(index, 0, choices.Count - 1);
                }

                ApplyChoice(rt, index, origin);
                break;
            }

            case ControlValueKinds.Toggle:
                // For a Toggle, up means on and down means off. This is absolute, not an
                // inversion.
                ApplyOn(rt, up, origin);
                break;

            case ControlValueKinds.Counter:
            {
                // A counter with no cached or backend value starts from CounterMin.
                var current = (int) Math.Round(rt.RawValue ?? GetBackendRaw(rt) ?? rt.Definition.CounterMin);
                // An explicit amount is rounded. Otherwise CounterStep is used, or 1 when it is 0.
                // A negative CounterStep makes up count down.
                var step = amount != null ? (int) Math.Round(amount.Value) : rt.Definition.CounterStep != 0 ? rt.Definition.CounterStep : 1;

                // StepCounter applies wrap or clamp according to the definition.
                ApplyNumber(rt, StepCounter(rt.Definition, current, up ? step : -step), origin);
                break;
            }

            default:
                log.LogWarning("Control Value {Code} has unknown kind", rt.Definition.Code);
                break;
        }

        return Task.CompletedTask;
    }

    /// <summary>
    /// A step <paramref name="amount"/> of 1 or more is read as percent; below 1 it is
    /// a fraction of the full range.
    /// </summary>
    private static double LevelAmount(double amount) => Math.Abs(amount) >= 1 ? amount / 100 : amount;

    // ---------------------------------------------------------------------
    // Counter helpers

    private static int ClampCounter(ControlValue cv, long value)
    {
        // Min and max are ordered first, so a definition with CounterMin 10 and CounterMax 0 still
        // clamps to 0..10. The value is a long so that callers can pass sums beyond the int range.
        var min = Math.Min(cv.CounterMin, cv.CounterMax);
        var max = Math.Max(cv.CounterMin, cv.CounterMax);
        return (int) Math.Clamp(value, min, max);
    }

    private static int StepCounter(ControlValue cv, int current, int delta)
    {
        // Added in long, so that current plus delta near int.MaxValue does not overflow before
        // clamping or wrapping.
        var target = (long) current + delta;
        if (!cv.CounterWrap)
        {
            return ClampCounter(cv, target);
        }
        var min = Math.Min(cv.CounterMin, cv.CounterMax);
        var span = Math.Max(cv.CounterMin, cv.CounterMax) - (long) min + 1;
        // Wraps within the inclusive range using a double modulo. With range 1..4, stepping up
        // from 4 gives 1 + ((5-1)%4+4)%4 = 1, and stepping down from 1 gives 1 + ((0-1)%4+4)%4 =
        // 4.
        return (int) (min + (((target - min) % span) + span) % span);
    }

    /// <summary>Maps a raw counter value onto 0..1 across its range, for the Bar feedback.</summary>
    private static double CounterPosition(ControlValue cv, double raw)
    {
        var min = Math.Min(cv.CounterMin, cv.CounterMax);
        var max = Math.Max(cv.CounterMin, cv.CounterMax);
        // A range of zero width returns 0 instead of dividing by zero.
        if (max <= min)
        {
            return 0;
        }
        // For example, with range 0..10, raw 5 gives 0.5 and raw 15 clamps to 1.
        return Math.Clamp((raw - min) / (max - min), 0, 1);
    }

    private static double PositionOf(ControlValueRuntime rt, ExtCtrlControlData data)
    {
        // A counter's position is derived from its raw value and range. Every other kind takes the
        // backend's own Position.
        if (rt.Definition.Kind == ControlValueKinds.Counter)
        {
            return CounterPosition(rt.Definition, data.Value);
        }
        return data.Position;
    }

    public Task SetChoice(string code, string nameOrIndex, string origin)
    {
        var rt = FindRuntime(code, ControlValueKinds.Selector);
        if (rt == null)
        {
            return Task.CompletedTask;
        }

        var choices = rt.Definition.Choices;
        var target = -1;

        // A case-insensitive name match is tried first, so a choice named "2" wins over index 2.
        for (var i = 0; i < choices.Count; i++)
        {
            if (string.Equals(choices[i].Name, nameOrIndex, StringComparison.OrdinalIgnoreCase))
            {
                target = i;
                break;
            }
        }

        // Only if no name matched is the text read as a zero-based index, and only an index within
        // range is accepted.
        if (target < 0 && int.TryParse(nameOrIndex, out var index) && index >= 0 && index < choices.Count)
        {
            target = index;
        }

        // An unmatched name or index is logged and nothing is sent.
        if (target < 0)
        {
            log.LogWarning("Control Value {Code} has no choice matching {Choice}", rt.Definition.Code, nameOrIndex);
            return Task.CompletedTask;
        }

        ApplyChoice(rt, target, origin);
        return Task.CompletedTask;
    }

    public Task SetOn(string code, bool on, string origin)
    {
        var rt = FindRuntime(code, ControlValueKinds.Toggle);
        if (rt == null)
        {
            return Task.CompletedTask;
        }

        ApplyOn(rt, on, origin);
        return Task.CompletedTask;
    }

    public Task Toggle(string code, string origin)
    {
        var rt = FindRuntime(code, ControlValueKinds.Toggle);
        if (rt == null)
        {
            return Task.CompletedTask;
        }

        // An unknown state counts as off, so the first Toggle turns it on.
        var current = rt.RawValue ?? GetBackendRaw(rt) ?? 0;

        ApplyOn(rt, current == 0, origin);
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        // Stops the timer, then ends the Initialize subscriptions.
        flushTimer.Dispose();
        foreach (var sub in subscriptions)
        {
            sub.Dispose();
        }

        // Plugin subscriptions are disposed under the lock, because DropCachedPluginManager and
        // GetPluginManager change that dictionary.
        lock (lockObject)
        {
            foreach (var sub in pluginManagerSubscriptions.Values)
            {
                sub.Dispose();
            }

            pluginManagerSubscriptions.Clear();
        }
    }

    private Task Set(string code, string? setValue, string origin, double? fadeMs = null)
    {
        var rt = FindRuntime(code, null);
        // A null value is ignored silently, unlike the unparsable cases below, which are logged.
        if (rt == null || setValue == null)
        {
            return Task.CompletedTask;
        }

        switch (rt.Definition.Kind)
        {
            case ControlValueKinds.Level:
                // Only a trailing % is trimmed, and the number is parsed in invariant culture, so
                // "0.5" is read the same on every machine.
                if (double.TryParse(setValue.TrimEnd('%'), NumberStyles.Float, CultureInfo.InvariantCulture, out var level))
                {
                    // Values above 1 are read as percent even without a %. "50" and "50%" both
                    // give 0.5, "0.5%" gives 0.005, and "1" stays full level.
                    if (level > 1 || setValue.EndsWith('%'))
                    {
                        level /= 100;
                    }
                    // With a positive fade the level ramps. A null or zero fade snaps it.
                    if (fadeMs is > 0)
                    {
                        return RampLevel(code, Math.Clamp(level, 0, 1), fadeMs.Value, origin);
                    }

                    CancelRamp(rt);
                    ApplyLevel(rt, Math.Clamp(level, 0, 1), origin);
                }
                else
                {
                    log.LogWarning("Control Value {Code}: cannot parse level {Value}", rt.Definition.Code, setValue);
                }
                break;

            case ControlValueKinds.Selector:
                return SetChoice(code, setValue, origin);

            case ControlValueKinds.Toggle:
                // Only "on", "true" (in any case) or "1" mean on. Any other text, such as "yes",
                // turns the Toggle off.
                var on = setValue.Equals("on", StringComparison.OrdinalIgnoreCase) ||
                         setValue.Equals("true", StringComparison.OrdinalIgnoreCase) ||
                         setValue == "1";
                ApplyOn(rt, on, origin);
                break;

            case ControlValueKinds.Counter:
                if (double.TryParse(setValue, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
                {
                    // The number is rounded, then clamped. For example, "3.6" gives 4.
                    ApplyNumber(rt, ClampCounter(rt.Definition, (long) Math.Round(number)), origin);
                }
                else
                {
                    log.LogWarning("Control Value {Code}: cannot parse number {Value}", rt.Definition.Code, setValue);
                }
                break;

            default:
                log.LogWarning("Control Value {Code} has unknown kind", rt.Definition.Code);
                break;
        }

        return Task.CompletedTask;
    }

    // ---------------------------------------------------------------------
    // Internals

    private async Task Reload()
    {
        // Storage is read outside the lock. Only the rebuild below holds it.
        var all = await storageManager.ListControlValues();

        lock (lockObject)
        {
            // Preserve the last known value for unchanged entries, else control would briefly show 0 after edit
            var previous = new Dictionary<string, ControlValueRuntime>(byCode, StringComparer.OrdinalIgnoreCase);

            byCode.Clear();
            byControlId.Clear();
            byMuteControlId.Clear();

            // Disabled entries get no runtime, so FindRuntime reports them as missing.
            foreach (var cv in all.Where(x => x.Enabled))
            {
                var rt = new ControlValueRuntime
                {
                    Definition = cv
                };

                // The last value carries over only when the plugin name, control and status
                // control are unchanged. The plugin name is compared case-sensitively here.
                if (previous.TryGetValue(cv.Code, out var old) &&
                    old.Definition.PluginName == cv.PluginName &&
                    old.Definition.ControlId == cv.ControlId &&
                    StatusIdOf(old.Definition) == StatusIdOf(cv))
                {
                    rt.RawValue = old.RawValue;
                    rt.Position = old.Position;
                }

                // If two enabled Control Values share a Code in any case, the later one replaces
                // the earlier here, yet both runtimes are still added to the control lists below.
                byCode[cv.Code] = rt;

                // The plugin name is upper-cased to match the name passed by the subscription in
                // GetPluginManager.
                var key = (cv.PluginName.ToUpper(), StatusIdOf(cv));

                if (!byControlId.TryGetValue(key, out var list))
                {
                    list = new List<ControlValueRuntime>();
                    byControlId[key] = list;
                }

                list.Add(rt);

                // Mute tracking is built only for Level, matching what GetStatus reports as Muted.
                if (cv.Kind == ControlValueKinds.Level && !string.IsNullOrEmpty(cv.MuteControlId))
                {
                    var muteKey = (cv.PluginName.ToUpper(), cv.MuteControlId);
                    if (!byMuteControlId.TryGetValue(muteKey, out var muteList))
                    {
                        muteList = new List<ControlValueRuntime>();
                        byMuteControlId[muteKey] = muteList;
                    }

                    muteList.Add(rt);
                }
            }
        }

        // Tell each backend which status and mute controls the Control Values use.
        foreach (var group in all.Where(x => x.Enabled).GroupBy(x => x.PluginName.ToUpper()))
        {
            // Resolving the manager here also caches and subscribes to it, so after a reload each
            // referenced backend feeds OnControlDataUpdated.
            var manager = GetPluginManager(group.Key);

            if (manager == null)
            {
                continue;
            }

            // Status ids and mute ids are merged and de-duplicated. Mute ids are included for any
            // kind that sets one, not only Level.
            var ids = group
                .Select(StatusIdOf)
                .Concat(group
                    .Where(x => !string.IsNullOrEmpty(x.MuteControlId))
                    .Select(x => x.MuteControlId!))
                .Distinct()
                .ToList();

            manager.RegisterAdditionalControlIds(ids);
        }

        // Seed a backend row for INTERNAL counters that have none yet.
        lock (lockObject)
        {
            // Only counters with no value carried over or seen yet are considered.
            foreach (var rt in byCode.Values
                         .Where(x => !x.RawValue.HasValue && x.Definition.Kind == ControlValueKinds.Counter))
            {
                // Seeding applies only to the INTERNAL plugin.
                if (!string.Equals(rt.Definition.PluginName, "INTERNAL", StringComparison.OrdinalIgnoreCase))
                {
                    continue;
                }

                var mgr = GetPluginManager("INTERNAL");
                // CounterMin is written to ControlId only when the backend has no data for the
                // status control, so an existing value is never overwritten.
                if (mgr != null && mgr.GetControlData(StatusIdOf(rt.Definition)) == null)
                {
                    mgr.SetValue(rt.Definition.ControlId, rt.Definition.CounterMin.ToString(CultureInfo.InvariantCulture));
                }
            }

            // Pick up the backend's current value for Control Values that have none yet.
            foreach (var rt in byCode.Values.Where(x => !x.RawValue.HasValue))
            {
                // GetBackendData reads only cached managers, so a plugin that could not be
                // resolved above leaves the value unknown.
                var data = GetBackendData(rt);

                if (data != null)
                {
                    rt.RawValue = data.Value;
                    // The position is derived through PositionOf, so counters get their
                    // range-based position.
                    rt.Position = PositionOf(rt, data);
                }
            }
        }

        log.LogDebug("Loaded {Count} enabled Control Values", byCode.Count);
    }

    /// <summary>
    /// Resolve the backend a Control Value belongs to by name from the registry, cache
    /// it and subscribe to its control data updates.
    /// </summary>
    private IExtCtrlManager? GetPluginManager(string pluginName)
    {
        // The cache is checked under the lock, but the registry is called outside it.
        lock (lockObject)
        {
            if (pluginManagers.TryGetValue(pluginName, out var cached))
            {
                return cached;
            }
        }

        // Callers pass the upper-cased plugin name, which is both the registry lookup and the
        // cache key.
        var resolved = serviceProvider.GetRequiredService<PluginControlValueRegistry>().Get(pluginName);

        if (resolved == null)
        {
            log.LogWarning("Control Value references unknown plugin {PluginName}", pluginName);
            return null;
        }

        lock (lockObject)
        {
            // Checked again, because another call may have cached an instance between the two
            // locks.
            if (pluginManagers.TryGetValue(pluginName, out var cached))
            {
                // Another call cached a parallel instance; keep the one already subscribed.
                return cached;
            }

            pluginManagers[pluginName] = resolved;
            // The subscription captures the upper-cased name, which is the first half of every
            // index key.
            pluginManagerSubscriptions[pluginName] = resolved.ControlDataUpdated
                .Subscribe(update => OnControlDataUpdated(pluginName, update.ControlId, update.Data));
        }

        return resolved;
    }

    private void OnControlDataUpdated(string pluginName, string controlId, ExtCtrlControlData data)
    {
        List<ControlValueRuntime>? changed;
        List<ControlValueRuntime>? muteChanged;

        lock (lockObject)
        {
            // The control id from the backend must match the configured id exactly, because tuple
            // keys use default string equality.
            byControlId.TryGetValue((pluginName, controlId), out changed);
            byMuteControlId.TryGetValue((pluginName, controlId), out muteChanged);

            if (changed == null && muteChanged == null)
            {
                return;
            }

            // Every runtime that reads this control gets the same raw value. Position goes through
            // PositionOf per kind.
            foreach (var rt in changed ?? new List<ControlValueRuntime>())
            {
                rt.RawValue = data.Value;
                rt.Position = PositionOf(rt, data);
            }

            // Snapshot while still holding the lock.
            changed = changed != null ? [.. changed] : null;
            // PublishStatus runs outside the lock, so it iterates these copies rather than the
            // live index lists.
            muteChanged = muteChanged != null ? [.. muteChanged] : null;
        }

        foreach (var rt in changed ?? new List<ControlValueRuntime>())
        {
            // Updates that come from a backend are published with the origin "DSP".
            PublishStatus(rt, "DSP");
        }

        // A mute change republishes the Level it belongs to, unless that was just published.
        foreach (var rt in muteChanged ?? new List<ControlValueRuntime>())
        {
            // The reference check avoids a second publish when one runtime both reads and mutes
            // through the same control.
            if (changed?.Contains(rt) != true)
            {
                PublishStatus(rt, "DSP");
            }
        }
    }

    private ControlValueRuntime? FindRuntime(string code, ControlValueKinds? kind)
    {
        ControlValueRuntime? rt;

        // Only the lookup needs the lock. The kind check uses the definition, which is replaced as
        // a whole on reload.
        lock (lockObject)
        {
            byCode.TryGetValue(code, out rt);
        }

        if (rt == null)
        {
            log.LogWarning("Control Value with code {Code} doesn't exist or is disabled", code);
            return null;
        }

        // A null kind accepts any kind. A mismatch is logged and treated like a missing code.
        if (kind != null && rt.Definition.Kind != kind)
        {
            log.LogWarning("Control Value {Code} is a {ActualKind}, not a {ExpectedKind}", code, rt.Definition.Kind, kind.Value);
            return null;
        }

        return rt;
    }

    /// <summary>
    /// Drive a level out to the surface and publish.
    ///
    /// Device writes are coalesced: the latest level is handed to the plugin at most
    /// every <see cref="WriteIntervalMS"/>; a level that arrives sooner is left pending
    /// for the flush timer.
    /// </summary>
    private void ApplyLevel(ControlValueRuntime rt, double level, string origin)
    {
        // An unresolved plugin makes this a no-op. GetPluginManager has already logged the
        // warning.
        var manager = GetPluginManager(rt.Definition.PluginName.ToUpper());
        if (manager == null)
        {
            return;
        }

        // The unmute is sent before the level, so the fader does not move while the channel is
        // still muted.
        UnmuteIfNeeded(rt, manager);

        rt.Position = level;
        // Raw value is the 0..1 level scaled by 65535, the same scale ApplyChoice uses for
        // positions.
        rt.RawValue = level * 65535;

        lock (lockObject)
        {
            // The first write goes straight out because the stopwatch is not yet running. For
            // example, with levels at 0, 10 and 30 ms, 0 is sent, 30 overwrites 10 as the pending
            // level, and the timer sends it once 50 ms have passed.
            if (rt.LastLevelSend.IsRunning && rt.LastLevelSend.ElapsedMilliseconds < WriteIntervalMS)
            {
                rt.PendingLevel = level;
                StartFlushTimerLocked();
            }
            else
            {
                rt.PendingLevel = null;
                rt.LastLevelSend.Restart();
                // This direct write is made while the lock is held.
                manager.SetLevel(rt.Definition.ControlId, level);
            }
        }

        // The status is published even when the device write was deferred, so clients see the new
        // level at once.
        PublishStatus(rt, origin);
    }

    private void FlushTimerCallback(object? state)
    {
        try
        {
            // Ramps first: step them on and drive them through ApplyLevel, which
            // coalesces its own device writes.
            List<(ControlValueRuntime Rt, double Level, string Origin)>? ramped = null;

            // Ramp progress is computed under the lock. ApplyLevel is called after release,
            // because it resolves managers and publishes.
            lock (lockObject)
            {
                foreach (var rt in byCode.Values)
                {
                    if (!rt.Ramping)
                    {
                        continue;
                    }

                    var elapsed = Environment.TickCount64 - rt.RampStartTicks;
                    // Elapsed milliseconds over the duration, clamped to 0..1.
                    var progress = rt.RampDurationMs > 0 ? Math.Clamp(elapsed / rt.RampDurationMs, 0, 1) : 1;
                    var level = rt.RampStart + (rt.RampTarget - rt.RampStart) * progress;

                    (ramped ??= []).Add((rt, level, rt.RampOrigin));

                    // The final step lands exactly on the target, then the ramp ends.
                    if (progress >= 1)
                    {
                        rt.Ramping = false;
                    }
                }
            }

            if (ramped != null)
            {
                foreach (var (rt, level, origin) in ramped)
                {
                    ApplyLevel(rt, level, origin);
                }
            }

            // Collect the work under the lock; call into the plugin and broadcast outside it
            List<(ControlValueRuntime Rt, double Level, IExtCtrlManager Manager)>? levelWrites = null;
            List<(ControlValueRuntime Rt, IReadOnlyList<string> Origins)>? publishes = null;

            lock (lockObject)
            {
                foreach (var rt in byCode.Values)
                {
                    // Sends only pending levels whose write interval has passed. Others wait for a
                    // later tick.
                    if (rt.PendingLevel != null && rt.LastLevelSend.ElapsedMilliseconds >= WriteIntervalMS)
                    {
                        // Uses the cache only. If the manager was dropped, this runtime's pending
                        // level and its publish flush both stay for a later tick, which also keeps
                        // the timer running.
                        var manager = pluginManagers.GetValueOrDefault(rt.Definition.PluginName.ToUpper());

                        if (manager == null)
                        {
                            continue;
                        }

                        (levelWrites ??= []).Add((rt, rt.PendingLevel.Value, manager));
                        rt.PendingLevel = null;
                        rt.LastLevelSend.Restart();
                    }

                    // When the coalescer has a publish due, it returns the origins gathered since
                    // the last one.
                    if (rt.Publish.TryFlush(out var origins))
                    {
                        (publishes ??= []).Add((rt, origins));
                    }
                }
            }

            if (levelWrites != null)
            {
                foreach (var write in levelWrites)
                {
                    // Plugin writes happen after the lock is released.
                    write.Manager.SetLevel(write.Rt.Definition.ControlId, write.Level);
                }
            }

            if (publishes != null)
            {
                foreach (var publish in publishes)
                {
                    PublishStatusCore(publish.Rt, publish.Origins);
                }
            }

            // Disarms the timer only when no runtime has anything left to do.
            StopFlushTimerIfIdle();
        }
        catch (Exception ex)
        {
            // An exception escaping a timer callback would be unhandled on a thread-pool thread,
            // so it is logged instead.
            log.LogError(ex, "Exception in Control Value flush timer: {Message}", ex.Message);
        }
    }

    /// <summary>
    /// Whether the flush timer is running.
    /// </summary>
    internal bool FlushTimerRunning
    {
        get
        {
            // Read under the lock for a consistent value, since it is internal and read from
            // outside the timer's own path.
            lock (lockObject)
            {
                return flushRunning;
            }
        }
    }

    private void StartFlushTimerLocked()
    {
        // The caller must hold lockObject. Arming is idempotent, so repeated deferrals do not
        // reset the period.
        if (flushRunning)
        {
            return;
        }

        flushRunning = true;
        // Fires first after one write interval, then every interval.
        flushTimer.Change(WriteIntervalMS, WriteIntervalMS);
    }

    private void StopFlushTimerIfIdle()
    {
        lock (lockObject)
        {
            if (!flushRunning)
            {
                return;
            }

            foreach (var rt in byCode.Values)
            {
                // Any pending level, pending publish or active ramp keeps the timer alive.
                if (rt.PendingLevel != null || rt.Publish.HasPending || rt.Ramping)
                {
                    return;
                }
            }

            flushRunning = false;
            flushTimer.Change(Timeout.Infinite, Timeout.Infinite);
        }
    }

    private void ApplyChoice(ControlValueRuntime rt, int index, string origin)
    {
        // An unresolved plugin makes this a no-op.
        var manager = GetPluginManager(rt.Definition.PluginName.ToUpper());
        if (manager == null)
        {
            return;
        }

        // With a separate status control the backend row is the authority: a choice it
        // already shows is not sent again.
        if (HasSeparateStatusId(rt))
        {
            // The backend's status control is compared, not the cached value. When the backend
            // already shows this choice, nothing is sent or published.
            var current = NearestChoiceIndex(rt, GetBackendRaw(rt));

            if (current == index)
            {
                return;
            }
        }

        // The index must already be valid. Nudge clamps or wraps it, and SetChoice validates it.
        var choice = rt.Definition.Choices[index];

        rt.RawValue = choice.Value;
        // Position is the choice value scaled down by 65535.
        rt.Position = choice.Value / 65535d;

        manager.SetValue(rt.Definition.ControlId, choice.Value.ToString());
        PublishStatus(rt, origin);
    }

    private void ApplyOn(ControlValueRuntime rt, bool on, string origin)
    {
        var manager = GetPluginManager(rt.Definition.PluginName.ToUpper());
        if (manager == null)
        {
            return;
        }

        // The state is read from the backend's status control.
        var raw = GetBackendRaw(rt);

        // With a separate status control, a state the backend already reports is neither sent nor
        // published.
        if (HasSeparateStatusId(rt) && raw != null && ((raw.Value != 0) == on))
        {
            return;
        }

        // Each backend chooses its own strings for true and false.
        var toSend = on ? manager.TrueValue : manager.FalseValue;

        // The raw value is parsed from the string sent, and falls back to 1 or 0 when it is not
        // numeric.
        rt.RawValue = double.TryParse(toSend, out var parsed) ? parsed : on ? 1 : 0;
        rt.Position = on ? 1 : 0;

        manager.SetValue(rt.Definition.ControlId, toSend);
        PublishStatus(rt, origin);
    }

    /// <summary>
    /// Drive a Counter out to the surface and publish.
    ///
    /// Counters are discrete, so there's nothing to coalesce — each set goes straight
    /// through, like a Selector.
    /// </summary>
    private void ApplyNumber(ControlValueRuntime rt, int value, string origin)
    {
        // An unresolved plugin makes this a no-op.
        var manager = GetPluginManager(rt.Definition.PluginName.ToUpper());
        if (manager == null)
        {
            return;
        }

        rt.RawValue = value;
        // Position is recomputed from the counter range, so clients get a bar value along with the
        // number.
        rt.Position = CounterPosition(rt.Definition, value);

        manager.SetValue(rt.Definition.ControlId, value.ToString(CultureInfo.InvariantCulture));
        PublishStatus(rt, origin);
    }

    /// <summary>
    /// When the Control Value has a mute control and unmutes on level change, setting
    /// a level clears the mute unless the backend reports it as already off. The unmute
    /// is sent at most once per <see cref="UnmuteCooldownMS"/>.
    /// </summary>
    private void UnmuteIfNeeded(ControlValueRuntime rt, IExtCtrlManager manager)
    {
        // Does nothing unless there is a mute control and UnmuteOnLevelChange is set.
        if (string.IsNullOrEmpty(rt.Definition.MuteControlId) || !rt.Definition.UnmuteOnLevelChange)
        {
            return;
        }

        // Reads the mute control directly. A mute state the backend has not reported still leads
        // to an unmute.
        var mute = manager.GetControlData(rt.Definition.MuteControlId);
        if (mute != null && mute.Value == 0)
        {
            return;
        }

        // Within the cooldown no unmute is sent, so a moving fader does not repeat the command.
        if (rt.LastUnmuteSend.IsRunning && rt.LastUnmuteSend.ElapsedMilliseconds < UnmuteCooldownMS)
        {
            return;
        }
        // The stopwatch restarts before sending, so the cooldown counts from this attempt.
        rt.LastUnmuteSend.Restart();

        manager.SetValue(rt.Definition.MuteControlId, manager.FalseValue);
    }

    /// <summary>
    /// The control the status of a Control Value is read from: its StatusControlId when
    /// set, else its ControlId.
    /// </summary>
    private static string StatusIdOf(ControlValue cv)
    {
        // A whitespace-only StatusControlId counts as unset.
        if (!string.IsNullOrWhiteSpace(cv.StatusControlId))
        {
            return cv.StatusControlId;
        }

        return cv.ControlId;
    }

    /// <summary>
    /// Whether this Control Value reads its status from a different control than the
    /// one it writes to.
    /// </summary>
    private static bool HasSeparateStatusId(ControlValueRuntime rt)
    {
        // Ids that differ only in case count as the same control.
        return !string.IsNullOrWhiteSpace(rt.Definition.StatusControlId) &&
            !string.Equals(rt.Definition.StatusControlId, rt.Definition.ControlId, StringComparison.OrdinalIgnoreCase);
    }

    private ExtCtrlControlData? GetBackendData(ControlValueRuntime rt)
    {
        IExtCtrlManager? manager;
        lock (lockObject)
        {
            // Only cached managers are used. This never resolves from the registry or subscribes.
            manager = pluginManagers.GetValueOrDefault(rt.Definition.PluginName.ToUpper());
        }

        // Returns null when the plugin is not cached or has no data for the status control.
        return manager?.GetControlData(StatusIdOf(rt.Definition));
    }

    /// <summary>
    /// The backend's current position for a Control Value.
    /// </summary>
    private double? GetBackendPosition(ControlValueRuntime rt) => GetBackendData(rt)?.Position;

    private double? GetBackendRaw(ControlValueRuntime rt) => GetBackendData(rt)?.Value;

    /// <summary>
    /// A cached raw value wins over the backend's.
    /// </summary>
    private int? GetNearestChoiceIndex(ControlValueRuntime rt) => NearestChoiceIndex(rt, rt.RawValue ?? GetBackendRaw(rt));

    private static int? NearestChoiceIndex(ControlValueRuntime rt, double? raw)
    {
        if (raw == null)
        {
            return null;
        }

        var choices = rt.Definition.Choices;
        if (choices == null || choices.Count == 0)
        {
            return null;
        }

        // Ties keep the earlier choice, because the comparison is strict. With choice values 0 and
        // 100 and raw 50, index 0 is returned.
        var nearest = 0;
        var nearestDistance = double.MaxValue;

        for (var i = 0; i < choices.Count; i++)
        {
            var distance = Math.Abs(choices[i].Value - raw.Value);
            if (distance < nearestDistance)
            {
                nearestDistance = distance;
                nearest = i;
            }
        }

        return nearest;
    }

    private ControlValueStatus GetStatus(ControlValueRuntime rt)
    {
        // HasValue is true once either the raw value or the position is known.
        var status = new ControlValueStatus
        {
            Code = rt.Definition.Code,
            Kind = rt.Definition.Kind.ToString().ToUpper(),
            HasValue = rt.RawValue != null || rt.Position != null
        };

        switch (rt.Definition.Kind)
        {
            case ControlValueKinds.Level:
                // An unknown level reports 0, and HasValue tells clients whether that is real.
                status.Value = rt.Position ?? 0;

                // Muted comes from the backend's mute control, when there is one.
                if (!string.IsNullOrWhiteSpace(rt.Definition.MuteControlId))
                {
                    IExtCtrlManager? manager;
                    // Reentrant when called from GetStatuses, which already holds the lock.
                    lock (lockObject)
                    {
                        manager = pluginManagers.GetValueOrDefault(rt.Definition.PluginName.ToUpper());
                    }

                    var muteControl = manager?.GetControlData(rt.Definition.MuteControlId);
                    if (muteControl != null)
                    {
                        // Muted is set only when the backend has reported the mute control.
                        // Otherwise it keeps its default.
                        status.Muted = muteControl.Value != 0;
                    }
                }

                break;

            case ControlValueKinds.Toggle:
                // Any nonzero raw value reports as 1, whatever the backend's true string was.
                status.Value = (rt.RawValue ?? 0) != 0 ? 1 : 0;
                break;

            case ControlValueKinds.Selector:
                status.Value = rt.Position ?? 0;

                // The choice name and index come from the nearest choice value, so a backend
                // reading between choices still maps to one choice.
                var nearest = GetNearestChoiceIndex(rt);
                if (nearest != null)
                {
                    status.ChoiceIndex = nearest;
                    status.ChoiceName = rt.Definition.Choices[nearest.Value].Name;
                }
                break;

            case ControlValueKinds.Counter:
                // With no value yet, Number and Value keep their defaults.
                if (rt.RawValue != null)
                {
                    var number = (int) Math.Round(rt.RawValue.Value);
                    status.Number = number;
                    status.Value = CounterPosition(rt.Definition, number);
                }
                break;
        }

        return status;
    }

    /// <summary>
    /// Publish a <see cref="ControlValueStatus"/> now if the coalescer allows it; else
    /// leave it pending and make sure the flush timer is running.
    /// </summary>
    private void PublishStatus(ControlValueRuntime rt, string origin)
    {
        IReadOnlyList<string>? origins;

        lock (lockObject)
        {
            // When the coalescer declines, the request is kept as pending and the timer is armed
            // to send it later.
            if (!rt.Publish.Request(origin, out origins))
            {
                StartFlushTimerLocked();
                return;
            }
        }

        // Publishing happens outside the lock.
        PublishStatusCore(rt, origins);
    }

    private void PublishStatusCore(ControlValueRuntime rt, IReadOnlyList<string> origins)
    {
        var status = GetStatus(rt);

        status.Origins = origins;

        // Log only genuine value changes, so a moving fader doesn't flood the log.
        var logValue = status.Number?.ToString(CultureInfo.InvariantCulture) ?? status.Value.ToString("F3", CultureInfo.InvariantCulture);

        // The logged text is the number for counters, else Value with three decimals. A change is
        // logged only when that text differs.
        if (logValue != rt.LastLoggedValue)
        {
            rt.LastLoggedValue = logValue;
            log.LogDebug("Control Value {Code} = {Value} from [{Origins}]",
                status.Code, logValue, string.Join(", ", origins));
        }

        // Rx subjects call subscribers on this thread, so the OSC forwarder runs before the
        // SignalR send starts.
        statusSubject.OnNext(status);

        // The send is not awaited. Only a faulted send is observed, and it is logged.
        hubContext.Clients.All.SendAsync(StatusSignalRName, status, CancellationToken.None)
          .ContinueWith(t => log.LogWarning(t.Exception, "Failed to broadcast Control Value status over SignalR"),
              CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
    }

    /// <summary>
    /// Mutable per-Control Value state. It lives until the next reload, which may copy RawValue and
    /// Position into its successor.
    /// </summary>
    private class ControlValueRuntime
    {
        public ControlValue Definition { get; set; } = null!;

        /// <summary>
        /// Value on the backend's scale, last written or reported. It stays null until known.
        /// </summary>
        public double? RawValue { get; set; }

        /// <summary>
        /// Value normalised to 0..1 for display and level math.
        /// </summary>
        public double? Position { get; set; }

        /// <summary>
        /// Latest deferred level waiting for the write interval. A newer level overwrites it.
        /// </summary>
        public double? PendingLevel { get; set; }

        /// <summary>
        /// Last value text written to the log, used to suppress repeated lines.
        /// </summary>
        public string? LastLoggedValue { get; set; }

        public bool Ramping { get; set; }

        public double RampStart { get; set; }

        public double RampTarget { get; set; }

        /// <summary>
        /// Milliseconds from Environment.TickCount64, which does not wrap.
        /// </summary>
        public long RampStartTicks { get; set; }

        public double RampDurationMs { get; set; }

        /// <summary>
        /// Replaced by RampLevel whenever a ramp starts.
        /// </summary>
        public string RampOrigin { get; set; } = "WEB";

        /// <summary>
        /// Not running until the first level write, which is why that write is never deferred.
        /// </summary>
        public Stopwatch LastLevelSend { get; } = new();

        /// <summary>
        /// Decides when a status may be published and collects the origins of the requests it held
        /// back.
        /// </summary>
        public ControlValuePublishCoalescer Publish { get; } = new(PublishIntervalMS);

        /// <summary>
        /// Like LastLevelSend, it starts stopped, so the first unmute is never held back.
        /// </summary>
        public Stopwatch LastUnmuteSend { get; } = new();
    }
}
