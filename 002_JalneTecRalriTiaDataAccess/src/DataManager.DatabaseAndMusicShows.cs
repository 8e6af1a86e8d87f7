/*
 * Manages the SQLite database behind DataManager: audit identity for saves, size checks, online
 * backups, template seeding and connection-pool clearing. It also restores a backed-up database at
 * startup when the live one was wiped, and stores a data upgrade level. The restore path depends
 * on a restore-pending.json marker. TryRestoreBackedUpDatabase reads that marker, or builds one
 * through DetectLegacyWipedDatabase and GetAppliedMigrationCount, and HasPendingMigrationsAsync
 * reports true while the marker exists. The music show methods each open a short-lived context
 * through GetDbContext, read-only for queries, and mark rows deleted by timestamp instead of
 * removing them.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using JalneTec.RalriTia.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager : IDataManager
    {
        /// <summary>
        /// A Local source updates the shared localAuditInfo in place, while any other source
        /// replaces currentAuditInfo.Value with a new object, leaving the local values untouched.
        /// </summary>
        public void SetAuditInfo(int? userId, AuditSources source, string clientIP)
        {
            if (source == AuditSources.Local)
            {
                localAuditInfo.UserId = userId;
                localAuditInfo.ClientIP = clientIP;
            }
            else
            {
                currentAuditInfo.Value = new AuditInfo()
                {
                    UserId = userId,
                    Source = source,
                    ClientIP = clientIP,
                };
            }
        }

        /// <summary>
        /// Exposes only the non-local audit info; it can be null when SetAuditInfo was never called
        /// with a non-local source.
        /// </summary>
        public AuditInfo CurrentAuditInfo => currentAuditInfo.Value;

        /// <summary>
        /// The ?? falls back to the local user both when no current info is set and when it is set
        /// with a null UserId.
        /// </summary>
        private int? AuditUserId => currentAuditInfo.Value?.UserId ?? localAuditInfo.UserId;

        /// <summary>
        /// Returns 0 for a missing file and for an empty one alike; BackupDatabase and
        /// HasPendingMigrationsAsync both treat 0 as having no database.
        /// </summary>
        public long GetDatabaseSize()
        {
            var file = System.IO.Path.Combine(databaseFolder, "MainDb.sqlite");
            if (!System.IO.File.Exists(file))
                return 0;

            var fileInfo = new FileInfo(file);
            return fileInfo.Length;
        }

        /// <summary>
        /// Copies the live database with SQLite's online backup from the context's own connection
        /// into a new MainDb.sqlite file, and returns that file's path, or null when there is
        /// nothing to back up.
        /// </summary>
        public string BackupDatabase(string destinationFolder = null)
        {
            if (GetDatabaseSize() == 0)
            {
                log.LogInformation("No database file, skipping database backup");
                return null;
            }

            log.LogInformation("Start database backup");
            using (var db = GetDbContext())
            {
                // Backup needs the Microsoft.Data.Sqlite connection type, so any other provider is
                // rejected here.
                if (db.Database.GetDbConnection() is not SqliteConnection sourceConnection)
                    throw new ArgumentException("Invalid Sqlite connection");

                // The source connection must be open for BackupDatabase; it is opened only when
                // closed, so a connection EF already opened is reused as it is.
                if (sourceConnection.State == System.Data.ConnectionState.Closed)
                {
                    sourceConnection.Open();
                }

                // Without a folder argument the backup goes to one fixed temp folder, so each call
                // replaces the previous backup there.
                var destinationPath = destinationFolder ?? System.IO.Path.Combine(System.IO.Path.GetTempPath(), "db-backup");
                // The destination folder is deleted recursively, along with everything in it,
                // including a folder the caller passed in.
                if (System.IO.Directory.Exists(destinationPath))
                    System.IO.Directory.Delete(destinationPath, true);

                System.IO.Directory.CreateDirectory(destinationPath);
                var backupFilePath = System.IO.Path.Combine(destinationPath, "MainDb.sqlite");

                var destinationConnection = new SqliteConnection("Data Source=" + backupFilePath);
                sourceConnection.BackupDatabase(destinationConnection);
                destinationConnection.Close();

                // Clear pool to force connection to be closed so file is unlocked
                SqliteConnection.ClearAllPools();

                // The size is read after the pools are cleared, when the backup file is no longer
                // held by a pooled connection.
                log.LogInformation("Backed up database to {BackupFile}, {BackupFileSize} bytes", backupFilePath, new FileInfo(backupFilePath).Length);
                return backupFilePath;
            }
        }

        /// <summary>
        /// Whether there are any pending migrations which need to be applied to the database
        /// </summary>
        public async Task<bool> HasPendingMigrationsAsync()
        {
            // If a database restore is pending, startup must not run the wiped database through a full migration pass
            if (File.Exists(Path.Combine(databaseFolder, "restore-pending.json")))
                return true;

            // Size 0 covers both a missing file and an empty one, and either way startup must
            // create the schema.
            if (GetDatabaseSize() == 0)
                return true;     // No database yet, we need to create it

            // A read-only context is enough here, because only the migration list is queried.
            using (var db = GetDbContext(true))
            {
                var pendingMigrations = await db.Database.GetPendingMigrationsAsync();
                return pendingMigrations.Any();
            }
        }

        public void CloseAllConnections()
        {
            // We don't have a direct way of closing all the connections, so the nearest is to remove all connections from the connection pool. 
            // They will be reopened next time that they are needed 
            SqliteConnection.ClearAllPools();
        }

        /// <summary>
        /// Clears the pools first so no pooled connection still holds the database files, then
        /// deletes the write-ahead log and shared-memory files. A replacement main file is then not
        /// opened next to the old database's log.
        /// </summary>
        public void PrepareForDatabaseReplace()
        {
            SqliteConnection.ClearAllPools();

            var mainDbFile = Path.Combine(databaseFolder, "MainDb.sqlite");
            foreach (var walFile in new[] { mainDbFile + "-wal", mainDbFile + "-shm" })
            {
                if (File.Exists(walFile))
                    File.Delete(walFile);
            }
        }

        /// <summary>
        /// Creates MainDb.sqlite from the gzipped template asset only when no database file exists
        /// yet. Errors are logged and swallowed, so startup continues; with no file,
        /// GetDatabaseSize later returns 0 and the schema gets created.
        /// </summary>
        private void SeedDatabaseFromTemplate()
        {
            try
            {
                var mainDbFile = Path.Combine(databaseFolder, "MainDb.sqlite");
                if (File.Exists(mainDbFile))
                    return;

                var templateFile = Path.Combine(ApplicationPaths.BaseApplicationFolder, "Assets", "Database", "MainDb.sqlite.gz");
                if (!File.Exists(templateFile))
                {
                    log.LogDebug("No template database found at {TemplatePath}", templateFile);
                    return;
                }

                log.LogInformation("No database found, seeding new database from template {TemplatePath}", templateFile);
                Directory.CreateDirectory(databaseFolder);
                TemplateDatabase.Extract(templateFile, mainDbFile);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to seed database from template: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// If a database restore is pending, replaces the current (wiped) database with the backup which was
        /// automatically taken before a previous migration pass, and migrates the restored database.
        ///
        /// A restore marker keeps this on hosts booting back-to-back builds: a wiped database is never trusted
        /// and migrated again, instead the backed-up database is reinstated and kept until a build comes along
        /// which can actually migrate it.
        ///
        /// Called once during startup, before the database is opened by the rest of the host.
        /// </summary>
        internal async Task TryRestoreBackedUpDatabase(HostConfig hostConfig)
        {
            // Same marker path that HasPendingMigrationsAsync checks, so startup keeps reporting
            // pending work for as long as this file exists.
            var markerPath = Path.Combine(databaseFolder, "restore-pending.json");
            try
            {
                // A marker remembers which backup to use and which build has already tried to migrate it,
                // so a wiped database is never trusted and migrated again.
                DatabaseRestoreMarker marker;
                // An existing marker always wins; detection runs only without one. A detected
                // marker is written at once, so a crash during this attempt still leaves the
                // restore scheduled.
                if (File.Exists(markerPath))
                {
                    marker = JsonConvert.DeserializeObject<DatabaseRestoreMarker>(File.ReadAllText(markerPath));
                }
                else
                {
                    marker = DetectLegacyWipedDatabase(hostConfig.CurrentTime);
                    if (marker is not null)
                        File.WriteAllText(markerPath, JsonConvert.SerializeObject(marker, Formatting.Indented));
                }

                // A marker without a backup folder leads to no restore, and the file is left as it
                // is.
                if (marker is null || string.IsNullOrEmpty(marker.BackupFolder))
                    return;

                // After a failed attempt the marker holds this build's id, so the same build never
                // retries. A detected marker carries Guid.Empty, which lets the first build that
                // sees it try.
                if (marker.LastAttemptBuildId == DatabaseRestoreMarker.CurrentBuildId)
                {
                    // This build is the one which wiped the database and it couldn't migrate the backup, stay operational
                    // with the empty database until a newer build comes along
                    log.LogWarning("Database restore is pending (backup folder {BackupFolder}) but this build already failed to migrate it, waiting for a new build", marker.BackupFolder);
                    return;
                }

                // BackupFolder holds a folder name relative to databaseFolder, which is how
                // DetectLegacyWipedDatabase stores it.
                var backupFolder = Path.Combine(databaseFolder, marker.BackupFolder);
                // When the backup file is gone the marker is deleted, which ends the pending state
                // for later startups.
                if (!File.Exists(Path.Combine(backupFolder, "MainDb.sqlite")))
                {
                    log.LogError("Database restore marker points at {BackupFolder} but no database backup exists there, removing the marker", backupFolder);
                    File.Delete(markerPath);
                    return;
                }

                log.LogWarning("Attempting to restore the backed-up database from {BackupFolder}", backupFolder);

                // Close all connections to the current (empty) database before replacing the files
                SqliteConnection.ClearAllPools();

                // Keep the current files somewhere safe rather than deleting them outright
                var holdingFolder = Path.Combine(databaseFolder, $"{hostConfig.CurrentTime:yyyyMMdd-HHmmss}-replaced");
                // The holding folder name ends in -replaced, so it never matches the digits-only
                // pattern in DetectLegacyWipedDatabase and is never taken for a backup.
                Directory.CreateDirectory(holdingFolder);

                // Records exactly which files were moved aside, so the rollback moves back only
                // those.
                var replacedFiles = new List<string>();
                // The *.sqlite* pattern takes the main file together with its -wal and -shm files,
                // so no sidecar of the old database stays next to the restored one.
                foreach (var file in Directory.EnumerateFiles(databaseFolder, "*.sqlite*"))
                {
                    File.Move(file, Path.Combine(holdingFolder, Path.GetFileName(file)));
                    replacedFiles.Add(Path.GetFileName(file));
                }

                // Copy the backed-up database into place
                foreach (var file in Directory.EnumerateFiles(backupFolder, "*.sqlite*"))
                    File.Copy(file, Path.Combine(databaseFolder, Path.GetFileName(file)));

                // Try to apply this build's pending migrations to the restored database
                bool restored = false;
                try
                {
                    // A fresh context opens the restored files, since the pools were cleared
                    // before the files were swapped.
                    using (var db = GetDbContext())
                    {
                        await db.Database.OpenConnectionAsync();

                        var migrator = new DatabaseMigrator(loggerFactory, db);
                        // Only a MigrationResults.Migrated result counts as success; any other
                        // result, or an exception, falls through to the rollback below. Recreation
                        // is not allowed on the restored database.
                        restored = await migrator.MigrateAsync(hostConfig, allowRecreate: false) == MigrationResults.Migrated;
                    }
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Restored database failed to migrate: {Message}", ex.Message);
                }
                finally
                {
                    // Runs on success and on failure, so that no open connection blocks the file
                    // moves and deletes that follow.
                    SqliteConnection.ClearAllPools();
                }

                // On success only the marker is removed; the holding folder with the replaced
                // files stays in place.
                if (restored)
                {
                    File.Delete(markerPath);
                    log.LogInformation("Restored and migrated the backed-up database from {BackupFolder}; the replaced database was kept in {HoldingFolder}", backupFolder, holdingFolder);
                    return;
                }

                // Put the original files back and remember that this build can't make use of the backup,
                // so a wiped database is not trusted and restored over and over
                foreach (var file in Directory.EnumerateFiles(databaseFolder, "*.sqlite*"))
                    File.Delete(file);

                // Moves the originals back after the restored copies were deleted by name pattern.
                foreach (var fileName in replacedFiles)
                    File.Move(Path.Combine(holdingFolder, fileName), Path.Combine(databaseFolder, fileName));

                // This non-recursive delete succeeds only when every file was moved back;
                // otherwise it throws into the outer catch.
                Directory.Delete(holdingFolder);

                // Stamping this build's id makes the check at the top return early on every later
                // startup of the same build.
                marker.LastAttemptBuildId = DatabaseRestoreMarker.CurrentBuildId;
                File.WriteAllText(markerPath, JsonConvert.SerializeObject(marker, Formatting.Indented));

                log.LogWarning("This build could not migrate the backed-up database either; keeping the current database and waiting for a new build");
            }
            catch (Exception ex)
            {
                // Every failure in the restore is logged rather than thrown, so startup goes on
                // with whatever files are in place, and the marker may remain.
                log.LogError(ex, "Failed to process database restore: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// A database wiped by a build which predates restore markers has no marker saying a restore is pending, but it is recognisable:
        /// the database file is back at migration zero while a timestamped backup still has migrations applied.
        /// </summary>
        private DatabaseRestoreMarker DetectLegacyWipedDatabase(DateTime now)
        {
            // Builds a marker only when all of these hold: the main file exists, it has no applied
            // migrations, and some backup folder holds a database with migrations applied.
            var mainDbFile = Path.Combine(databaseFolder, "MainDb.sqlite");
            if (!File.Exists(mainDbFile))
                return null;

            // A missing history table also counts as zero. An error opening the main file is not
            // caught here and reaches the caller's catch.
            if (GetAppliedMigrationCount(mainDbFile) > 0)
                return null;

            // Find the most recent database backup which still has migrations applied
            string backupFolder = null;
            foreach (var folder in Directory.EnumerateDirectories(databaseFolder))
            {
                var folderName = Path.GetFileName(folder);
                // Only folder names of exactly 8 digits, a dash and 6 digits qualify, the same
                // shape as the timestamped holding folders minus the -replaced suffix.
                if (!System.Text.RegularExpressions.Regex.IsMatch(folderName, @"^\d{8}-\d{6}$"))
                    continue;

                var backupFile = Path.Combine(folder, "MainDb.sqlite");
                if (!File.Exists(backupFile))
                    continue;

                // An unreadable backup is logged and skipped, so a single bad folder does not stop
                // the search.
                try
                {
                    if (GetAppliedMigrationCount(backupFile) == 0)
                        continue;
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Failed to inspect database backup {BackupFile}: {Message}", backupFile, ex.Message);
                    continue;
                }

                // Names are fixed-width digits, so the ordinally greatest name is also the latest
                // timestamp. Comparing one 14-digit name with another therefore picks the more
                // recent backup.
                if (backupFolder is null || string.CompareOrdinal(folderName, Path.GetFileName(backupFolder)) > 0)
                    backupFolder = folder;
            }

            if (backupFolder is null)
                return null;

            log.LogWarning("Found a wiped database with backed-up data in {BackupFolder}, scheduling a restore", backupFolder);

            // Guid.Empty marks that no build has attempted this restore yet.
            return new DatabaseRestoreMarker
            {
                BackupFolder = Path.GetFileName(backupFolder),
                FailureMessage = "Detected a wiped database from a build without restore markers",
                CreatedTime = now,
                LastAttemptBuildId = Guid.Empty
            };
        }

        /// <summary>
        /// Pooling=False releases the file handle as soon as this method returns, so the files can
        /// be moved straight afterwards. Mode=ReadWrite opens only an existing file and never
        /// creates one.
        /// </summary>
        private static int GetAppliedMigrationCount(string databaseFile)
        {
            using (var connection = new SqliteConnection("Data Source=" + databaseFile + ";Mode=ReadWrite;Pooling=False"))
            {
                connection.Open();
                using (var command = connection.CreateCommand())
                {
                    // Checking sqlite_master first returns 0 for a database without the EF history
                    // table, instead of failing on the count query.
                    command.CommandText = "SELECT COUNT(*) FROM sqlite_master WHERE type = 'table' AND name = '__EFMigrationsHistory'";
                    if (Convert.ToInt32(command.ExecuteScalar()) == 0)
                        return 0;

                    command.CommandText = "SELECT COUNT(*) FROM \"__EFMigrationsHistory\"";
                    return Convert.ToInt32(command.ExecuteScalar());
                }
            }
        }

        private async Task<int> GetDataUpgradeLevelAsync(MainDbContext db)
        {
            try
            {
                await db.Database.OpenConnectionAsync();
                using (var command = db.Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = "PRAGMA user_version";
                    return Convert.ToInt32(await command.ExecuteScalarAsync());
                }
            }
            catch (Exception ex)
            {
                // Worst case assume no upgrades have been done at all and all run every time on startup
                log.LogWarning(ex, "Failed to read the database data upgrade level: {Message}", ex.Message);
                // Returning 0 makes every data upgrade run again, which is the fallback the
                // existing comment describes.
                return 0;
            }
        }

        private async Task SetDataUpgradeLevelAsync(MainDbContext db, int level)
        {
            try
            {
                await db.Database.OpenConnectionAsync();
                using (var command = db.Database.GetDbConnection().CreateCommand())
                {
                    command.CommandText = $"PRAGMA user_version = {level}";
                    await command.ExecuteNonQueryAsync();
                }
            }
            catch (Exception ex)
            {
                // Not critical, the worst consequence is the upgrades run again next startup
                log.LogWarning(ex, "Failed to save the database data upgrade level: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Initialize all result codes on older objects with missing codes
        /// </summary>
        private async Task BackfillMissingCodes()
        {
            // Old records might not have a code so backfil them

            var devices = await this.ListFixtureInstances();
            // A new code is requested for each item after the previous one has been saved, and the
            // same pattern repeats for each entity type below.
            foreach (var device in devices.Where(x => string.IsNullOrEmpty(x.Code)))
            {
                device.Code = await this.GetNextFixtureInstanceCode();
                await SaveFixtureInstance(device);
            }

            var zones = await this.ListZones();
            foreach (var zone in zones.Where(x => string.IsNullOrEmpty(x.Code)))
            {
                zone.Code = await this.GetNextZoneCode();
                await SaveZone(zone);
            }

            var inputTriggers = await this.ListInputTriggers();
            foreach (var trigger in inputTriggers.Where(x => string.IsNullOrEmpty(x.Code)))
            {
                trigger.Code = await this.GetNextInputTriggerCode();
                await SaveInputTrigger(trigger);
            }

            var outputEvents = await this.ListOutputEvents();
            foreach (var outputEvent in outputEvents.Where(x => string.IsNullOrEmpty(x.Code)))
            {
                outputEvent.Code = await this.GetNextOutputEventCode();
                await SaveOutputEvent(outputEvent);
            }

            var schedules = await this.ListSchedules();
            foreach (var schedule in schedules.Where(x => string.IsNullOrEmpty(x.Code)))
            {
                schedule.Code = await this.GetNextScheduleCode();
                await SaveSchedule(schedule);
            }

            // Runs after the fixture instance backfill above, so fixture instances already have
            // their codes by this point.
            await this.UpdatePresetsWithFixtureCodes();

        }

        /// <summary>
        /// Each call returns a new context that the caller must dispose. With readOnly, queries
        /// skip change tracking, so such a context must not be used to save edits.
        /// </summary>
        public MainDbContext GetDbContext(bool readOnly = false)
        {
            var c = new MainDbContext(databaseFolder);
            if (readOnly)
                c.ChangeTracker.QueryTrackingBehavior = QueryTrackingBehavior.NoTracking;
            return c;
        }

        #region Music Shows

        /// <summary>
        /// Deleted rows are filtered in the query, but the culture-aware, case-insensitive sort
        /// runs in memory after the transform.
        /// </summary>
        public async Task<IList<JalneTec.RalriTia.BusinessObject.MusicShow>> ListMusicShows()
        {
            using (var db = GetDbContext(true))
            {
                return (await db.MusicShow
                    .Where(x => !x.Deleted.HasValue)
                    .ToListAsync())
                    .Select(x => Transform.MusicShow(x))
                    .OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase).ToList();
            }
        }

        public async Task<JalneTec.RalriTia.BusinessObject.MusicShow> GetMusicShow(int musicShowId)
        {
            using (var db = GetDbContext(true))
            {
                // SingleAsync throws when the id does not exist. Unlike the lookup by code, this
                // also returns deleted shows.
                return Transform.MusicShow(await db.MusicShow.Where(x => x.MusicShowId == musicShowId).SingleAsync());
            }
        }

        public async Task<JalneTec.RalriTia.BusinessObject.MusicShow> GetMusicShowByCode(string code)
        {
            using (var db = GetDbContext(true))
            {
                // Returns null when no undeleted show has the code; SingleOrDefaultAsync throws if
                // two undeleted shows share it.
                var dbMusicShow = await db.MusicShow.Where(x => x.Code == code && !x.Deleted.HasValue).SingleOrDefaultAsync();
                return dbMusicShow == null ? null : Transform.MusicShow(dbMusicShow);
            }
        }

        /// <summary>
        /// Normalizes the show, fills a blank code, and requires a name before loading or creating
        /// the row. It then rejects a code used by any other undeleted show, saves, and writes the
        /// new id back into the caller's object.
        /// </summary>
        public async Task<JalneTec.RalriTia.BusinessObject.SaveData> SaveMusicShow(JalneTec.RalriTia.BusinessObject.MusicShow value)
        {
            MusicShowNormalizer.Normalize(value);

            // The code is generated before the name is checked, so a nameless show still gets a
            // generated code on the object before it is rejected.
            if (string.IsNullOrWhiteSpace(value.Code))
                value.Code = await GetNextMusicShowCode();

            if (string.IsNullOrWhiteSpace(value.Name))
                throw new UserFacingException("A Music Show needs a name.");

            using (var db = GetDbContext())
            {
                DataModel.MusicShow dbItem;
                // An id of 0 means a new show; any other id must exist, or SingleAsync throws.
                if (value.MusicShowId != 0)
                {
                    dbItem = await db.MusicShow.Where(x => x.MusicShowId == value.MusicShowId).SingleAsync();
                    // Only updates set LastModified; Created is set once, on insert.
                    dbItem.LastModified = DateTimeOffset.UtcNow;
                }
                else
                {
                    dbItem = new DataModel.MusicShow()
                    {
                        Created = DateTimeOffset.UtcNow,
                        CreatedUserId = AuditUserId,
                    };
                    db.MusicShow.Add(dbItem);
                }

                var code = value.Code.Trim();
                // The check queries saved rows only, so the new unsaved row is not counted. When
                // editing show 7, its own row is excluded, and any other undeleted show with the
                // same trimmed code triggers the exception.
                if (await db.MusicShow.AnyAsync(x => !x.Deleted.HasValue && x.MusicShowId != value.MusicShowId && x.Code == code))
                    throw new DuplicateException("Duplicate code");

                Transform.MusicShowToDb(value, dbItem);
                await db.SaveChangesAsync();

                // The database-generated key is only available after SaveChangesAsync, so the id
                // is copied back here.
                value.MusicShowId = dbItem.MusicShowId;
                return new JalneTec.RalriTia.BusinessObject.SaveData(dbItem.MusicShowId, dbItem.Code, dbItem.Created, dbItem.LastModified);
            }
        }

        /// <summary>
        /// Soft delete: Deleted is set only when empty, so deleting twice keeps the first
        /// timestamp. Deleted shows then drop out of listings, code lookups and duplicate checks,
        /// which frees their code for reuse.
        /// </summary>
        public async Task DeleteMusicShow(int musicShowId)
        {
            using (var db = GetDbContext())
            {
                var dbItem = await db.MusicShow.Where(x => x.MusicShowId == musicShowId).SingleAsync();
                if (!dbItem.Deleted.HasValue)
                    dbItem.Deleted = DateTime.UtcNow;
                await db.SaveChangesAsync();
            }
        }

        public async Task<string> GetNextMusicShowCode()
        {
            using (var db = GetDbContext(true))
            {
                // Codes of deleted shows are left out, so NextNumberedCode only sees live codes.
                var codes = await db.MusicShow.Where(x => !x.Deleted.HasValue).Select(x => x.Code).ToListAsync();
                return NextNumberedCode(codes, "SHOW");
            }
        }

        public async Task<string> GetCopyMusicShowCode(string sourceCode)
        {
            using (var db = GetDbContext(true))
            {
                // The query is passed unexecuted to DeriveCopyCode and awaited inside the using
                // block, so the context is still alive while it runs.
                var codes = db.MusicShow.Where(x => !x.Deleted.HasValue).Select(x => x.Code);
                return await DeriveCopyCode(codes, sourceCode);
            }
        }

        #endregion
    }
}
