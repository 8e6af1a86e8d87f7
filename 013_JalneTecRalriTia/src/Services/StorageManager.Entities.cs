/*
 * Serves as the storage facade for show entities (cues, sounds, timelines, presets, fixtures,
 * plugins, users and more), and most methods hand straight off to serverOperations. After a
 * mutation, some methods recompute the databaseCache "has any" flags, push fresh lists to
 * extConnManager, and signal a Reactive subject so subscribers reload. Users read through GetUser
 * are kept in a time-limited cache of JSON deep copies, which user deletes and role changes evict.
 * Fixture split and combine rewrite the code-keyed fixtureInstanceCache under lockObject, then ask
 * fixtureManager to rebuild. Peripheral discovery merges several device scanners into one
 * observable stream.
 */
using System.Collections.Concurrent;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services;

public partial class StorageManager : IStorageManager, IAsyncDisposable
{
    public async Task DeleteCue(int cueId)
    {
        // The delete has to finish before HasAnyCues is re-queried, because only the server knows
        // whether other cues remain. The flag is set before the catalog signal so subscribers
        // already see the updated value.
        await serverOperations.DeleteCue(cueId);
        databaseCache.HasAnyCues = await serverOperations.HasAnyCues();
        entityCatalogUpdatedSubject.OnNext(true);
    }

    public async Task DeleteSound(int soundId)
    {
        await serverOperations.DeleteSound(soundId);
        databaseCache.HasAnySounds = await serverOperations.HasAnySounds();
        entityCatalogUpdatedSubject.OnNext(true);
    }

    public async Task DeleteTimeline(int timelineId)
    {
        // GetService returns null when no ITimecodeChaseService is registered, and the
        // null-conditional call then skips removal from the chase service.
        await serverOperations.DeleteTimeline(timelineId);
        databaseCache.HasAnyTimelines = await serverOperations.HasAnyTimelines();
        entityCatalogUpdatedSubject.OnNext(true);
        serviceProvider.GetService<ITimecodeChaseService>()?.RemoveTimeline(timelineId);
    }

    public async Task DeleteInputTrigger(int inputTriggerId)
    {
        // The whole remaining trigger list is re-read and handed to extConnManager, so its input
        // trigger managers match the stored set after removal. Subscribers are notified through
        // contentChangedSubject with InputTriggersContentKind, not through the entity catalog
        // subject.
        await serverOperations.DeleteInputTrigger(inputTriggerId);
        var inputTriggers = await serverOperations.ListInputTriggers();
        await extConnManager.UpdateInputTriggerManagers(inputTriggers);
        contentChangedSubject.OnNext(InputTriggersContentKind);
    }

    public async Task DeleteOutputEvent(int outputEventId)
    {
        // Same reload-and-push pattern as input triggers, but output event managers are updated
        // and the general entity catalog subject fires instead.
        await serverOperations.DeleteOutputEvent(outputEventId);
        var outputEvents = await serverOperations.ListOutputEvents();
        await extConnManager.UpdateOutputEventManagers(outputEvents);
        entityCatalogUpdatedSubject.OnNext(true);
    }

    public async Task DeleteControlValue(int controlValueId)
    {
        // Two signals fire: a dedicated control-value subject and a content-kind signal, so both
        // kinds of listener refresh.
        await serverOperations.DeleteControlValue(controlValueId);
        controlValuesUpdatedSubject.OnNext(true);
        contentChangedSubject.OnNext(ControlValuesContentKind);
    }

    public async Task DeleteScript(int scriptId)
    {
        await serverOperations.DeleteScript(scriptId);
        scriptsUpdatedSubject.OnNext(true);
    }

    /// <summary>
    /// Reads and writes of the script store only pass through. SaveScriptStoreJson raises no
    /// scriptsUpdated signal, which is only raised by DeleteScript.
    /// </summary>
    public Task<string?> GetScriptStoreJson(int scriptId)
    {
        return serverOperations.GetScriptStoreJson(scriptId);
    }

