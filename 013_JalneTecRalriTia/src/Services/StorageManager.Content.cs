using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.FixtureProfiles;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using JalneTec.WelvaLio.Process;
using Microsoft.AspNetCore.Authorization;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive.Concurrency;
using System.Reactive.Subjects;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services;

public partial class StorageManager : IStorageManager, IAsyncDisposable
{
    /// <summary>
    /// Saves the given content file that matches Cue with CueId.  moveContentFile can be true when
    /// the caller knows the file was in a temporary location.  If the file is moved we save time by not 
    /// needing to copy and then delete
    /// </summary>
    public async Task SaveCueContent(Cue cue, string inputFilename, Analyzer analyzer, string indexFilename, bool checkContentHash = true, bool moveContentFile = false, string knownContentHash = null)
    {
        log.LogDebug("Saving cue content from file {File}", inputFilename);
        if (cue.CueId == 0)
            throw new ArgumentOutOfRangeException("CueId");
        if (analyzer == null)
            throw new ArgumentNullException(nameof(analyzer));

        var isCompressed = CaptureCompression.IsSeekableCompressedFile(inputFilename);
        // The file name depends on whether the input is a seekable compressed file, so the
        // compressed and plain forms of a cue are stored under different names.
        var outFilename = Path.Combine(CueFolder, Cue.GetCueFileName(cue.CueId, cue.CueType, isCompressed));

        if (moveContentFile)
            File.Move(inputFilename, outFilename, overwrite: true);
        else
            File.Copy(inputFilename, outFilename, overwrite: true);

        // This runs after the new file is in place and removes the other form, so only one content
        // file per cue remains in the cue folder.
        RemoveOtherCueContentForm(cue.CueId, cue.CueType, isCompressed);

        var outIndexFilename = IndexBuilder.GetIndexFilename(outFilename);
        // An index file is optional. When none exists at indexFilename, any index already beside
        // the output is left as it is.
        if (File.Exists(indexFilename))
            File.Move(indexFilename, outIndexFilename, overwrite: true);

        bool saveCue = false;

        // StoredBytes is the size on disk. Bytes is the uncompressed size, so the two are equal
        // only for plain files.
        var storedBytes = CueContent.GetStoredLength(outFilename);
        var bytes = isCompressed ? CueContent.GetPlainLength(outFilename) : storedBytes;
        if (cue.Bytes != bytes || cue.StoredBytes != storedBytes)
        {
            cue.Bytes = bytes;
            cue.StoredBytes = storedBytes;
            saveCue = true;
        }

        // An empty hash is always filled in, even when checkContentHash is false. A
        // knownContentHash from the caller skips reading the whole file again.
        if (string.IsNullOrEmpty(cue.ContentHash) || checkContentHash)
        {
            var hash = knownContentHash ?? CueContent.CalculateContentHash(outFilename);
            if (hash != cue.ContentHash)
            {
                cue.ContentHash = hash;
                saveCue = true;
            }
        }

        // A zero duration means the cue was never analyzed, so timing and universe data are taken
        // from the analyzer only in that case.
        if (cue.FileDurationMS == Milliseconds.Zero)
        {
            cue.FileDurationMS = analyzer.Length;
            // The adjusted interval wins. If there is neither an adjusted nor a shortest interval,
            // PeriodMS becomes the default value.
            cue.PeriodMS = analyzer.AdjustedIntervalMS ?? analyzer.ShortestIntervalMS.GetValueOrDefault();
            // The set removes repeated universe IDs. For example, universes 1, 1 and 3 give [1,
            // 3].
            var usedCosmosIds = new HashSet<int>();
            foreach (var universe in analyzer.Universes)
            {
                usedCosmosIds.Add(universe.UniverseId);
            }

            cue.UsedCosmosIds = usedCosmosIds.ToList();
            saveCue = true;
        }

        // The cue is written back only when a size, hash or timing field changed, which avoids a
        // needless save.
        if (saveCue)
            await serverOperations.SaveCue(cue);

        log.LogInformation("Saved cue {CueId} to file {Filename} with {Bytes:N0} bytes, code {PlayerCode}", cue.CueId, outFilename, cue.Bytes, cue.Code);
    }

