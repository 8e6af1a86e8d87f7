/*
 * Declares an asynchronous data-access contract in which most entity kinds repeat one shape: a
 * List method, a Get by integer id, often a Get by string code, a Save that returns
 * BusinessObject.SaveData, and a Delete by id. Code generation sits beside this through
 * GetNext*Code and GetCopy*Code methods, each returning a string for a new or copied entity. Audit
 * context is the interface's shared state: SetAuditInfo takes a user id, an audit source and a
 * client address, and CurrentAuditInfo exposes an AuditInfo. Apart from those two members, only
 * GetDatabaseSize, BackupDatabase, CloseAllConnections and PrepareForDatabaseReplace are
 * synchronous; every other member returns a Task.
 */
using JalneTec.RalriTia.DataModel;

namespace JalneTec.RalriTia.DataAccess;


/// <summary>
/// Defines the contract for managing JalneTec data, including CRUD operations for
/// outputs, cues, sounds, and timelines.
/// </summary>
public interface IDataManager
{
    /// <summary>
    /// userId is nullable, so an audit context can be set with no user attached, while source and
    /// clientIP are always passed.
    /// </summary>
    void SetAuditInfo(int? userId, BusinessObject.AuditSources source, string clientIP);
    AuditInfo CurrentAuditInfo { get; }
    /// <summary>
    /// Takes the internal ports as named (PluginCode, PluginName) tuples together with a
    /// HostConfig, and returns a plain Task, so no setup result comes back beyond completion or an
    /// exception.
    /// </summary>
    Task InitializeDatabase(
        IEnumerable<(string PluginCode, string PluginName)> internalPorts,
        BusinessObject.HostConfig hostConfig);

    Task<IList<BusinessObject.Output>> ListOutputs();
    /// <summary>
    /// Save takes the whole business object and returns SaveData rather than the entity; most kinds
    /// further down repeat this Save signature.
    /// </summary>
    Task<BusinessObject.SaveData> SaveOutput(BusinessObject.Output value);
    Task DeleteOutput(int outputId);
    Task<BusinessObject.Output> GetOutput(int outputId);
    Task<BusinessObject.Output> GetOutputByCode(string code);

    /// <summary>
    /// The predicate is an expression tree over the DataModel Cue entity, not over the
    /// BusinessObject.Cue that is returned, so filters are written against the stored type;
    /// searchPattern and predicate both default to null, and ListSounds and ListTimelines follow
    /// the same shape.
    /// </summary>
    Task<IList<BusinessObject.Cue>> ListCues(string? searchPattern = null, System.Linq.Expressions.Expression<Func<Cue, bool>>? predicate = null);

    Task<IList<BusinessObject.Sound>> ListSounds(string? searchPattern = null, System.Linq.Expressions.Expression<Func<Sound, bool>>? predicate = null);

    Task<IList<BusinessObject.Timeline>> ListTimelines(string? searchPattern = null, System.Linq.Expressions.Expression<Func<Timeline, bool>>? predicate = null);

    Task<BusinessObject.Cue> GetCue(int cueId);
    Task<BusinessObject.Cue> GetCueByCode(string code);
    Task<BusinessObject.InputTrigger> GetInputTriggerByCode(string code);
    Task<BusinessObject.OutputEvent> GetOutputEventByCode(string code);
    Task<BusinessObject.Schedule> GetScheduleByCode(string code);
    Task<BusinessObject.Sound> GetSoundByCode(string code);
    Task<BusinessObject.Timeline> GetTimelineByCode(string code);
    Task<BusinessObject.Preset> GetPresetByCode(string code);
    Task<BusinessObject.SaveData> SaveCue(BusinessObject.Cue value);
    Task<BusinessObject.SaveData> SaveSound(BusinessObject.Sound value);

    Task<BusinessObject.SaveData> SaveTimeline(BusinessObject.Timeline value);
    Task DeleteCue(int cueId);
    Task DeleteSound(int soundId);

    Task DeleteTimeline(int timelineId);
    /// <summary>
    /// includeContent defaults to false, so a plain call asks for presets without their content;
    /// unlike ListCues, no predicate can be passed here.
    /// </summary>
    Task<IList<BusinessObject.Preset>> ListPresets(string? searchPattern = null, bool includeContent = false);
    Task<BusinessObject.Preset> GetPreset(int presetId);
    Task<BusinessObject.SaveData> SavePreset(BusinessObject.Preset value);
    Task DeletePreset(int presetId);


