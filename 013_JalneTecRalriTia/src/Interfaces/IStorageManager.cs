using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.AuditModels;
using static JalneTec.RalriTia.BusinessObject.EffectGenerator;
using JalneTec.RalriTia.BusinessObject.Storage;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Storage and control contract for the service. Every list, get, save and delete for stored
/// entities goes through here, alongside live playback, dimming, scheduling and monitor sessions.
/// Members returning Task must be awaited; the others are synchronous and return a value or state
/// at once.
/// </summary>
public interface IStorageManager {
    /// <summary>
    /// Streams peripheral devices as an observable, not a list. The token is optional and defaults
    /// to none, so callers that never cancel can omit it.
    /// </summary>
    IObservable<PeripheralDevice> ListPeripheralDevices(CancellationToken cancellationToken = default);
    /// <summary>
    /// Pushes each fixture instance as it is updated. Subscribers get single instances, not a full
    /// list, so they must merge each change into their own view.
    /// </summary>
    IObservable<FixtureInstance> FixtureInstanceUpdated { get; }
    /// <summary>
    /// Startup entry point. It yields a FixtureState, the same type GetFixtureState and FadeToState
    /// use.
    /// </summary>
    Task<FixtureState> InitializeServer();
    Task UpgradeExtCtrlPages();
    Task InitializeControlValues();
    /// <summary>
    /// The three List overloads share one shape. The flag filters out admin-only items, and a null
    /// searchPattern means no search filter.
    /// </summary>
    Task<IList<Cue>> ListCues(bool excludeOnlyAdminItems, string? searchPattern = null);
    Task<IList<Sound>> ListSounds(bool excludeOnlyAdminItems, string? searchPattern = null);
    Task<IList<Timeline>> ListTimelines(bool excludeOnlyAdminItems, string? searchPattern = null);

    /// <summary>
    /// Takes untyped data tagged with a trigger type. The observable below reads it back as a
    /// tuple.
    /// </summary>
    void ReportInputTriggerDebugData(TriggerTypes type, object data);
    /// <summary>
    /// Exposes a current value as well as a stream, so a late subscriber can read the last report.
    /// localTime is nullable, so readers must handle a report with no time.
    /// </summary>
    IObservableWithValue<(TriggerTypes type, object data, DateTime? localTime)> InputTriggerDebugData { get; }

    Task<bool> HasAnyPresets();
    Task<bool> HasAnyCues();
    Task<bool> HasAnySounds();
    Task<bool> HasAnyTimelines();
    Task<bool> HasAnyInputTriggers();
    Task<bool> HasAnyOutputEvents();
    Task<bool> HasAnyEnabledFixtures();
    Task<bool> HasAnyCustomMenus();
    Task<bool> HasAnyFavorites();
    /// <summary>
    /// Unlike cues, sounds and timelines, presets take a third switch, includeContent, which
    /// defaults to false. Pass true only when the preset content is actually needed.
    /// </summary>
    Task<IList<Preset>> ListPresets(bool excludeOnlyAdminItems, string? searchPattern = null, bool includeContent = false);
    Task<IList<SoundLink>> GetSoundUsage(int soundId);
    Task<IList<Output>> ListOutputs();
    /// <summary>
    /// The GetNext*Code members each return a string code for a new item of their own type. They
    /// are separate per type, so a code from one must not be reused for another.
    /// </summary>
    Task<string> GetNextOutputCode();
    Task<string> GetNextInputTriggerCode();
    Task<string> GetNextOutputEventCode();
    Task<string> GetNextScheduleCode();
    Task<string> GetNextPresetCode();
    /// <summary>
    /// Takes the code of an existing preset rather than an id. It is separate from
    /// GetNextPresetCode.
    /// </summary>
    Task<string> GetCopyPresetCode(string sourceCode);
    Task<string> GetNextCueCode();
    Task<string> GetNextSoundCode();
    Task<string> GetNextTimelineCode();
    Task<string> GetNextZoneCode();
    Task<string> GetNextEffectCode();
    Task<IList<Effect>> ListEffects();
    /// <summary>
    /// Get by id and get by code both return null when nothing matches. Callers must null-check
    /// before use.
    /// </summary>
    Task<Effect?> GetEffect(int effectId);
    Task<Effect?> GetEffectByCode(string code);
    /// <summary>
    /// Save and Clone return SaveData rather than the saved entity. Read the outcome from it.
    /// </summary>
    Task<SaveData> SaveEffect(Effect value);
    Task DeleteEffect(int effectId);
    /// <summary>
    /// Clone takes the source id and returns a SaveData for the new copy, as the other Clone*
    /// members do.
    /// </summary>
    Task<SaveData> CloneEffect(int sourceId);

    Task<IList<ColorPalette>> ListColorPalettes();
    Task<ColorPalette?> GetColorPalette(int colorPaletteId);
    Task<ColorPalette?> GetColorPaletteByCode(string code);
    Task<string> GetNextColorPaletteCode();
    Task<SaveData> SaveColorPalette(ColorPalette value);
    Task DeleteColorPalette(int colorPaletteId);
    Task<SaveData> CloneColorPalette(int sourceId);

    Task<IList<ColorPaletteGroup>> ListColorPaletteGroups();
    Task<ColorPaletteGroup?> GetColorPaletteGroup(int colorPaletteGroupId);
    Task<string> GetNextColorPaletteGroupCode();
    Task<SaveData> SaveColorPaletteGroup(ColorPaletteGroup value);
    Task DeleteColorPaletteGroup(int colorPaletteGroupId);
    // Clone a palette group and deep-copy every palette belonging to it (referenced by indexing-group reference only —
    // scene palettes are owned by the cloned group, never cross-linked).
    Task<SaveData> CloneColorPaletteGroup(int sourceId);

    // Imports a set of Color Palettes + Color Palette Groups as a unit (e.g. via the UI import dialog). Returns non-fatal
    // issues as strings — palettes whose indexing/scene group can't be resolved are imported without that link, and
    // individual palettes that fail to save are reported instead of aborting the whole batch.
    Task<IList<string>> ImportColorPalettes(IList<ColorPalette> palettes, IList<ColorPaletteGroup> groups);

