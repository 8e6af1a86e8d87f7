/*
 * Forwards the server-operations interface to one of two implementations of that same interface,
 * picked anew on every call from a configuration flag. The constructor stores a configuration
 * manager and two backends. The private Target property reads the flag and yields the remote
 * backend when it is true and the local one when it is false. Each public member reads Target
 * once, passes its arguments through unchanged and in the same order, and returns that backend's
 * task without awaiting it. Apart from the three stored references the router holds no state, so
 * two calls in a row can reach different backends if the flag changes between them.
 */
namespace JalneTec.RalriTia.Services.Generated;

/// <summary>
/// The router implements the same interface it wraps, so callers that depend on that interface can
/// be given the router in place of either backend without changing their code. Every public member
/// below is a one-line forward through Target, and none of them adds validation, caching, retries,
/// logging or result translation of its own.
/// </summary>
public sealed class ServerOperationsRouter : JalneTec.RalriTia.Interfaces.IServerOperations
{
    /// <summary>
    /// The flag on this object is read on every call through Target and never cached here, so a
    /// change in configuration takes effect from the next call onward without rebuilding the
    /// router.
    /// </summary>
    private readonly JalneTec.RalriTia.BusinessObject.Interfaces.IConfigManager configManager;
    /// <summary>
    /// Backend used whenever the flag is false; it receives exactly the arguments the caller
    /// passed.
    /// </summary>
    private readonly JalneTec.RalriTia.Interfaces.IServerOperations local;
    /// <summary>
    /// Backend used whenever the flag is true; the same arguments and the same returned task flow
    /// through it as through the local one.
    /// </summary>
    private readonly JalneTec.RalriTia.Interfaces.IServerOperations remote;

    /// <summary>
    /// The constructor stores its three arguments without null checks. A null configManager makes
    /// every later call throw NullReferenceException when Target reads the flag. A null backend
    /// only fails on calls that Target sends to it; calls routed to the other backend keep working,
    /// so such a fault may stay hidden until the flag flips.
    /// </summary>
    public ServerOperationsRouter(JalneTec.RalriTia.BusinessObject.Interfaces.IConfigManager configManager, JalneTec.RalriTia.Interfaces.IServerOperations local, JalneTec.RalriTia.Interfaces.IServerOperations remote)
    {
        this.configManager = configManager;
        this.local = local;
        this.remote = remote;
    }

    /// <summary>
    /// The choice is a plain conditional on one boolean, evaluated each time Target is read. Worked
    /// example: with RoutesToMainUnit false, GetCueCount() runs local.GetCueCount(); if the flag is
    /// then set to true, the very next GetCueCount() runs remote.GetCueCount(). Each member reads
    /// Target exactly once, so a single call never mixes the two backends.
    /// </summary>
    private JalneTec.RalriTia.Interfaces.IServerOperations Target { get => configManager.RoutesToMainUnit ? remote : local; }

