/*
 * Keeps live widget state for saved panel designs and publishes what changes. One runtime per
 * panel code is loaded on first request and cached as a shared task. Each runtime holds the widget
 * bindings built from the design, a catalog of the content lists those widgets choose from, and
 * the last evaluated state of each widget. Console events only mark the service dirty, and only
 * while some panel is watched. The dirty signal is sampled every 100 ms to re-evaluate watched
 * panels and push changed widgets to the Deltas observable and the panel's SignalR group. Client
 * presses, values and colours become commands that run through the storage, control value and
 * control surface managers; a saved design drops its runtime and, if watched, sends a full state.
 */
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text.Json;
using System.Threading;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Panels.State;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Services.StreamDeckNetwork;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using IConfigManager = JalneTec.RalriTia.BusinessObject.Interfaces.IConfigManager;

namespace JalneTec.RalriTia.Panels;

/// <summary>
/// Turns the saved designs into live widget state: for each panel it keeps a
/// current <see cref="PanelWidgetState"/> per designed widget and publishes the
/// changes. The state is evaluated again on the console's events and, while a
/// panel is watched, twice a second so progress keeps moving.
/// </summary>
public sealed class PanelStateService : IPanelStateService, IPanelStateInputs, IDisposable
{
    /// <summary>
    /// Hub method names: state deltas go out under the first, and the notice that a panel's design
    /// changed goes out under the second.
    /// </summary>
    public const string StateSignalRName = "PanelState";
    public const string UpdatedSignalRName = "PanelUpdated";

    /// <summary>
    /// Upper-casing makes the group name case-insensitive, so "abc" and "ABC" both map to
    /// "panel:ABC". This matches the OrdinalIgnoreCase keys of the runtime and watcher maps.
    /// </summary>
    public static string GroupOf(string code) => "panel:" + code.ToUpperInvariant();

    /// <summary>
    /// Cached per-panel data. Callers lock the instance itself while reading or writing States and
    /// Catalog, so an evaluation never sees a catalog that is half replaced.
    /// </summary>
    private sealed class Runtime
    {
        public Runtime(Panel panel)
        {
            Panel = panel;
            // Only widgets that pass HasState get a binding, keyed by widget id with ordinal
            // comparison. A duplicate id makes ToDictionary throw; LoadAsync catches that and
            // treats the panel as not loadable.
            Bindings = panel.Document.Records.Values.OfType<PanelWidget>()
                .Where(HasState)
                .ToDictionary(x => x.Id, PanelWidgetBinding.From, StringComparer.Ordinal);
        }

        public Panel Panel { get; }
        public IReadOnlyDictionary<string, PanelWidgetBinding> Bindings { get; }

        /// <summary>The content the panel's value widgets choose from; empty until it is read.</summary>
        public PanelCatalog Catalog { get; set; } = PanelCatalog.Empty;

        /// <summary>
        /// Last evaluated state per widget id. Evaluate writes it and is the baseline for deciding
        /// which widgets changed.
        /// </summary>
        public Dictionary<string, PanelWidgetState> States { get; } = new(StringComparer.Ordinal);

        /// <summary>
        /// A widget needs state if its binding has a tap, a continuous action, a state rule or at
        /// least one part. Browser and schedule widgets qualify even without any binding.
        /// </summary>
        private static bool HasState(PanelWidget widget)
        {
            var binding = widget.Binding;
            if (binding is not null &&
                (binding.Tap is not null || binding.Continuous is not null ||
                 binding.State is not null || binding.Parts is { Count: > 0 }))
            {
                return true;
            }

            return widget.Type is "browser" or "schedule";
        }
    }

