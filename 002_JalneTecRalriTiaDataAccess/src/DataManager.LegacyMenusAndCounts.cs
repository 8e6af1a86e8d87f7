/*
 * Three kinds of work are grouped here: two private routines that reshape legacy CustomMenuSetting
 * rows, a method that records which content hash was backed up, and read-only counts, existence
 * checks and input-trigger lookups. The collapse routine returns early while any row still starts
 * with '[', so it can only act once the split routine has replaced those rows. Rows made by the
 * split all copy one Created value, so when two or more exist the collapse's distinct-timestamp
 * check stops it. Read methods open their context with GetDbContext(true); the backup method uses
 * false and saves changes.
 */
using Microsoft.Extensions.Logging;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.DataModel;
using InputTrigger = JalneTec.RalriTia.BusinessObject.InputTrigger;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager : IDataManager
    {
        // Any row whose Value starts with '[' is a pre-rework bulk column write.
        // Only the newest such row is kept; it is exploded into N rows and the original is deleted.
        private async Task SplitLegacyCustomMenuRows(MainDbContext db)
        {
            // All non-empty rows are loaded first, and the '[' test runs in memory. Sorting by id
            // descending puts the highest id first: with bulk rows 3, 7 and 9, row 9 is expanded
            // and rows 3 and 7 are deleted.
            var candidates = (await db.CustomMenuSetting
                .Where(x => x.Value != null && x.Value != "")
                .ToListAsync())
                .Where(x => x.Value.TrimStart().StartsWith('['))
                .OrderByDescending(x => x.CustomMenuSettingId)
                .ToList();

            if (candidates.Count == 0)
                return;

            bool dirty = false;
            var newest = candidates[0];

            // Remove all but newest legacy bulk-array rows.
            foreach (var extra in candidates.Skip(1))
            {
                db.CustomMenuSetting.Remove(extra);
                dirty = true;
            }

            JArray array;
            try
            {
                // If the kept row is not valid JSON, the deletions of older bulk rows are still
                // saved, and the unparsable row stays in place unchanged.
                array = JArray.Parse(newest.Value);
            }
            catch (JsonException)
            {
                if (dirty)
                    await db.SaveChangesAsync();

                return;
            }

            foreach (var token in array)
            {
                // Elements that are not objects, such as numbers, strings or nested arrays, get no
                // row of their own and are gone once the source row is deleted.
                if (!(token is JObject obj))
                    continue;

                // Each object is written back as compact JSON and hashed from that exact string,
                // so ContentHash matches the stored Value. The new rows take their creation time
                // and creator from the bulk row and start enabled, not admin-only, with no
                // LastModified.
                var act = obj.ToString(Formatting.None);
                var hash = FileUtility.CalculateSHA256FromString(act);

                db.CustomMenuSetting.Add(new CustomMenuSetting
                {
                    Created = newest.Created,
                    LastModified = null,
                    CreatedUserId = newest.CreatedUserId,
                    Enabled = true,
                    OnlyAdmin = false,
                    Value = act,
                    ContentHash = hash
                });
            }

            // The bulk row is deleted even when its array held no objects, so a row holding "[]"
            // simply disappears. At this point dirty is always true, so the save always runs.
            db.CustomMenuSetting.Remove(newest);
            dirty = true;

            if (dirty)
                await db.SaveChangesAsync();
        }

        // Collapse older append-per-edit paradigm to the newest row.
        // Guard: only runs if every surviving row has Created < MultiMenuCutoffUtc.
        // If user is actively using multi-menu (any row Created >= that date),
        // This collapse is skipped.
        private async Task CollapseLegacyCustomMenuAppendHistory(MainDbContext db)
        {
            // Ascending id order makes the last element the row with the highest id.
            var all = await db.CustomMenuSetting
                .Where(x => x.Value != null && x.Value != "")
                .OrderBy(x => x.CustomMenuSettingId)
                .ToListAsync();

            // With zero or one row there is no history to collapse.
            if (all.Count < 2)
                return;

            // Skip while legacy bulk-array rows still exist.
            if (all.Any(x => x.Value.TrimStart().StartsWith('[')))
                return;

            // Guard: only run if every surviving row is legacy-era (before MultiMenuCutoffUtc).
            if (all.Any(x => x.Created >= MultiMenuCutoffUtc))
                return;

            // Every row must have a distinct Created timestamp = legacy append history.
            if (all.Select(x => x.Created).Distinct().Count() != all.Count)
                return;

            // The row kept is the one with the highest id, not the latest Created. With rows 4, 5
            // and 8, all created before the cutoff at different times, row 8 is kept, 4 and 5 are
            // removed, and the log reports 2.
            var newest = all[all.Count - 1];

            foreach (var row in all)
            {
                if (row.CustomMenuSettingId == newest.CustomMenuSettingId)
                    continue;
                db.CustomMenuSetting.Remove(row);
            }

            // The count logged is all.Count - 1, which is exactly the number of rows marked for
            // removal in the loop above.
            log.LogInformation("Collapsed legacy custom-menu append history: kept row {KeptId}, removed {Removed} older single-object history rows",
                newest.CustomMenuSettingId,
                all.Count - 1);

            await db.SaveChangesAsync();
        }

        /// <summary>
        /// The backup hash is recorded only if the row's current ContentHash still equals the one
        /// passed in. Content that changed after the backup started therefore stays marked as not
        /// backed up. A missing id or a hash mismatch does nothing. Any type that starts with
        /// "PluginSetting_" looks up a plugin setting by id alone, and the rest of the name is
        /// ignored. Types other than these two throw.
        /// </summary>
        public async Task SetGenericValueSettingBackup(string type, int id, string contentHash)
        {
            using var db = GetDbContext(false);

            if (type == "CustomMenuSetting")
            {
                // ContentHash must still be the same for this to count

                var ex = await db.CustomMenuSetting.Where(x => x.CustomMenuSettingId == id).SingleOrDefaultAsync();
                if (ex != null && ex.ContentHash == contentHash)
                {
                    ex.LastBackupContentHash = contentHash;
                    await db.SaveChangesAsync();
                }
            }
            else if (type.StartsWith("PluginSetting_"))
            {
                var ex = await db.PluginSetting.Where(x => x.PluginSettingId == id).SingleOrDefaultAsync();
                if (ex != null && ex.ContentHash == contentHash)
                {
                    ex.LastBackupContentHash = contentHash;
                    await db.SaveChangesAsync();
                }
            }
            else
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// This count and the ones below leave out soft-deleted rows, meaning rows whose Deleted is
        /// set.
        /// </summary>
        public async Task<int> GetPresetCount()
        {
            using var db = GetDbContext(true);
            return await db.Preset.Where(x => x.Deleted == null).CountAsync();
        }

        public async Task<int> GetCueCount()
        {
            using var db = GetDbContext(true);
            return await db.Cue.Where(x => x.Deleted == null).CountAsync();
        }
        public async Task<int> GetSoundCount()
        {
            using var db = GetDbContext(true);
            return await db.Sound.Where(x => x.Deleted == null).CountAsync();
        }

        public async Task<int> GetTimelineCount()
        {
            using var db = GetDbContext(true);
            return await db.Timeline.Where(x => x.Deleted == null).CountAsync();
        }

        public async Task<int> GetInputTriggerCount()
        {
            using var db = GetDbContext(true);
            return await db.InputTrigger.Where(x => x.Deleted == null).CountAsync();
        }

        public async Task<int> GetOutputEventCount()
        {
            using var db = GetDbContext(true);
            return await db.OutputEvent.Where(x => x.Deleted == null).CountAsync();
        }

        /// <summary>
        /// Fixtures are counted as FixtureInstance rows, so each placed instance counts once.
        /// </summary>
        public async Task<int> GetFixtureCount()
        {
            using var db = GetDbContext(true);
            return await db.FixtureInstance.Where(x => x.Deleted == null).CountAsync();
        }

        /// <summary>
        /// AnyAsync stops at the first match instead of counting, and uses the same not-deleted
        /// filter as the counts.
        /// </summary>
        public async Task<bool> HasAnyCues()
        {
            using var db = GetDbContext(true);
            return await db.Cue.Where(x => x.Deleted == null).AnyAsync();
        }

        public async Task<bool> HasAnySounds()
        {
            using var db = GetDbContext(true);
            return await db.Sound.Where(x => x.Deleted == null).AnyAsync();
        }

        public async Task<bool> HasAnyTimelines()
        {
            using var db = GetDbContext(true);
            return await db.Timeline.Where(x => x.Deleted == null).AnyAsync();
        }

        public async Task<bool> HasAnyPresets()
        {
            using var db = GetDbContext(true);
            return await db.Preset.Where(x => x.Deleted == null).AnyAsync();
        }

        public async Task<bool> HasAnyInputTriggers()
        {
            using var db = GetDbContext(true);
            return await db.InputTrigger.Where(x => x.Deleted == null).AnyAsync();
        }

        public async Task<bool> HasAnyOutputEvents()
        {
            using var db = GetDbContext(true);
            return await db.OutputEvent.Where(x => x.Deleted == null).AnyAsync();
        }


        /// <summary>
        /// Custom menus have no Deleted filter here, so any row counts, including rows with an
        /// empty Value.
        /// </summary>
        public async Task<bool> HasAnyCustomMenus()
        {
            using var db = GetDbContext(true);
            return await db.CustomMenuSetting.AnyAsync();
        }

        /// <summary>
        /// A fixture must be both not deleted and enabled to count.
        /// </summary>
        public async Task<bool> HasAnyEnabledFixtures()
        {
            using var db = GetDbContext(true);
            return await db.FixtureInstance.Where(x => x.Deleted == null && x.Enabled).AnyAsync();
        }

        /// <summary>
        /// The checks run one after another and stop at the first true. Schedule is checked for
        /// Favorite only, with no Deleted filter.
        /// </summary>
        public async Task<bool> HasAnyFavorites()
        {
            using var db = GetDbContext(true);
            return
                await db.Cue.Where(x => x.Deleted == null && x.Favorite).AnyAsync()
                || await db.Sound.Where(x => x.Deleted == null && x.Favorite).AnyAsync()
                || await db.Timeline.Where(x => x.Deleted == null && x.Favorite).AnyAsync()
                || await db.Preset.Where(x => x.Deleted == null && x.Favorite).AnyAsync()
                || await db.Schedule.Where(x => x.Favorite).AnyAsync();
        }

        /// <summary>
        /// The rows are loaded and sorted by name in the database, then converted in memory.
        /// ContinuousAction is included but stays null for instantaneous triggers.
        /// </summary>
        public async Task<IList<InputTrigger>> ListInputTriggers()
        {
            using var db = GetDbContext(true);
            return (await db.InputTrigger.Include(x => x.TriggerAction)
                                         .Include(x => x.ContinuousAction)   // null if instantaneous trigger
                                         .Where(x => x.Deleted == null)
                                         .OrderBy(x => x.Name).ToListAsync())
                                   .Select(x => Transform.InputTrigger(x, null))
                                   .ToList();
        }

        /// <summary>
        /// Unlike the list, this has no Deleted filter, so a soft-deleted trigger is still
        /// returned. SingleAsync throws if the id does not exist.
        /// </summary>
        public async Task<InputTrigger> GetInputTrigger(int inputTriggerId)
        {
            using var db = GetDbContext(true);
            return Transform.InputTrigger(await db.InputTrigger.Include(x => x.TriggerAction)
                                   .Include(x => x.ContinuousAction)  // null if instantaneous trigger
                                   .Where(x => x.InputTriggerId == inputTriggerId)
                                   .SingleAsync(),
                                   null);
        }
    }
}