    /// <summary>
    /// Saves the given cue and also imports it into the cue folder.  This avoids the need to analyze the
    /// data when the cue is saved along with the generated index file.
    /// </summary>
    public async Task SaveCueContentAndQuantizeTiming(Cue cue, InputReader inputReader, Analyzer analyzer,
        bool checkContentHash = true)
    {
        if (cue.CueId == 0)
            throw new ArgumentOutOfRangeException("CueId");
        if (analyzer == null)
            throw new ArgumentNullException(nameof(analyzer));

        var outFilename = Path.Combine(CueFolder, Cue.GetCueFileName(cue.CueId, cue.CueType));
        RemoveOtherCueContentForm(cue.CueId, cue.CueType, compressed: false);

        //We're importing to an empty context and using a command here so we can reuse more code from server start.  This
        //isn't meant for editing existing cues.
        var context = new ProcessorContext
        {
            Log = log,
            SourceFilename = outFilename
        };

        // The output is always written plain here, whatever the form of the input.
        var dataWriter = OutputProcessor.CreateDataWriter(FileOutputOptions.PCapAcn, outFilename,
            configManager.CurrentHostConfig.AcnSourceId, configManager.FullAcnSourceName);
        context.FirstSyncTimestampMS = analyzer.FirstSyncTimestampMS;
        context.HasSyncFrames = analyzer.SyncFrameDetected;

        //If the input file already had sync frames, then the data already has correct timing information.
        var outputWriter = new OutputWriter(null, null, !context.HasSyncFrames, null, analyzer);
        IProcessCommandInputOutput processor = new QuantizeTiming(analyzer);

        outputWriter.FileWriter = dataWriter;
        //Make sure we can read from the start
        inputReader.Rewind();
        log.LogDebug("Importing cue using command {Command}", processor.GetType().Name);
        await processor.Execute(context, inputReader, outputWriter);
        await outputWriter.WriteOutput();
        (dataWriter as IDisposable)?.Dispose();

        bool saveCue = false;
        // The file was written by this method, so the stored size and the plain size are both
        // recorded as its length on disk.
        if (cue.Bytes != new FileInfo(outFilename).Length ||
            cue.StoredBytes != cue.Bytes)
        {
            cue.Bytes = new FileInfo(outFilename).Length;
            cue.StoredBytes = cue.Bytes;
            saveCue = true;
        }

        if (string.IsNullOrEmpty(cue.ContentHash) || checkContentHash)
        {
            var hash = CueContent.CalculateContentHash(outFilename);
            if (hash != cue.ContentHash)
            {
                cue.ContentHash = hash;
                saveCue = true;
            }
        }

        if (cue.FileDurationMS == Milliseconds.Zero)
        {
            cue.FileDurationMS = analyzer.Length;
            cue.PeriodMS = analyzer.AdjustedIntervalMS ?? analyzer.ShortestIntervalMS.GetValueOrDefault();
            var usedCosmosIds = new HashSet<int>();
            foreach (var universe in analyzer.Universes)
            {
                usedCosmosIds.Add(universe.UniverseId);
            }

            cue.UsedCosmosIds = usedCosmosIds.ToList();
            saveCue = true;
        }

        if (saveCue)
            await serverOperations.SaveCue(cue);
        
        //Go back to beginning after writing the output so we can build the index with a timestamp offset if needed
        inputReader.Rewind();
        log.LogDebug("Building index");
        await new BuildIndex().Execute(context, inputReader);
        log.LogInformation("Saved cue {CueId} to file {Filename} with {Bytes:N0} bytes, code {PlayerCode}", cue.CueId, outFilename, cue.Bytes, cue.Code);
    }