    // Music Show (beat-triggered palette cycling). Uses the same group-code + numbered-item-code convention as palette
    // groups: IncludePalette / ExcludePalette are comma-separated [Setup].[Show].[Palette] codes.
    Task<IList<MusicShow>> ListMusicShows();
    /// <summary>
    /// Nullable lookup by id. GetMusicShowByCode is the same lookup by string code.
    /// </summary>
    Task<MusicShow?> GetMusicShow(int musicShowId);
    Task<MusicShow?> GetMusicShowByCode(string code);
    Task<string> GetNextMusicShowCode();
    Task<SaveData> SaveMusicShow(MusicShow value);
    Task DeleteMusicShow(int musicShowId);
    Task<SaveData> CloneMusicShow(int sourceId);
    // Fires (value = true) whenever music shows are saved/deleted/cloned, so the runtime MusicShowService can reload.
    IObservable<bool> MusicShowsUpdated { get; }

    // Current persisted on/off state of a MusicFlash/MusicShow (SettingValue-backed): true/false once known, null
    // if unset. Lets action/scheduler UIs show the same ON/OFF state the Surface/WallButton buttons reflect.
    // Null action / unloaded service -> null. Never throws.
    bool? GetMusicActionState(TriggerActionBase action);

    /// <summary>Music dimmer saved state (value + scheduled fire-time) for restart rehydration. Null DTO / default on no service.</summary>
    MusicModeSavedState SavedMusicModeState { get; }
    // Best-effort starter shows per type (Clock Hand / Drum Roll / Color Cycle / Color Bump), rebuilt on every service
    // load from the CURRENT palette groups/palettes (which get cloned/merged per fixture, so a hardcoded stored-show
    // seed would go stale). Returns (createdCodes, skippedReasons) so the caller can surface what was created/skipped.
    Task<(IList<string> created, IList<string> skipped)> CreateStarterMusicShows();
    // Fires (value = bool isOn) whenever a MusicFlash's saved on/off state is persisted, so the ControlSurface swap and the
    // client UI (MusicOverlayButton) can update together — whether the change came from a trigger (Surface/WallButton) or the UI.
    IObservable<bool> MusicActionStateChanged { get; }

    /// <summary>
    /// Output saving, deletion and mapping refresh are separate calls. RefreshOutputMappings takes
    /// no arguments, so it acts on every output.
    /// </summary>
    Task<SaveData> SaveOutput(Output value);
    Task DeleteOutput(int outputId);
    Task RefreshOutputMappings();
    Task<Output?> GetOutput(int outputId);
    Task<Output?> GetOutputByCode(string code);
    Task<SaveData> SavePreset(Preset value);
    Task<SaveData> SaveCue(Cue value);
    Task<SaveData> CloneCue(int sourceId);
    Task<SaveData> CloneSound(int sourceId);
    Task<SaveData> ClonePreset(int sourceId);
    /// <summary>
    /// Clone members take only the source id. No overrides can be passed in, so any change must
    /// follow as a separate save.
    /// </summary>
    Task<SaveData> CloneFixture(int sourceId);
    Task<SaveData> CloneSchedule(int sourceId);
    // Fixture split / combine. SplitFixture duplicates a master and its children into one separate fixture per profile-mode
    // stack position underneath a new zone (returns the new instance ids, top→bottom); CombineFixtures collapses a zone's
    // fixtures back into one holder master + a child fixture per mode position (returns the new holder id). All-or-nothing.
    Task<int[]> SplitFixture(int sourceId);
    /// <summary>
    /// CombineFixtures takes an array of source ids and returns a single int. SplitFixture goes the
    /// other way, from one id to an array.
    /// </summary>
    Task<int> CombineFixtures(int[] sourceIds);
    Task<SaveData> SaveSound(Sound value);
    Task<SaveData> SaveTimeline(Timeline value);
    Task<SaveData> SaveInputTrigger(InputTrigger value);
    Task<SaveData> SaveOutputEvent(OutputEvent value);
    /// <summary>
    /// The content is passed as a temporary file name. Three flags default on or off:
    /// checkContentHash defaults true, moveContentFile and fromRecorder default false.
    /// </summary>
    Task SaveCueContent(Cue cue, string tempFilename, bool checkContentHash = true, bool moveContentFile = false, bool fromRecorder = false);
    /// <summary>
    /// Synchronous. The path depends on both the cue id and the cue type, so the same id can map to
    /// different paths for different types.
    /// </summary>
    string GetCueFullFileName(int cueId, CueTypes cueType);
    Task<Cue?> GetCue(int cueId);
    Task<Sound?> GetSound(int soundId);
    // Ensure the per-channel downsampled peaks cache exists for a sound or cue, generating it on demand if not.
    // Returns the path to the peaks .gz file on disk, or null if the source audio file is missing. Safe to call concurrently.
    Task<string?> EnsureSoundWaveformPeaks(int soundId, int channel = 0);
    /// <summary>
    /// The cue variant takes no channel argument, unlike the sound variant, whose channel defaults
    /// to 0.
    /// </summary>
    Task<string?> EnsureCueWaveformPeaks(int cueId);
    // Fire-and-forget background pass that pre-generates the peaks caches for every sound + cue in the configured WaveformPeaksPath,
    // so the first waveform display is instant instead of waiting on ffmpeg. Calling again is a no-op once it has run.
    void StartWaveformPeaksPreGeneration(TimeSpan initialDelay);
    Task<Timeline?> GetTimeline(int timelineId);
    Task<InputTrigger?> GetInputTrigger(int inputTriggerId);
    Task<OutputEvent?> GetOutputEvent(int outputEventId);
    Task DeleteCue(int cueId);
    Task DeleteSound(int soundId);
    Task DeleteTimeline(int timelineId);
    Task DeleteInputTrigger(int inputTriggerId);
    Task DeleteOutputEvent(int outputEventId);
    /// <summary>
    /// Control values have their own change stream, ControlValuesUpdated. It carries only a bool,
    /// so subscribers must reload to see what changed.
    /// </summary>
    Task<string> GetNextControlValueCode();
    Task<IList<ControlValue>> ListControlValues();
    Task<ControlValue?> GetControlValue(int controlValueId);
    Task<ControlValue?> GetControlValueByCode(string code);
    Task<SaveData> SaveControlValue(ControlValue value);
    Task DeleteControlValue(int controlValueId);
    IObservable<bool> ControlValuesUpdated { get; }