    public Task<InstalledPlugin> RegisterInstalledPlugin(InstalledPlugin value)
    {
        return serverOperations.RegisterInstalledPlugin(value);
    }

    public Task<IList<InstalledPlugin>> ListInstalledPlugins()
    {
        return serverOperations.ListInstalledPlugins();
    }

    public Task<string?> GetInstalledPluginSettingsJson(string code)
    {
        return serverOperations.GetInstalledPluginSettingsJson(code);
    }

    public async Task SaveInstalledPluginSettingsJson(string code, string json)
    {
        // The plugin code is emitted so a subscriber can tell which plugin's settings changed.
        // Saving plugin state at SaveInstalledPluginStateJson emits nothing.
        await serverOperations.SaveInstalledPluginSettingsJson(code, json);
        installedPluginSettingsUpdatedSubject.OnNext(code);
    }

    public Task<string?> GetInstalledPluginStateJson(string code)
    {
        return serverOperations.GetInstalledPluginStateJson(code);
    }

    public Task SaveInstalledPluginStateJson(string code, string json)
    {
        return serverOperations.SaveInstalledPluginStateJson(code, json);
    }

    public Task SetInstalledPluginAvailableVersion(string code, string? availableVersion)
    {
        return serverOperations.SetInstalledPluginAvailableVersion(code, availableVersion);
    }

    public Task SetInstalledPluginAutoUpdate(string code, bool? autoUpdate)
    {
        return serverOperations.SetInstalledPluginAutoUpdate(code, autoUpdate);
    }

    public Task SetInstalledPluginEnabled(string code, bool enabled)
    {
        return serverOperations.SetInstalledPluginEnabled(code, enabled);
    }

    public Task DeleteInstalledPlugin(string code)
    {
        return serverOperations.DeleteInstalledPlugin(code);
    }

    public Task SaveScriptStoreJson(int scriptId, string json)
    {
        return serverOperations.SaveScriptStoreJson(scriptId, json);
    }

    public async Task DeletePreset(int presetId)
    {
        // Follows the DeleteCue order: delete, re-query HasAnyPresets, then notify.
        await serverOperations.DeletePreset(presetId);
        databaseCache.HasAnyPresets = await serverOperations.HasAnyPresets();
        entityCatalogUpdatedSubject.OnNext(true);
    }

    public async Task DeleteUser(int userId)
    {
        // Evicting the entry stops GetUser from returning the deleted user from cache until its
        // TTL runs out.
        await serverOperations.DeleteUser(userId);
        InvalidateUserCache(userId);
    }

    /// <summary>
    /// Api deletion only passes through; it updates no cache flag and raises no signal.
    /// </summary>
    public Task DeleteApi(int apiId)
    {
        return serverOperations.DeleteApi(apiId);
    }

    public Task<string?> ExportFixtureProfile(int fixtureProfileId)
    {
        return serverOperations.ExportFixtureProfile(fixtureProfileId);
    }

    public Task<Api?> GetApi(int apiId)
    {
        return serverOperations.GetApi(apiId);
    }

    public Task<Cue?> GetCue(int cueId)
    {
        return serverOperations.GetCue(cueId);
    }

    public Task<IList<SoundLink>> GetSoundUsage(int soundId)
    {
        return serverOperations.GetSoundUsage(soundId);
    }

    public Task<Sound?> GetSound(int soundId)
    {
        return serverOperations.GetSound(soundId);
    }

    public Task<Timeline?> GetTimeline(int timelineId)
    {
        return serverOperations.GetTimeline(timelineId);
    }

    public Task<InputTrigger?> GetInputTrigger(int inputTriggerId)
    {
        return serverOperations.GetInputTrigger(inputTriggerId);
    }

    public Task<OutputEvent?> GetOutputEvent(int outputEventId)
    {
        return serverOperations.GetOutputEvent(outputEventId);
    }

    public Task<string?> TestOutputEvent(int outputEventId)
    {
        return serverOperations.TestOutputEvent(outputEventId);
    }

