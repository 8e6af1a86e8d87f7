/*
 * Reads and writes input triggers, output events, control values and scripts through Entity
 * Framework Core, with each method opening its own context from GetDbContext and disposing it in a
 * finally block. The save methods share a pattern: generate a code when it is empty, load the row
 * by id or create a new one, reject a clash among undeleted rows, copy fields, save, and write the
 * stored id back onto the caller's object. Deletes are soft and only stamp Deleted. List methods
 * skip soft-deleted rows and sort by Name, while Get by id returns deleted rows too.
 */
namespace JalneTec.RalriTia.DataAccess
{
	using JalneTec.RalriTia.BusinessObject;
	using Microsoft.EntityFrameworkCore;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;

	public partial class DataManager : IDataManager
	{
		public async Task<SaveData> SaveInputTrigger( InputTrigger value )
		{
			DataModel.InputTrigger? dbItem;

			// The code is generated before this method's context exists, so it comes from a
			// separate read.
			if ( string.IsNullOrEmpty( value.Code ) )
				value.Code = await this.GetNextInputTriggerCode();

			var db = this.GetDbContext( false );

			try
			{
				// With no id but an ExternalId, the id of an undeleted row with that ExternalId is
				// adopted, so importing the same external item again updates it instead of
				// inserting a copy; FirstOrDefaultAsync yields 0 when nothing matches, which leads
				// to the insert branch.
				if ( value.InputTriggerId == 0 && !string.IsNullOrEmpty( value.ExternalId ) )
				{
					value.InputTriggerId = await db.InputTrigger
						.Where( x => x.ExternalId == value.ExternalId && !x.Deleted.HasValue )
						.Select( x => x.InputTriggerId )
						.FirstOrDefaultAsync();
				}

				if ( value.InputTriggerId != 0 )
				{
					// Both children are included so the action and continuous-action handling
					// below sees the existing rows. SingleAsync throws when the id has no row, and
					// it does not exclude deleted rows.
					dbItem = await db.InputTrigger
						.Include( x => x.TriggerAction )
						.Include( x => x.ContinuousAction )
						.Where( x => x.InputTriggerId == value.InputTriggerId )
						.SingleAsync();

					dbItem.LastModified = DateTimeOffset.UtcNow;
				}
				else
				{
					// A new row keeps InputTriggerId 0, so the duplicate check below compares
					// against every undeleted trigger.
					dbItem = new DataModel.InputTrigger() { Created = DateTimeOffset.UtcNow, CreatedUserId = this.AuditUserId };
					db.InputTrigger.Add( dbItem );
				}

				// The check runs before any field is copied; if it throws, SaveChangesAsync is
				// never reached and disposing the context discards the added entity.
				if ( await db.InputTrigger.AnyAsync( x => !x.Deleted.HasValue && x.InputTriggerId != value.InputTriggerId && x.Code == value.Code ) )
					throw new DuplicateException( "Duplicate code" );

				dbItem.Name = value.Name;
				dbItem.Code = value.Code.Trim();
				// Enums are stored as their upper-case names, e.g. TriggerTypes.SatelliteUnit
				// becomes "SATELLITEUNIT".
				dbItem.Type = value.Type.ToString().ToUpper();
				dbItem.Enabled = value.Enabled;
				dbItem.Address = value.Address;
				dbItem.StartPayload = value.StartPayload;
				dbItem.StopPayload = value.StopPayload;
				dbItem.Port = value.Port;

				dbItem.UniverseId = value.UniverseId;
				dbItem.Channel = value.Channel;
				dbItem.Threshold = value.Threshold;
				// The satellite unit id is kept only for SatelliteUnit triggers and cleared for
				// every other type, so a type change drops a stale link.
				dbItem.SatelliteUnitApiId = value.Type == TriggerTypes.SatelliteUnit ? value.SatelliteUnitApiId : null;
				dbItem.DmxTriggerMode = value.DmxTriggerMode.ToString().ToUpper();

				dbItem.ExternalId = value.ExternalId;

				dbItem.Mode = value.Mode.ToString().ToUpper();
				dbItem.InputMin = value.InputMin;
				dbItem.InputMax = value.InputMax;
				dbItem.InputJsonPath = value.InputJsonPath;
				dbItem.ValueTransformScriptCode = value.ValueTransformScriptCode;

				// Handle TriggerAction
				if ( dbItem.TriggerAction == null )
				{
					// value.Action is asserted non-null. A trigger without an action row gets a
					// new one; an existing action is updated in place below, so it keeps its
					// identity.
					dbItem.TriggerAction = Transform.TriggerActionBaseToDb( value.Action! );
					db.TriggerAction.Add( dbItem.TriggerAction );
				}
				else
				{
					Transform.TriggerActionBaseToDb( value.Action!, dbItem.TriggerAction );
				}

				// Upsert ContinuousAction
				UpsertChild( db,
					value.ContinuousAction, dbItem.ContinuousAction,
					( bo, existing ) => Transform.ContinuousActionToDb( bo!, existing ),
					ca => dbItem.ContinuousAction = ca,
					() => dbItem.ContinuousAction = null );

				// One SaveChangesAsync writes the trigger, its action and any continuous-action
				// change together.
				await db.SaveChangesAsync();

				// On insert this carries the database-generated key back to the caller.
				value.InputTriggerId = dbItem.InputTriggerId;

				return new SaveData( dbItem.InputTriggerId, dbItem.Code, dbItem.Created, dbItem.LastModified );
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task DeleteInputTrigger( int inputTriggerId )
		{
			var db = this.GetDbContext( false );

			try
			{
				// SingleAsync throws for an unknown id.
				var dbItem = await db.InputTrigger
					.Where( x => x.InputTriggerId == inputTriggerId )
					.SingleAsync();

				// Deleting again keeps the first timestamp.
				if ( !dbItem.Deleted.HasValue )
					dbItem.Deleted = DateTime.UtcNow;

				await db.SaveChangesAsync();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<IList<OutputEvent>> ListOutputEvents()
		{
			var db = this.GetDbContext( true );

			try
			{
				var dbData = await db.OutputEvent
					.Where( x => !x.Deleted.HasValue )
					.OrderBy( x => x.Name )
					.ToListAsync();

				// Each mapped result is asserted non-null.
				return dbData.Select( x => Transform.OutputEvent( x )! ).ToList();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<OutputEvent?> GetOutputEvent( int outputEventId )
		{
			var db = this.GetDbContext( true );

			try
			{
				// A missing id throws here instead of returning null, and a soft-deleted event is
				// still returned.
				var dbData = await db.OutputEvent
					.Where( x => x.OutputEventId == outputEventId )
					.SingleAsync();

				return Transform.OutputEvent( dbData );
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<SaveData> SaveOutputEvent( OutputEvent value )
		{
			if ( string.IsNullOrEmpty( value.Code ) )
				value.Code = await this.GetNextOutputEventCode();

			var db = this.GetDbContext( false );

			try
			{
				// Same ExternalId matching as for input triggers, so a re-imported event updates
				// its existing undeleted row.
				if ( value.OutputEventId == 0 && !string.IsNullOrEmpty( value.ExternalId ) )
				{
					value.OutputEventId = await db.OutputEvent
						.Where( x => x.ExternalId == value.ExternalId && !x.Deleted.HasValue )
						.Select( x => x.OutputEventId )
						.FirstOrDefaultAsync();
				}

				DataModel.OutputEvent dbItem;

				if ( value.OutputEventId != 0 )
				{
					dbItem = await db.OutputEvent
							.Where( x => x.OutputEventId == value.OutputEventId )
							.SingleAsync();

					dbItem.LastModified = DateTimeOffset.UtcNow;
				}
				else
				{
					dbItem = new DataModel.OutputEvent() { Created = DateTimeOffset.UtcNow, CreatedUserId = this.AuditUserId };
					db.OutputEvent.Add( dbItem );
				}

				// Codes must be unique among undeleted events; the row being saved is excluded by
				// its own id.
				if ( await db.OutputEvent.AnyAsync( x => !x.Deleted.HasValue && x.OutputEventId != value.OutputEventId && x.Code == value.Code ) )
					throw new DuplicateException( "Duplicate code" );

				Transform.OutputEventToDb( value, dbItem );

				await db.SaveChangesAsync();

				value.OutputEventId = dbItem.OutputEventId;

				return new SaveData( dbItem.OutputEventId, dbItem.Code, dbItem.Created, dbItem.LastModified );
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task DeleteOutputEvent( int outputEventId )
		{
			var db = this.GetDbContext( false );

			try
			{
				var dbItem = await db.OutputEvent
					.Where( x => x.OutputEventId == outputEventId )
					.SingleAsync();

				if ( !dbItem.Deleted.HasValue )
					dbItem.Deleted = DateTime.UtcNow;

				await db.SaveChangesAsync();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<IList<ControlValue>> ListControlValues()
		{
			var db = this.GetDbContext( true );

			try
			{
				// Drives is loaded so Transform.ControlValue can map it.
				var dbData = await db.ControlValue
					.Include( x => x.Drives )
					.Where( x => !x.Deleted.HasValue )
					.OrderBy( x => x.Name )
					.ToListAsync();

				return dbData.Select( x => Transform.ControlValue( x )! ).ToList();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<ControlValue?> GetControlValue( int controlValueId )
		{
			var db = this.GetDbContext( true );

			try
			{
				var dbData = await db.ControlValue
					.Include( x => x.Drives )
					.Where( x => x.ControlValueId == controlValueId )
					.SingleAsync();

				return Transform.ControlValue( dbData );
			}
			finally
			{
				db?.Dispose();
			}
		}

		/// <summary>
		/// Unlike the other saves, there is no code generation and no ExternalId lookup, and
		/// uniqueness is checked on Name.
		/// </summary>
		public async Task<SaveData> SaveControlValue( ControlValue value )
		{
			var db = this.GetDbContext( false );

			try
			{
				DataModel.ControlValue dbItem;

				if ( value.ControlValueId != 0 )
				{
					dbItem = await db.ControlValue
							.Where( x => x.ControlValueId == value.ControlValueId )
							.SingleAsync().ConfigureAwait( false );

					dbItem.LastModified = DateTimeOffset.UtcNow;
				}
				else
				{
					dbItem = new DataModel.ControlValue() { Created = DateTimeOffset.UtcNow, CreatedUserId = this.AuditUserId };
					db.ControlValue.Add( dbItem );
				}

				if ( await db.ControlValue.AnyAsync( x => !x.Deleted.HasValue && x.ControlValueId != value.ControlValueId && x.Name == value.Name ) )
					throw new DuplicateException( "Duplicate name" );

				// After the scalar fields, the Drives child is upserted with the same
				// ContinuousActionToDb mapping used for a trigger's ContinuousAction.
				Transform.ControlValueToDb( value, dbItem );

				// Upsert Drives child
				UpsertChild( db,
					value.Drives, dbItem.Drives,
					( bo, existing ) => Transform.ContinuousActionToDb( bo!, existing ),
					ca => dbItem.Drives = ca,
					() => dbItem.Drives = null );

				// Saves the control value and its Drives change in one call.
				await db.SaveChangesAsync().ConfigureAwait( false );

				value.ControlValueId = dbItem.ControlValueId;

				return new SaveData( dbItem.ControlValueId, dbItem.Code, dbItem.Created, dbItem.LastModified );
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task DeleteControlValue( int controlValueId )
		{
			var db = this.GetDbContext( false );

			try
			{
				var dbItem = await db.ControlValue
					.Where( x => x.ControlValueId == controlValueId )
					.SingleAsync();

				if ( !dbItem.Deleted.HasValue )
					dbItem.Deleted = DateTime.UtcNow;

				await db.SaveChangesAsync();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<IList<Script>> ListScripts()
		{
			var db = this.GetDbContext( true );

			try
			{
				var dbData = await db.Script
					.Where( x => !x.Deleted.HasValue )
					.OrderBy( x => x.Name )
					.ToListAsync();

				return dbData.Select( x => Transform.Script( x )! ).ToList();
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<Script?> GetScript( int scriptId )
		{
			var db = this.GetDbContext( true );

			try
			{
				var dbData = await db.Script
					.Where( x => x.ScriptId == scriptId )
					.SingleAsync();

				return Transform.Script( dbData );
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task<Script?> GetScriptByCode( string code )
		{
			var db = this.GetDbContext( true );

			try
			{
				// Returns null when no undeleted script has the code, and throws if more than one
				// does. The duplicate check in SaveScript is what keeps this to at most one.
				var dbData = await db.Script
					.Where( x => !x.Deleted.HasValue && x.Code == code )
					.SingleOrDefaultAsync();

				return dbData == null ? null : Transform.Script( dbData );
			}
			finally
			{
				db?.Dispose();
			}
		}

		/// <summary>
		/// Takes the highest number after an "SCR" prefix among undeleted scripts and adds one.
		/// Because deleted scripts are skipped, the number of a deleted script can be issued again.
		/// </summary>
		public async Task<string> GetNextScriptCode()
		{
			var db = this.GetDbContext( true );

			try
			{
				var codes = await db.Script
					.Where( x => !x.Deleted.HasValue )
					.Select( x => x.Code )
					.ToListAsync();

				int max = 0;

				foreach ( var c in codes )
				{
					// Codes that lack the prefix or whose rest does not parse are ignored. For
					// example, SCR3, SCR12, SCRX and ABC7 give max 12, so the next code is
					// "SCR13".
					if ( c.StartsWith( "SCR" ) && int.TryParse( c.Substring( 3 ), out int n ) && n > max )
						max = n;
				}

				// With no matching codes, max stays 0 and the result is "SCR1".
				return $"SCR{max + 1}";
			}
			finally
			{
				db?.Dispose();
			}
		}

		/// <summary>
		/// Saves a script by id only, with no ExternalId lookup.
		/// </summary>
		public async Task<SaveData> SaveScript( Script value )
		{
			if ( string.IsNullOrEmpty( value.Code ) )
				value.Code = await this.GetNextScriptCode();

			var db = this.GetDbContext( false );

			try
			{
				DataModel.Script dbItem;

				if ( value.ScriptId != 0 )
				{
					dbItem = await db.Script
							.Where( x => x.ScriptId == value.ScriptId )
							.SingleAsync();

					dbItem.LastModified = DateTimeOffset.UtcNow;
				}
				else
				{
					dbItem = new DataModel.Script() { Created = DateTimeOffset.UtcNow, CreatedUserId = this.AuditUserId };
					db.Script.Add( dbItem );
				}

				// A generated or supplied code must not match another undeleted script, or the
				// save fails before anything is written.
				if ( await db.Script.AnyAsync( x => !x.Deleted.HasValue && x.ScriptId != value.ScriptId && x.Code == value.Code ) )
					throw new DuplicateException( "Duplicate code" );

				Transform.ScriptToDb( value, dbItem );

				await db.SaveChangesAsync();

				value.ScriptId = dbItem.ScriptId;

				return new SaveData( dbItem.ScriptId, dbItem.Code, dbItem.Created, dbItem.LastModified );
			}
			finally
			{
				db?.Dispose();
			}
		}

		public async Task DeleteScript( int scriptId )
		{
			var db = this.GetDbContext( false );

			try
			{
				var dbItem = await db.Script
					.Where( x => x.ScriptId == scriptId )
					.SingleAsync();

				// Deleting again keeps the first timestamp.
				if ( !dbItem.Deleted.HasValue )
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