    // Combined notification used by clients to refresh fixture-targeted
    // button styling. Fires on deck load/unload, output mapping change,
    // and fixture progress change.
    IObservable<bool> FixtureControlStateChanged { get; }

    Task<string> GetNextScriptCode();
    Task<IList<Script>> ListScripts();
    Task<Script?> GetScript(int scriptId);
    Task<Script?> GetScriptByCode(string code);
    Task<SaveData> SaveScript(Script value);
    Task DeleteScript(int scriptId);
    /// <summary>
    /// Script store JSON is read and written as a raw string. A null result means there is no
    /// stored JSON for that script id.
    /// </summary>
    Task<string?> GetScriptStoreJson(int scriptId);
    Task SaveScriptStoreJson(int scriptId, string json);

    /// <summary>
    /// Both streams carry only a bool signal. Subscribers must re-query to learn what changed.
    /// </summary>
    IObservable<bool> ScriptsUpdated { get; }
    IObservable<bool> EntityCatalogUpdated { get; }

    // Plugin entity packages (scripts-first plugin architecture). Backed by PluginSetting via
    // Rallara.Api.Plugin.IPluginStorageStore; the concrete storage entity is internal to DataAccess.
    Task<InstalledPlugin> RegisterInstalledPlugin(InstalledPlugin value);
    /// <summary>
    /// Plugins are keyed by string code, not id. Settings JSON and state JSON are stored apart,
    /// each with its own get and save.
    /// </summary>
    Task<IList<InstalledPlugin>> ListInstalledPlugins();
    Task<string?> GetInstalledPluginSettingsJson(string code);
    Task SaveInstalledPluginSettingsJson(string code, string json);
    Task<string?> GetInstalledPluginStateJson(string code);
    Task SaveInstalledPluginStateJson(string code, string json);
    /// <summary>
    /// Null availableVersion and null autoUpdate are accepted values, distinct from any set value.
    /// </summary>
    Task SetInstalledPluginAvailableVersion(string code, string? availableVersion);
    Task SetInstalledPluginAutoUpdate(string code, bool? autoUpdate);
    Task SetInstalledPluginEnabled(string code, bool enabled);
    Task DeleteInstalledPlugin(string code);
    /// <summary>
    /// Emits the code of the plugin whose settings changed.
    /// </summary>
    IObservable<string> InstalledPluginSettingsUpdated { get; }

    Task DeletePreset(int presetId);
    Task<IList<Schedule>> ListSchedules();
    Task<SaveData> SaveSchedule(Schedule value);
    Task DeleteSchedule(int scheduleId);
    Task<Schedule?> GetSchedule(int scheduleId);

    /// <summary>
    /// Scheduler startup is a separate step from InitializeServer.
    /// </summary>
    Task InitializeScheduler();

    Task<IList<User>> ListUsers();
    /// <summary>
    /// Separate from ListUsers, so the set of login users may differ from the set of all users.
    /// </summary>
    Task<IList<User>> ListLoginUsers();
    Task<SaveData> SaveUser(User value);
    Task DeleteUser(int userId);
    Task<User?> GetUser(int userId);
    /// <summary>
    /// GetFullUser and GetUser both take the id. GetFullUser is the variant to call when the fuller
    /// user object is required.
    /// </summary>
    Task<User?> GetFullUser(int userId);
    /// <summary>
    /// Returns null when the token resolves to no user.
    /// </summary>
    Task<User?> GetUserFromToken(string token);

    Task<IList<Role>> ListRoles();
    Task<Role?> GetRole(int roleId);
    Task<SaveData> SaveRole(Role value);
    Task DeleteRole(int roleId);

    /// <summary>
    /// SetNewPin takes the PIN itself, while SetNewPassword takes a hash. Never pass a raw password
    /// to SetNewPassword.
    /// </summary>
    Task SetNewPin(int userId, string newPin);
    Task SetNewPassword(int userId, string newPasswordHash);

    /// <summary>
    /// Takes the audit source, so the reset is attributed in the audit trail. The bool result
    /// reports whether the reset happened.
    /// </summary>
    Task<bool> ResetAdminLogin(string newPin, AuditSources auditSource);

    Task<Preset?> GetPresetByCode(string code);
    Task<Cue?> GetCueByCode(string code);
    Task<Schedule?> GetScheduleByCode(string code);
    Task<Sound?> GetSoundByCode(string code);
    Task<Timeline?> GetTimelineByCode(string code);

    /// <summary>
    /// Returns null when the PIN matches no user.
    /// </summary>
    Task<User?> AuthenticatePin(string pin);
    /// <summary>
    /// AuthenticateApi and TryAuthenticateApi have the same signature and both return nullable.
    /// Keep any difference between them in the implementation.
    /// </summary>
    Task<Api?> AuthenticateApi(string apiKey);
    Task<Api?> TryAuthenticateApi(string apiKey);
    /// <summary>
    /// Use is recorded by a separate call after authentication, keyed by the Api id.
    /// </summary>
    Task RecordApiKeyUse(int apiId);

    /// <summary>
    /// CreateApiKey returns a non-null Api, unlike GetApi.
    /// </summary>
    Task<Api> CreateApiKey(string name, ApiTypes type);
    Task<IList<Api>> ListApiKeys();
    Task<Api?> GetApi(int apiId);

    /// <summary>
    /// Holds the latest schedule info string, so a new subscriber can read it without waiting for
    /// the next push.
    /// </summary>
    IObservableWithValue<string> ScheduleInfo { get; }
    IObservable<bool> CustomMenuUpdated { get; }

    /// <summary>
    /// Two overloads: one takes a relative duration, the other an absolute end time.
    /// SnoozeSchedulesUntil exposes the resulting end, and it is null when no snooze is set.
    /// </summary>
    Task SnoozeSchedules(TimeSpan snoozeDuration);
    Task SnoozeSchedules(DateTime snoozeUntil);
    Task ResumeSchedules();

    /// <summary>
    /// Edit-mode marks are set and removed synchronously per schedule id. Each
    /// SetScheduleInEditMode should be paired with a RemoveScheduleFromEditMode.
    /// </summary>
    void RemoveScheduleFromEditMode(int scheduleId);
    void SetScheduleInEditMode(int scheduleId);
    /// <summary>
    /// Local clock the service uses. Compare it with SnoozeSchedulesUntil rather than with the
    /// system clock.
    /// </summary>
    DateTime LocalNow { get; }
    DateTime? SnoozeSchedulesUntil { get; }

