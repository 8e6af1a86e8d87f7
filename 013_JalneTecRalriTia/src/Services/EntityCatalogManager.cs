/*
 * Presents the server's lighting, audio and output state to external integrations as a flat
 * catalog of namespaced entities such as "zone.<code>", "cv.<code>" and "system.volume", and turns
 * incoming entity commands back into storage, fixture, control-value and trigger-action calls.
 * Execute splits a code at its first dot and routes it to one handler per namespace. State flows
 * the other way: EnsureStarted diffs the current values, subscribes to server-state,
 * operation-status, control-value and output-port streams, and starts a background watcher. Each
 * diff pushes only changed values through PushState, which caches them for GetState and coalesces
 * per-code dispatch to subscribed handlers. Catalog edits reach subscribers through a debounced
 * notification.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.PluginSdk;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services
{
    // Builds the external-integration entity catalog and executes entity commands.
    // Manager dependencies resolve lazily through IServiceProvider on each use rather than at construction.
    public class EntityCatalogManager : IEntityCatalogManager, IDisposable
    {
        // Global entity codes for the server-state values.
        private const string SystemMasterDimmer = "system.masterdimmer";
        private const string SystemVolume = "system.volume";
        private const string SystemMute = "system.mute";
        private const string SystemOutputMute = "system.outputmute";
        private const string SystemStop = "system.stop";
        private const string SystemBlackout = "system.blackout";
        private const string SystemNowPlaying = "system.nowplaying";
        private const string SystemClearAmbient = "system.clearambient";
        private const string SystemMusicMode = "system.musicmode";
        private const string SystemBlinder = "system.blinder";
        private const string SystemStrobe = "system.strobe";

        private readonly ILogger<EntityCatalogManager> log;
        private readonly IServiceProvider serviceProvider;
        private IStorageManager StorageManager => serviceProvider.GetRequiredService<IStorageManager>();
        private IControlValueManager ControlValueManager => serviceProvider.GetRequiredService<IControlValueManager>();
        private IConfigManager ConfigManager => serviceProvider.GetRequiredService<IConfigManager>();
        private IFixtureManager FixtureManager => serviceProvider.GetRequiredService<IFixtureManager>();
        /// <summary>
        /// PortOperationManager is requested by its concrete class rather than an interface, so the
        /// container must register that class itself for this lookup to succeed.
        /// </summary>
        private PortOperationManager PortOperationManager => serviceProvider.GetRequiredService<PortOperationManager>();
        private IExtConnManager ExtConnManager => serviceProvider.GetRequiredService<IExtConnManager>();

        /// <summary>
        /// Guards lastStates, coalesceEntries, both handler lists and the started and
        /// catalogNotifyPending flags. Handlers are always invoked outside it, on snapshots of the
        /// lists.
        /// </summary>
        private readonly object stateLock = new();
        /// <summary>
        /// Latest state per entity code, whether or not it has been dispatched yet. The
        /// case-insensitive comparer makes "ZONE.Hall" and "zone.hall" one entry. GetState reads
        /// from it, and the seed methods compare against it to avoid emitting a state that is
        /// already cached.
        /// </summary>
        private readonly Dictionary<string, PluginEntityState> lastStates = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// One coalescing slot per entity code that has ever been pushed; entries are created on
        /// first push and are not removed afterwards.
        /// </summary>
        private readonly Dictionary<string, CoalesceEntry> coalesceEntries = new(StringComparer.OrdinalIgnoreCase);
        private readonly List<Action<PluginEntityState>> stateHandlers = new();
        private readonly List<Action> catalogHandlers = new();
        /// <summary>
        /// Every stream subscription made in EnsureStarted is kept here so Dispose can end them;
        /// disposeCts is the token the fixture-control watcher loop checks.
        /// </summary>
        private readonly List<IDisposable> subscriptions = new();
        private readonly CancellationTokenSource disposeCts = new();

        private bool started;
        private bool catalogNotifyPending;
        /// <summary>
        /// Both maps are replaced with a new dictionary rather than edited in place, so a diff that
        /// already holds the old reference keeps iterating a complete dictionary.
        /// </summary>
        private Dictionary<int, string> zoneIdToCode = new();
        private Dictionary<int, string> fixtureIdToCode = new();
        /// <summary>
        /// Null until the first operation status is diffed, so the first "Now Playing" text, even
        /// an empty one, is always emitted.
        /// </summary>
        private string lastNowPlaying;
        /// <summary>
        /// Code of the music show last reported as active, or null when none is. SeedMusicShowState
        /// also reads it to decide the On/Off seed for a show entity.
        /// </summary>
        private string lastMusicShowCode;
        /// <summary>
        /// The nullable last-known values start as null, so the first comparison with a real bool
        /// always differs and the first diff emits every value once.
        /// </summary>
        private bool? lastMusicModeOn;
        private bool? lastBlinderOn;
        private bool? lastStrobeOn;
        /// <summary>
        /// Each flag is false until the first diff of its kind. That first pass emits every entry
        /// regardless of the stored last value, then the flag stays true.
        /// </summary>
        private bool zonesSeeded;
        private bool ambientSeeded;
        private bool tempPresetSeeded;
        private bool fixturesSeeded;
        /// <summary>
        /// Keyed by the full entity code "schedule.&lt;code&gt;", holding the last enabled flag
        /// emitted for it.
        /// </summary>
        private readonly Dictionary<string, bool> scheduleEnabledCache = new(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> lastActiveAmbientCodes = new(StringComparer.OrdinalIgnoreCase);
        private readonly HashSet<string> lastActiveTempPresetCodes = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Keyed by "fixture.&lt;code&gt;"; entries for fixtures no longer in the map are pruned on
        /// each intensity diff.
        /// </summary>
        private readonly Dictionary<string, double> lastFixtureIntensities = new(StringComparer.OrdinalIgnoreCase);
        // Last-known server state values, used to diff against CurrentStateChanged (which fires on every flush tick).
        private double? lastMasterDimmer;
        private double? lastMasterVolume;
        private bool? lastMasterMute;
        private bool? lastOutputMute;
        private bool? lastBlackout;
        private Dictionary<int, double> lastZoneDimmers = new();
        /// <summary>
        /// Key is (unit, port), with unit taken from SatelliteUnitApiId (0 when null) and port from
        /// UniverseId. Several output events can share one port, hence a list of codes. Both port
        /// and channel maps are filled only by GetCatalog.
        /// </summary>
        private Dictionary<(int unit, int port), List<string>> digitalOutputCodesByPort = new();
        private Dictionary<int, string> dmxChannelCodesById = new();

        // Coalesce interval for repeated state values and the catalog-change debounce (catalog edits commonly
        // arrive in bursts).
        private static readonly TimeSpan CoalesceInterval = TimeSpan.FromMilliseconds(150);
        /// <summary>
        /// The debounce is not extended by later changes: the first change schedules the fan-out
        /// 500 ms later, and changes inside that window only refresh the maps.
        /// </summary>
        private static readonly TimeSpan CatalogDebounceInterval = TimeSpan.FromMilliseconds(500);

        /// <summary>
        /// Only stores its dependencies; nothing is subscribed or diffed until the first
        /// GetCatalog, GetState, Execute or Subscribe call reaches EnsureStarted.
        /// </summary>
        public EntityCatalogManager(ILogger<EntityCatalogManager> logger, IServiceProvider serviceProvider)
        {
            this.log = logger;
            this.serviceProvider = serviceProvider;
        }

        // Starts the state diff once, lazily on first access.
        private void EnsureStarted()
        {
            // The flag is claimed under the lock so only the first caller runs the setup. The
            // setup itself runs outside the lock, and any other caller that arrives meanwhile
            // returns at once without waiting for it.
            lock (stateLock)
            {
                if (started)
                    return;
                started = true;
            }

            try
            {
                // Initial zone/fixture id -> code maps.
                zoneIdToCode = new Dictionary<int, string>(StorageManager.GetZoneIdToCode());
                fixtureIdToCode = new Dictionary<int, string>(StorageManager.GetFixtureInstanceIdToCode());

                // Diff the current server state and operation status against their last-known values.
                CurrentServerState initialState = StorageManager.CurrentServerState;
                if (initialState != null)
                    DiffServerState(initialState);

                var initialStatus = PortOperationManager.OperationStatus?.Value;
                if (initialStatus != null)
                    DiffOperationStatus(initialStatus);

                // Initial ambient, temp preset, fixture intensity and music-action state.
                DiffAmbientStates();
                DiffTempPresetStates();
                DiffFixtureIntensities();
                DiffMusicModeState();

                // Replays each current control-value status through the same handler the update
                // stream uses, so the initial and later states have the same shape.
                foreach (var statusInit in ControlValueManager.GetStatuses())
                    OnControlValueStatus(statusInit);

                subscriptions.Add(StorageManager.CurrentStateChanged.Subscribe(DiffServerState));
                subscriptions.Add(PortOperationManager.OperationStatus.Subscribe(DiffOperationStatus));
                subscriptions.Add(ControlValueManager.ControlValueUpdated.Subscribe(OnControlValueStatus));
                // The output streams deliver tuples: digital changes as (unit, port, on) and DMX
                // channel changes as (output event id, on).
                subscriptions.Add(ExtConnManager.DigitalOutputChanged.Subscribe(x =>
                    OnDigitalOutputChanged(x.Item1, x.Item2, x.Item3)));
                subscriptions.Add(ExtConnManager.DmxChannelOutputChanged.Subscribe(x =>
                    OnDmxChannelChanged(x.Item1, x.Item2)));
                // Catalog-affecting events only trigger the debounced notification.
                // Fixture-instance updates refresh the fixture map first; NotifyCatalogChanged
                // refreshes it again along with the zone map.
                subscriptions.Add(StorageManager.EntityCatalogUpdated.Subscribe(_ => NotifyCatalogChanged()));
                subscriptions.Add(StorageManager.MusicActionStateChanged.Subscribe(_ => DiffMusicModeState()));
                subscriptions.Add(StorageManager.ControlValuesUpdated.Subscribe(_ => NotifyCatalogChanged()));
                subscriptions.Add(StorageManager.FixtureInstanceUpdated.Subscribe(_ =>
                {
                    RefreshFixtureIdMap();
                    NotifyCatalogChanged();
                }));

                // Watches the fixture-control change signal on a background thread and diffs ambient, temp preset
                // and per-fixture state.
                Task.Factory.StartNew(
                    () => FixtureControlWatcherCallback(disposeCts.Token),
                    disposeCts.Token,
                    TaskCreationOptions.LongRunning,
                    TaskScheduler.Default);

                log.LogInformation("Entity catalog manager started");
            }
            catch (Exception ex)
            {
                // Failures here are logged and started remains true, so setup is not attempted
                // again; subscriptions added before the failure stay in place.
                log.LogError(ex, "Failed to start the entity catalog manager: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Runs on a dedicated background thread. Blocks on FixtureManager's fixture-control change event (or a
        /// one-second timeout) and diffs ambient, temp preset and fixture intensity state against the last known
        /// states, until cancelled.
        /// </summary>
        private void FixtureControlWatcherCallback(CancellationToken cancellationToken)
        {
            // The loop exits on cancellation, on an ObjectDisposedException from a wait handle,
            // and otherwise keeps running after logged errors.
            while (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    // Wakes on the fixture-control signal, on cancellation or after 1000 ms. The
                    // return value is ignored, so a timeout also runs the diffs, which gives
                    // roughly one pass per second even with no signal. FixtureManager is resolved
                    // again on every pass.
                    WaitHandle.WaitAny(
                        new[] { FixtureManager.FixtureControlChangedHandle, cancellationToken.WaitHandle },
                        1000);

                    // Checked after waking so that a cancellation does not run one last set of
                    // diffs.
                    if (cancellationToken.IsCancellationRequested)
                        break;

                    // The three diffs run in turn on this thread, each with its own try/catch, so
                    // a failure in one does not skip the others.
                    DiffAmbientStates();
                    DiffTempPresetStates();
                    DiffFixtureIntensities();
                }
                catch (ObjectDisposedException)
                {
                    break; // a wait handle was disposed (host shutdown) - stop watching
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Entity catalog fixture-control watcher: {Message}", ex.Message);
                }
            }
        }

        // Refreshes the cached fixture-instance-id -> code map used by the fixture intensity diff.
        private void RefreshFixtureIdMap()
        {
            // The new map is built fully and then swapped in with one assignment; on failure the
            // previous map stays in use.
            try { fixtureIdToCode = new Dictionary<int, string>(StorageManager.GetFixtureInstanceIdToCode()); }
            catch (Exception ex) { log.LogDebug(ex, "Failed to refresh fixture map: {Message}", ex.Message); }
        }

        /// <summary>
        /// Builds a fresh list on every call: the fixed system entities first, then one awaited
        /// storage query per kind, in sequence. Besides returning the list it has side effects,
        /// seeding music-show states and replacing the output port and channel maps. A blank name
        /// falls back to the code throughout.
        /// </summary>
        public async Task<IReadOnlyList<PluginEntity>> GetCatalog()
        {
            EnsureStarted();

            var entities = new List<PluginEntity>
            {
                new() { Code = SystemMasterDimmer, Name = "Master Dimmer", Kind = PluginEntityKind.Level },
                new() { Code = SystemVolume, Name = "Audio Volume", Kind = PluginEntityKind.Level },
                new() { Code = SystemMute, Name = "Audio Mute", Kind = PluginEntityKind.Toggle },
                new() { Code = SystemOutputMute, Name = "Output Mute", Kind = PluginEntityKind.Toggle },
                new() { Code = SystemStop, Name = "Stop", Kind = PluginEntityKind.Action },
                new() { Code = SystemBlackout, Name = "Blackout", Kind = PluginEntityKind.Toggle },
                new() { Code = SystemClearAmbient, Name = "Clear Ambient", Kind = PluginEntityKind.Action },
                new() { Code = SystemNowPlaying, Name = "Now Playing", Kind = PluginEntityKind.Text },
                new() { Code = SystemMusicMode, Name = "Music Mode", Kind = PluginEntityKind.Toggle },
                new() { Code = SystemBlinder, Name = "Blinder", Kind = PluginEntityKind.Toggle },
                new() { Code = SystemStrobe, Name = "Strobe", Kind = PluginEntityKind.Toggle }
            };

            // Music shows are not filtered for a blank code, unlike the kinds below; each one is
            // also seeded so GetState has an Off or On value for it.
            foreach (var show in await StorageManager.ListMusicShows())
            {
                SeedMusicShowState(show.Code);
                entities.Add(new PluginEntity
                {
                    Code = "musicshow." + show.Code,
                    Name = string.IsNullOrWhiteSpace(show.Name) ? show.Code : show.Name,
                    Kind = PluginEntityKind.Toggle,
                });
            }

            // Ambient presets become "ambient.<code>" toggles and all others "preset.<code>"
            // toggles, so one preset list feeds two namespaces with different Execute handlers.
            foreach (var preset in await StorageManager.ListPresets(true))
            {
                if (string.IsNullOrWhiteSpace(preset.Code))
                    continue;

                var name = string.IsNullOrWhiteSpace(preset.Name) ? preset.Code : preset.Name;
                if (preset.IsAmbient)
                {
                    entities.Add(new PluginEntity { Code = "ambient." + preset.Code, Name = name, Kind = PluginEntityKind.Toggle });
                }
                else
                {
                    // Every enabled non-ambient preset is toggleable as a temp preset; its state follows
                    // FixtureManager.GetActiveTempPresetCodes.
                    entities.Add(new PluginEntity { Code = "preset." + preset.Code, Name = name, Kind = PluginEntityKind.Toggle });
                }
            }

            // Cues, sounds and timelines are Activation entities; ExecuteScene accepts only
            // OneShot for them and no state is ever pushed under these prefixes.
            foreach (var cue in await StorageManager.ListCues(true))
            {
                if (string.IsNullOrWhiteSpace(cue.Code))
                    continue;
                entities.Add(new PluginEntity
                {
                    Code = "cue." + cue.Code,
                    Name = string.IsNullOrWhiteSpace(cue.Name) ? cue.Code : cue.Name,
                    Kind = PluginEntityKind.Activation
                });
            }

            foreach (var sound in await StorageManager.ListSounds(true))
            {
                if (string.IsNullOrWhiteSpace(sound.Code))
                    continue;
                entities.Add(new PluginEntity
                {
                    Code = "sound." + sound.Code,
                    Name = string.IsNullOrWhiteSpace(sound.Name) ? sound.Code : sound.Name,
                    Kind = PluginEntityKind.Activation
                });
            }

            foreach (var timeline in await StorageManager.ListTimelines(true))
            {
                if (string.IsNullOrWhiteSpace(timeline.Code))
                    continue;
                entities.Add(new PluginEntity
                {
                    Code = "timeline." + timeline.Code,
                    Name = string.IsNullOrWhiteSpace(timeline.Name) ? timeline.Code : timeline.Name,
                    Kind = PluginEntityKind.Activation
                });
            }

            foreach (var schedule in await StorageManager.ListSchedules())
            {
                if (string.IsNullOrWhiteSpace(schedule.Code))
                    continue;
                entities.Add(new PluginEntity
                {
                    Code = "schedule." + schedule.Code,
                    Name = string.IsNullOrWhiteSpace(schedule.Name) ? schedule.Code : schedule.Name,
                    Kind = PluginEntityKind.Toggle
                });
            }

            foreach (var zone in await StorageManager.ListZones())
            {
                if (string.IsNullOrWhiteSpace(zone.Code))
                    continue;
                entities.Add(new PluginEntity
                {
                    Code = "zone." + zone.Code,
                    Name = string.IsNullOrWhiteSpace(zone.Name) ? zone.Code : zone.Name,
                    Kind = PluginEntityKind.Level
                });
            }

            // Fixtures need Enabled as well as a code, whereas cues, sounds, timelines, schedules
            // and zones are filtered here only on a blank code.
            foreach (var fixtureInstance in await StorageManager.ListFixtureInstances())
            {
                if (!fixtureInstance.Enabled || string.IsNullOrWhiteSpace(fixtureInstance.Code))
                    continue;
                entities.Add(new PluginEntity
                {
                    Code = "fixture." + fixtureInstance.Code,
                    Name = string.IsNullOrWhiteSpace(fixtureInstance.Name) ? fixtureInstance.Code : fixtureInstance.Name,
                    Kind = PluginEntityKind.Level
                });
            }

            // Control values: one entity per enabled value, kind mapped from the configured shape
            // (level / toggle / selector / counter). Selector choices and counter range/step ride on the entity so a
            // plugin discovers the full surface from this single response.
            foreach (var control in await StorageManager.ListControlValues())
            {
                if (!control.Enabled || string.IsNullOrWhiteSpace(control.Code))
                    continue;

                PluginEntityKind kind;
                IReadOnlyList<string> choices = Array.Empty<string>();
                double? min = null, max = null, step = null;
                // The continue in the default arm applies to the foreach, so a control value of an
                // unrecognised kind is left out of the catalog entirely.
                switch (control.Kind)
                {
                    case ControlValueKinds.Level:    kind = PluginEntityKind.Level;    break;
                    case ControlValueKinds.Toggle:   kind = PluginEntityKind.Toggle;   break;
                    case ControlValueKinds.Selector:
                        kind = PluginEntityKind.Choice;
                        // Only the choice names are exposed; SetChoice later sends a name back,
                        // and ControlValueManager resolves it.
                        choices = control.Choices.Select(x => x.Name).ToList();
                        break;
                    case ControlValueKinds.Counter:
                        kind = PluginEntityKind.Number;
                        // Min and max are ordered whatever way they are configured. For example
                        // CounterMin 10, CounterMax 0 and CounterStep -2 give Min 0, Max 10 and
                        // Step 2.
                        min = Math.Min(control.CounterMin, control.CounterMax);
                        max = Math.Max(control.CounterMin, control.CounterMax);
                        // A zero step becomes 1 and a negative step its absolute value, so the
                        // published step is always positive.
                        step = control.CounterStep != 0 ? Math.Abs(control.CounterStep) : 1;
                        break;
                    default: continue;
                }

                entities.Add(new PluginEntity
                {
                    Code = "cv." + control.Code,
                    Name = string.IsNullOrWhiteSpace(control.Name) ? control.Code : control.Name,
                    Kind = kind,
                    Choices = choices,
                    Min = min,
                    Max = max,
                    Step = step
                });
            }

            // Output events are exposed as entities: every enabled output event, plus the
            // DMX-channel-id-to-code and digital-port-to-code maps used to emit their state.
            var digitalCodesByPort = new Dictionary<(int unit, int port), List<string>>();
            // Fresh dictionaries are built during the loop and handed to the seed methods
            // afterwards, so the stored maps are replaced only once the whole output-event list
            // has been read.
            var dmxChannelCodesById = new Dictionary<int, string>();
            foreach (var outputEvent in await StorageManager.ListOutputEvents())
            {
                if (!outputEvent.Enabled || string.IsNullOrWhiteSpace(outputEvent.Code))
                    continue;

                entities.Add(new PluginEntity
                {
                    Code = "output." + outputEvent.Code,
                    Name = string.IsNullOrWhiteSpace(outputEvent.Name) ? outputEvent.Code : outputEvent.Name,
                    Kind = outputEvent.HasLevel ? PluginEntityKind.Toggle : PluginEntityKind.Action
                });

                if (outputEvent.Type == OutputEventTypes.DMXOutput)
                {
                    // DMX output events are keyed by their own OutputEventId, matching the id
                    // ExtConnManager reports in DmxChannelOutputChanged.
                    dmxChannelCodesById[outputEvent.OutputEventId] = outputEvent.Code;
                }
                if (outputEvent.Type == OutputEventTypes.DigitalOutput)
                {
                    // For example SatelliteUnitApiId null and UniverseId 3 give the key (0, 3),
                    // the same key OnDigitalOutputChanged builds from a change on unit 0, port 3.
                    var portKey = (outputEvent.SatelliteUnitApiId ?? 0, outputEvent.UniverseId);
                    if (!digitalCodesByPort.TryGetValue(portKey, out var codes))
                        digitalCodesByPort[portKey] = codes = new List<string>();
                    codes.Add(outputEvent.Code);
                }
            }

            // Store the port/channel maps and seed the current state of each output entity.
            SeedDigitalOutputStates(digitalCodesByPort);
            // Seeding runs after the catalog list is complete; each seed pushes only states that
            // differ from the cached ones, so calling GetCatalog repeatedly does not re-emit
            // unchanged outputs.
            SeedDmxChannelStates(dmxChannelCodesById);

            return entities;
        }

        // Stores the DMX-channel-id -> code map and seeds lastStates per DMXOutput event so channel changes can
        // emit transition-only output.<code> state.
        private void SeedDmxChannelStates(Dictionary<int, string> dmxChannelCodesById)
        {
            // The map is stored before seeding so channel changes arriving during the loop already
            // resolve to codes.
            this.dmxChannelCodesById = dmxChannelCodesById;
            foreach (var (outputEventId, code) in dmxChannelCodesById)
            {
                // The lock covers only the cache read; PushState takes the lock itself. A push
                // happens when no state is cached or the cached IsOn differs from the current
                // level.
                bool on = ExtConnManager.GetDmxChannelLevel(outputEventId);
                string entityCode = "output." + code;
                bool cachedMatches;
                lock (stateLock)
                    cachedMatches = lastStates.TryGetValue(entityCode, out var cached)
                        && cached.IsOn == on;
                if (cachedMatches)
                    continue;

                PushState(new PluginEntityState { Code = entityCode, IsOn = on });
            }
        }

        // Transition-only emission for DMXOutput entities, same shape as OnDigitalOutputChanged. Wired to
        // ExtConnManager.DmxChannelOutputChanged by EnsureStarted.
        private void OnDmxChannelChanged(int outputEventId, bool on)
        {
            // The map is filled only by GetCatalog, so until the catalog has been read once, and
            // for any channel not belonging to an enabled DMX output event, changes are dropped
            // here.
            if (!dmxChannelCodesById.TryGetValue(outputEventId, out var code))
                return;

            // No comparison with the cached value: every reported change is pushed, and
            // PushState's coalescing limits how often handlers see it.
            PushState(new PluginEntityState { Code = "output." + code, IsOn = on });
        }

        // Stores the (unit, port) -> code map and seeds lastStates per digital-output event so port changes can
        // emit transition-only output.<code> state.
        private void SeedDigitalOutputStates(Dictionary<(int unit, int port), List<string>> digitalCodesByPort)
        {
            // Replaces the port map first so OnDigitalOutputChanged uses the new codes while
            // seeding is still running.
            digitalOutputCodesByPort = digitalCodesByPort;
            foreach (var (portKey, codes) in digitalCodesByPort)
            {
                // The level is read once per port and applied to every code sharing that port. The
                // arguments go in (port, unit) order, matching ExecuteOutputEvent.
                bool on = ExtConnManager.GetDigitalOutputLevel(portKey.port, portKey.unit);
                foreach (var code in codes)
                {
                    bool cachedMatches;
                    lock (stateLock)
                        cachedMatches = lastStates.TryGetValue("output." + code, out var cached)
                            && cached.IsOn == on;
                    if (cachedMatches)
                        continue;

                    PushState(new PluginEntityState { Code = "output." + code, IsOn = on });
                }
            }
        }

        // Digital output change entry point (ExtConnManager.DigitalOutputChanged). Looks up the matching codes
        // by (unit, port) and emits their state.
        private void OnDigitalOutputChanged(int unit, int port, bool on)
        {
            // Changes on a port with no enabled digital output event, or before GetCatalog has
            // run, are dropped.
            if (!digitalOutputCodesByPort.TryGetValue((unit, port), out var codes))
                return;

            // Every event bound to the port gets the same On/Off state.
            foreach (var code in codes)
                PushState(new PluginEntityState { Code = "output." + code, IsOn = on });
        }

        /// <summary>
        /// Returns the cached state object, or null for a code never pushed. Cue, sound and
        /// timeline entities never receive state, so they always return null here. The lookup
        /// ignores case.
        /// </summary>
        public PluginEntityState GetState(string entityCode)
        {
            EnsureStarted();

            lock (stateLock)
                return lastStates.TryGetValue(entityCode, out var state) ? state : null;
        }

        public async Task Execute(string entityCode, PluginEntityCommand command, EntityPlaybackOptions playback = null)
        {
            // EnsureStarted runs before the argument checks, so even a rejected call starts the
            // manager.
            EnsureStarted();

            ArgumentException.ThrowIfNullOrWhiteSpace(entityCode);
            ArgumentNullException.ThrowIfNull(command);
            // Callers speak the SDK's words, where activate fires once and turnOn switches on;
            // below these are OneShot and Activate.
            command = command.Type switch
            {
                PluginEntityCommandType.Activate => command with { Type = PluginEntityCommandType.OneShot },
                PluginEntityCommandType.TurnOn => command with { Type = PluginEntityCommandType.Activate },
                _ => command
            };

            // Requires a non-empty namespace and a non-empty code: "zone" (no dot), ".hall" and
            // "zone." are all ignored with a warning.
            var separator = entityCode.IndexOf('.');
            if (separator <= 0 || separator == entityCode.Length - 1)
            {
                log.LogWarning("Entity command for malformed code {EntityCode} ignored", entityCode);
                return;
            }

            // Only the first dot splits, so "cv.room.a" gives namespace "cv" and code "room.a".
            // The namespace is lowercased; the code keeps its case except for "system", whose
            // handler matches lowercase literals, so "System.MasterDimmer" reaches the
            // "masterdimmer" case.
            var ns = entityCode.Substring(0, separator).ToLowerInvariant();
            var code = entityCode.Substring(separator + 1);
                            switch (ns)
                {
                    case "preset":
                        await ExecutePreset(entityCode, command, code);
                        break;
                    case "cue":
                        await ExecuteScene(entityCode, command, TriggerActionTypes.Cue, code, playback);
                        break;
                    case "sound":
                        await ExecuteScene(entityCode, command, TriggerActionTypes.Sound, code, playback);
                        break;
                    case "timeline":
                        await ExecuteScene(entityCode, command, TriggerActionTypes.Timeline, code, playback);
                        break;
                    case "ambient":
                        await ExecuteAmbient(entityCode, command, code);
                        break;
                    case "schedule":
                        await ExecuteSchedule(entityCode, command, code);
                        break;
                    case "cv":
                        await ExecuteControlValue(entityCode, command, code);
                        break;
                    case "output":
                        await ExecuteOutputEvent(entityCode, command, code);
                        break;
                    case "zone":
                        ExecuteZone(entityCode, command, code);
                        break;
                    case "fixture":
                        ExecuteFixture(entityCode, command, code);
                        break;
                    case "system":
                        await ExecuteSystem(entityCode, command, code.ToLowerInvariant());
                        break;
                    case "musicshow":
                        await ExecuteMusicShow(entityCode, command, code);
                        break;
                    default:
                        log.LogWarning("Entity command for unknown namespace {EntityCode} ignored", entityCode);
                        break;
                }
        }

        private async Task ExecutePreset(string entityCode, PluginEntityCommand command, string code)
        {
            // Activity is read from the same active temp-preset list that DiffTempPresetStates
            // uses. For example a Toggle while the preset is active resolves to false and stops
            // it.
            bool isActive = FixtureManager.GetActiveTempPresetCodes().Contains(code, StringComparer.OrdinalIgnoreCase);
            bool? wantOn = command.Type switch
            {
                PluginEntityCommandType.Activate => true,
                PluginEntityCommandType.Clear => false,
                PluginEntityCommandType.Toggle => !isActive,
                PluginEntityCommandType.OneShot => true,
                _ => null
            };

            if (wantOn == null)
            {
                LogCommandMismatch(entityCode, command);
                return;
            }
            // Already in the requested state: nothing is sent, so an Activate on a running preset
            // does not restart it.
            if (wantOn.Value == isActive)
                return;

            if (wantOn.Value)
            {
                await StorageManager.ProcessTriggerAction(new TriggerActionBase
                {
                    Type = TriggerActionTypes.Preset,
                    PlayCode = code
                }, "INTEGRATION");
            }
            else
            {
                // Turning off bypasses the trigger-action path and stops the preset directly with
                // the configured default fade.
                FixtureManager.StopPreset(code, Milliseconds.FromMS(StorageManager.DefaultFadeDurationMS));
            }
        }

        private async Task ExecuteAmbient(string entityCode, PluginEntityCommand command, string code)
        {
            // Same resolution as ExecutePreset, against the active ambient list instead of the
            // temp-preset list.
            bool isActive = FixtureManager.GetActiveAmbientPresetCodes().Contains(code, StringComparer.OrdinalIgnoreCase);
            bool? wantOn = command.Type switch
            {
                PluginEntityCommandType.Activate => true,
                PluginEntityCommandType.Clear => false,
                PluginEntityCommandType.Toggle => !isActive,
                PluginEntityCommandType.OneShot => true,
                _ => null
            };

            if (wantOn == null)
            {
                LogCommandMismatch(entityCode, command);
                return;
            }
            if (wantOn.Value == isActive)
                return;

            if (wantOn.Value)
            {
                await StorageManager.ProcessTriggerAction(new TriggerActionBase
                {
                    Type = TriggerActionTypes.AmbientPreset,
                    PlayCode = code
                }, "INTEGRATION");
            }
            else
            {
                // The presetCode argument restricts the clear to this ambient preset, unlike
                // system.clearambient, which passes no code.
                FixtureManager.ClearAmbientState(
                    duration: Milliseconds.FromMS(StorageManager.DefaultFadeDurationMS),
                    presetCode: code);
            }
        }

        // "fixture.<Code>" is a level entity over that fixture's intensity modifier. The
        // intensity is written through UpdateFixtureControl.
        private void ExecuteFixture(string entityCode, PluginEntityCommand command, string code)
        {
            // Only SetLevel with a level value applies; every other command, including toggles, is
            // logged as a mismatch.
            if (command.Type != PluginEntityCommandType.SetLevel || command.Level == null)
            {
                LogCommandMismatch(entityCode, command);
                return;
            }

            var fixtureInstance = StorageManager.GetFixtureInstanceFromCode(code);
            if (fixtureInstance == null)
            {
                log.LogWarning("Entity command for unknown fixture {EntityCode} ignored", entityCode);
                return;
            }

            // Without current control data there is no modifier to build on, so the command is
            // dropped rather than writing a fresh one.
            var currentData = FixtureManager.GetFixtureControlData(fixtureInstance.FixtureInstanceId);
            if (currentData == null)
            {
                log.LogWarning("Entity command for fixture {EntityCode} has no control data; ignored", entityCode);
                return;
            }

            // The new modifier is built from the current one with only Intensity replaced. Levels
            // are clamped, so 1.4 becomes 1.0 and -0.2 becomes 0.0. The resulting state flows out
            // through DiffFixtureIntensities.
            var modifier = new FixtureModifier(currentData.Modifier)
            {
                Intensity = Math.Clamp(command.Level.Value, 0.0, 1.0)
            };
            StorageManager.UpdateFixtureControl(fixtureInstance.FixtureInstanceId, modifier, nameof(EntityCatalogManager), false);
        }

        // Fires a cue, sound or timeline (OneShot only), with loop and fades taken from the playback options or
        // the configured defaults.
        private async Task ExecuteScene(
            string entityCode, PluginEntityCommand command, TriggerActionTypes actionType, string code, EntityPlaybackOptions playback)
        {
            // Cue actions take the cue defaults and every other type takes the sound defaults;
            // these are read before the command check and are not used for timelines.
            var defaultLoop = actionType == TriggerActionTypes.Cue
                ? StorageManager.DefaultCueLoop
                : StorageManager.DefaultSoundLoop;
            var defaultFadeIn = actionType == TriggerActionTypes.Cue
                ? StorageManager.DefaultCueFadeInDurationMS
                : StorageManager.DefaultSoundFadeInDurationMS;
            var defaultFadeOut = actionType == TriggerActionTypes.Cue
                ? StorageManager.DefaultCueFadeOutDurationMS
                : StorageManager.DefaultSoundFadeOutDurationMS;

            // Timelines don't use the cue/sound defaults above: loop stays unset and fades default to 0 unless
            // given in the playback options.
            if (command.Type != PluginEntityCommandType.OneShot)
            {
                // Only OneShot fires a scene. An SDK "activate" reaches here as OneShot, whereas
                // Activate (the SDK's turnOn), Clear and Toggle are rejected.
                LogCommandMismatch(entityCode, command);
                return;
            }

            var triggerAction = new TriggerActionBase
            {
                Type = actionType,
                PlayCode = code
            };

            if (actionType == TriggerActionTypes.Cue || actionType == TriggerActionTypes.Sound)
            {
                // A given playback value overrides the default and negatives are floored at 0. For
                // example with no playback and a default loop of 2 the loop is 2; with playback
                // Loop = -1 it is 0.
                triggerAction.Loop = Math.Max(0, playback?.Loop ?? defaultLoop);
                triggerAction.FadeInDurationMS = Math.Max(0, playback?.FadeInMs ?? defaultFadeIn);
                triggerAction.FadeOutDurationMS = Math.Max(0, playback?.FadeOutMs ?? defaultFadeOut);
            }
            else if (actionType == TriggerActionTypes.Timeline)
            {
                // Loop stays null unless given, and a given negative loop is raised to 0.
                triggerAction.Loop = playback?.Loop is { } loop ? Math.Max(0, loop) : (int?)null;
                triggerAction.FadeInDurationMS = Math.Max(0, playback?.FadeInMs ?? 0);
                triggerAction.FadeOutDurationMS = Math.Max(0, playback?.FadeOutMs ?? 0);
            }

            await StorageManager.ProcessTriggerAction(triggerAction, "INTEGRATION");
        }

        // Enables/disables the named schedule and saves it when the state changes.
        private async Task ExecuteSchedule(string entityCode, PluginEntityCommand command, string code)
        {
            // The schedule is loaded before the command is checked, so an unknown code is reported
            // even for an unsupported command.
            var schedule = await StorageManager.GetScheduleByCode(code);
            if (schedule == null)
            {
                log.LogWarning("Entity command for unknown schedule {EntityCode} ignored", entityCode);
                return;
            }

            // OneShot is not accepted here, so an SDK "activate" on a schedule is a mismatch;
            // Activate, Clear and Toggle resolve against the stored Enabled flag.
            var enabled = command.Type switch
            {
                PluginEntityCommandType.Activate => true,
                PluginEntityCommandType.Clear => false,
                PluginEntityCommandType.Toggle => !schedule.Enabled,
                _ => (bool?)null
            };

            if (enabled == null)
            {
                LogCommandMismatch(entityCode, command);
                return;
            }
            // Unchanged schedules are not saved. This method pushes no state itself;
            // "schedule.<code>" state is only emitted by DiffOperationStatus.
            if (schedule.Enabled == enabled.Value)
                return;

            schedule.Enabled = enabled.Value;
            await StorageManager.SaveSchedule(schedule);
        }

        // Drives a global control value: "SetLevel" writes a level's 0..1, "Activate" / "Clear"
        // turn a toggle on / off, "Toggle" flips it, "SetChoice" selects a selector's option and "SetNumber" sets a
        // counter's value. Any other command is logged as a mismatch.
        private async Task ExecuteControlValue(string entityCode, PluginEntityCommand command, string code)
        {
            // The when guards send a SetLevel without a level, a SetChoice with a blank choice and
            // a SetNumber that is absent, NaN or infinite to the default arm, logging a mismatch.
            // OneShot is not accepted for control values.
            switch (command.Type)
            {
                case PluginEntityCommandType.SetLevel when command.Level != null:
                    await ControlValueManager.SetLevel(code,
                        Math.Clamp(command.Level.Value, 0.0, 1.0), "INTEGRATION");
                    break;
                case PluginEntityCommandType.Activate:
                    await ControlValueManager.SetOn(code, true, "INTEGRATION");
                    break;
                case PluginEntityCommandType.Clear:
                    await ControlValueManager.SetOn(code, false, "INTEGRATION");
                    break;
                case PluginEntityCommandType.Toggle:
                    await ControlValueManager.Toggle(code, "INTEGRATION");
                    break;
                case PluginEntityCommandType.SetChoice when !string.IsNullOrWhiteSpace(command.Choice):
                    await ControlValueManager.SetChoice(code, command.Choice, "INTEGRATION");
                    break;
                case PluginEntityCommandType.SetNumber when command.Number is double d && double.IsFinite(d):
                    // Clamp to the int range before the cast, since Number is a double on the wire.
                    await ControlValueManager.SetNumber(code, (int)Math.Round(Math.Clamp(d, int.MinValue, int.MaxValue)), "INTEGRATION");
                    break;
                default:
                    LogCommandMismatch(entityCode, command);
                    break;
            }
        }

        // Sets one zone's dimmer. The new level flows out through the server-state diff.
        private void ExecuteZone(string entityCode, PluginEntityCommand command, string code)
        {
            // Zones accept only SetLevel with a level value.
            if (command.Type != PluginEntityCommandType.SetLevel || command.Level == null)
            {
                LogCommandMismatch(entityCode, command);
                return;
            }

            var zone = StorageManager.GetZoneFromCode(code);
            if (zone == null)
            {
                log.LogWarning("Entity command for unknown zone {EntityCode} ignored", entityCode);
                return;
            }

            // Levels are clamped to 0..1, so 1.2 is written as 1.0.
            StorageManager.SetZoneDimmer(zone.ZoneId, Math.Clamp(command.Level.Value, 0.0, 1.0));
        }

        // Operator-level system switches. Levels and toggles are written to the storage manager /
        // CurrentServerState; Stop and the music-action switches go through ProcessTriggerAction; Clear Ambient
        // clears the ambient state directly. Unknown codes and unsupported commands are logged as mismatches.
        private async Task ExecuteSystem(string entityCode, PluginEntityCommand command, string code)
        {
            // The code is already lowercased by Execute, so these literals match any casing from
            // callers.
            switch (code)
            {
                case "masterdimmer":
                    // Writes the storage property directly; the new value comes back as
                    // system.masterdimmer state when DiffServerState sees it on
                    // CurrentStateChanged.
                    if (command.Type == PluginEntityCommandType.SetLevel && command.Level != null)
                        StorageManager.MasterDimmer = Math.Clamp(command.Level.Value, 0.0, 1.0);
                    else
                        LogCommandMismatch(entityCode, command);
                    break;
                case "volume":
                    if (command.Type == PluginEntityCommandType.SetLevel && command.Level != null)
                        StorageManager.MasterVolume = Math.Clamp(command.Level.Value, 0.0, 1.0);
                    else
                        LogCommandMismatch(entityCode, command);
                    break;
                case "mute":
                {
                    // Mute, output mute and blackout are resolved here against the live
                    // CurrentServerState value and written back onto that same object; Toggle
                    // therefore flips whatever the server currently holds.
                    var current = StorageManager.CurrentServerState;
                    var on = ResolveSwitchTarget(command, current.MasterMute);
                    if (on == null)
                    {
                        LogCommandMismatch(entityCode, command);
                        break;
                    }
                    current.MasterMute = on.Value;
                    break;
                }
                case "outputmute":
                {
                    var current = StorageManager.CurrentServerState;
                    var on = ResolveSwitchTarget(command, current.OutputMute);
                    if (on == null)
                    {
                        LogCommandMismatch(entityCode, command);
                        break;
                    }
                    current.OutputMute = on.Value;
                    break;
                }
                case "stop":
                    // Stop accepts only OneShot, which is what an SDK "activate" becomes after the
                    // remapping in Execute.
                    if (command.Type == PluginEntityCommandType.OneShot)
                        await StorageManager.ProcessTriggerAction(new TriggerActionBase { Type = TriggerActionTypes.StopPlayback }, "INTEGRATION");
                    else
                        LogCommandMismatch(entityCode, command);
                    break;
                case "blackout":
                {
                    var current = StorageManager.CurrentServerState;
                    var on = ResolveSwitchTarget(command, current.Blackout);
                    if (on == null)
                    {
                        LogCommandMismatch(entityCode, command);
                        break;
                    }
                    current.Blackout = on.Value;
                    break;
                }
                case "clearambient":
                    // No presetCode is passed, so every active ambient preset is cleared with the
                    // default fade.
                    if (command.Type == PluginEntityCommandType.OneShot)
                        FixtureManager.ClearAmbientState(
                            duration: Milliseconds.FromMS(StorageManager.DefaultFadeDurationMS));
                    else
                        LogCommandMismatch(entityCode, command);
                    break;
                case "strobe":
                case "musicmode":
                case "blinder":
                {
                    // Unlike mute and blackout, Toggle is not resolved here: it is sent as
                    // ToggleTargetState.Toggle for the trigger action to apply.
                    var target = SwitchTargetState(command);
                    if (target == null)
                    {
                        LogCommandMismatch(entityCode, command);
                        break;
                    }
                    await StorageManager.ProcessTriggerAction(new TriggerActionBase
                    {
                        Type = code switch
                        {
                            "musicmode" => TriggerActionTypes.MusicMode,
                            "blinder" => TriggerActionTypes.Blinder,
                            _ => TriggerActionTypes.Strobe
                        },
                        TargetState = target.Value
                    }, "INTEGRATION");
                    break;
                }
                default:
                    LogCommandMismatch(entityCode, command);
                    break;
            }
        }

        // The Activate/Clear/Toggle vocabulary used by the music-action switches and the
        // music-show entities.
        private static ToggleTargetState? SwitchTargetState(PluginEntityCommand command) => command.Type switch
        {
            PluginEntityCommandType.Activate => ToggleTargetState.On,
            PluginEntityCommandType.Clear => ToggleTargetState.Off,
            PluginEntityCommandType.Toggle => ToggleTargetState.Toggle,
            _ => null
        };

        // Per-show activation. Activate dispatches TargetState=On, Toggle dispatches
        // TargetState=Toggle and Clear dispatches TargetState=Off, but only when the show is currently active.
        private async Task ExecuteMusicShow(string entityCode, PluginEntityCommand command, string code)
        {
            var target = SwitchTargetState(command);
            if (target == null)
            {
                LogCommandMismatch(entityCode, command);
                return;
            }

            // Clear on an idle show would dispatch a known no-op - skip it.
            bool isActive = StorageManager.GetMusicActionState(new TriggerActionBase
            {
                Type = TriggerActionTypes.MusicMode,
                PlayCode = code
            }) ?? false;
            if (target == ToggleTargetState.Off && !isActive)
                return;

            await StorageManager.ProcessTriggerAction(new TriggerActionBase
            {
                Type = TriggerActionTypes.MusicMode,
                PlayCode = code,
                TargetState = target.Value
            }, "INTEGRATION");
        }

        // Seeds the initial state for any newly-enumerated music-show entity. The diff (DiffMusicModeState)
        // handles transitions after this; without a seed, GetState would return null rather than an Off state
        // for a show that's never been toggled this session. Called by GetCatalog on each enumeration.
        private void SeedMusicShowState(string showCode)
        {
            // The cache check and the push are separate steps, so a state already cached, for
            // example by DiffMusicModeState, is never overwritten by the seed.
            var entityCode = "musicshow." + showCode;
            lock (stateLock)
            {
                if (lastStates.ContainsKey(entityCode))
                    return;
            }
            // For example with lastMusicShowCode "club", seeding "Club" yields On and every other
            // show Off.
            bool isActive = string.Equals(showCode, lastMusicShowCode, StringComparison.OrdinalIgnoreCase);
            PushState(new PluginEntityState { Code = entityCode, IsOn = isActive });
        }

        // Diff the per-effect music-action states plus the active per-show code
        // against their last-known values. Subscribed to StorageManager.MusicActionStateChanged.
        private void DiffMusicModeState()
        {
            try
            {
                var modeAction = new TriggerActionBase { Type = TriggerActionTypes.MusicMode };
                // The active show is read only while music mode is on. If IMusicModeManager is not
                // registered, GetService returns null and no show is treated as active.
                bool musicModeOn = StorageManager.GetMusicActionState(modeAction) ?? false;
                var activeShow = musicModeOn
                    ? serviceProvider.GetService<IMusicModeManager>()?.ShowCode
                    : null;
                bool blinderOn = StorageManager.GetMusicActionState(new TriggerActionBase { Type = TriggerActionTypes.Blinder }) ?? false;
                bool strobeOn = StorageManager.GetMusicActionState(new TriggerActionBase { Type = TriggerActionTypes.Strobe }) ?? false;
                // Each flag is compared with its nullable last value, so the first call emits all
                // three and later calls only the ones that changed.
                if (lastMusicModeOn != musicModeOn)
                {
                    lastMusicModeOn = musicModeOn;
                    PushState(new PluginEntityState { Code = SystemMusicMode, IsOn = musicModeOn });
                }
                if (lastBlinderOn != blinderOn)
                {
                    lastBlinderOn = blinderOn;
                    PushState(new PluginEntityState { Code = SystemBlinder, IsOn = blinderOn });
                }
                if (lastStrobeOn != strobeOn)
                {
                    lastStrobeOn = strobeOn;
                    PushState(new PluginEntityState { Code = SystemStrobe, IsOn = strobeOn });
                }
                // Transition-only show state - emit Off for the prior show and On for the new one.
                if (!string.Equals(activeShow, lastMusicShowCode, StringComparison.OrdinalIgnoreCase))
                {
                    if (lastMusicShowCode != null)
                        PushState(new PluginEntityState { Code = "musicshow." + lastMusicShowCode, IsOn = false });
                    if (activeShow != null)
                        PushState(new PluginEntityState { Code = "musicshow." + activeShow, IsOn = true });
                    lastMusicShowCode = activeShow;
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to process Music Mode state for the entity catalog: {Message}", ex.Message);
            }
        }

        // Output-event activation: OneShot fires the event; Activate / Clear / Toggle switch a digital or DMX
        // output against its current level. Other event kinds reject the switch commands.
        private async Task ExecuteOutputEvent(string entityCode, PluginEntityCommand command, string code)
        {
            // Reads the whole output-event list and matches the first enabled event by code,
            // ignoring case; disabled events are treated as unknown.
            var outputEventData = (await StorageManager.ListOutputEvents())
                .FirstOrDefault(x => x.Enabled && string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));
            if (outputEventData == null)
            {
                log.LogWarning("Entity command for unknown output event {EntityCode} ignored", entityCode);
                return;
            }

            OutputEventOperation operation;
            // OneShot fires the event whatever its type, including events that have no level.
            if (command.Type == PluginEntityCommandType.OneShot)
            {
                operation = OutputEventOperation.Fire;
            }
            else
            {
                // Activate / Clear / Toggle resolved against the entity's current state: a digital output reads
                // the port level, a DMX channel its channel level; event kinds without a level reject the switch.
                bool? on = outputEventData.Type switch
                {
                    OutputEventTypes.DigitalOutput => ResolveSwitchTarget(command, ExtConnManager.GetDigitalOutputLevel(outputEventData.UniverseId, outputEventData.SatelliteUnitApiId ?? 0)),
                    OutputEventTypes.DMXOutput => ResolveSwitchTarget(command, ExtConnManager.GetDmxChannelLevel(outputEventData.OutputEventId)),
                    _ => null
                };
                if (on == null)
                {
                    LogCommandMismatch(entityCode, command);
                    return;
                }
                // For example a Toggle on a DMX channel currently on resolves to false and sends
                // the Clear operation.
                operation = on.Value ? OutputEventOperation.Activate : OutputEventOperation.Clear;
            }

            await StorageManager.ProcessTriggerAction(new TriggerActionBase
            {
                Type = TriggerActionTypes.OutputEvent,
                PlayCode = outputEventData.Code,
                OutputEventOperation = operation
            }, "INTEGRATION");
        }

        /// <summary>
        /// Returns the concrete target for a two-state value: Activate gives true, Clear false,
        /// Toggle the inverse of current, and anything else null, which callers log as a mismatch.
        /// </summary>
        private static bool? ResolveSwitchTarget(PluginEntityCommand command, bool current) =>
            command.Type switch
            {
                PluginEntityCommandType.Activate => true,
                PluginEntityCommandType.Clear => false,
                PluginEntityCommandType.Toggle => !current,
                _ => null
            };

        private void LogCommandMismatch(string entityCode, PluginEntityCommand command)
        {
            log.LogWarning("Entity command {CommandType} does not apply to {EntityCode}; ignored", command.Type, entityCode);
        }

        /// <summary>
        /// Handlers receive only states pushed after they are added. The first subscriber's
        /// EnsureStarted call dispatches the initial states before the handler is in the list, so
        /// current values must be read through GetState.
        /// </summary>
        public IDisposable SubscribeStateChanged(Action<PluginEntityState> handler)
        {
            ArgumentNullException.ThrowIfNull(handler);
            EnsureStarted();

            lock (stateLock)
                stateHandlers.Add(handler);

            // Removal takes out the first matching entry, so a handler subscribed twice needs both
            // tokens disposed. Disposing the same token again does nothing.
            return new ActionDisposable(() =>
            {
                lock (stateLock)
                    stateHandlers.Remove(handler);
            });
        }

        /// <summary>
        /// Catalog handlers take no arguments; they are meant to prompt a fresh GetCatalog call,
        /// and run after the debounce delay on a pool thread.
        /// </summary>
        public IDisposable SubscribeCatalogChanged(Action handler)
        {
            ArgumentNullException.ThrowIfNull(handler);
            EnsureStarted();

            lock (stateLock)
                catalogHandlers.Add(handler);

            return new ActionDisposable(() =>
            {
                lock (stateLock)
                    catalogHandlers.Remove(handler);
            });
        }

        // Diffs the current server state against the last-known values: only values that actually changed
        // produce entity state.
        private void DiffServerState(CurrentServerState state)
        {
            try
            {
                // The nullable fields start null, so the first diff emits all five values; after
                // that comparisons are exact, and any change in a double emits a new level.
                if (lastMasterDimmer != state.MasterDimmer)
                {
                    lastMasterDimmer = state.MasterDimmer;
                    PushState(new PluginEntityState { Code = SystemMasterDimmer, Level = state.MasterDimmer });
                }
                if (lastMasterVolume != state.MasterVolume)
                {
                    lastMasterVolume = state.MasterVolume;
                    PushState(new PluginEntityState { Code = SystemVolume, Level = state.MasterVolume });
                }
                if (lastMasterMute != state.MasterMute)
                {
                    lastMasterMute = state.MasterMute;
                    PushState(new PluginEntityState { Code = SystemMute, IsOn = state.MasterMute });
                }
                if (lastOutputMute != state.OutputMute)
                {
                    lastOutputMute = state.OutputMute;
                    PushState(new PluginEntityState { Code = SystemOutputMute, IsOn = state.OutputMute });
                }
                if (lastBlackout != state.Blackout)
                {
                    lastBlackout = state.Blackout;
                    PushState(new PluginEntityState { Code = SystemBlackout, IsOn = state.Blackout });
                }

                // The first server-state diff emits every mapped zone, even those at the 1.0
                // default; later diffs emit only changed zones.
                bool firstDiff = !zonesSeeded;
                zonesSeeded = true;

                var currentZoneDimmers = state.GetZoneDimmers();
                foreach (var (zoneId, code) in zoneIdToCode)
                {
                    // A zone absent from the dimmer dictionary counts as 1.0 on both sides. For
                    // example a zone missing before and now at 0.5 emits 0.5, and one missing from
                    // both emits nothing after the first pass.
                    double current = currentZoneDimmers.TryGetValue(zoneId, out var v) ? v : 1.0;
                    double last = lastZoneDimmers.TryGetValue(zoneId, out var l) ? l : 1.0;
                    if (firstDiff || current != last)
                        PushState(new PluginEntityState { Code = "zone." + code, Level = current });
                }
                // The current dictionary becomes the comparison base for the next call; zones
                // added to zoneIdToCode later are compared against 1.0 until they appear in it.
                lastZoneDimmers = currentZoneDimmers;
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to process server state for the entity catalog: {Message}", ex.Message);
            }
        }

        // Diffs the active-ambient-code set against the last-known one so each ambient emits On when it becomes
        // active and Off when it stops, once per transition.
        private void DiffAmbientStates()
        {
            try
            {
                // Blank codes are dropped and the set ignores case, so "Warm" and "warm" count as
                // one active ambient.
                var current = new HashSet<string>(
                    FixtureManager.GetActiveAmbientPresetCodes().Where(c => !string.IsNullOrEmpty(c)),
                    StringComparer.OrdinalIgnoreCase);

                bool firstDiff = !ambientSeeded;
                ambientSeeded = true;

                // For example last {a, b} and current {b, c}: ambient.c is pushed On, ambient.a
                // Off, and b nothing, after which the last set becomes {b, c}.
                foreach (var code in current)
                {
                    if (firstDiff || !lastActiveAmbientCodes.Contains(code))
                        PushState(new PluginEntityState { Code = "ambient." + code, IsOn = true });
                }

                foreach (var code in lastActiveAmbientCodes)
                {
                    if (!current.Contains(code))
                        PushState(new PluginEntityState { Code = "ambient." + code, IsOn = false });
                }

                // The stored set is refilled in place because it is a readonly field.
                lastActiveAmbientCodes.Clear();
                foreach (var code in current)
                    lastActiveAmbientCodes.Add(code);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to process ambient state for the entity catalog: {Message}", ex.Message);
            }
        }

        // Diffs the active-temp-preset-code set against the last-known one so each temp preset emits On when it
        // becomes active and Off when it stops, once per transition. Mirrors DiffAmbientStates above for the
        // "preset.<code>" entities.
        private void DiffTempPresetStates()
        {
            try
            {
                var current = new HashSet<string>(
                    FixtureManager.GetActiveTempPresetCodes().Where(c => !string.IsNullOrEmpty(c)),
                    StringComparer.OrdinalIgnoreCase);

                bool firstDiff = !tempPresetSeeded;
                tempPresetSeeded = true;

                foreach (var code in current)
                {
                    if (firstDiff || !lastActiveTempPresetCodes.Contains(code))
                        PushState(new PluginEntityState { Code = "preset." + code, IsOn = true });
                }

                foreach (var code in lastActiveTempPresetCodes)
                {
                    if (!current.Contains(code))
                        PushState(new PluginEntityState { Code = "preset." + code, IsOn = false });
                }

                lastActiveTempPresetCodes.Clear();
                foreach (var code in current)
                    lastActiveTempPresetCodes.Add(code);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to process temp preset state for the entity catalog: {Message}", ex.Message);
            }
        }

        // Diffs each fixture's Modifier.Intensity against the last published value and emits Level state on
        // "fixture.<Code>" for changed entries, reading FixtureControlData through FixtureManager.
        private void DiffFixtureIntensities()
        {
            try
            {
                // The map reference is taken once so a concurrent refresh does not change the set
                // being iterated.
                var map = fixtureIdToCode;
                bool firstDiff = !fixturesSeeded;
                fixturesSeeded = true;

                var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (var (fixtureId, code) in map)
                {
                    var data = FixtureManager.GetFixtureControlData(fixtureId);
                    // Fixtures without control data or a modifier are not added to seen, so they
                    // are pruned below and re-emitted when their data returns.
                    if (data?.Modifier is null) continue;
                    if (string.IsNullOrWhiteSpace(code)) continue;

                    var entityCode = "fixture." + code;
                    seen.Add(entityCode);

                    var current = data.Modifier.Intensity;
                    // Exact comparison: any change in intensity, however small, emits a new level.
                    if (firstDiff || !lastFixtureIntensities.TryGetValue(entityCode, out var last) || last != current)
                    {
                        lastFixtureIntensities[entityCode] = current;
                        PushState(new PluginEntityState { Code = entityCode, Level = current });
                    }
                }

                // Prune fixtures that disappeared so a future re-add with the same code emits a fresh Level state.
                foreach (var key in lastFixtureIntensities.Keys.Where(k => !seen.Contains(k)).ToList())
                    lastFixtureIntensities.Remove(key);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to process fixture intensity for the entity catalog: {Message}", ex.Message);
            }
        }

        private void DiffOperationStatus(OperationStatus status)
        {
            try
            {
                // The host setting chooses between display names and codes in the text; a null
                // result becomes an empty string, so "nothing playing" is published as "" and not
                // as null.
                var nowPlaying = status.GetOutputDetails(ConfigManager.CurrentHostConfig.DisplayNameInsteadOfCode, out _) ?? string.Empty;
                if (lastNowPlaying != nowPlaying)
                {
                    lastNowPlaying = nowPlaying;
                    PushState(new PluginEntityState { Code = SystemNowPlaying, Text = nowPlaying });
                }

                foreach (var schedule in status.Schedules.Values)
                {
                    if (string.IsNullOrEmpty(schedule.Code))
                        continue;

                    // Any schedule state other than Disabled counts as enabled. Schedules that
                    // drop out of the status keep their last cached value and emit nothing.
                    bool enabled = schedule.State != ScheduleStates.Disabled;
                    var entityCode = "schedule." + schedule.Code;
                    if (!scheduleEnabledCache.TryGetValue(entityCode, out var cached) || cached != enabled)
                    {
                        scheduleEnabledCache[entityCode] = enabled;
                        PushState(new PluginEntityState { Code = entityCode, IsOn = enabled });
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to process operation status for the entity catalog: {Message}", ex.Message);
            }
        }

        // Converts a control value status update into the entity's typed shape: Level for level values, IsOn for
        // toggles, Choice for selectors and Number for counters. Unknown kinds and counters without a number emit
        // nothing.
        private void OnControlValueStatus(ControlValueStatus status)
        {
            // Statuses without a value emit nothing, so the entity keeps its previous state.
            if (!status.HasValue)
                return;

            var entityCode = "cv." + status.Code;
            // A null Kind falls to the discard arm. A counter without a number fails its when
            // guard and also ends up null; a toggle is on for any non-zero value, and levels are
            // clamped to 0..1.
            PluginEntityState state = status.Kind?.ToUpperInvariant() switch
            {
                "TOGGLE" => new PluginEntityState { Code = entityCode, IsOn = status.Value != 0d },
                "SELECTOR" => new PluginEntityState { Code = entityCode, Choice = status.ChoiceName },
                "COUNTER" when status.Number is { } n => new PluginEntityState { Code = entityCode, Number = n },
                "LEVEL" => new PluginEntityState { Code = entityCode, Level = Math.Clamp(status.Value, 0.0, 1.0) },
                _ => null
            };

            if (state != null)
                PushState(state);
        }

        // Caches the state as the latest value and dispatches it at once. Further states for the same code within
        // the coalesce interval are held, and only the latest of them is dispatched when the interval ends.
        private void PushState(PluginEntityState state)
        {
            // For example state A at 0 ms is dispatched at once; B at 50 ms and C at 100 ms are
            // held, C replacing B; at 150 ms C is dispatched and the window restarts; at 300 ms
            // nothing is pending and the timer stops, so B is never dispatched but lastStates held
            // it briefly.
            CoalesceEntry entry;
            lock (stateLock)
            {
                // The cache is updated even when dispatch is deferred, so GetState always returns
                // the newest value.
                lastStates[state.Code] = state;
                if (!coalesceEntries.TryGetValue(state.Code, out entry))
                    coalesceEntries[state.Code] = entry = new CoalesceEntry();

                if (entry.TimerRunning)
                {
                    entry.Pending = state;
                    return;
                }

                entry.TimerRunning = true;
            }

            Dispatch(state);

            // One background loop per code runs while states keep arriving within each interval;
            // it captures this code's entry and ends when a whole interval passes with nothing
            // pending.
            _ = Task.Run(async () =>
            {
                while (true)
                {
                    await Task.Delay(CoalesceInterval);

                    PluginEntityState next;
                    lock (stateLock)
                    {
                        // Pending is taken and cleared under the lock, so a state pushed after
                        // this point starts a new hold for the next interval rather than being
                        // lost.
                        next = entry.Pending;
                        entry.Pending = null;
                        if (next == null)
                        {
                            entry.TimerRunning = false;
                            break;
                        }
                    }

                    Dispatch(next);
                }
            });
        }

        /// <summary>
        /// Runs on whichever thread pushed the state or on the coalescing task. The handler list is
        /// copied under the lock and called outside it, so handlers may subscribe or unsubscribe
        /// without changing the list being iterated.
        /// </summary>
        private void Dispatch(PluginEntityState state)
        {
            List<Action<PluginEntityState>> snapshot;
            lock (stateLock)
            {
                if (stateHandlers.Count == 0)
                    return;
                snapshot = stateHandlers.ToList();
            }

            foreach (var handler in snapshot)
            {
                try
                {
                    handler(state);
                }
                catch (Exception ex)
                {
                    // One failing handler is logged and the remaining handlers still receive the
                    // state.
                    log.LogWarning(ex, "Entity state handler failed: {Message}", ex.Message);
                }
            }
        }

        private void NotifyCatalogChanged()
        {
            // Refresh the zone/fixture maps whenever the catalog changes so the next state diff sees the new set.
            try
            {
                // The maps are refreshed on every call, including calls that are absorbed by the
                // debounce below.
                zoneIdToCode = new Dictionary<int, string>(StorageManager.GetZoneIdToCode());
                RefreshFixtureIdMap();
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to refresh zone/fixture map: {Message}", ex.Message);
            }

            // Debounce the catalog-change fan-out - catalog edits commonly arrive in bursts.
            lock (stateLock)
            {
                if (catalogNotifyPending)
                    return;
                // Only the first change in a window schedules a fan-out; later ones return here.
                catalogNotifyPending = true;
            }

            _ = Task.Run(async () =>
            {
                await Task.Delay(CatalogDebounceInterval);

                List<Action> snapshot;
                lock (stateLock)
                {
                    // The flag is cleared before the handlers run, so a change that arrives during
                    // the fan-out schedules another round 500 ms later.
                    catalogNotifyPending = false;
                    snapshot = catalogHandlers.ToList();
                }

                foreach (var handler in snapshot)
                {
                    try
                    {
                        handler();
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Entity catalog handler failed: {Message}", ex.Message);
                    }
                }
            });
        }

        /// <summary>
        /// Both fields are read and written only under stateLock: TimerRunning marks an active
        /// coalescing loop, and Pending holds the newest state waiting for it.
        /// </summary>
        private sealed class CoalesceEntry
        {
            public PluginEntityState Pending;
            public bool TimerRunning;
        }

        private sealed class ActionDisposable : IDisposable
        {
            private Action action;
            private bool disposed;

            public ActionDisposable(Action action)
            {
                this.action = action;
            }

            /// <summary>
            /// The flag makes a second Dispose a no-op, so the unsubscribe action runs at most once
            /// per token.
            /// </summary>
            public void Dispose()
            {
                if (disposed) return;
                disposed = true;
                action();
            }
        }

        public void Dispose()
        {
            try
            {
                // Cancelling signals the token's wait handle, which wakes the watcher's WaitAny so
                // its loop sees the cancellation and exits.
                disposeCts.Cancel();
            }
            catch { }

            // Each subscription is disposed separately with errors swallowed, so one failing
            // disposal does not keep the others alive. Registered state and catalog handlers and
            // any running coalescing loops are left as they are.
            foreach (var subscription in subscriptions)
            {
                try
                {
                    subscription.Dispose();
                }
                catch { }
            }
            subscriptions.Clear();
            disposeCts.Dispose();
        }
    }
}
