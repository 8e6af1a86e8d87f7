/// manage api data
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using Api = JalneTec.RalriTia.BusinessObject.Api;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Threading.Tasks;
namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager
    {
        /// <summary>
        /// Finds the non-deleted row whose key matches exactly. SingleAsync throws when no row
        /// matches, so an unknown key surfaces as an exception; use TryAuthenticateApi to get null
        /// instead. The transformed result is passed through ApplyPendingUse, as in every read
        /// method here except CreateApiKey and AuthenticateSatelliteUnit.
        /// </summary>
        public async Task<Api?> AuthenticateApi(string apiKey)
        {
            if (string.IsNullOrEmpty(apiKey)) throw new ArgumentException(nameof(apiKey));
            using var db = GetDbContext();
            var dbItem = await db.Api.Where(x => x.ApiKey == apiKey && !x.Deleted.HasValue).SingleAsync();
            return ApplyPendingUse(Transform.Api(dbItem));
        }

        /// <summary>
        /// Non-throwing variant of <see cref="AuthenticateApi"/>.
        /// </summary>
        public async Task<Api?> TryAuthenticateApi(string apiKey)
        {
            // An empty or null key returns null here, while AuthenticateApi throws
            // ArgumentException for the same input.
            if (string.IsNullOrEmpty(apiKey)) return null;
            using var db = GetDbContext();
            // SingleOrDefaultAsync returns null when no row matches, but still throws if two
            // non-deleted rows share the key.
            var dbItem = await db.Api.Where(x => x.ApiKey == apiKey && !x.Deleted.HasValue).SingleOrDefaultAsync();
            return dbItem is null ? null : ApplyPendingUse(Transform.Api(dbItem));
        }

        /// <summary>
        /// Hot-path key-tracking. Just updates a concurrent dictionary in memory; the actual DB
        /// write happens on the next <see cref="FlushApiKeyUseTimestamps"/> cycle.
        /// </summary>
        public Task RecordApiKeyUse(int apiId)
        {
            var now = DateTimeOffset.UtcNow;
            // The stored tuple is (last use, first use). A new id gets (now, now). Later calls
            // replace only Item1, so the first-use time recorded since the last flush is kept.
            pendingApiKeyUses.AddOrUpdate(
                apiId,
                _ => (now, now),
                (_, existing) => (now, existing.Item2));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Drains the pending-uses dictionary into the DB.
        /// </summary>
        public async Task FlushApiKeyUseTimestamps()
        {
            // Works on a copy so that uses recorded while the database call runs are not lost or
            // half-applied.
            var snapshot = pendingApiKeyUses.ToArray();
            if (snapshot.Length == 0) return;

            using var db = GetDbContext(false);
            var ids = snapshot.Select(x => x.Key).ToList();
            // Loads only rows with pending stamps. Deleted rows are not filtered out here, which
            // is why DeleteApi drops the pending entry.
            var items = await db.Api.Where(x => ids.Contains(x.ApiId)).ToListAsync();
            var byId = snapshot.ToDictionary(x => x.Key, x => x.Value);
            foreach (var item in items)
            {
                // Always present, because items were loaded by the same ids as the snapshot.
                var stamps = byId[item.ApiId];
                // FirstUsed is written only once: the earliest pending stamp when the row has
                // none, never overwritten later.
                if (!item.FirstUsed.HasValue) item.FirstUsed = stamps.Item2;
                item.LastConnect = stamps.Item1;
            }
            await db.SaveChangesAsync();
            log.LogDebug("Flushed FirstUsed/LastConnect for {Count} API key(s)", items.Count);
            foreach (var entry in snapshot)
            {
                // Removing by key-value pair deletes an entry only if it still holds the
                // snapshotted tuple. An id used again after the snapshot keeps its newer stamps
                // for the next flush.
                pendingApiKeyUses.TryRemove(entry);
            }
        }

        public async Task<Api> CreateApiKey(string name, ApiTypes type)
        {
            if (string.IsNullOrWhiteSpace(name))
                throw new ArgumentException("Name is required.", nameof(name));
            // Only other types can be made here; remote-control rows are created by
            // AuthenticateSatelliteUnit.
            if (type == ApiTypes.WEB || type == ApiTypes.REMOTECONTROL)
                throw new ArgumentException($"API key type {type} cannot be created manually.", nameof(type));

            using var db = GetDbContext(false);
            var dbItem = new DataModel.Api
            {
                Created = DateTimeOffset.UtcNow,
                ApiKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)),
                ClientKey = string.Empty,
                Name = name.Trim(),
                RemoteControl = false,
                Type = type.ToString().ToUpperInvariant(),
            };
            db.Api.Add(dbItem);
            await db.SaveChangesAsync();
            // Returned without ApplyPendingUse; a brand-new key has no recorded uses.
            return Transform.Api(dbItem);
        }

        public async Task<IList<Api>> ListApiKeys()
        {
            using var db = GetDbContext();
            // Sorted newest first in memory after loading all non-deleted rows.
            var items = await db.Api.Where(x => !x.Deleted.HasValue).ToListAsync();
            return items
                .OrderByDescending(x => x.Created)
                .Select(x => ApplyPendingUse(Transform.Api(x)))
                .ToList();
        }

        public async Task<Api?> AuthenticateSatelliteUnit(string hostName, string clientKey)
        {
            using var db = GetDbContext(false);
            // Looks the unit up by client key among non-deleted remote-control rows; the host name
            // is not part of the match. An unknown client key registers a new row with Approved
            // left null.
            var dbItem = await db.Api.Where(x => x.ClientKey == clientKey && x.RemoteControl && !x.Deleted.HasValue).SingleOrDefaultAsync();
            if (dbItem is null)
            {
                //Register new!
                dbItem = new DataModel.Api
                {
                    Created = DateTimeOffset.UtcNow,
                    ApiKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)),
                    ClientKey = clientKey,
                    Name = hostName,
                    Approved = null,
                    RemoteControl = true,
                    Type = ApiTypes.REMOTECONTROL.ToString().ToUpperInvariant()
                };
                db.Api.Add(dbItem);
                await db.SaveChangesAsync();
            }
            return Transform.Api(dbItem);
        }


        public async Task<Api> GetApi(int apiId)
        {
            using var db = GetDbContext();
            // Unlike the list and authenticate methods, this does not filter out soft-deleted
            // rows, and it returns null when the id is absent.
            var dbItem = await db.Api.Where(x => x.ApiId == apiId).SingleOrDefaultAsync();
            return dbItem is null ? null : ApplyPendingUse(Transform.Api(dbItem));
        }

        public async Task<SaveData> SaveApi(Api value)
        {
            using var db = GetDbContext(false);
            DataModel.Api dbItem = null;
            // ApiId 0 means a new row. A non-zero id that does not exist makes SingleAsync throw.
            if (value.ApiId != 0)
            {
                dbItem = await db.Api.Where(x => x.ApiId == value.ApiId).SingleAsync();
            }
            else
            {
                // A new row gets its creation time and random key here; Transform.ApiToDb then
                // copies the caller's values onto it.
                dbItem = new DataModel.Api()
                {
                    Created = DateTimeOffset.UtcNow,
                    ApiKey = Convert.ToBase64String(RandomNumberGenerator.GetBytes(32))
                };
                db.Api.Add(dbItem);
            }
            Transform.ApiToDb(value, dbItem);
            await db.SaveChangesAsync();
            // The database-assigned id is written back into the caller's object as well as
            // returned.
            value.ApiId = dbItem.ApiId;
            return new SaveData(dbItem.ApiId, dbItem.Created);
        }

        public Task SetApiLastConnect(int apiId)
        {
            return RecordApiKeyUse(apiId);
        }


        public async Task DeleteApi(int apiId)
        {
            using var db = GetDbContext(false);
            var dbItem = await db.Api.Where(x => x.ApiId == apiId).SingleAsync();
            // Deleting twice keeps the first deletion time; the row is soft-deleted, never
            // removed.
            if (!dbItem.Deleted.HasValue)
            {
                dbItem.Deleted = (DateTimeOffset)DateTime.UtcNow;
            }
            await db.SaveChangesAsync();
            // Drops any unflushed use so the next flush will not stamp a deleted row.
            pendingApiKeyUses.TryRemove(apiId, out _);
        }

        public async Task<DateTime?> GetScheduleSnooze(DateTime now)
        {
            using var db = GetDbContext();
            // Returns the latest snooze end still after now, or null when none is active.
            return await db.ScheduleSnooze.Where(x => x.Until > now).OrderByDescending(x => x.Until).Select(o => (DateTime?)o.Until).FirstOrDefaultAsync();
        }

        public async Task AddSnoozedSchedule(DateTime until)
        {
            using (var db = GetDbContext(false))
            {
                // ExecuteDeleteAsync runs immediately, outside the later SaveChangesAsync, so all
                // rows are gone before the new one is inserted; afterwards only this snooze
                // exists.
                await db.ScheduleSnooze.ExecuteDeleteAsync();//Remove ALL Snoozes!

                ScheduleSnooze snooze = new()
                {
                    Created = DateTime.UtcNow,
                    Until = until
                };
                db.ScheduleSnooze.Add(snooze);
                await db.SaveChangesAsync();
            }
        }

        public async Task ResumeSnoozedSchedules()
        {
            using (var db = GetDbContext(false))
            {
                // Clearing every row makes GetScheduleSnooze return null from now on.
                await db.ScheduleSnooze.ExecuteDeleteAsync();//Remove ALL Snoozes!
            }
        }

        public async Task<IList<Api>> ListApis(bool? remoteControl = null)
        {
            using var db = GetDbContext();
            var items = db.Api.Where(x => !x.Deleted.HasValue);
            if (remoteControl.HasValue)
            {
                // Null applies no filter; true or false keeps only remote-control or only other
                // rows. Unlike ListApiKeys, no ordering is applied.
                items = items.Where(x => x.RemoteControl == remoteControl.Value);
            }
            return (await items.ToListAsync()).Select(x => ApplyPendingUse(Transform.Api(x))).ToList();
        }




    }
}
