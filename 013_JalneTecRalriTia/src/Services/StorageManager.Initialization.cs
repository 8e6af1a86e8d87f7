/*
 * Persists entities through serverOperations, copies the stored id and code back onto the caller's
 * object, then refreshes whatever depends on that kind of entity and pushes a signal through one
 * of the subjects exposed below as observables. InitializeServer is the startup sequence. It
 * points the recorder at its temp folder and clears leftover files there. It then reloads
 * mappings, outputs, triggers and fixtures, arms timecode chase and fills the zone and fixture
 * instance caches under lockObject. Next it restores settings from the saved system state,
 * initializes control values with that same snapshot and returns the saved fixture state.
 * InitializeCache fills the databaseCache flags and publishes whether the database is empty.
 */
using Haukcode.Reactive.Subjects;
using Haukcode.Reactive.Linq;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessObject.Storage;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;

namespace JalneTec.RalriTia.Services;

public partial class StorageManager : IStorageManager, IAsyncDisposable
{
    /// <summary>
    /// Returns the server's SaveData unchanged; no cache flag is refreshed and no subject is
    /// signalled here.
    /// </summary>
    public async Task<SaveData> CloneSound(int sourceId)
    {
        return await serverOperations.CloneSound(sourceId);
    }

    public async Task<SaveData> CloneCueFadeMask(int sourceId)
    {
        return await serverOperations.CloneCueFadeMask(sourceId);
    }

    /// <summary>
    /// After the server save, the caller's Sound carries the assigned id and code, so a newly
    /// created object can be saved again as an update.
    /// </summary>
    public async Task<SaveData> SaveSound(Sound value)
    {
        var saveData = await serverOperations.SaveSound(value);

        value.SoundId = saveData.Id;
        value.Code = saveData.Code;

        // The flag is re-read from the server rather than set to true, and it is updated before
        // the catalog signal so subscribers that read EmptyDatabase see the new value.
        databaseCache.HasAnySounds = await serverOperations.HasAnySounds();
        entityCatalogUpdatedSubject.OnNext(true);

        return saveData;
    }

    /// <summary>
    /// Same sequence as SaveSound, plus handing the saved timeline to the timecode chase service.
    /// </summary>
    public async Task<SaveData> SaveTimeline(Timeline value)
    {
        var saveData = await serverOperations.SaveTimeline(value);

        value.TimelineId = saveData.Id;
        value.Code = saveData.Code;

        databaseCache.HasAnyTimelines = await serverOperations.HasAnyTimelines();
        entityCatalogUpdatedSubject.OnNext(true);
        // GetService returns null when no chase service is registered, so the call is skipped.
        // Every saved timeline is passed here, whatever its chase mode; InitializeServer only
        // passes those whose mode is not None.
        serviceProvider.GetService<ITimecodeChaseService>()?.PrepareTimeline(value);

        return saveData;
    }

    public async Task<SaveData> SaveInputTrigger(InputTrigger value)
    {
        var saveData = await serverOperations.SaveInputTrigger(value);

        value.InputTriggerId = saveData.Id;
        value.Code = saveData.Code;

        // The whole trigger list is reloaded and handed to the connection manager, so the managers
        // are rebuilt from stored data rather than patched with the one saved trigger.
        var list = await serverOperations.ListInputTriggers();
        await extConnManager.UpdateInputTriggerManagers(list);
        contentChangedSubject.OnNext(InputTriggersContentKind);

        return saveData;
    }

    /// <summary>
    /// Rebuilds the output event managers from the full stored list, as SaveInputTrigger does, but
    /// raises the catalog signal instead of a content-changed kind.
    /// </summary>
    public async Task<SaveData> SaveOutputEvent(OutputEvent value)
    {
        var saveData = await serverOperations.SaveOutputEvent(value);

        value.OutputEventId = saveData.Id;
        value.Code = saveData.Code;

        var list = await serverOperations.ListOutputEvents();
        await extConnManager.UpdateOutputEventManagers(list);

        entityCatalogUpdatedSubject.OnNext(true);

        return saveData;
    }

