using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;
using static JalneTec.RalriTia.BusinessObject.EffectGenerator;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JalneTec.RalriTia.Services.LinkedUnits;

namespace JalneTec.RalriTia.Interfaces
{
    /// <summary>
    /// The remotable service contract for the DMX host. Remoting implementations and proxies
    /// are generated from it.
    /// </summary>
    [GenerateRemoting]
    public interface IServerOperations
    {
        // Next cue/sound code helpers
        Task<string> GetNextCueCode();
        /// <summary>
        /// Each member here is also emitted into the generated remoting proxies, so changing a
        /// name, parameter list or return type changes the wire contract for every client along
        /// with the host. The count variant returns an exact number, while the HasAny form only
        /// answers whether at least one cue exists.
        /// </summary>
        Task<int> GetCueCount();
        Task<bool> HasAnyCues();
        /// <summary>
        /// This only tells whether any sound exists; use GetSoundCount when the number itself is
        /// needed.
        /// </summary>
        Task<bool> HasAnySounds();

        // Cue / Sound fetch
        Task<SaveData> CloneCue(int sourceId);
        Task<Cue> GetCue(int cueId);
        Task<Cue> GetCueByCode(string code);
        Task<SaveData> SaveCue(Cue value);
        Task<Sound> GetSound(int soundId);
        Task<Sound> GetSoundByCode(string code);
        Task<SaveData> SaveSound(Sound value);
        Task<Timeline> GetTimelineByCode(string code);
        Task<Preset> GetPresetByCode(string code);

        // Lists for show-device push
        Task<IList<Preset>> ListPresets(string searchPattern, bool includeContent, bool excludeOnlyAdminItems);
        Task<IList<Output>> ListOutputs();
        Task<OutputEvent> GetOutputEventByCode(string code);
        /// <summary>
        /// The result is a string rather than a status value, so callers receive whatever text the
        /// host produces for the activation.
        /// </summary>
        Task<string> ActivateOutputEvent(string code, OutputEventOperation operation);
        Task<IList<OutputEvent>> ListOutputEvents();
        Task<IList<InputTrigger>> ListInputTriggers();
        Task<IList<InputMapping>> ListInputMappings();
        Task<IList<CueFadeMask>> ListCueFadeMasks();
        Task<IList<ChannelRule>> ListChannelRules();
        Task<IList<Schedule>> ListSchedules();
        /// <summary>
        /// The snooze lasts until the given moment; the host does not derive the end time from a
        /// duration.
        /// </summary>
        Task AddSnoozedSchedule(DateTime until);
        Task ResumeSnoozedSchedules();
        /// <summary>
        /// The caller passes the current time rather than the host reading its own clock. A null
        /// result means no snooze is in effect at that moment.
        /// </summary>
        Task<DateTime?> GetScheduleSnooze(DateTime now);

        /// <summary>
        /// This returns null when no fixture profile matches the external id, so callers must
        /// handle a missing mapping.
        /// </summary>
        Task<int?> GetFixtureProfileIdFromExternalId(string externalId);

        // Users & API keys
        Task<User?> GetUser(int userId);
        Task<User?> GetUserFromToken(string token);
        Task<IList<User>> ListLoginUsers();
        Task<Role?> GetRole(int roleId);
        Task<IList<Api>> ListApis(bool? remoteControl);
        /// <summary>
        /// A null result means the PIN did not match any user.
        /// </summary>
        Task<User?> AuthenticatePin(string pin);
        Task<Api?> AuthenticateApi(string apiKey);
        /// <summary>
        /// This has the same signature and nullable result as AuthenticateApi; the two differ only
        /// in their host-side implementation.
        /// </summary>
        Task<Api?> TryAuthenticateApi(string apiKey);
        Task RecordApiKeyUse(int apiId);
        Task<Api> CreateApiKey(string name, ApiTypes type);
        Task<IList<Api>> ListApiKeys();
        Task SetNewPin(int userId, string newPin);
        Task SetNewPassword(int userId, string newPasswordHash);
        /// <summary>
        /// This returns a bool, so a reset that does not happen is reported through the result
        /// rather than an exception. The audit source records which channel requested the reset.
        /// </summary>
        Task<bool> ResetAdminLogin(string newPin, AuditSources auditSource);

