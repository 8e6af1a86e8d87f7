/*
 * Lists, fetches, saves and soft-deletes cue fade masks, converting rows with Transform in both
 * directions. Every method opens a context, works on the CueFadeMask set and disposes the context
 * in finally, even when a query throws. A save decides between insert and update by whether the
 * business object's id is zero.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;

using BO = JalneTec.RalriTia.BusinessObject;
using DM = JalneTec.RalriTia.DataModel;

namespace JalneTec.RalriTia.DataAccess
{
	public partial class DataManager
	{
		// -------------------------------------------------------------------------------------
		// CueFadeMask
		// -------------------------------------------------------------------------------------

		public async Task<IList<BO.CueFadeMask>> ListCueFadeMasks()
		{
			var db = GetDbContext(true);
			try
			{
				// Live masks are ordered by CosmosId, not by their own id.
				var list = await db.CueFadeMask
					.Where(x => x.Deleted == null)
					.OrderBy(x => x.CosmosId)
					.ToListAsync();
				return list.Select(x => Transform.CueFadeMask(x)).ToList();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<BO.CueFadeMask> GetCueFadeMask(int cueFadeMaskId)
		{
			var db = GetDbContext(true);
			try
			{
				// SingleAsync throws when the id is unknown; deleted masks are not excluded here.
				var item = await db.CueFadeMask.Where(x => x.CueFadeMaskId == cueFadeMaskId).SingleAsync();
				return Transform.CueFadeMask(item);
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<BO.SaveData> SaveCueFadeMask(BO.CueFadeMask value)
		{
			var db = GetDbContext(false);

			DM.CueFadeMask dbItem;

			try
			{
				// An id of zero creates a new row stamped with Created in UTC; any other id must
				// match a stored row.
				if (value.CueFadeMaskId != 0)
					dbItem = await db.CueFadeMask.Where(x => x.CueFadeMaskId == value.CueFadeMaskId).SingleAsync();
				else
				{
					dbItem = new DM.CueFadeMask
					{
						Created = DateTime.UtcNow
					};
					db.CueFadeMask.Add(dbItem);
				}

				Transform.CueFadeMaskToDb(value, dbItem);

				await db.SaveChangesAsync();

				// After SaveChangesAsync the generated key is available on the row and is written
				// back to the caller's object.
				value.CueFadeMaskId = dbItem.CueFadeMaskId;

				return new BO.SaveData(dbItem.CueFadeMaskId, dbItem.Created);
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task DeleteCueFadeMask(int cueFadeMaskId)
		{
			var db = GetDbContext(false);
			try
			{
				var dbItem = await db.CueFadeMask.Where(x => x.CueFadeMaskId == cueFadeMaskId).SingleAsync();

				// An already deleted mask keeps its original Deleted time.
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
