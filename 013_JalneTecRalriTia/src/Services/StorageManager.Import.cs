/*
 * Handles bulk fixture-instance edits, fixture profile deletion and import, the zone cache,
 * persistence of the system state file, and importing cue and sound files. Most methods write
 * through serverOperations first, then patch the in-memory caches (fixtureInstanceCache,
 * zoneCache) under lockObject, and then publish on the subjects so subscribers reload. System
 * state is written to system_state.json in the host config folder. Reading it converts older
 * layouts (a legacy fixture_state.json, or serialization version 0) using id-to-code lookups built
 * from the current fixtures, zones and presets. Profile imports share one flow: parse, match an
 * existing profile by external id so it is overwritten in place, save, and refresh fixtures only
 * when an existing profile was replaced.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
//Specific
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.DependencyInjection;
using JalneTec.WelvaLio;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Storage;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.WelvaLio.Contract;
using System.Runtime.CompilerServices;
using System.Reactive;
using System.Reactive.Subjects;
using System.Reactive.Linq;
using System.Reactive.Concurrency;
using System.Device.Gpio;
using System.Security.AccessControl;
using System.ComponentModel;

namespace JalneTec.RalriTia.Services
{
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        /// <summary>
        /// Deletes only the requested ids that exist on the server and returns those ids, so
        /// unknown ids are dropped without error. For example, a request for {3, 7, 99} where the
        /// server holds 3 and 7 returns [3, 7]. The ids go to SaveFixtureInstances as its second
        /// argument, with empty fixture and zone lists.
        /// </summary>
        public async Task<IReadOnlyList<int>> DeleteFixtureInstances(IReadOnlyCollection<int> fixtureInstanceIds)
        {
            // The hash set collapses duplicate ids and makes the membership test in the filter
            // cheap.
            var requested = fixtureInstanceIds.ToHashSet();
            var all = await serverOperations.ListFixtureInstances();
            // The returned ids follow the server's listing order, not the order of the request.
            var liveIds = all.Where(x => requested.Contains(x.FixtureInstanceId)).Select(x => x.FixtureInstanceId).ToList();
            await SaveFixtureInstances(new List<FixtureInstance>(), liveIds, new List<Zone>());
            return liveIds;
        }

        /// <summary>
        /// Returns the ids of every requested fixture that exists, plus how many of them actually
        /// changed state, and saves only those that changed. For example, with ids {1, 2, 5} and
        /// enabled = true, where 1 and 2 exist and 1 is already enabled, the result is ([1, 2], 1).
        /// When nothing changes, SaveFixtureInstances is still called, with an empty list.
        /// </summary>
        public async Task<(IReadOnlyList<int> updatedIds, int updated)> SetFixtureInstancesEnabled(IReadOnlyCollection<int> fixtureInstanceIds, bool enabled)
        {
            var requested = fixtureInstanceIds.ToHashSet();
            var all = await serverOperations.ListFixtureInstances();
            var found = all.Where(x => requested.Contains(x.FixtureInstanceId)).ToList();
            var changed = found.Where(x => x.Enabled != enabled).ToList();
            // These are the objects returned by ListFixtureInstances, edited in place and then
            // handed to the save call.
            foreach (var fixture in changed)
                fixture.Enabled = enabled;
            await SaveFixtureInstances(changed, new List<int>(), new List<Zone>());
            return (found.Select(x => x.FixtureInstanceId).ToList(), changed.Count);
        }

        /// <summary>
        /// Normalizes the trims against the fixture's copy count, persists them, then pushes the
        /// normalized values to the cache, the fixture manager and subscribers. The returned array
        /// is the normalized one, which can differ from the input.
        /// </summary>
        public async Task<double[]> SaveFixtureIntensityTrims(int fixtureInstanceId, IReadOnlyList<double> trims)
        {
            var fixture = await serverOperations.GetFixtureInstance(fixtureInstanceId);
            fixture.IntensityTrims = FixtureInstance.NormalizeIntensityTrims(trims, fixture.Copies);
            await serverOperations.SaveFixtureInstance(fixture);

            // The cache is keyed by code, so the entry is patched only when the fixture cached
            // under that code is this same instance.
            lock (lockObject)
            {
                if (fixtureInstanceCache.TryGetValue(fixture.Code, out var cached) && cached.FixtureInstanceId == fixtureInstanceId)
                {
                    cached.IntensityTrims = fixture.IntensityTrims;
                }
            }

            // The fixture manager and the update notification run after the lock is released,
            // using the stored trims.
            fixtureManager.SetIntensityTrims(fixtureInstanceId, fixture.IntensityTrims);
            fixtureInstanceUpdated.OnNext(fixture);
            return fixture.IntensityTrims;
        }

        /// <summary>
        /// Negative ids skip the lookup and pass an empty list to the guard. Otherwise the codes of
        /// every fixture instance using the profile are collected so FixtureProfileDeleteGuard can
        /// decide. The server delete and the fixture manager removal run only after the guard
        /// returns.
        /// </summary>
        public async Task DeleteFixtureProfile(int fixtureProfileId)
        {
            IReadOnlyList<string> referencingCodes = Array.Empty<string>();
            if (fixtureProfileId >= 0)
            {
                referencingCodes = (await ListFixtureInstances())
                    .Where(f => f.FixtureProfileId == fixtureProfileId)
                    .Select(f => f.Code)
                    .ToList();
            }
            FixtureProfileDeleteGuard.EnsureCanDelete(fixtureProfileId, referencingCodes);
            await serverOperations.DeleteFixtureProfile(fixtureProfileId);
            fixtureManager.RemoveFixtureProfile(fixtureProfileId);
        }

        /// <summary>
        /// Reads only the in-memory zone cache and makes no server call. An unknown code gives
        /// null.
        /// </summary>
        public Zone GetZoneFromCode(string code)
        {
            lock (lockObject)
            {
                if (zoneCache.TryGetValue(code, out Zone zone)) return zone;
            }
            return null;
        }

        /// <summary>
        /// The server assigns the id and code, which are copied back onto the caller's zone before
        /// it is cached. Entries with the same ZoneId are removed first, so a changed code leaves
        /// no stale key. For example, zone 4 cached under "Z1" and saved as "Z2" ends up only under
        /// "Z2".
        /// </summary>
        public async Task<SaveData> SaveZone(Zone value)
        {
            var saveData = await serverOperations.SaveZone(value);
            value.ZoneId = saveData.Id;
            value.Code = saveData.Code;
            lock (lockObject)
            {
                // ToList snapshots the matches, because removing from the dictionary while
                // enumerating its Values would throw.
                foreach (var old in zoneCache.Values.Where(x => x.ZoneId == saveData.Id).ToList())
                {
                    zoneCache.Remove(old.Code);
                }
                zoneCache[value.Code] = value;
            }
            // Signals catalog subscribers that the zone set changed.
            this.entityCatalogUpdatedSubject.OnNext(true);

            return saveData;
        }

        /// <summary>
        /// The cache is cleaned only after the server delete completes. If that call throws, the
        /// cached zone stays.
        /// </summary>
        public async Task DeleteZone(int zoneId)
        {
            await serverOperations.DeleteZone(zoneId);
            lock (lockObject)
            {
                foreach (var zone in zoneCache.Values.Where(x => x.ZoneId == zoneId).ToList())
                    zoneCache.Remove(zone.Code);
            }
            this.entityCatalogUpdatedSubject.OnNext(true);
        }


        /// <summary>
        /// Stamps the save time and wraps the state in a SystemStateRoot carrying its version
        /// number, which GetSavedSystemState uses to pick a reader. The write goes through the
        /// atomic file helper. The caller in this file holds systemStateSaveLock around it.
        /// </summary>
        Task WriteSystemState(SystemStateVersion1 state)
        {
            var folder = configManager.CurrentHostConfig.ConfigFolder;
            state.SavedAtUtc = DateTime.UtcNow;
            string json = JsonConvert.SerializeObject(new SystemStateRoot { SerializationVersion = state.Version, State = state }, jsonSettings);
            return FileUtility.WriteAllTextAtomicAsync( Path.Combine(folder, "system_state.json"), json );
        }

        /// <summary>
        /// Removes the state file if present. A missing file is not an error.
        /// </summary>
        void ClearSystemState()
        {
            var filename = Path.Combine(configManager.CurrentHostConfig.ConfigFolder, "system_state.json");
            if (File.Exists(filename)) File.Delete(filename);
        }
        
        
        /// <summary>
        /// Copies the current runtime settings into the given state object, overwriting any values
        /// it already holds. Enum settings are stored as upper-case names.
        /// </summary>
        void PopulateSystemState(SystemStateVersion1 value)
        {
            value.DefaultFadeDurationMS = this.DefaultFadeDurationMS;
            value.DefaultEffectFadeDurationMS = this.DefaultEffectFadeDurationMS;
            value.DefaultCueFadeInDurationMS = this.DefaultCueFadeInDurationMS;
            value.DefaultCueFadeOutDurationMS = this.DefaultCueFadeOutDurationMS;
            value.DefaultSoundFadeInDurationMS = this.DefaultSoundFadeInDurationMS;
            value.DefaultSoundFadeOutDurationMS = this.DefaultSoundFadeOutDurationMS;
            value.DefaultLoop = this.DefaultCueLoop;
            value.DefaultSoundLoop = this.DefaultSoundLoop;
            value.RecordInputTriggerId = this.RecordInputTriggerId;
            value.LivePreview = this.LivePreview;
            value.RecordInputType = this.InputPortType.ToString().ToUpper();
            value.MasterDimmer = this.MasterDimmer;
            value.MasterVolume = this.MasterVolume;
            value.MetronomeBpm = this.metronomeManager.ManualBpm;
            value.MetronomeLatencyMs = this.metronomeManager.LatencyMs;
            value.MetronomeSource = this.metronomeManager.Source.ToString().ToUpper();
            value.AudioAnalysisSource = this.audioTriggerManager.Source.ToString().ToUpper();
            value.AudioSensitivity = this.audioTriggerManager.Sensitivity;
            value.AudioInputGain = this.audioTriggerManager.InputGain;
            value.MusicActivityGain = this.musicSignalManager?.ActivityGain;
            // Converts the silence floor from decibels to a linear amplitude ratio, 10^(dB/20).
            // For example, -40 dB gives 0.01. It is null when no music signal manager exists.
            value.AudioSilenceFloor = this.musicSignalManager == null ? (double?)null :  Math.Pow(10, this.musicSignalManager.SilenceFloorDb / 20.0);
            value.AudioSilenceFloorSet = this.musicSignalManager?.SilenceFloorSet;
            value.AudioInputLevelSet = this.audioTriggerManager.InputLevelSet;
            // An empty bank map is stored as null. Otherwise a copy is taken, so later bank
            // changes do not alter the snapshot.
            value.ControlSurfaceActiveBanks = this.controlSurfaceActiveBanks.Count == 0
                ? null
                : new Dictionary<int, int>(this.controlSurfaceActiveBanks);
            // GetService returns null for an unregistered service, so OSC clients and control
            // values are optional. An empty client list is stored as null.
            var oscClients = this.serviceProvider.GetService<OscServer>()?.GetConnectedForPersistence();
            value.ConnectedOscClients = oscClients != null && oscClients.Count > 0 ? oscClients : null;
            value.InternalControlValues = this.serviceProvider.GetService<InternalControlValueBackend>()?.Snapshot();
            // Prefers the live music mode manager's state and falls back to savedMusicModeState.
            // If both are null, the music fields are left as they were.
            var musicStateSource = this.serviceProvider.GetService<IMusicModeManager>()?.GetSavedState() ?? this.savedMusicModeState;
            if (musicStateSource != null)
            {
                value.MusicModeOn = musicStateSource.On;
                value.MusicShowCode = musicStateSource.ShowCode;
                value.MusicZoneIndexes = musicStateSource.ZoneIndexes?.Count > 0 ? musicStateSource.ZoneIndexes : null;
                value.MusicPaletteGroupIndex = musicStateSource.GroupIndex;
            }
        }

        /// <summary>
        /// Returns null when there is no state file, the file is empty, the version is unknown or
        /// anything throws; exceptions are logged as warnings. Only the legacy fixture file path
        /// writes a new file, and version 0 files are converted in memory without being rewritten.
        /// </summary>
        public async Task<SystemStateVersion1> GetSavedSystemState()
        {
            string json;
            SystemStateRoot state;
            try
            {
                var folder = configManager.CurrentHostConfig.ConfigFolder;
                
                // The id-to-code lookups are built before the file is opened because both legacy
                // conversion paths need them.
                IDictionary<int, string> fixtureDictionary = GetFixtureInstanceIdToCode();
                IDictionary<int, string> zoneDictionary = GetZoneIdToCode();
                var presetDictionary = new Dictionary<int, string>();
                foreach (Preset value in await serverOperations.ListPresets(null, false, false))
                {
                    presetDictionary[value.PresetId] = value.Code;
                }
               
                // TryGetValue leaves code as null on a miss, so an unknown id maps to null instead
                // of throwing.
                Func<int, string> fixtureInstanceIdToCode = delegate (int id) {  fixtureDictionary.TryGetValue(id, out string code); return code; };
                Func<int, string> zoneIdToCode = delegate (int id) { zoneDictionary.TryGetValue(id, out string code); return code; };
                Func<int, string> presetIdToCode = delegate (int id) { presetDictionary.TryGetValue(id, out string code); return code; };
                
                var filename = Path.Combine(folder, "system_state.json");
                if (!File.Exists(filename))
                {
                    // Existing systems may have fixture_state.json; that would migrate to new system_state.json
                    var filenameFixture = Path.Combine(folder, "fixture_state.json");
                    if (File.Exists(filenameFixture))
                    {
                        // The legacy file is deleted as soon as it is read, whether or not it
                        // yields a state.
                        var fixtureState = JsonConvert.DeserializeObject<FixtureStateVersion0>(await File.ReadAllTextAsync(filenameFixture), jsonSettings);
                        File.Delete(filenameFixture);
                        if (fixtureState != null)
                        {
                            var fixtureState2 = fixtureState.GetFixtureState(fixtureInstanceIdToCode, zoneIdToCode);
                            var systemState = new SystemStateVersion1 { FixtureState2 = new FixtureStateVersion2(fixtureState2) };
                            // The migrated state also receives the current runtime settings before
                            // it is written.
                            this.PopulateSystemState(systemState);
                            // Taking systemStateSaveLock keeps this write from overlapping other
                            // writers that use the same semaphore. The finally block releases it
                            // even if the write throws.
                            await systemStateSaveLock.WaitAsync();
                            try
                            {
                                await this.WriteSystemState(systemState );
                            }
                            finally
                            {
                                systemStateSaveLock.Release();
                            }
                            return systemState;
                        }
                        else return null;
                    }
                    else return null;
                }
                else
                {
                    json = await File.ReadAllTextAsync(filename);
                    state = JsonConvert.DeserializeObject<SystemStateRoot>(json, jsonSettings);
                    if (state == null)
                    {
                        log.LogWarning("System state file {Filename} is empty, starting from default state", filename);
                        return null;
                    }
                    // Version 0 has a different shape, so the whole JSON text is deserialized
                    // again as SystemStateVersion0 and converted with all three lookups.
                    if (state.SerializationVersion == 0)
                    {
                        SystemStateVersion0 stateVersion0 = JsonConvert.DeserializeObject<SystemStateVersion0>(json, jsonSettings);
                        return stateVersion0.GetSystemState(presetIdToCode, fixtureInstanceIdToCode, zoneIdToCode);
                    }
                    if (state.SerializationVersion == 1)
                    {
                        // The nested State arrives as a JObject. Any other shape, including null,
                        // yields null.
                        if (state.State is JObject jObject) return jObject.ToObject<SystemStateVersion1>();
                        else return null;
                    }
                    else return null;
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to read system state: {Message}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reloads fixtures and notifies the catalog only when an existing profile was overwritten.
        /// A newly added profile has no fixture instances using it yet.
        /// </summary>
        async Task RefreshFixturesAfterReimport(bool updated)
        {
            if (!updated)
                return;
            await fixtureManager.UpdateFixtures();
            entityCatalogUpdatedSubject.OnNext(true);
        }

        /// <summary>
        /// Parses the file, then looks up the profile's ExternalId. On a match the existing id is
        /// set, so the save overwrites that profile and fixtures are refreshed. For example, a
        /// match on profile 12 saves as 12 and returns 12. With no match, the id assigned by the
        /// save is returned.
        /// </summary>
        public async Task<int> ImportLightkeyProfile(string filename)
        {
            var fixtureProfile = LightkeyImporter.ImportFixtureProfile(this.log, filename);
            var fixtureProfileId = await GetFixtureProfileIdFromExternalId( fixtureProfile.ExternalId );
            if( fixtureProfileId != null ) fixtureProfile.FixtureProfileId = fixtureProfileId.Value;
            var saveData = await SaveFixtureProfile(fixtureProfile);
            await RefreshFixturesAfterReimport(fixtureProfileId != null);
            fixtureProfileId = saveData.Id;
            return fixtureProfileId.Value;
        }

        /// <summary>
        /// Same flow as the Lightkey import, using the Daslight parser.
        /// </summary>
        public async Task<int> ImportDaslightProfile(string filename)
        {
            var fixtureProfile = DaslightImporter.ImportFixtureProfile(this.log, filename);
            var fixtureProfileId = await GetFixtureProfileIdFromExternalId(fixtureProfile.ExternalId);
            if (fixtureProfileId != null) fixtureProfile.FixtureProfileId = fixtureProfileId.Value;
            var saveData = await SaveFixtureProfile(fixtureProfile);
            await RefreshFixturesAfterReimport(fixtureProfileId != null);
            fixtureProfileId = saveData.Id;
            return fixtureProfileId.Value;
        }

        /// <summary>
        /// Same flow, using the JSON profile parser.
        /// </summary>
        public async Task<int> ImportJsonProfile(string filename)
        {
            var fixtureProfile = JsonProfileImporter.ImportFixtureProfile(this.log, filename);
            var fixtureProfileId = await GetFixtureProfileIdFromExternalId(fixtureProfile.ExternalId);
            if (fixtureProfileId != null) fixtureProfile.FixtureProfileId = fixtureProfileId.Value;
            var saveData = await SaveFixtureProfile(fixtureProfile);
            await RefreshFixturesAfterReimport(fixtureProfileId != null);
            fixtureProfileId = saveData.Id;
            return fixtureProfileId.Value;
        }

        /// <summary>
        /// Same flow, using the GDTF parser.
        /// </summary>
        public async Task<int> ImportGdtfProfile(string filename)
        {
            var fixtureProfile = GdtfImporter.ImportFixtureProfile(this.log, filename);
            var fixtureProfileId = await GetFixtureProfileIdFromExternalId(fixtureProfile.ExternalId);
            if (fixtureProfileId != null) fixtureProfile.FixtureProfileId = fixtureProfileId.Value;
            var saveData = await SaveFixtureProfile(fixtureProfile);
            await RefreshFixturesAfterReimport(fixtureProfileId != null);
            fixtureProfileId = saveData.Id;
            return fixtureProfileId.Value;
        }

        /// <summary>
        /// Same flow, using the D4 parser.
        /// </summary>
        public async Task<int> ImportD4Profile(string filename)
        {
            var fixtureProfile = D4Importer.ImportFixtureProfile(this.log, filename);
            var fixtureProfileId = await GetFixtureProfileIdFromExternalId(fixtureProfile.ExternalId);
            if (fixtureProfileId != null) fixtureProfile.FixtureProfileId = fixtureProfileId.Value;
            var saveData = await SaveFixtureProfile(fixtureProfile);
            await RefreshFixturesAfterReimport(fixtureProfileId != null);
            fixtureProfileId = saveData.Id;
            return fixtureProfileId.Value;
        }

        /// <summary>
        /// Uses FixtureProfileFileImporter.Parse instead of a format-specific parser. It returns
        /// the profile itself, with the saved id written back, and reports whether an existing
        /// profile was replaced.
        /// </summary>
        public async Task<FixtureProfileImportResult> ImportFixtureProfileFromFile(string filename)
        {
            var fixtureProfile = FixtureProfileFileImporter.Parse(this.log, filename);
            var existingId = await GetFixtureProfileIdFromExternalId(fixtureProfile.ExternalId);
            bool updated = existingId != null;
            if (updated)
                fixtureProfile.FixtureProfileId = existingId!.Value;
            var saveData = await SaveFixtureProfile(fixtureProfile);
            fixtureProfile.FixtureProfileId = saveData.Id;
            await RefreshFixturesAfterReimport(updated);
            return new FixtureProfileImportResult
            {
                Profile = fixtureProfile,
                Updated = updated
            };
        }

        /// <summary>
        /// Builds a capture cue from metadata supplied by the caller, taking only the byte size
        /// from the file itself. The cue record is saved before its content file is stored.
        /// </summary>
        public async Task<SaveData> ImportCue(string filename, CueVersion1 cueData)
        {
            var newCue = new Cue
            {
                Bytes = new FileInfo(filename).Length,
                Name = cueData.Name,
                Code = cueData.Code,
                Description = cueData.Description,
                OnlyAdmin = cueData.OnlyAdmin,
                Bounce = cueData.Bounce,
                FileDurationMS = Milliseconds.FromMS(cueData.DurationMS),
                UsedCosmosIds = cueData.UsedCosmosIds,
                PeriodMS = Milliseconds.FromMS(cueData.PeriodMS),
                CueType = CueTypes.Capture,
                ContentHash = cueData.ContentHash,
                SoundLoop = cueData.SoundLoop,
                ChannelStart = cueData.ChannelStart,
                ChannelEnd = cueData.ChannelEnd,
                InPointMS = cueData.InPointMS,
                OutPointMS = cueData.OutPointMS,
                RestartSoundAtLoop = cueData.RestartSoundAtLoop,
            };
            // A code already used by another cue is replaced with the next free cue code, so the
            // import never overwrites an existing cue.
            if (await GetCueByCode(newCue.Code) != null)
            {
                newCue.Code = await GetNextCueCode();
            }
            var saveData = await SaveCue(newCue);
            await SaveCueContent(newCue, filename, false, false, false);
            return saveData;
        }

        /// <summary>
        /// Lets FileFormatProber pick a reader from the file. The exception message names only the
        /// file, not its folder.
        /// </summary>
        IFileReader ProbeFileReader(string filename)
        {
            var reader = FileFormatProber.ProbeAndOpenFile(filename);
            if (reader == null)
                throw new ArgumentException("Unknown file format of file " + System.IO.Path.GetFileName(filename));
            return reader;
        }

        /// <summary>
        /// Reads duration, used ids, period, description and two content flags from the file, using
        /// the given reader or a probed one. An explicit externalId also becomes the Code. Unlike
        /// the other overload, that code is not checked for clashes. Returns the built Cue rather
        /// than the save result.
        /// </summary>
        public async Task<Cue> ImportCue(string filename, string name = null, IFileReader fileReader = null, string externalId = null,
            int? channelStart = null, int? channelEnd = null, bool moveContentFile = false)
        {
            var cueData = await GetDataFromCue(this.loggerFactory, fileReader ?? ProbeFileReader(filename), filename);
            var newCue = new Cue
            {
                Bytes = new FileInfo(filename).Length,
                Name = name ?? Path.GetFileNameWithoutExtension(filename),
                Code = externalId ?? await GetNextCueCode(),
                Description = cueData.Item4,
                FileDurationMS = cueData.Item1,
                UsedCosmosIds = cueData.Item2,
                PeriodMS = cueData.Item3.GetValueOrDefault(),
                CueType = CueTypes.Capture,
                ExternalId = externalId,
                ChannelStart = channelStart,
                ChannelEnd = channelEnd,
            };
            await SaveCue(newCue);
            // Items 5 and 6 from the file metadata are passed through to content storage
            // unchanged, along with the move flag.
            await SaveCueContent(newCue, filename, cueData.Item5, cueData.Item6, true, moveContentFile);
            return newCue;
        }

        /// <summary>
        /// Reads the audio format data first, then creates the sound at full volume, named after
        /// the file unless a name is given. The record is saved before the content, and
        /// moveContentFile is passed through.
        /// </summary>
        public async Task<SaveData> ImportSound(string filename, string name, bool moveContentFile = false)
        {
            var soundData = audioManager.GetDataFromSound(filename);
            var newSound = new Sound
            {
                Bytes = new FileInfo(filename).Length,
                Name = name ?? Path.GetFileNameWithoutExtension(filename),
                Code = await GetNextSoundCode(),
                Volume = 1,
                FileDurationMS = soundData.Duration,
                Bits = soundData.Bits,
                SampleRate = soundData.SampleRate,
                FileFormat = soundData.FileFormat,
                Channels = soundData.Channels,
            };
            // If the generated code is already taken, a second code is requested before saving.
            if (await GetSoundByCode(newSound.Code) != null)
            {
                newSound.Code = await GetNextSoundCode();
            }
            var saveData = await SaveSound(newSound);
            await SaveSoundContent(newSound, filename, soundData, moveContentFile);
            return saveData;
        }
    }
}