    public Task<Cue?> GetCueByCode(string code)
    {
        return serverOperations.GetCueByCode(code);
    }

    public Task<Schedule?> GetScheduleByCode(string code)
    {
        return serverOperations.GetScheduleByCode(code);
    }

    public Task<Sound?> GetSoundByCode(string code)
    {
        return serverOperations.GetSoundByCode(code);
    }

    public Task<Timeline?> GetTimelineByCode(string code)
    {
        return serverOperations.GetTimelineByCode(code);
    }

    public Task<FixtureProfile?> GetFixtureProfile(int fixtureProfileId)
    {
        return serverOperations.GetFixtureProfile(fixtureProfileId);
    }

    public Task<string> GetNextCueCode()
    {
        return serverOperations.GetNextCueCode();
    }

    public Task<string> GetNextSoundCode()
    {
        return serverOperations.GetNextSoundCode();
    }

    public Task<string> GetNextTimelineCode()
    {
        return serverOperations.GetNextTimelineCode();
    }

    public Task<string> GetNextFixtureInstanceCode()
    {
        return serverOperations.GetNextFixtureInstanceCode();
    }

    public Task<string> GetNextOutputCode()
    {
        return serverOperations.GetNextOutputCode();
    }

    public Task<string> GetNextInputTriggerCode()
    {
        return serverOperations.GetNextInputTriggerCode();
    }

    public Task<string> GetNextOutputEventCode()
    {
        return serverOperations.GetNextOutputEventCode();
    }

    public Task<string> GetNextControlValueCode()
    {
        return serverOperations.GetNextControlValueCode();
    }

    public Task<IList<ControlValue>> ListControlValues()
    {
        return serverOperations.ListControlValues();
    }

    public Task<ControlValue?> GetControlValue(int controlValueId)
    {
        return serverOperations.GetControlValue(controlValueId);
    }

    public Task<ControlValue?> GetControlValueByCode(string code)
    {
        return serverOperations.GetControlValueByCode(code);
    }

    public Task<string> GetNextScriptCode()
    {
        return serverOperations.GetNextScriptCode();
    }

    public Task<IList<Script>> ListScripts()
    {
        return serverOperations.ListScripts();
    }

    public Task<Script?> GetScript(int scriptId)
    {
        return serverOperations.GetScript(scriptId);
    }

    public Task<Script?> GetScriptByCode(string code)
    {
        return serverOperations.GetScriptByCode(code);
    }

    public Task<string> GetNextScheduleCode()
    {
        return serverOperations.GetNextScheduleCode();
    }

    public Task<string> GetNextPresetCode()
    {
        return serverOperations.GetNextPresetCode();
    }

    /// <summary>
    /// The copy code is derived by the server from sourceCode, not generated locally.
    /// </summary>
    public Task<string> GetCopyPresetCode(string sourceCode)
    {
        return serverOperations.GetCopyPresetCode(sourceCode);
    }

    public Task<string> GetNextZoneCode()
    {
        return serverOperations.GetNextZoneCode();
    }

    public Task<string> GetNextEffectCode()
    {
        return serverOperations.GetNextEffectCode();
    }

    public Task<IList<Effect>> ListEffects()
    {
        return serverOperations.ListEffects();
    }

    public Task<Effect?> GetEffect(int effectId)
    {
        return serverOperations.GetEffect(effectId);
    }

    public Task<Effect?> GetEffectByCode(string code)
    {
        return serverOperations.GetEffectByCode(code);
    }

    public Task<SaveData> SaveEffect(Effect value)
    {
        return serverOperations.SaveEffect(value);
    }

    public async Task DeleteEffect(int effectId)
    {
        await serverOperations.DeleteEffect(effectId);
    }

    public Task<Output?> GetOutput(int outputId)
    {
        return serverOperations.GetOutput(outputId);
    }

    public Task<Preset?> GetPreset(int presetId)
    {
        return serverOperations.GetPreset(presetId);
    }