    private readonly ILogger<PanelStateService> log;
    private readonly IStorageManager storageManager;
    private readonly IFixtureManager fixtureManager;
    private readonly IFixtureControlSource fixtureControlSource;
    private readonly PortOperationManager portOperationManager;
    private readonly IControlValueManager controlValueManager;
    private readonly IControlSurfaceManager controlSurfaceManager;
    private readonly IConfigManager configManager;
    private readonly IHubContext<ConnectionHub> hubContext;
    private readonly IOutputManager outputManager;
    /// <summary>
    /// Tasks are stored rather than runtimes, so concurrent requests for the same code share one
    /// load. Keys ignore case.
    /// </summary>
    private readonly ConcurrentDictionary<string, Task<Runtime>> runtimes = new(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Delta stream exposed through Deltas; each item is also sent to the panel's SignalR group by
    /// Publish.
    /// </summary>
    private readonly Subject<PanelStateDelta> deltas = new();
    /// <summary>
    /// Raised by MarkDirty and sampled in the constructor, so many events between samples lead to
    /// one evaluation.
    /// </summary>
    private readonly Subject<bool> dirty = new();
    /// <summary>
    /// Created stopped. It ticks every 500 ms only while at least one watch is open, so progress
    /// values move even when no event arrives.
    /// </summary>
    private readonly Timer progressTimer;
    /// <summary>
    /// Maps "code/widgetId" to the newest colour requested. A key being present means a
    /// SetColorAsync loop is already applying colours for that widget.
    /// </summary>
    private readonly Dictionary<string, string> pendingColors = new(StringComparer.Ordinal);
    private readonly List<IDisposable> subscriptions = [];
    /// <summary>
    /// Open watches per panel code. The watching field below counts open watches across all panels
    /// and gates MarkDirty and the timer.
    /// </summary>
    private readonly ConcurrentDictionary<string, int> watchers = new(StringComparer.OrdinalIgnoreCase);
    private int watching;

    public PanelStateService(
        ILogger<PanelStateService> log,
        IStorageManager storageManager,
        IFixtureManager fixtureManager,
        PortOperationManager portOperationManager,
        IControlValueManager controlValueManager,
        IControlSurfaceManager controlSurfaceManager,
        IPlaybackFaderController playbackFaderController,
        IConfigManager configManager,
        IHubContext<ConnectionHub> hubContext,
        IFixtureControlSource fixtureControlSource,
        IOutputManager outputManager)
    {
        this.configManager = configManager;
        this.outputManager = outputManager;
        this.fixtureControlSource = fixtureControlSource;
        this.log = log;
        this.storageManager = storageManager;
        this.fixtureManager = fixtureManager;
        this.portOperationManager = portOperationManager;
        this.controlValueManager = controlValueManager;
        this.controlSurfaceManager = controlSurfaceManager;
        this.hubContext = hubContext;

        // Every source only marks the service dirty. Evaluation itself happens in the sampled
        // subscription, so a flood of events is not evaluated event by event.
        subscriptions.Add(portOperationManager.OperationStatus.Subscribe(_ => MarkDirty()));
        subscriptions.Add(storageManager.CurrentStateChanged.Subscribe(_ => MarkDirty()));
        subscriptions.Add(storageManager.FixtureControlStateChanged.Subscribe(_ => MarkDirty()));
        subscriptions.Add(storageManager.MusicActionStateChanged.Subscribe(_ => MarkDirty()));
        subscriptions.Add(controlValueManager.ControlValueUpdated.Subscribe(_ => MarkDirty()));
        subscriptions.Add(playbackFaderController.StatusChanged.Subscribe(_ => MarkDirty()));
        // Sample emits the latest signal at most once per 100 ms window, and nothing in a window
        // without a signal. A burst of 20 events in 100 ms therefore causes one EvaluateWatched
        // pass.
        subscriptions.Add(dirty.Sample(TimeSpan.FromMilliseconds(100)).Subscribe(_ => EvaluateWatched()));

        // Content the panel's value widgets choose from is read again whenever any
        // of it is saved. A burst of saves refreshes once, not once each.
        subscriptions.Add(
            Observable.Merge(storageManager.ContentChanged, storageManager.ControlValuesUpdated.Select(_ => "ControlValues"))
                .Throttle(TimeSpan.FromMilliseconds(500))
                .Subscribe(_ => RefreshCatalogsAsync()));
        // The returned task is not awaited here. OnPanelUpdatedAsync catches failures of its own
        // SignalR send.
        subscriptions.Add(storageManager.PanelUpdated.Subscribe(code => OnPanelUpdatedAsync(code)));

        // The tick only marks dirty, so progress updates take the same sampled path as
        // event-driven ones.
        progressTimer = new Timer(_ => MarkDirty(), null, Timeout.Infinite, Timeout.Infinite);
    }

    public IObservable<PanelStateDelta> Deltas => deltas.AsObservable();

    public bool Blackout => storageManager.CurrentServerState.Blackout;
    public bool OutputMute => storageManager.CurrentServerState.OutputMute;
    public bool MasterMute => storageManager.CurrentServerState.MasterMute;
    public double MasterDimmer => storageManager.CurrentServerState.MasterDimmer;

    /// <summary>
    /// When routing to the main unit, a preset with a play code is active only if the operation
    /// status lists it as playing. Every other case is decided by TriggerActionState.
    /// </summary>
    public bool IsActionActive(TriggerActionBase action)
    {
        var status = portOperationManager.OperationStatus.Value;
        if (configManager.RoutesToMainUnit && action.Type == TriggerActionTypes.Preset && !string.IsNullOrEmpty(action.PlayCode))
        {
            return status.IsPresetActive(action.PlayCode);
        }

        return TriggerActionState.IsActive(action, storageManager, fixtureManager, status, controlValueManager);
    }

    public double ReadContinuous(ContinuousAction action) => controlSurfaceManager.ReadContinuousTargetNormalized(action);

    public ControlValueStatus ControlValue(string code) => StreamDeckControlValueFaces.FindStatus(controlValueManager, code);

    /// <summary>
    /// Finds the first playing entry matching type and code (code ignoring case). It returns null
    /// when nothing matches.
    /// </summary>
    public PanelPlayback? PlaybackDetails(PlayingDataTypes type, string code)
    {
        var playing = portOperationManager.OperationStatus.Value.Playing.Values
            .FirstOrDefault(x => x.Type == type && string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));
        if (playing is null)
        {
            return null;
        }

        var elapsed = DateTime.UtcNow - playing.CreatedAt;
        // The period is known only for a duration above zero, read as milliseconds; otherwise it
        // stays null and elapsed is not wrapped.
        TimeSpan? period = playing.Duration is { InternalValue: > 0 } duration
            ? TimeSpan.FromMilliseconds(duration.InternalValue)
            : null;
        // Looping runs report their position within the current cycle. For example, a 4000 ms
        // period with 9500 ms elapsed gives 1500 ms.
        if (period is { } span && elapsed > span)
        {
            elapsed = TimeSpan.FromTicks(elapsed.Ticks % span.Ticks);
        }

        // A start time later than now would give a negative elapsed time, so it is floored at
        // zero.
        return new PanelPlayback(playing.Name, elapsed < TimeSpan.Zero ? TimeSpan.Zero : elapsed, period);
    }