    Task<SaveData> SaveApi(Api value);
    /// <summary>
    /// Sits beside ListApiKeys and ListSatelliteUnitApis. This one is unfiltered by the signature.
    /// </summary>
    Task<IList<Api>> ListApis();

    // Type-filtered list for the satellite unit row inside the Open API page (admin-only, separate from the
    // peripheral-device list). Returns only Api keys with Type = SatelliteUnit.
    Task<IList<Api>> ListSatelliteUnitApis();

    // External device monitoring (polled device state; KNX first).
    Task<IList<MonitoredDeviceInfo>> ListMonitoredDevices();
    Task<MonitoredDeviceInfo?> GetMonitoredDevice(int monitoredDeviceId);
    Task<SaveData> SaveMonitoredDevice(MonitoredDeviceInfo value);
    Task DeleteMonitoredDevice(int monitoredDeviceId);

    // The individual GroupAddress / data-point rows inside a multi-GA monitored device (Value Mappings).
    Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributes();
    /// <summary>
    /// Attributes are filtered by the string device key, not the numeric monitored device id.
    /// </summary>
    Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributesForDevice(string deviceKey);
    Task<MonitoredAttributeInfo?> GetMonitoredAttribute(int monitoredAttributeId);
    Task<SaveData> SaveMonitoredAttribute(MonitoredAttributeInfo value);
    Task DeleteMonitoredAttribute(int monitoredAttributeId);

    // Fixture Instances / Zones
    Task DeleteFixtureInstance(int fixtureInstanceId);
    Task<IList<FixtureInstance>> ListFixtureInstances();
    /// <summary>
    /// zoneId is nullable, so null is a legal argument distinct from any zone id.
    /// </summary>
    Task<IList<FixtureInstance>> ListFixtureInstancesInZone(int? zoneId);
    Task<FixtureInstance?> GetFixtureInstance(int fixtureInstanceId);
    /// <summary>
    /// Synchronous code lookups, unlike the Task-based id lookups. Null means no match.
    /// </summary>
    FixtureInstance? GetFixtureInstanceFromCode(string code);
    /// <summary>
    /// Maps fixture instance ids to codes, with a matching map for zones, as dictionaries built per
    /// call.
    /// </summary>
    IDictionary<int, string> GetFixtureInstanceIdToCode();
    IDictionary<int, string> GetZoneIdToCode();
    /// <summary>
    /// Returns null when no profile carries that external id.
    /// </summary>
    Task<int?> GetFixtureProfileIdFromExternalId(string externalId);
    Task<SaveData> SaveFixtureProfile(FixtureProfile value);
    // Save a profile: lets the per-mode #N duplicate rows from the flat editor view
    // through (SaveFixtureProfile collapses them into
    // each mode's per-row Repeat count, a UI-only artifact), renames the modes whose channel count changed in
    // the panel (by stable mode Id — also moving any fixture instances still on the old name), and adjusts the
    // requested fixture instances onto the saved profile (channel offsets / remap guard live in the repository).
    // The batched single-instance entry point — Fixture Copy New is {profile with new Id, original instanceId}.
    Task<SaveData> SaveEditedFixtureProfile(FixtureProfile value, IList<FixtureProfileModeRename> modeRenames);
    Task<IList<FixtureProfile>> ListFixtureProfiles();
    Task<FixtureProfile?> GetFixtureProfile(int fixtureProfileId);
    Task<SaveData> SaveFixtureInstance(FixtureInstance value);
    // Batched single-transaction apply for fixture bulk actions (Group / Add Zone / Remove Zone / Profile Swap
    // / delete from the Fixture Patch dialog) — one SaveFixture call, one FixtureInstanceUpdated event, one
    // SaveChangesAsync. Apply order: deletes → zone creations (in order) → field updates. On a zone conflict the
    // whole transaction is rolled back and newZones have their newly-assigned .Id reset to 0 so a retry doesn't
    // hit a duplicate-key error on insert.
    Task<FixtureBatchSaveResult> SaveFixtureInstances(IList<FixtureInstance> values, IList<int> deleteFixtureInstanceIds, IList<Zone> newZones);

    // Thin bulk-delete wrapper for the Fixture Instance page Ctrl/Shift-click flow. Chunked internally to keep
    // EF's SaveChanges change-tracker bookkeeping off a lock-wait edge; returns the ids that were removed and
    // fires a single FixtureInstanceUpdated for the batch.
    Task<IReadOnlyList<int>> DeleteFixtureInstances(IReadOnlyCollection<int> fixtureInstanceIds);

    // Bulk enable / disable for the Fixture Patch dialog Ctrl+E / Ctrl+R. One SELECT + one UPDATE; only rows whose
    // Enabled actually changes are written. Returns (ids whose Enabled value actually changed — so fixture
    // controls get the fresh value, no-op ids skipped; count of rows that actually changed).
    Task<(IReadOnlyList<int> updatedIds, int updated)> SetFixtureInstancesEnabled(IReadOnlyCollection<int> fixtureInstanceIds, bool enabled);

    // Replaces a fixture's stored per-channel intensity trims (one fader value per master intensity channel) — our
    // CSV carrier preserves trims we can't yet express in the profile model. Returns the trims actually stored
    // (padded/reconciled to the channel count) so callers can rebroadcast.
    Task<double[]> SaveFixtureIntensityTrims(int fixtureInstanceId, IReadOnlyList<double> trims);
    /// <summary>
    /// Fixture profiles are deleted by id. Fixture instances have their own delete members.
    /// </summary>
    Task DeleteFixtureProfile(int fixtureProfileId);

    Task<IList<Zone>> ListZones();
    Task<Zone?> GetZone(int zoneId);
    Zone? GetZoneFromCode(string code);
    Task<SaveData> SaveZone(Zone value);
    Task DeleteZone(int zoneId);
    Task DeleteApi(int apiId);