    public Task<Output?> GetOutputByCode(string code)
    {
        return serverOperations.GetOutputByCode(code);
    }

    public Task<Preset?> GetPresetByCode(string code)
    {
        return serverOperations.GetPresetByCode(code);
    }

    public Task<Schedule?> GetSchedule(int scheduleId)
    {
        return serverOperations.GetSchedule(scheduleId);
    }

    public async Task<User?> GetUser(int userId)
    {
        // A hit needs both an entry and an age under UserCacheTtl. For example, if the TTL were 30
        // seconds, an entry stored 29 seconds ago is served and one stored 31 seconds ago is
        // refetched.
        if (userCache.TryGetValue(userId, out var cachedValue) && 
            (DateTime.UtcNow - cachedValue.CachedAtUtc) < UserCacheTtl)
        {
            // Returning a clone keeps caller changes from altering the cached copy that later
            // callers receive.
            return CloneUser(cachedValue.User);
        }

        // On a miss or an expired entry the server is asked again. A clone is stored and the
        // fetched object is returned, so the caller and the cache never share an instance.
        var user = await serverOperations.GetUser(userId);
        userCache[userId] = (CloneUser(user), DateTime.UtcNow);
        return user;
    }

    /// <summary>
    /// Makes a deep copy by serialising to JSON and reading it back with Json.NET. Only members
    /// Json.NET serialises by default carry over into the copy.
    /// </summary>
    private static User CloneUser(User source)
    {
        var serialized = JsonConvert.SerializeObject(source);
        return JsonConvert.DeserializeObject<User>(serialized)!;
    }

    private void InvalidateUserCache(int userId)
    {
        userCache.TryRemove(userId, out _);
    }

    /// <summary>
    /// Empties the whole user cache, so the next GetUser for every id goes back to the server.
    /// </summary>
    private void ClearUserCache()
    {
        userCache.Clear();
    }

    /// <summary>
    /// Token lookup and the full-user read bypass userCache entirely.
    /// </summary>
    public Task<User> GetUserFromToken(string token)
    {
        return serverOperations.GetUserFromToken(token);
    }

    public Task<User> GetFullUser(int userId)
    {
        return serverOperations.GetFullUser(userId);
    }

    public Task<IList<Zone>> ListZones()
    {
        return serverOperations.ListZones();
    }

    public Task<Zone?> GetZone(int zoneId)
    {
        return serverOperations.GetZone(zoneId);
    }

    public async Task<int> ImportFixtureProfile(string content)
    {
        // Only the new profile's Id is returned to the caller. The rest of the imported profile is
        // dropped here.
        var prof = await serverOperations.ImportFixtureProfile(content);
        return prof.Id;
    }

    public Task<IList<Cue>> ListCues(bool excludeOnlyAdminItems, string? searchPattern = null)
    {
        // The server call takes searchPattern before excludeOnlyAdminItems, which is the reverse
        // of this method's parameter order. The same holds for sounds, timelines and presets.
        return serverOperations.ListCues(searchPattern, excludeOnlyAdminItems);
    }

    public Task<IList<Sound>> ListSounds(bool excludeOnlyAdminItems, string? searchPattern = null)
    {
        return serverOperations.ListSounds(searchPattern, excludeOnlyAdminItems);
    }

    public Task<IList<Timeline>> ListTimelines(bool excludeOnlyAdminItems, string? searchPattern = null)
    {
        return serverOperations.ListTimelines(searchPattern, excludeOnlyAdminItems);
    }

    public Task<IList<InputTrigger>> ListInputTriggers()
    {
        return serverOperations.ListInputTriggers();
    }

    public Task<IList<OutputEvent>> ListOutputEvents()
    {
        return serverOperations.ListOutputEvents();
    }

    public Task<IList<FixtureInstance>> ListFixtureInstances()
    {
        return serverOperations.ListFixtureInstances();
    }