        // Control surfaces
        Task<IList<ControlSurface>> ListControlSurfaces();
        Task<ControlSurface?> GetControlSurface(int controlSurfaceId);
        Task<SaveData> SaveControlSurface(ControlSurface value);
        Task DeleteControlSurface(int controlSurfaceId);
        Task<IList<OscClient>> ListOscClients();
        Task<OscClient?> GetOscClient(int oscClientId);
        Task<SaveData> SaveOscClient(OscClient value);
        Task DeleteOscClient(int oscClientId);
        Task<IList<MonitoredDeviceInfo>> ListMonitoredDevices();
        Task<MonitoredDeviceInfo?> GetMonitoredDevice(int monitoredDeviceId);
        Task<SaveData> SaveMonitoredDevice(MonitoredDeviceInfo value);
        Task DeleteMonitoredDevice(int monitoredDeviceId);
        Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributes();
        Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributesForDevice(string deviceKey);
        Task<MonitoredAttributeInfo?> GetMonitoredAttribute(int monitoredAttributeId);
        Task<SaveData> SaveMonitoredAttribute(MonitoredAttributeInfo value);
        Task DeleteMonitoredAttribute(int monitoredAttributeId);
        /// <summary>
        /// take limits how many audit rows are returned; pair it with GetAuditCount to learn
        /// whether more exist.
        /// </summary>
        Task<IList<Audit>> ListAudits(int take);
        Task<int> GetAuditCount();
        /// <summary>Hard-deletes soft-deleted rows dated before the cutoff; returns the count removed.</summary>
        Task<int> DeleteSoftDeleted(DateTime deleteBefore);

        Task<Output?> GetOutput(int outputId);
        Task<Output?> GetOutputByCode(string code);
        Task<string> GetNextOutputCode();
        Task<SaveData> SaveOutput(Output value);
        Task DeleteOutput(int outputId);

        Task<IList<Zone>> ListZones();
        Task<Zone?> GetZone(int zoneId);
        Task<string> GetNextZoneCode();
        Task<SaveData> SaveZone(Zone value);
        Task DeleteZone(int zoneId);

        Task<IList<Effect>> ListEffects();
        Task<Effect?> GetEffect(int effectId);
        Task<Effect?> GetEffectByCode(string code);
        Task<string> GetNextEffectCode();
        Task<SaveData> SaveEffect(Effect value);
        Task DeleteEffect(int effectId);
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
        Task<SaveData> CloneColorPaletteGroup(int sourceId);
        /// <summary>
        /// Palettes and groups are imported in a single call, so any cross-references between them
        /// are carried together. The returned strings are per-import messages.
        /// </summary>
        Task<IList<string>> ImportColorPalettes(IList<ColorPalette> palettes, IList<ColorPaletteGroup> groups);

        Task<IList<MusicShow>> ListMusicShows();
        Task<MusicShow?> GetMusicShow(int musicShowId);
        Task<MusicShow?> GetMusicShowByCode(string code);
        Task<string> GetNextMusicShowCode();
        Task<SaveData> SaveMusicShow(MusicShow value);
        Task DeleteMusicShow(int musicShowId);
        Task<SaveData> CloneMusicShow(int sourceId);

        Task<InputMapping?> GetInputMapping(int inputMappingId);
        Task<SaveData> SaveInputMapping(InputMapping value);
        Task DeleteInputMapping(int inputMappingId);

        Task<User?> GetFullUser(int userId);
        Task<IList<User>> ListUsers();
        Task<SaveData> SaveUser(User value);
        Task DeleteUser(int userId);
        Task<IList<Role>> ListRoles();
        Task<SaveData> SaveRole(Role value);
        Task DeleteRole(int roleId);

        Task<Api?> GetApi(int apiId);
        Task<SaveData> SaveApi(Api value);
        Task DeleteApi(int apiId);

        Task<InputTrigger?> GetInputTrigger(int inputTriggerId);
        Task<string> GetNextInputTriggerCode();
        Task<SaveData> SaveInputTrigger(InputTrigger value);
        Task DeleteInputTrigger(int inputTriggerId);
        Task<int> GetInputTriggerCount();
        Task<bool> HasAnyInputTriggers();