    public async Task<SaveData> SaveControlValue(ControlValue value)
    {
        var saveData = await serverOperations.SaveControlValue(value);

        value.ControlValueId = saveData.Id;
        value.Code = saveData.Code;

        // Two subjects fire: one for control value consumers and one carrying
        // ControlValuesContentKind for content-change subscribers.
        controlValuesUpdatedSubject.OnNext(true);
        // A new catalog control value has to be visible in the User Interface triggers
        // without waiting for a restart.
        contentChangedSubject.OnNext(ControlValuesContentKind);

        return saveData;
    }

    public async Task<SaveData> SaveScript(Script value)
    {
        var saveData = await serverOperations.SaveScript(value);

        value.ScriptId = saveData.Id;
        value.Code = saveData.Code;

        scriptsUpdatedSubject.OnNext(true);

        return saveData;
    }

    public async Task<SaveData> SavePreset(Preset value)
    {
        var saveData = await serverOperations.SavePreset(value);

        value.PresetId = saveData.Id;
        value.Code = saveData.Code;

        databaseCache.HasAnyPresets = await serverOperations.HasAnyPresets();
        entityCatalogUpdatedSubject.OnNext(true);

        return saveData;
    }

    /// <summary>
    /// Save User.
    /// </summary>
    public async Task<SaveData> SaveUser(User value)
    {
        // Only the id is copied back; unlike the other save methods, no Code is assigned from
        // SaveData.
        var saveData = await serverOperations.SaveUser(value);

        value.UserId = saveData.Id;

        // Called after UserId is set, so a newly created user's id is the one passed.
        InvalidateUserCache(value.UserId);

        // This signal is used by React PWA to flag that the userList is stale in store and should be updated.
        await hubContext.Clients.All.SendAsync("UserUpdated", new UserUpdatedModel()
        {
            UserId = value.UserId,
            Name = value.Name,
            Enabled = value.Enabled,
            AutoLogOffMinutes = value.AutoLogOffMinutes
        } );

        return saveData;
    }

    public IObservableWithValue<string> ScheduleInfo => scheduleInfoSubject.AsObservableWithValue();


    /// <summary>
    /// AsObservable hides the subject, so subscribers can listen but cannot push values themselves.
    /// </summary>
    public IObservable<bool> CustomMenuUpdated => customMenuUpdatedSubject.AsObservable();


    public IObservable<string> ContentChanged => contentChangedSubject.AsObservable();


    public IObservable<bool> ControlValuesUpdated => controlValuesUpdatedSubject.AsObservable();


    public IObservable<bool> FixtureControlStateChanged =>
        fixtureControlStateChangedSubject.AsObservable();


    public IObservable<bool> ScriptsUpdated => scriptsUpdatedSubject.AsObservable();


    public IObservable<bool> EntityCatalogUpdated => entityCatalogUpdatedSubject.AsObservable();


    public IObservable<string> InstalledPluginSettingsUpdated =>
        installedPluginSettingsUpdatedSubject.AsObservable();

    /// <summary>
    /// Falls back to UTC when no display zone is configured. Example: with a zone at UTC+2, 10:00
    /// UTC is returned as 12:00.
    /// </summary>
    public DateTime LocalNow =>
        configManager.CurrentHostConfig.DisplayTimeZoneInfo != null
            ? TimeZoneInfo.ConvertTimeFromUtc(DateTime.UtcNow,
                configManager.CurrentHostConfig.DisplayTimeZoneInfo)
            : DateTime.UtcNow;

    public DateTime? SnoozeSchedulesUntil => scheduleManager.SnoozeUntil;

    public IObservable<FixtureInstance> FixtureInstanceUpdated => fixtureInstanceUpdated.AsObservable();

    /// <summary>
    /// The setter cancels the fader registered as "MASTER" before storing the value.
    /// InitializeServer restores the dimmer through this setter, so startup also cancels that
    /// fader.
    /// </summary>
    public double MasterDimmer
    {
        get => currentServerState.MasterDimmer;
        set
        {
            portOperationManager.FixturePlayer.CancelFader("MASTER");
            currentServerState.MasterDimmer = value;
        }
    }

