using System.IO.Compression;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore.Storage;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;

namespace JalneTec.RalriTia.DataAccess;

/// <summary>
/// How a migration ended.
/// </summary>
public enum MigrationResults
{
  /// <summary>Everything applied cleanly.</summary>
  Migrated,
  /// <summary>The database was recreated and a backup taken of the previous files.</summary>
  Recreated = 2,
  /// <summary>The model has changes no migration covers. The previous schema was left untouched.</summary>
  KeptOldSchema,
  /// <summary>Migration failed and recreating was not allowed, or the retries ran out.</summary>
  Failed
}

/// <summary>
/// Applies pending migrations, recovering from timeouts, stuck migration locks and failed migrations.
/// </summary>
public class DatabaseMigrator
{
  /// <summary>
  /// Written beside the database file when a database is recreated, naming the
  /// backup folder that holds the previous files.
  /// </summary>
  public const string RestoreMarkerFilename = "restore-pending.json";

  private readonly ILogger log;
  private readonly MainDbContext dbContext;

  /// <summary>
  /// How many migrations were pending as of the last migrate call. Zero means the
  /// schema is current; -1 means it could not be worked out.
  /// </summary>
  public int PendingMigrationCount { get; private set; } = -1;

  public DatabaseMigrator(ILoggerFactory loggerFactory, MainDbContext dbContext)
  {
    log = loggerFactory.CreateLogger<DatabaseMigrator>();
    this.dbContext = dbContext;
  }

  /// <summary>
  /// Applies pending migrations and returns how that went.
  /// With allowRecreate off, a failed migration is not recovered by moving the
  /// database files aside and creating a new database.
  /// </summary>
  public async Task<MigrationResults> MigrateAsync(HostConfig hostConfig, bool allowRecreate = true)
  {
    bool recreatedDatabase = false;

    try {
      var pendingMigrations = (await dbContext.Database.GetPendingMigrationsAsync()).ToList();
      PendingMigrationCount = pendingMigrations.Count;
      // With nothing pending the migration walk, timeout and lock handling are skipped entirely.
      if (pendingMigrations.Count == 0) {
        log.LogDebug("Database schema is current, skipped the migration walk");
        return MigrationResults.Migrated;
      }
      log.LogDebug("{PendingCount} pending migration(s), first {FirstPendingMigration}",
        pendingMigrations.Count, pendingMigrations[0]);
    }
    catch (Exception ex) {
      // Reading the pending list failed, so the loop still runs and the count reports unknown.
      PendingMigrationCount = -1;
      log.LogDebug(ex, "Failed to read pending migrations, running the full migration: {Message}", ex.Message);
    }

    // Counts passes through the loop; a timeout, a cleared lock and a recreate each use one pass,
    // so at most ten attempts are made.
    int retries = 0;
    while (retries < 10) {
      // Taken before each attempt so a timeout can tell whether that attempt applied anything.
      var appliedCountBefore = (await dbContext.Database.GetAppliedMigrationsAsync()).Count();
      try {
        // While the LocalDB connection is open within the server app, the migration may hang for some reason.
        // Arbitrarily, give it a 2 minute timeout, normally it is instant or seconds.
        var cancellationTokenSource = new CancellationTokenSource(TimeSpan.FromMinutes(2));
        await CreateSchemaIfEmptyAsync(cancellationTokenSource.Token);
        await dbContext.Database.MigrateAsync(cancellationTokenSource.Token);

        return recreatedDatabase ? MigrationResults.Recreated : MigrationResults.Migrated;
      }
      catch (Exception ex) {
        // Only a timeout reaches this branch; other failures fall to the backup path below.
        if (ex is TaskCanceledException || ex is OperationCanceledException) {
          var appliedCountAfter = (await dbContext.Database.GetAppliedMigrationsAsync()).Count();
          // Progress means another attempt may finish the remaining migrations, so nothing is
          // cleared.
          if (appliedCountAfter > appliedCountBefore) {
            var remaining = (await dbContext.Database.GetPendingMigrationsAsync()).Count();
            log.LogWarning("Database migration timed out but is making progress ({AppliedCount} migrations applied, {PendingCount} pending), will retry", appliedCountAfter, remaining);
          }
          else {
            log.LogError(ex, "Failed to migrate database: {Message}", ex.Message);
            // No progress suggests a lock row left by an interrupted migration is blocking the
            // next one.
            var migrationLockCount = dbContext.Database.SqlQuery<int>($"SELECT COUNT(*) AS \"Value\" FROM \"__EFMigrationsLock\"").FirstOrDefault();
            log.LogWarning("We have {MigrationLockCount} locks in the __EFMigrationsLock table, will delete and retry", migrationLockCount);
            // Clears every row, not only stale ones, before the next attempt.
            await dbContext.Database.ExecuteSqlRawAsync("DELETE FROM __EFMigrationsLock;");
          }
        }
        else {
          log.LogError(ex, "Failed to migrate database: {Message}", ex.Message);
          foreach (var applied in dbContext.Database.GetAppliedMigrations()) {
            log.LogDebug("Applied Migration: {MigrationName}", applied);
          }
          foreach (var pending in dbContext.Database.GetPendingMigrations()) {
            log.LogDebug("Pending Migration: {MigrationName}", pending);
          }

          // A model change with no matching migration can never apply, so
          // recreating the database cannot fix it either; keep the existing one.
          if (ex is InvalidOperationException && ex.Message.Contains("PendingModelChangesWarning")) {
            log.LogError("The model has pending changes with no matching migration; keeping the existing database untouched. Deploy a build that includes the migration");
            return MigrationResults.KeptOldSchema;
          }

          if (!allowRecreate) { return MigrationResults.Failed; }

          // The connection and pooled handles are closed first so the database files can be copied
          // and deleted.
          dbContext.Database.CloseConnection();
          SqliteConnection.ClearAllPools();
          log.LogWarning("Database migration failed, backing up and creating a new database");

          // Move to another folder and allow creation of a new database.
          var now = hostConfig.CurrentTime;
          // Names the backup by the host's current time, for example 20240102-030405; a second
          // failure within the same second reuses the folder and File.Copy throws on an existing
          // file.
          var copyFolder = Path.Combine(dbContext.DatabaseFolder, $"{now:yyyyMMdd-HHmmss}");
          Directory.CreateDirectory(copyFolder);
          var filesToMove = new List<string>();
          // The main db file plus any WAL/SHM siblings, whatever they are called
          foreach (var file in Directory.EnumerateFiles(dbContext.DatabaseFolder, "*.sqlite*")) {
            File.Copy(file, Path.Combine(copyFolder, Path.GetFileName(file)));
            filesToMove.Add(file);
          }
          // Deletes happen only after every copy succeeded, so a failed copy never leaves a file
          // without its backup.
          foreach (var file in filesToMove) {
            File.Delete(file);
          }

          // Record beside the database which folder holds the backup.
          WriteRestoreMarker(copyFolder, ex.Message, now);
          // The loop continues so the next pass runs the migrations on a new empty database.
          recreatedDatabase = true;
        }
      }

      retries++;
    }
    // Reached after ten passes without a successful MigrateAsync.
    log.LogError("Giving up on the database migration after repeated failures");
    return MigrationResults.Failed;
  }