    /// <summary>
    /// Because these members are expression-bodied and not async, an exception the chosen backend
    /// throws before producing its task escapes straight from this call, while a task that later
    /// faults or is cancelled is handed back unchanged for the caller's await to observe. The same
    /// holds for every forward in this class.
    /// </summary>
    public System.Threading.Tasks.Task<string> GetNextCueCode() => Target.GetNextCueCode();
    /// <summary>
    /// Counts and existence checks come wholly from whichever backend is chosen for that call; a
    /// count read under one flag value and a HasAny check read after a flip may describe different
    /// data stores.
    /// </summary>
    public System.Threading.Tasks.Task<int> GetCueCount() => Target.GetCueCount();
    public System.Threading.Tasks.Task<bool> HasAnyCues() => Target.HasAnyCues();
    public System.Threading.Tasks.Task<bool> HasAnySounds() => Target.HasAnySounds();
    /// <summary>
    /// Clone, Get and Save results, including the SaveData objects, are the chosen backend's own
    /// return values; the router neither inspects nor rewrites any identifier they carry.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneCue(int sourceId) => Target.CloneCue(sourceId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Cue> GetCue(int cueId) => Target.GetCue(cueId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Cue> GetCueByCode(string code) => Target.GetCueByCode(code);
    /// <summary>
    /// A pattern such as GetNextCueCode followed by SaveCue is two separate routing decisions. If
    /// the flag flips between them, the code is produced by one backend and the save goes to the
    /// other; the router does nothing to pin a sequence of calls to one backend.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveCue(JalneTec.RalriTia.BusinessObject.Cue value) => Target.SaveCue(value);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Sound> GetSound(int soundId) => Target.GetSound(soundId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Sound> GetSoundByCode(string code) => Target.GetSoundByCode(code);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveSound(JalneTec.RalriTia.BusinessObject.Sound value) => Target.SaveSound(value);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Timeline> GetTimelineByCode(string code) => Target.GetTimelineByCode(code);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Preset> GetPresetByCode(string code) => Target.GetPresetByCode(code);
    /// <summary>
    /// The search pattern and both boolean switches reach the backend verbatim; a null or empty
    /// pattern is not replaced or trimmed here, so how it is treated depends entirely on the
    /// backend.
    /// </summary>
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Preset>> ListPresets(string searchPattern, bool includeContent, bool excludeOnlyAdminItems) => Target.ListPresets(searchPattern, includeContent, excludeOnlyAdminItems);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Output>> ListOutputs() => Target.ListOutputs();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.OutputEvent> GetOutputEventByCode(string code) => Target.GetOutputEventByCode(code);
    /// <summary>
    /// The returned string is whatever the chosen backend's task yields; the router does not read
    /// or check it, and the operation enum value is forwarded as given, including values outside
    /// its named members.
    /// </summary>
    public System.Threading.Tasks.Task<string> ActivateOutputEvent(string code, JalneTec.RalriTia.BusinessObject.OutputEventOperation operation) => Target.ActivateOutputEvent(code, operation);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.OutputEvent>> ListOutputEvents() => Target.ListOutputEvents();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.InputTrigger>> ListInputTriggers() => Target.ListInputTriggers();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.InputMapping>> ListInputMappings() => Target.ListInputMappings();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.CueFadeMask>> ListCueFadeMasks() => Target.ListCueFadeMasks();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ChannelRule>> ListChannelRules() => Target.ListChannelRules();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Schedule>> ListSchedules() => Target.ListSchedules();
    /// <summary>
    /// The snooze members form a sequence (add, query, resume) that the router routes call by call.
    /// Adding a snooze under one flag value and querying it after a flip sends the query to the
    /// other backend.
    /// </summary>
    public System.Threading.Tasks.Task AddSnoozedSchedule(System.DateTime until) => Target.AddSnoozedSchedule(until);
    public System.Threading.Tasks.Task ResumeSnoozedSchedules() => Target.ResumeSnoozedSchedules();
    /// <summary>
    /// The reference time is supplied by the caller and forwarded untouched; the router never reads
    /// the clock itself, so the result depends only on the caller's value and the backend.
    /// </summary>
    public System.Threading.Tasks.Task<System.DateTime?> GetScheduleSnooze(System.DateTime now) => Target.GetScheduleSnooze(now);
    public System.Threading.Tasks.Task<int?> GetFixtureProfileIdFromExternalId(string externalId) => Target.GetFixtureProfileIdFromExternalId(externalId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.User> GetUser(int userId) => Target.GetUser(userId);
    /// <summary>
    /// The token is handed to the chosen backend as is, and the resulting user is not remembered
    /// here. Resolving the same token twice means two backend calls, which may reach different
    /// backends if the flag changed in between.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.User> GetUserFromToken(string token) => Target.GetUserFromToken(token);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.User>> ListLoginUsers() => Target.ListLoginUsers();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Role> GetRole(int roleId) => Target.GetRole(roleId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Api>> ListApis(bool? remoteControl) => Target.ListApis(remoteControl);
    /// <summary>
    /// PIN and API key strings pass through this class without hashing, trimming or comparison;
    /// every check on them happens inside whichever backend Target selects for that call.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.User> AuthenticatePin(string pin) => Target.AuthenticatePin(pin);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Api> AuthenticateApi(string apiKey) => Target.AuthenticateApi(apiKey);
    /// <summary>
    /// TryAuthenticateApi and AuthenticateApi forward the same key to the same kind of target; any
    /// difference in how each reports an unknown key lives in the backend, not here.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Api> TryAuthenticateApi(string apiKey) => Target.TryAuthenticateApi(apiKey);
    public System.Threading.Tasks.Task RecordApiKeyUse(int apiId) => Target.RecordApiKeyUse(apiId);
    /// <summary>
    /// The created key object is returned exactly as the backend yields it; the router keeps no
    /// copy and no list of keys of its own.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Api> CreateApiKey(string name, JalneTec.RalriTia.BusinessObject.ApiTypes type) => Target.CreateApiKey(name, type);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Api>> ListApiKeys() => Target.ListApiKeys();
    public System.Threading.Tasks.Task SetNewPin(int userId, string newPin) => Target.SetNewPin(userId, newPin);
    /// <summary>
    /// The parameter is named as a hash and is forwarded as the caller's string; the router does no
    /// hashing, so whatever value the caller passes is what the backend receives.
    /// </summary>
    public System.Threading.Tasks.Task SetNewPassword(int userId, string newPasswordHash) => Target.SetNewPassword(userId, newPasswordHash);
    /// <summary>
    /// The boolean result and the audit source enum both come from or go to the backend unchanged;
    /// the router adds no audit entry of its own for this or any other call.
    /// </summary>
    public System.Threading.Tasks.Task<bool> ResetAdminLogin(string newPin, JalneTec.RalriTia.BusinessObject.AuditSources auditSource) => Target.ResetAdminLogin(newPin, auditSource);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ControlSurface>> ListControlSurfaces() => Target.ListControlSurfaces();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.ControlSurface> GetControlSurface(int controlSurfaceId) => Target.GetControlSurface(controlSurfaceId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveControlSurface(JalneTec.RalriTia.BusinessObject.ControlSurface value) => Target.SaveControlSurface(value);
    public System.Threading.Tasks.Task DeleteControlSurface(int controlSurfaceId) => Target.DeleteControlSurface(controlSurfaceId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.OscClient>> ListOscClients() => Target.ListOscClients();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.OscClient> GetOscClient(int oscClientId) => Target.GetOscClient(oscClientId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveOscClient(JalneTec.RalriTia.BusinessObject.OscClient value) => Target.SaveOscClient(value);
    public System.Threading.Tasks.Task DeleteOscClient(int oscClientId) => Target.DeleteOscClient(oscClientId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.MonitoredDeviceInfo>> ListMonitoredDevices() => Target.ListMonitoredDevices();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.MonitoredDeviceInfo> GetMonitoredDevice(int monitoredDeviceId) => Target.GetMonitoredDevice(monitoredDeviceId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveMonitoredDevice(JalneTec.RalriTia.BusinessObject.MonitoredDeviceInfo value) => Target.SaveMonitoredDevice(value);
    public System.Threading.Tasks.Task DeleteMonitoredDevice(int monitoredDeviceId) => Target.DeleteMonitoredDevice(monitoredDeviceId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.MonitoredAttributeInfo>> ListMonitoredAttributes() => Target.ListMonitoredAttributes();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.MonitoredAttributeInfo>> ListMonitoredAttributesForDevice(string deviceKey) => Target.ListMonitoredAttributesForDevice(deviceKey);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.MonitoredAttributeInfo> GetMonitoredAttribute(int monitoredAttributeId) => Target.GetMonitoredAttribute(monitoredAttributeId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveMonitoredAttribute(JalneTec.RalriTia.BusinessObject.MonitoredAttributeInfo value) => Target.SaveMonitoredAttribute(value);
    public System.Threading.Tasks.Task DeleteMonitoredAttribute(int monitoredAttributeId) => Target.DeleteMonitoredAttribute(monitoredAttributeId);
    /// <summary>
    /// The take count is forwarded without bounds checks, so zero, negative or very large values
    /// reach the backend exactly as passed.
    /// </summary>
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Audit>> ListAudits(int take) => Target.ListAudits(take);
    public System.Threading.Tasks.Task<int> GetAuditCount() => Target.GetAuditCount();
    /// <summary>
    /// The cut-off DateTime is forwarded with its Kind unchanged; no conversion between local and
    /// universal time happens here, and the deleted-row count is the backend's own figure.
    /// </summary>
    public System.Threading.Tasks.Task<int> DeleteSoftDeleted(System.DateTime deleteBefore) => Target.DeleteSoftDeleted(deleteBefore);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Output> GetOutput(int outputId) => Target.GetOutput(outputId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Output> GetOutputByCode(string code) => Target.GetOutputByCode(code);
    /// <summary>
    /// Every GetNext*Code member is a separate call from the matching Save*; as with cues, a flag
    /// change between the two sends them to different backends.
    /// </summary>
    public System.Threading.Tasks.Task<string> GetNextOutputCode() => Target.GetNextOutputCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveOutput(JalneTec.RalriTia.BusinessObject.Output value) => Target.SaveOutput(value);
    public System.Threading.Tasks.Task DeleteOutput(int outputId) => Target.DeleteOutput(outputId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Zone>> ListZones() => Target.ListZones();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Zone> GetZone(int zoneId) => Target.GetZone(zoneId);
    public System.Threading.Tasks.Task<string> GetNextZoneCode() => Target.GetNextZoneCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveZone(JalneTec.RalriTia.BusinessObject.Zone value) => Target.SaveZone(value);
    public System.Threading.Tasks.Task DeleteZone(int zoneId) => Target.DeleteZone(zoneId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Effect>> ListEffects() => Target.ListEffects();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Effect> GetEffect(int effectId) => Target.GetEffect(effectId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Effect> GetEffectByCode(string code) => Target.GetEffectByCode(code);
    public System.Threading.Tasks.Task<string> GetNextEffectCode() => Target.GetNextEffectCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveEffect(JalneTec.RalriTia.BusinessObject.Effect value) => Target.SaveEffect(value);
    public System.Threading.Tasks.Task DeleteEffect(int effectId) => Target.DeleteEffect(effectId);
    /// <summary>
    /// Each Clone* member takes only a source identifier; that identifier is sent to the backend
    /// chosen for this call, which may differ from the backend that produced it if the flag changed
    /// since.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneEffect(int sourceId) => Target.CloneEffect(sourceId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ColorPalette>> ListColorPalettes() => Target.ListColorPalettes();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.ColorPalette> GetColorPalette(int colorPaletteId) => Target.GetColorPalette(colorPaletteId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.ColorPalette> GetColorPaletteByCode(string code) => Target.GetColorPaletteByCode(code);
    public System.Threading.Tasks.Task<string> GetNextColorPaletteCode() => Target.GetNextColorPaletteCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveColorPalette(JalneTec.RalriTia.BusinessObject.ColorPalette value) => Target.SaveColorPalette(value);
    public System.Threading.Tasks.Task DeleteColorPalette(int colorPaletteId) => Target.DeleteColorPalette(colorPaletteId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneColorPalette(int sourceId) => Target.CloneColorPalette(sourceId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ColorPaletteGroup>> ListColorPaletteGroups() => Target.ListColorPaletteGroups();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.ColorPaletteGroup> GetColorPaletteGroup(int colorPaletteGroupId) => Target.GetColorPaletteGroup(colorPaletteGroupId);
    public System.Threading.Tasks.Task<string> GetNextColorPaletteGroupCode() => Target.GetNextColorPaletteGroupCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveColorPaletteGroup(JalneTec.RalriTia.BusinessObject.ColorPaletteGroup value) => Target.SaveColorPaletteGroup(value);
    public System.Threading.Tasks.Task DeleteColorPaletteGroup(int colorPaletteGroupId) => Target.DeleteColorPaletteGroup(colorPaletteGroupId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneColorPaletteGroup(int sourceId) => Target.CloneColorPaletteGroup(sourceId);
    /// <summary>
    /// Both lists are passed by reference, not copied here, so the backend sees the caller's own
    /// list objects; the list of strings it returns is likewise passed back without change.
    /// </summary>
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<string>> ImportColorPalettes(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ColorPalette> palettes, System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ColorPaletteGroup> groups) => Target.ImportColorPalettes(palettes, groups);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.MusicShow>> ListMusicShows() => Target.ListMusicShows();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.MusicShow> GetMusicShow(int musicShowId) => Target.GetMusicShow(musicShowId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.MusicShow> GetMusicShowByCode(string code) => Target.GetMusicShowByCode(code);
    public System.Threading.Tasks.Task<string> GetNextMusicShowCode() => Target.GetNextMusicShowCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveMusicShow(JalneTec.RalriTia.BusinessObject.MusicShow value) => Target.SaveMusicShow(value);
    public System.Threading.Tasks.Task DeleteMusicShow(int musicShowId) => Target.DeleteMusicShow(musicShowId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneMusicShow(int sourceId) => Target.CloneMusicShow(sourceId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.InputMapping> GetInputMapping(int inputMappingId) => Target.GetInputMapping(inputMappingId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveInputMapping(JalneTec.RalriTia.BusinessObject.InputMapping value) => Target.SaveInputMapping(value);
    public System.Threading.Tasks.Task DeleteInputMapping(int inputMappingId) => Target.DeleteInputMapping(inputMappingId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.User> GetFullUser(int userId) => Target.GetFullUser(userId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.User>> ListUsers() => Target.ListUsers();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveUser(JalneTec.RalriTia.BusinessObject.User value) => Target.SaveUser(value);
    public System.Threading.Tasks.Task DeleteUser(int userId) => Target.DeleteUser(userId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Role>> ListRoles() => Target.ListRoles();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveRole(JalneTec.RalriTia.BusinessObject.Role value) => Target.SaveRole(value);
    public System.Threading.Tasks.Task DeleteRole(int roleId) => Target.DeleteRole(roleId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Api> GetApi(int apiId) => Target.GetApi(apiId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveApi(JalneTec.RalriTia.BusinessObject.Api value) => Target.SaveApi(value);
    public System.Threading.Tasks.Task DeleteApi(int apiId) => Target.DeleteApi(apiId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.InputTrigger> GetInputTrigger(int inputTriggerId) => Target.GetInputTrigger(inputTriggerId);
    public System.Threading.Tasks.Task<string> GetNextInputTriggerCode() => Target.GetNextInputTriggerCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveInputTrigger(JalneTec.RalriTia.BusinessObject.InputTrigger value) => Target.SaveInputTrigger(value);
    public System.Threading.Tasks.Task DeleteInputTrigger(int inputTriggerId) => Target.DeleteInputTrigger(inputTriggerId);
    public System.Threading.Tasks.Task<int> GetInputTriggerCount() => Target.GetInputTriggerCount();
    public System.Threading.Tasks.Task<bool> HasAnyInputTriggers() => Target.HasAnyInputTriggers();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.OutputEvent> GetOutputEvent(int outputEventId) => Target.GetOutputEvent(outputEventId);
    public System.Threading.Tasks.Task<string> GetNextOutputEventCode() => Target.GetNextOutputEventCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveOutputEvent(JalneTec.RalriTia.BusinessObject.OutputEvent value) => Target.SaveOutputEvent(value);
    public System.Threading.Tasks.Task DeleteOutputEvent(int outputEventId) => Target.DeleteOutputEvent(outputEventId);
    public System.Threading.Tasks.Task<int> GetOutputEventCount() => Target.GetOutputEventCount();
    public System.Threading.Tasks.Task<bool> HasAnyOutputEvents() => Target.HasAnyOutputEvents();
    public System.Threading.Tasks.Task<string> TestOutputEvent(int outputEventId) => Target.TestOutputEvent(outputEventId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.ControlValue> GetControlValue(int controlValueId) => Target.GetControlValue(controlValueId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.ControlValue> GetControlValueByCode(string code) => Target.GetControlValueByCode(code);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.ControlValue>> ListControlValues() => Target.ListControlValues();
    public System.Threading.Tasks.Task<string> GetNextControlValueCode() => Target.GetNextControlValueCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveControlValue(JalneTec.RalriTia.BusinessObject.ControlValue value) => Target.SaveControlValue(value);
    public System.Threading.Tasks.Task DeleteControlValue(int controlValueId) => Target.DeleteControlValue(controlValueId);
    /// <summary>
    /// Eight arguments are forwarded in declaration order; nullable operation, number and extra
    /// values stay null when null, and the origin string is not filled in or checked by the router.
    /// </summary>
    public System.Threading.Tasks.Task ApplyControlValue(JalneTec.RalriTia.Services.LinkedUnits.ControlValueCommandKind kind, string code, JalneTec.RalriTia.BusinessObject.ControlValueOperation? operation, string text, double? number, double? extra, bool flag, string origin) => Target.ApplyControlValue(kind, code, operation, text, number, extra, flag, origin);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Script> GetScript(int scriptId) => Target.GetScript(scriptId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Script> GetScriptByCode(string code) => Target.GetScriptByCode(code);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Script>> ListScripts() => Target.ListScripts();
    public System.Threading.Tasks.Task<string> GetNextScriptCode() => Target.GetNextScriptCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveScript(JalneTec.RalriTia.BusinessObject.Script value) => Target.SaveScript(value);
    public System.Threading.Tasks.Task DeleteScript(int scriptId) => Target.DeleteScript(scriptId);
    /// <summary>
    /// The script store is exchanged as raw JSON text; the router neither parses nor validates it,
    /// so malformed or empty JSON reaches the backend unchanged in SaveScriptStoreJson.
    /// </summary>
    public System.Threading.Tasks.Task<string> GetScriptStoreJson(int scriptId) => Target.GetScriptStoreJson(scriptId);
    public System.Threading.Tasks.Task SaveScriptStoreJson(int scriptId, string json) => Target.SaveScriptStoreJson(scriptId, json);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.InstalledPlugin> RegisterInstalledPlugin(JalneTec.RalriTia.BusinessObject.InstalledPlugin value) => Target.RegisterInstalledPlugin(value);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.InstalledPlugin>> ListInstalledPlugins() => Target.ListInstalledPlugins();
    /// <summary>
    /// The installed-plugin members are keyed by a code string instead of an integer id, and each
    /// one forwards that string as given; settings and state JSON travel as opaque text in both
    /// directions.
    /// </summary>
    public System.Threading.Tasks.Task<string> GetInstalledPluginSettingsJson(string code) => Target.GetInstalledPluginSettingsJson(code);
    public System.Threading.Tasks.Task SaveInstalledPluginSettingsJson(string code, string json) => Target.SaveInstalledPluginSettingsJson(code, json);
    public System.Threading.Tasks.Task<string> GetInstalledPluginStateJson(string code) => Target.GetInstalledPluginStateJson(code);
    public System.Threading.Tasks.Task SaveInstalledPluginStateJson(string code, string json) => Target.SaveInstalledPluginStateJson(code, json);
    public System.Threading.Tasks.Task SetInstalledPluginAvailableVersion(string code, string availableVersion) => Target.SetInstalledPluginAvailableVersion(code, availableVersion);
    /// <summary>
    /// The nullable autoUpdate value is forwarded as is, so null reaches the backend as null and is
    /// not mapped to true or false here.
    /// </summary>
    public System.Threading.Tasks.Task SetInstalledPluginAutoUpdate(string code, bool? autoUpdate) => Target.SetInstalledPluginAutoUpdate(code, autoUpdate);
    public System.Threading.Tasks.Task SetInstalledPluginEnabled(string code, bool enabled) => Target.SetInstalledPluginEnabled(code, enabled);
    public System.Threading.Tasks.Task DeleteInstalledPlugin(string code) => Target.DeleteInstalledPlugin(code);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Schedule> GetSchedule(int scheduleId) => Target.GetSchedule(scheduleId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Schedule> GetScheduleByCode(string code) => Target.GetScheduleByCode(code);
    public System.Threading.Tasks.Task<string> GetNextScheduleCode() => Target.GetNextScheduleCode();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveSchedule(JalneTec.RalriTia.BusinessObject.Schedule value) => Target.SaveSchedule(value);
    public System.Threading.Tasks.Task DeleteSchedule(int scheduleId) => Target.DeleteSchedule(scheduleId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneSchedule(int sourceId) => Target.CloneSchedule(sourceId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Timeline> GetTimeline(int timelineId) => Target.GetTimeline(timelineId);
    public System.Threading.Tasks.Task<string> GetNextTimelineCode() => Target.GetNextTimelineCode();
    public System.Threading.Tasks.Task<int> GetTimelineCount() => Target.GetTimelineCount();
    public System.Threading.Tasks.Task<bool> HasAnyTimelines() => Target.HasAnyTimelines();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Timeline>> ListTimelines(string searchPattern, bool excludeOnlyAdminItems) => Target.ListTimelines(searchPattern, excludeOnlyAdminItems);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveTimeline(JalneTec.RalriTia.BusinessObject.Timeline value) => Target.SaveTimeline(value);
    public System.Threading.Tasks.Task DeleteTimeline(int timelineId) => Target.DeleteTimeline(timelineId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneTimeline(int sourceId) => Target.CloneTimeline(sourceId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.FixtureInstance> GetFixtureInstance(int fixtureInstanceId) => Target.GetFixtureInstance(fixtureInstanceId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.FixtureProfile> GetFixtureProfile(int fixtureProfileId) => Target.GetFixtureProfile(fixtureProfileId);
    public System.Threading.Tasks.Task<string> GetNextFixtureInstanceCode() => Target.GetNextFixtureInstanceCode();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureInstance>> ListFixtureInstances() => Target.ListFixtureInstances();
    /// <summary>
    /// A null zoneId is forwarded as null; what a null zone selects is decided by the backend, not
    /// by this router.
    /// </summary>
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureInstance>> ListFixtureInstancesInZone(int? zoneId) => Target.ListFixtureInstancesInZone(zoneId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureProfile>> ListFixtureProfiles() => Target.ListFixtureProfiles();
    public System.Threading.Tasks.Task<int> GetFixtureCount() => Target.GetFixtureCount();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveFixtureProfile(JalneTec.RalriTia.BusinessObject.FixtureProfile value) => Target.SaveFixtureProfile(value);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveEditedFixtureProfile(JalneTec.RalriTia.BusinessObject.FixtureProfile value, System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureProfileModeRename> modeRenames) => Target.SaveEditedFixtureProfile(value, modeRenames);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveFixtureInstance(JalneTec.RalriTia.BusinessObject.FixtureInstance value) => Target.SaveFixtureInstance(value);
    /// <summary>
    /// The batch save forwards three lists in one call, so all of them go to the same backend; the
    /// combined result object comes back untouched.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.FixtureBatchSaveResult> SaveFixtureInstances(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureInstance> values, System.Collections.Generic.IList<int> deleteFixtureInstanceIds, System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Zone> newZones) => Target.SaveFixtureInstances(values, deleteFixtureInstanceIds, newZones);
    public System.Threading.Tasks.Task DeleteFixtureInstance(int fixtureInstanceId) => Target.DeleteFixtureInstance(fixtureInstanceId);
    public System.Threading.Tasks.Task DeleteFixtureProfile(int fixtureProfileId) => Target.DeleteFixtureProfile(fixtureProfileId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneFixture(int sourceId) => Target.CloneFixture(sourceId);
    /// <summary>
    /// SplitFixture returns an id array and CombineFixtures takes one; both arrays pass through by
    /// reference, so an array obtained from one call can be fed to the other, and both calls are
    /// routed independently.
    /// </summary>
    public System.Threading.Tasks.Task<int[]> SplitFixture(int sourceId) => Target.SplitFixture(sourceId);
    public System.Threading.Tasks.Task<int> CombineFixtures(int[] sourceIds) => Target.CombineFixtures(sourceIds);
    public System.Threading.Tasks.Task<string> ExportFixtureProfile(int fixtureProfileId) => Target.ExportFixtureProfile(fixtureProfileId);
    /// <summary>
    /// Profile content is a string in both directions; the exported text from one backend can be
    /// imported through the router, which sends it to whichever backend is current at that moment.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> ImportFixtureProfile(string content) => Target.ImportFixtureProfile(content);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.CueFadeMask> GetCueFadeMask(int cueFadeMaskId) => Target.GetCueFadeMask(cueFadeMaskId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveCueFadeMask(JalneTec.RalriTia.BusinessObject.CueFadeMask value) => Target.SaveCueFadeMask(value);
    public System.Threading.Tasks.Task DeleteCueFadeMask(int cueFadeMaskId) => Target.DeleteCueFadeMask(cueFadeMaskId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneCueFadeMask(int sourceId) => Target.CloneCueFadeMask(sourceId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.ChannelRule> GetChannelRule(int channelRuleId) => Target.GetChannelRule(channelRuleId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveChannelRule(JalneTec.RalriTia.BusinessObject.ChannelRule value) => Target.SaveChannelRule(value);
    public System.Threading.Tasks.Task DeleteChannelRule(int channelRuleId) => Target.DeleteChannelRule(channelRuleId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneChannelRule(int sourceId) => Target.CloneChannelRule(sourceId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.VisualizerView>> ListVisualizerViews() => Target.ListVisualizerViews();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.VisualizerView> GetVisualizerView(int visualizerViewId) => Target.GetVisualizerView(visualizerViewId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveVisualizerView(JalneTec.RalriTia.BusinessObject.VisualizerView value) => Target.SaveVisualizerView(value);
    public System.Threading.Tasks.Task DeleteVisualizerView(int visualizerViewId) => Target.DeleteVisualizerView(visualizerViewId);
    /// <summary>
    /// Placements and objects for a view are separate calls keyed by the same view id; the router
    /// keeps them in no transaction and routes each on its own.
    /// </summary>
    public System.Threading.Tasks.Task SaveVisualizerPlacements(int visualizerViewId, System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.VisualizerPlacement> placements) => Target.SaveVisualizerPlacements(visualizerViewId, placements);
    public System.Threading.Tasks.Task SaveVisualizerObjects(int visualizerViewId, System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.VisualizerObject> objects) => Target.SaveVisualizerObjects(visualizerViewId, objects);
    public System.Threading.Tasks.Task UpdateVisualizerViewPhoto(int visualizerViewId, string photoFileName) => Target.UpdateVisualizerViewPhoto(visualizerViewId, photoFileName);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.SoundLink>> GetSoundUsage(int soundId) => Target.GetSoundUsage(soundId);
    public System.Threading.Tasks.Task<string> GetNextSoundCode() => Target.GetNextSoundCode();
    public System.Threading.Tasks.Task<int> GetSoundCount() => Target.GetSoundCount();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Sound>> ListSounds(string searchPattern, bool excludeOnlyAdminItems) => Target.ListSounds(searchPattern, excludeOnlyAdminItems);
    public System.Threading.Tasks.Task DeleteSound(int soundId) => Target.DeleteSound(soundId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> CloneSound(int sourceId) => Target.CloneSound(sourceId);
    public System.Threading.Tasks.Task UpdateSoundDetails(int soundId) => Target.UpdateSoundDetails(soundId);
    /// <summary>
    /// Each Create*Backup member takes a nullable id, and null is forwarded unchanged; the router
    /// does not expand it into a list of ids or pick a default.
    /// </summary>
    public System.Threading.Tasks.Task<string> CreateSoundBackup(int? soundId) => Target.CreateSoundBackup(soundId);
    public System.Threading.Tasks.Task DeleteCue(int cueId) => Target.DeleteCue(cueId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.Cue>> ListCues(string searchPattern, bool excludeOnlyAdminItems) => Target.ListCues(searchPattern, excludeOnlyAdminItems);
    public System.Threading.Tasks.Task<string> CreateCueBackup(int? cueId) => Target.CreateCueBackup(cueId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.Preset> GetPreset(int presetId) => Target.GetPreset(presetId);
    public System.Threading.Tasks.Task<string> GetNextPresetCode() => Target.GetNextPresetCode();
    public System.Threading.Tasks.Task<string> GetCopyPresetCode(string sourceCode) => Target.GetCopyPresetCode(sourceCode);
    public System.Threading.Tasks.Task<int> GetPresetCount() => Target.GetPresetCount();
    public System.Threading.Tasks.Task<bool> HasAnyPresets() => Target.HasAnyPresets();
    public System.Threading.Tasks.Task<bool> HasAnyEnabledFixtures() => Target.HasAnyEnabledFixtures();
    /// <summary>
    /// The fader level is a double forwarded without clamping, so values below zero or above one
    /// reach the backend exactly as given, together with the loop count and origin string.
    /// </summary>
    public System.Threading.Tasks.Task ApplyPlaybackFader(JalneTec.RalriTia.BusinessObject.ContinuousActionTarget target, string code, double level, string origin, int loop) => Target.ApplyPlaybackFader(target, code, level, origin, loop);
    /// <summary>
    /// The music-mode members each route on their own; turning the mode on under one flag value and
    /// toggling or turning it off after a flip addresses different backends.
    /// </summary>
    public System.Threading.Tasks.Task MusicModeTurnOn(string showCode) => Target.MusicModeTurnOn(showCode);
    public System.Threading.Tasks.Task MusicModeTurnOff() => Target.MusicModeTurnOff();
    public System.Threading.Tasks.Task MusicModeToggle(string showCode) => Target.MusicModeToggle(showCode);
    public System.Threading.Tasks.Task MusicModeSelect(string showCode) => Target.MusicModeSelect(showCode);
    /// <summary>
    /// The nullable style values stay null when null, and the save switch is forwarded as is; the
    /// returned show object is the backend's result.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.MusicShow> MusicModeSetStyle(string showCode, double? brightness, double? excitement, double? background, bool save) => Target.MusicModeSetStyle(showCode, brightness, excitement, background, save);
    /// <summary>
    /// Colour hex text, brightness and fade times are forwarded without parsing or range checks; a
    /// fade-in of zero or less reaches the backend unchanged.
    /// </summary>
    public System.Threading.Tasks.Task MusicStartBlinder(string colorHex, double brightness, int fadeInMs) => Target.MusicStartBlinder(colorHex, brightness, fadeInMs);
    public System.Threading.Tasks.Task MusicStopBlinder(int fadeOutMs) => Target.MusicStopBlinder(fadeOutMs);
    public System.Threading.Tasks.Task MusicStartStrobe(string zoneCode, double rateHz, JalneTec.RalriTia.BusinessObject.StrobeShapes shape) => Target.MusicStartStrobe(zoneCode, rateHz, shape);
    public System.Threading.Tasks.Task MusicStopStrobe() => Target.MusicStopStrobe();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SavePreset(JalneTec.RalriTia.BusinessObject.Preset value) => Target.SavePreset(value);
    public System.Threading.Tasks.Task DeletePreset(int presetId) => Target.DeletePreset(presetId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> ClonePreset(int sourceId) => Target.ClonePreset(sourceId);
    public System.Threading.Tasks.Task<string> CreatePresetBackup(int? presetId) => Target.CreatePresetBackup(presetId);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.GenericValueSetting> GetPluginSetting(string pluginName) => Target.GetPluginSetting(pluginName);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SavePluginSetting(string pluginName, string value) => Target.SavePluginSetting(pluginName, value);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.CustomMenuSettingData>> ListCustomMenuSettings() => Target.ListCustomMenuSettings();
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.SaveData>> SaveCustomMenuSettings(System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.CustomMenuSettingData> values) => Target.SaveCustomMenuSettings(values);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.PanelData>> ListPanels() => Target.ListPanels();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.PanelData> GetPanelByCode(string code) => Target.GetPanelByCode(code);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.SaveData> SavePanel(JalneTec.RalriTia.BusinessObject.PanelData value) => Target.SavePanel(value);
    /// <summary>
    /// DeletePanel is one of the few Delete members returning a boolean instead of a plain Task;
    /// the router passes that boolean back as the backend reports it.
    /// </summary>
    public System.Threading.Tasks.Task<bool> DeletePanel(int panelId) => Target.DeletePanel(panelId);
    public System.Threading.Tasks.Task<bool> HasAnyFavorites() => Target.HasAnyFavorites();
    public System.Threading.Tasks.Task<string> CreateBackup(JalneTec.RalriTia.BusinessObject.BackupDestinationTypes destination) => Target.CreateBackup(destination);
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.BackupInfoFiles> CreateBackupStream(JalneTec.RalriTia.BusinessObject.BackupDestinationTypes destination) => Target.CreateBackupStream(destination);
    /// <summary>
    /// The named tuple is returned with its three fields as the backend filled them; the router
    /// does no size or time arithmetic of its own.
    /// </summary>
    public System.Threading.Tasks.Task<(long RawSize, long EstimatedCompressedSize, int EstimatedSeconds)> EstimateBackup() => Target.EstimateBackup();
    public System.Threading.Tasks.Task<string> CloudBackup() => Target.CloudBackup();
    public System.Threading.Tasks.Task<string> CreateDatabaseSnapshot(string? destinationFolder) => Target.CreateDatabaseSnapshot(destinationFolder);
    /// <summary>
    /// A null duration is forwarded as null rather than replaced with zero, and the destination
    /// level is forwarded unclamped.
    /// </summary>
    public System.Threading.Tasks.Task FadeMasterDimmer(JalneTec.WelvaLio.Contract.Milliseconds? duration, double destination) => Target.FadeMasterDimmer(duration, destination);
    public System.Threading.Tasks.Task FadeZoneDimmer(int zoneId, JalneTec.WelvaLio.Contract.Milliseconds? duration, double destination) => Target.FadeZoneDimmer(zoneId, duration, destination);
    public System.Threading.Tasks.Task SetGlobalEffect(JalneTec.RalriTia.BusinessObject.EffectGenerator.GeneratorType? effect) => Target.SetGlobalEffect(effect);
    public System.Threading.Tasks.Task SetZoneEffect(int zoneId, JalneTec.RalriTia.BusinessObject.EffectGenerator.GeneratorType? effect) => Target.SetZoneEffect(zoneId, effect);
    public System.Threading.Tasks.Task SetGlobalEffectById(int effectId) => Target.SetGlobalEffectById(effectId);
    public System.Threading.Tasks.Task SetZoneEffectById(int zoneId, int effectId) => Target.SetZoneEffectById(zoneId, effectId);
    /// <summary>
    /// The destination state object is passed by reference to the chosen backend; any later change
    /// the caller makes to that object is not guarded against here.
    /// </summary>
    public System.Threading.Tasks.Task FadeToState(JalneTec.WelvaLio.Contract.Milliseconds? duration, JalneTec.RalriTia.BusinessObject.FixtureState destination) => Target.FadeToState(duration, destination);
    public System.Threading.Tasks.Task FadeToPreset(int presetId, JalneTec.WelvaLio.Contract.Milliseconds? duration, bool isToggle, double? dimmerScale, double? sceneDimmer) => Target.FadeToPreset(presetId, duration, isToggle, dimmerScale, sceneDimmer);
    /// <summary>
    /// The state returned is whatever the current backend reports, so reading it after a flag
    /// change reflects the other backend, not the one earlier fades were sent to.
    /// </summary>
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.FixtureState> GetFixtureState() => Target.GetFixtureState();
    public System.Threading.Tasks.Task StopFilePlayback(bool forceSendBlackout) => Target.StopFilePlayback(forceSendBlackout);
    public System.Threading.Tasks.Task StopAll() => Target.StopAll();
    public System.Threading.Tasks.Task StopSoundPlayback() => Target.StopSoundPlayback();
    public System.Threading.Tasks.Task StopAllTimelines() => Target.StopAllTimelines();
    public System.Threading.Tasks.Task<JalneTec.RalriTia.BusinessObject.FixtureControlData> GetFixtureControlData(int fixtureInstanceId) => Target.GetFixtureControlData(fixtureInstanceId);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.FixtureControlEntry>> ListFixtureControlData() => Target.ListFixtureControlData();
    /// <summary>
    /// The id array is forwarded by reference; an empty array reaches the backend as empty, and the
    /// router does not check for duplicate ids.
    /// </summary>
    public System.Threading.Tasks.Task ReleaseFixtureControl(int[] fixtureInstanceIds) => Target.ReleaseFixtureControl(fixtureInstanceIds);
    public System.Threading.Tasks.Task<System.Collections.Generic.IList<JalneTec.RalriTia.BusinessObject.DeviceMonitorEntry>> ListDeviceMonitorEntries() => Target.ListDeviceMonitorEntries();
    /// <summary>
    /// The set object the backend's task yields is handed back without copying in this class, so
    /// the caller receives the backend's own set instance.
    /// </summary>
    public System.Threading.Tasks.Task<System.Collections.Generic.HashSet<string>> GetAllFixtureFunctions(bool includeDisabled) => Target.GetAllFixtureFunctions(includeDisabled);
    public System.Threading.Tasks.Task<System.Collections.Generic.HashSet<string>> GetFixtureFunctions(int fixtureInstanceId) => Target.GetFixtureFunctions(fixtureInstanceId);
    public System.Threading.Tasks.Task UpdateFixtureControl(int fixtureInstanceId, JalneTec.RalriTia.BusinessObject.FixtureModifier modifier) => Target.UpdateFixtureControl(fixtureInstanceId, modifier);
    public System.Threading.Tasks.Task FadeFixtureControl(int fixtureInstanceId, JalneTec.WelvaLio.Contract.Milliseconds? duration, JalneTec.RalriTia.BusinessObject.FixtureModifier target) => Target.FadeFixtureControl(fixtureInstanceId, duration, target);
    public System.Threading.Tasks.Task FadeOutCue(JalneTec.WelvaLio.Contract.Milliseconds? fadeOut) => Target.FadeOutCue(fadeOut);
    public System.Threading.Tasks.Task FadeOutSound(JalneTec.WelvaLio.Contract.Milliseconds? fadeOut) => Target.FadeOutSound(fadeOut);
    /// <summary>
    /// Stopping by id only reaches the backend chosen at that moment; a cue or sound started before
    /// a flag flip was started on the other backend and is not reached by this call.
    /// </summary>
    public System.Threading.Tasks.Task StopCueIfPlaying(int cueId, JalneTec.WelvaLio.Contract.Milliseconds? fadeOut) => Target.StopCueIfPlaying(cueId, fadeOut);
    public System.Threading.Tasks.Task StopSoundIfPlaying(int soundId, JalneTec.WelvaLio.Contract.Milliseconds? fadeOut) => Target.StopSoundIfPlaying(soundId, fadeOut);
    /// <summary>
    /// The nullable integer result comes straight from the backend and is not interpreted here; all
    /// eight playback arguments, including null fades, null start position and null fader level,
    /// pass through unchanged.
    /// </summary>
    public System.Threading.Tasks.Task<int?> PlayCue(int cueId, int loop, JalneTec.WelvaLio.Contract.Milliseconds? fadeIn, JalneTec.WelvaLio.Contract.Milliseconds? fadeOut, int channelOffset, JalneTec.WelvaLio.Contract.Milliseconds? startPos, bool isToggle, double? faderLevel) => Target.PlayCue(cueId, loop, fadeIn, fadeOut, channelOffset, startPos, isToggle, faderLevel);
    public System.Threading.Tasks.Task<int?> PlaySound(int soundId, int loop, JalneTec.WelvaLio.Contract.Milliseconds? fadeIn, JalneTec.WelvaLio.Contract.Milliseconds? fadeOut, JalneTec.WelvaLio.Contract.Speakers? speakers, JalneTec.WelvaLio.Contract.Milliseconds? startPos, bool isToggle, double? faderLevel) => Target.PlaySound(soundId, loop, fadeIn, fadeOut, speakers, startPos, isToggle, faderLevel);
    /// <summary>
    /// The options object is forwarded by reference together with the timeline id and optional
    /// start position; the router returns the backend's nullable result without reading it.
    /// </summary>
    public System.Threading.Tasks.Task<int?> PlayTimeline(int timelineId, JalneTec.WelvaLio.Contract.Milliseconds? startPos, JalneTec.RalriTia.Models.TimelinePlayOptions options) => Target.PlayTimeline(timelineId, startPos, options);
}
