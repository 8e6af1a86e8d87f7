using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Music Mode: the music reactive ambiance. One Music Show active at a time (or off);
    /// while on, it subscribes to the music signal and drives the zones. Describes what is
    /// driving the zones — the Music Show itself owns the event → action mapping.
    /// </summary>
    public sealed class MusicModeManager : IMusicModeManager, IDisposable
    {
        /// <summary>
        /// Hub event name for the Music Mode status.
        /// </summary>
        public const string HubEventName = "MusicModeUpdated";

        /// <summary>
        /// The crossfade applied when the style sliders move, in milliseconds.
        /// </summary>
        internal static readonly Milliseconds StyleFade = Milliseconds.FromMS(150);
        private readonly ILogger log;
        private readonly IServiceProvider serviceProvider;
        private readonly IFixtureManager fixtureManager;
        private readonly IMusicSignalManager musicSignalManager;
        private readonly IAudioTriggerManager audioTriggerManager;
        private readonly IHubContext<ConnectionHub>? hubContext;

        private readonly Func<DateTimeOffset> clock;
        private readonly Random random;

        /// <summary>
        /// Serializes the work done on an Music Show (starting, stopping, reloading, style
        /// changes and event handling).
        /// </summary>
        private readonly SemaphoreSlim gate = new(1, 1);

        /// <summary>
        /// Serializes the Music Signal's notifications the same way. Together with ordering
        /// against <see cref="gate"/> a state is fully applied before any event or state
        /// that arrived afterwards is handled.
        /// </summary>
        private readonly object queueLock = new();
        private Task queue = Task.CompletedTask;
        private MusicState? pendingState;
        private bool stateQueued;
        private IDisposable? statesSubscription;
        private IDisposable? eventsSubscription;
        private IDisposable? showsSubscription;

        private readonly Subject<MusicModeStatusModel> statusSubject = new();

        /// <summary>
        /// The engine of the active Music Show — built when a Music Show starts, null while off.
        /// </summary>
        private MusicModeEngine? engine;

        /// <summary>
        /// The Music Show and the fixtures each of its zones drives — null while off.
        /// </summary>
        private ActiveShow? active;

        /// <summary>
        /// The look indexes keyed by zone code, saved whenever the Music Mode is stopped,
        /// so the same Music Show resumes where it left off.
        /// </summary>
        private Dictionary<string, int>? savedIndexes;

        /// <summary>
        /// The rotation of the palette group to resume — see
        /// <see cref="savedIndexes"/>.
        /// </summary>
        private int savedGroupIndex;
        /// <summary>
        /// The Music Show to come back to when the Music Mode is turned on again without
        /// naming one. Persisted by the System State (<see cref="GetSavedState"/>).
        /// </summary>
        private string? lastShowCode;
        /// <summary>
        /// The last Music Show built, to describe after the Music Show has been deleted.
        /// </summary>
        private MusicShow? lastShow;
        private volatile MusicModeStatusModel status = new();

        /// <summary>
        /// Creates the Music Mode manager.
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="fixtureManager">The fixture manager.</param>
        /// <param name="musicSignalManager">The music signal manager.</param>
        /// <param name="audioTriggerManager">The audio trigger manager.</param>
        /// <param name="hubContext">The hub context, if the server is up.</param>
        public MusicModeManager(ILogger<MusicModeManager> logger,
            IServiceProvider serviceProvider,
            IFixtureManager fixtureManager,
            IMusicSignalManager musicSignalManager,
            IAudioTriggerManager audioTriggerManager,
            IHubContext<ConnectionHub>? hubContext = null)
            : this(logger, serviceProvider, fixtureManager, musicSignalManager, audioTriggerManager,
                hubContext, () => DateTimeOffset.UtcNow, new Random())
        {
        }

        /// <summary>
        /// Creates the Music Mode manager with an injectable clock and random source (tests).
        /// </summary>
        /// <param name="logger">The logger.</param>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="fixtureManager">The fixture manager.</param>
        /// <param name="musicSignalManager">The music signal manager.</param>
        /// <param name="audioTriggerManager">The audio trigger manager.</param>
        /// <param name="hubContext">The hub context, if the server is up.</param>
        /// <param name="clock">The time source.</param>
        /// <param name="random">The random source of the look turnover.</param>
        internal MusicModeManager(ILogger logger,
            IServiceProvider serviceProvider,
            IFixtureManager fixtureManager,
            IMusicSignalManager musicSignalManager,
            IAudioTriggerManager audioTriggerManager,
            IHubContext<ConnectionHub>? hubContext,
            Func<DateTimeOffset> clock,
            Random random)
        {
            this.log = logger;
            this.serviceProvider = serviceProvider;
            this.fixtureManager = fixtureManager;
            this.musicSignalManager = musicSignalManager;
            this.audioTriggerManager = audioTriggerManager;
            this.hubContext = hubContext;
            this.clock = clock;
            this.random = random;
        }

        /// <summary>
        /// The storage manager.
        /// </summary>
        private IStorageManager StorageManager => serviceProvider.GetRequiredService<IStorageManager>();

        /// <inheritdoc />
        public bool IsOn => engine != null;

        /// <inheritdoc />
        public string? ShowCode => active?.Show.Code ?? lastShowCode;

        /// <inheritdoc />
        public IObservable<MusicModeStatusModel> StatusChanged => statusSubject.AsObservable();

        /// <inheritdoc />
        public MusicModeStatusModel GetStatus() => status;

        /// <inheritdoc />
        public async Task<IReadOnlyList<MusicSetupStep>> GetSetupStepsAsync()
        {
            var fixtures = await StorageManager.ListFixtureInstances();

            var zones = await StorageManager.ListZones();
            var zoneIds = zones.Select(z => z.ZoneId).ToHashSet();
            // Counts distinct zones that both exist and hold at least one enabled fixture. A
            // fixture pointing at a deleted zone does not count.
            int zonesWithFixtures = fixtures
                .Where(f => f.Enabled && f.ZoneId.HasValue && zoneIds.Contains(f.ZoneId.Value))
                .Select(f => f.ZoneId)
                .Distinct()
                .Count();

            var shows = await StorageManager.ListMusicShows();

            // The audio source count is only meaningful when it reads what the ear hears
            int audioInputs = audioTriggerManager.Source == AudioAnalysisSources.RecordInput
                ? audioTriggerManager.GetInputDeviceChoices().Count(d => !string.Equals(d.Id, "AUTO", StringComparison.OrdinalIgnoreCase))
                : 0;

            return MusicSetupCheck.Evaluate(new MusicSetupFacts(
                audioTriggerManager.Source,
                audioTriggerManager.State,
                audioInputs,
                audioTriggerManager.InputLevelSet,
                musicSignalManager.SilenceFloorSet,
                zonesWithFixtures,
                shows.Count));
        }

        /// <inheritdoc />
        public async Task TurnOnAsync(string? showCode = null)
        {
            // The state is saved after the gate is released. A failed start still saves, and
            // SaveState logs rather than throws.
            await RunExclusive(() => StartShow(showCode, keepIndexes: false));
            await SaveState();
        }

        /// <inheritdoc />
        public async Task TurnOffAsync()
        {
            await RunExclusive(StopShow);
            await SaveState();
        }

        /// <inheritdoc />
        public async Task ToggleAsync(string? showCode = null)
        {
            // IsOn is read outside the gate, so two concurrent toggles can both see the same
            // state.
            if (IsOn)
            {
                await TurnOffAsync();
            }
            else
            {
                await TurnOnAsync(showCode);
            }
        }

        /// <inheritdoc />
        public Task SelectAsync(string showCode) => TurnOnAsync(showCode);

        /// <inheritdoc />
        public MusicModeSavedState GetSavedState() => new
        (
            On: IsOn,
            ShowCode: ShowCode,
            ZoneIndexes: engine != null ? new Dictionary<string, int>(engine.ResumeIndexes) : savedIndexes,
            GroupIndex: engine?.GroupIndex ?? savedGroupIndex
        );

        /// <inheritdoc />
        public async Task RestoreAsync(MusicModeSavedState? state)
        {
            // After any load — even one with no stored Music Mode state
            showsSubscription ??= StorageManager.MusicShowsUpdated.Subscribe(_ => Enqueue(ReloadShow));

            if (state == null)
            {
                Publish();
                return;
            }

            lastShowCode = state.ShowCode;
            savedIndexes = state.ZoneIndexes;
            savedGroupIndex = state.GroupIndex;

            if (!state.On)
            {
                Publish();
                return;
            }

            log.LogInformation("Restoring Music Mode with show {ShowCode}", state.ShowCode);

            // StartShow resumes the saved indexes because this manager holds no engine
            await RunExclusive(() => StartShow(state.ShowCode, keepIndexes: true));
        }

        /// <summary>
        /// Runs work exclusively and reports the outcome. Nothing escapes: queued work runs
        /// on detached tasks, where an exception would go unobserved.
        /// </summary>
        private async Task RunExclusive(Func<Task> work, bool publish = true)
        {
            await gate.WaitAsync();
            try
            {
                await work();
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Music Mode: {Message}", ex.Message);
            }
            finally
            {
                gate.Release();
            }

            if (publish)
            {
                Publish();
            }
        }

        /// <summary>
        /// <c>true</c> while the license includes advanced automation
        /// (<see cref="LicensedFeature.AutomationAdvanced"/>
        /// — Basic does without music), or when no configuration is available.
        /// The Music Mode can always be turned off.
        /// </summary>
        private bool Licensed => serviceProvider.GetService(typeof(IConfigManager)) is not IConfigManager cfg
            || LicenseTiers.IsLicensed(cfg, LicensedFeature.AutomationAdvanced);

        /// <summary>
        /// Turns the Music Mode on with the named Music Show — or, without one, with the
        /// last Music Show used, or the first in the project.
        /// </summary>
        /// <param name="showCode">The Music Show to drive, or <c>null</c> for a sensible default.</param>
        /// <param name="keepIndexes">When true, the indexes resume instead of starting over.</param>
        private async Task StartShow(string? showCode, bool keepIndexes)
        {
            if (!Licensed)
            {
                log.LogDebug("Music Mode: not included in the Basic license");
                return;
            }
            var shows = await StorageManager.ListMusicShows();

            // By code; otherwise the last used, otherwise the first that exists
            var show = showCode != null
                ? shows.FirstOrDefault(s => string.Equals(s.Code, showCode, StringComparison.OrdinalIgnoreCase))
                : null;
            // The last-used show and then the first stored show are tried only when no code was
            // given. A named code that does not exist starts nothing.
            show ??= showCode == null && lastShowCode != null
                ? shows.FirstOrDefault(s => string.Equals(s.Code, lastShowCode, StringComparison.OrdinalIgnoreCase))
                : null;
            show ??= showCode == null ? shows.FirstOrDefault() : null;

            if (show == null)
            {
                log.LogWarning("Music Mode: no Music Show {ShowCode} to start", showCode ?? "(any)");
                return;
            }

            // The previous show is captured before engine and active are replaced, to release its
            // zones after the switch.
            var previous = active;

            // The zones that exist here, and their fixtures
            var zones = await LoadZones(show);

            // The palettes of the Music Show's palette group
            var groupPalettes = await LoadGroupPalettes(show);

            // Resume rather than start over only on the same Music Show; another
            // Music Show plays from its own start
            bool sameShow = keepIndexes || string.Equals(
                previous?.Show.Code ?? lastShowCode, show.Code, StringComparison.OrdinalIgnoreCase);

            // A running engine's live indexes win over the saved ones. A different show gets null,
            // meaning it starts from its own beginning.
            var resume = engine != null && sameShow ? engine.ResumeIndexes
                : sameShow ? savedIndexes
                : null;

            int resumeGroupIndex = engine != null && sameShow ? engine.GroupIndex
                : sameShow ? savedGroupIndex
                : 0;

            engine = new MusicModeEngine(show, zones.Keys, groupPalettes, random,
                resume: resume, groupIndex: resumeGroupIndex);
            active = new ActiveShow(show, zones);
            lastShowCode = show.Code;
            lastShow = show;

            log.LogInformation("Music Mode on: show {ShowCode} ({Name}), {Zones} zones, palette group {Group}",
                show.Code, show.Name, zones.Count, show.PaletteGroupCode ?? "none");

            // Release the zones of the previous Music Show that the new one does not
            // drive here, or holds static
            if (previous != null)
            {
                // Zones the new show still drives are left lit and are taken over by its first
                // commands. Zones it no longer has, or holds static, fade out over the new show's
                // crossfade.
                foreach (var zone in previous.Zones.Values.Where(z => !zones.ContainsKey(z.Code) || IsStatic(show, z.Code)))
                {
                    fixtureManager.ReleaseMusicZone(zone.ZoneId, Milliseconds.FromMS(show.CrossfadeMS));
                }
            }

            audioTriggerManager.SetMusicModeDemand(true);

            // ??= keeps a single subscription across show switches. StopShow disposes and nulls
            // them so the next start resubscribes.
            statesSubscription ??= musicSignalManager.States.Subscribe(OnState);
            eventsSubscription ??= musicSignalManager.Events.Subscribe(OnEvent);

            // Start from the musical state already known
            var commands = engine.Start(musicSignalManager.Current, clock());

            await ApplyCommands(commands);
        }

        /// <summary>
        /// <c>true</c> when the Music Show holds the zone static.
        /// </summary>
        private static bool IsStatic(MusicShow show, string zoneCode) =>
            show.Zones.Any(z => string.Equals(z.ZoneCode, zoneCode, StringComparison.OrdinalIgnoreCase) && z.Role == MusicZoneRoles.Static);

        /// <summary>
        /// Turns the Music Mode off and releases every zone.
        /// </summary>
        private Task StopShow()
        {
            var current = active;
            if (engine != null)
            {
                // A copy is taken because the engine is dropped next, so a later TurnOn of the
                // same show resumes from here.
                savedIndexes = new Dictionary<string, int>(engine.ResumeIndexes);
                savedGroupIndex = engine.GroupIndex;
            }

            engine = null;
            active = null;

            statesSubscription?.Dispose();
            statesSubscription = null;
            eventsSubscription?.Dispose();
            eventsSubscription = null;

            audioTriggerManager.SetMusicModeDemand(false);
            // 2000 ms is used only when nothing was active, to still release any music output.
            fixtureManager.ReleaseAllMusic(Milliseconds.FromMS(current?.Show.CrossfadeMS ?? 2000));

            log.LogInformation("Music Mode off");

            return Task.CompletedTask;
        }

        /// <summary>
        /// Rebuilds the active Music Show from storage — description and zone definition
        /// alike. A changed zone composition rebuilds the engine with its indexes resumed;
        /// a Music Show that no longer exists turns the mode off.
        /// </summary>
        private async Task ReloadShow()
        {
            if (engine == null)
            {
                Publish();
                return;
            }

            string? code = active?.Show.Code;
            var show = code != null ? await StorageManager.GetMusicShowByCode(code) : null;

            // A save that only moved the sliders keeps the engine and its looks running.
            // Rebuilding would restart or change the looks.
            if (show != null && active != null && SameExceptStyle(active.Show, show))
            {
                // Only the style moved: the zones keep drawing their looks
                bool restyle = show.Brightness != active.Show.Brightness
                    || show.Excitement != active.Show.Excitement
                    || show.Background != active.Show.Background;

                active.Show = show;   // the description others see
                lastShow = show;

                if (restyle)
                {
                    Restyle(active);
                }

                Publish();
                return;
            }

            if (show == null)
            {
                log.LogInformation("Music Mode: the active show {ShowCode} was deleted; turning off", code);
                await StopShow();
                // Clearing the last code stops a later TurnOn without a code from looking up the
                // deleted show.
                lastShowCode = null;
            }
            else
            {
                // Any other change, such as zones, looks or palette group, rebuilds the engine
                // with indexes resumed.
                await StartShow(code, keepIndexes: true);
            }

            await SaveState();
            Publish();
        }

        /// <summary>
        /// The palettes of the Music Show's color palette group that exist in the project;
        /// none without a group.
        /// </summary>
        private async Task<IReadOnlyList<string>> LoadGroupPalettes(MusicShow show)
        {
            var group = show.PaletteGroupCode == null
                ? null
                : (await StorageManager.ListColorPaletteGroups())
                    .FirstOrDefault(g => string.Equals(g.Code, show.PaletteGroupCode, StringComparison.OrdinalIgnoreCase));

            // Palettes the fixture manager cannot resolve are dropped, so the engine only names
            // palettes that exist. ApplyCommand relies on this with its null-forgiving lookup.
            return group?.PaletteCodes.Where(code => fixtureManager.GetColorPalette(code) != null).ToList()
                ?? [];
        }

        /// <summary>
        /// The Music Show's zones with the fixtures they drive, in zone-definition order.
        /// A Music Show zone with no fixtures drives nothing here and is skipped.
        /// </summary>
        private async Task<Dictionary<string, ZoneTarget>> LoadZones(MusicShow show)
        {
            var storage = StorageManager;
            // Keys ignore case to match the show's zone codes, however stored.
            var result = new Dictionary<string, ZoneTarget>(StringComparer.OrdinalIgnoreCase);
            var zones = await storage.ListZones();
            var fixtures = await storage.ListFixtureInstances();

            foreach (var musicZone in show.Zones)
            {
                var zone = zones.FirstOrDefault(z => string.Equals(z.Code, musicZone.ZoneCode, StringComparison.OrdinalIgnoreCase));
                if (zone == null)
                {
                    log.LogDebug("Music Show {ShowCode}: zone {ZoneCode} does not exist; skipped", show.Code, musicZone.ZoneCode);
                    continue;
                }

                // Ordered by fixture code so the per-fixture index passed to the look builder
                // stays stable between loads.
                var members = fixtures
                    .Where(f => f.Enabled && f.ZoneId == zone.ZoneId)
                    .OrderBy(f => f.Code, StringComparer.OrdinalIgnoreCase)
                    .ToList();

                // A zone left out here gets no commands applied and shows as not present in the
                // status.
                if (members.Count == 0)
                {
                    continue;
                }

                result[musicZone.ZoneCode] = new ZoneTarget(zone.ZoneId, zone.Code, zone.Name, members);
            }

            return result;
        }

        /// <summary>
        /// Queues a Music Signal state. Only the newest pending state matters
        /// (<see cref="MusicModeEngine.OnState"/> is cumulative), so a backlog collapses into
        /// one engine call while still being serialized against events and reloads.
        /// </summary>
        internal void OnState(MusicState state)
        {
            lock (queueLock)
            {
                // Only the newest state is kept. A later state overwrites an earlier one that has
                // not run yet, so a burst of states costs one engine call.
                pendingState = state;
                // A drain task is already queued and will pick up this newer state, so no second
                // task is enqueued.
                if (stateQueued)
                {
                    return;
                }

                stateQueued = true;
            }

            Enqueue(async () =>
            {
                MusicState? batch;
                lock (queueLock)
                {
                    // The pending state is taken and the flag cleared under the same lock, so a
                    // state arriving after this point queues a fresh task rather than being lost.
                    batch = pendingState;
                    pendingState = null;
                    stateQueued = false;
                }

                // The mode may have been turned off between queueing and running. A queued state
                // or event then does nothing.
                if (!batch.HasValue || engine == null)
                {
                    return;
                }

                var commands = engine.OnState(batch.Value, clock());
                await ApplyCommands(commands);
                if (commands.Count > 0)
                {
                    Publish();
                }
            });
        }

        /// <summary>
        /// Handles a musical event — the second by second dramaturgy.
        /// </summary>
        internal void OnEvent(MusicEvent ev)
        {
            Enqueue(async () =>
            {
                // The mode may have stopped after this event was queued, so a null engine drops
                // it.
                if (engine == null)
                {
                    return;
                }

                var commands = engine.OnEvent(ev, clock());
                log.LogDebug("Music Mode: {Event} -> {Count} zone changes", ev.Kind, commands.Count);

                await ApplyCommands(commands);
                Publish();
            });
        }

        /// <summary>
        /// Appends work to the ordered queue that serializes work.
        /// </summary>
        /// <param name="work">The work to perform.</param>
        private void Enqueue(Func<Task> work)
        {
            lock (queueLock)
            {
                var previous = queue;
                // ContinueWith runs even when the previous task faulted, and RunExclusive swallows
                // exceptions, so one failing item never stalls the queue. Unwrap makes the chain
                // wait for the async work itself, not only for its start.
                queue = previous.ContinueWith(_ => RunExclusive(work, publish: false), TaskScheduler.Default).Unwrap();
            }
        }

        /// <summary>
        /// The task of the work queued so far.
        /// </summary>
        internal Task Drain()
        {
            lock (queueLock)
            {
                return queue;
            }
        }

        /// <summary>
        /// Applies the engine's zone commands through the Fixture Manager. A zone that
        /// fails is logged and the rest still applied.
        /// </summary>
        private async Task ApplyCommands(IReadOnlyList<MusicZoneCommand> commands)
        {
            // The active show is captured once, so a stop during the awaits below cannot swap it
            // out mid-loop.
            var current = active;
            if (current == null || commands.Count == 0)
            {
                return;
            }

            foreach (var command in commands)
            {
                // A command for a zone with no fixtures here, or one not loaded by LoadZones, is
                // skipped.
                if (!current.Zones.TryGetValue(command.ZoneCode, out var zone))
                {
                    continue;
                }

                try
                {
                    await ApplyCommand(current, zone, command);
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Music Mode: zone {ZoneCode} {Kind} failed", command.ZoneCode, command.Kind);
                }
            }
        }

        /// <summary>
        /// Builds and applies one zone's output: the fixture targets and the effect
        /// generator.
        /// </summary>
        private async Task ApplyCommand(ActiveShow current, ZoneTarget zone, MusicZoneCommand command)
        {
            var musicZone = current.Show.Zones.First(z => string.Equals(z.ZoneCode, zone.Code, StringComparison.OrdinalIgnoreCase));
            var fade = Milliseconds.FromMS(command.FadeMS);
            var targets = new Dictionary<int, FixtureModifier>();
            EffectGenerator? effect = null;
            string description;

            switch (command.Kind)
            {
                case MusicZoneCommandKinds.Look:
                    // The engine picks LookIndex, and it is used unchecked as an index into this
                    // zone's looks.
                    var look = musicZone.Looks[command.LookIndex];
                    var palette = fixtureManager.GetColorPalette(command.PaletteCode)!;   // engine only names existing palettes
                    var presetValues = await ResolvePreset(look.PresetCode, zone);

                    string? effectName = null;
                    if (look.EffectCode != null)
                    {
                        var fx = await StorageManager.GetEffectByCode(look.EffectCode);
                        if (fx != null)
                        {
                            effectName = fx.Name;
                            effect = fixtureManager.CreateEffectGenerator(fx.Generator, MusicLookBuilder.EffectParameters(fx, look),
                                fx.Colors, command.PaletteCode ?? fx.PaletteCode);

                            // The effect style: excitement and background of the Music Show
                            effect?.SetStyle(current.Show.Excitement, current.Show.Background);
                        }
                        else
                        {
                            log.LogDebug("Music look in zone {ZoneCode}: effect {EffectCode} does not exist", zone.Code, look.EffectCode);
                        }
                    }

                    // The unstyled targets are kept so a style change can be applied
                    // later (Restyle).
                    var unstyled = new Dictionary<int, FixtureModifier>();
                    for (int i = 0; i < zone.Fixtures.Count; i++)
                    {
                        var fx = zone.Fixtures[i];
                        var value = presetValues?.GetValueOrDefault(fx.FixtureInstanceId);
                        var target = MusicLookBuilder.LookTarget(value, look, palette, i, 1d);
                        unstyled[fx.FixtureInstanceId] = target;
                        // The brightness style is applied on top of the unstyled target. Restyle
                        // later re-derives from the unstyled copy, so repeated slider moves do not
                        // compound.
                        targets[fx.FixtureInstanceId] = MusicLookBuilder.Restyle(target, current.Show.Brightness);
                    }

                    description = MusicLookBuilder.Describe(look, effectName, presetValues != null ? look.PresetCode : null);
                    current.StyledLooks[zone.Code] = new StyledLook(unstyled, effect, description);
                    break;

                case MusicZoneCommandKinds.Preset:
                    var preset = await ResolvePreset(command.PresetCode, zone);
                    foreach (var fx in zone.Fixtures)
                    {
                        var value = preset?.GetValueOrDefault(fx.FixtureInstanceId);
                        targets[fx.FixtureInstanceId] = MusicLookBuilder.PresetTarget(value);
                    }

                    description = command.PresetCode ?? "Preset";
                    break;

                default:
                    // The last target the zone had, taken dark. A zone going dark
                    // before any look has none
                    current.LastTargets.TryGetValue(zone.Code, out var previous);

                    foreach (var fx in zone.Fixtures)
                    {
                        var held = previous?.GetValueOrDefault(fx.FixtureInstanceId);
                        targets[fx.FixtureInstanceId] = MusicLookBuilder.DarkTarget(held);
                    }

                    description = $"Dark ({command.Reason})";
                    break;
            }

            // Only a look keeps its styling for a later style change
            if (command.Kind != MusicZoneCommandKinds.Look)
            {
                current.StyledLooks.Remove(zone.Code);
            }

            // A dark keeps the last lit targets to fade from
            if (command.Kind != MusicZoneCommandKinds.Dark)
            {
                current.LastTargets[zone.Code] = targets;
                current.LookNames[zone.Code] = description;
            }

            log.LogDebug("Music Mode: zone {ZoneCode} -> {Description} ({Reason}, palette {Palette}, fade {Fade} ms)",
                zone.Code, description, command.Reason, command.PaletteCode ?? "none", command.FadeMS);

            fixtureManager.ApplyMusicOutput(
                new MusicZoneOutput(zone.ZoneId, targets, effect, description), fade);
        }

        /// <summary>
        /// Resolves a preset to the values it sets on each of the zone's fixtures — by
        /// fixture code, then zone code, then the empty code. <c>null</c> when there is
        /// no preset or it does not exist.
        /// </summary>
        private async Task<Dictionary<int, PresetValues>?> ResolvePreset(string? presetCode, ZoneTarget zone)
        {
            if (string.IsNullOrEmpty(presetCode))
            {
                return null;
            }

            var preset = await StorageManager.GetPresetByCode(presetCode);
            if (preset == null)
            {
                log.LogDebug("Music Mode: preset {PresetCode} does not exist", presetCode);
                return null;
            }

            var state = await fixtureManager.ResolveEntriesAsync(preset.Entries);
            var result = new Dictionary<int, PresetValues>();

            foreach (var fixture in zone.Fixtures)
            {
                // Lookup order is fixture code, then zone code, then the empty code as the
                // preset-wide fallback. A fixture matched by none gets no entry and is treated as
                // not covered by the preset.
                string? key = new[] { fixture.Code, zone.Code, string.Empty }.FirstOrDefault(code =>
                    (state.IntensityModifiers?.ContainsKey(code) ?? false)
                    || (state.ColorModifiers?.ContainsKey(code) ?? false)
                    || (state.CustomModifiers?.ContainsKey(code) ?? false));

                if (key == null)
                {
                    continue;
                }

                var modifier = FixtureManager.ComposeModifierFromState(state, key);
                if (modifier != null)
                {
                    result[fixture.FixtureInstanceId] = new PresetValues(modifier,
                        state.IntensityModifiers?.ContainsKey(key) ?? false,
                        state.ColorModifiers?.ContainsKey(key) ?? false);
                }
            }

            return result;
        }

        /// <inheritdoc />
        public async Task<MusicShow?> SetStyleAsync(string? showCode, double? brightness, double? excitement, double? background, bool save)
        {
            string? code = string.IsNullOrWhiteSpace(showCode) ? ShowCode : showCode.Trim();
            if (code == null)
            {
                return null;
            }

            MusicShow? result = null;
            // The work runs under the gate so it cannot interleave with queued events. When
            // saving, publishing waits until the stored show is written.
            await RunExclusive(() =>
            {
                var current = active;
                if (current != null && string.Equals(current.Show.Code, code, StringComparison.OrdinalIgnoreCase))
                {
                    ApplyStyleValues(current.Show, brightness, excitement, background);
                    lastShow = current.Show;
                    result = current.Show;
                    Restyle(current);
                }

                return Task.CompletedTask;
            }, publish: !save);

            if (!save)
            {
                return result;
            }

            // The stored copy is styled and saved separately from the live copy. The resulting
            // storage event then goes through ReloadShow as a style-only change.
            var stored = await StorageManager.GetMusicShowByCode(result?.Code ?? code);
            if (stored == null)
            {
                return null;
            }

            ApplyStyleValues(stored, brightness, excitement, background);
            await StorageManager.SaveMusicShow(stored);

            log.LogInformation("Music Show {ShowCode} style saved: brightness {Brightness:0.00}, excitement {Excitement:0.00}, background {Background:0.00}",
                stored.Code, stored.Brightness, stored.Excitement, stored.Background);

            // When this show is active, the reload from the save publishes. Otherwise it is
            // published here, refreshing lastShow only if it is the show to resume.
            if (active == null || !string.Equals(active.Show.Code, stored.Code, StringComparison.OrdinalIgnoreCase))
            {
                if (string.Equals(lastShowCode, stored.Code, StringComparison.OrdinalIgnoreCase))
                {
                    lastShow = stored;
                }

                Publish();
            }

            return stored;
        }

        /// <summary>
        /// Sets the given style values on a Music Show, each clamped to its range.
        /// </summary>
        private static void ApplyStyleValues(MusicShow show, double? brightness, double? excitement, double? background)
        {
            if (brightness.HasValue)
            {
                show.Brightness = MusicStyle.ClampBrightness(brightness.Value);
            }

            if (excitement.HasValue)
            {
                show.Excitement = MusicStyle.ClampExcitement(excitement.Value);
            }

            if (background.HasValue)
            {
                show.Background = MusicStyle.ClampBackground(background.Value);
            }
        }

        /// <summary>
        /// Reapplies the Music Show's style to the looks the zones hold.
        /// </summary>
        private void Restyle(ActiveShow current)
        {
            var show = current.Show;
            // Only zones currently showing a look are restyled. Presets and dark zones keep their
            // output.
            foreach (var (zoneCode, look) in current.StyledLooks)
            {
                if (!current.Zones.TryGetValue(zoneCode, out var zone))
                {
                    continue;
                }

                look.Effect?.SetStyle(show.Excitement, show.Background);
                var targets = look.Unstyled.ToDictionary(x => x.Key, x => MusicLookBuilder.Restyle(x.Value, show.Brightness));
                // Fades from a restyled look start at the styled values.
                current.LastTargets[zoneCode] = targets;
                fixtureManager.ApplyMusicOutput(new MusicZoneOutput(zone.ZoneId, targets, look.Effect, look.Description), StyleFade);
            }

            log.LogDebug("Music Mode: style of {ShowCode} applied to {Zones} zones (brightness {Brightness:0.00}, excitement {Excitement:0.00}, background {Background:0.00})",
                show.Code, current.StyledLooks.Count, show.Brightness, show.Excitement, show.Background);
        }

        /// <summary>
        /// <c>true</c> when two Music Shows differ in nothing but their style.
        /// </summary>
        internal static bool SameExceptStyle(MusicShow a, MusicShow b)
        {
            // The style fields are left out of this shape, so two shows match when only
            // brightness, excitement or background differ. Zones are compared through their JSON
            // serialization.
            static string Shape(MusicShow show) => JsonConvert.SerializeObject(new
            {
                show.Code,
                show.Name,
                show.Description,
                show.CrossfadeMS,
                show.PaletteGroupCode,
                show.Zones
            });

            return Shape(a) == Shape(b);
        }

        /// <inheritdoc />
        public async Task StartBlinderAsync(string? colorHex, double brightness, int fadeInMs)
        {
            if (!Licensed)
            {
                return;
            }

            // The blinder is limited to rhythm zones that allow it, or while off, to every fixture
            // that is neither smoke nor haze.
            var fixtures = await OverlayFixtures(null, z => z.AllowBlinder && z.Role == MusicZoneRoles.Rhythm);
            var color = ParseColor(colorHex);
            // A negative fade is clamped to 0 ms.
            fixtureManager.StartBlinder(fixtures, color, brightness, Milliseconds.FromMS(Math.Max(0, fadeInMs)));
            Publish();
        }

        /// <inheritdoc />
        public Task StopBlinderAsync(int fadeOutMs)
        {
            fixtureManager.StopBlinder(Milliseconds.FromMS(Math.Max(0, fadeOutMs)));
            Publish();
            return Task.CompletedTask;
        }

        /// <inheritdoc />
        public async Task StartStrobeAsync(string? zoneCode, double rateHz, StrobeShapes shape)
        {
            if (!Licensed)
            {
                return;
            }

            var fixtures = await OverlayFixtures(zoneCode, z => z.AllowStrobe && z.Role != MusicZoneRoles.Static);
            fixtureManager.StartStrobe(fixtures, rateHz, shape);
            Publish();
        }

        /// <inheritdoc />
        public void StopStrobe()
        {
            fixtureManager.StopStrobe();
            Publish();
        }

        /// <summary>
        /// The fixtures an overlay (blinder, strobe) drives: those of the allowed zones of
        /// the active Music Show, or, while off, every enabled fixture (of the zone) whose
        /// type suits the overlay.
        /// </summary>
        private async Task<IReadOnlyCollection<int>> OverlayFixtures(string? zoneCode, Func<MusicZone, bool> allowed)
        {
            var current = active;
            if (current != null)
            {
                return current.Show.Zones
                    .Where(z => allowed(z) && (zoneCode == null || string.Equals(z.ZoneCode, zoneCode, StringComparison.OrdinalIgnoreCase)))
                    .SelectMany(z => current.Zones.TryGetValue(z.ZoneCode, out var target) ? target.Fixtures : new List<FixtureInstance>())
                    .Select(f => f.FixtureInstanceId)
                    .Distinct()
                    .ToList();
            }

            var storage = StorageManager;
            var fixtures = await storage.ListFixtureInstances();
            var profiles = (await storage.ListFixtureProfiles()).ToDictionary(p => p.FixtureProfileId);
            // -1 stands for an unknown zone code, so no fixture matches and nothing is driven,
            // rather than every fixture.
            int? zoneId = zoneCode == null ? null : storage.GetZoneFromCode(zoneCode)?.ZoneId ?? -1;

            return fixtures
                .Where(f => f.Enabled && (!zoneId.HasValue || f.ZoneId == zoneId))
                .Where(f => !profiles.TryGetValue(f.FixtureProfileId, out var profile)
                    || profile.FixtureType is not (FixtureType.Smoke or FixtureType.Haze))
                .Select(f => f.FixtureInstanceId)
                .ToList();
        }

        /// <summary>
        /// Parses a "#RRGGBB" color; white when it cannot be read.
        /// </summary>
        internal static ColorModifier ParseColor(string? hex)
        {
            var color = new ColorModifier { Red = 1d, Green = 1d, Blue = 1d };
            string value = hex?.Trim().TrimStart('#') ?? string.Empty;

            // Exactly six hex digits are needed. For example, "#FF8000" gives red 1.0, green
            // 128/255 ≈ 0.502, blue 0. Any other input leaves white.
            if (value.Length == 6 && int.TryParse(value, NumberStyles.HexNumber, null, out int rgb))
            {
                color.Red = ((rgb >> 16) & 255) / 255d;
                color.Green = ((rgb >> 8) & 255) / 255d;
                color.Blue = (rgb & 255) / 255d;
            }

            return color;
        }

        /// <summary>
        /// Saves the System State, which holds the Music Mode state.
        /// </summary>
        private async Task SaveState()
        {
            try
            {
                await StorageManager.SaveSystemState();
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Music Mode: saving the system state failed: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Builds the status and reports it to the subscribers and the hub.
        /// </summary>
        private void Publish()
        {
            var model = BuildStatus();
            // The status field is volatile, so GetStatus readers on other threads see the newest
            // model.
            status = model;
            statusSubject.OnNext(model);

            if (hubContext != null)
            {
                // Fire-and-forget broadcast. BroadcastStatus catches its own failures, so none
                // goes unobserved.
                _ = BroadcastStatus(model);
            }
        }

        /// <summary>
        /// Sends the status to every hub client.
        /// </summary>
        private async Task BroadcastStatus(MusicModeStatusModel model)
        {
            try
            {
                await hubContext!.Clients.All.SendAsync(HubEventName, model);
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Music Mode status broadcast failed");
            }
        }

        /// <summary>
        /// Describes the Music Mode, the style of its Music Show and each zone.
        /// </summary>
        private MusicModeStatusModel BuildStatus()
        {
            var current = active;
            var currentEngine = engine;

            var model = new MusicModeStatusModel
            {
                On = currentEngine != null,
                ShowCode = ShowCode,
                ShowName = current?.Show.Name,
                GroupPaletteCode = currentEngine?.GroupPalette,
                AcceptedSectionChanges = currentEngine?.AcceptedSectionChanges ?? 0,
                IgnoredSectionChanges = currentEngine?.IgnoredSectionChanges ?? 0,
                LastSectionChange = currentEngine?.LastSectionChange,
                BlinderActive = fixtureManager.IsBlinderActive,
                StrobeActive = fixtureManager.IsStrobeActive
            };

            // The style of the active Music Show, or of the last one while off
            var show = current?.Show
                ?? (string.Equals(lastShow?.Code, ShowCode, StringComparison.OrdinalIgnoreCase) ? lastShow : null);

            if (show != null)
            {
                model.ShowName ??= show.Name;
                model.Brightness = show.Brightness;
                model.Excitement = show.Excitement;
                model.Background = show.Background;
            }

            if (current == null || currentEngine == null)
            {
                return model;
            }

            var zoneStates = currentEngine.Zones.ToDictionary(z => z.ZoneCode, StringComparer.OrdinalIgnoreCase);

            // The loop walks the show's own zones, so zones skipped at load still appear, with
            // Present false and LookIndex -1.
            foreach (var musicZone in current.Show.Zones)
            {
                current.Zones.TryGetValue(musicZone.ZoneCode, out var zone);
                zoneStates.TryGetValue(musicZone.ZoneCode, out var zoneState);

                model.Zones.Add(new MusicZoneStatusModel
                {
                    ZoneCode = musicZone.ZoneCode,
                    ZoneName = zone?.Name,
                    Role = musicZone.Role.ToString().ToUpperInvariant(),
                    LookIndex = zoneState?.LookIndex ?? -1,
                    LookName = musicZone.Role == MusicZoneRoles.Static
                        ? null
                        : current.LookNames.GetValueOrDefault(musicZone.ZoneCode),
                    LookBand = musicZone.Role == MusicZoneRoles.Rhythm && zoneState != null
                        && zoneState.LookIndex >= 0 && zoneState.LookIndex < musicZone.Looks.Count
                        ? musicZone.Looks[zoneState.LookIndex].Band.ToString().ToUpperInvariant()
                        : null,
                    PresetCode = zoneState?.PresetCode,
                    PaletteCode = zoneState?.PaletteCode,
                    DarkReason = zoneState?.DarkReason,
                    Since = zoneState?.Since,
                    Present = zone != null
                });
            }

            return model;
        }

        /// <inheritdoc />
        public void Dispose()
        {
            statesSubscription?.Dispose();
            eventsSubscription?.Dispose();
            showsSubscription?.Dispose();
            statusSubject.Dispose();
            gate.Dispose();
        }

        /// <summary>
        /// The active Music Show, the zones it drives and what each zone shows.
        /// </summary>
        private sealed class ActiveShow
        {
            /// <summary>
            /// All per-zone maps ignore case, like the zone codes used to key them.
            /// </summary>
            public ActiveShow(MusicShow show, Dictionary<string, ZoneTarget> zones)
            {
                Show = show;
                Zones = zones;
                LastTargets = new Dictionary<string, Dictionary<int, FixtureModifier>>(StringComparer.OrdinalIgnoreCase);
                LookNames = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                StyledLooks = new Dictionary<string, StyledLook>(StringComparer.OrdinalIgnoreCase);
            }

            public MusicShow Show { get; set; }

            public Dictionary<string, ZoneTarget> Zones { get; }

            public Dictionary<string, Dictionary<int, FixtureModifier>> LastTargets { get; }

            public Dictionary<string, string> LookNames { get; }

            public Dictionary<string, StyledLook> StyledLooks { get; }
        }

        /// <summary>
        /// A zone's look before the brightness style, with its effect and description.
        /// </summary>
        private sealed record StyledLook(Dictionary<int, FixtureModifier> Unstyled, EffectGenerator? Effect, string Description);

        /// <summary>
        /// A zone and the fixtures it drives.
        /// </summary>
        private sealed record ZoneTarget(int ZoneId, string Code, string Name, List<FixtureInstance> Fixtures);
    }
}