    /// <summary>
    /// Saves the given content file that matches Sound with SoundId.  moveContentFile can be true when
    /// the caller knows the file was in a temporary location.  If the file is moved we save time by not 
    /// needing to copy and then delete
    /// </summary>
    public async Task SaveSoundContent(Sound sound, string filename, SoundData soundData, bool moveContentFile = false)
    {
        log.LogDebug("Saving sound content from file {File}", filename);
        if (sound.SoundId == 0)
            throw new ArgumentOutOfRangeException("SoundId");

        var outFilename = Path.Combine(SoundFolder, Sound.GetSoundFileName(sound.SoundId, sound.FileFormat));

        // A null soundData is probed from the file itself, so callers may pass null when they have
        // no analysis.
        soundData ??= audioManager.GetDataFromSound(filename);

        //Only use the audio manager for encoded data.  PCM doesn't need to be touched so we don't need to go through ffmpeg.
        if (soundData.Encoded)
        {
            // Encoded audio is converted to FLAC at outFilename. The source is deleted only when
            // moveContentFile is set, and a failed delete is ignored, which leaves the temporary
            // file in place.
            audioManager.ConvertToFLAC(filename, outFilename);
            if (moveContentFile)
                try
                {
                    File.Delete(filename);
                }
                catch (IOException)
                {
                }
        }
        else
        {
            if (moveContentFile)
                try
                {
                    // If the move fails with an IOException, the file is copied instead, so the
                    // content is still saved.
                    File.Move(filename, outFilename, overwrite: true);
                }
                catch (IOException)
                {
                    File.Copy(filename, outFilename, overwrite: true);
                }
            else
                File.Copy(filename, outFilename, overwrite: true);
        }

        bool saveSound = false;

        if (sound.Bytes != new FileInfo(outFilename).Length)
        {
            sound.Bytes = new FileInfo(outFilename).Length;
            saveSound = true;
        }

        // Unlike cues, the sound hash is always recalculated from the stored file.
        var hash = FileUtility.CalculateSHA256FromFile(outFilename);
        if (hash != sound.ContentHash)
        {
            sound.ContentHash = hash;
            saveSound = true;
        }

        if (sound.FileDurationMS == Milliseconds.Zero)
        {
            sound.FileDurationMS = soundData.Duration;
            saveSound = true;
        }

        if (saveSound)
            await serverOperations.SaveSound(sound);

        // Waveform peaks are generated from the final stored file, after any FLAC conversion.
        GenerateSoundWaveformPeaks(sound.SoundId, outFilename);

        log.LogInformation("Saved sound {SoundId} to file {Filename} with {Bytes:N0} bytes", sound.SoundId, outFilename, sound.Bytes);
    }

    /// <summary>
    /// Save or update the given Output entity and returns its save result.  This will throw an
    /// exception if the output is invalid.
    /// </summary>
    public async Task<SaveData> SaveOutput(Output output)
    {
        // The priority range is checked first, so an out-of-range value is rejected before any
        // normalization or validation.
        if (output.SendPriority < 1 || output.SendPriority > 200)
            throw new ArgumentException("sACN Send Priority must be between 1 and 200");

        // The destination is normalized before validation, so the normalized form is both
        // validated and saved.
        output.Destination = Output.NormalizeDestination(output.Destination);

        var validationError = output.GetValidationError();
        if (validationError != null)
            throw new UserFacingException(validationError);

        var ret = await serverOperations.SaveOutput(output);
        output.OutputId = ret.Id;

        // The full output list is reloaded rather than patched, so the output manager matches
        // storage after every save.
        var outputs = await serverOperations.ListOutputs();
        UpdateOutputManager(outputs);

        return ret;
    }

    public async Task DeleteOutput(int outputId)
    {
        await serverOperations.DeleteOutput(outputId);

        var outputs = await serverOperations.ListOutputs();
        UpdateOutputManager(outputs);
    }

    /// <summary>
    /// Save a new or existing schedule.  This returns a SaveData object with the new ID and code.
    /// </summary>
    public async Task<SaveData> SaveSchedule(Schedule value)
    {
        // A null EndDate means the schedule has no end. An EndDate equal to StartDate is allowed.
        if (value.EndDate != null && value.EndDate < value.StartDate)
        {
            throw new ArgumentException("EndDate is before StartDate");
        }

        var ret = await serverOperations.SaveSchedule(value);
        value.ScheduleId = ret.Id;
        value.Code = ret.Code;

        // The scheduler is refreshed before listeners are notified, so they see the updated
        // schedule set.
        await InitializeScheduler();

        entityCatalogUpdatedSubject.OnNext(true);

        return ret;
    }

