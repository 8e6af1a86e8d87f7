/*
 * Acts as the server's service facade, and most members hand their arguments straight to the
 * injected data manager and return its task unchanged. Only a few members add logic of their own.
 * CloneCue saves a copy of a cue record and then copies the files that belong to it under the new
 * id. ListPresets can drop admin-only presets. LocalAdminUsesDefaultPin scans the login users.
 * Server state from satellites enters through ReceiveSatelliteState or ProcessRequest and is
 * republished to subscribers of ServerStateUpdated through one shared subject.
 */
using Common;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.IO.Compression;
using System.Reactive.Linq;
using System.Reactive.Subjects;


namespace JalneTec.RalriTia.Services;



public partial class MessageServer : IMessageServer, IServerOperations, ILocalOperations
{
    /// <summary>
    /// Built once in the constructor and kept for the instance's lifetime. Enums are written as
    /// strings through the upper-case naming strategy, and Replace makes deserialization overwrite
    /// objects and collections that a constructor pre-filled instead of merging into them.
    /// </summary>
    readonly JsonSerializerSettings jsonSettings;
    private readonly ILogger log;
    private readonly ILoggerFactory loggerFactory;
    private readonly IDataManager dataManager;
    private readonly IConfigManager configManager;

    private readonly IFixtureManager fixtureManager;
    private readonly IIoManager ioManager;

    private readonly IBackupManager backupManager;

    readonly PortOperationManager portOperationManager;
    readonly IAudioManager audioManager;
    readonly IMqttManager mqttManager;
    readonly IExtConnManager extConnManager;
    readonly IServiceProvider serviceProvider;

    /// <summary>
    /// A plain Rx subject: OnNext reaches only the observers subscribed at that moment,
    /// synchronously on the caller's thread, and nothing is replayed to observers that subscribe
    /// later.
    /// </summary>
    private readonly ISubject<(string InstanceId, CurrentServerState State)> serverStateUpdatedSubject =
        new Subject<(string, CurrentServerState)>();

    /// <summary>
    /// Created with the instance rather than injected, so every call through this class shares one
    /// client.
    /// </summary>
    private readonly HttpClient httpClient = new();
    /// <summary>
    /// Both semaphores start with one free slot out of one, so each lets a single holder in at a
    /// time until it is released.
    /// </summary>
    private readonly Semaphore backupUploadSemaphore = new(1, 1);
    private readonly SemaphoreSlim configSnapshotSemaphore = new(1, 1);


    /// <summary>
    /// Stores every dependency without checking it for null. The JSON settings are the only state
    /// this constructor computes.
    /// </summary>
    public MessageServer(ILogger<MessageServer> logger, ILoggerFactory loggerFactory, IConfigManager configManager, IDataManager dataManager,
        IFixtureManager fixtureManager, IIoManager ioManager,
        IBackupManager backupManager, IAudioManager audioManager, IMqttManager mqttManager, IExtConnManager extConnManager, PortOperationManager portOperationManager,
        IServiceProvider serviceProvider)
    {
        jsonSettings = new()
        {
            Converters = [new StringEnumConverter(new UpperCaseNamingStrategy())],
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };
        log = logger;
        this.loggerFactory = loggerFactory;
        this.configManager = configManager;
        this.dataManager = dataManager;
        this.fixtureManager = fixtureManager;
        this.ioManager = ioManager;
        this.portOperationManager = portOperationManager;
        this.backupManager = backupManager;
        this.audioManager = audioManager;
        this.mqttManager = mqttManager;
        this.extConnManager = extConnManager;
        this.serviceProvider = serviceProvider;
    }

    /// <summary>
    /// AsObservable hides the subject, so consumers can subscribe but cannot push states of their
    /// own into the stream.
    /// </summary>
    public IObservable<(string InstanceId, CurrentServerState State)> ServerStateUpdated =>
        serverStateUpdatedSubject.AsObservable();

