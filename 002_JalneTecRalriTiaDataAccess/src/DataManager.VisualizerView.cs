/*
 * Loads and saves visualizer views together with their placements and objects. Both read methods
 * load the view rows with Include, build a code-to-id map of fixture instances from the same
 * context, and pass each transformed view through ResolvePlacementFixtures, which keeps only
 * placements whose fixture code is in that map and fills in their instance id. Saving rejects a
 * code already used by another undeleted view. Each call opens and disposes its own context.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using JalneTec.RalriTia.BusinessObject;

using Microsoft.EntityFrameworkCore;

using DM = JalneTec.RalriTia.DataModel;

namespace JalneTec.RalriTia.DataAccess
{
	public partial class DataManager
	{
		// -------------------------------------------------------------------------------------
		// VisualizerView
		// -------------------------------------------------------------------------------------

		public async Task<IList<VisualizerView>> ListVisualizerViews()
		{
			var db = GetDbContext(true);
			try
			{
				// Views are sorted by SortOrder, with the id breaking ties so views with equal
				// sort order come back in a fixed order.
				var list = await db.VisualizerView
					.Include(x => x.Placements)
					.Include(x => x.Objects)
					.Where(x => x.Deleted == null)
					.OrderBy(x => x.SortOrder)
					.ThenBy(x => x.VisualizerViewId)
					.ToListAsync();

				// The map is built once per call and shared by every view in the list.
				var codeToId = await GetFixtureInstanceIdsByCode(db);

				return list
					.Select(x => ResolvePlacementFixtures(Transform.VisualizerView(x), codeToId))
					.ToList();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<VisualizerView> GetVisualizerView(int visualizerViewId)
		{
			var db = GetDbContext(true);
			try
			{
				var item = await db.VisualizerView
					.Include(x => x.Placements)
					.Include(x => x.Objects)
					.Where(x => x.VisualizerViewId == visualizerViewId)
					.SingleAsync();

				var codeToId = await GetFixtureInstanceIdsByCode(db);
				return ResolvePlacementFixtures(Transform.VisualizerView(item), codeToId);
			}
			finally
			{
				db?.Dispose();
			}
		}

		/// <summary>
		/// Drops any placement whose <c>FixtureCode</c> no longer resolves to a live fixture
		/// instance. Placements that do resolve have their <c>FixtureInstanceId</c> populated.
		/// </summary>
		private static VisualizerView ResolvePlacementFixtures(
			VisualizerView view,
			Dictionary<string, int> codeToId)
		{
			// The view is changed in place: placements with codes A, B and C and a map holding A
			// to 5 and C to 9 leave placement A with id 5 and C with id 9, and B is dropped.
			var resolved = new List<VisualizerPlacement>(view.Placements.Count);
			foreach (var placement in view.Placements)
			{
				if (codeToId.TryGetValue(placement.FixtureCode, out var instanceId))
				{
					placement.FixtureInstanceId = instanceId;
					resolved.Add(placement);
				}
			}
			// A new list is assigned instead of removing entries inside the loop, which would
			// invalidate the enumerator.
			view.Placements = resolved;
			return view;
		}

		public async Task<SaveData> SaveVisualizerView(VisualizerView value)
		{
			var db = GetDbContext(false);

			DM.VisualizerView dbItem;

			try
			{
				if (value.VisualizerViewId != 0)
					dbItem = await db.VisualizerView
						.Where(x => x.VisualizerViewId == value.VisualizerViewId)
						.SingleAsync();
				else
				{
					dbItem = new DM.VisualizerView
					{
						Created = DateTime.UtcNow
					};
					db.VisualizerView.Add(dbItem);
				}

				// The query runs against the database, so a new row added above but not yet saved
				// is not counted; for a new view the id is 0, which excludes no stored row. A
				// match throws before SaveChangesAsync, so nothing is written.
				if (await db.VisualizerView.AnyAsync(
					    x => x.Deleted == null
					         && x.VisualizerViewId != value.VisualizerViewId
					         && x.Code == value.Code))
				{
					throw new DuplicateException("Duplicate code");
				}

				Transform.VisualizerViewToDb(value, dbItem);

				await db.SaveChangesAsync();

				// The generated id is written back so the same object saves as an update next
				// time.
				value.VisualizerViewId = dbItem.VisualizerViewId;

				return new SaveData(dbItem.VisualizerViewId, dbItem.Code, dbItem.Created);
			}
			finally
			{
				db?.Dispose();
			}
		}
	}
}
