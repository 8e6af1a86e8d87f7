/*
 * Stores, generates codes for and soft-deletes effect records, and later physically removes
 * soft-deleted rows across many tables. SaveEffect fills in a generated code when none is given,
 * then loads the row or creates a new one. It rejects a code that another non-deleted effect
 * already uses, then copies the fields and saves. DeleteSoftDeleted sends one raw DELETE per table
 * in a fixed list, logging and skipping any table that fails. Each public method opens and
 * disposes its own context.
 */
using JalneTec.RalriTia.BusinessObject;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Security.Cryptography;
using System.Threading;
using System.Threading.Tasks;
using devicesDb = JalneTec.RalriTia.DataModel;
using JsonConvert = Newtonsoft.Json.JsonConvert;
using Formatting = Newtonsoft.Json.Formatting;

namespace JalneTec.RalriTia.DataAccess
{
	public partial class DataManager : IDataManager
	{
		public async Task<SaveData> SaveEffect(Effect value)
		{
			if (string.IsNullOrEmpty(value.Code))
			{
				// The code is computed in a separate context before this save, from the codes of
				// non-deleted effects.
				value.Code = await GetNextEffectCode();
			}

			devicesDb.MainDbContext db = GetDbContext(false);
			try
			{
				devicesDb.Effect? dbItem;
				if (value.EffectId != 0)
				{
					// SingleAsync throws when no row has this id, so an unknown nonzero id fails
					// instead of creating a new effect.
					dbItem = await db.Effect.Where(x => (x.EffectId == value.EffectId)).SingleAsync();
					dbItem.LastModified = DateTimeOffset.UtcNow;
				}
				else
				{
					dbItem = new devicesDb.Effect
					{
						Created = DateTimeOffset.UtcNow,
						CreatedUserId = AuditUserId,
					};
					db.Effect.Add(dbItem);
				}
				// For a new effect EffectId is 0, so every stored row is checked. Soft-deleted
				// rows are ignored, so their codes can be reused.
				if (await db.Effect.AnyAsync(x => !x.Deleted.HasValue && x.EffectId != value.EffectId && x.Code == value.Code))
				{
					throw new DuplicateException("Duplicate code", null);
				}
				Transform.EffectToDb(value, dbItem);
				await db.SaveChangesAsync();
				// Copies the database-assigned id back, so the caller's object matches the stored
				// row.
				value.EffectId = dbItem.EffectId;
				return new SaveData(dbItem.EffectId, dbItem.Code, dbItem.Created, dbItem.LastModified);
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task DeleteEffect(int effectId)
		{
			devicesDb.MainDbContext db = GetDbContext(false);
			try
			{
				devicesDb.Effect dbItem = await db.Effect.Where(x => x.EffectId == effectId).SingleAsync();

				// Keeps the first deletion time, so repeated deletes do not move it later.
				if (!dbItem.Deleted.HasValue)
				{
					dbItem.Deleted = DateTime.UtcNow;
				}
				await db.SaveChangesAsync();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<string> GetNextEffectCode()
		{
			devicesDb.MainDbContext db = GetDbContext(true);
			try
			{
				List<string> existing = await db.Effect.Where(x => !x.Deleted.HasValue).Select(x => x.Code).ToListAsync();
				int max = 0;
				foreach (string code in existing)
				{
					// Example: codes EFX3, EFX12, FOO and EFXa give max 12, so the result is
					// EFX13. With no matching codes the result is EFX1.
					if (code.StartsWith("EFX") && int.TryParse(code[3..], out int num) && num > max)
					{
						max = num;
					}
				}
				return $"EFX{max + 1}";
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<int> DeleteSoftDeleted(DateTime deleteBefore)
		{
            DateTimeOffset cutoff = new(deleteBefore.ToUniversalTime(), TimeSpan.Zero);
			// Converting to UTC and formatting with the invariant culture and a zero offset makes
			// the parameter text independent of the machine's culture and time zone.
			string deleteBeforeText = cutoff.ToString("yyyy-MM-dd HH:mm:ss.fffffffzzz", CultureInfo.InvariantCulture);
			log.LogInformation("Physically deleting soft-deleted records older than {DeleteBefore:u}", cutoff);
			devicesDb.MainDbContext db = GetDbContext(false);
			try
			{
				// Tables with Deleted column - delete all soft-deleted records older than deleteBefore
				string[] tablesWithDeleted = new[]
				{
					"UserToken", "FixtureInstance", "User", "Role", "Zone",
					"FixtureProfile", "Api", "Sound", "Cue", "Preset", "Schedule",
					"Timeline", "Effect", "ColorPalette", "ColorPaletteGroup",
					"MusicShow", "CueFadeMask", "ChannelRule", "InputTrigger",
					"OutputEvent", "Output", "InputMapping", "MonitoredDevice"
				};

				int totalDeleted = 0;

				foreach (string tableName in tablesWithDeleted)
				{
					// A failing table adds 0 and the loop goes on, so the total counts only tables
					// that succeeded.
					totalDeleted += await TryDeleteSoftDeletedFromTable(db, tableName, deleteBeforeText);
				}

				log.LogInformation("Physically deleted {TotalCount} soft-deleted records", totalDeleted);
				return totalDeleted;
			}
			finally
			{
				db?.Dispose();
			}
		}

		private async Task<int> TryDeleteSoftDeletedFromTable(devicesDb.MainDbContext db, string tableName, string deleteBeforeText)
		{
			try
			{
				// The table name comes only from the fixed list. {{0}} becomes {0}, the
				// placeholder that ExecuteSqlRawAsync binds to the cutoff text.
				string sql = $"DELETE FROM \"{tableName}\" WHERE \"Deleted\" IS NOT NULL AND \"Deleted\" < {{0}}";
				int deleted = await db.Database.ExecuteSqlRawAsync(sql, deleteBeforeText);
				if (deleted > 0)
				{
					log.LogInformation("Physically deleted {Count} soft-deleted records from {Table}", deleted, tableName);
				}
				return deleted;
			}
			catch (Exception ex)
			{
				log.LogWarning(ex, "Failed to physically delete soft-deleted records from {Table}: {Message}", tableName, ex.Message);
				return 0;
			}
		}

		/// <summary>
		/// AsyncLocal gives each async flow its own value. Child tasks see it, but their changes do
		/// not flow back.
		/// </summary>
		private static AsyncLocal<AuditInfo?> currentAuditInfo = new();
		private static AuditInfo localAuditInfo = new()
		{
			Source = AuditSources.AssemblyVersion
		};

		private static readonly int[] KeyDigital8ButtonIds = { 1, 2, 3, 4, 5, 6, 7, 8 };
		private static readonly int[] StreamDeckButtonIds = { 11, 21, 31, 41, 51, 12, 22, 32, 42, 52, 13, 23, 33, 43, 53 };
		private static readonly DateTimeOffset MultiMenuCutoffUtc = new(2026, 4, 14, 0, 0, 0, TimeSpan.Zero);

		internal static double NormalizeUnit(double value)
		{
			// NaN and infinities become 0. Other values are clamped to 0..1 and rounded to four
			// places, so 1.5 gives 1 and 0.123456 gives 0.1235.
			if (!double.IsFinite(value))
			{
				return 0;
			}
			return Math.Round(Math.Clamp(value, 0, 1), 4);
		}
	}
}