    public double MasterVolume { get => currentServerState.MasterVolume; set => currentServerState.MasterVolume = value; }
    /// <summary>
    /// Returns the live dictionary, not a copy; InitializeServer clears and refills this same
    /// instance.
    /// </summary>
    public IDictionary<int, int> ControlSurfaceActiveBanks => controlSurfaceActiveBanks;
    public bool MasterMute { get => currentServerState.MasterMute; set => currentServerState.MasterMute = value; }
    public bool OutputMute { get => currentServerState.OutputMute; set => currentServerState.OutputMute = value; }
    public bool Blackout { get => currentServerState.Blackout; set => currentServerState.Blackout = value; }

    public double FixtureControlRed
    {
        get => currentServerState.FixtureControlRed;
        set => currentServerState.FixtureControlRed = value;
    }

    public double FixtureControlGreen
    {
        get => currentServerState.FixtureControlGreen;
        set => currentServerState.FixtureControlGreen = value;
    }

    public double FixtureControlBlue
    {
        get => currentServerState.FixtureControlBlue;
        set => currentServerState.FixtureControlBlue = value;
    }

    public CurrentServerState CurrentServerState => currentServerState;

    /// <summary>
    /// Both loop defaults start at 1 and are reset to 1 on restore when the saved value is null.
    /// </summary>
    public int DefaultCueLoop { get; set; } = 1;
    public int DefaultSoundLoop { get; set; } = 1;
    public WebStatusModel WebStatusModel => webStatusModel;

    /// <summary>
    /// Used on a cold start; reads the saved state itself, which may be null.
    /// </summary>
    public async Task InitializeControlValues()
    {
        // Cold start (the server came up without restoring state). The restore path calls
        // the private overload with an already-loaded snapshot so the row is read once.
        var systemState = await GetSavedSystemState();
        await InitializeControlValues(systemState);
    }

    /// <summary>
    /// A null snapshot is passed straight to Restore. The INTERNAL source is registered before the
    /// manager's Initialize so the import can see it. Triggers are armed next, and the drive linker
    /// is initialized last.
    /// </summary>
    private async Task InitializeControlValues(SystemStateVersion1? systemState)
    {
        // The internal control value source is restored and registered before the manager
        // is initialized so its Initialize can import the control catalog.
        var internalSource = serviceProvider.GetRequiredService<InternalControlValueBackend>();
        internalSource.Restore(systemState?.InternalControlValues);

        var registry = serviceProvider.GetRequiredService<PluginControlValueRegistry>();
        // Registration happens only once, so running this after an earlier call does not register
        // INTERNAL a second time.
        if (registry.Get("INTERNAL") == null)
        {
            registry.Register("INTERNAL", internalSource);
        }

        await serviceProvider.GetRequiredService<IControlValueManager>().Initialize();
        await extConnManager.ArmControlValueTriggers();

        await serviceProvider.GetRequiredService<ControlValueDriveLinker>().Initialize();
    }

