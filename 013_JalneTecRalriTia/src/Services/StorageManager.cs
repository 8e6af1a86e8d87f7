/*
 * Keeps the unit's shared server state and pushes it out, passes colour palette storage through to
 * the server operations, and runs background jobs whose status goes to web clients. The
 * constructor stores its collaborators and creates the subjects, caches and wait handles. It then
 * subscribes to state coming from the Main Unit link, from Satellite Units through the message
 * server and from local changes, and starts the sender loops last. Each state source sets the
 * stateChanged event. StateSenderCallback waits on that event, publishes the state, and stops when
 * cts is cancelled. Palette edits refresh the fixture manager's palette list and then rebuild the
 * running effects and preset fades. Background jobs live in a list guarded by lockObject until
 * their final status report removes them.
 */
using JalneTec.RalriTia.Services;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessObject.Storage;
using JalneTec.RalriTia.Models;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Common;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Haukcode.HighResolutionTimer;
using Iot.Device.CpuTemperature;
using Newtonsoft.Json;
using Meadow.Foundation.Graphics;
using Meadow.Foundation.Displays;
using Meadow;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        public const int MaxUniverseCount = 1000;
        private readonly JsonSerializerSettings jsonSettings = Common.JsonSettings.GetDatabaseSerializerSettings();
        /// <summary>
        /// Guards the backgroundJobs list and each job's LastNotify stopwatch, which
        /// ExecuteBackgroundJob and SendBackgroundJobUpdated both touch from different threads.
        /// </summary>
        private readonly object lockObject = new object();
        /// <summary>
        /// Initial and maximum count are both five, so up to five holders can be inside at once.
        /// </summary>
        private readonly Semaphore lockSemaphore = new Semaphore(5, 5);
        private readonly ILogger log;
        private readonly ILoggerFactory loggerFactory;
        private readonly IConfigManager configManager;
        private readonly PortOperationManager portOperationManager;
        private readonly IScheduler scheduler;
        private readonly ISubjectWithValue<string> scheduleInfoSubject;
        private readonly ISubjectWithValue<bool> emptyDatabaseSubject;
        private readonly ISubject<bool> customMenuUpdatedSubject;
        private readonly ISubject<string> contentChangedSubject;
        private bool cacheInitialized = false;
        private readonly ISubject<bool> controlValuesUpdatedSubject = new Subject<bool>();
        private readonly ISubject<bool> fixtureControlStateChangedSubject = new Subject<bool>();
        private readonly ISubject<bool> scriptsUpdatedSubject = new Subject<bool>();
        private readonly ISubject<bool> entityCatalogUpdatedSubject = new Subject<bool>();
        private readonly ISubject<string> installedPluginSettingsUpdatedSubject = new Subject<string>();
        private readonly ScheduleManager scheduleManager;
        private readonly IOutputManager outputManager;
        private readonly IEnumerable<IPeripheralDeviceScanner> peripheralDeviceScanners;
        private readonly IFixtureManager fixtureManager;
        private readonly IAudioManager audioManager;
        /// <summary>
        /// A SemaphoreSlim with count 1 of 1 works as an async mutex, admitting one holder at a
        /// time, and unlike a lock it can be awaited across awaits.
        /// </summary>
        private readonly SemaphoreSlim waveformGenerationLock = new SemaphoreSlim(1, 1);
        private readonly SemaphoreSlim systemStateSaveLock = new SemaphoreSlim(1, 1);
        private readonly IMessageServer messageServer;
        private readonly IExtConnManager extConnManager;
        private readonly IIoManager ioManager;
        private readonly ISubject<FixtureInstance> fixtureInstanceUpdated;
        /// <summary>
        /// Seeded with (Unknown, null, null), so a subscriber to this with-value subject has a
        /// defined value before any trigger is reported.
        /// </summary>
        private readonly ISubjectWithValue<(TriggerTypes type, object data, DateTime? time)> subjectInputTriggerDebugData = new SubjectWithValue<(TriggerTypes type, object data, DateTime? time)>((TriggerTypes.Unknown, null, null));
        private bool schedulesStarted;
        private readonly IDictionary<string, Zone> zoneCache;
        private readonly IDictionary<string, FixtureInstance> fixtureInstanceCache;
        private readonly IServerOperations serverOperations;
        private readonly ILocalOperations localOperations;
        private readonly ILinkedUnitClientTransport connectionTransport;
        private readonly CurrentServerState currentServerState;
        private readonly ISubjectWithValue<CurrentServerState> currentStateChangedSubject;
        /// <summary>
        /// A manual reset event stays signalled until StateSenderCallback resets it. Sets that
        /// arrive while a pass is sending or pausing are therefore kept and start another pass
        /// rather than being lost.
        /// </summary>
        private readonly ManualResetEvent stateChanged;
        // 1 while a change made on this unit itself waits to go up to the Main Unit.
        private int stateChangedHere;
        private readonly ManualResetEvent modifierChanged;
        /// <summary>
        /// An auto reset event releases one waiter and then clears itself, so each forced update
        /// wakes one pass.
        /// </summary>
        private readonly AutoResetEvent playerStatusForcedUpdate;
        private readonly Task stateSender;
        private readonly Task modifierSender;
        private readonly Task playerStatusSender;
        private readonly Task recorderStatusSender;
        private readonly Task fixtureControlStatusSender;
        private readonly int fixtureControlStatusIntervalMs;
        private bool forceWebClientUpdate;
        private long? lastFixtureControlHash;
        private Task externalDisplayUpdater;
        private readonly CancellationTokenSource cts;
        private readonly Dictionary<int, FixtureModifier> modifiedFixtures;
        private readonly IHubContext<ConnectionHub> hubContext;
        private readonly HttpClient httpClient;
        private string generatedVncPassword;
        private readonly WebStatusModel webStatusModel;
        private System.Drawing.Color lastFrontPanelLedColor;
        private readonly List<BackgroundJob> backgroundJobs;
        private readonly IBackupManager backupManager;
        private readonly IRecordManager recordManager;
        private readonly IMetronomeManager metronomeManager;
        private readonly IAudioTriggerManager audioTriggerManager;
        private readonly IMusicSignalManager musicSignalManager;
        private readonly IServiceProvider serviceProvider;
        private WebRecorderInfo webRecorder;
        private int? lastSavedDynamicCueId;
        private WebOutputMonitorInfo webOutputMonitor;
        private ChannelTesterSession channelTester;
        private MicroGraphics externalGraphics;
        private int externalDisplayReportCounter;
        private readonly DatabaseCache databaseCache;
        private readonly ConcurrentDictionary<int, (User User, DateTime CachedAtUtc)> userCache;
        private int mainUnitLinkSeen;
        public const string InputTriggersContentKind = "InputTriggers";
        public const string ControlValuesContentKind = "ControlValues";
        private const int ErrorBackoffMilliseconds = 5000;
        /// <summary>
        /// These are the 64-bit FNV constants. The offset basis is stored as its signed
        /// two's-complement value, because the unsigned value does not fit in a long.
        /// </summary>
        private const long FnvPrime = 1099511628211L;
        private const long FnvOffsetBasis = -3750763034362895579L;
        private readonly Dictionary<int, int> controlSurfaceActiveBanks;
        private readonly object outputMappingRebuildLock;
        private const string BasicUniverseLimitIssueCode = "BASIC_UNIVERSE_LIMIT";
        /// <summary>
        /// 209715200 bytes is 200 MiB, 200 × 1024 × 1024.
        /// </summary>
        private const long MinimumFreeSpaceAfterDecompress = 209715200L;
        private const long MinimumFreeSpaceAfterRemap = 209715200L;
        private const string CueRemapTempExtension = ".remap";
        private readonly ConcurrentDictionary<int, bool> cueRemapsInProgress;
        private readonly Subject<bool> musicShowsUpdatedSubject;
        private MusicModeSavedState savedMusicModeState;
        public const string PanelsContentKindPrefix = "Panels:";
        private readonly Subject<string> panelUpdatedSubject;

        /// <summary>
        /// Hands itself and the music and metronome sources to the fixture manager, sets up the
        /// scheduler and the caches, and starts the loops that push state, modifiers, player,
        /// recorder and fixture control status to the web clients until it is disposed.
        /// </summary>
        public StorageManager(ILoggerFactory loggerFactory, IConfigManager configManager, PortOperationManager portOperationManager,
            IScheduler scheduler, IOutputManager outputManager, IEnumerable<IPeripheralDeviceScanner> peripheralDeviceScanners,
            IFixtureManager fixtureManager, IAudioManager audioManager, IMessageServer messageServer, IExtConnManager extConnManager,
            IIoManager ioManager, IServerOperations serverOperations, ILocalOperations localOperations,
            ILinkedUnitClientTransport connectionTransport, IHubContext<ConnectionHub> hubContext, IBackupManager backupManager,
            IRecordManager recordManager, IMetronomeManager metronomeManager, IAudioTriggerManager audioTriggerManager,
            IMusicSignalManager musicSignalManager, IServiceProvider serviceProvider)
        {
            this.loggerFactory = loggerFactory;
            log = loggerFactory.CreateLogger<StorageManager>();
            this.configManager = configManager;
            this.portOperationManager = portOperationManager;
            this.scheduler = scheduler;
            this.outputManager = outputManager;
            this.peripheralDeviceScanners = peripheralDeviceScanners;
            this.fixtureManager = fixtureManager;
            this.audioManager = audioManager;
            this.messageServer = messageServer;
            this.extConnManager = extConnManager;
            this.ioManager = ioManager;
            this.serverOperations = serverOperations;
            this.localOperations = localOperations;
            this.connectionTransport = connectionTransport;
            this.hubContext = hubContext;
            this.backupManager = backupManager;
            this.recordManager = recordManager;
            this.metronomeManager = metronomeManager;
            this.audioTriggerManager = audioTriggerManager;
            this.musicSignalManager = musicSignalManager;
            this.serviceProvider = serviceProvider;

            // The sun time provider reads the coordinates and time zone through lambdas, so each
            // call sees the current host config rather than the values present at construction.
            scheduleManager = new ScheduleManager(loggerFactory, RunSchedule,
                new CachedSunTimeProvider(() => configManager.CurrentHostConfig.LocationCoordinates, () => configManager.CurrentHostConfig.DisplayTimeZoneInfo));
            // Both with-value subjects start with a value, an empty string and false, so readers
            // get something before the first emission.
            scheduleInfoSubject = new SubjectWithValue<string>(string.Empty);
            emptyDatabaseSubject = new SubjectWithValue<bool>(false);
            customMenuUpdatedSubject = new Subject<bool>();
            contentChangedSubject = new Subject<string>();
            fixtureInstanceUpdated = new Subject<FixtureInstance>();
            musicShowsUpdatedSubject = new Subject<bool>();
            panelUpdatedSubject = new Subject<string>();
            zoneCache = new Dictionary<string, Zone>();
            fixtureInstanceCache = new Dictionary<string, FixtureInstance>();
            modifiedFixtures = new Dictionary<int, FixtureModifier>();
            backgroundJobs = new List<BackgroundJob>();
            databaseCache = new DatabaseCache();
            userCache = new ConcurrentDictionary<int, (User User, DateTime CachedAtUtc)>();
            controlSurfaceActiveBanks = new Dictionary<int, int>();
            outputMappingRebuildLock = new object();
            cueRemapsInProgress = new ConcurrentDictionary<int, bool>();
            webStatusModel = new WebStatusModel();
            httpClient = Common.HttpClientHelper.CreateClient();

            // All three events start unsignalled, so the loops block until the first change
            // arrives.
            stateChanged = new ManualResetEvent(false);
            modifierChanged = new ManualResetEvent(false);
            playerStatusForcedUpdate = new AutoResetEvent(false);
            // Every local change raises this callback. It marks the change as this unit's own with
            // stateChangedHere = 1, and StateSenderCallback consumes that mark atomically before
            // pushing to the Main Unit.
            currentServerState = new CurrentServerState(() => { stateChangedHere = 1; stateChanged.Set(); });
            // The subject's value is the same CurrentServerState instance that gets mutated, so
            // each OnNext republishes that one object and never a copy.
            currentStateChangedSubject = new SubjectWithValue<CurrentServerState>(currentServerState);
            currentServerState.BlackoutObservable.Subscribe(on => portOperationManager.Blackout = on);
            // Output off and on take effect at once: the mappings are rebuilt, and a muted rebuild maps nothing.
            currentServerState.OutputMuteObservable.Subscribe(mute => _ = RefreshOutputMappings());
            // The file player gets the dimmer only when the output config applies it to cues, and
            // 1 (full) otherwise. The config flag is read at each dimmer emission, so changing the
            // flag takes effect at the next dimmer change.
            currentServerState.MasterDimmerObservable.Subscribe(dimmer =>
                portOperationManager.FilePlayerMasterDimmer = configManager.CurrentOutputConfig.MasterDimmerAppliedToCues ? dimmer : 1d);
            // State from the Main Unit sets the event directly and does not touch stateChangedHere
            // itself.
            connectionTransport.ServerStateUpdated.Subscribe(state => { currentServerState.ReceivedFromServer(state); stateChanged.Set(); });
            connectionTransport.PlaybackStatusUpdated.Subscribe(status => status.ApplyTo(portOperationManager.OperationStatus.Value));
            // Only a connect triggers a reload, never a disconnect. The task is discarded, but
            // ReloadMainUnitCache catches and logs its own exceptions.
            connectionTransport.Connected.Subscribe(connected => { if (connected == true) _ = ReloadMainUnitCache("Linked to the Main Unit", true); });
            // The changed kinds only go into the log reason; custom menus are always treated as
            // changed on this path.
            connectionTransport.ContentChanged.Subscribe(kinds => _ = ReloadMainUnitCache("Main Unit content changed: " + string.Join(", ", kinds), true));
            // A Satellite Unit's change acts here as this unit's own; it is then marked as that
            // unit's, so the resend to the Satellite Units skips it.
            messageServer.ServerStateUpdated.Subscribe(update =>
            {
                currentServerState.MasterDimmer = update.State.MasterDimmer;
                currentServerState.MasterVolume = update.State.MasterVolume;
                currentServerState.MasterMute = update.State.MasterMute;
                currentServerState.OutputMute = update.State.OutputMute;
                currentServerState.Blackout = update.State.Blackout;
                currentServerState.ReceivedFromClient(update.State, update.InstanceId);
                stateChanged.Set();
            });

            // Only the concrete FixtureManager receives these back-references; another
            // IFixtureManager implementation gets none of them.
            if (fixtureManager is FixtureManager manager)
            {
                manager.StorageManager = this;
                manager.MetronomeManager = metronomeManager;
                manager.AudioTriggerManager = audioTriggerManager;
                manager.MusicSignalManager = musicSignalManager;
            }

            // The token source must exist before the loops start, because every loop reads cts on
            // its first pass.
            cts = new CancellationTokenSource();
            fixtureControlStatusIntervalMs = 1000;
            // The loops start last, after every field and subscription is in place. A Set made
            // during construction is kept by the manual reset event and is picked up by the first
            // pass.
            stateSender = RunLoop(StateSenderCallback);
            modifierSender = RunLoop(ModifierSenderCallback);
            playerStatusSender = RunLoop(PlayerStatusSenderCallback);
            recorderStatusSender = RunLoop(RecorderStatusSenderCallback);
            fixtureControlStatusSender = RunLoop(FixtureControlStatusSenderCallback);
        }

        /// <summary>The loops block on wait handles, so each gets a thread of its own.</summary>
        private static Task RunLoop(Func<Task> loop) =>
            Task.Factory.StartNew(loop, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();

        /// <summary>
        /// The palette reads pass straight through. Save, delete, clone and import also refresh
        /// what the fixture manager holds.
        /// </summary>
        public Task<IList<ColorPalette>> ListColorPalettes() => serverOperations.ListColorPalettes();
        public Task<ColorPalette> GetColorPalette(int colorPaletteId) => serverOperations.GetColorPalette(colorPaletteId);
        public Task<ColorPalette> GetColorPaletteByCode(string code) => serverOperations.GetColorPaletteByCode(code);
        public Task<string> GetNextColorPaletteCode() => serverOperations.GetNextColorPaletteCode();
        /// <summary>
        /// An existing palette (non-zero id) has its stored code read before the save. A new
        /// palette with id 0 has no previous code and passes null.
        /// </summary>
        public async Task<SaveData> SaveColorPalette(ColorPalette value)
        {
            string previousCode = null;
            if (value.ColorPaletteId != 0)
                previousCode = (await serverOperations.GetColorPalette(value.ColorPaletteId)).Code;
            var saveData = await serverOperations.SaveColorPalette(value);
            // The id from the save is written back, so a new palette saved with id 0 leaves the
            // caller's object carrying the id that was assigned.
            value.ColorPaletteId = saveData.Id;
            await ApplyColorPaletteChange(value.Code, previousCode);
            return saveData;
        }
        public async Task DeleteColorPalette(int colorPaletteId)
        {
            // The palette is read before deletion, since its code can no longer be fetched once it
            // is gone.
            var existing = await serverOperations.GetColorPalette(colorPaletteId);
            await serverOperations.DeleteColorPalette(colorPaletteId);
            await ApplyColorPaletteChange(existing.Code, null);
        }
        public async Task<SaveData> CloneColorPalette(int sourceId)
        {
            // A clone refreshes the palette list only; running effects and presets are not
            // reloaded.
            var saveData = await serverOperations.CloneColorPalette(sourceId);
            await UpdateColorPalettes();
            return saveData;
        }
        public Task<IList<ColorPaletteGroup>> ListColorPaletteGroups() => serverOperations.ListColorPaletteGroups();
        public Task<ColorPaletteGroup> GetColorPaletteGroup(int colorPaletteGroupId) => serverOperations.GetColorPaletteGroup(colorPaletteGroupId);
        public Task<string> GetNextColorPaletteGroupCode() => serverOperations.GetNextColorPaletteGroupCode();
        /// <summary>
        /// Group operations pass through without refreshing the fixture manager's palettes.
        /// </summary>
        public Task<SaveData> SaveColorPaletteGroup(ColorPaletteGroup value) => serverOperations.SaveColorPaletteGroup(value);
        public Task DeleteColorPaletteGroup(int colorPaletteGroupId) => serverOperations.DeleteColorPaletteGroup(colorPaletteGroupId);
        public Task<SaveData> CloneColorPaletteGroup(int sourceId) => serverOperations.CloneColorPaletteGroup(sourceId);

        public async Task<IList<string>> ImportColorPalettes(IList<ColorPalette> palettes, IList<ColorPaletteGroup> groups)
        {
            var added = await serverOperations.ImportColorPalettes(palettes, groups);
            // Each added code runs a full ApplyColorPaletteChange. Importing three palettes
            // reloads the palette list and scans the running effects and presets three times.
            foreach (var code in added)
                await ApplyColorPaletteChange(code, null);
            return added;
        }


        /// <summary>
        /// A failure is only logged, so callers such as ApplyColorPaletteChange carry on with
        /// whatever palette list the fixture manager already held.
        /// </summary>
        private async Task UpdateColorPalettes()
        {
            try
            {
                var palettes = await serverOperations.ListColorPalettes();
                fixtureManager.SetColorPalettes(palettes);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to load color palettes: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Re-materialises everything that copied the colours out of a changed or deleted palette,
        /// so running cues and effects pick it up live instead of on the next save or restart.
        /// </summary>
        private async Task ApplyColorPaletteChange(string code, string previousCode)
        {
            // The palette list is refreshed before the try block, so it stays updated even if
            // rebuilding the effects or presets below fails.
            await UpdateColorPalettes();
            try
            {
                // Effect parameters hold the resolved colour, so an edit has to be pushed into the running effect.
                var activeEffectIds = fixtureManager.GetActiveEffectIds();
                // The effect list is fetched only when something is running.
                if (activeEffectIds.Count > 0)
                    foreach (var effect in (await serverOperations.ListEffects())
                        .Where(e => activeEffectIds.Contains(e.EffectId)))
                    {
                        log.LogDebug("Palette {PaletteCode} changed: reloading effect {EffectCode}", code, effect.Code);
                        // A generator built fresh from the stored effect replaces the running one
                        // with the same id.
                        fixtureManager.UpdateEffectById(effect.EffectId, fixtureManager.CreateEffectGenerator(effect));
                    }

                // Preset colours are resolved before fading, so refresh the running fades in place.
                var activePresetCodes = fixtureManager.GetActiveTempPresetCodes();
                if (activePresetCodes.Count > 0)
                {
                    var presets = await serverOperations.ListPresets(null, true, false);
                    // Presets are matched to the running temporary presets by code.
                    foreach (var preset in presets.Where(p => activePresetCodes.Contains(p.Code)))
                        await fixtureManager.RefreshPresetColorsAsync(preset);
                }
            }
            catch (Exception ex)
            {
                // A failure must not prevent the palette itself from being updated successfully.
                log.LogWarning(ex, "Failed to apply the change of color palette {PaletteCode} to running effects and presets: {Message}", code, ex.Message);
            }
        }

        /// <summary>
        /// Connected OSC clients as they were persisted at the last save.
        /// </summary>
        public IReadOnlyList<OscConnectedClient> LastPersistedConnectedOscClients { get; private set; }

        /// <summary>
        /// Emits on the three content subjects right away, then reloads the input triggers on the
        /// thread pool without waiting. The triggers can therefore update after this method has
        /// returned.
        /// </summary>
        private void AnnounceMainUnitContent()
        {
            // Tell subscribed clients whatever the Main Unit left behind: an empty set is as much
            // of a change as a filled one.
            entityCatalogUpdatedSubject.OnNext(true);
            musicShowsUpdatedSubject.OnNext(true);
            controlValuesUpdatedSubject.OnNext(true);

            // Input trigger managers live in the connection manager, so they follow the backing cache.
            _ = Task.Run(async () =>
            {
                try
                {
                    var extConnManager = this.extConnManager;
                    var triggers = await serverOperations.ListInputTriggers();
                    await extConnManager.UpdateInputTriggerManagers(triggers);
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Input triggers could not be read from the Main Unit: {Message}", ex.Message);
                }
            });
        }

        private async Task ReloadMainUnitCache(string reason, bool customMenusChanged)
        {
            try
            {
                // The old menus are kept before the reset so the broadcast below can compare the
                // old set with the new one.
                var previousMenus = databaseCache.CustomMenu;
                databaseCache.Reset();
                // The flag is cleared together with the reset, so it never claims a filled cache
                // while the cache is empty.
                cacheInitialized = false;
                await InitializeCache();
                log.LogInformation("{Reason}; cache reloaded", reason);

                AnnounceMainUnitContent();

                if (customMenusChanged)
                {
                    customMenuUpdatedSubject.OnNext(true);
                    // A cache without custom menus counts as an empty list for the broadcast.
                    await BroadcastCustomMenuUpdated(previousMenus, databaseCache.CustomMenu ?? new List<CustomMenu>());
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Cache reload from the Main Unit failed: {Message}", ex.Message);
            }
        }

        public bool UpdateExternalDisplay { get; set; }

        public string GenerateNewVncPassword()
        {
            // GetInt32 excludes its upper bound, so the value runs from 10000000 to 99999998 and
            // always has eight digits.
            generatedVncPassword = RandomNumberGenerator.GetInt32(10000000, 99999999).ToString();
            SetVncPassword();
            // Returns the effective password, which is the fixed one when the host config sets it,
            // not necessarily the number just generated.
            return VncPassword;
        }

        public void SetVncPassword()
        {
            ioManager.SetVncPassword(VncPassword);
        }

        public void SetNtpServer()
        {
            ioManager.UpdateNtpSource(configManager.CurrentHostConfig.CustomNtpServer);
        }

        public void ReportInputTriggerDebugData(TriggerTypes type, object data)
        {
            // The time stamped on the report is UTC.
            subjectInputTriggerDebugData.OnNext((type, data, DateTime.UtcNow));
        }

        public IObservableWithValue<(TriggerTypes type, object data, DateTime? localTime)> InputTriggerDebugData => Haukcode.Reactive.Linq.Observable.AsObservableWithValue(subjectInputTriggerDebugData);

        public string VncPassword
        {
            get
            {
                // A non-empty fixed password always wins. Otherwise the generated one is used,
                // which is null until GenerateNewVncPassword first runs.
                if (!string.IsNullOrEmpty(configManager.CurrentHostConfig.FixedVncPassword))
                    return configManager.CurrentHostConfig.FixedVncPassword;

                return generatedVncPassword;
            }
        }

        public bool HasCustomMenus
        {
            get
            {
                // A cache that does not know yet (null) reads as false.
                return databaseCache.HasCustomMenus.GetValueOrDefault();
            }
        }

        private async Task StateSenderCallback()
        {
            while (!cts.IsCancellationRequested)
            {
                try
                {
                    // Blocks until either a state change arrives or cancellation is requested.
                    WaitHandle.WaitAny(new[] { stateChanged, cts.Token.WaitHandle });

                    // Cancellation is checked again after waking, so a stop request does not
                    // publish one more state.
                    if (cts.IsCancellationRequested)
                        break;

                    // The event is reset before publishing, so a change made during the sends
                    // below sets it again and gets its own pass.
                    stateChanged.Reset();
                    currentStateChangedSubject.OnNext(currentServerState);
                    // The state goes to the Main Unit only when this unit routes to it, changed it
                    // itself and the state asks to be sent, so a pass that only follows the Main
                    // Unit or refreshes the web clients sends nothing stale up. Web clients below
                    // always receive it.
                    if (configManager.RoutesToMainUnit && Interlocked.Exchange(ref stateChangedHere, 0) == 1 && currentServerState.SendToServer)
                       await connectionTransport.PushClientState(currentServerState);

                    await hubContext.Clients.All.SendAsync("CurrentServerState", currentServerState);

                    // The send flag is cleared only after both the Main Unit push and the web
                    // client send have run.
                    currentServerState.ResetSendFlag();

                    // The 100 ms pause limits publishing to about ten passes a second, and
                    // cancellation cuts the pause short.
                    cts.Token.WaitHandle.WaitOne(100);
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Error in StateSenderCallback: {Message}", ex.Message);
                }
            }
        }

        /// <summary>
        /// Executes a background job with the specified type and task.
        /// </summary>
        /// <param name="jobType">The type of the job.</param>
        /// <param name="signalConnectionId">The connection ID for the signal.</param>
        /// <param name="task">The task to execute.</param>
        /// <param name="completedResult">Text emitted once the task finishes successfully.</param>
        public string ExecuteBackgroundJob(JobTypes jobType, string signalConnectionId, Func<CancellationToken, Task> task, string completedResult = null)
        {
            // Adapts a task without a result, so that a successful run reports completedResult;
            // with the default, no result text is reported.
            return ExecuteBackgroundJob(jobType, signalConnectionId, async ct =>
            {
                await task(ct);
                return completedResult;
            });
        }

        /// <summary>
        /// Executes a background job whose successful run can produce a result message.
        /// </summary>
        public string ExecuteBackgroundJob(JobTypes jobType, string signalConnectionId, Func<CancellationToken, Task<string>> task)
        {
            // The "n" format gives 32 hex digits with no hyphens.
            var job = new BackgroundJob()
            {
                JobId = Guid.NewGuid().ToString("n"),
                Type = jobType,
                SignalConnectionId = signalConnectionId
            };
            // StartNew with an async lambda returns a task of a task. Unwrap makes job.Task finish
            // when the whole body finishes, not at its first await. LongRunning keeps the job off
            // the pool threads.
            job.Task = Task.Factory.StartNew(
                async () =>
                {
                    try
                    {
                        job.Result = await task(job.Cancel.Token);
                        // A task that returns normally after cancellation was requested is
                        // recorded as Cancelled.
                        job.Status = CheckCancelledStatus(job, BackgroundJobStatuses.Completed);
                    }
                    catch (Exception ex)
                    {
                        // Any exception, including one thrown because of cancellation, is recorded
                        // as Error with its full text as the result.
                        job.Result = ex.ToString();
                        job.Status = BackgroundJobStatuses.Error;
                    }
                    finally
                    {
                        // Runs on every outcome: progress is forced to 100 and the final report
                        // removes the job from the list.
                        job.PercentComplete = 100;
                        await SendBackgroundJobUpdated(job, true);
                    }
                },
            CancellationToken.None,
            TaskCreationOptions.LongRunning,
            TaskScheduler.Default).Unwrap();

            // The job is listed only after it has been started, under the same lock that the final
            // report uses to remove it.
            lock (lockObject)
            {
                backgroundJobs.Add(job);
            }

            return job.JobId;
        }

        /// <summary>A job whose cancellation was asked for ends as Cancelled, whatever it returned.</summary>
        private static BackgroundJobStatuses CheckCancelledStatus(BackgroundJob job, BackgroundJobStatuses status) =>
            job.Cancel.IsCancellationRequested ? BackgroundJobStatuses.Cancelled : status;

        /// <summary>
        /// Sends the job's status to its connection (to every client when it has none) at once,
        /// rather than at the next two-second report. A final report also retires the job.
        /// </summary>
        private async Task SendBackgroundJobUpdated(BackgroundJob job, bool final)
        {
            JobStatusModel status = new()
            {
                JobId = job.JobId,
                JobType = job.Type.ToString(),
                JobStatus = job.Status.ToString(),
                Result = job.Result
            };
            lock (lockObject)
            {
                // The stopwatch is created on first use. Restart measures the time since this
                // report, not since the job began.
                job.LastNotify ??= System.Diagnostics.Stopwatch.StartNew();
                job.LastNotify.Restart();
                // Removal happens under the same lock as the timestamp, so the job leaves the list
                // together with its last report.
                if (final)
                    backgroundJobs.Remove(job);
            }
            try
            {
                // With no connection id (null or empty), the status goes to every connected
                // client.
                if (string.IsNullOrEmpty(job.SignalConnectionId))
                    await hubContext.Clients.All.SendAsync("JobStatus", status);
                else
                    await hubContext.Clients.Client(job.SignalConnectionId).SendAsync("JobStatus", status);
            }
            catch (Exception ex)
            {
                // A failed send is only logged. A final job has already left the list by then, so
                // its status is not sent again.
                log.LogWarning(ex, "Failed to send the status of job {JobId}: {Message}", job.JobId, ex.Message);
            }
        }
    }
}