    /// <summary>
    /// A null zoneId is passed through unchanged, and its meaning is decided by serverOperations.
    /// </summary>
    public Task<IList<FixtureInstance>> ListFixtureInstancesInZone(int? zoneId)
    {
        return serverOperations.ListFixtureInstancesInZone(zoneId);
    }

    public Task<IList<FixtureProfile>> ListFixtureProfiles()
    {
        return serverOperations.ListFixtureProfiles();
    }

    public Task<IList<Output>> ListOutputs()
    {
        return serverOperations.ListOutputs();
    }

    public Task<IList<Preset>> ListPresets(bool excludeOnlyAdminItems, string? searchPattern = null, bool includeContent = false)
    {
        // includeContent defaults to false, so callers get preset content only when they ask for
        // it.
        return serverOperations.ListPresets(searchPattern, includeContent, excludeOnlyAdminItems);
    }

    public Task<IList<Api>> ListSatelliteUnitApis()
    {
        // Passes true to the same ListApis call that ListApis below invokes with null, giving two
        // filtered views of one server list.
        return serverOperations.ListApis(true);
    }

    public Task<IList<MonitoredDeviceInfo>> ListMonitoredDevices()
    {
        return serverOperations.ListMonitoredDevices();
    }

    public Task<MonitoredDeviceInfo?> GetMonitoredDevice(int monitoredDeviceId)
    {
        return serverOperations.GetMonitoredDevice(monitoredDeviceId);
    }

    public async Task<SaveData> SaveMonitoredDevice(MonitoredDeviceInfo value)
    {
        // The server-assigned id is written back into the caller's object, so a later save of the
        // same instance targets the stored record. SaveMonitoredAttribute, SaveRole and SaveApi do
        // the same.
        var saveData = await serverOperations.SaveMonitoredDevice(value);
        value.MonitoredDeviceId = saveData.Id;
        return saveData;
    }

    public Task DeleteMonitoredDevice(int monitoredDeviceId)
    {
        return serverOperations.DeleteMonitoredDevice(monitoredDeviceId);
    }

    public Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributes()
    {
        return serverOperations.ListMonitoredAttributes();
    }

    public Task<IList<MonitoredAttributeInfo>> ListMonitoredAttributesForDevice(string deviceKey)
    {
        return serverOperations.ListMonitoredAttributesForDevice(deviceKey);
    }

    public Task<MonitoredAttributeInfo?> GetMonitoredAttribute(int monitoredAttributeId)
    {
        return serverOperations.GetMonitoredAttribute(monitoredAttributeId);
    }

    public async Task<SaveData> SaveMonitoredAttribute(MonitoredAttributeInfo value)
    {
        var saveData = await serverOperations.SaveMonitoredAttribute(value);
        value.MonitoredAttributeId = saveData.Id;
        return saveData;
    }

    public Task DeleteMonitoredAttribute(int monitoredAttributeId)
    {
        return serverOperations.DeleteMonitoredAttribute(monitoredAttributeId);
    }

    public IObservable<PeripheralDevice> ListPeripheralDevices(CancellationToken cancellationToken = default)
    {
        // The StreamDeck scan receives the logger but not cancellationToken, while the output
        // manager scan gets the token and its results are wrapped in PeripheralDevice.
        var observables = new List<IObservable<PeripheralDevice>>
        {
            StreamDeckServer.ScanPeripheralDevices(log),
            outputManager.ScanDevices(cancellationToken)
                .Select(x => new PeripheralDevice(x))
        };

        // Each injected peripheralDeviceScanners entry adds its own stream, so registering a
        // scanner extends discovery without changing this method.
        foreach (var scanner in peripheralDeviceScanners)
        {
            observables.Add(scanner.ScanDevices(cancellationToken));
        }

        // Rx Merge forwards devices from all scans as they arrive. It completes only when every
        // source completes, and an error from any source ends the merged stream.
        return observables.Merge();
    }

    public Task<IList<Api>> ListApis()
    {
        return serverOperations.ListApis(null);
    }

    public Task<IList<Schedule>> ListSchedules()
    {
        return serverOperations.ListSchedules();
    }

