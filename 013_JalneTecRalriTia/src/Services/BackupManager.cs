/*
 * Manages local and cloud backups of the application's data. Local backups copy selected files
 * into a temporary folder, write a JSON descriptor named backup.id beside them and compress the
 * whole folder into a timestamped zip in the configured backup folder. Cloud backups upload each
 * cue and preset file on its own, skipping any whose remote hash and size already match, then
 * upload a zip holding the descriptor and the remaining parts, with count metadata. Restores go
 * the other way: GetBackupData reads the descriptor and maps cue and sound entries to content file
 * names, which DownloadCloudBackup uses to fetch content into the restore folder. Several methods
 * wipe and recreate fixed folders, so calls that overlap share and clear the same folders.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.IO.Pipelines;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.BusinessObject.Storage;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using Humanizer;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace JalneTec.RalriTia.Services;

public class BackupManager : IBackupManager
{
    /// <summary>
    /// Used to write backup.id and to read cue and sound JSON taken from a backup. Enums are
    /// written as upper-case strings, and integer enum values are still accepted on read. Replace
    /// makes deserialized collections replace default instances instead of appending to them.
    /// GetBackupData reads BackupData itself without these settings.
    /// </summary>
    private readonly JsonSerializerSettings jsonSettings;
    private readonly ILogger log;
    private readonly IConfigManager configManager;
    /// <summary>
    /// Read once from the host config at construction, so a later change to BackupFolder is not
    /// seen by this instance.
    /// </summary>
    private readonly string backupFolder;
    private readonly WebServiceClient webServiceClient;

    public BackupManager(ILogger<BackupManager> logger, IConfigManager configManager, WebServiceClient webServiceClient)
    {
        this.jsonSettings = new JsonSerializerSettings()
        {
            Converters = new List<JsonConverter>() { new StringEnumConverter(new UpperCaseNamingStrategy(), true) },
            ObjectCreationHandling = ObjectCreationHandling.Replace
        };
        this.log = logger;
        this.configManager = configManager;
        this.backupFolder = configManager.CurrentHostConfig.BackupFolder;
        this.webServiceClient = webServiceClient;
        // Ensures CreateBackup can write its zip without checking for the folder; CreateDirectory
        // does nothing if the folder already exists.
        Directory.CreateDirectory(this.backupFolder);
    }

    /// <summary>
    /// Deletes auto backups whose embedded date is earlier than deleteBefore. The parsed date is
    /// midnight of the file's day, so with deleteBefore at noon of day D, a file from day D is also
    /// deleted (midnight D &lt; noon D). With deleteBefore at exactly midnight of D, that file is
    /// kept.
    /// </summary>
    public void DeleteOldAutoBackups(DateTime deleteBefore)
    {
        log.LogInformation("Delete old auto backups prior to {DeleteBefore:d}", deleteBefore);

        // The folder may have been removed after construction; in that case there is nothing to
        // delete.
        if (!Directory.Exists(backupFolder))
        {
            return;
        }

        var backupFiles = Directory.GetFiles(backupFolder, "AutoDbBackup-*.zip");
        foreach (var file in backupFiles)
        {
            var fileNameWithoutExtension = Path.GetFileNameWithoutExtension(file);

            // The search pattern already requires "AutoDbBackup-", so the first hyphen is the one
            // after that prefix and the next eight characters are the date.
            var separatorIndex = fileNameWithoutExtension.IndexOf('-');
            if (separatorIndex <= -1)
                continue;

            var datePart = fileNameWithoutExtension.Substring(separatorIndex + 1, 8);
            // Files whose eight characters do not parse as yyyyMMdd are left alone, as are files
            // on or after the cutoff.
            if (DateTime.TryParseExact(datePart, "yyyyMMdd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime fileDate)
                && fileDate < deleteBefore)
            {
                // A file that cannot be deleted, for example because it is in use, is logged, and
                // the loop continues with the rest.
                try
                {
                    File.Delete(file);
                }
                catch (Exception ex)
                {
                    this.log.LogWarning(ex, "Failed to delete file {File}: {Message}", file, ex.Message);
                }
            }
        }
    }

    /// <summary>
    /// Builds a zip named "{targetName}-yyyyMMdd-HHmmss.zip" in the backup folder and returns its
    /// full path. The predicate only limits which files are copied into the archive. The
    /// descriptor's Cues, Sounds and Timelines lists are built from the full files sequence.
    /// backupInfo is accepted but not read here.
    /// </summary>
    public string CreateBackup(BackupInfo backupInfo, BackupTypes backupType, string targetName, IEnumerable<BackupFile> files, Func<BackupFile, bool>? predicate = null)
    {
        this.log.LogInformation("Start backup");

        // A fixed folder under the system temp path. Anything left from an earlier run is wiped
        // first so stale files do not end up in the new archive.
        var tempFolder = Path.Combine(Path.GetTempPath(), "create-backup");
        if (Directory.Exists(tempFolder))
        {
            Directory.Delete(tempFolder, true);
        }

        Directory.CreateDirectory(tempFolder);

        // Copy files to temp folder
        foreach (var file in files)
        {
            if (predicate != null && !predicate(file))
                continue;

            // Folder becomes the subfolder inside the archive. For example, Folder "cues" and File
            // ".../12.json" produce the entry cues/12.json, which is the path GetBackupData asks
            // for. A null Folder puts the file at the archive root.
            var tempFile = Path.Combine(tempFolder, file.Folder ?? string.Empty);
            Directory.CreateDirectory(tempFile);
            // File.Copy does not overwrite, so two inputs with the same Folder and file name make
            // the backup throw.
            File.Copy(file.File, Path.Combine(tempFile, Path.GetFileName(file.File)));
        }

        // SerializationVersion 1 and the backup type travel inside the archive. GetBackupData
        // reads them back without checking the version.
        var backupData = new BackupData()
        {
            SerializationVersion = 1,
            MachineName = Environment.MachineName,
            Timestamp = DateTimeOffset.Now,
            BackupType = backupType,
            Cues = files.Where(x => x.BackupPart == BackupParts.Cues).Select(x => new BackupData.SubItem(x)).ToList(),
            Sounds = files.Where(x => x.BackupPart == BackupParts.Sounds).Select(x => new BackupData.SubItem(x)).ToList(),
            Timelines = files.Where(x => x.BackupPart == BackupParts.Timelines).Select(x => new BackupData.SubItem(x)).ToList()
        };
        // Written at the root of the temp folder, so it becomes a root entry of the zip, where
        // GetBackupData looks for it first.
        File.WriteAllText(Path.Combine(tempFolder, "backup.id"), JsonConvert.SerializeObject(backupData, this.jsonSettings));

        // The timestamp comes from the host config's CurrentTime, not the system clock. Two
        // backups with the same target name in the same second get the same file name; the check
        // below then replaces the older file.
        var fileTimestamp = this.configManager.CurrentHostConfig.CurrentTime;
        var zipFile = Path.Combine(this.backupFolder, $"{targetName}-{fileTimestamp:yyyyMMdd-HHmmss}.zip");
        if (File.Exists(zipFile))
        {
            File.Delete(zipFile);
        }

        // includeBaseDirectory false keeps entry paths relative to the temp folder, such as
        // backup.id and cues/12.json. SmallestSize favours archive size over speed.
        ZipFile.CreateFromDirectory(tempFolder, zipFile, CompressionLevel.SmallestSize, false);
        // Cleanup only runs after a successful zip. If an earlier step throws, the folder stays
        // until the next call wipes it.
        Directory.Delete(tempFolder, true);

        this.log.LogInformation("Backed up to {BackupFile}, {ZipFileSize} bytes", zipFile, new FileInfo(zipFile).Length);

        return zipFile;
    }

    /// <summary>
    /// Writes every listed file that exists into a flat archive, using only the file name as the
    /// entry name. Paths that do not exist are skipped without notice. FileShare.ReadWrite lets
    /// files that another writer still holds open be read.
    /// </summary>
    public async Task<long> BackupToZipDestinationFile(BackupInfoFiles backupData, string destinationFile)
    {
        await using var zipStream = new FileStream(destinationFile, FileMode.Create);
        using var zipArchive = new ZipArchive(zipStream, ZipArchiveMode.Create, false);

        foreach (var backup in backupData.Files)
        {
            if (File.Exists(backup.File))
            {
                var fileName = Path.GetFileName(backup.File);
                var entry = zipArchive.CreateEntry(fileName, CompressionLevel.SmallestSize);

                await using var entryStream = entry.Open();
                await using var fileStream = new FileStream(backup.File, FileMode.Open, FileAccess.Read, FileShare.ReadWrite, 81920, useAsync: true);
                await fileStream.CopyToAsync(entryStream);
            }
        }

        return new FileInfo(destinationFile).Length;
    }

    /// <summary>
    /// Creates a zip with a random GUID name in the system temp folder and returns its path. The
    /// caller owns the file and must delete it. An empty fileName throws ArgumentNullException,
    /// just as null does. extraFileName is looked up in the same folder as fileName and stored
    /// under its file name alone.
    /// </summary>
    public static string ZipFileToTemp(string fileName, string extraFileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            throw new ArgumentNullException(nameof(fileName), "File name cannot be null or empty.");
        }

        if (!File.Exists(fileName))
        {
            throw new FileNotFoundException("The specified file does not exist.", fileName);
        }

        var tempFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".zip");
        using (var zipStream = new FileStream(tempFile, FileMode.Create))
        using (var archive = new ZipArchive(zipStream, ZipArchiveMode.Create))
        {
            archive.CreateEntryFromFile(fileName, Path.GetFileName(fileName), CompressionLevel.Fastest);

            if (!string.IsNullOrEmpty(extraFileName) && File.Exists(Path.Combine(Path.GetDirectoryName(fileName)!, extraFileName)))
            {
                archive.CreateEntryFromFile(Path.Combine(Path.GetDirectoryName(fileName)!, extraFileName), Path.GetFileName(extraFileName), CompressionLevel.Fastest);
            }
        }

        return tempFile;
    }

    /// <summary>
    /// Zips the specified file into a stream, writing the archive in the background.
    /// </summary>
    /// <remarks>The returned stream is forward-only and is not seekable. Dispose the stream after use to
    /// release resources.</remarks>
    /// <param name="fileName">The path of the file to include in the zip archive. Cannot be null, empty, or refer to a non-existent file.</param>
    /// <param name="extraFileName">An optional additional file to include in the zip archive. This file must exist in the same directory as the
    /// main file. If null or empty, no extra file is included.</param>
    /// <returns>A forward-only, non-seekable stream containing the zipped file data. The caller is responsible for disposing
    /// the stream when finished.</returns>
    public static Stream ZipFileToStream(string fileName, string extraFileName)
    {
        if (string.IsNullOrEmpty(fileName))
        {
            throw new ArgumentNullException(nameof(fileName), "File name cannot be null or empty.");
        }

        if (!File.Exists(fileName))
        {
            throw new FileNotFoundException("The specified file does not exist.", fileName);
        }

        // The pipe joins the background archive writer to the returned reader stream, so the zip
        // is produced while the caller reads it instead of first being written to a file.
        var pipe = new Pipe();
        // The task is not awaited. Any failure is passed to the reader through CompleteAsync(ex),
        // so the caller's next read throws it instead of the error being lost.
        _ = Task.Run(async () =>
        {
            try
            {
                // leaveOpen keeps the pipe writer usable after the streams are disposed, so it can
                // be completed explicitly below, either normally or with the exception.
                using var writerStream = pipe.Writer.AsStream(leaveOpen: true);
                using (var archive = new ZipArchive(writerStream, ZipArchiveMode.Create, leaveOpen: true))
                {
                    // File names that Cue.IsCompressedCueFileName recognises are stored with
                    // NoCompression; all others use Fastest.
                    var entry = archive.CreateEntry(Path.GetFileName(fileName), Cue.IsCompressedCueFileName(fileName) ? CompressionLevel.NoCompression : CompressionLevel.Fastest);
                    using (var entryStream = entry.Open())
                    using (var fileStream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 1024, useAsync: true))
                    {
                        await fileStream.CopyToAsync(entryStream).ConfigureAwait(false);
                    }

                    if (!string.IsNullOrEmpty(extraFileName))
                    {
                        // The extra file is looked for next to the main file. A missing extra file
                        // is skipped without error.
                        var extraFilePath = Path.Combine(Path.GetDirectoryName(fileName) ?? string.Empty, extraFileName);
                        if (File.Exists(extraFilePath))
                        {
                            var extraEntry = archive.CreateEntry(Path.GetFileName(extraFileName), CompressionLevel.Fastest);
                            using var extraEntryStream = extraEntry.Open();
                            using var extraFileStream = new FileStream(extraFilePath, FileMode.Open, FileAccess.Read, FileShare.Read, 1024 * 80, useAsync: true);
                            await extraFileStream.CopyToAsync(extraEntryStream).ConfigureAwait(false);
                        }
                    }
                }
                // By this point the archive has been disposed and its central directory written.
                // Flushing pushes the last bytes to the reader before the pipe is marked complete,
                // so the reader sees the end of the stream.
                await writerStream.FlushAsync().ConfigureAwait(false);
                await pipe.Writer.CompleteAsync().ConfigureAwait(false);
            }
            catch (Exception ex)
            {
                await pipe.Writer.CompleteAsync(ex).ConfigureAwait(false);
            }
        });

        return pipe.Reader.AsStream();
    }

    /// <summary>
    /// Uploads an incremental cloud backup and returns the descriptor upload's id together with the
    /// total bytes reported for all uploads. One API token and one uploadId are used for every
    /// upload in the call. Only files with a local content hash can be skipped; files without one
    /// are always uploaded.
    /// </summary>
    public async Task<(string, long)> CreateAndUploadCloudBackup(BackupInfo backupInfo, IEnumerable<BackupFile> files)
    {
        var jwtToken = await this.webServiceClient.GetApiToken();
        long uploadedBytes = 0;
        string uploadId = Guid.NewGuid().ToString("N");

        // upload cue files, skip idx files; they are uploaded together with the cue file
        foreach (var file in files.Where(x => x.BackupPart == BackupParts.CueFiles && !string.Equals(Path.GetExtension(x.File), ".idx", StringComparison.OrdinalIgnoreCase)))
        {
            // The cloud name is the stem of the plain cue file name plus ".zip". This is the name
            // compared against the remote file before uploading, so the cue and its index share
            // one cloud object.
            var zipFileName = Path.GetFileNameWithoutExtension(Cue.GetPlainCueFileName(file.File)) + ".zip";
            long fileLength = new FileInfo(file.File).Length;

            if (!string.IsNullOrEmpty(file.ContentHash))
            {
                var existingFileDetails = await this.webServiceClient.GetFileDetailsAsync(file.GetCloudFileType(), zipFileName);
                this.log.LogDebug("File {Filename} size {OrigSize:N0} has content hash {ContentHash}, remote size {RemoteSize:N0} and hash {RemoteContentHash}", Path.GetFileName(file.File), fileLength, file.ContentHash, existingFileDetails.OriginalFileSize, existingFileDetails.ContentHash);
                // Both the hash and the original uncompressed size must match before the upload is
                // skipped; a match on the hash alone still uploads.
                if (existingFileDetails.ContentHash == file.ContentHash && existingFileDetails.OriginalFileSize == fileLength)
                {
                    this.log.LogTrace("Cloud storage already has the correct content for file {Filename}", Path.GetFileName(file.File));
                    continue;
                }
            }

            this.log.LogDebug("Uploading file {File} with size {OrigSize:N0} bytes", Path.GetFileName(file.File), fileLength);
            // The stream is filled by ZipFileToStream's background task while
            // InternalUploadFileToCloud reads it. The index file name comes from IndexBuilder and
            // is looked up next to the cue file.
            using var fileStream = ZipFileToStream(file.File, Path.GetFileName(WelvaLio.IndexBuilder.GetIndexFilename(file.File)));
            // The length passed is the uncompressed cue file size, which matches the
            // OriginalFileSize check above on the next backup. Item2 is the byte count that the
            // client reports.
            var fileDetails = await this.webServiceClient.InternalUploadFileToCloud(jwtToken, fileStream, null, zipFileName, file.GetCloudFileType(), new FileInfo(file.File).Length, file.ContentHash, uploadId);
            uploadedBytes += fileDetails.Item2;
        }

        // upload files from presets
        foreach (var file in files.Where(x => x.BackupPart == BackupParts.Presets))
        {
            if (!string.IsNullOrEmpty(file.ContentHash))
            {
                var existingFileDetails = await this.webServiceClient.GetFileDetailsAsync(file.GetCloudFileType(), Path.GetFileName(file.File));
                if (existingFileDetails.ContentHash == file.ContentHash && existingFileDetails.OriginalFileSize == new FileInfo(file.File).Length)
                {
                    this.log.LogTrace("Cloud storage already has the correct content for file {Filename}", Path.GetFileName(file.File));
                    continue;
                }
            }

            var fileDetails = await this.webServiceClient.InternalUploadFileToCloud(jwtToken, file.File, Path.GetFileName(file.File), file.GetCloudFileType(), new FileInfo(file.File).Length, file.ContentHash, uploadId);
            uploadedBytes += fileDetails.Item2;
        }

        // backup json and create zip
        var zipFile = this.CreateBackup(backupInfo, BackupTypes.Full, "cloud-backup", files, x => x.BackupPart != BackupParts.Presets && x.BackupPart != BackupParts.CueFiles);
        string backupGuid;
        try
        {
            // upload backup file
            var result = await webServiceClient.InternalUploadFileToCloud(jwtToken, zipFile, Path.GetFileName(zipFile), "CLOUDBACKUP", 0, null, null, meta =>
            {
                meta["CueCount"] = backupInfo.CueCount.ToString();
                meta["SoundCount"] = backupInfo.SoundCount.ToString();
                meta["PresetCount"] = backupInfo.PresetCount.ToString();
                meta["TimelineCount"] = backupInfo.TimelineCount.ToString();
                meta["TotalSize"] = backupInfo.TotalSize.ToString();
                meta["DeviceName"] = this.configManager.DeviceName;
                meta["AppVersion"] = StartupService.ReleaseData.FullVersion;
            });
            // Item1 becomes the id that is logged and returned, and Item2 adds the zip's bytes to
            // the total.
            backupGuid = result.Item1;
            var size = result.Item2;
            uploadedBytes += size;
        }
        finally
        {
            // The local zip is removed whether the upload succeeds or throws.
            if (!string.IsNullOrEmpty(zipFile) && File.Exists(zipFile))
            {
                File.Delete(zipFile);
            }
        }

        this.log.LogInformation("Finished cloud backup with upload id {UploadId}", backupGuid);
        return (backupGuid, uploadedBytes);
    }

    /// <summary>
    /// Uploads a config snapshot ZIP to the cloud, tagged as <c>CONFIGSNAPSHOT</c>.
    /// </summary>
    /// <param name="zipFile">Full path to the snapshot ZIP on disk.</param>
    /// <param name="manifest">Manifest of the snapshot, sent as metadata with the upload.</param>
    /// <returns>Size in bytes of the uploaded ZIP.</returns>
    public async Task<long> UploadConfigSnapshot(string zipFile, ConfigSnapshot.SnapshotManifest manifest)
    {
        var jwtToken = await this.webServiceClient.GetApiToken();
        var result = await this.webServiceClient.InternalUploadFileToCloud(
            jwtToken,
            zipFile,
            "config-snapshot.zip",
            "CONFIGSNAPSHOT",
            new FileInfo(zipFile).Length,
            null,
            null,
            meta =>
            {
                meta["CaptureId"] = manifest.CaptureId;
                // The "O" round-trip format keeps the full time and its offset in the metadata
                // string.
                meta["CapturedAt"] = manifest.CapturedAt.ToString("O");
                meta["SnapshotFormat"] = manifest.Format;
                meta["SnapshotVersion"] = manifest.Version.ToString();
                meta["DeviceName"] = this.configManager.DeviceName;
                meta["AppVersion"] = StartupService.ReleaseData.FullVersion;
            });

        this.log.LogInformation("Finished config snapshot upload {CaptureId} with upload id {UploadId}",
            manifest.CaptureId, result.Item1);
        return result.Item2;
    }

    /// <summary>
    /// Turns the device's cloud blobs into UserFile entries with a readable summary. Blobs without
    /// metadata are left out of the result. Example: TotalSize "2048", CueCount "3", PresetCount
    /// "0" and SoundCount "5" give "2 KB. Cues: 3, Sounds: 5. Created …", with the age humanized.
    /// Zero, missing or unparsable counts are omitted, and parts appear in the order Cues, Presets,
    /// Timelines, Sounds.
    /// </summary>
    public async Task<IList<UserFile>> ListCloudBackups(string? deviceSerial = null)
    {
        var response = await this.webServiceClient.GetDeviceBlobDetailsAsync(deviceSerial);
        var result = new List<UserFile>();

        if (response.Blobs != null)
        {
            foreach (var blob in response.Blobs)
            {
                var userFile = new UserFile
                {
                    Filename = blob.VersionId,
                };
                if (blob.Metadata != null)
                {
                    var details = new List<string>();
                    var sizeDetails = string.Empty;
                    if (blob.Metadata.TryGetValue("TotalSize", out var s) && long.TryParse(s, out var totalSize) && totalSize > 0)
                    {
                        sizeDetails = totalSize.Bytes().Humanize() + ". ";
                    }
                    if (blob.Metadata.TryGetValue("CueCount", out s) && int.TryParse(s, out var cueCount))
                    {
                        if (cueCount > 0)
                            details.Add($"Cues: {cueCount}");
                    }
                    if (blob.Metadata.TryGetValue("PresetCount", out s) && int.TryParse(s, out var presetCount))
                    {
                        if (presetCount > 0)
                            details.Add($"Presets: {presetCount}");
                    }
                    if (blob.Metadata.TryGetValue("TimelineCount", out s) && int.TryParse(s, out var timelineCount))
                    {
                        if (timelineCount > 0)
                            details.Add($"Timelines: {timelineCount}");
                    }
                    if (blob.Metadata.TryGetValue("SoundCount", out s) && int.TryParse(s, out var soundCount))
                    {
                        if (soundCount > 0)
                            details.Add($"Sounds: {soundCount}");
                    }
                    var detailsString = string.Join(", ", details);
                    if (!string.IsNullOrEmpty(detailsString))
                        detailsString += ". ";

                    userFile.Description = $"{userFile.Description}{sizeDetails}{detailsString}Created {blob.LastModified.Humanize()}";

                    result.Add(userFile);
                }
            }
        }

        return result;
    }

    /// <summary>
    /// Looks up the entry by its exact name, including any folder prefix such as "cues/". The entry
    /// is extracted flat into extractPath under its file name, replacing any existing file. Returns
    /// false when the entry is absent; a missing zip makes OpenRead throw.
    /// </summary>
    public bool ExtractFileFromZip(string zipFilePath, string targetFileName, string extractPath)
    {
        using (var archive = ZipFile.OpenRead(zipFilePath))
        {
            var entry = archive.GetEntry(targetFileName);
            if (entry != null)
            {
                var extractFilePath = Path.Combine(extractPath, Path.GetFileName(targetFileName));
                entry.ExtractToFile(extractFilePath, true);
                return true;
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Reads the descriptor from a backup zip, using a folder named "x" next to the zip as scratch
    /// space; the finally block removes that folder on every path. Returns null when the zip has
    /// neither backup.id nor ralritia.backup, or when the text does not start with '{'. For cues
    /// and sounds it also extracts each listed JSON file to work out ContentFileName.
    /// </summary>
    public BackupData? GetBackupData(string backupFilename)
    {
        this.log.LogInformation("Opening backup {BackupFile}", backupFilename);
        var tempFolder = Path.Combine(Path.GetDirectoryName(backupFilename)!, "x");
        if (Directory.Exists(tempFolder))
        {
            Directory.Delete(tempFolder, true);
        }

        Directory.CreateDirectory(tempFolder);
        try
        {
            ExtractFileFromZip(backupFilename, "backup.id", tempFolder);
            if (!File.Exists(Path.Combine(tempFolder, "backup.id")))
            {
                // If backup.id is absent, an entry named ralritia.backup is used instead. It is
                // renamed to backup.id so the code below reads a single path.
                ExtractFileFromZip(backupFilename, "ralritia.backup", tempFolder);
                if (File.Exists(Path.Combine(tempFolder, "ralritia.backup")))
                {
                    File.Move(Path.Combine(tempFolder, "ralritia.backup"), Path.Combine(tempFolder, "backup.id"));
                }
            }

            if (!File.Exists(Path.Combine(tempFolder, "backup.id")))
            {
                return null;
            }

            var json = File.ReadAllText(Path.Combine(tempFolder, "backup.id"));
            if (json.StartsWith('{'))
            {
                var result = JsonConvert.DeserializeObject<BackupData>(json)!;
                this.log.LogInformation("Backup for machine {BackupMachineName} completed at {BackupTimestamp}", result.MachineName, result.Timestamp);
                if (result.Cues != null)
                {
                    // Only .json entries are kept. Each one is pulled from "cues/" and parsed as
                    // CueVersion1; a CueId of 42 sets ContentFileName to "42.zip". A CueId of 0 or
                    // less, or a parse failure, leaves ContentFileName as it came from the
                    // descriptor.
                    result.Cues = result.Cues.Where(x => x.Name.EndsWith(".json", StringComparison.OrdinalIgnoreCase)).ToList();

                    foreach (var file in result.Cues)
                    {
                        if (ExtractFileFromZip(backupFilename, "cues/" + file.Name, tempFolder))
                        {
                            try
                            {
                                var cueFile = Path.Combine(tempFolder, file.Name);
                                if (File.Exists(cueFile))
                                {
                                    var cue = JsonConvert.DeserializeObject<CueVersion1>(File.ReadAllText(cueFile), this.jsonSettings);
                                    if (cue != null && cue.CueId > 0)
                                    {
                                        file.ContentFileName = $"{cue.CueId}.zip";
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                this.log.LogWarning(ex, "Failed to extract backup data: {Message}", ex.Message);
                            }
                        }
                    }
                }
                if (result.Sounds != null)
                {
                    // The same filtering is applied to sounds, with entries read from the
                    // "sounds/" folder of the archive.
                    result.Sounds = result.Sounds.Where(x => x.Name.EndsWith(".json", StringComparison.OrdinalIgnoreCase)).ToList();

                    foreach (var file in result.Sounds)
                    {
                        if (ExtractFileFromZip(backupFilename, "sounds/" + file.Name, tempFolder))
                        {
                            try
                            {
                                var soundFile = Path.Combine(tempFolder, file.Name);
                                if (File.Exists(soundFile))
                                {
                                    var s = JsonConvert.DeserializeObject<SoundVersion1>(File.ReadAllText(soundFile), this.jsonSettings);
                                    if (s != null && s.SoundId > 0 && !string.IsNullOrEmpty(s.FileFormat))
                                    {
                                        // FileFormat is parsed into SoundFileFormats without
                                        // regard to case. An unknown format throws, which the
                                        // catch below logs, and the entry keeps its earlier
                                        // ContentFileName.
                                        file.ContentFileName = Sound.GetSoundFileName(s.SoundId, Enum.Parse<WelvaLio.Contract.SoundFileFormats>(s.FileFormat, true));
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                this.log.LogWarning(ex, "Failed to extract backup data: {Message}", ex.Message);
                            }
                        }
                    }
                }

                return result;
            }
        }
        finally
        {
            // Runs on every path, including the returns above, so the scratch folder never
            // outlives the call.
            Directory.Delete(tempFolder, true);
        }
        return null;
    }

    /// <summary>
    /// Only full backups are accepted. The restore folder is cleared and recreated, the backup is
    /// copied into it as FullBackup-LOCAL.zip, and the host config file is moved into the config
    /// folder with a ".deleted" suffix, replacing any earlier moved copy.
    /// </summary>
    public void PrepareRestoreFullBackup(BackupData backupData, string backupFilename)
    {
        if (backupData.BackupType != BackupTypes.Full)
        {
            throw new ArgumentException("Backup data is not a full device backup", nameof(backupData));
        }
        if (Directory.Exists(configManager.CurrentHostConfig.RestoreFolder))
        {
            Directory.Delete(configManager.CurrentHostConfig.RestoreFolder, true);
        }

        Directory.CreateDirectory(configManager.CurrentHostConfig.RestoreFolder);

        File.Copy(backupFilename, Path.Combine(configManager.CurrentHostConfig.RestoreFolder, "FullBackup-LOCAL.zip"));

        if (File.Exists(configManager.HostConfigFilename))
        {
            File.Move(configManager.HostConfigFilename, Path.Combine(configManager.CurrentHostConfig.ConfigFolder, Path.GetFileName(configManager.HostConfigFilename) + ".deleted"), true);
        }
    }

    /// <summary>
    /// Downloads a cloud backup by version id and stages it in the restore folder as
    /// FullBackup-CLOUD.zip, with cue content in cues and sound files in sounds. Each
    /// DownloadFileFromCloud call wipes the data tmp folder, so the backup zip must be read and
    /// moved out before any content is downloaded. Returns the names of content files that could
    /// not be found; other errors abort the whole call.
    /// </summary>
    public async Task<IList<string>> DownloadCloudBackup(string versionId, string? deviceSerial = null)
    {
        var missingFiles = new List<string>();
        var localFile = await this.DownloadFileFromCloud("CLOUDBACKUP", fileName: null, versionId: versionId, contentHash: null, deviceSerial: deviceSerial);
        var backupFile = this.GetBackupData(localFile);
        if (backupFile == null)
        {
            throw new ArgumentException("Invalid backup file");
        }
        if (Directory.Exists(configManager.CurrentHostConfig.RestoreFolder))
        {
            Directory.Delete(configManager.CurrentHostConfig.RestoreFolder, true);
        }

        Directory.CreateDirectory(configManager.CurrentHostConfig.RestoreFolder);
        File.Move(localFile, Path.Combine(configManager.CurrentHostConfig.RestoreFolder, "FullBackup-CLOUD.zip"), true);

        if (backupFile.Cues != null)
        {
            var cueFolder = Path.Combine(configManager.CurrentHostConfig.RestoreFolder, "cues");
            Directory.CreateDirectory(cueFolder);
            foreach (var item in backupFile.Cues)
            {
                if (item.ContentFileName != null)
                {
                    var cueFile = await this.TryDownloadRestoreContent("CUES", item.ContentFileName, item.ContentHash, deviceSerial, missingFiles);
                    if (cueFile != null)
                    {
                        try
                        {
                            // Cue archives without cue content are skipped instead of failing the whole restore.
                            bool hasCueContent;
                            // The archive is opened only to check its entries and is closed before
                            // extraction. At least one entry that is not an .idx file must exist;
                            // an archive holding only index files is skipped.
                            await using (var cueArchive = await ZipFile.OpenReadAsync(cueFile))
                            {
                                hasCueContent = cueArchive.Entries.Any(x => !string.Equals(Path.GetExtension(x.Name), ".idx", StringComparison.OrdinalIgnoreCase));
                            }
                            if (hasCueContent)
                            {
                                await ZipFile.ExtractToDirectoryAsync(cueFile, cueFolder, overwriteFiles: true);
                            }
                            else
                            {
                                this.log.LogWarning("Skipping cue archive {ContentFileName} with no cue content (corrupt backup)", item.ContentFileName);
                            }
                        }
                        catch (Exception ex)
                        {
                            this.log.LogWarning(ex, "Skipping corrupt cue archive {ContentFileName}: {Message}", item.ContentFileName, ex.Message);
                        }
                        finally
                        {
                            // The downloaded archive is removed whether extraction succeeded, was
                            // skipped or threw.
                            File.Delete(cueFile);
                        }
                    }
                }
            }
        }

        if (backupFile.Sounds != null)
        {
            var cueFolder = Path.Combine(configManager.CurrentHostConfig.RestoreFolder, "sounds");
            Directory.CreateDirectory(cueFolder);
            foreach (var item in backupFile.Sounds)
            {
                if (item.ContentFileName != null)
                {
                    var soundFile = await this.TryDownloadRestoreContent("SOUNDS", item.ContentFileName, item.ContentHash, deviceSerial, missingFiles);
                    if (soundFile != null)
                    {
                        // Sound files are moved as they are into the restore folder's sounds
                        // subfolder, replacing any file of the same name.
                        File.Move(soundFile, Path.Combine(cueFolder, Path.GetFileName(soundFile)), true);
                    }
                }
            }
        }

        // Moves the host config aside in the same way as PrepareRestoreFullBackup.
        if (File.Exists(configManager.HostConfigFilename))
        {
            File.Move(configManager.HostConfigFilename, Path.Combine(configManager.CurrentHostConfig.ConfigFolder, Path.GetFileName(configManager.HostConfigFilename) + ".deleted"), true);
        }

        if (missingFiles.Count > 0)
        {
            this.log.LogWarning("Cloud backup files downloaded, {MissingCount} content file(s) missing from cloud storage were skipped: {MissingFiles}", missingFiles.Count, string.Join(", ", missingFiles));
        }
        else
        {
            this.log.LogWarning("Cloud backup files downloaded");
        }
        return missingFiles;
    }

    /// <summary>
    /// Downloads one content file for a restore. A null result or a 404 ApiException adds the name
    /// to missingFiles and returns null. Any other exception propagates and ends
    /// DownloadCloudBackup.
    /// </summary>
    private async Task<string?> TryDownloadRestoreContent(string fileType, string fileName, string? contentHash, string? deviceSerial, List<string> missingFiles)
    {
        try
        {
            var result = await this.DownloadFileFromCloud(fileType, fileName: fileName, contentHash: contentHash, deviceSerial: deviceSerial);
            if (result == null)
                missingFiles.Add(fileName);
            return result;
        }
        catch (CloudApi.ApiException ex) when (ex.StatusCode == 404)
        {
            // Content missing from cloud storage is skipped instead of failing the whole restore
            this.log.LogWarning("Skipping {FileType} file {FileName}, not found in cloud storage", fileType, fileName);
            missingFiles.Add(fileName);
            return null;
        }
    }

    /// <summary>
    /// Passes straight through to the web service client, which handles the token itself, unlike
    /// the InternalUploadFileToCloud calls above.
    /// </summary>
    public Task<(string, long)> UploadFileToCloud(string filename, string fileType, string? contentHash = null)
    {
        return webServiceClient.UploadFileToCloud(filename, fileType, contentHash);
    }

    public Task<(string, long)> UploadStringContentToCloud(string content, string name, string? contentHash = null)
    {
        return webServiceClient.UploadStringContentToCloud(content, name, contentHash);
    }

    /// <summary>
    /// Clears and recreates DataFolder/tmp on every call before downloading into it. A file from an
    /// earlier call that is still in that folder is deleted, so callers must move or use each
    /// download before the next one.
    /// </summary>
    public Task<string> DownloadFileFromCloud(string fileType, string? fileName, string? versionId = null, string? contentHash = null, string? deviceSerial = null)
    {
        var tempFolder = Path.Combine(configManager.CurrentHostConfig.DataFolder, "tmp");
        if (Directory.Exists(tempFolder))
        {
            Directory.Delete(tempFolder, true);
        }
        Directory.CreateDirectory(tempFolder);
        return webServiceClient.DownloadFileFromCloud(tempFolder, fileType, fileName, versionId, contentHash, deviceSerial);
    }

    /// <summary>
    /// Returns only a file name, not a path, built from the product name, machine name and
    /// host-config time. For example, at 09:15:00 it gives
    /// "&lt;product&gt;-&lt;machine&gt;-FullBackup-yyyyMMdd-091500.zip".
    /// </summary>
    public string GetFullBackupFilename()
    {
        var fileTimestamp = configManager.CurrentHostConfig.CurrentTime;
        return $"{configManager.GetProductFileName()}-{Environment.MachineName}-FullBackup-{fileTimestamp:yyyyMMdd-HHmmss}.zip";
    }
}
