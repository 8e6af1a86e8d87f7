using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Storage;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Backup archives: writing, reading and restoring them locally, and the cloud copies.
/// </summary>
public interface IBackupManager
{
    /// <summary>Writes the archive and returns its path.</summary>
    string CreateBackup(BackupInfo backupInfo, BackupTypes backupType, string targetName, IEnumerable<BackupFile> files, Func<BackupFile, bool>? predicate = null);
    void DeleteOldAutoBackups(DateTime deleteBefore);
    string GetFullBackupFilename();
    BackupData? GetBackupData(string backupFilename);
    void PrepareRestoreFullBackup(BackupData backupData, string backupFilename);

    Task<(string, long)> CreateAndUploadCloudBackup(BackupInfo backupInfo, IEnumerable<BackupFile> files);
    Task<IList<UserFile>> ListCloudBackups(string? deviceSerial = null);
    /// <summary>Downloads a cloud backup by its version id into the restore folder; returns the files it could not fetch.</summary>
    Task<IList<string>> DownloadCloudBackup(string versionId, string? deviceSerial = null);
    Task<long> UploadConfigSnapshot(string zipFile, ConfigSnapshot.SnapshotManifest manifest);
    Task<(string, long)> UploadStringContentToCloud(string content, string name, string? contentHash = null);
}