    // Fixture Profile Import
    Task<string?> ExportFixtureProfile(int fixtureProfileId);
    /// <summary>
    /// Takes profile content as a string. The file-based importers below take a file name instead.
    /// </summary>
    Task<int> ImportFixtureProfile(string content);
    Task SaveSystemState();
    /// <summary>
    /// Returns null when no system state has been saved.
    /// </summary>
    Task<SystemStateVersion1?> GetSavedSystemState();
    Task<string> GetNextFixtureInstanceCode();
    /// <summary>The highest universe used by fixtures of this profile and personality; -1 when there are none.</summary>
    Task<int> GetLastCosmosId(int fixtureProfileId, string personality);

    /// <summary>
    /// Each format-specific importer takes a file name and returns an int.
    /// </summary>
    Task<int> ImportLightkeyProfile(string filename);
    Task<int> ImportDaslightProfile(string filename);
    Task<int> ImportJsonProfile(string filename);
    Task<int> ImportGdtfProfile(string filename);
    Task<int> ImportD4Profile(string filename);
    // Dispatches a fixture-profile file to whichever importer claims its extension. Returns null if no importer
    // recognises the file.
    Task<FixtureProfileImportResult?> ImportFixtureProfileFromFile(string filename);

    /// <summary>
    /// Every parameter after filename is optional. channelStart and channelEnd are nullable, so
    /// null leaves that bound unset; moveContentFile defaults to false.
    /// </summary>
    Task<Cue?> ImportCue(string filename, string? name = null, IFileReader? fileReader = null, string? externalId = null, int? channelStart = null, int? channelEnd = null, bool moveContentFile = false);
    Task<SaveData> ImportSound(string filename, string? name = null, bool moveContentFile = false);
    /// <summary>
    /// The stream overload needs the original file name, since the stream carries none.
    /// </summary>
    Task<SaveData> ImportSoundFromStream(string originalFileName, Stream content);

    /// <summary>
    /// Returns a string for the given destination type.
    /// </summary>
    Task<string> CreateBackup(BackupDestinationTypes destinationType);

    /// <summary>
    /// Creates a backup and returns the resulting stream + suggested download filename.
    /// Local destination leaves the file on disk (caller is responsible for cleanup);
    /// Cloud destination uploads to the configured cloud endpoint and the returned stream
    /// is the in-memory backup buffer.
    /// </summary>
    Task<BackupInfoFiles?> CreateBackupStream(BackupDestinationTypes destinationType);

    /// <summary>
    /// Uploads the configured backup stream (BackupUtility.BackupStream; held unencrypted in RAM when
    /// SetBackupStreamPath is blank). Fails if no backup is present, no API key is configured, the server rejects
    /// the request, or the post exceeds the server's cap.
    /// </summary>
    Task<string> CreateCloudBackup();

    /// <summary>
    /// Not-a-guarantee budget for the on-demand "z-of-x" backup PostSize/Progress indicator —
    /// compressed-size floor + uncompressed recordset data + 10% padding (one walk of the same
    /// tunable BackupDataSet set BackupUtility writes). Returns (estimate, recordsetSizeAccurate,
    /// dataSetCount) for the caller to surface.
    /// </summary>
    Task<(long estimate, long size, int count)> EstimateBackup();

    /// <summary>
    /// Drops any pooled open SQLite connections (SqliteConnection.ClearAllPools) then copies the .db file
    /// to <paramref name="destinationFolder"/> (created if missing), returning the written path. Use right
    /// after TakeAppPausedAction has paused and confirmed every server conversation (handleResponses loop,
    /// UDP listener, VNC, plugin sends, etc.) has quiesced. Despite the low-level name this is safe —
    /// the source is copied with AllowWrite semantics and the destination is a brand-new sibling path,
    /// so no live lock is taken against the live database file itself.
    /// </summary>
    Task<string> CreateDatabaseSnapshot(string destinationFolder);

    /// <summary>
    /// Returns null when no preset has that id.
    /// </summary>
    Task<Preset?> GetPreset(int presetId);

    /// <summary>
    /// Live levels, read and written synchronously. The Fade* members change them over a duration
    /// instead.
    /// </summary>
    double MasterDimmer { get; set; }
    double MasterVolume { get; set; }
    /// <summary>
    /// Read-only map from int to int. Callers get the dictionary, not a setter.
    /// </summary>
    IDictionary<int, int> ControlSurfaceActiveBanks { get; }
    double FixtureControlRed { get; set; }
    double FixtureControlGreen { get; set; }
    double FixtureControlBlue { get; set; }

    Task<FixtureControlData?> GetFixtureControlData(int fixtureInstanceId);

    /// <summary>
    /// Zone dimmer is read and set synchronously per zone id. FadeZoneDimmer is the timed version.
    /// </summary>
    double GetZoneDimmer(int zoneId);
    void SetZoneDimmer(int zoneId, double value);
    Task<FixtureState> GetFixtureState();

    /// <summary>
    /// duration is nullable. Null is a value callers may pass here, not the same as a zero
    /// duration.
    /// </summary>
    Task FadeMasterDimmer(Milliseconds? duration, double destination);
    Task FadeZoneDimmer(int zoneId, Milliseconds? duration, double destination);
    Task FadeFixtureControl(int fixtureInstanceId, Milliseconds? duration, FixtureModifier target);

    Task FadeToState(Milliseconds? duration, FixtureState destination);
    /// <summary>
    /// Defaults: no duration, no toggle, dimmerScale 1.0 and no sceneDimmer. With a scale of 1.0
    /// the scale changes nothing.
    /// </summary>
    Task FadeToPreset(int presetId, Milliseconds? duration = default, bool isToggle = false, double dimmerScale = 1.0, double? sceneDimmer = default);
    /// <summary>Plays a stored preset for the editor's preview.</summary>
    Task PreviewPreset(int presetId, int? fadeDurationMS);
    /// <summary>Fades the fixtures to preset entries not saved yet, for the editor's preview.</summary>
    Task PreviewPresetNew(List<PresetEntry> entries, int? fadeDurationMS);

    /// <summary>
    /// Applies an on-demand dimmer scale (normalized 0..1) to the currently-running Flash Preset pass identified by
    /// <paramref name="presetCode"/>. No-op when no Flash Preset with matching
    /// code is active. Permanent only while held (after-touch dimmer state is not persisted; matches Momentary Dimmer).
    /// </summary>
    Task ApplyFlashAfterTouch(string presetCode, double dimmerScale);