    /// <summary>
    /// Both folder properties read the current host config on every access, so a config change
    /// shows up in later file paths without rebuilding this class.
    /// </summary>
    private string CueFolder => configManager.CurrentHostConfig.CueFolder;
    private string SoundFolder => configManager.CurrentHostConfig.SoundFolder;


    /// <summary>
    /// Called by the SignalR hub when it receives server state from a satellite client.
    /// </summary>
    internal void ReceiveSatelliteState(string instanceId, CurrentServerState state)
    {
        // Every call is forwarded with no filtering or deduplication, so a satellite that sends
        // the same state twice produces two notifications.
        serverStateUpdatedSubject.OnNext((instanceId, state));
    }

    /// <summary>
    /// Called by the remote server for a client's request: a pushed server state goes out like a
    /// satellite's; other operations get no response.
    /// </summary>
    internal Task<object?> ProcessRequest(string instanceId, Models.InternalRequest request)
    {
        // The operation name is compared with ordinal, case-sensitive equality, and a null or
        // differently typed Data fails the pattern. In both cases nothing is published.
        if (request.Operation == "CurrentServerData" && request.Data is CurrentServerState state)
            ReceiveSatelliteState(instanceId, state);
        // Always returns an already-completed task holding null, whatever the operation was.
        return Task.FromResult<object?>(null);
    }


    public void SetAuditInfo(int? userId, AuditSources source, string clientIP)
    {
        // The audit context lives in the data manager, and CurrentAuditInfo below reads the same
        // state back.
        dataManager.SetAuditInfo(userId, source, clientIP);
    }

    public AuditInfo CurrentAuditInfo => dataManager.CurrentAuditInfo;



    #region Cue
    public Task<string> GetNextCueCode()
    {
        return dataManager.GetNextCueCode();
    }

    public Task<int> GetCueCount()
    {
        return dataManager.GetCueCount();
    }

    public Task<bool> HasAnyCues()
    {
        return dataManager.HasAnyCues();
    }

    public Task<bool> HasAnySounds()
    {
        return dataManager.HasAnySounds();
    }

