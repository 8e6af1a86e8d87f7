/*
 * Collects everything a backup needs and hands it to backupManager for packaging or upload,
 * covering full, cloud and per-item (preset, cue, sound) backups. Config snapshots, fixture
 * profile import and export, and sound and timeline deletion sit alongside. GetFullBackupFiles is
 * the central step: it serializes database records to JSON files in the temp folder and pairs each
 * one with its content file. It then adds config, image, visualizer, log and optionally database
 * files, and finishes with an id manifest. CreateBackup, CreateBackupStream and CloudBackup wrap
 * that collection with start audits, and EstimateBackup turns the list into size and time figures.
 * A config snapshot request that cannot take configSnapshotSemaphore immediately is dropped rather
 * than queued.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Diagnostics;
using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Security.Principal;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.ConfigSnapshot;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json;
using AuditModels = JalneTec.RalriTia.BusinessObject.AuditModels;

namespace JalneTec.RalriTia.Services;

public partial class MessageServer : IMessageServer
{
    /// <summary>
    /// Players for the sound are stopped before any of its files are touched. The audio file is
    /// renamed with a ".deleted" suffix rather than removed, while its waveform files are deleted
    /// outright. The database row goes last, so if a file operation throws, the record is still
    /// there.
    /// </summary>
    public async Task DeleteSound(int soundId)
    {
        audioManager.StopAllPlayers(soundId);

        // The record must be read before it is deleted, because the file name depends on its
        // FileFormat. An unknown or already deleted sound has nothing left to delete.
        var sound = await dataManager.GetSound(soundId);  // need this so we know the filename being used
        if (sound == null)
            return;
        var fileName = Sound.GetSoundFileName(soundId, sound.FileFormat);

        var fileNameFull = Path.Combine(SoundFolder, fileName);
        // The overwrite flag lets a sound id that was deleted before replace the earlier
        // ".deleted" copy instead of throwing.
        if (File.Exists(fileNameFull))
            File.Move(fileNameFull, fileNameFull + ".deleted", true);

        // delete the waveform so we don't leave orphans even if we leave the sound file
        var waveformFile = Path.Combine(SoundFolder, Sound.GetWaveformFileName(soundId));
        if (File.Exists(waveformFile))
            File.Delete(waveformFile);

        // delete per-channel waveform files
        if (Directory.Exists(SoundFolder))
        {
            // The search pattern from Sound matches every per-channel waveform of this sound id,
            // however many channels it had.
            foreach (var channelFile in Directory.GetFiles(SoundFolder, Sound.GetChannelWaveformSearchPattern(soundId)))
                File.Delete(channelFile);
        }

        await dataManager.DeleteSound(soundId);
    }

    /// <summary>
    /// Only the database record is removed here; no files are touched.
    /// </summary>
    public async Task DeleteTimeline(int timelineId)
    {
        var timeline = await dataManager.GetTimeline(timelineId);
        await dataManager.DeleteTimeline(timelineId);
    }

    /// <summary>
    /// Content-backed items (cues, sounds) are counted only when their content file exists, so the
    /// Info counts describe what the archive actually holds. includeDatabase is false when only
    /// estimating, because EstimateBackup adds the live database size itself rather than making a
    /// database copy just to measure it.
    /// </summary>
    private async Task<BackupInfoFiles> GetFullBackupFiles(bool includeDatabase)
    {
        BackupInfoFiles backupInfoFiles = new BackupInfoFiles();

        // Add config files
        backupInfoFiles.Files.Add(new BackupFile(BackupParts.Configs, configManager.HostConfigFilename, "", null, null));
        backupInfoFiles.Files.Add(new BackupFile(BackupParts.Configs, configManager.OutputConfigFilename, "", null, null));

        // Add cue files and items (metadata)
        var cues = await dataManager.ListCues();
        foreach (var cue in cues)
        {
            var cueContentFile = GetCueFullFileName(cue.CueId, cue.CueType);
            // A cue whose content file exists but is empty still increments CueCount, although
            // AddBackupCue adds no files for it.
            if (File.Exists(cueContentFile))
            {
                await AddBackupCue(cue, backupInfoFiles.Files, "cues");
                backupInfoFiles.Info.CueCount++;
            }
        }

        // Add sound Files and items (sound data)
        var sounds = await dataManager.ListSounds();
        foreach (var sound in sounds)
        {
            var soundContentFile = GetSoundFullFileName(sound.SoundId, sound.FileFormat);
            if (File.Exists(soundContentFile))
            {
                await AddBackupSound(sound, backupInfoFiles.Files, "sounds");
                backupInfoFiles.Info.SoundCount++;
            }
        }

        // Add timeline files (just timeline items)
        var timelines = await dataManager.ListTimelines();
        foreach (var timeline in timelines)
        {
            // Timelines have no content file, so every listed timeline is serialized and counted.
            await AddBackupTimeline(timeline, backupInfoFiles.Files, "timelines");
            backupInfoFiles.Info.TimelineCount++;
        }

		// Add preset files to backup
		var presets = await dataManager.ListPresets();
		foreach (var preset in presets)
		{
			await AddBackupPreset(preset, backupInfoFiles.Files, "presets");
			backupInfoFiles.Info.PresetCount++;
		}
		// This replaces the count from the loop above with the database's own preset count.
		backupInfoFiles.Info.PresetCount = await dataManager.GetPresetCount();  // just in case we had some restoreless presets in there we want in the backup information

		// Add image Files
		var imagesFolder = configManager.CurrentHostConfig.ImageFolder;
        // The images folder is not checked first, so if it is missing, Directory.GetFiles throws
        // and the whole collection fails.
        foreach (var file in Directory.GetFiles(imagesFolder))
            backupInfoFiles.Files.Add(new BackupFile(BackupParts.Images, file, "images", null, null));

        // Add visualizer config files (optional folder)
        var visualizerFolder = configManager.CurrentHostConfig.VisualizerFolder;
        if (Directory.Exists(visualizerFolder))
        {
            foreach (var file in Directory.GetFiles(visualizerFolder))
                backupInfoFiles.Files.Add(new BackupFile(BackupParts.VisualizerConfig, file, "visualizer", null, null));
        }

        // Add log files
        foreach (var file in Directory.GetFiles(Path.Combine(Path.GetTempPath(), "RalriTiaLogs"), "RalriTia-*.log"))
            backupInfoFiles.Files.Add(new BackupFile(BackupParts.Logs, file, "logs", null, null));

        if (includeDatabase)
        {
            // Add database
            var dbBackupFilename = dataManager.BackupDatabase();
            // When BackupDatabase returns null, the backup simply carries no database entry.
            if (dbBackupFilename != null)
                backupInfoFiles.Files.Add(new BackupFile(BackupParts.Database, dbBackupFilename, null, null, null)); 
        }

        // The id file must be added last, because its manifest is built from the cue, sound and
        // timeline entries already in the list.
        await AddBackupIdFile(backupInfoFiles.Files);

        return backupInfoFiles;
    }

    /// <summary>
    /// Writes a JSON manifest of the machine, time and the cue, sound and timeline record entries.
    /// Presets, images and other parts are not listed. Filtering on Cues and Sounds picks the JSON
    /// record entries, not the CueItems or SoundItems content entries. The file has a fixed name in
    /// the temp folder, so each run overwrites the previous one.
    /// </summary>
    private async Task AddBackupIdFile(IList<BackupFile> files)
    {
        var backupData = new JalneTec.RalriTia.BusinessObject.Storage.BackupData
        {
            SerializationVersion = 1,
            MachineName = ApplicationPaths.MachineName,
            Timestamp = DateTimeOffset.Now,
            BackupType = BackupTypes.Full,
            Cues = files.Where(x => x.BackupPart == BackupParts.Cues).Select(x => new JalneTec.RalriTia.BusinessObject.Storage.BackupData.SubItem(x)).ToList(),
            Sounds = files.Where(x => x.BackupPart == BackupParts.Sounds).Select(x => new JalneTec.RalriTia.BusinessObject.Storage.BackupData.SubItem(x)).ToList(),
            Timelines = files.Where(x => x.BackupPart == BackupParts.Timelines).Select(x => new JalneTec.RalriTia.BusinessObject.Storage.BackupData.SubItem(x)).ToList(),
        };
        var json = JsonConvert.SerializeObject(backupData, jsonSettings);

        var idBackupFilename = Path.Combine(Path.GetTempPath(), "backup.id");
        await File.WriteAllTextAsync(idBackupFilename, json);
        files.Add(new BackupFile(BackupParts.Ids, idBackupFilename, "", null, null));
    }

    public async Task<(long RawSize, long EstimatedCompressedSize, int EstimatedSeconds)> EstimateBackup()
    {
        var backupInfoFiles = await GetFullBackupFiles(false);
        return EstimateBackup(backupInfoFiles.Files);
    }

    /// <summary>
    /// Files no longer on disk are skipped. Worked example: a raw size of 100,000,000 bytes gives
    /// an estimated 56,000,000 compressed bytes and 100,000,000 / 4,450,000 = 22.47, truncated to
    /// 22 seconds.
    /// </summary>
    private (long RawSize, long EstimatedCompressedSize, int EstimatedSeconds) EstimateBackup(IEnumerable<BackupFile> files)
    {
        // estimate the raw backup file size (before compression)
        long rawBackupSize = 0;
        foreach (var file in files)
            if (File.Exists(file.File)) rawBackupSize += new FileInfo(file.File).Length;
        // The live database size is added whether or not the list already contains a database
        // backup file.
        rawBackupSize += dataManager.GetDatabaseSize();

        log.LogDebug("Estimate raw backup size {BackupSize}", rawBackupSize);

        // estimate the compressed file size (56%) and the seconds to create/upload (4.45 Megabytes per second)
        double averageCompressionRatio = .56;
        double bytesPerSecond = 4450.00 * 1000;
        return (rawBackupSize, (long)(rawBackupSize * averageCompressionRatio), (int)(rawBackupSize / bytesPerSecond));
    }

    /// <summary>
    /// Audits the start, collects files including the database, and has backupManager write the
    /// archive. Cleanup is then called on the collected set, and the completion audit records only
    /// the archive's file name. If packaging throws, neither Cleanup nor the completion audit runs.
    /// </summary>
    public async Task<string> CreateBackup(BackupDestinationTypes backupDestination)
    {
        await dataManager.AddAudit(AuditTypes.BackupStarted, new AuditModels.Backup { DestinationType = backupDestination});
        var backupInfoFiles = await GetFullBackupFiles(true);

        var backupFilename = backupManager.CreateBackup(backupInfoFiles.Info, BackupTypes.Full, "FullBackup", backupInfoFiles.Files);
        backupInfoFiles.Cleanup();
        await dataManager.AddAudit(AuditTypes.BackupComplete, new AuditModels.Backup { DestinationType = backupDestination, Filename = Path.GetFileName(backupFilename)});

        return backupFilename;
    }

    /// <summary>
    /// Unlike CreateBackup, this returns the collected files without packaging, cleanup or a
    /// completion audit; those are left to the caller. TotalSize is filled from the raw size
    /// estimate so the caller knows the expected volume.
    /// </summary>
    public async Task<BackupInfoFiles> CreateBackupStream(BackupDestinationTypes backupDestination)
    {
        await dataManager.AddAudit(AuditTypes.BackupStarted, new AuditModels.Backup { DestinationType = backupDestination});
        var backupInfoFiles = await GetFullBackupFiles(true);
        var result = EstimateBackup(backupInfoFiles.Files);
        backupInfoFiles.Info.TotalSize = result.RawSize;
        return backupInfoFiles;
    }

    public Task<string> CreateDatabaseSnapshot(string destinationFolder)
    {
        return Task.FromResult(dataManager.BackupDatabase(destinationFolder));
    }

    public Task TriggerCloudBackup() => CloudBackup();

    public async Task TriggerConfigSnapshot()
    {
        // A zero timeout makes WaitAsync return false at once when the semaphore is taken, so an
        // overlapping request is logged and ignored.
        if (!await configSnapshotSemaphore.WaitAsync(0))
        {
            log.LogDebug("Config snapshot already in progress, ignoring the new request");
            return;
        }

        // A fresh GUID names both the work folder and the zip, so each capture uses its own paths.
        var captureId = Guid.NewGuid().ToString("N");
        var workFolder = Path.Combine(Path.GetTempPath(), "jalnetec-config-snapshot-" + captureId);
        var zipFile = workFolder + ".zip";
        try
        {
            var watch = Stopwatch.StartNew();
            var source = await BuildConfigSnapshotSource();
            // Build writes the snapshot sections into workFolder and returns the manifest;
            // CreateZip can only run after that, since it packs whatever is in the folder.
            var manifest = ConfigSnapshot.ConfigSnapshotBuilder.Build(source, workFolder, captureId, DateTime.UtcNow);
            ConfigSnapshot.ConfigSnapshotBuilder.CreateZip(workFolder, zipFile);
            var uploadedBytes = await backupManager.UploadConfigSnapshot(zipFile, manifest);
            watch.Stop();
            log.LogInformation("Config snapshot {CaptureId} with {SectionCount} sections uploaded {UploadedBytes:N0} bytes and took {DurationS:N1} S",
                captureId, manifest.Sections.Count, uploadedBytes, watch.Elapsed.TotalSeconds);
        }
        finally
        {
            configSnapshotSemaphore.Release();
            try
            {
                // Cleanup runs in finally so temp files are removed even when building or
                // uploading fails. Its own errors are caught and logged at debug level, so they do
                // not replace an exception from the try block.
                if (Directory.Exists(workFolder)) Directory.Delete(workFolder, true);
                if (File.Exists(zipFile)) File.Delete(zipFile);
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to clean up config snapshot files for {CaptureId}", captureId);
            }
        }
    }

    /// <summary>
    /// Follows the same audit, collect and estimate sequence as CreateBackupStream, but packages
    /// and uploads in one step through backupManager. It times the whole run and logs the raw size
    /// against the bytes actually uploaded.
    /// </summary>
    public async Task<string> CloudBackup()
    {
        await dataManager.AddAudit(AuditTypes.BackupStarted, new AuditModels.Backup { DestinationType = BackupDestinationTypes.Cloud});

        var watch = Stopwatch.StartNew();
        var backupData = await GetFullBackupFiles(true);
        var estimate = EstimateBackup(backupData.Files);
        backupData.Info.TotalSize = estimate.RawSize;

        var (backupFilename, uploadedBytes) = await backupManager.CreateAndUploadCloudBackup(backupData.Info, backupData.Files);
        backupData.Cleanup();
        watch.Stop();

        log.LogInformation("Cloud backup raw size {RawBackupSize:N0} bytes, uploaded {UploadedBytes:N0} bytes and took {DurationS:N1} S", estimate.RawSize,
            uploadedBytes, watch.Elapsed.TotalSeconds);

        await dataManager.AddAudit(AuditTypes.BackupComplete, new AuditModels.Backup { DestinationType = BackupDestinationTypes.Cloud});
        return backupFilename;
    }

    /// <summary>
    /// A null id backs up every preset, and the backup is named "Presets"; a given id names it
    /// "Preset". PresetCount is the number of ids requested. An empty folder is passed, where the
    /// full backup uses "presets".
    /// </summary>
    public async Task<string> CreatePresetBackup(int? presetId)
    {
        List<int> presetIds = new List<int>();
        if (presetId != null)
            presetIds.Add((int)presetId);
        else
        {
            var presets = await dataManager.ListPresets();
            presetIds.AddRange(presets.Select(x => x.PresetId));
        }

        var files = new List<BackupFile>();
        foreach (var item in presetIds)
        {
            var preset = await dataManager.GetPreset(item);
            await AddBackupPreset(preset, files, "");
        }
        BackupInfo backupInfo = new BackupInfo { PresetCount = presetIds.Count };

        return backupManager.CreateBackup(backupInfo, BackupTypes.Preset, presetId == null ? "Presets" : "Preset", files);
    }

    /// <summary>
    /// Same shape as CreatePresetBackup. CueCount counts the requested ids even when AddBackupCue
    /// skips a cue with missing or empty content.
    /// </summary>
    public async Task<string> CreateCueBackup(int? cueId)
    {
        List<int> cueIds = new List<int>();
        if (cueId != null)
            cueIds.Add((int)cueId);
        else
        {
            var cues = await dataManager.ListCues();
            cueIds.AddRange(cues.Select(x => x.CueId));
        }

        var files = new List<BackupFile>();
        foreach (var item in cueIds)
        {
            var cue = await dataManager.GetCue(item);
            await AddBackupCue(cue, files, "");
        }
        BackupInfo backupInfo = new BackupInfo { CueCount = cueIds.Count };

        return backupManager.CreateBackup(backupInfo, BackupTypes.Cue, cueId == null ? "Cues" : "Cue", files);
    }

    /// <summary>
    /// Same shape again. SoundCount counts requested ids, including sounds whose content file is
    /// missing or empty and so adds nothing.
    /// </summary>
    public async Task<string> CreateSoundBackup(int? soundId)
    {
        List<int> soundIds = new List<int>();
        if (soundId != null)
            soundIds.Add((int)soundId);
        else
        {
            var data = await dataManager.ListSounds();
            soundIds.AddRange(data.Select(x => x.SoundId));
        }

        var files = new List<BackupFile>();
        foreach (var item in soundIds)
        {
            var sound = await dataManager.GetSound(item);
            await AddBackupSound(sound, files, "");
        }
        BackupInfo backupInfo = new BackupInfo { SoundCount = soundIds.Count };

        return backupManager.CreateBackup(backupInfo, BackupTypes.Sound, soundId == null ? "Sounds" : "Sound", files);
    }

    /// <summary>
    /// The preset is converted to the PresetVersion1 storage form before serializing. It is written
    /// to a temp file named from its code and id, which is overwritten on the next backup of the
    /// same preset. The entry carries the preset name but no content hash.
    /// </summary>
    private async Task AddBackupPreset(Preset preset, IList<BackupFile> files, string folder)
    {
        var marshalPreset = new JalneTec.RalriTia.BusinessObject.Storage.PresetVersion1(preset);
        var jsonPreset = JsonConvert.SerializeObject(marshalPreset, jsonSettings);
        var presetBackupFilename = Path.Combine(Path.GetTempPath(), $"Preset-{preset.Code}-{preset.PresetId}.json");
        await File.WriteAllTextAsync(presetBackupFilename, jsonPreset);
        files.Add(new BackupFile(BackupParts.Preset, presetBackupFilename, folder, preset.Name, null));
    }

    /// <summary>
    /// Mirrors AddBackupPreset using the TimelineVersion1 storage form, tagging the entry as a
    /// Timelines part with the timeline name.
    /// </summary>
    private async Task AddBackupTimeline(Timeline timeline, IList<BackupFile> files, string folder)
    {
        var marshalPreset = new JalneTec.RalriTia.BusinessObject.Storage.TimelineVersion1(timeline);
        var jsonPreset = JsonConvert.SerializeObject(marshalPreset, jsonSettings);
        var timelineBackupFilename = Path.Combine(Path.GetTempPath(), $"Timeline-{timeline.Code}-{timeline.TimelineId}.json");
        await File.WriteAllTextAsync(timelineBackupFilename, jsonPreset);
        files.Add(new BackupFile(BackupParts.Timelines, timelineBackupFilename, folder, timeline.Name, null));
    }

    /// <summary>
    /// Does nothing unless the cue's content file exists and is non-empty. Otherwise it adds two or
    /// three entries: the JSON record, the content file and, when present, its index file. The
    /// record and the content share cue.ContentHash, which ties them together in the backup.
    /// </summary>
    private async Task AddBackupCue(Cue cue, IList<BackupFile> files, string folder)
    {
        var cueContentFile = GetCueFullFileName(cue.CueId, cue.CueType);
        if (File.Exists(cueContentFile) && new FileInfo(cueContentFile).Length > 0)
        {
            var marshalCue = new JalneTec.RalriTia.BusinessObject.Storage.CueVersion1(cue);
            var jsonCue = JsonConvert.SerializeObject(marshalCue, jsonSettings);
            var cueBackupFilename = Path.Combine(Path.GetTempPath(), $"Cue-{cue.Code}-{cue.CueId}.json");
            await File.WriteAllTextAsync(cueBackupFilename, jsonCue);
            files.Add(new BackupFile(BackupParts.Cues, cueBackupFilename, folder, cue.Name, cue.ContentHash));
            files.Add(new BackupFile(BackupParts.CueItems, cueContentFile, folder, null, cue.ContentHash));
            var indexFile = IndexBuilder.GetIndexFilename(cueContentFile);
            if (File.Exists(indexFile))  // yes, just ignoring it if there is none.  But before backup we don't generally have one unless they played the cue
                files.Add(new BackupFile(BackupParts.CueItems, indexFile, folder, null, null));
        }
    }

    /// <summary>
    /// Like AddBackupCue but without an index file: a non-empty sound content file yields a JSON
    /// record entry and a content entry, both carrying sound.ContentHash.
    /// </summary>
    private async Task AddBackupSound(Sound sound, IList<BackupFile> files, string folder)
    {
        var soundContentFile = GetSoundFullFileName(sound.SoundId, sound.FileFormat);
        if (File.Exists(soundContentFile) && new FileInfo(soundContentFile).Length > 0)
        {
            var marshalSound = new JalneTec.RalriTia.BusinessObject.Storage.SoundVersion1(sound);
            var jsonSound = JsonConvert.SerializeObject(marshalSound, jsonSettings);
            var soundBackupFilename = Path.Combine(Path.GetTempPath(), $"Sound-{sound.Code}-{sound.SoundId}.json");
            await File.WriteAllTextAsync(soundBackupFilename, jsonSound);
            files.Add(new BackupFile(BackupParts.Sounds, soundBackupFilename, folder, sound.Name, sound.ContentHash));
            files.Add(new BackupFile(BackupParts.SoundItems, soundContentFile, folder, null, sound.ContentHash));
        }
    }

    /// <summary>
    /// The profile is wrapped in ExternalFixtureProfile and serialized with default settings, not
    /// the jsonSettings used for backup files.
    /// </summary>
    public async Task<string> ExportFixtureProfile(int fixtureProfileId)
    {
        var fixtureProfile = await dataManager.GetFixtureProfile(fixtureProfileId);

        var marshalFixtureProfile = new JalneTec.RalriTia.BusinessObject.ExternalFixtureProfile(fixtureProfile);
        return JsonConvert.SerializeObject(marshalFixtureProfile);
    }

    /// <summary>
    /// Expects the ExternalFixtureProfile JSON shape that ExportFixtureProfile produces.
    /// GetFixtureProfile converts it back to a profile, which is saved, and the SaveData from the
    /// save is returned.
    /// </summary>
    public Task<SaveData> ImportFixtureProfile(string content)
    {
        var fixtureProfile = JsonConvert.DeserializeObject<JalneTec.RalriTia.BusinessObject.ExternalFixtureProfile>(content).GetFixtureProfile();
        return dataManager.SaveFixtureProfile(fixtureProfile);
    }
}
