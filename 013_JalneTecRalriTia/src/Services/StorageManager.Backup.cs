/*
 * Handles sound uploads, single cue or sound imports from backup archives, and full or partial
 * backup restores, and passes many server operations through to serverOperations. Uploads are
 * staged to a temporary file, checked, imported and then deleted. Backup imports extract one
 * metadata JSON and its media file into a scratch folder, import them, and wipe the folder.
 * RestoreBackup extracts the whole archive, rebuilds the data folders, moves in the files, copies
 * the database and config files, clears system state and then imports captured cues or library
 * sounds. Fixture control writes branch on satellite mode: on a satellite they go into
 * modifiedFixtures under lockObject and modifierChanged is signalled; otherwise fixtureManager
 * applies them. System state writes are serialized through systemStateSaveLock.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessObject.Storage;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Meadow;
using Meadow.Foundation.Graphics;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services
{
    public partial class StorageManager : IStorageManager, IAsyncDisposable
    {
        /// <summary>
        /// Stages an upload's raw stream into the local recording staging folder, then hands the file to
        /// <see cref="ImportSound(string, string?, bool)"/>. <paramref name="originalFileName"/> supplies the
        /// extension and the defaulted sound name, so extension validation uses this caller-supplied name,
        /// never the staged path's.
        /// </summary>
        public async Task<SaveData> ImportSoundFromStream(string originalFileName, Stream content)
        {
            // Only the leaf name of the caller's value is kept, so "uploads/a/song.wav" becomes
            // "song.wav" before validation, the staged extension and the default sound name are
            // taken from it.
            originalFileName = Path.GetFileName(originalFileName);
            if (!Sound.IsImportableFile(originalFileName))
            {
                throw new UserFacingException($"Unsupported sound file '{originalFileName}'. Use WAV, MP3, FLAC, OGG, or AIFF.");
            }

            // The staging folder comes from the live host config, and CreateDirectory does nothing
            // if the folder already exists.
            var stagingFolder = configManager.CurrentHostConfig.RecordTempFolder;
            Directory.CreateDirectory(stagingFolder);

            string? stagingPath = null;
            try
            {
                // The staged name is a 32-digit hex GUID plus the original extension, such as
                // "<guid>.wav", so two uploads with the same name cannot collide and the staged
                // file keeps its extension.
                stagingPath = Path.Combine(stagingFolder, Guid.NewGuid().ToString("N") + Path.GetExtension(originalFileName));
                // The await using block closes the file before the size check and the import read
                // it, so no open write handle remains on it.
                await using (var staging = File.Create(stagingPath))
                {
                    await content.CopyToAsync(staging);
                    await staging.FlushAsync();
                }

                // The size is checked only after the copy is flushed and the file is closed, so a
                // zero-byte upload is rejected before it reaches ImportSound.
                if (new FileInfo(stagingPath).Length == 0)
                {
                    throw new UserFacingException($"'{originalFileName}' is empty.");
                }

                // The sound name defaults to the upload's name without its extension, so
                // "song.wav" gives "song".
                return await ImportSound(stagingPath, Path.GetFileNameWithoutExtension(originalFileName), true);
            }
            catch (Exception ex) when (ex is not UserFacingException)
            {
                // Other exceptions, such as I/O errors from the copy, are wrapped with the
                // original as the inner exception. UserFacingExceptions from the empty check or
                // from ImportSound pass through unchanged.
                throw new UserFacingException($"Failed to import {originalFileName}: {ex.Message}", ex);
            }
            finally
            {
                // This cleanup runs on success and on failure. stagingPath is still null if an
                // exception came before it was assigned, and delete errors are swallowed so they
                // cannot hide the result or the first exception.
                if (stagingPath is not null && File.Exists(stagingPath))
                {
                    try { File.Delete(stagingPath); } catch { /* ignore */ }
                }
            }
        }

        /// <summary>
        /// Builds a Sound from backup metadata. Bytes comes from the real file size rather than the
        /// metadata, and FileFormat is parsed case-insensitively, so an unknown format name throws
        /// ArgumentException. The record is saved first and the file content second, and
        /// SaveSound's result is what the method returns.
        /// </summary>
        public async Task<SaveData> ImportSound(string filename, SoundVersion1 soundData)
        {
            var newSound = new Sound()
            {
                Bytes = new FileInfo(filename).Length,
                Name = soundData.Name,
                Code = soundData.Code,
                Description = soundData.Description,
                FileDurationMS = Milliseconds.FromMS(soundData.DurationMS),
                OnlyAdmin = soundData.OnlyAdmin,
                Volume = soundData.Volume,
                Bits = soundData.Bits,
                SampleRate = soundData.SampleRate,
                ContentHash = soundData.ContentHash,
                Channels = soundData.Channels,
                FileFormat = Enum.Parse<SoundFileFormats>(soundData.FileFormat, true),
                InPointMS = soundData.InPointMS,
                OutPointMS = soundData.OutPointMS,
                AudioRouting = soundData.AudioRouting
            };

            var result = await SaveSound(newSound);
            await SaveSoundContent(newSound, filename, null);
            return result;
        }

        // Auth, resource reads, API-key management, backup and database snapshot
        // are delegated to IServerOperations.
        public Task<User?> AuthenticatePin(string pin) => serverOperations.AuthenticatePin(pin);
        public Task<Api?> AuthenticateApi(string apiKey) => serverOperations.AuthenticateApi(apiKey);
        public Task<Api?> TryAuthenticateApi(string apiKey) => serverOperations.TryAuthenticateApi(apiKey);
        public Task RecordApiKeyUse(int apiId) => serverOperations.RecordApiKeyUse(apiId);
        public Task<Api> CreateApiKey(string name, ApiTypes type) => serverOperations.CreateApiKey(name, type);
        public Task<IList<Api>> ListApiKeys() => serverOperations.ListApiKeys();
        public Task<FixtureInstance?> GetFixtureInstance(int fixtureInstanceId) => serverOperations.GetFixtureInstance(fixtureInstanceId);
        public Task<string> CreateBackup(BackupDestinationTypes destinationType) => serverOperations.CreateBackup(destinationType);
        public Task<BackupInfoFiles> CreateBackupStream(BackupDestinationTypes destinationType) => serverOperations.CreateBackupStream(destinationType);
        public Task<(long estimate, long size, int count)> EstimateBackup() => serverOperations.EstimateBackup();
        public Task<string> CreateDatabaseSnapshot(string destinationFolder) => serverOperations.CreateDatabaseSnapshot(destinationFolder);
        public Task<string> CreatePresetBackup(int? presetId) => serverOperations.CreatePresetBackup(presetId);
        public Task<string> CreateCueBackup(int? cueId) => serverOperations.CreateCueBackup(cueId);
        public Task<string> CreateSoundBackup(int? soundId) => serverOperations.CreateSoundBackup(soundId);
        public Task<string?> CreateCloudBackup() => serverOperations.CloudBackup();

        // Extracts one entry (matched case-insensitively, either slash style) into
        // destinationPath under its bare file name; false if the entry is missing.
        private static bool ExtractSingleFileFromZip(ILogger log, string zipFilePath, string entryPath, string destinationPath)
        {
            log.LogInformation("Extracting {File} from {ZipFile}", entryPath, zipFilePath);
            using var archive = ZipFile.OpenRead(zipFilePath);
            // Both sides are normalized to forward slashes because callers build entry names with
            // Path.Combine, which gives "cues\\a.json" on Windows while the archive may store
            // "cues/a.json".
            var normalizedEntryPath = entryPath.Replace('\\', '/');
            var entry = archive.Entries.FirstOrDefault(e =>
                string.Equals(e.FullName.Replace('\\', '/'), normalizedEntryPath, StringComparison.OrdinalIgnoreCase));

            if (entry == null) return false;

            // Only the leaf name is kept, so entry "cues/12.cap" extracts to
            // destinationPath/12.cap. Callers therefore read the extracted file by its bare name,
            // not by its entry path.
            destinationPath = Path.Combine(destinationPath, Path.GetFileName(entry.FullName));
            // Passing true overwrites any file already extracted under the same name.
            entry.ExtractToFile(destinationPath, true);
            return true;
        }

        #region Backup logic
        /// <summary>
        /// Imports one cue from a backup archive: the cue's JSON named by fileName, optionally
        /// inside folder, and then its capture file. The cue is returned as re-read through
        /// serverOperations.GetCue using the new id.
        /// </summary>
        public async Task<Cue?> ImportBackupCue(string backupFilename, string fileName, string folder)
        {
            // The backup data is used only as a check that the archive is readable, and the method
            // stops with an ArgumentException if it is not.
            var data = backupManager.GetBackupData(backupFilename);
            if (data is null)
            {
                throw new ArgumentException("Unable to read backup data");
            }

            // Both backup importers use this same fixed scratch folder under the system temp path.
            // Each wipes it at the start and deletes it in finally.
            var backupTempFolder = Path.Combine(Path.GetTempPath(), "db-backup");
            if (Directory.Exists(backupTempFolder))
            {
                Directory.Delete(backupTempFolder, true);
            }
            Directory.CreateDirectory(backupTempFolder);
            try
            {
                var entryName = fileName;
                // With a folder such as "cues", the entry becomes "cues/x.json" or "cues\\x.json"
                // depending on the platform, which ExtractSingleFileFromZip accepts either way.
                if (!string.IsNullOrEmpty(folder))
                {
                    entryName = Path.Combine(folder, fileName);
                }

                var x = ExtractSingleFileFromZip(log, backupFilename, entryName, backupTempFolder);
                if (!x)
                {
                    throw new FileNotFoundException($"Unable to find {fileName} in backup file");
                }

                // The file is read by fileName under the scratch folder because extraction
                // flattens the entry to its bare name.
                var txt = await File.ReadAllTextAsync(Path.Combine(backupTempFolder, fileName));
                var clxDto = JsonConvert.DeserializeObject<CueVersion1>(txt, jsonSettings);
                // The uncompressed capture name derived from CueId is tried first. If it is not in
                // the archive, the compressed name is tried next, and cueFile is reassigned so the
                // import reads whichever file was extracted.
                var cueFile = Cue.GetCueFileName(clxDto!.CueId, CueTypes.Capture);
                entryName = cueFile;
                if (!string.IsNullOrEmpty(folder))
                {
                    entryName = Path.Combine(folder, cueFile);
                }
                x = ExtractSingleFileFromZip(log, backupFilename, entryName, backupTempFolder);
                if (!x)
                {
                    cueFile = Cue.GetCompressedCueFileName(clxDto.CueId);
                    entryName = cueFile;
                    if (!string.IsNullOrEmpty(folder))
                    {
                        entryName = Path.Combine(folder, cueFile);
                    }
                    x = ExtractSingleFileFromZip(log, backupFilename, entryName, backupTempFolder);
                    if (!x)
                    {
                        throw new FileNotFoundException($"Unable to find {cueFile} in backup file");
                    }
                }

                // ImportCue receives the extracted capture file together with the parsed metadata.
                var cue = await ImportCue(Path.Combine(backupTempFolder, cueFile), clxDto);
                return await serverOperations.GetCue(cue.Id);
            }
            finally
            {
                // The scratch folder is removed whether the import succeeded or threw.
                Directory.Delete(backupTempFolder, true);
            }
        }

        /// <summary>
        /// This mirrors ImportBackupCue for sounds, but the media file name is derived from SoundId
        /// and FileFormat, and there is no fallback name. A FileFormat value that does not parse
        /// throws before anything is extracted.
        /// </summary>
        public async Task<Sound?> ImportBackupSound(string backupFilename, string fileName, string folder)
        {
            var data = backupManager.GetBackupData(backupFilename);
            if (data is null)
            {
                throw new ArgumentException("Unable to read backup data");
            }

            var backupTempFolder = Path.Combine(Path.GetTempPath(), "db-backup");
            if (Directory.Exists(backupTempFolder))
            {
                Directory.Delete(backupTempFolder, true);
            }
            Directory.CreateDirectory(backupTempFolder);
            try
            {
                var entryName = fileName;
                if (!string.IsNullOrEmpty(folder))
                {
                    entryName = Path.Combine(folder, fileName);
                }

                var x = ExtractSingleFileFromZip(log, backupFilename, entryName, backupTempFolder);
                if (!x)
                {
                    throw new FileNotFoundException($"Unable to find {fileName} in backup file");
                }

                var txt = await File.ReadAllTextAsync(Path.Combine(backupTempFolder, fileName));
                var clxDto = JsonConvert.DeserializeObject<SoundVersion1>(txt, jsonSettings);
                var soundFile = Sound.GetSoundFileName(clxDto!.SoundId,
                    Enum.Parse<SoundFileFormats>(clxDto.FileFormat, true));
                entryName = soundFile;
                if (!string.IsNullOrEmpty(folder))
                {
                    entryName = Path.Combine(folder, soundFile);
                }
                x = ExtractSingleFileFromZip(log, backupFilename, entryName, backupTempFolder);
                if (!x)
                {
                    throw new FileNotFoundException($"Unable to find {soundFile} in backup file");
                }

                // This uses the ImportSound overload above, so the stored byte count is the
                // extracted file's size.
                var sound = await ImportSound(Path.Combine(backupTempFolder, soundFile), clxDto);
                return await serverOperations.GetSound(sound.Id);
            }
            finally
            {
                Directory.Delete(backupTempFolder, true);
            }
        }


        /// <summary>
        /// Returns false only when the archive's backup data cannot be read. Otherwise it returns
        /// true or throws, and what is restored depends on data.BackupType.
        /// </summary>
        public async Task<bool> RestoreBackup(string backupFilename)
        {
            var data = backupManager.GetBackupData(backupFilename);
            if (data is null)
            {
                return false;
            }

            // This is the folder that holds the archive. Full restores also take "cues" and
            // "sounds" folders found beside the archive.
            var backupFolder = Path.GetDirectoryName(backupFilename);

            // The archive is extracted into a folder named "x" next to it, which is wiped before
            // use and deleted in finally.
            var backupTempFolder = Path.Combine(Path.GetDirectoryName(backupFilename), "x");
            if (Directory.Exists(backupTempFolder))
            {
                Directory.Delete(backupTempFolder, true);
            }
            Directory.CreateDirectory(backupTempFolder);
            try
            {
                await ZipFile.ExtractToDirectoryAsync(backupFilename, backupTempFolder);
                // These folders are emptied only for a full-server restore, before the
                // type-specific steps run.
                if (data.BackupType == BackupTypes.Full)
                {
                    // For a full restore the image, cue and sound folders are deleted without an
                    // existence check, so Directory.Delete throws DirectoryNotFoundException if
                    // one is missing. Only the visualizer folder is checked first.
                    Directory.Delete(configManager.CurrentHostConfig.ImageFolder, true);
                    Directory.Delete(configManager.CurrentHostConfig.CueFolder, true);
                    Directory.Delete(configManager.CurrentHostConfig.SoundFolder, true);
                    if (Directory.Exists(configManager.CurrentHostConfig.VisualizerFolder))
                    {
                        Directory.Delete(configManager.CurrentHostConfig.VisualizerFolder, true);
                    }
                }

                // The config and data folders are recreated for every backup type, so later copies
                // and imports always have a target folder, including after the deletions above.
                Directory.CreateDirectory(Path.GetDirectoryName(configManager.HostConfigFilename)!);
                Directory.CreateDirectory(Path.GetDirectoryName(configManager.OutputConfigFilename)!);

                Directory.CreateDirectory(configManager.CurrentHostConfig.DatabaseFolder);
                Directory.CreateDirectory(configManager.CurrentHostConfig.ImageFolder);
                Directory.CreateDirectory(configManager.CurrentHostConfig.CueFolder);
                Directory.CreateDirectory(configManager.CurrentHostConfig.SoundFolder);
                Directory.CreateDirectory(configManager.CurrentHostConfig.VisualizerFolder);

                if (data.BackupType == BackupTypes.Full)
                {
                    // Folders beside the archive are moved before folders from the archive itself.
                    // Because MoveDirectory overwrites, a file at the same relative path in both
                    // ends up as the archive's copy.
                    if (Path.Exists(Path.Combine(backupFolder!, "cues")))
                    {
                        MoveDirectory(Path.Combine(backupFolder!, "cues"), configManager.CurrentHostConfig.CueFolder);
                    }
                    if (Path.Exists(Path.Combine(backupFolder!, "sounds")))
                    {
                        MoveDirectory(Path.Combine(backupFolder!, "sounds"), configManager.CurrentHostConfig.SoundFolder);
                    }
                    if (Path.Exists(Path.Combine(backupTempFolder!, "cues")))
                    {
                        MoveDirectory(Path.Combine(backupTempFolder!, "cues"), configManager.CurrentHostConfig.CueFolder);
                    }
                    if (Path.Exists(Path.Combine(backupTempFolder!, "sounds")))
                    {
                        MoveDirectory(Path.Combine(backupTempFolder!, "sounds"), configManager.CurrentHostConfig.SoundFolder);
                    }
                    if (Path.Exists(Path.Combine(backupTempFolder!, "images")))
                    {
                        MoveDirectory(Path.Combine(backupTempFolder!, "images"), configManager.CurrentHostConfig.ImageFolder);
                    }
                    if (Path.Exists(Path.Combine(backupTempFolder!, "visualizer")))
                    {
                        MoveDirectory(Path.Combine(backupTempFolder!, "visualizer"), configManager.CurrentHostConfig.VisualizerFolder);
                    }
                }

                // The database file is restored for both Full and DatabaseOnly backups and
                // overwrites the live file.
                if (data.BackupType == BackupTypes.Full || data.BackupType == BackupTypes.DatabaseOnly)
                {
                    if (File.Exists(Path.Combine(backupTempFolder!, "MainDb.sqlite")))
                    {
                        log.LogInformation("Restoring {Filename}", "MainDb.sqlite");
                        // Release the live database handles before the file is swapped out from under them.
                        serviceProvider.GetRequiredService<IDataManager>().PrepareForDatabaseReplace();
                        File.Copy(Path.Combine(backupTempFolder!, "MainDb.sqlite"), Path.Combine(configManager.CurrentHostConfig.DatabaseFolder, "MainDb.sqlite"), true);
                    }
                }

                // Host and output configs are restored only for full backups, and only if the
                // archive contains them.
                if (data.BackupType == BackupTypes.Full && File.Exists(Path.Combine(backupTempFolder!, "host-config.json")))
                {
                    log.LogInformation("Restoring {Filename}", "host-config.json");
                    File.Copy(Path.Combine(backupTempFolder!, "host-config.json"), configManager.HostConfigFilename, true);
                    // this is also a new device.
                    try
                    {
                        var json = await File.ReadAllTextAsync(configManager.HostConfigFilename);
                        var hostConfig = new HostConfig(ConfigManager.DataFolder);
                        // PopulateObject overlays the JSON onto a HostConfig built from
                        // ConfigManager.DataFolder, so settings absent from the file keep their
                        // constructor values. The restored unit then gets a fresh InstanceId and
                        // AcnSourceId.
                        JsonConvert.PopulateObject(json, hostConfig, jsonSettings);
                        hostConfig.InstanceId = Guid.NewGuid().ToString("n");
                        hostConfig.AcnSourceId = Guid.NewGuid();
                        json = JsonConvert.SerializeObject(hostConfig, jsonSettings);
                        await File.WriteAllTextAsync(configManager.HostConfigFilename, json);
                    }
                    catch (Exception ex)
                    {
                        // If rewriting fails, the error is only logged and the copied config stays
                        // exactly as it came from the backup.
                        log.LogError(ex, "Failed to update config. Message: {Message}", ex.Message);
                    }
                }

                if (data.BackupType == BackupTypes.Full && File.Exists(Path.Combine(backupTempFolder!, "output-config.json")))
                {
                    log.LogInformation("Restoring {Filename}", "output-config.json");
                    // The output config is copied as it is, with no identity changes.
                    File.Copy(Path.Combine(backupTempFolder!, "output-config.json"), configManager.OutputConfigFilename, true);
                }

                // The saved system state no longer applies to the restored data.
                ClearSystemState();

                // For captured acts, both plain and compressed capture files are imported. Each
                // one is paired with the first JSON whose name ends in "-" plus the stem of its
                // plain cue file name, and a capture with no matching JSON is skipped without
                // notice.
                if (data.BackupType == BackupTypes.CapturedActs)
                {
                    foreach (var cueFile in Directory.GetFiles(backupTempFolder, "*.cap").Concat(Directory.GetFiles(backupTempFolder, "*.cap.zst")))
                    {
                        var config = Directory.GetFiles(backupTempFolder, "*-" + Path.GetFileNameWithoutExtension(Cue.GetPlainCueFileName(cueFile)) + ".json").FirstOrDefault();
                        if (config is not null)
                        {
                            var txt = await File.ReadAllTextAsync(config);
                            var clxDto = JsonConvert.DeserializeObject<CueVersion1>(txt, jsonSettings);
                            await ImportCue(cueFile, clxDto!);
                        }
                    }
                }

                if (data.BackupType == BackupTypes.SoundLibrary)
                {
                    // Only top-level files in the extracted folder are scanned. For "abc.wav" the
                    // metadata is looked for with the pattern "*-abc.json", and sounds with no
                    // match are skipped.
                    foreach (var soundFile in Directory.GetFiles(backupTempFolder))
                    {
                        var ext = Path.GetExtension(soundFile);
                        // Only these four extensions are accepted, compared as exact strings.
                        if (ext == ".wav" || ext == ".aiff" || ext == ".flac" || ext == ".ogg")
                        {
                            var config = Directory.GetFiles(backupTempFolder, "*-" + Path.GetFileNameWithoutExtension(soundFile) + ".json").FirstOrDefault();
                            if (config is not null)
                            {
                                var txt = await File.ReadAllTextAsync(config);
                                var clxDto = JsonConvert.DeserializeObject<SoundVersion1>(txt, jsonSettings);
                                await ImportSound(soundFile, clxDto!);
                            }
                        }
                    }
                }

                return true;
            }
            finally
            {
                Directory.Delete(backupTempFolder, true);
            }
        }

        /// <summary>
        /// Copies every file under sourceFolder, recursively, to the same relative place under
        /// destFolder and overwrites existing files. Destination subfolders are not created here.
        /// </summary>
        private void CopyDirectory(string sourceFolder, string destFolder)
        {
            var files = Directory.GetFiles(sourceFolder, "*.*", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                var subFolder = Path.GetDirectoryName(file)?.Substring(sourceFolder.Length);
                var targetFile = Path.Combine(destFolder, subFolder!, Path.GetFileName(file));
                log.LogInformation("Restoring {Filename} in folder {SubFolder}", Path.GetFileName(file), subFolder);
                File.Copy(file, targetFile, true);
            }
        }

        private void MoveDirectory(string sourceFolder, string destFolder)
        {
            // Same mapping as CopyDirectory, but the files are moved. The destination subfolders
            // are created as needed.
            var files = Directory.GetFiles(sourceFolder, "*.*", SearchOption.AllDirectories);
            foreach (var file in files)
            {
                // The leading separator is trimmed so Path.Combine treats the remainder as
                // relative. Source "/t/cues" with file "/t/cues/a/b.cap" gives subFolder "a" and
                // target destFolder/a/b.cap, and a top-level file gives "".
                var subFolder = Path.GetDirectoryName(file)?.Substring(sourceFolder.Length).TrimStart(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar);
                var targetFile = Path.Combine(destFolder, subFolder!, Path.GetFileName(file));
                Directory.CreateDirectory(Path.GetDirectoryName(targetFile)!);
                log.LogInformation("Restoring {Filename} in folder {SubFolder}", Path.GetFileName(file), subFolder);
                // Files are moved with overwrite, and the now-empty source folders are left in
                // place.
                File.Move(file, targetFile, true);
            }
        }

        #endregion

        /// <summary>
        /// The address is saved to the host config before connecting, so it is kept even if Connect
        /// throws.
        /// </summary>
        public async Task SetupRemoteControl(string server)
        {
            configManager.CurrentHostConfig.MainUnitAddress = server;
            configManager.SaveHostConfig();
            await connectionTransport.Connect(server);
        }

        public Task<FixtureControlData?> GetFixtureControlData(int fixtureInstanceId) => serverOperations.GetFixtureControlData(fixtureInstanceId);

        public Task<HashSet<string>> GetAllFixtureFunctions(bool includeDisabled) => serverOperations.GetAllFixtureFunctions(includeDisabled);

        public Task<HashSet<string>?> GetFixtureFunctions(int fixtureInstanceId) => serverOperations.GetFixtureFunctions(fixtureInstanceId);

        /// <summary>
        /// The cache lookup runs under lockObject, which also guards modifiedFixtures, and an
        /// unknown code gives null.
        /// </summary>
        private int? GetFixtureInstanceIdFromCode(string code)
        {
            lock (lockObject)
            {
                return fixtureInstanceCache.TryGetValue(code, out var fixtureInstance) ? fixtureInstance.FixtureInstanceId : null;
            }
        }

        /// <summary>
        /// An unknown code returns a completed null task without calling serverOperations.
        /// </summary>
        public Task<HashSet<string>?> GetFixtureFunctions(string fixtureInstanceCode)
        {
            var fixtureInstanceId = GetFixtureInstanceIdFromCode(fixtureInstanceCode);
            if (!fixtureInstanceId.HasValue)
            {
                return Task.FromResult<HashSet<string>?>(null);
            }

            return serverOperations.GetFixtureFunctions(fixtureInstanceId.Value);
        }

        /// <summary>
        /// On a satellite, one copy of the modifier is assigned to every fixture already present in
        /// modifiedFixtures, so all entries share that instance and fixtures not yet in the
        /// dictionary are unaffected. On a main unit, null is passed as the fixture id.
        /// </summary>
        public void UpdateGlobalFixtureControl(FixtureModifier fixtureModifier)
        {
            if (configManager.RunsAsSatellite)
            {
                lock (lockObject)
                {
                    var modifier = new FixtureModifier(fixtureModifier);
                    foreach (var fixtureInstanceId in modifiedFixtures.Keys)
                    {
                        modifiedFixtures[fixtureInstanceId] = modifier;
                    }
                    modifierChanged.Set();
                }
            }
            else
            {
                fixtureManager.UpdateFixtureModifier(null, fixtureModifier, "UpdateGlobalFixtureControl", false);
            }
        }

        public void UpdateFixtureControl(int fixtureInstanceId, FixtureModifier fixtureModifier, string source, bool preserveMode = false)
        {
            if (configManager.RunsAsSatellite)
            {
                lock (lockObject)
                {
                    // The entry is stored and modifierChanged is set under the same lock, so
                    // anything woken by the signal sees the new entry.
                    modifiedFixtures[fixtureInstanceId] = fixtureModifier;
                    modifierChanged.Set();
                }
                (serviceProvider.GetService<IFixtureControlSource>() as LinkedFixtureControlMirror)?.ApplyLocal(fixtureInstanceId, fixtureModifier);
                return;
            }

            // The source tag is extended, so "Api" becomes "Api.UpdateFixtureControl".
            fixtureManager.UpdateFixtureModifier(fixtureInstanceId, fixtureModifier, source + ".UpdateFixtureControl", preserveMode);
        }

        public void UpdateFixtureControl(string fixtureInstanceCode, FixtureModifier fixtureModifier, string source)
        {
            // An unknown code is ignored without notice, and preserveMode is always false on this
            // path.
            var fixtureInstanceId = GetFixtureInstanceIdFromCode(fixtureInstanceCode);
            if (fixtureInstanceId.HasValue)
            {
                UpdateFixtureControl(fixtureInstanceId.Value, fixtureModifier, source, false);
            }
        }

        private void DisplayShutdownOnExternalDisplay()
        {
            // The shutdown text is drawn only when an external display is attached.
            if (externalGraphics is not null)
            {
                externalGraphics.CurrentFont = new Meadow.Foundation.Graphics.Font12x16();
                externalGraphics.Clear();
                externalGraphics.DrawText(120, 67, "Shut down", Color.Red, ScaleFactor.X1, HorizontalAlignment.Center, VerticalAlignment.Center);
                externalGraphics.Show();
            }
        }

        public async Task Shutdown()
        {
            // Satellites and unlicensed units return at once and save nothing.
            if (configManager.RunsAsSatellite || !configManager.HasLightingLicense)
            {
                return;
            }

            log.LogInformation("Shutting down StorageManager");
            // External display updates are switched off before the final "Shut down" text is
            // drawn.
            UpdateExternalDisplay = false;
            ReleaseChannelTester(null);
            try
            {
                // The timestamps are flushed here and again inside SaveSystemState. Because the
                // display text is the last step in the try block, it is skipped if either step
                // throws, and the error is only logged.
                await localOperations.FlushApiKeyUseTimestamps();
                log.LogInformation("API key use timestamps flushed");
                await SaveSystemState();
                log.LogInformation("System state saved");
                DisplayShutdownOnExternalDisplay();
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to save system state: {Message}", ex.Message);
            }
        }

        public async Task SaveSystemState()
        {
            try
            {
                // A flush failure is only logged as a warning, so the system state is still
                // written.
                await localOperations.FlushApiKeyUseTimestamps();
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to flush deferred bookkeeping timestamps: {Message}", ex.Message);
            }

            // The semaphore lets only one save build and write state at a time, and it is released
            // in finally even when writing throws.
            await systemStateSaveLock.WaitAsync();
            try
            {
                var state = fixtureManager.GetFixtureState();
                var systemState = new SystemStateVersion1
                {
                    FixtureState2 = new FixtureStateVersion2(state)
                };
                PopulateSystemState(systemState);
                await WriteSystemState(systemState);
            }
            finally
            {
                systemStateSaveLock.Release();
            }
        }

        public double GetZoneDimmer(int zoneId) => currentServerState.GetZoneDimmer(zoneId, 1.0);

        public void SetZoneDimmer(int zoneId, double value)
        {
            // Any running fader keyed "ZONE:<id>", such as "ZONE:3", is cancelled first, so the
            // value set directly is not overwritten by that fade.
            portOperationManager.FixturePlayer.CancelFader($"ZONE:{zoneId}");
            currentServerState.SetZoneDimmer(zoneId, value);
        }

        public Task<FixtureState?> GetFixtureState() => serverOperations.GetFixtureState();

        public Task FadeMasterDimmer(Milliseconds? duration, double destination) => serverOperations.FadeMasterDimmer(duration, destination);

        public Task FadeZoneDimmer(int zoneId, Milliseconds? duration, double destination) => serverOperations.FadeZoneDimmer(zoneId, duration, destination);

        public Task FadeFixtureControl(int fixtureInstanceId, Milliseconds? duration, FixtureModifier target) => serverOperations.FadeFixtureControl(fixtureInstanceId, duration, target);

        public Task FadeToState(Milliseconds? duration, FixtureState destination) => serverOperations.FadeToState(duration, destination);

        public Task FadeToPreset(int presetId, Milliseconds? duration = null, bool isToggle = false, double dimmerScale = 1.0, double? sceneDimmer = null)
        {
            // Without a lighting license presets are inert.
            if (!configManager.HasLightingLicense)
            {
                return Task.CompletedTask;
            }

            return serverOperations.FadeToPreset(presetId, duration, isToggle, dimmerScale, sceneDimmer);
        }
    }
}
