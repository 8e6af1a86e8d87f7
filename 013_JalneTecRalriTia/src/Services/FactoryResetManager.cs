/*
 * Performs a factory reset in two phases across process starts, using a JSON marker under the data
 * folder's _system directory as the only state shared between them. PrimeAsync records an audit
 * entry, tries to flush audit sync, and then writes the marker with the three host settings that
 * should survive. On a later start, TryExecutePending sees the marker, deletes fixed folders,
 * files and the SQLite database, and confirms the database file is gone. It then writes fresh host
 * and output configs, reloads them in-process, and only then deletes the marker, so any failure
 * leaves it for a retry. AdvanceAuditSequence reads the audit-sync watermark and raises the Audit
 * table's AUTOINCREMENT counter so new ids land above already-synced ones.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Microsoft.Data.Sqlite;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Executes factory reset with a two-step ceremony: mark in-process, then
/// wipe data folders and rewrite only <c>host-config.json</c> and
/// <c>output-config.json</c> on the next process start. All other on-disk
/// configs are removed so HostManager and OutputManager restore their
/// constructor-time defaults.
/// </summary>
public class FactoryResetManager : IFactoryResetManager
{
    /// <summary>Marker file name under <c>&lt;DataFolder&gt;/_system/</c>.</summary>
    public const string MarkerFileName = "factory-reset-pending.json";

    /// <summary>Audit sync watermark file under <c>&lt;DataFolder&gt;/_system/</c>.</summary>
    public const string AuditSyncFileName = "audit-sync.json";

    /// <summary>
    /// Used only when serializing the rewritten configs: enums are written as upper-case strings,
    /// and the converter also accepts integer enum values when reading.
    /// </summary>
    private static readonly JsonSerializerSettings jsonSettings = new JsonSerializerSettings
    {
        Converters = new JsonConverter[]
        {
            new Newtonsoft.Json.Converters.StringEnumConverter(new UpperCaseNamingStrategy(), true)
        },
        ObjectCreationHandling = ObjectCreationHandling.Replace
    };

    /// <summary>
    /// Folder names relative to the data folder, each deleted recursively. Missing folders are
    /// skipped and failed deletes are logged, so one locked folder does not stop the rest. The
    /// settings and db folders are not in this list; ExecuteWipe handles them separately.
    /// </summary>
    private static readonly string[] WipeFolders =
    {
        "cues",
        "sounds",
        "images",
        "visualizer",
        "transfer",
        "record-temp",
        "restore",
        "plugins",
        "_release-info",
        "_plugins"
    };

    /// <summary>
    /// Individual files at the data-folder root, removed with the same skip-if-missing,
    /// log-on-failure rule as the folders.
    /// </summary>
    private static readonly string[] WipeRootFiles =
    {
        "internet-passthrough.json",
        "reset-admin-login.txt"
    };

    private readonly ILogger log;
    private readonly IConfigManager configManager;
    private readonly IStorageManager storageManager;
    private readonly IServiceProvider services;

    public FactoryResetManager(
        ILogger<FactoryResetManager> logger,
        IConfigManager configManager,
        IStorageManager storageManager,
        IServiceProvider services)
    {
        log = logger;
        this.configManager = configManager;
        this.storageManager = storageManager;
        this.services = services;
    }

    /// <inheritdoc />
    public bool IsPending => File.Exists(GetMarkerPath(ConfigManager.DataFolder));

    /// <inheritdoc />
    public async Task PrimeAsync(HostConfig currentHostConfig, CancellationToken cancellationToken = default)
    {
        // Only these three host fields cross the reset; every other HostConfig value comes from
        // the defaults built in RewriteConfigs.
        var state = new JalneTec.RalriTia.BusinessObject.FactoryResetPendingState
        {
            OverrideHostName = currentHostConfig.OverrideHostName,
            CustomNtpServer = currentHostConfig.CustomNtpServer,
            InternetPassthroughEnabled = currentHostConfig.InternetPassthroughEnabled
        };

        // Record the reset while the database still exists, then flush sync-pending rows
        // before the next boot wipes them. AdvanceAuditSequence keeps post-reset AuditId
        // values above the last id CenterManager already has.
        await storageManager.AddAudit(AuditTypes.FactoryResetRequest, "Factory reset requested");
        // Flush failures and timeouts are swallowed inside TryFlushAuditSyncAsync, so the reset is
        // still primed even if unsynced rows are lost. An exception from AddAudit is not caught,
        // and in that case no marker is written.
        await TryFlushAuditSyncAsync(cancellationToken);

        // The marker is written last, so nothing is pending unless the audit step above completed.
        WritePendingMarker(ConfigManager.DataFolder, state);
        log.LogWarning("Factory reset primed; wipe will run on next startup");
    }

    /// <inheritdoc />
    public bool TryExecutePending()
    {
        var dataFolder = ConfigManager.DataFolder;
        // This returns null only when the marker file is absent. A corrupt or empty marker still
        // yields a default state, so the reset runs with null host-name and NTP overrides rather
        // than staying stuck.
        var state = ReadPendingMarker(dataFolder);
        if (state == null)
        {
            return false;
        }

        log.LogWarning("Executing pending factory reset");
        // The delete helpers log failures and do not throw, so the database check below is the
        // only gate on whether the wipe counts as done.
        ExecuteWipe(dataFolder, log);

        // Only delete the marker when the database is really gone. SqliteConnection.ClearAllPools
        // is not guaranteed to close a file on Windows if some other code grabbed a handle.
        // If the file is still there, leave the marker in place so the next boot retries.
        var dbFile = Path.Combine(dataFolder, "db", "MainDb.sqlite");
        if (File.Exists(dbFile))
        {
            log.LogError(
                "Factory reset could not remove {DatabaseFile}; will retry on next boot",
                dbFile);
            return false;
        }

        // Configs are rewritten only after the database is confirmed gone, so a retried boot
        // repeats the whole wipe and rewrite together.
        if (!RewriteConfigs(dataFolder, state, log))
        {
            log.LogError("Factory reset could not rewrite config files; will retry on next boot");
            return false;
        }

        // The HostManager and OutputManager are already constructed in this process by the time
        // the wipe runs, and they stashed copies of serverGuid / outputs / adapter at construction.
        // Reload from disk so the in-process state matches what was just written.
        configManager.LoadHostConfig(false);
        configManager.LoadOutputConfig(false);

        // The marker is removed last; every earlier false return leaves it in place, and the next
        // call repeats the full sequence.
        DeletePendingMarker(dataFolder);
        log.LogWarning("Factory reset wipe completed");
        return true;
    }

    /// <inheritdoc />
    public void AdvanceAuditSequence(string databaseFolder)
    {
        // With no audit-sync file the watermark is 0, and the static overload returns without
        // opening the database.
        var watermark = ReadAuditSyncWatermark(ConfigManager.DataFolder);
        AdvanceAuditSequence(System.IO.Path.Combine(databaseFolder, "MainDb.sqlite"), watermark, log);
    }

    #region Marker and sync files

    internal static string GetMarkerPath(string dataFolder)
    {
        return Path.Combine(dataFolder, "_system", MarkerFileName);
    }

    internal static string GetAuditSyncPath(string dataFolder)
    {
        return Path.Combine(dataFolder, "_system", AuditSyncFileName);
    }

    internal static void WritePendingMarker(
        string dataFolder,
        JalneTec.RalriTia.BusinessObject.FactoryResetPendingState state)
    {
        Directory.CreateDirectory(Path.Combine(dataFolder, "_system"));
        // Written and read with default Newtonsoft settings, not jsonSettings, so the marker
        // format stays symmetric with ReadPendingMarker.
        File.WriteAllText(GetMarkerPath(dataFolder), JsonConvert.SerializeObject(state, Formatting.Indented));
    }

    internal static JalneTec.RalriTia.BusinessObject.FactoryResetPendingState ReadPendingMarker(string dataFolder)
    {
        var path = GetMarkerPath(dataFolder);
        if (!File.Exists(path))
        {
            return null;
        }

        try
        {
            // The null-coalesce covers a file whose content deserializes to null, such as the
            // literal null. The catch covers unreadable JSON. In both cases a default state is
            // returned so the reset still proceeds.
            return JsonConvert.DeserializeObject<JalneTec.RalriTia.BusinessObject.FactoryResetPendingState>(
                File.ReadAllText(path)) ?? new JalneTec.RalriTia.BusinessObject.FactoryResetPendingState();
        }
        catch
        {
            return new JalneTec.RalriTia.BusinessObject.FactoryResetPendingState();
        }
    }

    internal static void DeletePendingMarker(string dataFolder)
    {
        var path = GetMarkerPath(dataFolder);
        if (File.Exists(path))
        {
            File.Delete(path);
        }
    }

    #endregion

    #region Wipe and rewrite

    internal static void ExecuteWipe(string dataFolder, ILogger log)
    {
        foreach (var folderName in WipeFolders)
        {
            TryDeleteDirectory(Path.Combine(dataFolder, folderName), log);
        }

        foreach (var fileName in WipeRootFiles)
        {
            TryDeleteFile(Path.Combine(dataFolder, fileName), log);
        }

        // Receives the settings folder, which is otherwise left in place by the wipe.
        SigNetStateStore.Offboard(Path.Combine(dataFolder, "settings"), log);

        // Pooled connections can keep the database file open, so pools are cleared before the
        // delete. The -wal and -shm sidecar files that SQLite keeps beside the database in WAL
        // mode are deleted with it.
        Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();

        var dbFolder = Path.Combine(dataFolder, "db");
        var dbFile = Path.Combine(dbFolder, "MainDb.sqlite");
        TryDeleteFile(dbFile, log);
        TryDeleteFile(dbFile + "-wal", log);
        TryDeleteFile(dbFile + "-shm", log);
    }

    internal static bool RewriteConfigs(
        string dataFolder,
        JalneTec.RalriTia.BusinessObject.FactoryResetPendingState state,
        ILogger log)
    {
        try
        {
            var settingsFolder = Path.Combine(dataFolder, "settings");
            // The folder may not exist, for example on a data folder that never had settings.
            Directory.CreateDirectory(settingsFolder);

            // Defaults that should survive a reset, taken from the prime-step state.
            // Validate() regenerates ServerGuid and assigns fresh UsbDmxInterfaceUser/Pass.
            var hostConfig = new HostConfig(dataFolder)
            {
                OverrideHostName = state.OverrideHostName,
                CustomNtpServer = state.CustomNtpServer,
                InternetPassthroughEnabled = state.InternetPassthroughEnabled
            };
            // Validate runs before serializing so the written file already contains the values it
            // fills in.
            hostConfig.Validate(log);
            File.WriteAllText(
                Path.Combine(settingsFolder, "host-config.json"),
                JsonConvert.SerializeObject(hostConfig, Formatting.Indented, jsonSettings),
                System.Text.Encoding.UTF8);

            // Nothing from before the reset is carried into the output config; it is pure defaults
            // after Validate.
            var outputConfig = new OutputConfig();
            outputConfig.Validate(log);
            File.WriteAllText(
                Path.Combine(settingsFolder, "output-config.json"),
                JsonConvert.SerializeObject(outputConfig, Formatting.Indented, jsonSettings),
                System.Text.Encoding.UTF8);

            return true;
        }
        catch (Exception exception)
        {
            // Any failure in either write returns false. host-config.json may already be written
            // at that point; the retry overwrites both files.
            log.LogError(exception, "Failed to rewrite config files during factory reset");
            return false;
        }
    }

    internal static int ReadAuditSyncWatermark(string dataFolder)
    {
        var path = GetAuditSyncPath(dataFolder);
        if (!File.Exists(path))
        {
            return 0;
        }

        try
        {
            // Expects a JSON object of integer values. A missing LastSyncedAuditId key gives 0
            // through GetValueOrDefault, a null document gives 0 through the null-coalesce, and
            // non-integer content throws into the catch, which also gives 0.
            var state = JsonConvert.DeserializeObject<Dictionary<string, int>>(File.ReadAllText(path));
            return state?.GetValueOrDefault("LastSyncedAuditId") ?? 0;
        }
        catch
        {
            return 0;
        }
    }

    /// <summary>
    /// Bumps SQLite's AUTOINCREMENT counter for Audit so the next insert is greater than the
    /// highest id CenterManager already acknowledged in <c>audit-sync.json</c>. Fresh install
    /// rows have no sqlite_sequence entry (id starts at 1); this creates or raises it after
    /// migrations have run on boot.
    /// </summary>
    internal static void AdvanceAuditSequence(string databaseFile, int lastSyncedAuditId, ILogger log)
    {
        // A non-positive watermark leaves nothing to advance past, and without a database file
        // there is no sequence to raise.
        if (lastSyncedAuditId <= 0 || !File.Exists(databaseFile))
        {
            return;
        }

        try
        {
            // Pools are cleared and this connection opts out of pooling, so it neither reuses a
            // stale handle nor leaves one open afterwards.
            Microsoft.Data.Sqlite.SqliteConnection.ClearAllPools();
            using (var connection = new Microsoft.Data.Sqlite.SqliteConnection(
                "Data Source=" + databaseFile + ";Mode=ReadWrite;Pooling=False"))
            {
                connection.Open();

                using (var checkCommand = connection.CreateCommand())
                {
                    checkCommand.CommandText =
                        "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = 'sqlite_sequence'";

                    // SQLite creates sqlite_sequence only once some AUTOINCREMENT table exists. If
                    // it is absent, the Audit table has not been migrated yet and there is nothing
                    // to adjust.
                    if (Convert.ToInt32(checkCommand.ExecuteScalar()) == 0)
                    {
                        log.LogWarning(
                            "sqlite_sequence is missing; cannot advance AuditId past watermark {Watermark}",
                            lastSyncedAuditId);
                        return;
                    }
                }

                using (var selectCommand = connection.CreateCommand())
                {
                    selectCommand.CommandText = "SELECT seq FROM sqlite_sequence WHERE name = 'Audit'";
                    var current = selectCommand.ExecuteScalar();
                    // ExecuteScalar returns null when Audit has no row yet, and DBNull when the
                    // row exists with a null seq; both are treated as 0.
                    var currentSeq = current == null || current == DBNull.Value
                        ? 0
                        : Convert.ToInt32(current);
                    // The sequence is only ever raised. For example, current 40 with watermark 120
                    // becomes 120 and the next Audit id is 121; current 200 with watermark 120
                    // stays 200.
                    var newSeq = Math.Max(currentSeq, lastSyncedAuditId);

                    using (var updateCommand = connection.CreateCommand())
                    {
                        // INSERT is used only when there is no Audit row at all. A row with a null
                        // seq returns DBNull, not null, so it takes the UPDATE path.
                        if (current == null)
                        {
                            updateCommand.CommandText =
                                "INSERT INTO sqlite_sequence(name, seq) VALUES('Audit', $seq)";
                        }
                        else
                        {
                            updateCommand.CommandText =
                                "UPDATE sqlite_sequence SET seq = $seq WHERE name = 'Audit'";
                        }

                        updateCommand.Parameters.AddWithValue("$seq", newSeq);
                        updateCommand.ExecuteNonQuery();
                        log.LogInformation(
                            "Advanced Audit sqlite_sequence to {Seq} (watermark {Watermark})",
                            newSeq,
                            lastSyncedAuditId);
                    }
                }
            }
        }
        catch (Exception exception)
        {
            // Errors are logged and not rethrown, so startup continues with the unadjusted
            // sequence.
            log.LogError(
                exception,
                "Failed to advance Audit sqlite_sequence past watermark {Watermark}",
                lastSyncedAuditId);
        }
    }

    #endregion

    #region Helpers

    private async Task TryFlushAuditSyncAsync(CancellationToken cancellationToken)
    {
        // GetService returns null when AuditSyncService is not registered, and then the flush is
        // simply skipped.
        var auditSync = services.GetService<AuditSyncService>();
        if (auditSync == null)
        {
            return;
        }

        try
        {
            // The linked source cancels on whichever comes first: the caller's token or the
            // 15-second limit.
            using (var timeout = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken))
            {
                timeout.CancelAfter(TimeSpan.FromSeconds(15));
                await auditSync.TryFlushAsync(timeout.Token);
            }
        }
        catch (OperationCanceledException)
        {
            // This one catch covers both the timeout and caller cancellation, since both surface
            // as OperationCanceledException.
            log.LogWarning("Audit sync flush before factory reset timed out or was canceled");
        }
        catch (Exception exception)
        {
            log.LogWarning(
                exception,
                "Audit sync flush before factory reset failed: {Message}",
                exception.Message);
        }
    }

    private static void TryDeleteDirectory(string path, ILogger log)
    {
        if (!Directory.Exists(path))
        {
            return;
        }

        try
        {
            // Recursive delete of the folder and all of its contents.
            Directory.Delete(path, true);
        }
        catch (Exception exception)
        {
            log.LogError(exception, "Factory reset failed to delete folder {Path}", path);
        }
    }

    private static void TryDeleteFile(string path, ILogger log)
    {
        if (!File.Exists(path))
        {
            return;
        }

        try
        {
            File.Delete(path);
        }
        catch (Exception exception)
        {
            log.LogError(exception, "Factory reset failed to delete file {Path}", path);
        }
    }

    #endregion
}
