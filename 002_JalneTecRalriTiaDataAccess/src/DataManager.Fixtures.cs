/*
 * Saves fixture instances and fixture profiles through an EF Core context, and keeps visualizer
 * placements in step with each fixture's code and copy count. Single and batch saves both copy
 * business objects onto tracked entities via Transform. They then adjust placements with
 * UpdatePlacementsForFixtureChange before one SaveChangesAsync, so placement edits commit together
 * with the fixture. Deletes are soft: the Deleted timestamp is set and placements under the
 * fixture's code are removed. Profile saves share AddOrUpdateFixtureProfile, which matches imports
 * by ExternalId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager : IDataManager {
        // --- Fixture instances ---

        public async Task<SaveData> SaveFixtureInstance(BusinessObject.FixtureInstance value) {

            // The code is generated before the duplicate check below, so a generated code is
            // checked against live fixtures too.
            if (string.IsNullOrEmpty(value.Code)) {
                value.Code = await GetNextFixtureInstanceCode();
            }

            using (var db = GetDbContext()) {
                DataModel.FixtureInstance dbItem;
                // A nonzero id means update; SingleAsync throws if no row has that id.
                if (value.FixtureInstanceId != 0) {
                    dbItem = await db.FixtureInstance.Where(x => x.FixtureInstanceId == value.FixtureInstanceId).SingleAsync();
                } else {
                    dbItem = new DataModel.FixtureInstance { Created = DateTimeOffset.UtcNow };
                    db.FixtureInstance.Add(dbItem);
                }

                // Soft-deleted rows and the row being saved are ignored, so a fixture may keep its
                // own code or reuse a deleted fixture's code.
                if (await db.FixtureInstance.AnyAsync(x => x.Deleted == null && x.FixtureInstanceId != value.FixtureInstanceId && x.Code == value.Code))
                    throw new DuplicateException("Duplicate code");

                // Old copy count and code are read before Transform overwrites dbItem; for a new
                // fixture the null code makes the placement update return at once.
                int previousCopies = value.FixtureInstanceId != 0 ? dbItem.Copies : 0;
                string previousCode = value.FixtureInstanceId != 0 ? dbItem.Code : null!;

                Transform.FixtureInstanceToDb(value, dbItem);

                // Placement edits go into the same context, so the SaveChangesAsync below commits
                // them in the same call as the fixture.
                await UpdatePlacementsForFixtureChange(db, previousCode, previousCopies, dbItem);

                await db.SaveChangesAsync();

                // A new entity's generated key is only known after SaveChangesAsync, and it is
                // copied back onto the caller's object.
                value.FixtureInstanceId = dbItem.FixtureInstanceId;
                return new SaveData(dbItem.FixtureInstanceId, dbItem.Code, dbItem.Created, null);
            }
        }

        public async Task<FixtureBatchSaveResult> SaveFixtureInstances(
                IList<BusinessObject.FixtureInstance> values,
                IList<int> deleteFixtureInstanceIds,
                IList<BusinessObject.Zone> newZones) {

            using var db = GetDbContext();

            // Every live fixture is loaded once and serves for the existence checks, the code set
            // and as the tracked entities that get updated.
            var live = await db.FixtureInstance
                    .Where(x => x.Deleted == null)
                    .ToListAsync();
            var liveById = live.ToDictionary(x => x.FixtureInstanceId);

            var deleteIds = deleteFixtureInstanceIds.ToHashSet();
            foreach (int id in deleteIds) {
                if (!liveById.ContainsKey(id))
                    throw new InvalidOperationException($"Fixture {id} no longer exists");
            }

            // Only existing fixtures have ids here; new ones (id 0) can never clash with a delete
            // id.
            var savedIds = values.Where(x => x.FixtureInstanceId != 0)
                    .Select(x => x.FixtureInstanceId)
                    .ToHashSet();
            if (savedIds.Overlaps(deleteIds))
                throw new ArgumentException("A fixture in a batch save cannot be both saved and deleted");

            // Example: live fixtures 1 (F1), 2 (F2) and 3 (F3); deleting 1 and saving 2 leaves
            // {F3}, so fixture 2 may take F1, but a new fixture coded F3 fails.
            var codesInUse = live.Where(x => !deleteIds.Contains(x.FixtureInstanceId) && !savedIds.Contains(x.FixtureInstanceId))
                    .Select(x => x.Code)
                    .ToHashSet();
            foreach (var value in values) {
                if (string.IsNullOrEmpty(value.Code))
                    throw new ArgumentException("Every fixture in a batch save needs a code");
                // codesInUse starts with live codes minus those being deleted or saved, so a batch
                // may reuse a deleted fixture's code and an existing fixture may keep its own, and
                // two entries with the same code fail here.
                if (!codesInUse.Add(value.Code))
                    throw new DuplicateException("Duplicate code " + value.Code);
            }

            // Zones are added before fixtures so that a fixture naming a new zone can be linked to
            // its entity; all throws up to SaveChangesAsync leave nothing stored.
            var createdZones = await AddBatchZones(db, newZones);

            // Each deleted fixture is soft-deleted and its placements, found by its current code,
            // are marked for removal, one query per fixture.
            foreach (var dbItem in live.Where(x => deleteIds.Contains(x.FixtureInstanceId))) {
                dbItem.Deleted = DateTime.UtcNow;
                var placements = await db.VisualizerPlacement
                        .Where(x => x.FixtureCode == dbItem.Code)
                        .ToListAsync();
                db.VisualizerPlacement.RemoveRange(placements);
            }

            var saved = new List<(BusinessObject.FixtureInstance value, DataModel.FixtureInstance dbItem)>(values.Count);
            foreach (var value in values) {
                int previousCopies = 0;
                string? previousCode = null;
                DataModel.FixtureInstance dbItem;
                if (value.FixtureInstanceId != 0) {
                    // The checks above covered only delete ids; an update id that is not among the
                    // live fixtures fails here.
                    if (!liveById.TryGetValue(value.FixtureInstanceId, out dbItem))
                        throw new InvalidOperationException($"Fixture {value.FixtureInstanceId} no longer exists");
                    previousCopies = dbItem.Copies;
                    previousCode = dbItem.Code;
                } else {
                    dbItem = new DataModel.FixtureInstance { Created = DateTimeOffset.UtcNow };
                    db.FixtureInstance.Add(dbItem);
                }

                Transform.FixtureInstanceToDb(value, dbItem);
                // A named zone is only used when no ZoneId is given; setting the navigation lets
                // EF fill in ZoneId when the zone row is inserted.
                if (value.ZoneId == null && value.ZoneName != null) {
                    if (!createdZones.TryGetValue(value.ZoneName.Trim(), out var createdZone))
                        throw new ArgumentException($"Fixture {value.Code} names zone {value.ZoneName}, which is not one of the new zones");
                    dbItem.Zone = createdZone.db;
                }

                // previousCode is null for new fixtures, and the placement update then does
                // nothing.
                await UpdatePlacementsForFixtureChange(db, previousCode!, previousCopies, dbItem);

                saved.Add((value, dbItem));
            }

            await db.SaveChangesAsync();

            // Fixture ids and zone ids are copied back only after the save, when generated keys
            // exist.
            foreach (var (value, dbItem) in saved) {
                value.FixtureInstanceId = dbItem.FixtureInstanceId;
                value.ZoneId = dbItem.ZoneId;
            }
            foreach (var (value, dbItem) in createdZones.Values) {
                value.ZoneId = dbItem.ZoneId;
            }

            // Zone results follow the order of newZones, looked up by the same trimmed name that
            // AddBatchZones uses as key.
            return new FixtureBatchSaveResult {
                Fixtures = saved.Select(x => new SaveData(x.dbItem.FixtureInstanceId, x.dbItem.Code, x.dbItem.Created, null)).ToList(),
                Zones = newZones.Select(x => createdZones[x.Name.Trim()].db)
                        .Select(x => new SaveData(x.ZoneId, x.Code, x.Created)).ToList()
            };
        }

        /// <summary>
        /// Returns trimmed zone name mapped to the caller's object and the new entity; the entities
        /// are added to the context but not saved here.
        /// </summary>
        private async Task<Dictionary<string, (BusinessObject.Zone value, DataModel.Zone db)>>
                AddBatchZones(DataModel.MainDbContext db, IList<BusinessObject.Zone> newZones) {
            var result = new Dictionary<string, (BusinessObject.Zone value, DataModel.Zone db)>();
            // New zones take the next zone codes in turn, as a single new zone takes the next one.
            int nextCode = int.Parse((await GetNextZoneCode()).Substring(4));
            foreach (var value in newZones) {
                string name = value.Name.Trim();
                if (string.IsNullOrEmpty(name))
                    throw new ArgumentException("A new zone needs a name");
                if (result.ContainsKey(name))
                    throw new DuplicateException("Duplicate zone name " + name);

                // The name is checked only against stored live zones; names within the batch are
                // checked by the dictionary above.
                var dbItem = await db.Zone.SingleOrDefaultAsync(x => x.Name == name && x.Deleted == null);
                if (dbItem != null) {
                    throw new DuplicateException("Zone " + name + " already exists");
                }
                dbItem = new DataModel.Zone { Created = DateTime.UtcNow };
                db.Zone.Add(dbItem);
                dbItem.Name = name;
                // Example: if the next zone code is ZONE12, three new zones get ZONE12, ZONE13 and
                // ZONE14, as result.Count grows by one each time.
                dbItem.Code = $"ZONE{nextCode + result.Count}";
                result[name] = (value, dbItem);
            }
            return result;
        }

        /// <summary>
        /// Placements are keyed by fixture code and copy index. A rename moves them to the new
        /// code, and a smaller copy count removes those whose index is now out of range. Example:
        /// with copies 4 to 2, indexes 2 and 3 are removed and 0 and 1 are renamed if the code
        /// changed. Removal takes priority over rename.
        /// </summary>
        private static async Task UpdatePlacementsForFixtureChange(DataModel.MainDbContext db, string previousCode, int previousCopies, DataModel.FixtureInstance dbItem) {

            if (previousCode == null)
                return;

            bool renamed = previousCode != dbItem.Code;
            bool shrunk = previousCopies > dbItem.Copies;
            if (!renamed && !shrunk)
                return;

            var placements = await db.VisualizerPlacement
                    .Where(x => x.FixtureCode == previousCode)
                    .ToListAsync();
            foreach (var placement in placements) {
                if (shrunk && placement.CopyIndex >= dbItem.Copies) {
                    db.VisualizerPlacement.Remove(placement);
                } else if (renamed) {
                    placement.FixtureCode = dbItem.Code;
                }
            }
        }

        /// <summary>
        /// SingleAsync throws for an unknown id; deleting an already deleted fixture changes
        /// nothing but still calls SaveChangesAsync.
        /// </summary>
        public async Task DeleteFixtureInstance(int fixtureInstanceId) {

            using (var db = GetDbContext()) {
                var existing = await db.FixtureInstance
                        .Where(x => x.FixtureInstanceId == fixtureInstanceId)
                        .SingleAsync();
                if (!existing.Deleted.HasValue) {
                    existing.Deleted = DateTime.UtcNow;
                    var placements = await db.VisualizerPlacement
                            .Where(x => x.FixtureCode == existing.Code)
                            .ToListAsync();
                    db.VisualizerPlacement.RemoveRange(placements);
                }

                await db.SaveChangesAsync();
            }
        }

        public async Task<IList<BusinessObject.FixtureProfile>> ListFixtureProfiles() {

            using (var db = GetDbContext(true)) {
                var list = await db.FixtureProfile
                        .Where(x => x.Deleted == null)
                        .OrderBy(x => x.Manufacturer)
                        .ThenBy(x => x.Name)
                        .ToListAsync();
                // Stored profiles come first, sorted by manufacturer then name.
                var result = list.Select(x => Transform.FixtureProfile(x, null)).ToList();
                // Profiles bundled with plugins are listed after the stored ones; they are not
                // stored in the database.
                result.AddRange(PluginProfileCatalog.List());
                return result;
            }
        }

        /// <summary>
        /// Returns null when no live profile has the ExternalId; SingleOrDefaultAsync throws if
        /// more than one does.
        /// </summary>
        public async Task<int?> GetFixtureProfileIdFromExternalId(string externalId) {

            using (var db = GetDbContext(true)) {
                return await db.FixtureProfile
                        .Where(x => x.Deleted == null && x.ExternalId == externalId)
                        .Select(x => (int?)x.FixtureProfileId)
                        .SingleOrDefaultAsync();
            }
        }

        public async Task<SaveData> SaveFixtureProfile(BusinessObject.FixtureProfile value) {

            using (var db = GetDbContext()) {
                var dbItem = await AddOrUpdateFixtureProfile(db, value);
                await db.SaveChangesAsync();

                // For an import matched by ExternalId, value already received the existing id
                // inside AddOrUpdateFixtureProfile; this sets it for new rows.
                value.FixtureProfileId = dbItem.FixtureProfileId;
                return new SaveData(dbItem.FixtureProfileId, dbItem.Created, null);
            }
        }

        public async Task<SaveData> SaveEditedFixtureProfile(BusinessObject.FixtureProfile value, IList<FixtureProfileModeRename> modeRenames) {

            using (var db = GetDbContext()) {
                var dbItem = await AddOrUpdateFixtureProfile(db, value);

                // Mode renames are copied onto existing instances: their Personality strings
                // reference the renamed mode; nothing else changes for instances.
                if (value.FixtureProfileId != 0 && modeRenames.Count > 0) {
                    // Empty and no-op renames are dropped, and the first rename per source wins:
                    // [A→B, A→C, D→D] gives {A: B}. Renames are not chained, so with A→B and B→C
                    // an instance on A becomes B.
                    var renameMap = modeRenames
                            .Where(r => !string.IsNullOrEmpty(r.From) && !string.IsNullOrEmpty(r.To) && r.From != r.To)
                            .GroupBy(r => r.From)
                            .ToDictionary(g => g.Key, g => g.First().To);
                    var instances = await db.FixtureInstance
                            .Where(x => x.FixtureProfileId == value.FixtureProfileId && x.Deleted == null)
                            .ToListAsync();
                    foreach (var instance in instances) {
                        // Only an exact match of the whole Personality string is renamed.
                        if (instance.Personality != null && renameMap.TryGetValue(instance.Personality, out var to)) {
                            instance.Personality = to;
                        }
                    }
                }
                await db.SaveChangesAsync();

                value.FixtureProfileId = dbItem.FixtureProfileId;
                return new SaveData(dbItem.FixtureProfileId, dbItem.Created, null);
            }
        }

        private static async Task<DataModel.FixtureProfile> AddOrUpdateFixtureProfile(DataModel.MainDbContext db, BusinessObject.FixtureProfile value) {
            // Import dedup: a new profile whose ExternalId matches a live profile updates that
            // profile instead of adding a second copy.
            if (value.FixtureProfileId == 0 && !string.IsNullOrEmpty(value.ExternalId)) {
                // FirstOrDefaultAsync takes one match if several live profiles share the
                // ExternalId.
                var existingId = await db.FixtureProfile
                        .Where(x => x.ExternalId == value.ExternalId && x.Deleted == null)
                        .Select(x => (int?)x.FixtureProfileId)
                        .FirstOrDefaultAsync();
                if (existingId.HasValue) {
                    value.FixtureProfileId = existingId.Value;
                }
            }

            DataModel.FixtureProfile dbItem;
            if (value.FixtureProfileId != 0) {
                // SingleAsync throws when the given id has no row; soft-deleted rows are not
                // filtered here.
                dbItem = await db.FixtureProfile.Where(x => x.FixtureProfileId == value.FixtureProfileId).SingleAsync();
            } else {
                dbItem = new DataModel.FixtureProfile { Created = DateTimeOffset.UtcNow };
                db.FixtureProfile.Add(dbItem);
            }

            Transform.FixtureProfileToDb(value, dbItem);
            return dbItem;
        }
    }
}
