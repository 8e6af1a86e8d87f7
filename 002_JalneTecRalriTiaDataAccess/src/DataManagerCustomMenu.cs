/*
 * Reads and replaces the whole set of custom menu rows, using one database context per call. Both
 * methods first run the legacy-row helpers on the same context before touching the table, and only
 * the listing also collapses append history. Listing backfills missing content hashes and writes
 * them back. Saving compares the incoming list with every stored row, then inserts, updates or
 * deletes rows in a single SaveChangesAsync.
 */
using JalneTec.RalriTia.BusinessObject;

using Microsoft.EntityFrameworkCore;
using JalneTec.RalriTia.Common;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager
    {
        /// <summary>Returns every CustomMenuSetting row, ordered by id.</summary>
        public async Task<IList<CustomMenuSettingData>> ListCustomMenuSettings()
        {
            using var db = GetDbContext();
            // These helpers are awaited before the query below, so the rows read here reflect
            // whatever they changed on this context.
            await SplitLegacyCustomMenuRows(db);
            await CollapseLegacyCustomMenuAppendHistory(db);

            var dbValues = await db.CustomMenuSetting
                .OrderBy(x => x.CustomMenuSettingId)
                .ToListAsync();

            // Set when any row lacked a hash, so the context is saved at most once, and only when
            // something was backfilled.
            bool dirty = false;
            var result = new List<CustomMenuSettingData>();
            foreach (var v in dbValues)
            {
                if (v.ContentHash == null)
                {
                    // A null Value hashes as the empty string, the same way SaveCustomMenuSettings
                    // hashes it, so a row's hash matches whichever method computed it.
                    v.ContentHash = FileUtility.CalculateSHA256FromString(v.Value ?? "");
                    dirty = true;
                }

                result.Add(new CustomMenuSettingData
                {
                    Id = v.CustomMenuSettingId,
                    Code = v.Code,
                    Value = v.Value,
                    Enabled = v.Enabled,
                    OnlyAdmin = v.OnlyAdmin,
                    AvailableToGuests = v.AvailableToGuests,
                    ContentHash = v.ContentHash,
                    Created = v.Created,
                    LastModified = v.LastModified,
                    CreatedUserId = v.CreatedUserId
                });
            }

            if (dirty)
                await db.SaveChangesAsync();

            return result;
        }

        /// <summary>
        /// Persists the full ordered list of menu rows. Incoming id 0 or unknown id → INSERT; existing ids → UPDATE; ids not in list → DELETE.
        /// Ignores <see cref="CustomMenuSettingData.Created"/> and <see cref="CustomMenuSettingData.CreatedUserId"/> on updates
        /// so list reorder / reload does not re-attribute ownership to the saving admin.
        /// </summary>
        public async Task<IList<SaveData>> SaveCustomMenuSettings(IList<CustomMenuSettingData> values)
        {
            // A null list is treated as empty, which leaves keepIds empty and makes the delete
            // loop remove every stored row.
            if (values == null)
                values = new List<CustomMenuSettingData>();

            using var db = GetDbContext();
            await SplitLegacyCustomMenuRows(db);

            var existing = await db.CustomMenuSetting.ToListAsync();
            // Keyed by primary key; a caller id that is absent here, such as one already deleted,
            // falls through to the insert path and gets a new id.
            var existingById = existing.ToDictionary(x => x.CustomMenuSettingId);
            var keepIds = new HashSet<int>();
            var now = DateTimeOffset.UtcNow;

            var ordered = new List<DataModel.CustomMenuSetting>();
            foreach (var v in values)
            {
                var hash = FileUtility.CalculateSHA256FromString(v.Value ?? "");

                DataModel.CustomMenuSetting dbRow;
                if (v.Id != 0 && existingById.TryGetValue(v.Id, out var existingRow))
                {
                    // Update path: never rewrite Created / CreatedUserId.
                    keepIds.Add(existingRow.CustomMenuSettingId);
                    // Fields are copied, and ContentHash and LastModified refreshed, only when a
                    // stored field differs, so an unchanged row keeps its old LastModified. The
                    // caller's Created and CreatedUserId are never read on this path.
                    if (existingRow.Value != v.Value ||
                        existingRow.Code != v.Code ||
                        existingRow.Enabled != v.Enabled ||
                        existingRow.OnlyAdmin != v.OnlyAdmin ||
                        existingRow.AvailableToGuests != v.AvailableToGuests)
                    {
                        existingRow.Value = v.Value;
                        existingRow.Code = v.Code;
                        existingRow.Enabled = v.Enabled;
                        existingRow.OnlyAdmin = v.OnlyAdmin;
                        existingRow.AvailableToGuests = v.AvailableToGuests;
                        existingRow.ContentHash = hash;
                        existingRow.LastModified = now;
                    }
                    dbRow = existingRow;
                    ordered.Add(dbRow);
                }
                else
                {
                    // Insert path: stamp creator from caller (typically the admin saving).
                    dbRow = new DataModel.CustomMenuSetting
                    {
                        Created = now,
                        LastModified = null,
                        CreatedUserId = v.CreatedUserId,
                        Code = v.Code,
                        Enabled = v.Enabled,
                        OnlyAdmin = v.OnlyAdmin,
                        AvailableToGuests = v.AvailableToGuests,
                        Value = v.Value,
                        ContentHash = hash
                    };
                    // The new row has no id yet; EF Core fills CustomMenuSettingId during
                    // SaveChangesAsync, which is why the result is built from the tracked rows
                    // afterwards.
                    db.CustomMenuSetting.Add(dbRow);
                    ordered.Add(dbRow);
                }
            }

            // Any stored row whose id no incoming item matched is deleted, so the caller must send
            // the complete list, not a partial one.
            foreach (var existingRow in existing)
            {
                if (!keepIds.Contains(existingRow.CustomMenuSettingId))
                    db.CustomMenuSetting.Remove(existingRow);
            }

            // Inserts, updates and deletes all go out in this one call.
            await db.SaveChangesAsync();

            // Map saved rows back to SaveData.
            return ordered.Select(x => new BusinessObject.SaveData
            {
                Id = x.CustomMenuSettingId,
                Created = x.Created,
                LastModified = x.LastModified
            }).ToList();
        }
    }
}
