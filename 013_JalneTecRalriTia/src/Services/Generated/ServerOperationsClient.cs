/*
 * Gives callers the IServerOperations interface as a thin forwarding layer. Each member builds a
 * ServerOperationEnvelope holding an operation name and the member's arguments in parameter order,
 * hands it to the injected IServerOperationTransport, and returns the transport's task unchanged.
 * The transport is the only state, so calls do not depend on each other and need no set order.
 * Members with no result still go through Invoke<object?> and expose only the Task. No member
 * awaits, so an error thrown before Invoke returns reaches the caller at the call itself rather
 * than inside a task.
 */
namespace JalneTec.RalriTia.Services.Generated;

using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.WelvaLio.Contract;

/// <summary>
/// Holds nothing but the transport, so everything past packaging a call is left to the transport.
/// The name string in each envelope is the only thing here that says which operation is meant, so
/// renaming a member does not change what is sent unless its string is changed too.
/// </summary>
public sealed class ServerOperationsClient : IServerOperations
{
   /// <summary>
   /// The single dependency. It is set once in the constructor and read by every member, and
   /// readonly keeps all calls on the same transport for the client's lifetime.
   /// </summary>
   private readonly IServerOperationTransport transport;

   /// <summary>
   /// Stores the given transport with no checks or other work, so building the client sends
   /// nothing. The first request goes out only when one of the members below is called.
   /// </summary>
   public ServerOperationsClient(IServerOperationTransport transport)
   {
      this.transport = transport;
   }