    public async Task<FixtureState?> InitializeServer()
    {
        // Always set the temp folder: when the setting is emptied the recorder must fall back to the
        // platform temp probe instead of keeping the last folder it was given.
        var tempFolder = configManager.CurrentHostConfig.RecordTempFolder;
        // Assigned even when the setting is empty or null.
        portOperationManager.RecorderTempFolder = tempFolder;

        // Evaluated at save time, so the Host page can flip store-compressed without a restart.
        portOperationManager.RecorderSaveKeepsCompressed = () =>
            configManager.CurrentHostConfig.StoreRecordingsCompressed;

        // Recording temp files orphaned by a sudden server kill are swept at startup.
        try
        {
            // Only files directly in the folder are deleted; GetFiles is not recursive. The first
            // failing delete ends the sweep and leaves the remaining files. It is logged as a
            // warning, and startup continues.
            if (Directory.Exists(tempFolder))
            {
                foreach (var file in Directory.GetFiles(tempFolder))
                {
                    log.LogInformation("Removing stale recording temp file {File}", file);
                    File.Delete(file);
                }
            }
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Failed to clean recording temp folder: {Message}", ex.Message);
        }

        // Mappings, fade masks, channel rules and palettes are loaded before outputs, triggers and
        // fixtures are built.
        await UpdateInputMapping();
        await UpdateCueFadeMask();
        await UpdateChannelRules();
        await UpdateColorPalettes();

        currentServerState.OutputMute = configManager.CurrentOutputConfig.OutputMute;
        var outputList = await serverOperations.ListOutputs();
        // Migration runs before UpdateOutputManager, so the managers are built from the migrated
        // list.
        outputList = await MigrateLegacySendPriority(outputList);
        UpdateOutputManager(outputList);
        var inputTriggerList = await serverOperations.ListInputTriggers();
        await extConnManager.UpdateInputTriggerManagers(inputTriggerList);
        var outputEventList = await serverOperations.ListOutputEvents();
        await extConnManager.UpdateOutputEventManagers(outputEventList);
        await fixtureManager.UpdateFixtures();

        // Arm the timecode chase for every Timeline that syncs to Timecode.
        var chase = serviceProvider.GetService<ITimecodeChaseService>();
        if (chase != null)
        {
            foreach (var timeline in await ListTimelines(false))
            {
                // Timelines with chase mode None are skipped and not prepared.
                if (timeline.TimecodeChaseMode != TimecodeChaseMode.None)
                {
                    chase.PrepareTimeline(timeline);
                }
            }
        }

        var zones = await ListZones();
        var instances = await ListFixtureInstances();

        // Entries are overwritten by code, but the caches are not cleared first, so an entry
        // missing from the new lists stays cached.
        lock (lockObject)
        {
            foreach (var zone in zones)
            {
                zoneCache[zone.Code] = zone;
            }

            foreach (var instance in instances)
            {
                fixtureInstanceCache[instance.Code] = instance;
            }
        }

        // With no saved state, the whole restore block is skipped and control values are
        // initialized with null.
        var systemState = await GetSavedSystemState();
        if (systemState != null)
        {
            // The nullable comparison is false for null, zero and negatives, so those keep the
            // current defaults. The cue and sound fades below use HasValue instead, so a saved 0
            // is restored.
            if (systemState.DefaultFadeDurationMS > 0)
            {
                DefaultFadeDurationMS = systemState.DefaultFadeDurationMS.Value;
            }

            if (systemState.DefaultEffectFadeDurationMS > 0)
            {
                DefaultEffectFadeDurationMS = systemState.DefaultEffectFadeDurationMS.Value;
            }

            if (systemState.DefaultCueFadeInDurationMS.HasValue)
            {
                DefaultCueFadeInDurationMS = systemState.DefaultCueFadeInDurationMS.Value;
            }

            if (systemState.DefaultCueFadeOutDurationMS.HasValue)
            {
                DefaultCueFadeOutDurationMS = systemState.DefaultCueFadeOutDurationMS.Value;
            }

            if (systemState.DefaultSoundFadeInDurationMS.HasValue)
            {
                DefaultSoundFadeInDurationMS = systemState.DefaultSoundFadeInDurationMS.Value;
            }

            if (systemState.DefaultSoundFadeOutDurationMS.HasValue)
            {
                DefaultSoundFadeOutDurationMS = systemState.DefaultSoundFadeOutDurationMS.Value;
            }

            DefaultCueLoop = systemState.DefaultLoop ?? 1;
            DefaultSoundLoop = systemState.DefaultSoundLoop ?? 1;

            // Goes through the MasterDimmer setter, so the MASTER fader is cancelled. A null saved
            // value restores full level 1.
            MasterDimmer = systemState.MasterDimmer ?? 1;
            MasterVolume = systemState.MasterVolume ?? 1;
            if (systemState.MetronomeBpm.HasValue)
            {
                metronomeManager.SetBpm(systemState.MetronomeBpm.Value);
            }
            if (systemState.MetronomeLatencyMs.HasValue)
            {
                metronomeManager.LatencyMs = systemState.MetronomeLatencyMs.Value;
            }
            // Parsing ignores case; a null or unknown name leaves the metronome source unchanged.
            if (Enum.TryParse<MetronomeSources>(systemState.MetronomeSource, true, out var restoredSource))
            {
                // An Internal Metronome restored from before the entitlement lapsed falls back to
                // Off here rather than only bouncing once the connection manager query comes back.
                metronomeManager.SetSource(restoredSource == MetronomeSources.Internal &&
                        !LicenseTiers.IsLicensed(configManager, LicensedFeature.InternalMetronome)
                    ? MetronomeSources.Off
                    : restoredSource);
            }
            if (systemState.AudioSensitivity.HasValue)
            {
                audioTriggerManager.Sensitivity = systemState.AudioSensitivity.Value;
            }
            if (systemState.AudioInputGain.HasValue)
            {
                audioTriggerManager.InputGain = systemState.AudioInputGain.Value;
            }
            if (systemState.MusicActivityGain.HasValue && musicSignalManager != null)
            {
                musicSignalManager.ActivityGain = systemState.MusicActivityGain.Value;
            }
            // Null, zero and negative values are skipped, since the logarithm needs a positive
            // input. Example: a saved floor of 0.1 becomes 20 × log10(0.1) = -20 dB.
            if (systemState.AudioSilenceFloor is > 0 && musicSignalManager != null)
            {
                musicSignalManager.SilenceFloorDb = 20.0 * Math.Log10(systemState.AudioSilenceFloor.Value);
            }

            // Without a saved flag, a value that differs from the default counts as set.
            if (musicSignalManager != null)
            {
                // A saved flag wins. Without one, the floor counts as set when it is more than 0.5
                // dB from -50: -49.6 gives 0.4, so it is not set, while -45 gives 5, so it is set.
                // The comparison uses the floor just restored above.
                musicSignalManager.SilenceFloorSet = systemState.AudioSilenceFloorSet
                    ?? Math.Abs(musicSignalManager.SilenceFloorDb - -50.0) > 0.5;
            }
            // Same fallback for input gain with a tolerance of 0.001: a gain of 1.0005 counts as
            // not set, while 1.2 counts as set.
            audioTriggerManager.InputLevelSet = systemState.AudioInputLevelSet
                ?? Math.Abs(audioTriggerManager.InputGain - 1.0) > 0.001;
            // Configure runs only when the saved source parses; otherwise the analysis source and
            // device stay as they are.
            if (Enum.TryParse<AudioAnalysisSources>(systemState.AudioAnalysisSource, true, out var analysisSource))
            {
                audioTriggerManager.Configure(analysisSource, configManager.CurrentHostConfig.AudioInputDeviceId);
            }
            RecordInputTriggerId = systemState.RecordInputTriggerId;
            LivePreview = systemState.LivePreview;

            // Saved music mode is kept when either field exists. A null MusicModeOn is treated as
            // off, and a null palette group index becomes 0.
            if (systemState.MusicModeOn.HasValue || systemState.MusicShowCode != null)
            {
                savedMusicModeState = new MusicModeSavedState(
                    systemState.MusicModeOn == true,
                    systemState.MusicShowCode,
                    systemState.MusicZoneIndexes,
                    systemState.MusicPaletteGroupIndex ?? 0);
            }

            log.LogInformation("Restored record settings from system state saved {SavedAtUtc:o}. Live-preview to output: {LivePreview}",
                systemState.SavedAtUtc, systemState.LivePreview);

            // One-shot migration of the input port type from the saved system state to the output config.
            var outputConfig = configManager.CurrentOutputConfig;
            // The migrated flag is set and saved even when RecordInputType does not parse, so the
            // migration runs at most once and is not retried.
            if (!outputConfig.InputPortTypeMigrated)
            {
                if (Enum.TryParse<StreamPortTypes>(systemState.RecordInputType, true, out var migratedInputType))
                {
                    log.LogInformation("Migrating input protocol {InputPortType} from the system state to the output config", migratedInputType);
                    outputConfig.InputPortType = migratedInputType;
                }

                outputConfig.InputPortTypeMigrated = true;
                configManager.SaveOutputConfig();
            }

            // Cleared before refilling, so banks missing from the saved state are dropped. A null
            // saved map leaves the dictionary empty.
            controlSurfaceActiveBanks.Clear();
            if (systemState.ControlSurfaceActiveBanks != null)
            {
                foreach (var entry in systemState.ControlSurfaceActiveBanks)
                {
                    controlSurfaceActiveBanks[entry.Key] = entry.Value;
                }
            }

            // A null saved list becomes an empty list, so this property is not left null after a
            // restore.
            LastPersistedConnectedOscClients = systemState.ConnectedOscClients ??
                                               new List<OscConnectedClient>();
        }

        // The same snapshot, possibly null, is passed so the saved state is not read a third time.
        await InitializeControlValues(systemState);

        // One-shot migration of legacy port types into the input port mapping.
        await MigrateInputMappingPortTypes();

        // FixtureState2 takes precedence over FixtureState. Null is returned when neither exists
        // or nothing was saved.
        if (systemState?.FixtureState2 != null)
        {
            return systemState.FixtureState2.GetFixtureState();
        }

        if (systemState?.FixtureState != null)
        {
            return systemState.FixtureState.GetFixtureState();
        }

        return null;
    }