        Task<OutputEvent?> GetOutputEvent(int outputEventId);
        Task<string> GetNextOutputEventCode();
        Task<SaveData> SaveOutputEvent(OutputEvent value);
        Task DeleteOutputEvent(int outputEventId);
        Task<int> GetOutputEventCount();
        Task<bool> HasAnyOutputEvents();
        Task<string> TestOutputEvent(int outputEventId);

        Task<ControlValue?> GetControlValue(int controlValueId);
        Task<ControlValue?> GetControlValueByCode(string code);
        Task<IList<ControlValue>> ListControlValues();
        Task<string> GetNextControlValueCode();
        Task<SaveData> SaveControlValue(ControlValue value);
        Task DeleteControlValue(int controlValueId);
        /// <summary>
        /// Applies a control value command (web API, inbound OSC) for the given code.
        /// </summary>
        Task ApplyControlValue(ControlValueCommandKind kind, string? code, ControlValueOperation? operation,
                               string? text, double? number, double? extra, bool flag, string origin);

        Task<Script?> GetScript(int scriptId);
        Task<Script?> GetScriptByCode(string code);
        Task<IList<Script>> ListScripts();
        Task<string> GetNextScriptCode();
        Task<SaveData> SaveScript(Script value);
        Task DeleteScript(int scriptId);
        /// <summary>
        /// This returns null when no store exists yet. The matching save method takes a non-null
        /// json string.
        /// </summary>
        Task<string?> GetScriptStoreJson(int scriptId);
        Task SaveScriptStoreJson(int scriptId, string json);

        // Installed-plugin registry
        Task<InstalledPlugin> RegisterInstalledPlugin(InstalledPlugin value);
        Task<IList<InstalledPlugin>> ListInstalledPlugins();
        /// <summary>
        /// Settings and state are held as separate JSON blobs keyed by plugin code, and each getter
        /// returns null when nothing has been stored.
        /// </summary>
        Task<string?> GetInstalledPluginSettingsJson(string code);
        Task SaveInstalledPluginSettingsJson(string code, string json);
        Task<string?> GetInstalledPluginStateJson(string code);
        Task SaveInstalledPluginStateJson(string code, string json);
        Task SetInstalledPluginAvailableVersion(string code, string availableVersion);
        /// <summary>
        /// autoUpdate is nullable, which gives three states: on, off, and null.
        /// </summary>
        Task SetInstalledPluginAutoUpdate(string code, bool? autoUpdate);
        Task SetInstalledPluginEnabled(string code, bool enabled);
        Task DeleteInstalledPlugin(string code);

        Task<Schedule?> GetSchedule(int scheduleId);
        Task<Schedule?> GetScheduleByCode(string code);
        Task<string> GetNextScheduleCode();
        Task<SaveData> SaveSchedule(Schedule value);
        Task DeleteSchedule(int scheduleId);
        Task<SaveData> CloneSchedule(int sourceId);

        Task<Timeline?> GetTimeline(int timelineId);
        Task<string> GetNextTimelineCode();
        Task<int> GetTimelineCount();
        Task<bool> HasAnyTimelines();
        /// <summary>
        /// A null searchPattern is allowed here.
        /// </summary>
        Task<IList<Timeline>> ListTimelines(string? searchPattern, bool excludeOnlyAdminItems);
        Task<SaveData> SaveTimeline(Timeline value);
        Task DeleteTimeline(int timelineId);
        Task<SaveData> CloneTimeline(int sourceId);