    /// <summary>
    /// Each GetNext*Code takes no argument and returns a code string for a new entity of that kind.
    /// </summary>
    Task<string> GetNextOutputCode();
    Task<string> GetNextInputTriggerCode();
    Task<string> GetNextOutputEventCode();
    Task<string> GetNextScheduleCode();
    Task<string> GetNextPresetCode();
    Task<string> GetNextCueCode();
    Task<string> GetNextSoundCode();
    Task<string> GetNextTimelineCode();
    Task<string> GetNextZoneCode();
    Task<string> GetNextFixtureInstanceCode();
    /// <summary>
    /// Each GetCopy*Code takes the code of the entity being duplicated as sourceCode and returns a
    /// code string for the copy.
    /// </summary>
    Task<string> GetCopyPresetCode(string sourceCode);
    Task<string> GetCopyCueCode(string sourceCode);
    Task<string> GetCopySoundCode(string sourceCode);
    Task<string> GetCopyTimelineCode(string sourceCode);
    Task<string> GetCopyScheduleCode(string sourceCode);
    Task<string> GetCopyEffectCode(string sourceCode);
    Task<string> GetCopyFixtureInstanceCode(string sourceCode);
    Task<IList<BusinessObject.Schedule>> ListSchedules();
    Task<BusinessObject.SaveData> SaveSchedule(BusinessObject.Schedule value);
    Task DeleteSchedule(int scheduleId);
    Task<BusinessObject.Schedule> GetSchedule(int scheduleId);

    Task<IList<BusinessObject.User>> ListUsers();
    /// <summary>
    /// ListLoginUsers has the same return type as ListUsers, so the choice between the two lists is
    /// made by calling the other method, not by an argument.
    /// </summary>
    Task<IList<BusinessObject.User>> ListLoginUsers();
    Task<BusinessObject.SaveData> SaveUser(BusinessObject.User value);
    Task DeleteUser(int userId);
    Task<BusinessObject.User> GetUser(int userId);

    Task<BusinessObject.User> GetFullUser(int userId);

    Task<IList<BusinessObject.Role>> ListRoles();
    Task<BusinessObject.SaveData> SaveRole(BusinessObject.Role value);
    Task DeleteRole(int roleId);
    Task<BusinessObject.Role> GetRole(int roleId);
    Task SetNewPin(int userId, string newPin);

    Task SetNewPassword(int userId, string newPasswordHash);

    /// <summary>
    /// Returns a bool and takes its own AuditSources argument rather than only the context given
    /// through SetAuditInfo.
    /// </summary>
    Task<bool> ResetAdminLogin(string newPin, BusinessObject.AuditSources auditSource);

    /// <summary>
    /// The nullable User result lets a pin lookup come back with no user, so callers must check for
    /// null before use.
    /// </summary>
    Task<BusinessObject.User?> AuthenticatePin(string pin);

    /// <summary>
    /// AuthenticateApi and TryAuthenticateApi share one signature with a nullable Api result,
    /// whereas AuthenticateSatelliteUnit further down returns a non-nullable Api.
    /// </summary>
    Task<BusinessObject.Api?> AuthenticateApi(string apiKey);

    Task<BusinessObject.Api?> TryAuthenticateApi(string apiKey);

    /// <summary>
    /// Key-use tracking is split into a per-key record call taking an api id and a separate flush
    /// call that takes no arguments.
    /// </summary>
    Task RecordApiKeyUse(int apiId);

    Task FlushApiKeyUseTimestamps();

    /// <summary>
    /// Takes a name and an ApiTypes value and returns the created Api itself, unlike the Save
    /// methods, which return SaveData.
    /// </summary>
    Task<BusinessObject.Api> CreateApiKey(string name, BusinessObject.ApiTypes type);

    Task<IList<BusinessObject.Api>> ListApiKeys();

    /// <summary>
    /// Authenticates by a host name and client key pair and returns a non-nullable Api.
    /// </summary>
    Task<BusinessObject.Api> AuthenticateSatelliteUnit(string hostName, string clientKey);
    Task<BusinessObject.Api> GetApi(int apiId);
    Task<BusinessObject.SaveData> SaveApi(BusinessObject.Api value);
    Task DeleteApi(int apiId);