    /// <summary>
    /// Deletes a schedule and refreshes the scheduler.
    /// </summary>
    public async Task DeleteSchedule(int scheduleId)
    {
        await serverOperations.DeleteSchedule(scheduleId);

        await InitializeScheduler();
        entityCatalogUpdatedSubject.OnNext(true);
    }

    /// <summary>
    /// Sets a new PIN for the user and invalidates any cached data.
    /// </summary>
    public async Task SetNewPin(int userId, string newPin)
    {
        await serverOperations.SetNewPin(userId, newPin);
        InvalidateUserCache(userId);
    }

    public async Task SetNewPassword(int userId, string newPasswordHash)
    {
        await serverOperations.SetNewPassword(userId, newPasswordHash);
        InvalidateUserCache(userId);
    }

    /// <summary>
    /// Resets the login for the admin user (username=admin) to the given PIN.  Returns false if that account
    /// cannot be found, otherwise true.  If a user is not provided then it will be 
    /// audited using the server computer name.
    /// </summary>
    /// <param name="newPin"></param>
    /// <param name="auditSource"></param>
    /// <returns></returns>
    public async Task<bool> ResetAdminLogin(string newPin, AuditSources auditSource)
    {
        var ret = await serverOperations.ResetAdminLogin(newPin, auditSource);

        ClearUserCache();

        return ret;
    }

    /// <summary>
    /// Loads all schedules and registers them with the scheduler.  This will cancel any pending schedules
    /// and cancel any running schedules that have been changed or removed.
    /// </summary>
    public async Task InitializeScheduler()
    {
        // On satellites or without a lighting license, this returns before touching the snooze or
        // the schedule list.
        if (configManager.RunsAsSatellite)
            return;

        if (!configManager.HasLightingLicense)
            return;

        // The snooze state is read back from storage, which overrides any value set in memory
        // beforehand.
        scheduleManager.SnoozeUntil = await serverOperations.GetScheduleSnooze(LocalNow);
        scheduleManager.RefreshScheduler(await serverOperations.ListSchedules());

        // Schedules are checked on the scheduler rather than inline, so this method does not wait
        // for the check.
        scheduler.ScheduleAsync((ctrl, ct) => CheckSchedules());

        // The recurring job is started only on the first successful initialization.
        if (!schedulesStarted)
        {
            ScheduleNextJob();
            schedulesStarted = true;
        }
    }

    /// <summary>
    /// Snoozes schedules for a given time which will cancel running schedules and prevent new schedules from starting.
    /// </summary>
    /// <param name="snoozeDuration"></param>
    /// <returns></returns>
    public async Task SnoozeSchedules(TimeSpan snoozeDuration)
    {
        var until = LocalNow.Add(snoozeDuration);
        // The snooze is persisted first, because InitializeScheduler reloads SnoozeUntil from
        // storage.
        await serverOperations.AddSnoozedSchedule(until);
        scheduleManager.SnoozeUntil = until;

        await InitializeScheduler();
    }

    public async Task SnoozeSchedules(DateTime snoozeUntil)
    {
        await serverOperations.AddSnoozedSchedule(snoozeUntil);
        scheduleManager.SnoozeUntil = snoozeUntil;

        await InitializeScheduler();
    }

    public async Task ResumeSchedules()
    {
        await serverOperations.ResumeSnoozedSchedules();
        scheduleManager.SnoozeUntil = null;

        await InitializeScheduler();
    }

    public void RemoveScheduleFromEditMode(int scheduleId)
    {
        scheduleManager.RemoveScheduleFromEditMode(scheduleId);
        scheduler.ScheduleAsync((ctrl, ct) => CheckSchedules());
    }

