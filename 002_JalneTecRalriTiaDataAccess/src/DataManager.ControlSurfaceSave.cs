/*
 * Saves control surfaces, soft-deletes them and reads OSC clients, each method using its own
 * context from GetDbContext and disposing it in finally. SaveControlSurface loads or creates the
 * surface and copies its scalar fields. It then removes child rows whose ids the incoming object
 * no longer carries and flushes. Next it upserts banks and sections and flushes again, then
 * upserts assignments and their one-to-one children through UpsertChild, all flushes sharing one
 * transaction. Assignments find their bank and section by BankIndex and Ordinal, because new
 * children have no id until flushed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using ControlSurface = JalneTec.RalriTia.BusinessObject.ControlSurface;
using OscClient = JalneTec.RalriTia.BusinessObject.OscClient;
using Microsoft.EntityFrameworkCore;

namespace JalneTec.RalriTia.DataAccess
{
    public partial class DataManager : IDataManager
    {
		//Control Surface ---------------------------------------------------


        public async Task<SaveData> SaveControlSurface(ControlSurface value)
        {
            // Validation runs before any context is created, so a rejected value never touches the
            // database.
            ValidateControlSurface(value);

			var db = GetDbContext(readOnly: false);
			DataModel.ControlSurface dbItem;

			Dictionary<int, DataModel.ControlSurfaceBank> existingBanksById;
			Dictionary<int, DataModel.ControlSurfaceSection> existingSectionsById;
			Dictionary<int, DataModel.ControlSurfaceAssignment> existingAssignmentsById;

			try
			{
				// An id of 0 means a new surface. A nonzero id must match exactly one row, or
				// SingleAsync throws and nothing is written.
				if (value.ControlSurfaceId != 0)
				{
					// All five one-to-one children are eagerly loaded so the removal steps below
					// can reach them through navigation properties without further queries.
					dbItem = await db.ControlSurface
						.Include(s => s.Banks)
						.Include(s => s.Sections)
						.Include(s => s.Assignments).ThenInclude(a => a.MidiBinding)
						.Include(s => s.Assignments).ThenInclude(a => a.OscBinding)
						.Include(s => s.Assignments).ThenInclude(a => a.TriggerAction)
						.Include(s => s.Assignments).ThenInclude(a => a.ContinuousAction)
						.Include(s => s.Assignments).ThenInclude(a => a.ButtonAppearance)
						.Where(x => x.ControlSurfaceId == value.ControlSurfaceId)
						.SingleAsync();

					dbItem.LastModified = DateTimeOffset.UtcNow;

					// These id-keyed maps let each incoming child find its tracked entity. An
					// incoming child whose id is absent from them is treated as new.
					existingBanksById = dbItem.Banks.ToDictionary(b => b.ControlSurfaceBankId);
					existingSectionsById = dbItem.Sections.ToDictionary(s => s.ControlSurfaceSectionId);
					existingAssignmentsById = dbItem.Assignments.ToDictionary(a => a.ControlSurfaceAssignmentId);
				}
				else
				{
					// For a new surface the maps stay empty, so every incoming child is inserted.
					dbItem = new DataModel.ControlSurface
					{
						Created = DateTimeOffset.UtcNow,
						CreatedUserId = AuditUserId
					};

					db.ControlSurface.Add(dbItem);

					existingBanksById = new Dictionary<int, DataModel.ControlSurfaceBank>();
					existingSectionsById = new Dictionary<int, DataModel.ControlSurfaceSection>();
					existingAssignmentsById = new Dictionary<int, DataModel.ControlSurfaceAssignment>();
				}

				Transform.ControlSurfaceToDb(value, dbItem);

				// ---- Reconcile child collections ----- EF doesn't easily handle implicit parent/child replacement

				// 1. Banks: remove any existing bank not in incoming list
				var incomingBankIds = new HashSet<int>(
					value.Banks.Where(b => b.ControlSurfaceBankId != 0).Select(b => b.ControlSurfaceBankId));

				// The collection is snapshotted with ToList because removals may alter it during
				// iteration. Incoming ids of 0 never protect anything: existing banks {5,6} with
				// incoming {5,0} removes bank 6 and later inserts a new one.
				foreach (var eb in dbItem.Banks.ToList())
				{
					if (!incomingBankIds.Contains(eb.ControlSurfaceBankId))
						db.ControlSurfaceBank.Remove(eb);
				}

				// 2. Sections: remove any existing section not in incoming list.
				// Also remove its assignments first.
				var incomingSectionIds = new HashSet<int>(
					value.Sections.Where(s => s.ControlSurfaceSectionId != 0).Select(s => s.ControlSurfaceSectionId));

				foreach (var es in dbItem.Sections.ToList())
				{
					if (!incomingSectionIds.Contains(es.ControlSurfaceSectionId))
					{
						// A dropped section's assignments and their one-to-one children are
						// removed before the section itself.
						foreach (var ea in dbItem.Assignments.Where(x => x.ControlSurfaceSectionId == es.ControlSurfaceSectionId).ToList())
						{
							if (ea.MidiBinding != null) db.MidiBinding.Remove(ea.MidiBinding);
							if (ea.OscBinding != null) db.OscBinding.Remove(ea.OscBinding);
							if (ea.TriggerAction != null) db.TriggerAction.Remove(ea.TriggerAction);
							if (ea.ContinuousAction != null) db.ContinuousAction.Remove(ea.ContinuousAction);
							if (ea.ButtonAppearance != null) db.ButtonAppearance.Remove(ea.ButtonAppearance);
							db.ControlSurfaceAssignment.Remove(ea);
						}
						db.ControlSurfaceSection.Remove(es);
					}
				}

				// 3. Assignments: remove any existing assignment not in incoming list
				var incomingAssignmentIds = new HashSet<int>(
					value.Assignments.Where(a => a.ControlSurfaceAssignmentId != 0).Select(a => a.ControlSurfaceAssignmentId));

				// This pass covers assignments whose id was not sent back, whatever section they
				// belong to.
				foreach (var ea in dbItem.Assignments.ToList())
				{
					if (!incomingAssignmentIds.Contains(ea.ControlSurfaceAssignmentId))
					{
						if (ea.MidiBinding != null) db.MidiBinding.Remove(ea.MidiBinding);
						if (ea.OscBinding != null) db.OscBinding.Remove(ea.OscBinding);
						if (ea.TriggerAction != null) db.TriggerAction.Remove(ea.TriggerAction);
						if (ea.ContinuousAction != null) db.ContinuousAction.Remove(ea.ContinuousAction);
						if (ea.ButtonAppearance != null) db.ButtonAppearance.Remove(ea.ButtonAppearance);
						db.ControlSurfaceAssignment.Remove(ea);
					}
				}

				// All flushes below run in one transaction, so a failed save leaves nothing committed
				await using var tx = await db.Database.BeginTransactionAsync();

				// Flush removals before re-inserting children to avoid unique-constraint churn
				await db.SaveChangesAsync();

				// ---- Reinsert/replace children ----

				// Map of BankIndex → DB bank, so assignments can link by BankIndex later
				var bankByIncomingIndex = new Dictionary<int, DataModel.ControlSurfaceBank>();

				foreach (var bsBank in value.Banks)
				{
					DataModel.ControlSurfaceBank dbBank;

					if (bsBank.ControlSurfaceBankId != 0 && existingBanksById.TryGetValue(bsBank.ControlSurfaceBankId, out var eb))
						dbBank = eb;
					else
					{
						// For a new surface the earlier flush has already inserted the parent, so
						// dbItem.ControlSurfaceId holds its generated id here.
						dbBank = new DataModel.ControlSurfaceBank { ControlSurfaceId = dbItem.ControlSurfaceId };
						db.ControlSurfaceBank.Add(dbBank);
					}

					Transform.ControlSurfaceBankToDb(bsBank, dbBank);
					// If two incoming banks share a BankIndex, the later one overwrites the entry,
					// so assignments link to it.
					bankByIncomingIndex[bsBank.BankIndex] = dbBank;
				}

				var sectionByIncomingOrdinal = new Dictionary<int, DataModel.ControlSurfaceSection>();

				foreach (var bsSection in value.Sections)
				{
					DataModel.ControlSurfaceSection dbSection;

					if (bsSection.ControlSurfaceSectionId != 0 && existingSectionsById.TryGetValue(bsSection.ControlSurfaceSectionId, out var es))
						dbSection = es;
					else
					{
						dbSection = new DataModel.ControlSurfaceSection { ControlSurfaceId = dbItem.ControlSurfaceId };
						db.ControlSurfaceSection.Add(dbSection);
					}

					Transform.ControlSurfaceSectionToDb(bsSection, dbSection);
					// Sections are keyed by Ordinal the same way, with the last duplicate winning.
					sectionByIncomingOrdinal[bsSection.Ordinal] = dbSection;
				}

				// Flush banks and sections before assignment insert
				await db.SaveChangesAsync();

				// Banks and sections flushed just above now exist as rows, so new assignments can
				// reference them.
				foreach (var bsAssignment in value.Assignments)
				{
					DataModel.ControlSurfaceAssignment dbA;

					if (bsAssignment.ControlSurfaceAssignmentId != 0 && existingAssignmentsById.TryGetValue(bsAssignment.ControlSurfaceAssignmentId, out var ea))
						dbA = ea;
					else
					{
						dbA = new DataModel.ControlSurfaceAssignment { ControlSurfaceId = dbItem.ControlSurfaceId };
						db.ControlSurfaceAssignment.Add(dbA);
					}

					// Parent links — resolve by natural key
					if (bsAssignment.Section != null && sectionByIncomingOrdinal.TryGetValue(bsAssignment.Section.Ordinal, out var sec))
						dbA.ControlSurfaceSection = sec;

					// The section link above is left unchanged when unmatched. The bank link is
					// set to null when the assignment has no bank or its BankIndex matches no
					// saved bank.
					dbA.ControlSurfaceBank = bsAssignment.Bank != null && bankByIncomingIndex.TryGetValue(bsAssignment.Bank.BankIndex, out var bk) ? bk : null;

					dbA.Label = bsAssignment.Label;
					dbA.SlotIndex = bsAssignment.SlotIndex;
					dbA.HoldToConfirm = bsAssignment.HoldToConfirm;
					dbA.ShowValue = bsAssignment.ShowValue;
					// Blank or whitespace-only formats are stored as null; others are trimmed, so
					// " 0.0 dB " becomes "0.0 dB".
					dbA.ValueFormat = string.IsNullOrWhiteSpace(bsAssignment.ValueFormat) ? null : bsAssignment.ValueFormat.Trim();

					// One-to-one children: MidiBinding / OscBinding / ContinuousAction / TriggerAction / ButtonAppearance

					UpsertChild<BusinessObject.MidiBinding, DataModel.MidiBinding>(
						db, bsAssignment.MidiBinding, dbA.MidiBinding,
						Transform.MidiBindingToDb,
						bind => dbA.MidiBinding = bind,
						() => dbA.MidiBinding = null);

					UpsertChild<BusinessObject.OscBinding, DataModel.OscBinding>(
						db, bsAssignment.OscBinding, dbA.OscBinding,
						Transform.OscBindingToDb,
						bind => dbA.OscBinding = bind,
						() => dbA.OscBinding = null);

					// The assignment's Action property feeds the TriggerAction child.
					UpsertChild<BusinessObject.TriggerActionBase, DataModel.TriggerAction>(
						db, bsAssignment.Action, dbA.TriggerAction,
						Transform.TriggerActionBaseToDb,
						act => dbA.TriggerAction = act,
						() => dbA.TriggerAction = null);

					UpsertChild<BusinessObject.ContinuousAction, DataModel.ContinuousAction>(
						db, bsAssignment.ContinuousAction, dbA.ContinuousAction,
						Transform.ContinuousActionToDb,
						ca => dbA.ContinuousAction = ca,
						() => dbA.ContinuousAction = null);

					UpsertChild<BusinessObject.ButtonAppearance, DataModel.ButtonAppearance>(
						db, bsAssignment.Appearance, dbA.ButtonAppearance,
						Transform.ButtonAppearanceToDb,
						ap => dbA.ButtonAppearance = ap,
						() => dbA.ButtonAppearance = null);
				}

				// Final flush
				await db.SaveChangesAsync();
				// If anything throws before this commit, the transaction is disposed uncommitted
				// and all flushes above roll back.
				await tx.CommitAsync();

				// Reflect DB-generated ID back on the BO
				value.ControlSurfaceId = dbItem.ControlSurfaceId;

				// The new id is also written back onto value so the caller's object matches the
				// saved row.
				return new SaveData
				{
					Id = dbItem.ControlSurfaceId,
					Created = dbItem.Created,
					LastModified = dbItem.LastModified
				};
			}
			finally
			{
				// The context is disposed on success and failure alike.
				db?.Dispose();
			}
		}

		/// <summary>
		/// Generic reconcile helper for one-to-one child entities (MidiBinding, OscBinding, TriggerAction, ContinuousAction, ButtonAppearance).
		/// If incoming is null and an existing child exists, it's removed. If incoming is non-null:
		///   - if existing exists, updated in place
		///   - else a new entity is created and added to the context
		/// </summary>
		private static void UpsertChild<TBo, TDb>(
			DataModel.MainDbContext db,
			TBo? incoming,
			TDb? existing,
			Func<TBo, TDb, TDb> toDb,
			Action<TDb> assignNew,
			Action clearExisting)
			where TBo : class
			where TDb : class
		{
			// There are four cases: incoming and existing both present update in place; incoming
			// only creates; existing only deletes; neither does nothing.
			if (incoming != null)
			{
				if (existing != null)
				{
					toDb(incoming, existing);
				}
				else
				{
					// The return value is what gets added, so toDb must build and return a new
					// entity when its target is null.
					var fresh = toDb(incoming, default!);
					db.Set<TDb>().Add(fresh);
					// Attaching the new entity to the assignment's navigation lets EF set the
					// foreign key on save.
					assignNew(fresh);
				}
			}
			else if (existing != null)
			{
				// Clearing the navigation after the removal keeps the assignment from pointing at
				// a deleted entity.
				db.Set<TDb>().Remove(existing);
				clearExisting();
			}
		}

		/// <summary>
		/// Deletion is soft: the row stays, only Deleted is stamped.
		/// </summary>
		public async Task DeleteControlSurface(int controlSurfaceId)
		{
			var db = GetDbContext(readOnly: false);

			try
			{
				// SingleAsync throws if the id matches no row.
				var dbItem = await db.ControlSurface
					.Where(x => x.ControlSurfaceId == controlSurfaceId)
					.SingleAsync();

				// A repeated delete keeps the first timestamp instead of moving it forward.
				if (!dbItem.Deleted.HasValue)
				{
					dbItem.Deleted = DateTimeOffset.UtcNow;
				}

				await db.SaveChangesAsync();
			}
			finally
			{
				db?.Dispose();
			}
		}


		//Osc Client  ---------------------------------------------------
		public async Task<IList<OscClient>> ListOscClients()
		{
			var db = GetDbContext(readOnly: true);

			try
			{
				// The Deleted filter runs in the database query, while Transform.OscClient maps
				// rows in memory after ToListAsync.
				return (await db.OscClient
					.Where(x => !x.Deleted.HasValue)
					.ToListAsync())
					.Select(x => Transform.OscClient(x, null))
					.ToList();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<OscClient> GetOscClient(int oscClientId)
		{
			var db = GetDbContext(readOnly: true);

			try
			{
				// Unlike the list, this lookup does not filter on Deleted, so a soft-deleted
				// client can still be fetched by id.
				return Transform.OscClient(await db.OscClient
					.Where(x => x.OscClientId == oscClientId)
					.SingleAsync(), null);
			}
			finally
			{
				db?.Dispose();
			}
		}
    }
}