    /// <summary>
    /// The caller passes the current time as now, and the DateTime? result lets the call return no
    /// value.
    /// </summary>
    Task<DateTime?> GetScheduleSnooze(DateTime now);
    Task AddSnoozedSchedule(DateTime until);
    Task ResumeSnoozedSchedules();

    /// <summary>
    /// remoteControl is a nullable bool, so true, false and null are all valid arguments.
    /// </summary>
    Task<IList<BusinessObject.Api>> ListApis(bool? remoteControl);

    Task<IList<BusinessObject.ControlSurface>> ListControlSurfaces();
    Task<BusinessObject.ControlSurface> GetControlSurface(int controlSurfaceId);
    Task<BusinessObject.SaveData> SaveControlSurface(BusinessObject.ControlSurface value);
    Task DeleteControlSurface(int controlSurfaceId);

    Task<IList<BusinessObject.OscClient>> ListOscClients();
    Task<BusinessObject.OscClient> GetOscClient(int oscClientId);
    Task<BusinessObject.SaveData> SaveOscClient(BusinessObject.OscClient value);
    Task DeleteOscClient(int oscClientId);

    Task<IList<BusinessObject.MonitoredDeviceInfo>> ListMonitoredDevices();
    Task<BusinessObject.MonitoredDeviceInfo> GetMonitoredDevice(int monitoredDeviceId);
    Task<BusinessObject.SaveData> SaveMonitoredDevice(BusinessObject.MonitoredDeviceInfo value);
    Task DeleteMonitoredDevice(int monitoredDeviceId);

    Task<IList<BusinessObject.MonitoredAttributeInfo>> ListMonitoredAttributes();
    Task<IList<BusinessObject.MonitoredAttributeInfo>> ListMonitoredAttributesForDevice(string deviceKey);
    Task<BusinessObject.MonitoredAttributeInfo> GetMonitoredAttribute(int monitoredAttributeId);
    Task<BusinessObject.SaveData> SaveMonitoredAttribute(BusinessObject.MonitoredAttributeInfo value);
    Task DeleteMonitoredAttribute(int monitoredAttributeId);


    Task DeleteFixtureInstance(int fixtureInstanceId);
    Task<IList<BusinessObject.FixtureInstance>> ListFixtureInstances();

    /// <summary>
    /// zoneId is nullable, so null is a valid argument alongside a real zone id.
    /// </summary>
    Task<IList<BusinessObject.FixtureInstance>> ListFixtureInstancesInZone(int? zoneId);
    Task<BusinessObject.FixtureInstance> GetFixtureInstance(int fixtureInstanceId);

    /// <summary>
    /// Returns int?, so a lookup by external id can come back without a profile id.
    /// </summary>
    Task<int?> GetFixtureProfileIdFromExternalId(string externalId);
    Task<BusinessObject.SaveData> SaveFixtureProfile(BusinessObject.FixtureProfile value);

    /// <summary>
    /// Besides the profile it takes a list of FixtureProfileModeRename entries, which plain
    /// SaveFixtureProfile has no parameter for.
    /// </summary>
    Task<BusinessObject.SaveData> SaveEditedFixtureProfile(BusinessObject.FixtureProfile value,
        IList<BusinessObject.FixtureProfileModeRename> modeRenames);

    Task<IList<BusinessObject.FixtureProfile>> ListFixtureProfiles();
    Task<BusinessObject.FixtureProfile> GetFixtureProfile(int fixtureProfileId);

    Task<BusinessObject.SaveData> SaveFixtureInstance(BusinessObject.FixtureInstance value);

    /// <summary>
    /// Batch form that takes instances to save, instance ids to delete and zones to create in one
    /// call, and reports through FixtureBatchSaveResult instead of SaveData.
    /// </summary>
    Task<BusinessObject.FixtureBatchSaveResult> SaveFixtureInstances(
        IList<BusinessObject.FixtureInstance> values,
        IList<int> deleteFixtureInstanceIds,
        IList<BusinessObject.Zone> newZones);
    Task DeleteFixtureProfile(int fixtureProfileId);