    public async Task<SaveData> CloneCue(int sourceId)
    {
        // NOTE: This seems disk-intensive, but it's safe.
        // Although NTFS does have file cloning, the APIs to achieve that seem to require elevated privilege in .NET.
        // Also, .NET 11 has new ReFS direct APIs, but we're a long way away from support (ALL OSes).
        // As such, we mirror the original approach (just copying the file), but in .NET/Avalonia.

        // get the cue data
        var cue = await dataManager.GetCue(sourceId);

        // create a copy
        cue.Name = "Copy of " + cue.Name;
        // The copy gets a code derived from the source code by the data manager. Its external id
        // and favorite flag are cleared, so those stay unique to the source.
        cue.Code = await dataManager.GetCopyCueCode(cue.Code);
        cue.ExternalId = null;
        // The id is cleared before the save and set from saveData.Id afterwards. All copied file
        // names below are built from that new id, so building them before the save would use 0.
        // For example, cloning cue 12 named "Intro" saves "Copy of Intro" and its files get the
        // returned id, say 40.
        cue.CueId = default; // 0;
        cue.Favorite = false;

        // save it
        var saveData = await dataManager.SaveCue(cue);
        // Writing the returned id back onto the cue is what makes the path and log calls below
        // refer to the copy rather than to the source.
        cue.CueId = saveData.Id;

        // if it's a capture cue, we need to copy the capture file
        if (cue.CueType is CueTypes.Capture or CueTypes.Manual)
        {
            // get the sound file 
            var fileName = GetCueFullFileName(sourceId, cue.CueType);

            // put the copy where a new file should be
            var newFileName =
                Path.Combine(CueFolder, Cue.GetCueFileName(cue.CueId, cue.CueType, Cue.IsCompressedCueFileName(fileName)));

            // do the copy
            File.Copy(fileName, newFileName, true);

            // copy 'index' file if it exists
            var indexFileName = IndexBuilder.GetIndexFilename(fileName);
            // The index and waveform files are optional and copied only when they exist. The main
            // sound file is copied unconditionally, and File.Copy throws if it is missing. By that
            // point the new record has already been saved, and the exception propagates to the
            // caller.
            var newIndexFileName = IndexBuilder.GetIndexFilename(newFileName);
            if (File.Exists(indexFileName))
            {
                // Overwrite is true throughout, so leftover files that already sit at the new id's
                // paths are replaced rather than causing an error.
                File.Copy(indexFileName, newIndexFileName, true);
            }

            // copy the wav file if it exists
            var wavfilename = Path.Combine(CueFolder, Cue.GetWaveformFileName(sourceId));
            if (File.Exists(wavfilename))
            {
                File.Copy(wavfilename, Path.Combine(CueFolder, Cue.GetWaveformFileName(cue.CueId)), true);
            }

            // Bytes comes from the source record, since only the name, code, external id, id and
            // favorite flag were changed on the copy.
            log.LogInformation("Cloned cue {CueId} to file {Filename} with {Bytes:N0} bytes, code {PlayerCode}", cue.CueId, newFileName, cue.Bytes, cue.Code);
        }
        // if it's a DMX cue we must copy the dmx file
        else if (cue.CueType == CueTypes.DmxSnapshot)
        {
            // Copy the waveform file.
            string wavFilename = Path.Combine(CueFolder, Cue.GetWaveformFileName(sourceId));
            // For DMX snapshots the waveform file is optional, but the data file copied below is
            // required.
            if (File.Exists(wavFilename))
            {
                File.Copy(wavFilename, Path.Combine(CueFolder, Cue.GetWaveformFileName(cue.CueId)), true);
            }

            // need to copy the data file
            var oldFilename = GetCueFullFileName(sourceId, cue.CueType);
            // Unlike the capture branch, the destination path here comes from GetCueFullFileName
            // with the new id, not from Cue.GetCueFileName with a compression flag.
            var newFilename = GetCueFullFileName(cue.CueId, cue.CueType);
            File.Copy(oldFilename, newFilename, true);

            log.LogInformation("Cloned cue {CueId} to file {Filename} with {Bytes:N0} bytes, code {PlayerCode}", cue.CueId, newFilename, cue.Bytes, cue.Code);
        }

        // done
        return saveData;
    }

    public Task<Cue> GetCue(int cueId)
    {
        return dataManager.GetCue(cueId);
    }

    public Task<Cue> GetCueByCode(string code)
    {
        return dataManager.GetCueByCode(code);
    }

    public Task<SaveData> SaveCue(Cue value)
    {
        return dataManager.SaveCue(value);
    }
    #endregion Cue

    #region Sound
    public Task<Sound> GetSound(int soundId)
    {
        return dataManager.GetSound(soundId);
    }

    public Task<Sound> GetSoundByCode(string code)
    {
        return dataManager.GetSoundByCode(code);
    }

    public Task<SaveData> SaveSound(Sound value)
    {
        return dataManager.SaveSound(value);
    }
    #endregion Sound

    #region Timeline
    public Task<Timeline> GetTimelineByCode(string code)
    {
        return dataManager.GetTimelineByCode(code);
    }
    #endregion Timeline

    #region Preset
    public Task<Preset> GetPresetByCode(string code)
    {
        return dataManager.GetPresetByCode(code);
    }

    public async Task<IList<Preset>> ListPresets(string searchPattern, bool includeContent, bool excludeOnlyAdminItems)
    {
        // The search pattern and content flag go to the data manager, and the admin filter is
        // applied afterwards in memory.
        var presets = await dataManager.ListPresets(searchPattern, includeContent);

        if (excludeOnlyAdminItems)
        {
            // Keeps only presets whose OnlyAdmin flag is false, as a new list. For example, if
            // three presets match and one is admin-only, two are returned. An empty result stays
            // empty.
            presets = presets.Where(p => !p.OnlyAdmin).ToList();
        }

        return presets;
    }

    #endregion Preset

    #region Output
    public Task<IList<Output>> ListOutputs()
    {
        return dataManager.ListOutputs();
    }
    #endregion Output

