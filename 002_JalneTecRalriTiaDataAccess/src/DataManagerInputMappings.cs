/*
 * Reads, creates or updates, and soft-deletes input mapping rows, using one database context per
 * call. Deletion only stamps Deleted, so ListInputMappings hides such rows while GetInputMapping
 * still returns them by id. SaveInputMapping writes the new id back onto the caller's object.
 */
using Microsoft.EntityFrameworkCore;

using JalneTec.RalriTia.BusinessObject;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager
    {
        public async Task<IList<JalneTec.RalriTia.BusinessObject.InputMapping>> ListInputMappings()
        {
            using var db = GetDbContext(true);

            var results = await db.InputMapping
                .Where(x => x.Deleted == null)
                .OrderBy(x => x.StartUniverseId)
                .ToListAsync();

            return results.Select(x => Transform.InputMapping(x, null)).ToList();
        }

        public async Task<JalneTec.RalriTia.BusinessObject.InputMapping> GetInputMapping(int inputMappingId)
        {
            using var db = GetDbContext(true);

            // SingleAsync throws when no row has this id, and the Deleted filter used by the list
            // is not applied here.
            var result = await db.InputMapping
                .Where(x => x.InputMappingId == inputMappingId)
                .SingleAsync();

            return Transform.InputMapping(result, null);
        }

        public async Task<SaveData> SaveInputMapping(JalneTec.RalriTia.BusinessObject.InputMapping value)
        {
            using var db = GetDbContext();

            DataModel.InputMapping dbItem;

            if (value.InputMappingId != 0)
            {
                dbItem = await db.InputMapping
                    .Where(x => x.InputMappingId == value.InputMappingId)
                    .SingleAsync();
            }
            else
            {
                // Created is stamped only for new rows; existing rows keep the value loaded from
                // the database unless the transform below changes it.
                dbItem = new DataModel.InputMapping
                {
                    Created = DateTimeOffset.UtcNow
                };

                db.InputMapping.Add(dbItem);
            }

            Transform.InputMappingToDb(value, dbItem);

            await db.SaveChangesAsync();

            var result = new BusinessObject.SaveData(dbItem.InputMappingId, dbItem.Created);
            // Written back after saving because the database assigns a new row's id during
            // SaveChangesAsync.
            value.InputMappingId = dbItem.InputMappingId;

            return result;
        }

        public async Task DeleteInputMapping(int inputMappingId)
        {
            using var db = GetDbContext();

            var dbItem = await db.InputMapping
                .Where(x => x.InputMappingId == inputMappingId)
                .SingleAsync();

            // A repeated delete keeps the first timestamp, so calling this again does not move the
            // deletion time.
            if (dbItem.Deleted == null)
                dbItem.Deleted = DateTime.UtcNow;

            await db.SaveChangesAsync();
        }
    }
}