    Task<IList<BusinessObject.Zone>> ListZones();
    Task<BusinessObject.Zone> GetZone(int zoneId);
    Task<BusinessObject.Zone> GetZoneByCode(string code);
    Task<BusinessObject.SaveData> SaveZone(BusinessObject.Zone value);
    Task DeleteZone(int zoneId);


    Task<IList<BusinessObject.Effect>> ListEffects();
    Task<BusinessObject.Effect> GetEffect(int effectId);
    Task<BusinessObject.Effect> GetEffectByCode(string code);
    Task<BusinessObject.SaveData> SaveEffect(BusinessObject.Effect value);
    Task DeleteEffect(int effectId);
    Task<string> GetNextEffectCode();

    Task<IList<BusinessObject.ColorPalette>> ListColorPalettes();
    Task<BusinessObject.ColorPalette> GetColorPalette(int colorPaletteId);
    Task<BusinessObject.ColorPalette> GetColorPaletteByCode(string code);
    Task<BusinessObject.SaveData> SaveColorPalette(BusinessObject.ColorPalette value);
    Task DeleteColorPalette(int colorPaletteId);
    Task<string> GetNextColorPaletteCode();
    Task<string> GetCopyColorPaletteCode(string sourceCode);

    // Color Palette Groups
    Task<IList<BusinessObject.ColorPaletteGroup>> ListColorPaletteGroups();
    Task<BusinessObject.ColorPaletteGroup> GetColorPaletteGroup(int colorPaletteGroupId);
    Task<BusinessObject.ColorPaletteGroup> GetColorPaletteGroupByCode(string code);
    Task<BusinessObject.SaveData> SaveColorPaletteGroup(BusinessObject.ColorPaletteGroup value);
    Task DeleteColorPaletteGroup(int colorPaletteGroupId);
    Task<string> GetNextColorPaletteGroupCode();
    Task<string> GetCopyColorPaletteGroupCode(string sourceCode);

    /// <summary>
    /// Takes palettes and their groups together and returns a list of strings rather than SaveData.
    /// </summary>
    Task<IList<string>> ImportColorPalettes(
        IList<BusinessObject.ColorPalette> palettes,
        IList<BusinessObject.ColorPaletteGroup> groups);

    Task<IList<BusinessObject.MusicShow>> ListMusicShows();
    Task<BusinessObject.MusicShow> GetMusicShow(int musicShowId);
    Task<BusinessObject.MusicShow> GetMusicShowByCode(string code);
    Task<BusinessObject.SaveData> SaveMusicShow(BusinessObject.MusicShow value);
    Task DeleteMusicShow(int musicShowId);
    Task<string> GetNextMusicShowCode();
    Task<string> GetCopyMusicShowCode(string sourceCode);

    Task<IList<BusinessObject.CueFadeMask>> ListCueFadeMasks();
    Task<BusinessObject.CueFadeMask> GetCueFadeMask(int cueFadeMaskId);
    Task<BusinessObject.SaveData> SaveCueFadeMask(BusinessObject.CueFadeMask value);
    Task DeleteCueFadeMask(int cueFadeMaskId);

    Task<IList<BusinessObject.ChannelRule>> ListChannelRules();
    Task<BusinessObject.ChannelRule> GetChannelRule(int channelRuleId);
    Task<BusinessObject.SaveData> SaveChannelRule(BusinessObject.ChannelRule value);
    Task DeleteChannelRule(int channelRuleId);

    Task<IList<BusinessObject.VisualizerView>> ListVisualizerViews();
    Task<BusinessObject.VisualizerView> GetVisualizerView(int visualizerViewId);
    Task<BusinessObject.SaveData> SaveVisualizerView(BusinessObject.VisualizerView value);
    Task DeleteVisualizerView(int visualizerViewId);
    /// <summary>
    /// Placements and objects are saved per view id as whole lists, and these two calls return a
    /// bare Task with no SaveData.
    /// </summary>
    Task SaveVisualizerPlacements(int visualizerViewId, IList<BusinessObject.VisualizerPlacement> placements);
    Task SaveVisualizerObjects(int visualizerViewId, IList<BusinessObject.VisualizerObject> objects);
    /// <summary>
    /// photoFileName is nullable, so null is an accepted value for the photo.
    /// </summary>
    Task UpdateVisualizerViewPhoto(int visualizerViewId, string? photoFileName);