   /// <summary>
   /// The zero-argument form: the envelope carries only the name. The string that comes back is
   /// handed to the caller exactly as the transport yields it, with no check here for null or empty
   /// text.
   /// </summary>
   public Task<string> GetNextCueCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextCueCode"));
   /// <summary>
   /// Value-typed results such as this count come straight from the transport's Task&lt;int&gt;. If
   /// the transport fails, the task fails as well; no fallback of 0 is supplied here.
   /// </summary>
   public Task<int> GetCueCount() => this.transport.Invoke<int>(new ServerOperationEnvelope("GetCueCount"));
   public Task<bool> HasAnyCues() => this.transport.Invoke<bool>(new ServerOperationEnvelope("HasAnyCues"));
   public Task<bool> HasAnySounds() => this.transport.Invoke<bool>(new ServerOperationEnvelope("HasAnySounds"));
   /// <summary>
   /// Id-based calls put the single int in the envelope as its only argument. For example,
   /// CloneCue(7) sends an envelope named "CloneCue" that carries 7, and the SaveData reply is
   /// returned as received.
   /// </summary>
   public Task<SaveData> CloneCue(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneCue", sourceId));
   public Task<Cue> GetCue(int cueId) => this.transport.Invoke<Cue>(new ServerOperationEnvelope("GetCue", cueId));
   public Task<Cue> GetCueByCode(string code) => this.transport.Invoke<Cue>(new ServerOperationEnvelope("GetCueByCode", code));
   /// <summary>
   /// Save operations send the whole object rather than an id. The client does not read, check or
   /// change the Cue before handing it on, so any rule about which fields must be filled belongs to
   /// the receiver.
   /// </summary>
   public Task<SaveData> SaveCue(Cue value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveCue", value));
   public Task<Sound> GetSound(int soundId) => this.transport.Invoke<Sound>(new ServerOperationEnvelope("GetSound", soundId));
   public Task<Sound> GetSoundByCode(string code) => this.transport.Invoke<Sound>(new ServerOperationEnvelope("GetSoundByCode", code));
   public Task<SaveData> SaveSound(Sound value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveSound", value));
   public Task<Timeline> GetTimelineByCode(string code) => this.transport.Invoke<Timeline>(new ServerOperationEnvelope("GetTimelineByCode", code));
   public Task<Preset> GetPresetByCode(string code) => this.transport.Invoke<Preset>(new ServerOperationEnvelope("GetPresetByCode", code));
   /// <summary>
   /// The envelope lists searchPattern, includeContent and excludeOnlyAdminItems in that order.
   /// Because values are matched by position and the last two are both bool, swapping them on one
   /// side only would exchange their meaning with no type error to catch it.
   /// </summary>
   public Task<IList<Preset>> ListPresets(string searchPattern, bool includeContent, bool excludeOnlyAdminItems) => this.transport.Invoke<IList<Preset>>(new ServerOperationEnvelope("ListPresets", searchPattern, includeContent, excludeOnlyAdminItems));
   public Task<IList<Output>> ListOutputs() => this.transport.Invoke<IList<Output>>(new ServerOperationEnvelope("ListOutputs"));
   public Task<OutputEvent> GetOutputEventByCode(string code) => this.transport.Invoke<OutputEvent>(new ServerOperationEnvelope("GetOutputEventByCode", code));
   /// <summary>
   /// The code comes first and the operation second, matching the parameter list. The string result
   /// is passed back as is.
   /// </summary>
   public Task<string> ActivateOutputEvent(string code, OutputEventOperation operation) => this.transport.Invoke<string>(new ServerOperationEnvelope("ActivateOutputEvent", code, operation));
   public Task<IList<OutputEvent>> ListOutputEvents() => this.transport.Invoke<IList<OutputEvent>>(new ServerOperationEnvelope("ListOutputEvents"));
   public Task<IList<InputTrigger>> ListInputTriggers() => this.transport.Invoke<IList<InputTrigger>>(new ServerOperationEnvelope("ListInputTriggers"));
   public Task<IList<InputMapping>> ListInputMappings() => this.transport.Invoke<IList<InputMapping>>(new ServerOperationEnvelope("ListInputMappings"));
   public Task<IList<CueFadeMask>> ListCueFadeMasks() => this.transport.Invoke<IList<CueFadeMask>>(new ServerOperationEnvelope("ListCueFadeMasks"));
   public Task<IList<ChannelRule>> ListChannelRules() => this.transport.Invoke<IList<ChannelRule>>(new ServerOperationEnvelope("ListChannelRules"));
   public Task<IList<Schedule>> ListSchedules() => this.transport.Invoke<IList<Schedule>>(new ServerOperationEnvelope("ListSchedules"));
   /// <summary>
   /// Operations with no result still call Invoke&lt;object?&gt;. The Task&lt;object?&gt; it
   /// returns is exposed as a plain Task, so any value the transport produces is dropped. The
   /// DateTime is sent as given; no time zone or Kind conversion happens here.
   /// </summary>
   public Task AddSnoozedSchedule(DateTime until) => this.transport.Invoke<object?>(new ServerOperationEnvelope("AddSnoozedSchedule", until));
   public Task ResumeSnoozedSchedules() => this.transport.Invoke<object?>(new ServerOperationEnvelope("ResumeSnoozedSchedules"));
   /// <summary>
   /// The caller supplies the current time, and the client reads no clock itself. A null DateTime?
   /// from the transport reaches the caller as null, with nothing substituted.
   /// </summary>
   public Task<DateTime?> GetScheduleSnooze(DateTime now) => this.transport.Invoke<DateTime?>(new ServerOperationEnvelope("GetScheduleSnooze", now));
   /// <summary>
   /// Nullable int result: a null reply is returned as null and is not turned into 0 or an
   /// exception.
   /// </summary>
   public Task<int?> GetFixtureProfileIdFromExternalId(string externalId) => this.transport.Invoke<int?>(new ServerOperationEnvelope("GetFixtureProfileIdFromExternalId", externalId));
   public Task<User> GetUser(int userId) => this.transport.Invoke<User>(new ServerOperationEnvelope("GetUser", userId));
   public Task<User> GetUserFromToken(string token) => this.transport.Invoke<User>(new ServerOperationEnvelope("GetUserFromToken", token));
   public Task<IList<User>> ListLoginUsers() => this.transport.Invoke<IList<User>>(new ServerOperationEnvelope("ListLoginUsers"));
   public Task<Role> GetRole(int roleId) => this.transport.Invoke<Role>(new ServerOperationEnvelope("GetRole", roleId));
   /// <summary>
   /// A null remoteControl is still placed in the envelope as an argument, so the argument count
   /// stays at one whether or not a filter is given. No member of this client drops or replaces
   /// null arguments.
   /// </summary>
   public Task<IList<Api>> ListApis(bool? remoteControl) => this.transport.Invoke<IList<Api>>(new ServerOperationEnvelope("ListApis", remoteControl));
   /// <summary>
   /// The PIN goes into the envelope as a plain argument value with no hashing or encoding here.
   /// The nullable User result lets a null reply pass straight through to the caller.
   /// </summary>
   public Task<User?> AuthenticatePin(string pin) => this.transport.Invoke<User?>(new ServerOperationEnvelope("AuthenticatePin", pin));
   public Task<Api?> AuthenticateApi(string apiKey) => this.transport.Invoke<Api?>(new ServerOperationEnvelope("AuthenticateApi", apiKey));
   /// <summary>
   /// Differs from AuthenticateApi only in the operation name it sends. The argument and result
   /// types are the same, so any difference in behavior is decided wherever that name is handled.
   /// </summary>
   public Task<Api?> TryAuthenticateApi(string apiKey) => this.transport.Invoke<Api?>(new ServerOperationEnvelope("TryAuthenticateApi", apiKey));
   /// <summary>
   /// Sends only the id and returns a plain Task. Callers that do not await it cannot tell whether
   /// the call succeeded.
   /// </summary>
   public Task RecordApiKeyUse(int apiId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("RecordApiKeyUse", apiId));
   public Task<Api> CreateApiKey(string name, ApiTypes type) => this.transport.Invoke<Api>(new ServerOperationEnvelope("CreateApiKey", name, type));
   public Task<IList<Api>> ListApiKeys() => this.transport.Invoke<IList<Api>>(new ServerOperationEnvelope("ListApiKeys"));
   /// <summary>
   /// The user id comes first and the new PIN second. The value is sent as received.
   /// </summary>
   public Task SetNewPin(int userId, string newPin) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SetNewPin", userId, newPin));
   /// <summary>
   /// The second argument is sent exactly as passed; nothing here computes a hash. The caller must
   /// supply the value already in the form its parameter name describes.
   /// </summary>
   public Task SetNewPassword(int userId, string newPasswordHash) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SetNewPassword", userId, newPasswordHash));
   /// <summary>
   /// The new PIN and the audit source go in that order. The bool answer is returned unchanged.
   /// </summary>
   public Task<bool> ResetAdminLogin(string newPin, AuditSources auditSource) => this.transport.Invoke<bool>(new ServerOperationEnvelope("ResetAdminLogin", newPin, auditSource));
   public Task<IList<ControlSurface>> ListControlSurfaces() => this.transport.Invoke<IList<ControlSurface>>(new ServerOperationEnvelope("ListControlSurfaces"));
   public Task<ControlSurface> GetControlSurface(int controlSurfaceId) => this.transport.Invoke<ControlSurface>(new ServerOperationEnvelope("GetControlSurface", controlSurfaceId));
   public Task<SaveData> SaveControlSurface(ControlSurface value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveControlSurface", value));
   /// <summary>
   /// Deletes by id here return a plain Task with no result. DeletePanel further down is the
   /// exception and returns a bool.
   /// </summary>
   public Task DeleteControlSurface(int controlSurfaceId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteControlSurface", controlSurfaceId));
   public Task<IList<OscClient>> ListOscClients() => this.transport.Invoke<IList<OscClient>>(new ServerOperationEnvelope("ListOscClients"));
   public Task<OscClient> GetOscClient(int oscClientId) => this.transport.Invoke<OscClient>(new ServerOperationEnvelope("GetOscClient", oscClientId));
   public Task<SaveData> SaveOscClient(OscClient value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveOscClient", value));
   public Task DeleteOscClient(int oscClientId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteOscClient", oscClientId));
   public Task<IList<MonitoredDeviceInfo>> ListMonitoredDevices() => this.transport.Invoke<IList<MonitoredDeviceInfo>>(new ServerOperationEnvelope("ListMonitoredDevices"));
   public Task<MonitoredDeviceInfo> GetMonitoredDevice(int monitoredDeviceId) => this.transport.Invoke<MonitoredDeviceInfo>(new ServerOperationEnvelope("GetMonitoredDevice", monitoredDeviceId));
   public Task<SaveData> SaveMonitoredDevice(MonitoredDeviceInfo value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveMonitoredDevice", value));
   public Task DeleteMonitoredDevice(int monitoredDeviceId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteMonitoredDevice", monitoredDeviceId));
   public Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributes() => this.transport.Invoke<IList<MonitoredAttributeInfo>>(new ServerOperationEnvelope("ListMonitoredAttributes"));
   /// <summary>
   /// This lookup is keyed by a string rather than an int id. The string is sent as given, with no
   /// trimming or case change.
   /// </summary>
   public Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributesForDevice(string deviceKey) => this.transport.Invoke<IList<MonitoredAttributeInfo>>(new ServerOperationEnvelope("ListMonitoredAttributesForDevice", deviceKey));
   public Task<MonitoredAttributeInfo> GetMonitoredAttribute(int monitoredAttributeId) => this.transport.Invoke<MonitoredAttributeInfo>(new ServerOperationEnvelope("GetMonitoredAttribute", monitoredAttributeId));
   public Task<SaveData> SaveMonitoredAttribute(MonitoredAttributeInfo value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveMonitoredAttribute", value));
   public Task DeleteMonitoredAttribute(int monitoredAttributeId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteMonitoredAttribute", monitoredAttributeId));
   /// <summary>
   /// take is forwarded without any range check. Zero, negative or very large values reach the
   /// transport unchanged.
   /// </summary>
   public Task<IList<Audit>> ListAudits(int take) => this.transport.Invoke<IList<Audit>>(new ServerOperationEnvelope("ListAudits", take));
   public Task<int> GetAuditCount() => this.transport.Invoke<int>(new ServerOperationEnvelope("GetAuditCount"));
   /// <summary>
   /// The cutoff DateTime is sent as given, and the int count from the reply is returned unchanged.
   /// </summary>
   public Task<int> DeleteSoftDeleted(DateTime deleteBefore) => this.transport.Invoke<int>(new ServerOperationEnvelope("DeleteSoftDeleted", deleteBefore));
   public Task<Output> GetOutput(int outputId) => this.transport.Invoke<Output>(new ServerOperationEnvelope("GetOutput", outputId));
   public Task<Output> GetOutputByCode(string code) => this.transport.Invoke<Output>(new ServerOperationEnvelope("GetOutputByCode", code));
   public Task<string> GetNextOutputCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextOutputCode"));
   public Task<SaveData> SaveOutput(Output value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveOutput", value));
   public Task DeleteOutput(int outputId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteOutput", outputId));
   public Task<IList<Zone>> ListZones() => this.transport.Invoke<IList<Zone>>(new ServerOperationEnvelope("ListZones"));
   public Task<Zone> GetZone(int zoneId) => this.transport.Invoke<Zone>(new ServerOperationEnvelope("GetZone", zoneId));
   public Task<string> GetNextZoneCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextZoneCode"));
   public Task<SaveData> SaveZone(Zone value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveZone", value));
   public Task DeleteZone(int zoneId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteZone", zoneId));
   public Task<IList<Effect>> ListEffects() => this.transport.Invoke<IList<Effect>>(new ServerOperationEnvelope("ListEffects"));
   public Task<Effect> GetEffect(int effectId) => this.transport.Invoke<Effect>(new ServerOperationEnvelope("GetEffect", effectId));
   public Task<Effect> GetEffectByCode(string code) => this.transport.Invoke<Effect>(new ServerOperationEnvelope("GetEffectByCode", code));
   public Task<string> GetNextEffectCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextEffectCode"));
   public Task<SaveData> SaveEffect(Effect value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveEffect", value));
   public Task DeleteEffect(int effectId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteEffect", effectId));
   /// <summary>
   /// Clone operations take the source id and return the SaveData reply. Cue, sound, effect,
   /// palette, palette group, music show, schedule, timeline, fixture, fade mask, channel rule and
   /// preset all use this same pattern.
   /// </summary>
   public Task<SaveData> CloneEffect(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneEffect", sourceId));
   public Task<IList<ColorPalette>> ListColorPalettes() => this.transport.Invoke<IList<ColorPalette>>(new ServerOperationEnvelope("ListColorPalettes"));
   public Task<ColorPalette> GetColorPalette(int colorPaletteId) => this.transport.Invoke<ColorPalette>(new ServerOperationEnvelope("GetColorPalette", colorPaletteId));
   public Task<ColorPalette> GetColorPaletteByCode(string code) => this.transport.Invoke<ColorPalette>(new ServerOperationEnvelope("GetColorPaletteByCode", code));
   public Task<string> GetNextColorPaletteCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextColorPaletteCode"));
   public Task<SaveData> SaveColorPalette(ColorPalette value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveColorPalette", value));
   public Task DeleteColorPalette(int colorPaletteId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteColorPalette", colorPaletteId));
   public Task<SaveData> CloneColorPalette(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneColorPalette", sourceId));
   public Task<IList<ColorPaletteGroup>> ListColorPaletteGroups() => this.transport.Invoke<IList<ColorPaletteGroup>>(new ServerOperationEnvelope("ListColorPaletteGroups"));
   public Task<ColorPaletteGroup> GetColorPaletteGroup(int colorPaletteGroupId) => this.transport.Invoke<ColorPaletteGroup>(new ServerOperationEnvelope("GetColorPaletteGroup", colorPaletteGroupId));
   public Task<string> GetNextColorPaletteGroupCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextColorPaletteGroupCode"));
   public Task<SaveData> SaveColorPaletteGroup(ColorPaletteGroup value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveColorPaletteGroup", value));
   public Task DeleteColorPaletteGroup(int colorPaletteGroupId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteColorPaletteGroup", colorPaletteGroupId));
   public Task<SaveData> CloneColorPaletteGroup(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneColorPaletteGroup", sourceId));
   /// <summary>
   /// The palettes list is sent first and the groups list second, both as whole lists in one
   /// envelope. The list of strings that comes back is returned as received.
   /// </summary>
   public Task<IList<string>> ImportColorPalettes(IList<ColorPalette> palettes, IList<ColorPaletteGroup> groups) => this.transport.Invoke<IList<string>>(new ServerOperationEnvelope("ImportColorPalettes", palettes, groups));
   public Task<IList<MusicShow>> ListMusicShows() => this.transport.Invoke<IList<MusicShow>>(new ServerOperationEnvelope("ListMusicShows"));
   public Task<MusicShow> GetMusicShow(int musicShowId) => this.transport.Invoke<MusicShow>(new ServerOperationEnvelope("GetMusicShow", musicShowId));
   public Task<MusicShow> GetMusicShowByCode(string code) => this.transport.Invoke<MusicShow>(new ServerOperationEnvelope("GetMusicShowByCode", code));
   public Task<string> GetNextMusicShowCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextMusicShowCode"));
   public Task<SaveData> SaveMusicShow(MusicShow value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveMusicShow", value));
   public Task DeleteMusicShow(int musicShowId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteMusicShow", musicShowId));
   public Task<SaveData> CloneMusicShow(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneMusicShow", sourceId));
   public Task<InputMapping> GetInputMapping(int inputMappingId) => this.transport.Invoke<InputMapping>(new ServerOperationEnvelope("GetInputMapping", inputMappingId));
   public Task<SaveData> SaveInputMapping(InputMapping value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveInputMapping", value));
   public Task DeleteInputMapping(int inputMappingId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteInputMapping", inputMappingId));
   public Task<User> GetFullUser(int userId) => this.transport.Invoke<User>(new ServerOperationEnvelope("GetFullUser", userId));
   public Task<IList<User>> ListUsers() => this.transport.Invoke<IList<User>>(new ServerOperationEnvelope("ListUsers"));
   public Task<SaveData> SaveUser(User value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveUser", value));
   public Task DeleteUser(int userId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteUser", userId));
   public Task<IList<Role>> ListRoles() => this.transport.Invoke<IList<Role>>(new ServerOperationEnvelope("ListRoles"));
   public Task<SaveData> SaveRole(Role value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveRole", value));
   public Task DeleteRole(int roleId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteRole", roleId));
   public Task<Api> GetApi(int apiId) => this.transport.Invoke<Api>(new ServerOperationEnvelope("GetApi", apiId));
   public Task<SaveData> SaveApi(Api value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveApi", value));
   public Task DeleteApi(int apiId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteApi", apiId));
   public Task<InputTrigger> GetInputTrigger(int inputTriggerId) => this.transport.Invoke<InputTrigger>(new ServerOperationEnvelope("GetInputTrigger", inputTriggerId));
   public Task<string> GetNextInputTriggerCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextInputTriggerCode"));
   public Task<SaveData> SaveInputTrigger(InputTrigger value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveInputTrigger", value));
   public Task DeleteInputTrigger(int inputTriggerId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteInputTrigger", inputTriggerId));
   public Task<int> GetInputTriggerCount() => this.transport.Invoke<int>(new ServerOperationEnvelope("GetInputTriggerCount"));
   public Task<bool> HasAnyInputTriggers() => this.transport.Invoke<bool>(new ServerOperationEnvelope("HasAnyInputTriggers"));
   public Task<OutputEvent> GetOutputEvent(int outputEventId) => this.transport.Invoke<OutputEvent>(new ServerOperationEnvelope("GetOutputEvent", outputEventId));
   public Task<string> GetNextOutputEventCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextOutputEventCode"));
   public Task<SaveData> SaveOutputEvent(OutputEvent value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveOutputEvent", value));
   public Task DeleteOutputEvent(int outputEventId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteOutputEvent", outputEventId));
   public Task<int> GetOutputEventCount() => this.transport.Invoke<int>(new ServerOperationEnvelope("GetOutputEventCount"));
   public Task<bool> HasAnyOutputEvents() => this.transport.Invoke<bool>(new ServerOperationEnvelope("HasAnyOutputEvents"));
   /// <summary>
   /// Takes an id and returns a string. Like every member here, it returns the transport's task
   /// directly rather than awaiting it.
   /// </summary>
   public Task<string> TestOutputEvent(int outputEventId) => this.transport.Invoke<string>(new ServerOperationEnvelope("TestOutputEvent", outputEventId));
   public Task<ControlValue> GetControlValue(int controlValueId) => this.transport.Invoke<ControlValue>(new ServerOperationEnvelope("GetControlValue", controlValueId));
   public Task<ControlValue> GetControlValueByCode(string code) => this.transport.Invoke<ControlValue>(new ServerOperationEnvelope("GetControlValueByCode", code));
   public Task<IList<ControlValue>> ListControlValues() => this.transport.Invoke<IList<ControlValue>>(new ServerOperationEnvelope("ListControlValues"));
   public Task<string> GetNextControlValueCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextControlValueCode"));
   public Task<SaveData> SaveControlValue(ControlValue value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveControlValue", value));
   public Task DeleteControlValue(int controlValueId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteControlValue", controlValueId));
   /// <summary>
   /// Sends all eight arguments in parameter order, nulls included, so their positions stay fixed.
   /// For example, ApplyControlValue(kind, "A1", null, null, 0.5, null, false, "ui") sends
   /// "ApplyControlValue" followed by kind, "A1", null, null, 0.5, null, false, "ui". Adding a
   /// parameter means adding it here at the same position.
   /// </summary>
   public Task ApplyControlValue(ControlValueCommandKind kind, string code, ControlValueOperation? operation, string? text, double? number, double? extra, bool flag, string origin) => this.transport.Invoke<object?>(new ServerOperationEnvelope("ApplyControlValue", kind, code, operation, text, number, extra, flag, origin));
   public Task<Script> GetScript(int scriptId) => this.transport.Invoke<Script>(new ServerOperationEnvelope("GetScript", scriptId));
   public Task<Script> GetScriptByCode(string code) => this.transport.Invoke<Script>(new ServerOperationEnvelope("GetScriptByCode", code));
   public Task<IList<Script>> ListScripts() => this.transport.Invoke<IList<Script>>(new ServerOperationEnvelope("ListScripts"));
   public Task<string> GetNextScriptCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextScriptCode"));
   public Task<SaveData> SaveScript(Script value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveScript", value));
   public Task DeleteScript(int scriptId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteScript", scriptId));
   /// <summary>
   /// JSON stored for a script travels as a plain string. The client does not parse or validate it
   /// in either direction.
   /// </summary>
   public Task<string> GetScriptStoreJson(int scriptId) => this.transport.Invoke<string>(new ServerOperationEnvelope("GetScriptStoreJson", scriptId));
   /// <summary>
   /// The id comes first and the JSON text second. A malformed string is forwarded unchanged,
   /// because nothing here reads its content.
   /// </summary>
   public Task SaveScriptStoreJson(int scriptId, string json) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SaveScriptStoreJson", scriptId, json));
   /// <summary>
   /// Unlike most saves, this sends the object and returns an InstalledPlugin rather than SaveData.
   /// The reply is handed to the caller as is.
   /// </summary>
   public Task<InstalledPlugin> RegisterInstalledPlugin(InstalledPlugin value) => this.transport.Invoke<InstalledPlugin>(new ServerOperationEnvelope("RegisterInstalledPlugin", value));
   public Task<IList<InstalledPlugin>> ListInstalledPlugins() => this.transport.Invoke<IList<InstalledPlugin>>(new ServerOperationEnvelope("ListInstalledPlugins"));
   /// <summary>
   /// Installed plugins are addressed by a string code rather than an int id. Settings and state
   /// are separate operations, each with its own get and save names.
   /// </summary>
   public Task<string> GetInstalledPluginSettingsJson(string code) => this.transport.Invoke<string>(new ServerOperationEnvelope("GetInstalledPluginSettingsJson", code));
   public Task SaveInstalledPluginSettingsJson(string code, string json) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SaveInstalledPluginSettingsJson", code, json));
   public Task<string> GetInstalledPluginStateJson(string code) => this.transport.Invoke<string>(new ServerOperationEnvelope("GetInstalledPluginStateJson", code));
   public Task SaveInstalledPluginStateJson(string code, string json) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SaveInstalledPluginStateJson", code, json));
   /// <summary>
   /// A null availableVersion is sent as null. The client passes it on without treating null as a
   /// special case.
   /// </summary>
   public Task SetInstalledPluginAvailableVersion(string code, string? availableVersion) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SetInstalledPluginAvailableVersion", code, availableVersion));
   /// <summary>
   /// bool? lets null travel as a third value beside true and false, and it is sent as given.
   /// </summary>
   public Task SetInstalledPluginAutoUpdate(string code, bool? autoUpdate) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SetInstalledPluginAutoUpdate", code, autoUpdate));
   public Task SetInstalledPluginEnabled(string code, bool enabled) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SetInstalledPluginEnabled", code, enabled));
   public Task DeleteInstalledPlugin(string code) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteInstalledPlugin", code));
   public Task<Schedule> GetSchedule(int scheduleId) => this.transport.Invoke<Schedule>(new ServerOperationEnvelope("GetSchedule", scheduleId));
   public Task<Schedule> GetScheduleByCode(string code) => this.transport.Invoke<Schedule>(new ServerOperationEnvelope("GetScheduleByCode", code));
   public Task<string> GetNextScheduleCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextScheduleCode"));
   public Task<SaveData> SaveSchedule(Schedule value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveSchedule", value));
   public Task DeleteSchedule(int scheduleId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteSchedule", scheduleId));
   public Task<SaveData> CloneSchedule(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneSchedule", sourceId));
   public Task<Timeline> GetTimeline(int timelineId) => this.transport.Invoke<Timeline>(new ServerOperationEnvelope("GetTimeline", timelineId));
   public Task<string> GetNextTimelineCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextTimelineCode"));
   public Task<int> GetTimelineCount() => this.transport.Invoke<int>(new ServerOperationEnvelope("GetTimelineCount"));
   public Task<bool> HasAnyTimelines() => this.transport.Invoke<bool>(new ServerOperationEnvelope("HasAnyTimelines"));
   /// <summary>
   /// searchPattern and excludeOnlyAdminItems are sent in that order, the same shape as ListSounds
   /// and ListCues further down.
   /// </summary>
   public Task<IList<Timeline>> ListTimelines(string searchPattern, bool excludeOnlyAdminItems) => this.transport.Invoke<IList<Timeline>>(new ServerOperationEnvelope("ListTimelines", searchPattern, excludeOnlyAdminItems));
   public Task<SaveData> SaveTimeline(Timeline value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveTimeline", value));
   public Task DeleteTimeline(int timelineId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteTimeline", timelineId));
   public Task<SaveData> CloneTimeline(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneTimeline", sourceId));
   public Task<FixtureInstance> GetFixtureInstance(int fixtureInstanceId) => this.transport.Invoke<FixtureInstance>(new ServerOperationEnvelope("GetFixtureInstance", fixtureInstanceId));
   public Task<FixtureProfile> GetFixtureProfile(int fixtureProfileId) => this.transport.Invoke<FixtureProfile>(new ServerOperationEnvelope("GetFixtureProfile", fixtureProfileId));
   public Task<string> GetNextFixtureInstanceCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextFixtureInstanceCode"));
   public Task<IList<FixtureInstance>> ListFixtureInstances() => this.transport.Invoke<IList<FixtureInstance>>(new ServerOperationEnvelope("ListFixtureInstances"));
   /// <summary>
   /// A null zoneId is still sent as the single argument. The same operation name is used whether
   /// or not a zone is given.
   /// </summary>
   public Task<IList<FixtureInstance>> ListFixtureInstancesInZone(int? zoneId) => this.transport.Invoke<IList<FixtureInstance>>(new ServerOperationEnvelope("ListFixtureInstancesInZone", zoneId));
   public Task<IList<FixtureProfile>> ListFixtureProfiles() => this.transport.Invoke<IList<FixtureProfile>>(new ServerOperationEnvelope("ListFixtureProfiles"));
   public Task<int> GetFixtureCount() => this.transport.Invoke<int>(new ServerOperationEnvelope("GetFixtureCount"));
   public Task<SaveData> SaveFixtureProfile(FixtureProfile value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveFixtureProfile", value));
   /// <summary>
   /// The profile comes first and the list of mode renames second. Both go in one envelope, so they
   /// arrive together in a single request.
   /// </summary>
   public Task<SaveData> SaveEditedFixtureProfile(FixtureProfile value, IList<FixtureProfileModeRename> modeRenames) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveEditedFixtureProfile", value, modeRenames));
   public Task<SaveData> SaveFixtureInstance(FixtureInstance value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveFixtureInstance", value));
   /// <summary>
   /// Three lists in one envelope: instances to save, ids to delete, and new zones, in that order.
   /// The combined FixtureBatchSaveResult is returned as received.
   /// </summary>
   public Task<FixtureBatchSaveResult> SaveFixtureInstances(IList<FixtureInstance> values, IList<int> deleteFixtureInstanceIds, IList<Zone> newZones) => this.transport.Invoke<FixtureBatchSaveResult>(new ServerOperationEnvelope("SaveFixtureInstances", values, deleteFixtureInstanceIds, newZones));
   public Task DeleteFixtureInstance(int fixtureInstanceId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteFixtureInstance", fixtureInstanceId));
   public Task DeleteFixtureProfile(int fixtureProfileId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteFixtureProfile", fixtureProfileId));
   public Task<SaveData> CloneFixture(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneFixture", sourceId));
   /// <summary>
   /// One id goes out and an int array comes back unchanged.
   /// </summary>
   public Task<int[]> SplitFixture(int sourceId) => this.transport.Invoke<int[]>(new ServerOperationEnvelope("SplitFixture", sourceId));
   /// <summary>
   /// The id array goes into the envelope as one argument, and a single int comes back. The client
   /// does not check the array for length or duplicates.
   /// </summary>
   public Task<int> CombineFixtures(int[] sourceIds) => this.transport.Invoke<int>(new ServerOperationEnvelope("CombineFixtures", sourceIds));
   /// <summary>
   /// Returns the export as a string. ImportFixtureProfile below takes a string and returns
   /// SaveData; this client does not convert the text in either direction.
   /// </summary>
   public Task<string> ExportFixtureProfile(int fixtureProfileId) => this.transport.Invoke<string>(new ServerOperationEnvelope("ExportFixtureProfile", fixtureProfileId));
   public Task<SaveData> ImportFixtureProfile(string content) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("ImportFixtureProfile", content));
   public Task<CueFadeMask> GetCueFadeMask(int cueFadeMaskId) => this.transport.Invoke<CueFadeMask>(new ServerOperationEnvelope("GetCueFadeMask", cueFadeMaskId));
   public Task<SaveData> SaveCueFadeMask(CueFadeMask value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveCueFadeMask", value));
   public Task DeleteCueFadeMask(int cueFadeMaskId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteCueFadeMask", cueFadeMaskId));
   public Task<SaveData> CloneCueFadeMask(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneCueFadeMask", sourceId));
   public Task<ChannelRule> GetChannelRule(int channelRuleId) => this.transport.Invoke<ChannelRule>(new ServerOperationEnvelope("GetChannelRule", channelRuleId));
   public Task<SaveData> SaveChannelRule(ChannelRule value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveChannelRule", value));
   public Task DeleteChannelRule(int channelRuleId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteChannelRule", channelRuleId));
   public Task<SaveData> CloneChannelRule(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneChannelRule", sourceId));
   public Task<IList<VisualizerView>> ListVisualizerViews() => this.transport.Invoke<IList<VisualizerView>>(new ServerOperationEnvelope("ListVisualizerViews"));
   public Task<VisualizerView> GetVisualizerView(int visualizerViewId) => this.transport.Invoke<VisualizerView>(new ServerOperationEnvelope("GetVisualizerView", visualizerViewId));
   public Task<SaveData> SaveVisualizerView(VisualizerView value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SaveVisualizerView", value));
   public Task DeleteVisualizerView(int visualizerViewId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteVisualizerView", visualizerViewId));
   /// <summary>
   /// The view id comes first and the whole placements list second. Both this and
   /// SaveVisualizerObjects return a plain Task.
   /// </summary>
   public Task SaveVisualizerPlacements(int visualizerViewId, IList<VisualizerPlacement> placements) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SaveVisualizerPlacements", visualizerViewId, placements));
   public Task SaveVisualizerObjects(int visualizerViewId, IList<VisualizerObject> objects) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SaveVisualizerObjects", visualizerViewId, objects));
   /// <summary>
   /// The file name is sent as given. The client does no path handling or existence check.
   /// </summary>
   public Task UpdateVisualizerViewPhoto(int visualizerViewId, string photoFileName) => this.transport.Invoke<object?>(new ServerOperationEnvelope("UpdateVisualizerViewPhoto", visualizerViewId, photoFileName));
   public Task<IList<SoundLink>> GetSoundUsage(int soundId) => this.transport.Invoke<IList<SoundLink>>(new ServerOperationEnvelope("GetSoundUsage", soundId));
   public Task<string> GetNextSoundCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextSoundCode"));
   public Task<int> GetSoundCount() => this.transport.Invoke<int>(new ServerOperationEnvelope("GetSoundCount"));
   public Task<IList<Sound>> ListSounds(string searchPattern, bool excludeOnlyAdminItems) => this.transport.Invoke<IList<Sound>>(new ServerOperationEnvelope("ListSounds", searchPattern, excludeOnlyAdminItems));
   public Task DeleteSound(int soundId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteSound", soundId));
   public Task<SaveData> CloneSound(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("CloneSound", sourceId));
   public Task UpdateSoundDetails(int soundId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("UpdateSoundDetails", soundId));
   /// <summary>
   /// Backup calls take a nullable id and send null as is when it is absent. The string reply is
   /// returned unchanged.
   /// </summary>
   public Task<string> CreateSoundBackup(int? soundId) => this.transport.Invoke<string>(new ServerOperationEnvelope("CreateSoundBackup", soundId));
   public Task DeleteCue(int cueId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeleteCue", cueId));
   public Task<IList<Cue>> ListCues(string searchPattern, bool excludeOnlyAdminItems) => this.transport.Invoke<IList<Cue>>(new ServerOperationEnvelope("ListCues", searchPattern, excludeOnlyAdminItems));
   public Task<string> CreateCueBackup(int? cueId) => this.transport.Invoke<string>(new ServerOperationEnvelope("CreateCueBackup", cueId));
   public Task<Preset> GetPreset(int presetId) => this.transport.Invoke<Preset>(new ServerOperationEnvelope("GetPreset", presetId));
   public Task<string> GetNextPresetCode() => this.transport.Invoke<string>(new ServerOperationEnvelope("GetNextPresetCode"));
   /// <summary>
   /// The source code is sent as the only argument, and the string reply is returned unchanged.
   /// </summary>
   public Task<string> GetCopyPresetCode(string sourceCode) => this.transport.Invoke<string>(new ServerOperationEnvelope("GetCopyPresetCode", sourceCode));
   public Task<int> GetPresetCount() => this.transport.Invoke<int>(new ServerOperationEnvelope("GetPresetCount"));
   public Task<bool> HasAnyPresets() => this.transport.Invoke<bool>(new ServerOperationEnvelope("HasAnyPresets"));
   public Task<bool> HasAnyEnabledFixtures() => this.transport.Invoke<bool>(new ServerOperationEnvelope("HasAnyEnabledFixtures"));
   /// <summary>
   /// Sends target, code, level, origin and loop in that order. level is forwarded without clamping
   /// to any range.
   /// </summary>
   public Task ApplyPlaybackFader(ContinuousActionTarget target, string code, double level, string origin, int loop) => this.transport.Invoke<object?>(new ServerOperationEnvelope("ApplyPlaybackFader", target, code, level, origin, loop));
   public Task MusicModeTurnOn(string? showCode) => this.transport.Invoke<object?>(new ServerOperationEnvelope("MusicModeTurnOn", showCode));
   public Task MusicModeTurnOff() => this.transport.Invoke<object?>(new ServerOperationEnvelope("MusicModeTurnOff"));
   public Task MusicModeToggle(string? showCode) => this.transport.Invoke<object?>(new ServerOperationEnvelope("MusicModeToggle", showCode));
   public Task MusicModeSelect(string showCode) => this.transport.Invoke<object?>(new ServerOperationEnvelope("MusicModeSelect", showCode));
   /// <summary>
   /// The three nullable style values and the save flag go in parameter order, with nulls kept in
   /// place. The MusicShow reply is returned as received.
   /// </summary>
   public Task<MusicShow> MusicModeSetStyle(string? showCode, double? brightness, double? excitement, double? background, bool save) => this.transport.Invoke<MusicShow>(new ServerOperationEnvelope("MusicModeSetStyle", showCode, brightness, excitement, background, save));
   /// <summary>
   /// A null colorHex is sent as null. brightness and fadeInMs are forwarded without range checks.
   /// </summary>
   public Task MusicStartBlinder(string? colorHex, double brightness, int fadeInMs) => this.transport.Invoke<object?>(new ServerOperationEnvelope("MusicStartBlinder", colorHex, brightness, fadeInMs));
   public Task MusicStopBlinder(int fadeOutMs) => this.transport.Invoke<object?>(new ServerOperationEnvelope("MusicStopBlinder", fadeOutMs));
   /// <summary>
   /// zoneCode, rateHz and shape are sent in that order. No check is made here for a zero or
   /// negative rate.
   /// </summary>
   public Task MusicStartStrobe(string zoneCode, double rateHz, StrobeShapes shape) => this.transport.Invoke<object?>(new ServerOperationEnvelope("MusicStartStrobe", zoneCode, rateHz, shape));
   public Task MusicStopStrobe() => this.transport.Invoke<object?>(new ServerOperationEnvelope("MusicStopStrobe"));
   public Task<SaveData> SavePreset(Preset value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SavePreset", value));
   public Task DeletePreset(int presetId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("DeletePreset", presetId));
   public Task<SaveData> ClonePreset(int sourceId) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("ClonePreset", sourceId));
   public Task<string> CreatePresetBackup(int? presetId) => this.transport.Invoke<string>(new ServerOperationEnvelope("CreatePresetBackup", presetId));
   /// <summary>
   /// Returns a nullable setting, so a null reply reaches the caller directly.
   /// </summary>
   public Task<GenericValueSetting?> GetPluginSetting(string pluginName) => this.transport.Invoke<GenericValueSetting?>(new ServerOperationEnvelope("GetPluginSetting", pluginName));
   public Task<SaveData> SavePluginSetting(string pluginName, string value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SavePluginSetting", pluginName, value));
   public Task<IList<CustomMenuSettingData>> ListCustomMenuSettings() => this.transport.Invoke<IList<CustomMenuSettingData>>(new ServerOperationEnvelope("ListCustomMenuSettings"));
   /// <summary>
   /// One list goes out and a list of SaveData comes back. This client does not pair the replies
   /// with the inputs.
   /// </summary>
   public Task<IList<SaveData>> SaveCustomMenuSettings(IList<CustomMenuSettingData> values) => this.transport.Invoke<IList<SaveData>>(new ServerOperationEnvelope("SaveCustomMenuSettings", values));
   public Task<IList<PanelData>> ListPanels() => this.transport.Invoke<IList<PanelData>>(new ServerOperationEnvelope("ListPanels"));
   /// <summary>
   /// PanelData? lets a lookup by code yield null, which is returned as is.
   /// </summary>
   public Task<PanelData?> GetPanelByCode(string code) => this.transport.Invoke<PanelData?>(new ServerOperationEnvelope("GetPanelByCode", code));
   public Task<SaveData> SavePanel(PanelData value) => this.transport.Invoke<SaveData>(new ServerOperationEnvelope("SavePanel", value));
   /// <summary>
   /// Unlike the other deletes, which return a plain Task, this one surfaces a bool from the
   /// transport.
   /// </summary>
   public Task<bool> DeletePanel(int panelId) => this.transport.Invoke<bool>(new ServerOperationEnvelope("DeletePanel", panelId));
   public Task<bool> HasAnyFavorites() => this.transport.Invoke<bool>(new ServerOperationEnvelope("HasAnyFavorites"));
   /// <summary>
   /// The destination enum is sent as the only argument, and the string reply is returned as
   /// received.
   /// </summary>
   public Task<string> CreateBackup(BackupDestinationTypes destination) => this.transport.Invoke<string>(new ServerOperationEnvelope("CreateBackup", destination));
   public Task<BackupInfoFiles> CreateBackupStream(BackupDestinationTypes destination) => this.transport.Invoke<BackupInfoFiles>(new ServerOperationEnvelope("CreateBackupStream", destination));
   /// <summary>
   /// Tuple element names such as RawSize exist only at compile time. The transport must produce a
   /// ValueTuple of long, long and int in that order, and the names come back only through this
   /// member's declared type.
   /// </summary>
   public Task<(long RawSize, long EstimatedCompressedSize, int EstimatedSeconds)> EstimateBackup() => this.transport.Invoke<(long RawSize, long EstimatedCompressedSize, int EstimatedSeconds)>(new ServerOperationEnvelope("EstimateBackup"));
   /// <summary>
   /// Nullable string result: null reaches the caller unchanged.
   /// </summary>
   public Task<string?> CloudBackup() => this.transport.Invoke<string?>(new ServerOperationEnvelope("CloudBackup"));
   public Task<string> CreateDatabaseSnapshot(string destinationFolder) => this.transport.Invoke<string>(new ServerOperationEnvelope("CreateDatabaseSnapshot", destinationFolder));
   /// <summary>
   /// A null duration is sent as null. destination goes after duration.
   /// </summary>
   public Task FadeMasterDimmer(Milliseconds? duration, double destination) => this.transport.Invoke<object?>(new ServerOperationEnvelope("FadeMasterDimmer", duration, destination));
   public Task FadeZoneDimmer(int zoneId, Milliseconds? duration, double destination) => this.transport.Invoke<object?>(new ServerOperationEnvelope("FadeZoneDimmer", zoneId, duration, destination));
   /// <summary>
   /// BusinessObject is found by looking outward from this file's namespace, so the nullable
   /// GeneratorType value is sent as is, null included.
   /// </summary>
   public Task SetGlobalEffect(BusinessObject.EffectGenerator.GeneratorType? effect) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SetGlobalEffect", effect));
   public Task SetZoneEffect(int zoneId, BusinessObject.EffectGenerator.GeneratorType? effect) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SetZoneEffect", zoneId, effect));
   public Task SetGlobalEffectById(int effectId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SetGlobalEffectById", effectId));
   /// <summary>
   /// Both arguments are ints, zoneId then effectId, so swapping them by mistake would still
   /// compile.
   /// </summary>
   public Task SetZoneEffectById(int zoneId, int effectId) => this.transport.Invoke<object?>(new ServerOperationEnvelope("SetZoneEffectById", zoneId, effectId));
   public Task FadeToState(Milliseconds? duration, FixtureState destination) => this.transport.Invoke<object?>(new ServerOperationEnvelope("FadeToState", duration, destination));
   /// <summary>
   /// Sends presetId, duration, isToggle, dimmerScale and sceneDimmer in that order, with null
   /// durations and scales kept in place.
   /// </summary>
   public Task FadeToPreset(int presetId, Milliseconds? duration, bool isToggle, double? dimmerScale, double? sceneDimmer) => this.transport.Invoke<object?>(new ServerOperationEnvelope("FadeToPreset", presetId, duration, isToggle, dimmerScale, sceneDimmer));
   public Task<FixtureState> GetFixtureState() => this.transport.Invoke<FixtureState>(new ServerOperationEnvelope("GetFixtureState"));
   public Task StopFilePlayback(bool forceSendBlackout) => this.transport.Invoke<object?>(new ServerOperationEnvelope("StopFilePlayback", forceSendBlackout));
   public Task StopAll() => this.transport.Invoke<object?>(new ServerOperationEnvelope("StopAll"));
   public Task StopSoundPlayback() => this.transport.Invoke<object?>(new ServerOperationEnvelope("StopSoundPlayback"));
   public Task StopAllTimelines() => this.transport.Invoke<object?>(new ServerOperationEnvelope("StopAllTimelines"));
   public Task<FixtureControlData?> GetFixtureControlData(int fixtureInstanceId) => this.transport.Invoke<FixtureControlData?>(new ServerOperationEnvelope("GetFixtureControlData", fixtureInstanceId));
   public Task<IList<FixtureControlEntry>> ListFixtureControlData() => this.transport.Invoke<IList<FixtureControlEntry>>(new ServerOperationEnvelope("ListFixtureControlData"));
   /// <summary>
   /// The id array is sent as a single argument, and there is no result.
   /// </summary>
   public Task ReleaseFixtureControl(int[] fixtureInstanceIds) => this.transport.Invoke<object?>(new ServerOperationEnvelope("ReleaseFixtureControl", fixtureInstanceIds));
   public Task<IList<DeviceMonitorEntry>> ListDeviceMonitorEntries() => this.transport.Invoke<IList<DeviceMonitorEntry>>(new ServerOperationEnvelope("ListDeviceMonitorEntries"));
   /// <summary>
   /// The set of strings is returned exactly as the transport supplies it.
   /// </summary>
   public Task<HashSet<string>> GetAllFixtureFunctions(bool includeDisabled) => this.transport.Invoke<HashSet<string>>(new ServerOperationEnvelope("GetAllFixtureFunctions", includeDisabled));
   public Task<HashSet<string>> GetFixtureFunctions(int fixtureInstanceId) => this.transport.Invoke<HashSet<string>>(new ServerOperationEnvelope("GetFixtureFunctions", fixtureInstanceId));
   public Task UpdateFixtureControl(int fixtureInstanceId, FixtureModifier modifier) => this.transport.Invoke<object?>(new ServerOperationEnvelope("UpdateFixtureControl", fixtureInstanceId, modifier));
   /// <summary>
   /// The id, nullable duration and target modifier go in parameter order.
   /// </summary>
   public Task FadeFixtureControl(int fixtureInstanceId, Milliseconds? duration, FixtureModifier target) => this.transport.Invoke<object?>(new ServerOperationEnvelope("FadeFixtureControl", fixtureInstanceId, duration, target));
   public Task FadeOutCue(Milliseconds? fadeOut) => this.transport.Invoke<object?>(new ServerOperationEnvelope("FadeOutCue", fadeOut));
   public Task FadeOutSound(Milliseconds? fadeOut) => this.transport.Invoke<object?>(new ServerOperationEnvelope("FadeOutSound", fadeOut));
   /// <summary>
   /// The id comes first and the optional fade-out second. A null fade-out is sent as null.
   /// </summary>
   public Task StopCueIfPlaying(int cueId, Milliseconds? fadeOut) => this.transport.Invoke<object?>(new ServerOperationEnvelope("StopCueIfPlaying", cueId, fadeOut));
   public Task StopSoundIfPlaying(int soundId, Milliseconds? fadeOut) => this.transport.Invoke<object?>(new ServerOperationEnvelope("StopSoundIfPlaying", soundId, fadeOut));
   /// <summary>
   /// Sends eight arguments in parameter order. For example, PlayCue(3, 1, null, null, 0, null,
   /// false, null) sends "PlayCue" with 3, 1, null, null, 0, null, false, null. The nullable int
   /// reply is returned as is, so a null result reaches the caller unchanged.
   /// </summary>
   public Task<int?> PlayCue(int cueId, int loop, Milliseconds? fadeIn, Milliseconds? fadeOut, int channelOffset, Milliseconds? startPos, bool isToggle, double? faderLevel) => this.transport.Invoke<int?>(new ServerOperationEnvelope("PlayCue", cueId, loop, fadeIn, fadeOut, channelOffset, startPos, isToggle, faderLevel));
   /// <summary>
   /// Same shape as PlayCue, except the fifth argument is a nullable Speakers value instead of an
   /// int channel offset.
   /// </summary>
   public Task<int?> PlaySound(int soundId, int loop, Milliseconds? fadeIn, Milliseconds? fadeOut, Speakers? speakers, Milliseconds? startPos, bool isToggle, double? faderLevel) => this.transport.Invoke<int?>(new ServerOperationEnvelope("PlaySound", soundId, loop, fadeIn, fadeOut, speakers, startPos, isToggle, faderLevel));
   /// <summary>
   /// Sends the timeline id, an optional start position and the options object. The int? reply is
   /// returned unchanged.
   /// </summary>
   public Task<int?> PlayTimeline(int timelineId, Milliseconds? startPos, TimelinePlayOptions options) => this.transport.Invoke<int?>(new ServerOperationEnvelope("PlayTimeline", timelineId, startPos, options));
}
