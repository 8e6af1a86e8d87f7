/*
 * Persists the contents of a visualizer view: deleting the view, replacing its placements and
 * objects, and setting its photo file name. Both save methods sync the same way. They load the
 * view's stored rows and remove those whose ids are absent from the incoming list. Matched rows
 * are updated and rows with id 0 are added. After one save, generated ids are copied back onto the
 * caller's objects.
 */
using Microsoft.EntityFrameworkCore;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager
    {
        public async Task DeleteVisualizerView(int visualizerViewId)
        {
            using var db = GetDbContext();

            var dbItem = await db.VisualizerView
                .Where(x => x.VisualizerViewId == visualizerViewId)
                .SingleAsync();

            db.VisualizerView.Remove(dbItem);
            await db.SaveChangesAsync();
        }

        public async Task SaveVisualizerPlacements(int visualizerViewId,
            IList<JalneTec.RalriTia.BusinessObject.VisualizerPlacement> placements)
        {
            using var db = GetDbContext();

            // Resolve FixtureCode from FixtureInstance
            var fixtureIds = await db.FixtureInstance
                .Where(x => x.Deleted == null)
                .ToDictionaryAsync(x => x.FixtureInstanceId, x => x.Code);

            // A placement whose fixture id is 0, or is not in that map, keeps whatever FixtureCode
            // it already carried.
            foreach (var p in placements)
                if (p.FixtureInstanceId != 0 && fixtureIds.TryGetValue(p.FixtureInstanceId, out var code))
                    p.FixtureCode = code;

            // Skip placements with no fixture code — nothing to anchor to
            placements = placements.Where(p => !string.IsNullOrEmpty(p.FixtureCode)).ToList();

            var existing = await db.VisualizerPlacement
                .Where(x => x.VisualizerViewId == visualizerViewId)
                .ToListAsync();

            // incomingIds is built after the FixtureCode filter, so a stored placement whose
            // incoming entry was dropped for lacking a code gets deleted. The filter rebinds only
            // the local variable: the caller's list still holds the dropped entries, and their ids
            // are not updated.
            var incomingIds = placements.Where(p => p.VisualizerPlacementId != 0)
                                        .Select(p => p.VisualizerPlacementId)
                                        .ToHashSet();

            foreach (var e in existing.Where(x => !incomingIds.Contains(x.VisualizerPlacementId)))
                db.VisualizerPlacement.Remove(e);

            var saved = new List<(BusinessObject.VisualizerPlacement, DataModel.VisualizerPlacement)>();

            foreach (var placement in placements)
            {
                placement.VisualizerViewId = visualizerViewId;

                // Single throws when an incoming nonzero id is not among this view's stored
                // placements, and because SaveChangesAsync has not run yet, nothing is written.
                var dbPlacement = placement.VisualizerPlacementId != 0
                    ? existing.Single(x => x.VisualizerPlacementId == placement.VisualizerPlacementId)
                    : null;

                if (dbPlacement == null)
                {
                    dbPlacement = new DataModel.VisualizerPlacement { Created = DateTimeOffset.UtcNow };
                    db.VisualizerPlacement.Add(dbPlacement);
                }

                Transform.VisualizerPlacementToDb(placement, dbPlacement);
                saved.Add((placement, dbPlacement));
            }

            await db.SaveChangesAsync();

            // Ids are copied only after saving, because EF Core assigns generated keys to new rows
            // during SaveChangesAsync; updated rows keep their id.
            foreach (var (businessObj, dbRow) in saved)
                businessObj.VisualizerPlacementId = dbRow.VisualizerPlacementId;
        }

        public async Task SaveVisualizerObjects(int visualizerViewId,
            IList<JalneTec.RalriTia.BusinessObject.VisualizerObject> objects)
        {
            using var db = GetDbContext();

            var existing = await db.VisualizerObject
                .Where(x => x.VisualizerViewId == visualizerViewId)
                .ToListAsync();

            // Objects are not filtered, so every incoming entry is kept, and a stored object is
            // deleted exactly when its id is missing from this set.
            var incomingIds = objects.Where(o => o.VisualizerObjectId != 0)
                                     .Select(o => o.VisualizerObjectId)
                                     .ToHashSet();

            foreach (var e in existing.Where(x => !incomingIds.Contains(x.VisualizerObjectId)))
                db.VisualizerObject.Remove(e);

            var saved = new List<(BusinessObject.VisualizerObject, DataModel.VisualizerObject)>();

            foreach (var item in objects)
            {
                item.VisualizerViewId = visualizerViewId;

                // As with placements, an unknown nonzero id makes Single throw before anything is
                // saved.
                var dbItem = item.VisualizerObjectId != 0
                    ? existing.Single(x => x.VisualizerObjectId == item.VisualizerObjectId)
                    : null;

                if (dbItem == null)
                {
                    dbItem = new DataModel.VisualizerObject { Created = DateTimeOffset.UtcNow };
                    db.VisualizerObject.Add(dbItem);
                }

                Transform.VisualizerObjectToDb(item, dbItem);
                saved.Add((item, dbItem));
            }

            await db.SaveChangesAsync();

            foreach (var (businessObj, dbRow) in saved)
                businessObj.VisualizerObjectId = dbRow.VisualizerObjectId;
        }

        public async Task UpdateVisualizerViewPhoto(int visualizerViewId, string photoFileName)
        {
            using var db = GetDbContext();

            // SingleAsync throws when the view does not exist; for an existing view, only
            // PhotoFileName changes.
            var dbItem = await db.VisualizerView
                .Where(x => x.VisualizerViewId == visualizerViewId)
                .SingleAsync();

            dbItem.PhotoFileName = photoFileName;
            await db.SaveChangesAsync();
        }
    }
}