    #region OutputEvent
    public Task<OutputEvent> GetOutputEventByCode(string code)
    {
        return dataManager.GetOutputEventByCode(code);
    }

    public Task<IList<OutputEvent>> ListOutputEvents()
    {
        return dataManager.ListOutputEvents();
    }
    #endregion OutputEvent

    #region InputTrigger

    public Task<IList<InputTrigger>> ListInputTriggers()
    {
        return dataManager.ListInputTriggers();
    }

    public Task<IList<InputMapping>> ListInputMappings()
    {
        return dataManager.ListInputMappings();
    }

    public Task<IList<CueFadeMask>> ListCueFadeMasks()
    {
        return dataManager.ListCueFadeMasks();
    }

    public Task<IList<ChannelRule>> ListChannelRules()
    {
        return dataManager.ListChannelRules();
    }

    public Task<IList<Schedule>> ListSchedules()
    {
        return dataManager.ListSchedules();
    }

    public Task AddSnoozedSchedule(DateTime until)
    {
        return dataManager.AddSnoozedSchedule(until);
    }

    public Task ResumeSnoozedSchedules()
    {
        return dataManager.ResumeSnoozedSchedules();
    }

    #endregion Trigger


    #region Fixture Profile

    public Task<int?> GetFixtureProfileIdFromExternalId(string externalId)
    {
        return dataManager.GetFixtureProfileIdFromExternalId(externalId);
    }
    #endregion Fixture Profile

    #region User

    public Task<User> GetUser(int userId)
    {
        return dataManager.GetUser(userId);
    }

    /// <summary>
    /// Gets a user with its role and actions
    /// </summary>
    /// <param name="token">The password reset token</param>
    /// <returns>A User instance if successful, otherwise null.</returns>
    public Task<User> GetUserFromToken(string token)
    {
        return dataManager.GetUserFromToken(token);
    }

    public Task<IList<User>> ListLoginUsers()
    {
        return dataManager.ListLoginUsers();
    }

    #endregion User

    #region Role

    public Task<Role> GetRole(int roleId)
    {
        return dataManager.GetRole(roleId);
    }
    #endregion Role

    #region Api

    public Task<IList<Api>> ListApis(bool? remoteControl)
    {
        return dataManager.ListApis(remoteControl);
    }

    public Task<User?> AuthenticatePin(string pin)
    {
        return dataManager.AuthenticatePin(pin);
    }

    #endregion Api

    #region Local delegates (IServerOperations + ILocalOperations).

    // Authentication (JalneTec-side this is the same as AuthenticatePin)
    public Task<User?> AuthenticateLocalPin(string pin) => dataManager.AuthenticatePin(pin);

    // User reads that the local server needs.
    public async Task<User> GetLocalUser(int userId) => await dataManager.GetUser(userId);
    public Task<IList<User>> ListLocalLoginUsers() => dataManager.ListLoginUsers();

    /// <summary>
    /// Loads every login user and checks them in memory rather than querying only for admins.
    /// </summary>
    public async Task<bool> LocalAdminUsesDefaultPin()
    {
        IList<User> users = await dataManager.ListLoginUsers();
        // A user with no role counts as non-admin. The result is true only if at least one admin
        // still uses the default PIN, and an empty user list gives false.
        return users.Any(u => (u.Role?.IsAdmin ?? false) && u.UsesDefaultPin);
    }

    #endregion Local delegates

    /// <summary>
    /// AuthenticateApi and TryAuthenticateApi go to two separate data-manager calls. Both results
    /// are nullable, and how they differ is decided there.
    /// </summary>
    public Task<Api?> AuthenticateApi(string apiKey)
    {
        return dataManager.AuthenticateApi(apiKey);
    }

    public Task<Api?> TryAuthenticateApi(string apiKey)
    {
        return dataManager.TryAuthenticateApi(apiKey);
    }