    public bool EmptyDatabase => databaseCache.EmptyDatabase;
    public IObservableWithValue<bool> EmptyDatabaseChanged => emptyDatabaseSubject.AsObservableWithValue();

    public async Task InitializeCache()
    {
        try
        {
            databaseCache.HasAnyCues = await serverOperations.HasAnyCues();
            databaseCache.HasAnyPresets = await serverOperations.HasAnyPresets();
            databaseCache.HasAnySounds = await serverOperations.HasAnySounds();
            databaseCache.HasAnyTimelines = await serverOperations.HasAnyTimelines();
            // The music show flag comes from listing the shows and checking the count, since no
            // HasAny query is used for them.
            databaseCache.HasAnyMusicShows = (await serverOperations.ListMusicShows()).Count > 0;

            // On a satellite the zone cache is replaced outright. Zones with a null or empty code
            // are skipped, because the code is the key.
            if (configManager.RunsAsSatellite)
            {
                // A Satellite reads its Zones from the Main Unit and keeps this cache in sync with them.
                var zones = await serverOperations.ListZones();
                lock (lockObject)
                {
                    zoneCache.Clear();
                    foreach (var zone in zones.Where(x => !string.IsNullOrEmpty(x.Code)))
                    {
                        zoneCache[zone.Code] = zone;
                    }
                }
            }

            await GetCustomMenus();
        }
        catch (BusinessObject.CommunicationException ex) when (configManager.RunsAsSatellite)
        {
            // Only on a satellite is a communication failure swallowed. It returns before
            // cacheInitialized is set and before anything is published. On the main unit the
            // exception propagates to the caller.
            log.LogWarning("Storage cache deferred until the Main Unit answers: {Message}", ex.Message);
            return;
        }

        // Set only after every query above has succeeded.
        cacheInitialized = true;

        log.LogInformation(
            "Empty home: cache init cues={HasAnyCues} presets={HasAnyPresets} sounds={HasAnySounds} " +
            "timelines={HasAnyTimelines} musicShows={HasAnyMusicShows} customMenus={HasCustomMenus} " +
            "property={EmptyDatabase} subject={EmptyDatabaseSubject}",
            databaseCache.HasAnyCues, databaseCache.HasAnyPresets, databaseCache.HasAnySounds,
            databaseCache.HasAnyTimelines, databaseCache.HasAnyMusicShows, databaseCache.HasCustomMenus,
            databaseCache.EmptyDatabase, emptyDatabaseSubject.Value);

        // The current emptiness is pushed even when it matches the subject's previous value.
        emptyDatabaseSubject.OnNext(databaseCache.EmptyDatabase);

        // Checks that the subject's Value reflects the publish just made, and logs a warning when
        // the two disagree.
        if (databaseCache.EmptyDatabase != emptyDatabaseSubject.Value)
        {
            log.LogWarning(
                "Empty home: property {EmptyDatabase} != subject {EmptyDatabaseSubject} after cache init publish",
                databaseCache.EmptyDatabase, emptyDatabaseSubject.Value);
        }
    }
}