    public void SetScheduleInEditMode(int scheduleId)
    {
        scheduleManager.SetScheduleInEditMode(scheduleId);
        scheduler.ScheduleAsync((ctrl, ct) => CheckSchedules());
    }

    /// <summary>
    /// Deletes a fixture instance.  This must call UpdateFixtures to update fixture data in memory
    /// and must also invalidate the cache.
    /// </summary>
    /// <param name="fixtureInstanceId"></param>
    public async Task DeleteFixtureInstance(int fixtureInstanceId)
    {
        await serverOperations.DeleteFixtureInstance(fixtureInstanceId);
        // The cache is keyed by Code, so entries are found by ID and removed by their code.
        lock (lockObject)
        {
            foreach (var item in fixtureInstanceCache.Values.Where(x => x.FixtureInstanceId == fixtureInstanceId))
            {
                fixtureInstanceCache.Remove(item.Code);
            }
        }

        await fixtureManager.UpdateFixtures();
        entityCatalogUpdatedSubject.OnNext(true);
    }

    public IDictionary<int, string> GetFixtureInstanceIdToCode()
    {
        Dictionary<int, string> ret = new();
        lock (lockObject)
        {
            foreach (var item in fixtureInstanceCache)
            {
                // If two codes map to the same ID, the last one enumerated wins.
                ret[item.Value.FixtureInstanceId] = item.Key;
            }
        }

        return ret;
    }

    public IDictionary<int, string> GetZoneIdToCode()
    {
        Dictionary<int, string> ret = new();
        lock (lockObject)
        {
            foreach (var item in zoneCache)
            {
                ret[item.Value.ZoneId] = item.Key;
            }
        }

        return ret;
    }

    /// <summary>
    /// Gets a fixture instance with the given unique code.  If none matches it will return null.
    /// </summary>
    /// <param name="code"></param>
    /// <returns></returns>
    public FixtureInstance GetFixtureInstanceFromCode(string code)
    {
        lock (lockObject)
        {
            if (fixtureInstanceCache.TryGetValue(code, out var ret))
                return ret;
        }

        return null;
    }

    /// <summary>
    /// Gets the fixture profile ID for the given external key value.
    /// </summary>
    /// <param name="externalId"></param>
    /// <returns></returns>
    public Task<int?> GetFixtureProfileIdFromExternalId(string externalId)
    {
        return serverOperations.GetFixtureProfileIdFromExternalId(externalId);
    }

    public async Task<SaveData> SaveFixtureProfile(FixtureProfile value)
    {
        var ret = await serverOperations.SaveFixtureProfile(value);
        value.FixtureProfileId = ret.Id;

        //Update so we don't load it from SQL every time.
        fixtureManager.UpdateFixtureProfile(value);
        return ret;
    }

    public async Task<SaveData> SaveEditedFixtureProfile(FixtureProfile value,
        IList<FixtureProfileModeRename> modeRenames)
    {
        // A negative ID marks a profile supplied by a plugin.
        if (value.FixtureProfileId < 0)
            throw new UserFacingException("Plugin profiles are provided by their plugin and cannot be edited.");

        // An ID of 0 means a new profile. It has no existing profile, so any mode renames are
        // dropped.
        var existing = value.FixtureProfileId == 0 ? null : await GetFixtureProfile(value.FixtureProfileId);
        FixtureProfileExternalIds.Assign(value, existing, DateTime.Now);
        IList<FixtureProfileModeRename> renames = existing != null ? modeRenames : new List<FixtureProfileModeRename>();

        var ret = await serverOperations.SaveEditedFixtureProfile(value, renames);
        value.FixtureProfileId = ret.Id;

        fixtureManager.UpdateFixtureProfile(value);

        //Remap renamed modes on the cached instances bound to this profile so we don't have to reload them from SQL.
        if (renames.Count > 0)
        {
            // Renames with an empty From or To are ignored. For a repeated From, the first rename
            // wins, so A→B followed by A→C maps A to B.
            var renameMap = renames
                .Where(r => !string.IsNullOrEmpty(r.From) && !string.IsNullOrEmpty(r.To))
                .GroupBy(r => r.From)
                .ToDictionary(g => g.Key, g => g.First().To);

            // Affected instances are collected under the lock, and listeners are notified only
            // after it is released.
            var affected = new List<FixtureInstance>();
            lock (lockObject)
            {
                foreach (var item in fixtureInstanceCache.Values.Where(x =>
                             x.FixtureProfileId == value.FixtureProfileId))
                {
                    if (item.Personality != null && renameMap.TryGetValue(item.Personality, out var remapped))
                    {
                        item.Personality = remapped;
                        affected.Add(item);
                    }
                }
            }

            foreach (var item in affected)
                fixtureInstanceUpdated.OnNext(item);
        }

        await fixtureManager.UpdateFixtures();
        entityCatalogUpdatedSubject.OnNext(true);
        return ret;
    }