    /// <summary>
    /// AnyInputMappings, AnyOutputs, AnyFixtureInstances and the HasAny* methods return only a
    /// bool, so callers can test for existence without receiving a list.
    /// </summary>
    Task<bool> AnyInputMappings();
    Task<IList<BusinessObject.InputMapping>> ListInputMappings();
    Task<BusinessObject.InputMapping> GetInputMapping(int inputMappingId);
    Task<BusinessObject.SaveData> SaveInputMapping(BusinessObject.InputMapping value);
    Task DeleteInputMapping(int inputMappingId);

    /// <summary>
    /// GetDatabaseSize and BackupDatabase are synchronous; destinationFolder defaults to null and
    /// the backup call returns a string.
    /// </summary>
    long GetDatabaseSize();
    string BackupDatabase(string? destinationFolder = null);

    Task<bool> HasPendingMigrationsAsync();

    Task SetApiLastConnect(int apiId);

    Task<bool> AnyOutputs();
    Task<bool> AnyFixtureInstances();

    /// <summary>
    /// Each pending entry pairs a TypeLabel string with its GenericValueSetting in a named tuple.
    /// </summary>
    Task<IList<(string TypeLabel, BusinessObject.GenericValueSetting Setting)>> ListPendingBackupSettings();

    Task<BusinessObject.GenericValueSetting> GetPluginSetting(string pluginName);
    Task<BusinessObject.SaveData> SavePluginSetting(string pluginName, string value);

    Task<IList<BusinessObject.CustomMenuSettingData>> ListCustomMenuSettings();

    Task SetGenericValueSettingBackup(string type, int id, string contentHash);

    /// <summary>
    /// Saves the whole list of custom menu settings in one call and returns a list of SaveData
    /// instead of a single result.
    /// </summary>
    Task<IList<BusinessObject.SaveData>> SaveCustomMenuSettings(IList<BusinessObject.CustomMenuSettingData> values);

    Task<IList<BusinessObject.PanelData>> ListPanels();
    Task<BusinessObject.PanelData> GetPanelByCode(string code);
    Task<BusinessObject.SaveData> SavePanel(BusinessObject.PanelData value);
    /// <summary>
    /// Unlike the other Delete methods, which return a bare Task, this one returns a bool.
    /// </summary>
    Task<bool> DeletePanel(int panelId);

    Task UpdatePresetsWithFixtureCodes();

    /// <summary>
    /// The Get*Count methods return an int count, while the HasAny* methods below return only a
    /// bool.
    /// </summary>
    Task<int> GetPresetCount();
    Task<int> GetCueCount();
    Task<int> GetSoundCount();
    Task<int> GetTimelineCount();
    Task<int> GetInputTriggerCount();
    Task<int> GetOutputEventCount();
    Task<int> GetFixtureCount();

    Task<bool> HasAnyCues();
    Task<bool> HasAnySounds();
    Task<bool> HasAnyTimelines();
    Task<bool> HasAnyPresets();
    Task<bool> HasAnyInputTriggers();
    Task<bool> HasAnyOutputEvents();
    Task<bool> HasAnyCustomMenus();
    Task<bool> HasAnyEnabledFixtures();
    Task<bool> HasAnyFavorites();

    Task<BusinessObject.Sound> GetSound(int soundId);
    Task<BusinessObject.Timeline> GetTimeline(int timelineId);

    /// <summary>
    /// Takes a sound id and returns the SoundLink entries recorded for it.
    /// </summary>
    Task<IList<BusinessObject.SoundLink>> GetSoundUsage(int soundId);

    /// <summary>
    /// CloseAllConnections and PrepareForDatabaseReplace are synchronous and take no arguments.
    /// </summary>
    void CloseAllConnections();

    void PrepareForDatabaseReplace();


    // Input Trigger CRUD
    Task<IList<BusinessObject.InputTrigger>> ListInputTriggers();
    Task<BusinessObject.InputTrigger> GetInputTrigger(int inputTriggerId);
    Task<BusinessObject.SaveData> SaveInputTrigger(BusinessObject.InputTrigger value);
    Task DeleteInputTrigger(int inputTriggerId);

    // Output Event CRUD
    Task<IList<BusinessObject.OutputEvent>> ListOutputEvents();
    Task<BusinessObject.OutputEvent> GetOutputEvent(int outputEventId);
    Task<BusinessObject.SaveData> SaveOutputEvent(BusinessObject.OutputEvent value);
    Task DeleteOutputEvent(int outputEventId);