    public Task<IList<User>> ListUsers()
    {
        return serverOperations.ListUsers();
    }

    public Task<IList<User>> ListLoginUsers()
    {
        return serverOperations.ListLoginUsers();
    }

    public Task<IList<Role>> ListRoles()
    {
        return serverOperations.ListRoles();
    }

    public Task<Role?> GetRole(int roleId)
    {
        return serverOperations.GetRole(roleId);
    }

    public async Task<SaveData> SaveRole(Role value)
    {
        // A role change can affect any user, and no role-to-user link is tracked here. So the
        // entire user cache is dropped, not a single entry.
        var saveData = await serverOperations.SaveRole(value);
        value.RoleId = saveData.Id;
        ClearUserCache();
        return saveData;
    }

    public async Task DeleteRole(int roleId)
    {
        // Deleting a role clears the user cache for the same reason as saving one.
        await serverOperations.DeleteRole(roleId);
        ClearUserCache();
    }

    public async Task<SaveData> SaveApi(Api value)
    {
        var saveData = await serverOperations.SaveApi(value);
        value.ApiId = saveData.Id;
        return saveData;
    }

    public Task<IList<ControlSurface>> ListControlSurfaces()
    {
        return serverOperations.ListControlSurfaces();
    }

    public Task<ControlSurface?> GetControlSurface(int controlSurfaceId)
    {
        return serverOperations.GetControlSurface(controlSurfaceId);
    }

    public Task<SaveData> SaveControlSurface(ControlSurface value)
    {
        // Unlike SaveApi or SaveRole, the returned id is not copied back onto the value here or in
        // SaveOscClient.
        return serverOperations.SaveControlSurface(value);
    }

    public Task DeleteControlSurface(int controlSurfaceId)
    {
        return serverOperations.DeleteControlSurface(controlSurfaceId);
    }

    public Task<IList<OscClient>> ListOscClients()
    {
        return serverOperations.ListOscClients();
    }

    public Task<OscClient?> GetOscClient(int oscClientId)
    {
        return serverOperations.GetOscClient(oscClientId);
    }

    public Task<SaveData> SaveOscClient(OscClient value)
    {
        return serverOperations.SaveOscClient(value);
    }

    public Task DeleteOscClient(int oscClientId)
    {
        return serverOperations.DeleteOscClient(oscClientId);
    }

    public async Task<SaveData> SaveCue(Cue value)
    {
        // Both the id and the code come back from the server. A new cue gets both assigned there,
        // and they are copied onto the caller's object.
        var saveData = await serverOperations.SaveCue(value);

        value.CueId = saveData.Id;
        value.Code = saveData.Code;

        databaseCache.HasAnyCues = await serverOperations.HasAnyCues();
        // CueId is assigned before this call, so a newly created cue's dimmer is registered under
        // its real id rather than the unsaved one.
        portOperationManager.UpdateCueDimmer(value.CueId, value.Dimmer);
        entityCatalogUpdatedSubject.OnNext(true);
        return saveData;
    }

    /// <summary>Cloning semantics live in <see cref="ServerOperations.CloneCue"/>.</summary>
    public async Task<SaveData> CloneCue(int sourceId)
    {
        // Unlike SaveCue, the clone path refreshes neither HasAnyCues nor the dimmer nor the
        // catalog signal. The other Clone methods here also raise no signal.
        return await serverOperations.CloneCue(sourceId);
    }

    /// <summary>Cloning semantics live in <see cref="ServerOperations.ClonePreset"/>.</summary>
    public async Task<SaveData> ClonePreset(int sourceId)
    {
        return await serverOperations.ClonePreset(sourceId);
    }

    /// <summary>Cloning semantics live in <see cref="ServerOperations.CloneFixture"/>.</summary>
    public async Task<SaveData> CloneFixture(int sourceId)
    {
        return await serverOperations.CloneFixture(sourceId);
    }