    /// <summary>
    /// Each overload pair sets the effect by generator type or by stored effect id. The generator
    /// type is nullable.
    /// </summary>
    Task SetGlobalEffect(GeneratorType? effect);
    Task SetZoneEffect(int zoneId, GeneratorType? effect);
    Task SetGlobalEffect(int effectId);
    Task SetZoneEffect(int zoneId, int effectId);
    /// <summary>
    /// Returns a nullable int. Callers must handle null, which they get with no value.
    /// channelOffset defaults to 0 and every other option defaults to null or false.
    /// </summary>
    Task<int?> PlayCue(int cueId, int? loop = null, Milliseconds? fadeInDuration = null, Milliseconds? fadeOutDuration = null, int channelOffset = 0, bool isToggle = false, Milliseconds? startPos = null, double? faderLevel = null);
    Task<int?> PlaySound(int soundId, int? loop = null, Milliseconds? fadeInDuration = null, Milliseconds? fadeOutDuration = null, Speakers? speakers = null, bool isToggle = false, Milliseconds? startPos = null, double? faderLevel = null);
    /// <summary>
    /// options is fully qualified to the Models namespace to pick that TimelinePlayOptions.
    /// </summary>
    Task<int?> PlayTimeline(int timelineId, Milliseconds? startPos = null, JalneTec.RalriTia.Models.TimelinePlayOptions? options = null);

    /// <summary>
    /// forceSendBlackout defaults to false.
    /// </summary>
    Task StopFilePlayback(bool forceSendBlackout = false);
    Task StopAll();

    /// <summary>
    /// The current state is also pushed through CurrentStateChanged, which keeps the latest value.
    /// </summary>
    CurrentServerState CurrentServerState { get; }
    IObservableWithValue<CurrentServerState> CurrentStateChanged { get; }
    /// <summary>
    /// Emits a string on each content change.
    /// </summary>
    IObservable<string> ContentChanged { get; }

    /// <summary>
    /// Default fade durations are in milliseconds, as the MS suffix shows, and loop counts are
    /// plain ints. All are read-write.
    /// </summary>
    int DefaultFadeDurationMS { get; set; }
    int DefaultEffectFadeDurationMS { get; set; }
    int DefaultCueFadeInDurationMS { get; set; }
    int DefaultCueFadeOutDurationMS { get; set; }
    int DefaultSoundFadeInDurationMS { get; set; }
    int DefaultSoundFadeOutDurationMS { get; set; }
    int DefaultCueLoop { get; set; }
    int DefaultSoundLoop { get; set; }

    void UpdateGlobalFixtureControl(FixtureModifier fixtureModifier);
    /// <summary>
    /// source is required. preserveMode defaults to false. The overload that takes a code offers
    /// neither preserveMode nor a default for it.
    /// </summary>
    void UpdateFixtureControl(int fixtureInstanceId, FixtureModifier fixtureModifier, string source, bool preserveMode = false);
    void UpdateFixtureControl(string fixtureInstanceCode, FixtureModifier fixtureModifier, string source);
    /// <summary>
    /// requestObject is optional, and the result is untyped and nullable, so callers cast by
    /// cueProcessType.
    /// </summary>
    Task<object?> ProcessCue(Cue cue, CueProcessTypes cueProcessType, object? requestObject = null);

    /// <summary>
    /// Nullable. Null means no input trigger is set for recording.
    /// </summary>
    int? RecordInputTriggerId { get; set; }
    bool LivePreview { get; set; }
    StreamPortTypes InputPortType { get; set; }

    Task ApplyRoutingConfig();
    Task Shutdown();

    Task<IList<InputMapping>> ListInputMappings();
    Task<InputMapping?> GetInputMapping(int inputMappingId);
    /// <summary>
    /// Save is separate from ValidateInputMapping, so call validate first to catch a loop before
    /// persisting.
    /// </summary>
    Task<SaveData> SaveInputMapping(InputMapping value);
    // Throws on a detected routing loop.
    Task ValidateInputMapping(InputMapping value);
    /// <summary>
    /// Returns the edges that form loops. An empty list means none were found.
    /// </summary>
    Task<IReadOnlyList<InputRoutingGraph.Edge>> GetInputRoutingLoops();
    Task DeleteInputMapping(int inputMappingId);

    /// <summary>
    /// Looked up by plugin name, not by installed-plugin code. Null means there is no value.
    /// </summary>
    Task<GenericValueSetting?> GetPluginSettingsValue(string pluginName);

    /// <summary>
    /// The whole menu list is read and saved as a unit. The get may return null rather than an
    /// empty list.
    /// </summary>
    Task<IList<CustomMenu>?> GetCustomMenus();
    Task<bool> SaveCustomMenus(IList<CustomMenu> value);

    Task<IList<Panel>> GetPanels();
    Task<Panel?> GetPanelByCode(string code);
    Task<SaveData> SavePanel(Panel panel);
    /// <summary>
    /// Delete and replace return bool rather than throwing when there is no outcome to report.
    /// </summary>
    Task<bool> DeletePanel(int panelId);
    Task<bool> ReplacePanelDocument(int panelId, Stream input, CancellationToken cancellationToken = default);

    /// <summary>
    /// Fires with a panel code whenever Web Client Panel Builder software saves or deletes a web-client-panel.
    /// </summary>
    IObservable<string> PanelUpdated { get; }

    /// <summary>
    /// ExportPanel writes to the caller's stream. The caller owns that stream and its disposal.
    /// </summary>
    Task<JalneTec.RalriTia.Panels.PanelExportResult> ExportPanel(Panel panel, Stream output, CancellationToken cancellationToken = default);
    /// <summary>
    /// createdUserId is nullable, so an import may carry no creating user.
    /// </summary>
    Task<Panel> ImportPanel(Stream input, int? createdUserId, CancellationToken cancellationToken = default);

    /// <summary>
    /// Returns whether the restore succeeded.
    /// </summary>
    Task<bool> RestoreBackup(string backupFilename);
    /// <summary>
    /// The id is nullable. Null is accepted distinctly from any specific id.
    /// </summary>
    Task<string> CreatePresetBackup(int? presetId = null);
    Task<string> CreateCueBackup(int? cueId = null);
    Task<string> CreateSoundBackup(int? soundId = null);