    /// <summary>
    /// Records a single key use. FlushApiKeyUseTimestamps below is a separate call on the data
    /// manager.
    /// </summary>
    public Task RecordApiKeyUse(int apiId)
    {
        return dataManager.RecordApiKeyUse(apiId);
    }

    public Task FlushApiKeyUseTimestamps()
    {
        return dataManager.FlushApiKeyUseTimestamps();
    }

    public Task<Api> CreateApiKey(string name, ApiTypes type)
    {
        return dataManager.CreateApiKey(name, type);
    }

    public Task<IList<Api>> ListApiKeys()
    {
        return dataManager.ListApiKeys();
    }

    #region Control Surface


    public Task<IList<ControlSurface>> ListControlSurfaces()
    {
        return dataManager.ListControlSurfaces();
    }

    public Task<ControlSurface?> GetControlSurface(int controlSurfaceId)
    {
        return dataManager.GetControlSurface(controlSurfaceId);
    }

    public Task<SaveData> SaveControlSurface(ControlSurface value)
    {
        return dataManager.SaveControlSurface(value);
    }

    public Task DeleteControlSurface(int controlSurfaceId)
    {
        return dataManager.DeleteControlSurface(controlSurfaceId);
    }

    #endregion Control Surface

    #region OSC client

    public Task<IList<OscClient>> ListOscClients()
    {
        return dataManager.ListOscClients();
    }

    public Task<OscClient?> GetOscClient(int oscClientId)
    {
        return dataManager.GetOscClient(oscClientId);
    }

    public Task<SaveData> SaveOscClient(OscClient value)
    {
        return dataManager.SaveOscClient(value);
    }

    public Task DeleteOscClient(int oscClientId)
    {
        return dataManager.DeleteOscClient(oscClientId);
    }

    #endregion OSC client

    #region Monitored Device

    public Task<IList<MonitoredDeviceInfo>> ListMonitoredDevices()
    {
        return dataManager.ListMonitoredDevices();
    }

    public Task<MonitoredDeviceInfo?> GetMonitoredDevice(int monitoredDeviceId)
    {
        return dataManager.GetMonitoredDevice(monitoredDeviceId);
    }

    public Task<SaveData> SaveMonitoredDevice(MonitoredDeviceInfo value)
    {
        return dataManager.SaveMonitoredDevice(value);
    }

    public Task DeleteMonitoredDevice(int monitoredDeviceId)
    {
        return dataManager.DeleteMonitoredDevice(monitoredDeviceId);
    }

    #endregion Monitored Device

    #region Monitored Attribute

    public Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributes()
    {
        return dataManager.ListMonitoredAttributes();
    }

    public Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributesForDevice(string deviceKey)
    {
        return dataManager.ListMonitoredAttributesForDevice(deviceKey);
    }

    public Task<MonitoredAttributeInfo?> GetMonitoredAttribute(int monitoredAttributeId)
    {
        return dataManager.GetMonitoredAttribute(monitoredAttributeId);
    }

    public Task<SaveData> SaveMonitoredAttribute(MonitoredAttributeInfo value)
    {
        return dataManager.SaveMonitoredAttribute(value);
    }

    public Task DeleteMonitoredAttribute(int monitoredAttributeId)
    {
        return dataManager.DeleteMonitoredAttribute(monitoredAttributeId);
    }

    #endregion Monitored Attribute

    #region Audit

    /// <summary>
    /// The take count is passed straight through, so how zero or a negative value is handled is up
    /// to the data manager.
    /// </summary>
    public Task<IList<Audit>> ListAudits(int take)
    {
        return dataManager.ListAudits(take);
    }

    public Task<int> GetAuditCount()
    {
        return dataManager.GetAuditCount();
    }

    /// <summary>
    /// Three audit entry points map onto data-manager overloads. This one takes a full source, user
    /// and client IP and returns an int. The simple and model forms return a nullable int.
    /// </summary>
    public Task<int>
        AddAudit(AuditTypes type, AuditSources source, int? userId, string clientIP, string details)
    {
        return dataManager.AddAudit(type, source, userId, clientIP, details);
    }

