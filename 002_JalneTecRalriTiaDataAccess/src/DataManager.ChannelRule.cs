/*
 * Reads and writes channel rules through an Entity Framework context, converting between
 * data-model rows and business objects with Transform. Each method opens its own context from
 * GetDbContext and disposes it in a finally block, so no context is shared between calls. Deletion
 * is soft: a row gets a Deleted timestamp and the list skips it, but the by-id lookup still
 * returns it.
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
		// ChannelRule
		// -------------------------------------------------------------------------------------

		public async Task<IList<BO.ChannelRule>> ListChannelRules()
		{
			var db = GetDbContext(true);
			try
			{
				// Only rows without a Deleted timestamp are listed, ordered by id; an empty table
				// yields an empty list.
				var list = await db.ChannelRule
					.Where(x => x.Deleted == null)
					.OrderBy(x => x.ChannelRuleId)
					.ToListAsync();
				return list.Select(x => Transform.ChannelRule(x)).ToList();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<BO.ChannelRule> GetChannelRule(int channelRuleId)
		{
			var db = GetDbContext(true);
			try
			{
				// SingleAsync throws if no row has this id, and it does not filter on Deleted, so
				// a soft-deleted rule can still be fetched.
				var item = await db.ChannelRule.Where(x => x.ChannelRuleId == channelRuleId).SingleAsync();
				return Transform.ChannelRule(item);
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<BO.SaveData> SaveChannelRule(BO.ChannelRule value)
		{
			var db = GetDbContext(false);

			DM.ChannelRule dbItem;

			try
			{
				// A nonzero id updates an existing row and throws if that row is gone; zero
				// inserts a new row with Created stamped in UTC.
				if (value.ChannelRuleId != 0)
					dbItem = await db.ChannelRule.Where(x => x.ChannelRuleId == value.ChannelRuleId).SingleAsync();
				else
				{
					dbItem = new DM.ChannelRule
					{
						Created = DateTime.UtcNow
					};
					db.ChannelRule.Add(dbItem);
				}

				Transform.ChannelRuleToDb(value, dbItem);

				await db.SaveChangesAsync();

				// The id generated by the database is copied back onto the caller's object, so
				// saving the same object again updates instead of inserting.
				value.ChannelRuleId = dbItem.ChannelRuleId;

				return new BO.SaveData(dbItem.ChannelRuleId, dbItem.Created);
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task DeleteChannelRule(int channelRuleId)
		{
			var db = GetDbContext(false);
			try
			{
				var dbItem = await db.ChannelRule.Where(x => x.ChannelRuleId == channelRuleId).SingleAsync();

				// The first deletion time is kept; deleting again leaves the timestamp unchanged.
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