  /// <summary>
  /// A new database (no tables but the migration history) gets the whole schema of the model, and
  /// every migration is recorded as applied, since the model already holds what they add.
  /// </summary>
  private async Task CreateSchemaIfEmptyAsync(CancellationToken cancellationToken)
  {
    var tableCount = dbContext.Database.SqlQuery<int>($"SELECT COUNT(*) AS \"Value\" FROM sqlite_master WHERE type = 'table' AND name NOT LIKE '__EF%' AND name <> 'sqlite_sequence'").FirstOrDefault();
    if (tableCount > 0) {
      return;
    }

    log.LogInformation("New database, creating the schema");
    await dbContext.GetService<IRelationalDatabaseCreator>().CreateTablesAsync(cancellationToken);
    var history = dbContext.GetService<IHistoryRepository>();
    await history.CreateIfNotExistsAsync(cancellationToken);
    foreach (var migrationId in await dbContext.Database.GetPendingMigrationsAsync(cancellationToken)) {
      await dbContext.Database.ExecuteSqlRawAsync(history.GetInsertScript(new HistoryRow(migrationId, ProductInfo.GetVersion())), cancellationToken);
    }
  }

  /// <summary>
  /// Drops restore-pending.json into the database folder naming the backup folder.
  /// No-op if a marker already exists.
  /// </summary>
  private void WriteRestoreMarker(string copyFolder, string failureMessage, DateTime now)
  {
    try {
      var markerPath = Path.Combine(dbContext.DatabaseFolder, RestoreMarkerFilename);
      // The first marker is kept, so it still names the earliest backup after repeated recreates.
      if (File.Exists(markerPath)) {
        return;
      }

      var marker = new DatabaseRestoreMarker {
        BackupFolder = Path.GetFileName(copyFolder),
        FailureMessage = failureMessage,
        CreatedTime = now,
        LastAttemptBuildId = DatabaseRestoreMarker.CurrentBuildId
      };
      File.WriteAllText(markerPath, JsonConvert.SerializeObject(marker, Formatting.Indented));
      log.LogWarning("Wrote database restore marker pointing at backup folder {BackupFolder}", marker.BackupFolder);
    }
    catch (Exception ex) {
      // A marker failure is logged but never stops the recreate.
      log.LogError(ex, "Failed to write database restore marker: {Message}", ex.Message);
    }
  }
}

/// <summary>
/// Contents of restore-pending.json.
/// </summary>
public class DatabaseRestoreMarker
{
  public DateTime CreatedTime { get; set; }
  /// <summary>
  /// The migration exception message that forced the backup.
  /// </summary>
  public string FailureMessage { get; set; }
  /// <summary>
  /// The build id of the running assembly at the time the marker was written.
  /// </summary>
  public Guid LastAttemptBuildId { get; set; }
  /// <summary>Subfolder of the database folder holding the backup.</summary>
  public string BackupFolder { get; set; } = string.Empty;

  /// <summary>
  /// Module version id of the assembly holding MainDbContext.
  /// </summary>
  public static Guid CurrentBuildId => typeof(MainDbContext).Assembly.ManifestModule.ModuleVersionId;
}