    public Task<int?> AddAuditSimple(AuditTypes type, string details) => dataManager.AddAudit(type, details);

    public Task<int?> AddAuditModel(AuditTypes type, JalneTec.RalriTia.BusinessObject.AuditModels.IAuditModel auditModel) => dataManager.AddAudit(type, auditModel);

    /// <summary>
    /// Only records soft-deleted before the given time are passed on for removal. The returned int
    /// is whatever count the data manager reports.
    /// </summary>
    public Task<int> DeleteSoftDeleted(DateTime deleteBefore)
    {
        return dataManager.DeleteSoftDeleted(deleteBefore);
    }

    #endregion Audit

    #region Output

    public Task<Output> GetOutput(int outputId)
    {
        return dataManager.GetOutput(outputId);
    }

    public Task<Output> GetOutputByCode(string code)
    {
        return dataManager.GetOutputByCode(code);
    }

    public Task<string> GetNextOutputCode()
    {
        return dataManager.GetNextOutputCode();
    }

    public Task<SaveData> SaveOutput(Output value)
    {
        return dataManager.SaveOutput(value);
    }

    public Task DeleteOutput(int outputId)
    {
        return dataManager.DeleteOutput(outputId);
    }

    #endregion Output

    #region Zone

    public Task<IList<Zone>> ListZones()
    {
        return dataManager.ListZones();
    }

    public Task<Zone> GetZone(int zoneId)
    {
        return dataManager.GetZone(zoneId);
    }

    public Task<string> GetNextZoneCode()
    {
        return dataManager.GetNextZoneCode();
    }

    public Task<SaveData> SaveZone(Zone value)
    {
        return dataManager.SaveZone(value);
    }

    public Task DeleteZone(int zoneId)
    {
        return dataManager.DeleteZone(zoneId);
    }

    #endregion Zone

    #region Effect

    public Task<IList<Effect>> ListEffects()
    {
        return dataManager.ListEffects();
    }

    public Task<Effect> GetEffect(int effectId)
    {
        return dataManager.GetEffect(effectId);
    }

    public Task<Effect> GetEffectByCode(string code)
    {
        return dataManager.GetEffectByCode(code);
    }

    public Task<string> GetNextEffectCode()
    {
        return dataManager.GetNextEffectCode();
    }

    public Task<SaveData> SaveEffect(Effect value)
    {
        return dataManager.SaveEffect(value);
    }

    public Task DeleteEffect(int effectId)
    {
        return dataManager.DeleteEffect(effectId);
    }

    #endregion Effect

    #region ColorPalette & ColorPaletteGroup

    public Task<IList<ColorPalette>> ListColorPalettes()
    {
        return dataManager.ListColorPalettes();
    }

    public Task<ColorPalette> GetColorPalette(int colorPaletteId)
    {
        return dataManager.GetColorPalette(colorPaletteId);
    }

    public Task<ColorPalette> GetColorPaletteByCode(string code)
    {
        return dataManager.GetColorPaletteByCode(code);
    }

    public Task<string> GetNextColorPaletteCode()
    {
        return dataManager.GetNextColorPaletteCode();
    }

    public Task<SaveData> SaveColorPalette(ColorPalette value)
    {
        return dataManager.SaveColorPalette(value);
    }

    public Task DeleteColorPalette(int colorPaletteId)
    {
        return dataManager.DeleteColorPalette(colorPaletteId);
    }

    public Task<IList<ColorPaletteGroup>> ListColorPaletteGroups()
    {
        return dataManager.ListColorPaletteGroups();
    }

    public Task<ColorPaletteGroup> GetColorPaletteGroup(int colorPaletteGroupId)
    {
        return dataManager.GetColorPaletteGroup(colorPaletteGroupId);
    }

    public Task<string> GetNextColorPaletteGroupCode()
    {
        return dataManager.GetNextColorPaletteGroupCode();
    }

    public Task<SaveData> SaveColorPaletteGroup(ColorPaletteGroup value)
    {
        return dataManager.SaveColorPaletteGroup(value);
    }