    public async Task<SaveData> SaveFixtureInstance(FixtureInstance value)
    {
        var ret = await serverOperations.SaveFixtureInstance(value);
        value.FixtureInstanceId = ret.Id;

        fixtureInstanceUpdated.OnNext(value);

        lock (lockObject)
        {
            // Removing by ID first drops a stale entry whose code changed, before the entry under
            // the new code is stored.
            foreach (var item in fixtureInstanceCache.Values.Where(x => x.FixtureInstanceId == value.FixtureInstanceId))
            {
                fixtureInstanceCache.Remove(item.Code);
            }

            fixtureInstanceCache[value.Code] = value;
        }

        await fixtureManager.UpdateFixtures();
        entityCatalogUpdatedSubject.OnNext(true);
        return ret;
    }

    public async Task<FixtureBatchSaveResult> SaveFixtureInstances(IList<FixtureInstance> values,
        IList<int> deleteFixtureInstanceIds, IList<Zone> newZones)
    {
        // An empty batch returns an empty result without calling storage.
        if (values.Count == 0 && deleteFixtureInstanceIds.Count == 0 && newZones.Count == 0)
            return new FixtureBatchSaveResult();

        var saved = await serverOperations.SaveFixtureInstances(values, deleteFixtureInstanceIds, newZones);

        // The results are matched by index, so saved.Zones must be in the same order as newZones,
        // and saved.Fixtures in the same order as values.
        for (int i = 0; i < newZones.Count; i++)
        {
            newZones[i].ZoneId = saved.Zones[i].Id;
            newZones[i].Code = saved.Zones[i].Code;
            newZones[i].Name = newZones[i].Name.Trim();
        }

        // Zone names are matched case-insensitively after trimming. Two new zones with the same
        // trimmed name make ToDictionary throw, but only after the batch has already been saved.
        var newZonesByName = newZones.ToDictionary(z => z.Name, z => z, StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i < values.Count; i++)
        {
            values[i].FixtureInstanceId = saved.Fixtures[i].Id;
            // Only fixtures with no ZoneId but a zone name are linked to a newly created zone.
            if (values[i].ZoneId == null && values[i].ZoneName != null &&
                newZonesByName.TryGetValue(values[i].ZoneName.Trim(), out var newZone))
            {
                values[i].ZoneId = newZone.ZoneId;
                values[i].ZoneName = newZone.Name;
            }
        }

        foreach (var value in values)
            fixtureInstanceUpdated.OnNext(value);

        lock (lockObject)
        {
            foreach (var newZone in newZones)
                zoneCache[newZone.Code] = newZone;
            
            // Deleted IDs are included here, so deleted instances also leave the cache. The ToList
            // call lets the cache be modified during the loop.
            var changedIds = values.Select(v => v.FixtureInstanceId)
                .Concat(deleteFixtureInstanceIds)
                .ToHashSet();
            foreach (var item in fixtureInstanceCache.Values.Where(x => changedIds.Contains(x.FixtureInstanceId))
                         .ToList())
            {
                fixtureInstanceCache.Remove(item.Code);
            }

            foreach (var value in values)
                fixtureInstanceCache[value.Code] = value;
        }

        await fixtureManager.UpdateFixtures();
        entityCatalogUpdatedSubject.OnNext(true);
        return saved;
    }
}