        Task<FixtureInstance?> GetFixtureInstance(int fixtureInstanceId);
        Task<FixtureProfile?> GetFixtureProfile(int fixtureProfileId);
        Task<string> GetNextFixtureInstanceCode();
        Task<IList<FixtureInstance>> ListFixtureInstances();
        /// <summary>Zone-filtered fixture list. Pass null to get only fixtures with no zone assignment.</summary>
        Task<IList<FixtureInstance>> ListFixtureInstancesInZone(int? zoneId);
        Task<IList<FixtureProfile>> ListFixtureProfiles();
        Task<int> GetFixtureCount();
        Task<SaveData> SaveFixtureProfile(FixtureProfile value);
        /// <summary>
        /// Mode renames travel with the profile so that both are applied in the same save.
        /// </summary>
        Task<SaveData> SaveEditedFixtureProfile(FixtureProfile value, IList<FixtureProfileModeRename> modeRenames);
        Task<SaveData> SaveFixtureInstance(FixtureInstance value);
        /// <summary>
        /// Saves, deletions and new zones are sent together in one call, so a new fixture can
        /// reference a zone created in that same batch.
        /// </summary>
        Task<FixtureBatchSaveResult> SaveFixtureInstances(IList<FixtureInstance> values, IList<int> deleteFixtureInstanceIds, IList<Zone> newZones);
        Task DeleteFixtureInstance(int fixtureInstanceId);
        Task DeleteFixtureProfile(int fixtureProfileId);
        Task<SaveData> CloneFixture(int sourceId);
        /// <summary>
        /// A split can produce several fixtures, so the ids of all resulting fixtures are returned.
        /// </summary>
        Task<int[]> SplitFixture(int sourceId);
        /// <summary>
        /// Several source fixtures are merged into one, and the id of the resulting fixture is
        /// returned.
        /// </summary>
        Task<int> CombineFixtures(int[] sourceIds);
        /// <summary>
        /// The profile is exported as a string, and ImportFixtureProfile accepts that same string
        /// form.
        /// </summary>
        Task<string> ExportFixtureProfile(int fixtureProfileId);
        Task<SaveData> ImportFixtureProfile(string content);

        // Cue fade masks
        Task<CueFadeMask?> GetCueFadeMask(int cueFadeMaskId);
        Task<SaveData> SaveCueFadeMask(CueFadeMask value);
        Task DeleteCueFadeMask(int cueFadeMaskId);
        Task<SaveData> CloneCueFadeMask(int sourceId);

        // Channel rules
        Task<ChannelRule?> GetChannelRule(int channelRuleId);
        Task<SaveData> SaveChannelRule(ChannelRule value);
        Task DeleteChannelRule(int channelRuleId);
        Task<SaveData> CloneChannelRule(int sourceId);

        // Visualizer (fixture-placement views)
        Task<IList<VisualizerView>> ListVisualizerViews();
        Task<VisualizerView?> GetVisualizerView(int visualizerViewId);
        Task<SaveData> SaveVisualizerView(VisualizerView value);
        Task DeleteVisualizerView(int visualizerViewId);
        /// <summary>
        /// The placement list is sent for a whole view in one call.
        /// </summary>
        Task SaveVisualizerPlacements(int visualizerViewId, IList<VisualizerPlacement> placements);
        Task SaveVisualizerObjects(int visualizerViewId, IList<VisualizerObject> objects);
        Task UpdateVisualizerViewPhoto(int visualizerViewId, string? photoFileName);

        Task<IList<SoundLink>> GetSoundUsage(int soundId);
        Task<string> GetNextSoundCode();
        Task<int> GetSoundCount();
        Task<IList<Sound>> ListSounds(string? searchPattern, bool excludeOnlyAdminItems);
        Task DeleteSound(int soundId);
        Task<SaveData> CloneSound(int sourceId);
        Task UpdateSoundDetails(int soundId);
        /// <summary>
        /// soundId is nullable. The same int? pattern is used by CreateCueBackup and
        /// CreatePresetBackup.
        /// </summary>
        Task<string> CreateSoundBackup(int? soundId);
        Task DeleteCue(int cueId);
        Task<IList<Cue>> ListCues(string? searchPattern, bool excludeOnlyAdminItems);
        Task<string> CreateCueBackup(int? cueId);

        Task<Preset?> GetPreset(int presetId);
        /// <summary>The next auto-generated preset code — for pre-filling the New Preset form.</summary>
        Task<string> GetNextPresetCode();
        /// <summary>The copy code for a duplicated preset — for pre-filling the Copy Preset form.</summary>
        Task<string> GetCopyPresetCode(string sourceCode);
        Task<int> GetPresetCount();
        Task<bool> HasAnyPresets();

        Task<bool> HasAnyEnabledFixtures();
        Task<bool> HasAnyFavorites();