    public Task DeleteColorPaletteGroup(int colorPaletteGroupId)
    {
        return dataManager.DeleteColorPaletteGroup(colorPaletteGroupId);
    }

    /// <summary>
    /// Palettes and groups are imported together in one call, and the strings returned come back
    /// from the data manager unchanged.
    /// </summary>
    public Task<IList<string>> ImportColorPalettes(IList<ColorPalette> palettes, IList<ColorPaletteGroup> groups)
    {
        return dataManager.ImportColorPalettes(palettes, groups);
    }

    #endregion ColorPalette & ColorPaletteGroup

    #region MusicShow

    public Task<IList<MusicShow>> ListMusicShows()
    {
        return dataManager.ListMusicShows();
    }

    public Task<MusicShow> GetMusicShow(int musicShowId)
    {
        return dataManager.GetMusicShow(musicShowId);
    }

    public Task<MusicShow> GetMusicShowByCode(string code)
    {
        return dataManager.GetMusicShowByCode(code);
    }

    public Task<string> GetNextMusicShowCode()
    {
        return dataManager.GetNextMusicShowCode();
    }

    public Task<SaveData> SaveMusicShow(MusicShow value)
    {
        return dataManager.SaveMusicShow(value);
    }

    public Task DeleteMusicShow(int musicShowId)
    {
        return dataManager.DeleteMusicShow(musicShowId);
    }

    #endregion MusicShow

    #region InputMapping

    public Task<InputMapping> GetInputMapping(int inputMappingId)
    {
        return dataManager.GetInputMapping(inputMappingId);
    }

    // NOTE: ListInputMappings is defined above with the other trigger repository methods.

    public Task<SaveData> SaveInputMapping(InputMapping value)
    {
        return dataManager.SaveInputMapping(value);
    }

    public Task DeleteInputMapping(int inputMappingId)
    {
        return dataManager.DeleteInputMapping(inputMappingId);
    }

    #endregion InputMapping

    #region User (full)

    /// <summary>
    /// GetFullUser and GetUser are separate data-manager calls. Which related data each loads is
    /// decided there, not here.
    /// </summary>
    public Task<User> GetFullUser(int userId)
    {
        return dataManager.GetFullUser(userId);
    }

    public Task<IList<User>> ListUsers()
    {
        return dataManager.ListUsers();
    }

    public Task<SaveData> SaveUser(User value)
    {
        return dataManager.SaveUser(value);
    }

    public Task DeleteUser(int userId)
    {
        return dataManager.DeleteUser(userId);
    }

    #endregion User (full)

    #region Role

    // GetRole is already defined above (narrower GetRole(int roleId)); the IDataManager.GetRole matches it.

    public Task<IList<Role>> ListRoles()
    {
        // The role list, save and delete are passed through unchanged. GetRole is declared earlier
        // in the file.
        return dataManager.ListRoles();
    }

    public Task<SaveData> SaveRole(Role value)
    {
        return dataManager.SaveRole(value);
    }

    public Task DeleteRole(int roleId)
    {
        return dataManager.DeleteRole(roleId);
    }

    #endregion Role

    #region Api

    public Task<Api> GetApi(int apiId)
    {
        return dataManager.GetApi(apiId);
    }

    public Task<SaveData> SaveApi(Api value)
    {
        return dataManager.SaveApi(value);
    }

    public Task DeleteApi(int apiId)
    {
        return dataManager.DeleteApi(apiId);
    }

    #endregion Api

    #region InputTrigger (full)

    public Task<InputTrigger> GetInputTrigger(int inputTriggerId)
    {
        return dataManager.GetInputTrigger(inputTriggerId);
    }

    /// <summary>
    /// Code generation follows the same pattern as the other GetNext...Code methods: the data
    /// manager alone produces the value.
    /// </summary>
    public Task<string> GetNextInputTriggerCode()
    {
        return dataManager.GetNextInputTriggerCode();
    }

    #endregion InputTrigger (full)
}