    /// <summary>
    /// Splitting semantics live in <see cref="ServerOperations.SplitFixture"/>. Refreshes the fixture
    /// instance cache afterwards: drops every entry that pointed at the split source
    /// and inserts the new instances.
    /// </summary>
    public async Task<int[]> SplitFixture(int sourceId)
    {
        // Returns the ids of the instances produced by the split.
        var newIds = await serverOperations.SplitFixture(sourceId);

        // Every new instance is fetched before the lock is taken, because C# does not allow await
        // inside a lock body.
        var newInstances = new Dictionary<int, FixtureInstance>();
        foreach (var newId in newIds)
        {
            var instance = await GetFixtureInstance(newId);
            newInstances[newId] = instance;
        }

        lock (lockObject)
        {
            // The cache is keyed by code, so stale entries are found by FixtureInstanceId: the
            // source's code may no longer match anything after the split.
            foreach (var stalePair in fixtureInstanceCache.Values.Where(x => x.FixtureInstanceId == sourceId))
            {
                fixtureInstanceCache.Remove(stalePair.Code);
            }

            foreach (var pair in newInstances)
            {
                // Indexer assignment inserts or overwrites, so a new instance that reuses an
                // existing code replaces that entry.
                fixtureInstanceCache[pair.Value.Code] = pair.Value;
            }
        }

        // The fixture manager rebuilds only after the cache holds the new instances, so it reads
        // the updated set.
        await fixtureManager.UpdateFixtures();
        return newIds;
    }

    /// <summary>Combining semantics live in <see cref="ServerOperations.CombineFixtures"/>.</summary>
    public async Task<int> CombineFixtures(int[] sourceIds)
    {
        // The server picks the surviving instance, and its id is returned as keeperId.
        var keeperId = await serverOperations.CombineFixtures(sourceIds);
        var keeperInstance = await GetFixtureInstance(keeperId);

        lock (lockObject)
        {
            // The keeper is skipped so that its entry is overwritten below rather than removed.
            // For example, sources [4, 7, 9] with keeper 7 drop the entries for 4 and 9 and
            // refresh the one for 7.
            foreach (var sourceId in sourceIds.Where(x => x != keeperId))
            {
                foreach (var stale in fixtureInstanceCache.Values.Where(x => x.FixtureInstanceId == sourceId))
                {
                    fixtureInstanceCache.Remove(stale.Code);
                }
            }

            // The keeper is re-read from the server because combining may have changed its stored
            // data.
            fixtureInstanceCache[keeperInstance.Code] = keeperInstance;
        }

        // Rebuilds fixtures after the cache holds only the keeper, matching the order used in
        // SplitFixture.
        await fixtureManager.UpdateFixtures();
        return keeperId;
    }

    /// <summary>Cloning semantics live in <see cref="ServerOperations.CloneEffect"/>.</summary>
    public async Task<SaveData> CloneEffect(int sourceId)
    {
        return await serverOperations.CloneEffect(sourceId);
    }

    /// <summary>Cloning semantics live in <see cref="ServerOperations.CloneSchedule"/>.</summary>
    public async Task<SaveData> CloneSchedule(int sourceId)
    {
        return await serverOperations.CloneSchedule(sourceId);
    }

    /// <summary>Cloning semantics live in <see cref="ServerOperations.CloneTimeline"/>.</summary>
    public async Task<SaveData> CloneTimeline(int sourceId)
    {
        var saveData = await serverOperations.CloneTimeline(sourceId);
        // Timecode chase preparation happens only when the service is registered. Without it the
        // clone is returned with no extra reads.
        var chase = serviceProvider.GetService<ITimecodeChaseService>();
        if (chase != null)
        {
            var cloned = await GetTimeline(saveData.Id);
            // The clone is read back to check its mode. A missing clone, or one with chase mode
            // Off, is not prepared.
            if (cloned != null && cloned.TimecodeChaseMode != TimecodeChaseMode.Off)
            {
                chase.PrepareTimeline(cloned);
            }
        }

        return saveData;
    }
}