        /// <summary>
        /// Sets a playback fader. <paramref name="target"/> selects the family, <paramref name="code"/> the
        /// cue/sound/preset, <paramref name="level"/> the level, <paramref name="origin"/> the causing surface,
        /// <paramref name="loop"/> the cue repeat count.
        /// </summary>
        Task ApplyPlaybackFader(ContinuousActionTarget target, string? code, double level, string? origin, int loop);

        Task MusicModeTurnOn(string? showCode);
        Task MusicModeTurnOff();
        Task MusicModeToggle(string? showCode);
        Task MusicModeSelect(string? showCode);
        /// <summary>
        /// This returns the show after the style change. The save flag chooses between persisting
        /// the change and applying it only to the live show; each of the three style levels is
        /// optional.
        /// </summary>
        Task<MusicShow?> MusicModeSetStyle(string showCode, double? brightness, double? excitement, double? background, bool save);
        /// <summary>
        /// A null colorHex is allowed. fadeInMs is a plain int count of milliseconds rather than
        /// Milliseconds?.
        /// </summary>
        Task MusicStartBlinder(string? colorHex, double brightness, int fadeInMs);
        Task MusicStopBlinder(int fadeOutMs);
        /// <summary>
        /// A null zoneCode is allowed. rateHz is in strobe cycles per second.
        /// </summary>
        Task MusicStartStrobe(string? zoneCode, double rateHz, StrobeShapes shape);
        Task MusicStopStrobe();

        Task<SaveData> SavePreset(Preset value);
        Task DeletePreset(int presetId);
        Task<SaveData> ClonePreset(int sourceId);
        Task<string> CreatePresetBackup(int? presetId);

        // System settings (plugin-bag registry)

        /// <summary>Read one registry row by plugin name, or null/empty if absent.</summary>
        Task<GenericValueSetting?> GetPluginSetting(string pluginName);

        /// <summary>Upsert one registry row by plugin name. Returns the same shape as other Save* methods.</summary>
        Task<SaveData> SavePluginSetting(string pluginName, string value);

        // Custom menu buttons (editor + menu-bar reads)

        /// <summary>List every configured custom-menu button as its persisted action.</summary>
        Task<IList<CustomMenuSettingData>> ListCustomMenuSettings();

        /// <summary>Replace the custom-menu set. Returns one save result per row in the same order.</summary>
        Task<IList<SaveData>> SaveCustomMenuSettings(IList<CustomMenuSettingData> values);

        // Panels

        /// <summary>List every panel, with its controls nested.</summary>
        Task<IList<PanelData>> ListPanels();

        /// <summary>Read one panel by code, with its controls nested.</summary>
        Task<PanelData?> GetPanelByCode(string code);

        /// <summary>Upsert a panel and its controls.</summary>
        Task<SaveData> SavePanel(PanelData value);

        /// <summary>Remove a panel and its controls.</summary>
        Task<bool> DeletePanel(int panelId);

        /// <summary>Back up the whole database to the given destination.</summary>
        Task<string> CreateBackup(BackupDestinationTypes destination);

        /// <summary>
        /// Back up to the given destination and hand back the backup content.
        /// </summary>
        Task<BackupInfoFiles?> CreateBackupStream(BackupDestinationTypes destination);

        /// <summary>Pre-backup size estimate (total bytes + file count) for the progress UI.</summary>
        Task<(long RawSize, long EstimatedCompressedSize, int EstimatedSeconds)> EstimateBackup();

        /// <summary>Back up the whole database to the cloud.</summary>
        Task<string> CloudBackup();

        /// <summary>Write a database snapshot into destinationFolder.</summary>
        Task<string> CreateDatabaseSnapshot(string destinationFolder);

        /// <summary>Fade the master dimmer to destination over duration.</summary>
        Task FadeMasterDimmer(Milliseconds? duration, double destination);

        /// <summary>Fade one zone's dimmer to destination.</summary>
        Task FadeZoneDimmer(int zoneId, Milliseconds? duration, double destination);

        /// <summary>Set the master effect generator (null = clear).</summary>
        Task SetGlobalEffect(GeneratorType? effect);

        /// <summary>Set a zone's effect generator (null = clear).</summary>
        Task SetZoneEffect(int zoneId, GeneratorType? effect);

        /// <summary>
        /// Set the global FX to the effect generator of the given Effect row.
        /// </summary>
        Task SetGlobalEffectById(int effectId);

