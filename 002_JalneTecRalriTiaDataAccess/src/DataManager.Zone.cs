/*
 * Soft-deletes fixture profiles and provides list, lookup, save and soft-delete for zones. Each
 * call opens its own context and disposes it in a finally block. Zones carry both a numeric id and
 * a code; saving fills in a missing code from GetNextZoneCode and rejects a code held by another
 * undeleted zone with DuplicateException. Deleted rows keep their data with a Deleted timestamp
 * and are skipped by the list and by-code lookup, but the by-id lookup still returns them.
 */
using System;
using System.Threading.Tasks;
using Microsoft.EntityFrameworkCore;
using System.Linq;
using JalneTec.RalriTia.BusinessObject;
using System.Collections.Generic;
using BO = JalneTec.RalriTia.BusinessObject;
using DM = JalneTec.RalriTia.DataModel;

namespace JalneTec.RalriTia.DataAccess
{
	public partial class DataManager : IDataManager
	{
		public async Task DeleteFixtureProfile(int fixtureProfileId)
		{
			var db = GetDbContext(false);
			try
			{
				// SingleAsync throws if the profile id does not exist.
				var dbItem = await db.FixtureProfile.Where(x => x.FixtureProfileId == fixtureProfileId).SingleAsync();

				// Repeated deletes keep the original timestamp.
				if (dbItem.Deleted == null)
					dbItem.Deleted = DateTime.UtcNow;

				await db.SaveChangesAsync();
			}
			finally
			{
				db?.Dispose();
			}
		}

		// -------------------------------------------------------------------------------------
		// Zone
		// -------------------------------------------------------------------------------------

		public async Task<IList<BO.Zone>> ListZones()
		{
			var db = GetDbContext(true);
			try
			{
				// Live zones are ordered by name rather than id.
				var list = await db.Zone
					.Where(x => x.Deleted == null)
					.OrderBy(x => x.Name)
					.ToListAsync();
				return list.Select(x => Transform.Zone(x)).ToList();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<BO.Zone> GetZone(int zoneId)
		{
			var db = GetDbContext(true);
			try
			{
				var item = await db.Zone.Where(x => x.ZoneId == zoneId).SingleAsync();
				return Transform.Zone(item);
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<BO.Zone> GetZoneByCode(string code)
		{
			var db = GetDbContext(true);
			try
			{
				// SingleOrDefaultAsync returns null when no live zone has the code and throws if
				// more than one does; deleted zones with the same code are ignored.
				var item = await db.Zone.Where(x => x.Code == code && x.Deleted == null).SingleOrDefaultAsync();
				return item == null ? null : Transform.Zone(item);
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<BO.SaveData> SaveZone(BO.Zone value)
		{
			// A null or empty code is replaced before the context is opened, so a generated code
			// also passes through the duplicate check below.
			if (string.IsNullOrEmpty(value.Code))
				value.Code = await this.GetNextZoneCode();

			var db = GetDbContext(false);

			DM.Zone dbItem;

			try
			{
				if (value.ZoneId != 0)
					dbItem = await db.Zone.Where(x => x.ZoneId == value.ZoneId).SingleAsync();
				else
				{
					dbItem = new DM.Zone
					{
						Created = DateTime.UtcNow
					};
					db.Zone.Add(dbItem);
				}

				// Only stored rows are compared, and the zone being saved is excluded; for
				// example, giving zone 3 a code held by live zone 7 throws, while reusing the code
				// of a deleted zone is allowed.
				if (await db.Zone.AnyAsync(x => x.Deleted == null && x.ZoneId != value.ZoneId && x.Code == value.Code))
					throw new DuplicateException("Duplicate code");

				Transform.ZoneToDb(value, dbItem);

				await db.SaveChangesAsync();

				// Writing the id back lets the caller save the same object again as an update.
				value.ZoneId = dbItem.ZoneId;

				return new SaveData(dbItem.ZoneId, dbItem.Code, dbItem.Created);
			}
			finally
			{
				db?.Dispose();
			}
		}

		/// <summary>
		/// Sets the Zone record's Deleted field to the currenty date & time in order to mark this record
		/// as deleted.
		/// </summary>
		/// <param name="zoneId">The primary key of the record.</param>
		public async Task DeleteZone(int zoneId)
		{
			var db = GetDbContext(false);
			try
			{
				var dbItem = await db.Zone.Where(x => x.ZoneId == zoneId).SingleAsync();

				if (dbItem.Deleted == null)
					dbItem.Deleted = DateTime.UtcNow;

				await db.SaveChangesAsync();
			}
			finally
			{
				db?.Dispose();
			}
		}
	}
}
