/*
 * Brings the database to a usable state at startup, in a fixed order: restore or seed the file,
 * open one context and keep its connection open, then run the schema and Satellite data
 * migrations. Defaults are seeded where a table is empty or lacks an admin role: an sACN output,
 * stock fixture profiles, a disabled pixel fixture, roles, an admin user and an input mapping.
 * Between those steps it runs a code backfill gated by a stored upgrade level, deletes cue rows
 * whose files are gone and files no row references, and moves legacy user levels onto roles. The
 * roles list stays in memory and grows as roles are saved, so later steps find roles by name
 * without re-reading. The method ends by asking SQLite to optimize.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.DataAccess;
public partial class DataManager : IDataManager
{
    /// <summary>
    /// Steps run strictly in sequence on one context; an exception from any step that has no try of
    /// its own ends the method with the later steps not run.
    /// </summary>
    public async Task InitializeDatabase(IEnumerable<(string PluginCode, string PluginName)> internalPorts, HostConfig hostConfig)
    {
        // If the database is missing or corrupt, try a backup copy
        // before anything else opens it for write.
        await TryRestoreBackedUpDatabase(hostConfig);

        // Install a seed database over a missing or corrupt file before anything
        // else opens it for write.
        SeedDatabaseFromTemplate();
        this.log.LogDebug("Opening database");

        // The context is disposed when the method returns, which closes the connection opened
        // below; the migrator, the Satellite migration and the upgrade level reads and writes all
        // share this context.
        using var context = GetDbContext(false);

        await context.Database.OpenConnectionAsync();
        this.log.LogDebug("Migrating database");
        // One migrator instance carries its pending count from start to finish.
        var migrator = new DatabaseMigrator(this.loggerFactory, context);
        var migrationResult = await migrator.MigrateAsync(hostConfig, true);
        // PendingMigrationCount is read by its sign: positive means that many were applied, zero
        // means the schema was current, negative means the pending check failed and a full
        // migration ran; e.g. 3 logs "applied 3 pending migration(s)".
        this.log.LogDebug("Migrating database...done ({MigrationResult}, {MigrationOutcome})",
            migrationResult,
            migrator.PendingMigrationCount > 0
                ? $"applied {migrator.PendingMigrationCount} pending migration(s)"
                : migrator.PendingMigrationCount == 0
                    ? "skipped, schema current"
                    : "full migration, pending check failed");

        // The Satellite to ControlSurface migration runs on the context's own connection.
        var satelliteMigration = new SatelliteToControlSurfaceMigration(this.loggerFactory, context);
        // These run after MigrateAsync, so they see the migrated schema, and before any of the
        // seeding and cleanup below.
        await satelliteMigration.RollbackEmptyMigrationsAsync();
        await MigrateSatelliteButtonsFromJson();
        await satelliteMigration.RunAsync();

        // An output is seeded only when none exists, so a database whose outputs were all deleted
        // gets this default back at the next start.
        if (! await AnyOutputs())
        {
            var newOutput = new Output();
            newOutput.Code = await GetNextOutputCode();
            newOutput.Name = "sACN Port 1";
            newOutput.StartCosmosId = 1;
            newOutput.StartUniverseId = 1;
            newOutput.UniverseCount = 1;
            newOutput.OutputType = WelvaLio.Contract.StreamPortTypes.sACN;
            newOutput.DeviceId = "sACN:5568";
            
            await SaveOutput(newOutput);
        }

        var fixtureProfiles = await ListFixtureProfiles();
        // Profiles are imported only into an empty profile table; a single existing profile skips
        // the whole import.
        if (!fixtureProfiles.Any())
        {
            // Inital install, import standard fixture profiles
            try
            {
                // The one try covers the whole loop, so a file that fails to read or parse stops
                // the remaining files and skips the re-list below, leaving fixtureProfiles as the
                // empty list read above; the default fixture then finds no profile and is not
                // created.
                string assetFolder = Path.Combine(ApplicationPaths.BaseApplicationFolder, "Assets", "FixtureProfiles");

                this.log.LogInformation("Looking for fixture profiles in {Location}", assetFolder);

                string[] fixFullPaths = Directory.GetFiles(assetFolder, "*.json");
                for (int i = 0; i < fixFullPaths.Length; i++)
                {
                    string fixFullPath = fixFullPaths[i];
                    this.log.LogInformation("Importing fixture profiles from file {Filename}", Path.GetFileName(fixFullPath));

                    var exFixProfile = JsonConvert.DeserializeObject<ExternalFixtureProfile>(File.ReadAllText(fixFullPath));
                    // A file whose JSON is the literal null deserializes to null and is skipped
                    // rather than saved.
                    if (exFixProfile != null)
                    {
                        var fixProfile = exFixProfile.GetFixtureProfile();
                        await SaveFixtureProfile(fixProfile);
                    }
                }

                // Re-read so that the default fixture step below can find a newly imported profile
                // by name.
                fixtureProfiles = await ListFixtureProfiles();
            }
            catch (Exception ex)
            {
                this.log.LogError(ex, "Failed to import fixture profile: {Message}", ex.Message);
            }
        }

        if (! await AnyFixtureInstances())
        {
            // The profile name is matched case-insensitively, and without that profile no default
            // fixture is added; when the profile has no personalities, the personality falls back
            // to an empty string.
            var fixProfile = fixtureProfiles.FirstOrDefault(p => string.Equals(p.Name, "LED Pixel/RGB", StringComparison.OrdinalIgnoreCase));
            if (fixProfile != null)
            {
                    FixtureInstance fixInstance = new FixtureInstance()
                    {
                        Copies = 170,
                        CosmosId = 1,
                        FixtureProfileId = fixProfile.FixtureProfileId,
                        Name = "RGB Pixels",
                        Personality = fixProfile.Personalities?.FirstOrDefault()?.Name ?? string.Empty,
                    };

                    fixInstance.Code = await GetNextFixtureInstanceCode();
                    fixInstance.StartChannel = 1;
                    // The default fixture is saved with Enabled false.
                    fixInstance.Enabled = false;
                    await SaveFixtureInstance(fixInstance);
                }
        }

        // The code backfill pass fills only empty codes, so gate it on the data
        // upgrade level instead of re-scanning every table on every start.
        // It also runs whenever migrations were pending at start.
        int dataUpgradeLevel = await GetDataUpgradeLevelAsync(context);
        // Examples: level 0 with nothing pending runs the pass and raises the level to 1; level 1
        // with 0 pending skips it; level 1 with a count of 2, or of -1 after a failed pending
        // check, runs the pass but leaves the level at 1.
        if (dataUpgradeLevel < 1 || migrator.PendingMigrationCount != 0)
        {
            log.LogDebug(
                "Running the code backfill pass (data upgrade level {DataUpgradeLevel}, {PendingMigrationCount} migration(s) pending at start)",
                dataUpgradeLevel,
                migrator.PendingMigrationCount);
            await BackfillMissingCodes();
            if (dataUpgradeLevel < 1)
            {
                await SetDataUpgradeLevelAsync(context, 1);
            }
            log.LogDebug("Running the code backfill pass...done");
        }
        else
        {
            log.LogDebug("Code backfill pass already done for this database, skipped");
        }

        // Remove cues whose file is missing or empty, then cue, index,
        // intensity profile and sound waveform files that no row references.
        {
            var allCues = await ListCues(null, null);
            foreach (var cue in allCues)
            {
                string cueFullPath = Cue.ResolveCueFileName(hostConfig.CueFolder, cue.CueId, cue.CueType);
                // A cue row is kept only when its resolved file exists and has a non-zero length;
                // e.g. a 0-byte file causes both the file and the row to be deleted.
                if (File.Exists(cueFullPath) && new FileInfo(cueFullPath).Length != 0)
                {
                    continue;
                }

                log.LogWarning("Deleting missing cue {CueId}", cue.CueId);

                // Remove an empty file that is still there.
                if (File.Exists(cueFullPath))
                {
                    File.Delete(cueFullPath);
                }

                await DeleteCue(cue.CueId);
            }

            // Directory.GetFiles throws when CueFolder is missing and nothing here catches that,
            // so the cue folder must exist before this runs, unlike the sound folder below, which
            // is treated as empty when absent. Files whose name yields no cue id are left alone.
            foreach (string orphanCueFile in Directory.GetFiles(hostConfig.CueFolder, "*.cap")
                         .Concat(Directory.GetFiles(hostConfig.CueFolder, "*.cap.zst")))
            {
                int? orphanCueId = Cue.GetCueIdFromFileName(orphanCueFile);
                if (orphanCueId.HasValue)
                {
                    if (!allCues.Any(c => c.CueId == orphanCueId.Value))
                    {
                        log.LogWarning("Orphan cue file {File}, deleting", orphanCueFile);
                        // Each delete has its own try, so a file that cannot be removed is only
                        // logged and the scan goes on.
                        try
                        {
                            File.Delete(orphanCueFile);
                        }
                        catch (Exception ex)
                        {
                            log.LogError(ex, "Failed to delete orphan cue file: {Message}", ex.Message);
                        }
                    }
                }
            }

            // Index and intensity profile names must parse entirely as an integer cue id; e.g.
            // 42.idx is checked against cue 42, while a name with extra text is kept.
            foreach (string orphanIndexFile in Directory.GetFiles(hostConfig.CueFolder, "*.idx"))
            {
                if (int.TryParse(Path.GetFileNameWithoutExtension(orphanIndexFile), out int cueId))
                {
                    if (!allCues.Any(c => c.CueId == cueId))
                    {
                        log.LogWarning("Orphan cue index file {File}, deleting", orphanIndexFile);
                        try
                        {
                            File.Delete(orphanIndexFile);
                        }
                        catch (Exception ex)
                        {
                            log.LogError(ex, "Failed to delete orphan cue index file: {Message}", ex.Message);
                        }
                    }
                }
            }

            foreach (string orphanProfileFile in Directory.GetFiles(hostConfig.CueFolder, "*.pks"))
            {
                if (int.TryParse(Path.GetFileNameWithoutExtension(orphanProfileFile), out int cueId))
                {
                    if (!allCues.Any(c => c.CueId == cueId))
                    {
                        log.LogWarning("Orphan cue intensity profile {File}, deleting", orphanProfileFile);
                        try
                        {
                            File.Delete(orphanProfileFile);
                        }
                        catch (Exception ex)
                        {
                            log.LogError(ex, "Failed to delete orphan cue intensity profile: {Message}", ex.Message);
                        }
                    }
                }
            }

            var allSounds = await ListSounds(null, null);
            // Waveform files share the .pks extension with cue intensity profiles, but they live
            // in SoundFolder and are matched against sound ids through
            // Sound.TryParseWaveformFileSoundId.
            foreach (string orphanSoundFile in Directory.Exists(hostConfig.SoundFolder)
                ? Directory.GetFiles(hostConfig.SoundFolder, "*.pks")
                : Array.Empty<string>())
            {
                if (Sound.TryParseWaveformFileSoundId(orphanSoundFile, out var soundId))
                {
                    if (!allSounds.Any(s => s.SoundId == soundId))
                    {
                        log.LogWarning("Orphan sound waveform file {File}, deleting", orphanSoundFile);
                        try
                        {
                            File.Delete(orphanSoundFile);
                        }
                        catch (Exception ex)
                        {
                            log.LogError(ex, "Failed to delete orphan sound waveform file: {Message}", ex.Message);
                        }
                    }
                }
            }
        }

        var roles = await ListRoles();
        // Default roles are created only when no role has IsAdmin set; the Operator set is
        // Standard's five permissions plus five more. Each saved role is added to the in-memory
        // list so that the name lookups below find it without re-listing.
        if (!roles.Any(r => r.IsAdmin))
        {
            // This may have happened because all the roles may have been migrated, so add a new admin role
            var role = new Role()
            {
                Name = "Admin",
                IsAdmin = true
            };

            await SaveRole(role);
            roles.Add(role);

            // Default non-admin roles
            var operatorRole = new Role()
            {
                Name = "Operator",
                Permissions = new HashSet<UserPermissions>
                {
                    UserPermissions.ManipulatePlayback,
                    UserPermissions.EditUser,
                    UserPermissions.UserManagement,
                    UserPermissions.StartStopOutput,
                    UserPermissions.ChannelTester,
                    UserPermissions.DownloadLogs,
                    UserPermissions.ViewAuditLog,
                    UserPermissions.SnoozeSchedules,
                    UserPermissions.EditInputTrigger,
                    UserPermissions.EditControlSurfaces,
                }
            };
            await SaveRole(operatorRole);
            roles.Add(operatorRole);

            var standardRole = new Role()
            {
                Name = "Standard",
                Permissions = new HashSet<UserPermissions>
                {
                    UserPermissions.ManipulatePlayback,
                    UserPermissions.EditUser,
                    UserPermissions.UserManagement,
                    UserPermissions.StartStopOutput,
                    UserPermissions.ChannelTester,
                }
            };
            await SaveRole(standardRole);
            roles.Add(standardRole);
        }

        var users = await ListUsers();
        // Only users without a RoleId are visited. A user with a legacy Level gets the role named
        // after that level, reusing an existing role or creating it; e.g. the first Operator-level
        // user may create an "Operator" role, and later users of that level reuse it through
        // roles.
        foreach (var user in users.Where(u => u.RoleId == null))
        {
            if (user.RoleId != null)
            {
                // Already has a role, only clear the legacy level.
                user.Level = null;
                await SaveUser(user);
                continue;
            }

            if (user.Level == null)
            {
                // No RoleId and no Level, nothing to backfill.
                continue;
            }

            var matchingRole = roles.FirstOrDefault(r => r.Name == user.Level.ToString());
            if (matchingRole == null)
            {
                // Create a role named after the legacy level.
                matchingRole = new Role()
                {
                    Name = user.Level.Value.ToString(),
                };

                // Carry over the permissions the legacy level granted.
                switch (user.Level.Value)
                {
                    // Levels other than Standard and Operator get a new role with no permissions
                    // set here; the Standard and Operator sets match the default roles above.
                    case UserLevels.Standard:
                        matchingRole.Permissions = new HashSet<UserPermissions>
                        {
                            UserPermissions.ManipulatePlayback,
                            UserPermissions.EditUser,
                            UserPermissions.UserManagement,
                            UserPermissions.StartStopOutput,
                            UserPermissions.ChannelTester,
                        };
                        break;
                    case UserLevels.Operator:
                        matchingRole.Permissions = new HashSet<UserPermissions>
                        {
                            UserPermissions.ManipulatePlayback,
                            UserPermissions.EditUser,
                            UserPermissions.UserManagement,
                            UserPermissions.StartStopOutput,
                            UserPermissions.ChannelTester,
                            UserPermissions.DownloadLogs,
                            UserPermissions.ViewAuditLog,
                            UserPermissions.SnoozeSchedules,
                            UserPermissions.EditInputTrigger,
                            UserPermissions.EditControlSurfaces,
                        };
                        break;
                }

                await SaveRole(matchingRole);
                roles.Add(matchingRole);
            }

            if (matchingRole != null)
            {
                // RoleId is set on the listed user object itself, so the admin check below, which
                // reads the same users list, sees the new assignment.
                user.RoleId = matchingRole.RoleId;
                user.Level = null;
                await SaveUser(user);
            }
        }

        // The admin role is found by the text of UserLevels.Admin rather than by the IsAdmin flag.
        var baseAdminRole = roles.FirstOrDefault(r => r.Name == UserLevels.Admin.ToString());
        if (baseAdminRole != null)
        {
            bool adminUserExists = users.Any(u => u.RoleId == baseAdminRole.RoleId);

            if (! adminUserExists)
            {
                // Create admin user
                var user = new User()
                {
                    Name = "Administrator",
                    RoleId = baseAdminRole.RoleId,
                    Pin = "1111"
                };
                // When no user holds the admin role, a new Administrator user is saved with the
                // default PIN.
                await SaveUser(user);
            }
            else if (! users.Any(u => u.RoleId == baseAdminRole.RoleId && !string.IsNullOrEmpty(u.Pin)))
            {
                // Replace PIN of the first admin user
                var user = users.First(u => u.RoleId == baseAdminRole.RoleId);
                // When admin users exist but none of them has a PIN, the first of them in list
                // order gets the default PIN back through SystemSetNewPin, recorded under the
                // database-initialization audit source.
                await SystemSetNewPin(user.UserId, "1111", AuditSources.DatabaseInitialization);
            }
        }
        else
        {
            log.LogWarning("No admin role in database");
        }
        
        if (!await AnyInputMappings())
        {
            // Like the output seed, this default of ten universes returns whenever all input
            // mappings have been deleted.
            await SaveInputMapping(new InputMapping() { StartCosmosId = 1, StartUniverseId = 1, UniverseCount = 10 });
        }
        
        // Finally OPTIMIZE for performance
        await context.Database.ExecuteSqlRawAsync("PRAGMA optimize;");
    }
}