    /// <summary>
    /// Files are addressed by folder enum, subfolder and file name. MoveUserFile changes only the
    /// folder enum.
    /// </summary>
    Task<IList<UserFile>> ListUserFiles(UserFolders userFolder, string subFolder);
    Task DeleteUserFile(UserFolders userFolder, string subFolder, string filename);
    Task<string> GetUserFilePath(UserFolders userFolder, string subFolder, string filename);
    Task<string> GetUserFolder(UserFolders userFolder, string subFolder);
    Task RenameUserFile(UserFolders userFolder, string subFolder, string filename, string newFilename);
    Task MoveUserFile(UserFolders userFolder, string subFolder, string filename, UserFolders newUserFolder);
    /// <summary>
    /// Returns a long from the content stream.
    /// </summary>
    Task<long> SaveUserFile(UserFolders userFolder, string subFolder, string fileName, Stream content);

    /// <summary>
    /// includeDisabled defaults to false.
    /// </summary>
    Task<HashSet<string>> GetAllFixtureFunctions(bool includeDisabled = false);
    Task<HashSet<string>> GetFixtureFunctions(int fixtureInstanceId);
    Task<HashSet<string>> GetFixtureFunctions(string fixtureInstanceCode);

    /// <summary>
    /// Returns a newly generated password. SetVncPassword takes no arguments, so it sets the value
    /// on its own.
    /// </summary>
    string GenerateNewVncPassword();

    Task<int> GetPresetCount();
    Task<int> GetCueCount();
    Task<int> GetSoundCount();
    Task<int> GetTimelineCount();
    Task<int> GetInputTriggerCount();
    Task<int> GetOutputEventCount();
    /// <summary>
    /// Count members run as separate queries. A total built from several of them is not taken in
    /// one read.
    /// </summary>
    Task<int> GetFixtureCount();

    bool HasCustomMenus { get; }

    string? VncPassword { get; }
    WebStatusModel WebStatusModel { get; }

    // Cue Fade Masks
    Task<IList<CueFadeMask>> ListCueFadeMasks();
    Task<CueFadeMask?> GetCueFadeMask(int cueFadeMaskId);
    Task<SaveData> SaveCueFadeMask(CueFadeMask value);
    Task DeleteCueFadeMask(int cueFadeMaskId);
    Task UpdateCueFadeMask(IDictionary<int, bool[]> usedChannels);

    // Channel Rules (legacy engine)
    Task<IList<ChannelRule>> ListChannelRules();
    Task<ChannelRule?> GetChannelRule(int channelRuleId);
    Task<SaveData> SaveChannelRule(ChannelRule value);
    Task DeleteChannelRule(int channelRuleId);
    Task<SaveData> CloneChannelRule(int sourceId);

    // Geometries
    Task<IList<VisualizerView>> ListVisualizerViews();
    Task<VisualizerView?> GetVisualizerView(int visualizerViewId);
    Task<SaveData> SaveVisualizerView(VisualizerView value);
    Task DeleteVisualizerView(int visualizerViewId);
    Task SaveVisualizerPlacements(int visualizerViewId, IList<VisualizerPlacement> placements);

    // Panel Layout (Pixel- and Shape-Based Panels) — like placements, the full replacement object list for one view.
    Task SaveVisualizerObjects(int visualizerViewId, IList<VisualizerObject> objects);

    // Visualizer Photos — background images keyed by photo filename (kept off SystemState.xml
    // so the version counter only triggers on real layout changes).
    Task<string> SaveVisualizerViewPhoto(int visualizerViewId, string extension, Stream content);
    Task DeleteVisualizerViewPhoto(int visualizerViewId);
    string GetVisualizerPhotoFullFileName(string photoFileName);

    /// <summary>One-shot fade-out used by Web Client's Update Control Values wire-off
    /// window. Drives the same engine path as the legacy "trigger Black preset on a
    /// Control Value" wire-off — calls StopStreams on the fixture cue player for the
    /// requested duration — but bypasses preset resolution, fixture-control polling,
    /// and any zone/playback restrictions so the wired Control Values always go dark
    /// during the fixture-update wait.</summary>
    Task FadeOutCue(Milliseconds? fadeOutDuration);

    Task FadeOutSound(Milliseconds? fadeOutDuration);

    Task StopSoundPlayback();

    void SetVncPassword();

    Task CheckDatabase();
    /// <summary>
    /// Returns a string for the started job. The first overload takes an optional completedResult;
    /// the second takes its result from the task's string.
    /// </summary>
    string ExecuteBackgroundJob(JobTypes jobType, string signalConnectionId, Func<CancellationToken, Task> task, string? completedResult = null);
    string ExecuteBackgroundJob(JobTypes jobType, string signalConnectionId, Func<CancellationToken, Task<string>> task);
    void UpdateAudioManager();

    /// <summary>
    /// Returns a nullable token. The other web recorder members key on that token and take a fresh
    /// connection id through UpdateWebRecorderConnectionId.
    /// </summary>
    Task<string?> ActivateWebRecorder(string connectionId);
    bool IsWebRecorderActive(string token);
    void ReleaseWebRecorder(string? token = null);
    void UpdateWebRecorderConnectionId(string token, string connectionId);
    void TouchWebRecorderToken(string token);
    /// <summary>
    /// Returns either a cue or an error string. Check both, since either may be null.
    /// </summary>
    Task<(Cue? Cue, string? Filename)> SaveRecorderCue();
    /// <summary>
    /// dmxData maps an int key to raw bytes. Name, external id and channel bounds are optional.
    /// </summary>
    Task<Cue?> SaveCueSnapshot(IDictionary<int, byte[]> dmxData, string? name = null, string? externalId = null, int? channelStart = null, int? channelEnd = null);
    /// <summary>
    /// Null when no dynamic cue id is remembered. Clearing sets it back to that state.
    /// </summary>
    int? LastSavedDynamicCueId { get; }
    void RememberSavedDynamicCue(int cueId);
    void ClearLastSavedDynamicCue();
    Task TestPlayPauseLastSavedDynamicCue();
    Task TestRestartLastSavedDynamicCue();
    string? CurrentRecorderToken { get; }
    /// <summary>
    /// Read-write flag on the service.
    /// </summary>
    bool SchedulerBlocked { get; set; }