    /// <summary>
    /// Whether the preset or cue is playing and, when its run has a known period,
    /// how far through that period it is (0–1).
    /// </summary>
    public (bool Playing, double? Elapsed) Playback(PlayingDataTypes type, string code)
    {
        var playing = portOperationManager.OperationStatus.Value.Playing.Values
            .FirstOrDefault(x => x.Type == type && string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));
        if (playing is null)
        {
            return (false, null);
        }

        // Position within the current cycle as a fraction. For example, 9000 ms elapsed of a 4000
        // ms duration gives 1000 / 4000 = 0.25. A negative elapsed time gives a negative
        // remainder, which the clamp turns into 0.
        double? progress = playing.Duration is { InternalValue: > 0 } duration
            ? Math.Clamp((DateTime.UtcNow - playing.CreatedAt).TotalMilliseconds % duration.InternalValue / duration.InternalValue, 0, 1)
            : null;
        return (true, progress);
    }

    /// <summary>
    /// Resolves the panel and counts the caller as one of its watchers: while the
    /// returned watch is open the panel is evaluated when a value changes. The
    /// snapshot is taken after the watcher is counted; a change that slipped in
    /// between reaches the watch as a delta.
    /// </summary>
    public async Task<PanelWatch?> WatchAsync(string code)
    {
        var runtime = await GetRuntimeAsync(code);
        if (runtime is null)
        {
            return null;
        }

        var key = runtime.Panel.Code;
        // The watcher is counted before the snapshot, so any change evaluated after this point is
        // published while this watcher counts.
        watchers.AddOrUpdate(key, 1, (_, count) => count + 1);

        IReadOnlyDictionary<string, PanelWidgetState> snapshot;
        Dictionary<string, PanelWidgetState>? absorbed;
        // Evaluating and copying under one lock keeps the snapshot equal to the stored states at
        // that moment.
        lock (runtime)
        {
            absorbed = Evaluate(runtime);
            snapshot = new Dictionary<string, PanelWidgetState>(runtime.States, StringComparer.Ordinal);
        }

        // Changes found while taking the snapshot are also published, so other open views of the
        // panel catch up.
        if (absorbed is { Count: > 0 })
        {
            Publish(new PanelStateDelta(runtime.Panel.Code, absorbed, false));
        }

        // The first watch across all panels starts the progress timer.
        if (Interlocked.Increment(ref watching) == 1)
        {
            progressTimer.Change(500, 500);
        }

        // Closing the watch lowers both counts. Math.Max keeps the per-panel count from going
        // below zero, and the last close across all panels stops the timer.
        return new PanelWatch(runtime.Panel, snapshot, () =>
        {
            watchers.AddOrUpdate(key, 0, (_, count) => Math.Max(0, count - 1));
            if (Interlocked.Decrement(ref watching) == 0)
            {
                progressTimer.Change(Timeout.Infinite, Timeout.Infinite);
            }
        });
    }

    /// <summary>
    /// Evaluates on demand even when nobody watches. It publishes what changed and returns a copy,
    /// so the caller never holds the runtime's own dictionary.
    /// </summary>
    public async Task<IReadOnlyDictionary<string, PanelWidgetState>?> GetStatesAsync(string code)
    {
        var runtime = await GetRuntimeAsync(code);
        if (runtime is null)
        {
            return null;
        }

        Dictionary<string, PanelWidgetState>? changed;
        Dictionary<string, PanelWidgetState> states;
        lock (runtime)
        {
            changed = Evaluate(runtime);
            states = new Dictionary<string, PanelWidgetState>(runtime.States, StringComparer.Ordinal);
        }

        if (changed is { Count: > 0 })
        {
            Publish(new PanelStateDelta(runtime.Panel.Code, changed, false));
        }

        return states;
    }

    /// <summary>
    /// Returns false only when the panel cannot be loaded or the widget has no binding. A press
    /// dropped by the demo pause still returns true.
    /// </summary>
    public async Task<bool> InvokeAsync(string code, string widgetId, PanelInvocation invocation, string origin)
    {
        var runtime = await GetRuntimeAsync(code);
        if (runtime is null || !runtime.Bindings.TryGetValue(widgetId, out var binding))
        {
            return false;
        }

        // During the demo licence's blackout minute a press is dropped; a release
        // still goes through.
        if (invocation.Kind != PanelInvocationKind.Release && DemoControlsPaused(code))
        {
            return true;
        }

        PanelWidgetState state;
        lock (runtime)
        {
            // Commands depend on the widget's current state, for example whether a toggle is on. A
            // widget never evaluated is evaluated here, and that result is not stored.
            state = runtime.States.GetValueOrDefault(widgetId) ?? PanelStateRules.Evaluate(binding, this, runtime.Catalog);
        }

        await RunAsync(PanelCommands.ForInvocation(binding, invocation, state, runtime.Catalog), origin);
        return true;
    }

    /// <summary>
    /// Turns a slider-style value into commands through PanelCommands.ForValue. It has the same
    /// false and true results as InvokeAsync, and unlike a release, a value is dropped during the
    /// demo pause.
    /// </summary>
    public async Task<bool> SetValueAsync(string code, string widgetId, double value, string origin)
    {
        var runtime = await GetRuntimeAsync(code);
        if (runtime is null || !runtime.Bindings.TryGetValue(widgetId, out var binding))
        {
            return false;
        }

        if (DemoControlsPaused(code))
        {
            return true;
        }

        await RunAsync(PanelCommands.ForValue(binding, value), origin);
        return true;
    }

    /// <summary>
    /// Whether the demo licence's blackout minute is on; a control sent then is
    /// dropped and the caller is told it was handled.
    /// </summary>
    private bool DemoControlsPaused(string code)
    {
        var paused = outputManager.IsInDemoBlackoutPeriod;
        if (paused)
        {
            log.LogDebug("Panel {PanelCode}: control dropped, demo license blackout minute", code);
        }
        return paused;
    }

    /// <summary>
    /// Colour pickers report their value continuously. While one value is being
    /// applied, newer ones for the same widget replace each other, so only the
    /// latest is applied next.
    /// </summary>
    public async Task<bool> SetColorAsync(string code, string widgetId, string color, string origin)
    {
        var runtime = await GetRuntimeAsync(code);
        if (runtime is null || !runtime.Bindings.TryGetValue(widgetId, out var binding))
        {
            return false;
        }

        if (DemoControlsPaused(code))
        {
            return true;
        }

        var queueKey = $"{code}/{widgetId}";
        lock (pendingColors)
        {
            // If a loop is already running for this widget, its newest colour is replaced and this
            // call returns at once. The running loop applies the colour later.
            var active = pendingColors.ContainsKey(queueKey);
            pendingColors[queueKey] = color;
            if (active)
            {
                return true;
            }
        }

        // Applies the newest colour, then stops only if no newer one arrived meanwhile. For
        // example, while A is applied, B and then C arrive; C overwrites B, the loop applies C
        // next, finds C still current and ends.
        while (true)
        {
            string requested;
            lock (pendingColors)
            {
                requested = pendingColors[queueKey];
            }

            try
            {
                var continuous = PanelCommands.ForColor(binding, requested)
                    .OfType<PanelContinuousCommand>()
                    .Select(x => (x.Action, x.Normalized))
                    .ToList();
                // Only continuous commands from the colour mapping are applied, as one batch.
                controlSurfaceManager.ApplyContinuousColor(continuous, origin);
                if (continuous.Count > 0)
                {
                    MarkDirty();
                }
            }
            catch
            {
                // On failure the key is removed so the next call starts a fresh loop. A newer
                // colour still waiting is discarded with it.
                lock (pendingColors)
                {
                    pendingColors.Remove(queueKey);
                }
                throw;
            }

            lock (pendingColors)
            {
                if (pendingColors[queueKey] == requested)
                {
                    pendingColors.Remove(queueKey);
                    break;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// Subscriptions are disposed first so no source pushes into a subject after that subject is
    /// disposed.
    /// </summary>
    public void Dispose()
    {
        foreach (var subscription in subscriptions)
        {
            subscription.Dispose();
        }

        progressTimer.Dispose();
        deltas.Dispose();
        dirty.Dispose();
    }

    /// <summary>
    /// Runs the commands one after another in list order, awaiting each. Types not matched by a
    /// case are skipped, and a throwing command stops the rest.
    /// </summary>
    private async Task RunAsync(IReadOnlyList<PanelCommand> commands, string origin)
    {
        foreach (var command in commands)
        {
            switch (command)
            {
                // A trigger command marked reversed is sent as a release of the same action
                // instead of a new trigger.
                case PanelTriggerCommand { Reversed: false } trigger:
                    await storageManager.ProcessTriggerAction(trigger.Action, origin);
                    break;
                case PanelTriggerCommand { Reversed: true } trigger:
                    await storageManager.ProcessTriggerRelease(trigger.Action, origin);
                    break;
                case PanelControlValueCommand value:
                    await controlValueManager.ProcessOperation(value.Code, value.Operation, value.Value, origin);
                    break;
                case PanelContinuousCommand continuous:
                    controlSurfaceManager.ApplyContinuousActionValue(continuous.Action, continuous.Normalized, origin);
                    break;
                case PanelControlValueLevelCommand level:
                    await controlValueManager.SetLevel(level.Code, level.Level, origin);
                    break;
            }
        }

        // One dirty mark after the whole batch rather than one per command.
        if (commands.Count > 0)
        {
            MarkDirty();
        }
    }

    /// <summary>
    /// With no open watch nothing is signalled, so console events cost little when no view is open.
    /// </summary>
    private void MarkDirty()
    {
        if (Volatile.Read(in watching) > 0)
        {
            dirty.OnNext(true);
        }
    }

    /// <summary>
    /// The licence is checked on every call, so a loaded runtime stays unreachable while the
    /// licence is missing.
    /// </summary>
    private Task<Runtime?> GetRuntimeAsync(string code)
    {
        // Panels are a licensed feature; without the licence there is nothing for
        // a client to load.
        if (!LicenseTiers.IsLicensed(configManager, LicensedFeature.Panels))
        {
            return Task.FromResult<Runtime?>(null);
        }

        // GetOrAdd stores one task per code. Under contention the load function may run more than
        // once, but every caller gets the stored task.
        return runtimes.GetOrAdd(code, LoadAsync);
    }

    /// <summary>
    /// A missing panel or a failed load removes the cache entry, so the next request tries again
    /// instead of keeping a null result.
    /// </summary>
    private async Task<Runtime?> LoadAsync(string code)
    {
        try
        {
            var panel = await storageManager.GetPanelByCode(code);
            if (panel is null)
            {
                runtimes.TryRemove(code, out _);
                return null;
            }

            var runtime = new Runtime(panel);
            runtime.Catalog = await ReadCatalogAsync(runtime);
            return runtime;
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Panel {PanelCode} could not be loaded for its widget state: {Message}", code, ex.Message);
            runtimes.TryRemove(code, out _);
            return null;
        }
    }

    /// <summary>
    /// Reads the lists the panel's widgets choose from; a list no widget needs is
    /// not read.
    /// </summary>
    private async Task<PanelCatalog> ReadCatalogAsync(Runtime runtime)
    {
        // Each flag decides whether one list is read. For example, a browser widget whose source
        // is "cues" needs cues, and one with any other or no source needs presets.
        var bindings = runtime.Bindings.Values;
        var wantsPresets = bindings.Any(x => x.Tap?.Type is TriggerActionTypes.Preset or TriggerActionTypes.AmbientPreset ||
            (x.Widget.Type == "browser" && !string.Equals(x.Widget.GetString("source"), "cues", StringComparison.OrdinalIgnoreCase)));
        var wantsCues = bindings.Any(x => x.Tap?.Type == TriggerActionTypes.Cue ||
            (x.Widget.Type == "browser" && string.Equals(x.Widget.GetString("source"), "cues", StringComparison.OrdinalIgnoreCase)));
        var wantsSchedules = bindings.Any(x => x.Tap?.Type == TriggerActionTypes.ScheduleToggle || x.Widget.Type == "schedule");
        var wantsControlValues = bindings.Any(x => x.Tap?.Type == TriggerActionTypes.ControlValue ||
            !string.IsNullOrEmpty(x.State?.ControlValue));
        var wantsZones = bindings.Any(x => x.Continuous?.Target is ContinuousActionTarget.ZoneDimmer or ContinuousActionTarget.ZoneColorTemperature
            or ContinuousActionTarget.ZoneRGBRed or ContinuousActionTarget.ZoneRGBGreen or ContinuousActionTarget.ZoneRGBBlue);
        var wantsFixtures = bindings.Any(x => x.Continuous?.Target is ContinuousActionTarget.FixtureDimmer or ContinuousActionTarget.FixtureRed
            or ContinuousActionTarget.FixtureGreen or ContinuousActionTarget.FixtureBlue or ContinuousActionTarget.FixtureColorTemperature);
        var wantsColorTemperature = bindings.Any(x => x.Continuous?.Target is ContinuousActionTarget.ZoneColorTemperature
            or ContinuousActionTarget.FixtureColorTemperature);
        var wantsRgb = bindings.Any(x => x.Continuous?.Target is ContinuousActionTarget.FixtureRed or ContinuousActionTarget.FixtureGreen
            or ContinuousActionTarget.FixtureBlue or ContinuousActionTarget.ZoneRGBRed or ContinuousActionTarget.ZoneRGBGreen
            or ContinuousActionTarget.ZoneRGBBlue);

        // Zones are read for zone targets and also for colour temperature or RGB targets, since
        // fixtures are mapped to zone codes below.
        var zones = wantsZones || wantsColorTemperature || wantsRgb ? await storageManager.ListZones() : [];

        // The fixtures, and the zones holding them, that a colour temperature or
        // colour slider can act on.
        HashSet<string>? ctZones = null;
        HashSet<string>? ctFixtures = null;
        HashSet<string>? rgbZones = null;
        HashSet<string>? rgbFixtures = null;
        if (wantsColorTemperature || wantsRgb)
        {
            // Zone id to zone code. Zones without a code are left out, so their fixtures add no
            // zone.
            var zoneCodes = zones
                .Where(x => !string.IsNullOrEmpty(x.Code))
                .ToDictionary(x => x.ZoneId, x => x.Code!);
            // Only enabled fixtures that have a code and an instance with a personality are
            // considered.
            var fixtures = fixtureControlSource.GetAllFixtureControlDataWithInstances()
                .Where(x => x.Item1.Enabled && x.Item2?.Personality is not null && !string.IsNullOrEmpty(x.Item1.Code))
                .ToList();
            (HashSet<string> Zones, HashSet<string> Codes) Bound(Func<global::JalneTec.RalriTia.BusinessObject.Personality, bool> can)
            {
                // Keeps the fixtures whose personality passes the test. It returns their codes and
                // the codes of the known zones that contain them.
                var inRange = fixtures.Where(x => can(x.Item2.Personality!)).ToList();
                var codes = inRange.Select(x => x.Item1.Code).ToHashSet(StringComparer.OrdinalIgnoreCase);
                var zonesOfFixtures = inRange
                    .Where(x => x.Item1.ZoneId is { } id && zoneCodes.ContainsKey(id))
                    .Select(x => zoneCodes[x.Item1.ZoneId!.Value]).ToHashSet(StringComparer.OrdinalIgnoreCase);
                return (zonesOfFixtures, codes);
            }

            // Colour temperature counts only where the personality has a colour temperature method
            // other than None.
            if (wantsColorTemperature)
            {
                (ctZones, ctFixtures) = Bound(x => FixtureColorTemperature.MethodFor(x) != ColorTemperatureMethod.None);
            }
            if (wantsRgb)
            {
                // Fixtures that can mix colour.
                (rgbZones, rgbFixtures) = Bound(x => x.HasColor);
            }
        }

        // Lists no widget needs stay empty arrays or null sets. Loaded marks this catalog as read,
        // unlike PanelCatalog.Empty.
        return new PanelCatalog
        {
            Presets = wantsPresets ? (await storageManager.ListPresets(false)).ToArray() : [],
            Cues = wantsCues ? (await storageManager.ListCues(false)).ToArray() : [],
            Schedules = wantsSchedules ? (await storageManager.ListSchedules()).ToArray() : [],
            ControlValues = wantsControlValues
                ? (await storageManager.ListControlValues())
                    .Where(x => !string.IsNullOrEmpty(x.Code))
                    .GroupBy(x => x.Code, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(x => x.Key, x => x.First(), StringComparer.OrdinalIgnoreCase)
                : new Dictionary<string, ControlValue>(StringComparer.OrdinalIgnoreCase),
            ZoneCodes = wantsZones
                ? zones.Select(x => x.Code).Where(x => !string.IsNullOrEmpty(x)).ToHashSet(StringComparer.OrdinalIgnoreCase)!
                : null,
            FixtureCodes = wantsFixtures
                ? (await storageManager.ListFixtureInstances())
                    .Where(x => x.Enabled && !string.IsNullOrEmpty(x.Code))
                    .Select(x => x.Code!).ToHashSet(StringComparer.OrdinalIgnoreCase)!
                : null,
            ColorTemperatureZoneCodes = ctZones,
            ColorTemperatureFixtureCodes = ctFixtures,
            RgbZoneCodes = rgbZones,
            RgbFixtureCodes = rgbFixtures,
            Loaded = true
        };
    }

    /// <summary>
    /// Works on a copy of the cache so panels added or removed meanwhile do not disturb the loop.
    /// One panel's failure is logged and the rest are still refreshed.
    /// </summary>
    private async Task RefreshCatalogsAsync()
    {
        foreach (var (code, runtime) in runtimes.ToArray())
        {
            try
            {
                // Runtimes whose load returned null are skipped.
                if (await runtime is not { } current)
                {
                    continue;
                }

                var catalog = await ReadCatalogAsync(current);
                // The new catalog is swapped in under the runtime's lock, so an evaluation uses
                // either the old or the new catalog in full.
                lock (current)
                {
                    current.Catalog = catalog;
                }
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Panel {PanelCode}: the content lists could not be read again: {Message}", code, ex.Message);
            }
        }

        // One dirty mark after all panels, so watched panels re-evaluate against their new
        // catalogs.
        MarkDirty();
    }

    private async Task OnPanelUpdatedAsync(string code)
    {
        // Dropping the cached runtime first makes the next request load the new design.
        runtimes.TryRemove(code, out _);

        // Tell every view of this panel that its design changed.
        try
        {
            await hubContext.Clients.Group(GroupOf(code)).SendAsync(UpdatedSignalRName, new { Code = code });
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Panel {PanelCode}: the update notice could not be sent: {Message}", code, ex.Message);
        }

        // Without an open watch on this panel, the reload is left to the next request.
        if (watchers.GetValueOrDefault(code) <= 0)
        {
            return;
        }

        if (await GetRuntimeAsync(code) is not { } runtime)
        {
            return;
        }

        Dictionary<string, PanelWidgetState>? changed;
        lock (runtime)
        {
            // Every widget state is sent with Full set to true, not just the changed ones, because
            // views must replace the old design's widgets.
            Evaluate(runtime);
            changed = new Dictionary<string, PanelWidgetState>(runtime.States, StringComparer.Ordinal);
        }

        Publish(new PanelStateDelta(runtime.Panel.Code, changed, true));
    }

    /// <summary>
    /// Runtimes still loading, failed or loaded as null are skipped, as are panels with no open
    /// watch.
    /// </summary>
    private void EvaluateWatched()
    {
        foreach (var task in runtimes.Values)
        {
            if (!task.IsCompletedSuccessfully || task.Result is not { } runtime)
            {
                continue;
            }

            if (watchers.GetValueOrDefault(runtime.Panel.Code) <= 0)
            {
                continue;
            }

            Dictionary<string, PanelWidgetState>? changed;
            lock (runtime)
            {
                changed = Evaluate(runtime);
            }

            if (changed is { Count: > 0 })
            {
                Publish(new PanelStateDelta(runtime.Panel.Code, changed, false));
            }
        }
    }

    /// <summary>
    /// Recomputes every widget and returns the ones whose state differs from the
    /// last evaluated one. Called while the runtime is locked.
    /// </summary>
    private Dictionary<string, PanelWidgetState>? Evaluate(Runtime runtime)
    {
        Dictionary<string, PanelWidgetState>? changed = null;
        foreach (var (widgetId, binding) in runtime.Bindings)
        {
            PanelWidgetState state;
            try
            {
                // A widget that throws keeps its previous state and is not reported as changed.
                // The other widgets are still evaluated.
                state = PanelStateRules.Evaluate(binding, this, runtime.Catalog);
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Panel {PanelCode} widget {WidgetId}: the state could not be evaluated: {Message}",
                    runtime.Panel.Code, widgetId, ex.Message);
                continue;
            }

            // A widget evaluated for the first time always counts as changed. After that, only
            // states for which SameAs fails replace the stored one.
            if (!runtime.States.TryGetValue(widgetId, out var previous) || !state.SameAs(previous))
            {
                runtime.States[widgetId] = state;
                (changed ??= new Dictionary<string, PanelWidgetState>(StringComparer.Ordinal))[widgetId] = state;
            }
        }

        // Null when nothing changed, so callers test for a count before publishing.
        return changed;
    }

    private void Publish(PanelStateDelta delta)
    {
        // Local observers get the delta first. The SignalR send is started but not awaited.
        deltas.OnNext(delta);

        // Every view of the panel gets the delta as a state message sent to the
        // panel's group.
        _ = hubContext.Clients.Group(GroupOf(delta.Code)).SendAsync(StateSignalRName,
            new PanelStateMessage { Code = delta.Code, States = new Dictionary<string, PanelWidgetState>(delta.States, StringComparer.Ordinal), Full = delta.Full });
    }
}