        /// <summary>Set a zone's FX to the given Effect row's generator — the per-zone counterpart of <see cref="SetGlobalEffectById"/>.</summary>
        Task SetZoneEffectById(int zoneId, int effectId);

        /// <summary>
        /// Fade the fixtures to the given state over duration.
        /// </summary>
        Task FadeToState(Milliseconds? duration, FixtureState destination);

        /// <summary>
        /// duration is optional here, as it is for every fade that takes a Milliseconds?.
        /// dimmerScale and sceneDimmer are optional scaling levels, and isToggle matches the flag
        /// on PlayCue and PlaySound.
        /// </summary>
        Task FadeToPreset(int presetId, Milliseconds? duration, bool isToggle, double? dimmerScale, double? sceneDimmer);

        /// <summary>
        /// Read the current fixture state.
        /// </summary>
        Task<FixtureState> GetFixtureState();

        /// <summary>
        /// Stop file playback across cues and sounds. forceSendBlackout=true additionally sends a
        /// black state.
        /// </summary>
        Task StopFilePlayback(bool forceSendBlackout);

        /// <summary>
        /// StopAll has a wider scope than StopFilePlayback, StopSoundPlayback or StopAllTimelines.
        /// </summary>
        Task StopAll();

        Task StopSoundPlayback();

        Task StopAllTimelines();

        /// <summary>
        /// This returns null when the fixture has no control data.
        /// </summary>
        Task<FixtureControlData?> GetFixtureControlData(int fixtureInstanceId);

        Task<IList<FixtureControlEntry>> ListFixtureControlData();

        /// <summary>
        /// Release the fixture-control (fader) assignment on the given fixtures.
        /// </summary>
        Task ReleaseFixtureControl(int[] fixtureInstanceIds);

        /// <summary>Point-in-time snapshot of every connected DMX device, for the live device-monitor popup.</summary>
        Task<IList<DeviceMonitorEntry>> ListDeviceMonitorEntries();

        /// <summary>
        /// The result is a set, so a function shared by several fixtures appears only once.
        /// includeDisabled also takes functions from disabled fixtures.
        /// </summary>
        Task<HashSet<string>> GetAllFixtureFunctions(bool includeDisabled);
        Task<HashSet<string>> GetFixtureFunctions(int fixtureInstanceId);

        /// <summary>
        /// Apply a modifier to the given fixture.
        /// </summary>
        Task UpdateFixtureControl(int fixtureInstanceId, FixtureModifier modifier);

        /// <summary>
        /// Per-fixture fade to the given modifier over duration.
        /// </summary>
        Task FadeFixtureControl(int fixtureInstanceId, Milliseconds? duration, FixtureModifier target);

        /// <summary>Fade out the browsed cue's running instances.</summary>
        Task FadeOutCue(Milliseconds? fadeOut);
        /// <summary>Fade out the browsed sound's running instances.</summary>
        Task FadeOutSound(Milliseconds? fadeOut);

        /// <summary>
        /// Toggle-off: stop every running instance of a cue, fading out over fadeOut.
        /// </summary>
        Task StopCueIfPlaying(int cueId, Milliseconds? fadeOut);
        /// <summary>Same as <see cref="StopCueIfPlaying"/>, for sounds.</summary>
        Task StopSoundIfPlaying(int soundId, Milliseconds? fadeOut);

        /// <summary>Play cue by Cue ID. Returns the new InstanceID.</summary>
        Task<int?> PlayCue(int cueId, int loop, Milliseconds? fadeIn, Milliseconds? fadeOut, int channelOffset, Milliseconds? startPos, bool isToggle, double? faderLevel);

        /// <summary>Play sound by Sound ID. Returns the new InstanceID.</summary>
        Task<int?> PlaySound(int soundId, int loop, Milliseconds? fadeIn, Milliseconds? fadeOut, Speakers? speakers, Milliseconds? startPos, bool isToggle, double? faderLevel);

        /// <summary>
        /// Start a Timeline. Returns the new InstanceID. See TimelinePlayOptions for
        /// caller-supplied options.
        /// </summary>
        Task<int?> PlayTimeline(int timelineId, Milliseconds? startPos, Models.TimelinePlayOptions? options);
    }
}