    Task<IList<InputTrigger>> ListInputTriggers();
    Task<IList<OutputEvent>> ListOutputEvents();
    int? MonitorUniverseId { get; }
    string RecorderMonitorTitle { get; }
    /// <summary>
    /// Tied to a recorder token. A null universeId is passed as a legal value.
    /// </summary>
    void SetRecorderMonitorUniverseId(string token, int? universeId);

    /// <summary>
    /// Returns a nullable token. Release, select and the connection update all key on it.
    /// </summary>
    string? ActivateOutputMonitor(string connectionId);
    void ReleaseOutputMonitor(string token);
    /// <summary>
    /// A null cosmosId is accepted.
    /// </summary>
    void SelectOutputMonitorCosmos(string token, int? cosmosId);
    void UpdateOutputMonitorConnectionId(string token, string connectionId);
    bool IsOutputMonitorActive(string token);

    /// <summary>Acquires the Channel Tester page's output-monitor subscription, returning the token identifying it (or null
    /// if managed licensing is disabled/invalid for a non-admin). Mirrors <see cref="ActivateOutputMonitor"/> for the
    /// test-sender page, which sees ALL sender levels rather than the piggyback-suppressed selected cosmos channels.</summary>
    string? ActivateChannelTester(string connectionId);
    /// <summary>
    /// Releases the token from ActivateChannelTester.
    /// </summary>
    void ReleaseChannelTester(string token);

    /// <summary>Sets which cosmos's sender channels the Channel Tester page shows; null reverts to showing all non-zero levels.</summary>
    void SelectChannelTesterCosmos(string token, int? cosmosId);

    /// <summary>Adds manual level overrides (1-based channel, 0-255 level; null level clears that one override) on top of the
    /// Channel Tester's subscribed/auto levels. Returns false for an inactive token.</summary>
    bool SetChannelTesterLevels(string token, IReadOnlyList<(int channel, byte? level)> levels);

    /// <summary>Clears all manual Channel Tester overrides. Returns false for an inactive token.</summary>
    bool ResetChannelTesterLevels(string token);
    void UpdateChannelTesterConnectionId(string token, string connectionId);
    bool IsChannelTesterActive(string token);

    /// <summary>
    /// take limits how many audits are returned.
    /// </summary>
    Task<IList<Audit>> ListAudits(int take);
    Task<int> GetAuditCount();
    /// <summary>
    /// Returns a non-null id. The two shorter overloads return a nullable id instead, so check for
    /// null.
    /// </summary>
    Task<int> AddAudit(AuditTypes type, AuditSources source, int? userId = null, string? clientIP = null, string? details = null);
    Task<int?> AddAudit(AuditTypes type, string? details = null);
    Task<int?> AddAudit(AuditTypes type, IAuditModel auditModel);
    /// <summary>
    /// Sets the user, source and IP separately from AddAudit, using the same three kinds of value
    /// AddAudit takes.
    /// </summary>
    void SetAuditInfo(int? userId, AuditSources source, string? clientIP);

    Task UpdateSoundDetails(int soundId);

    /// <summary>
    /// Returns a string describing the test of one output event.
    /// </summary>
    Task<string> TestOutputEvent(int outputEventId);

    void SetNtpServer();

    Task<IList<ControlSurface>> ListControlSurfaces();
    Task<ControlSurface?> GetControlSurface(int controlSurfaceId);
    Task<SaveData> SaveControlSurface(ControlSurface value);
    Task DeleteControlSurface(int controlSurfaceId);

    Task<IList<OscClient>> ListOscClients();
    Task<OscClient?> GetOscClient(int oscClientId);
    Task<SaveData> SaveOscClient(OscClient value);
    Task DeleteOscClient(int oscClientId);

    /// <summary>
    /// Client addresses that were tracked as connected when Rallara last shut
    /// down, read from the persisted OscConnectedClients setting at startup.
    /// Used by OscControlSurfaceService to send the offline state-off for any
    /// surface referencing one of those addresses whose OscClient row was
    /// since deleted or renamed. Empty after the first normal quit
    /// (OscConnectedClients cleared), so this only kicks in for crashes / hard
    /// kills / forced OS shutdowns.
    /// </summary>
    IReadOnlyList<OscConnectedClient> LastPersistedConnectedOscClients { get; }

    bool UpdateExternalDisplay { get; set; }

    /// <summary>
    /// origin is required on process and optional on release. callerSurfaceId and scriptContext
    /// default to null.
    /// </summary>
    Task ProcessTriggerAction(TriggerActionBase action, string origin, int? callerSurfaceId = null, ScriptInvocation? scriptContext = null);
    Task ProcessTriggerRelease(TriggerActionBase action, string? origin = null);
    /// <summary>
    /// Takes a preset code and a fade in whole milliseconds, not the Milliseconds type.
    /// </summary>
    Task StartFlashPresetAsync(string presetCode, int fadeInMs);

    /// <summary>
    /// Cache startup is a separate call from InitializeServer.
    /// </summary>
    Task InitializeCache();

    /// <summary>
    /// True when there are no cues, sounds, presets, timelines, input triggers, output events, or fixture instances in the database.
    /// </summary>
    bool EmptyDatabase { get; }

    /// <inheritdoc cref="EmptyDatabase"/>
    IObservableWithValue<bool> EmptyDatabaseChanged { get; }

    /// <summary>
    /// Stops timelines only. StopAll is the broader call.
    /// </summary>
    Task StopAllTimelines();

    void TriggerWebClientUpdate();

    /// <summary>
    /// Returns null when no details can be read for the file.
    /// </summary>
    Task<BackupData?> GetBackupDetails(string file);
    Task<BackupRestoreInfo?> GetBackupRestoreInfo(string file);

    /// <summary>
    /// Needs the backup file name plus the inner file name and folder. Null means no item was
    /// imported.
    /// </summary>
    Task<Cue?> ImportBackupCue(string backupFilename, string fileName, string folder);
    Task<Sound?> ImportBackupSound(string backupFilename, string fileName, string folder);

    (int count, long totalSize) DeleteOldDeletedFiles(DateTime deleteBefore);
    /// <summary>
    /// Returns the number of records deleted before the cutoff.
    /// </summary>
    Task<int> DeleteOldDeletedRecords(DateTime deleteBefore);

    Task<SaveData> CloneCueFadeMask(int sourceId);
    Task<SaveData> CloneTimeline(int sourceId);
}