    // Control Values
    Task<IList<BusinessObject.ControlValue>> ListControlValues();
    Task<BusinessObject.ControlValue> GetControlValue(int controlValueId);
    Task<BusinessObject.ControlValue> GetControlValueByCode(string code);
    Task<string> GetNextControlValueCode();
    Task<BusinessObject.SaveData> SaveControlValue(BusinessObject.ControlValue value);
    Task DeleteControlValue(int controlValueId);

    Task<IList<BusinessObject.Script>> ListScripts();
    Task<BusinessObject.Script> GetScript(int scriptId);
    Task<BusinessObject.Script> GetScriptByCode(string code);
    Task<string> GetNextScriptCode();
    Task<BusinessObject.SaveData> SaveScript(BusinessObject.Script value);
    Task DeleteScript(int scriptId);
    /// <summary>
    /// Script store content travels as a nullable JSON string per script id, so null is a valid
    /// value on both read and save.
    /// </summary>
    Task<string?> GetScriptStoreJson(int scriptId);
    Task SaveScriptStoreJson(int scriptId, string? json);

    /// <summary>
    /// Returns the registered InstalledPlugin; every later plugin call is keyed by a string code,
    /// not an int id.
    /// </summary>
    Task<BusinessObject.InstalledPlugin> RegisterInstalledPlugin(BusinessObject.InstalledPlugin value);
    Task<IList<BusinessObject.InstalledPlugin>> ListInstalledPlugins();
    Task<string?> GetInstalledPluginSettingsJson(string code);
    Task SaveInstalledPluginSettingsJson(string code, string? json);
    Task<string?> GetInstalledPluginStateJson(string code);
    Task SaveInstalledPluginStateJson(string code, string? json);
    /// <summary>
    /// availableVersion and autoUpdate are nullable, so null is a value these setters accept, while
    /// SetInstalledPluginEnabled takes a plain bool.
    /// </summary>
    Task SetInstalledPluginAvailableVersion(string code, string? availableVersion);
    Task SetInstalledPluginAutoUpdate(string code, bool? autoUpdate);
    Task SetInstalledPluginEnabled(string code, bool enabled);
    Task DeleteInstalledPlugin(string code);

    // Audit log
    Task<IList<BusinessObject.Audit>> ListAudits(int take);
    /// <summary>
    /// Returns DataModel.Audit rather than the BusinessObject.Audit that ListAudits returns, and
    /// takes an id to start after plus a count, so a caller can pass the last id it has seen
    /// alongside GetMaxAuditId's result.
    /// </summary>
    Task<IList<DataModel.Audit>> ListAuditsAfter(int afterAuditId, int take);
    Task<int> GetMaxAuditId();
    /// <summary>
    /// userId, clientIP and details default to null; this overload returns int, while the two other
    /// AddAudit overloads return int?.
    /// </summary>
    Task<int> AddAudit(BusinessObject.AuditTypes type, BusinessObject.AuditSources source, int? userId = null, string? clientIP = null, string? details = null);
    /// <summary>
    /// Non-breaking version of AddAudit that doesn't require source and userId parameters
    /// </summary>
    Task<int?> AddAudit(BusinessObject.AuditTypes type, string? details = null);
    /// <summary>
    /// Takes an IAuditModel in place of a details string.
    /// </summary>
    Task<int?> AddAudit(BusinessObject.AuditTypes type, BusinessObject.AuditModels.IAuditModel auditModel);

    /// <summary>
    /// Returns a nullable DeviceDetails for a device id, while UpdateDeviceDetails takes the whole
    /// object.
    /// </summary>
    Task<BusinessObject.DeviceDetails?> GetDeviceDetails(string deviceId);
    Task UpdateDeviceDetails(BusinessObject.DeviceDetails details);
    /// <summary>
    /// Returns User?, so a token can map to no user.
    /// </summary>
    Task<BusinessObject.User?> GetUserFromToken(string token);
    Task<int> GetAuditCount();

    /// <summary>
    /// Takes a cutoff time as deleteBefore and returns an int.
    /// </summary>
    Task<int> DeleteSoftDeleted(DateTime deleteBefore);

}
