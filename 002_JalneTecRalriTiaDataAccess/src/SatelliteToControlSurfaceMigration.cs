/*
 * Moves legacy KeyDigital8 and StreamDeckMK2 satellites onto the control-surface tables, and can
 * undo conversions that produced no assignments. RunAsync loads the active satellites with their
 * buttons, then migrates each one inside its own transaction. MigrateSatelliteAsync writes the
 * surface, section, optional bank and one assignment per button, saving in stages so that
 * generated keys exist before rows that reference them. KeyDigital slots with no button row are
 * filled from the Button1-8 entries in the settings JSON. All methods share one MainDbContext, so
 * entities tracked by a failed attempt must be detached before the next save.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataModel;
using ButtonAppearance = JalneTec.RalriTia.DataModel.ButtonAppearance;
using ControlSurface = JalneTec.RalriTia.DataModel.ControlSurface;
using ControlSurfaceSection = JalneTec.RalriTia.DataModel.ControlSurfaceSection;
using ControlSurfaceBank = JalneTec.RalriTia.DataModel.ControlSurfaceBank;
using ControlSurfaceAssignment = JalneTec.RalriTia.DataModel.ControlSurfaceAssignment;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace JalneTec.RalriTia.DataAccess;

// Converts each active KeyDigital8 and StreamDeckMK2 satellite into a persisted
// ControlSurface with one ControlSurfaceSection holding its buttons.
public class SatelliteToControlSurfaceMigration
{
	private readonly ILogger log;
	private readonly MainDbContext db;

	public SatelliteToControlSurfaceMigration(ILoggerFactory loggerFactory, MainDbContext db)
	{
		this.log = loggerFactory.CreateLogger<SatelliteToControlSurfaceMigration>();
		this.db = db;
	}

	public async Task RunAsync()
	{
		// Buttons are loaded with their TriggerAction and ButtonAppearance because the clone
		// helpers read both.
		List<Satellite> satellites = await this.db.Satellite
			.Where(s => !s.Deleted.HasValue && (s.Type == "StreamDeckMK2" || s.Type == "KeyDigital8"))
			.Include(s => s.Buttons)
				.ThenInclude(b => b.TriggerAction)
			.Include(s => s.Buttons)
				.ThenInclude(b => b.ButtonAppearance)
			.ToListAsync();

		if (satellites.Count > 0)
		{
			this.log.LogInformation("Migrating {Count} satellite(s) to control surfaces", satellites.Count);

			foreach (Satellite satellite in satellites)
			{
				// Snapshot of the entities tracked before this satellite, so a failed attempt can
				// detach only what it added; otherwise those rows would be inserted by the next
				// satellite's save or by the final save.
				HashSet<object> trackedBefore = this.db.ChangeTracker.Entries().Select(e => e.Entity).ToHashSet();
				// One transaction per satellite: the staged saves inside MigrateSatelliteAsync are
				// undone if any later step fails, while satellites already committed stay
				// migrated.
				using var transaction = await this.db.Database.BeginTransactionAsync();
				try
				{
					await this.MigrateSatelliteAsync(satellite);
					await this.db.SaveChangesAsync();
					await transaction.CommitAsync();
					this.log.LogInformation("Migrated satellite '{Name}' (Id={Id}, Type={Type})", satellite.Name, satellite.SatelliteId, satellite.Type);
				}
				catch (Exception ex)
				{
					await transaction.RollbackAsync();
					foreach (var entry in this.db.ChangeTracker.Entries().Where(e => !trackedBefore.Contains(e.Entity)).ToList())
						entry.State = EntityState.Detached;
					// Clears the in-memory soft-delete stamp so a later SaveChangesAsync does not
					// mark an unmigrated satellite as deleted.
					satellite.Deleted = null;
					this.log.LogError(ex, "Failed to migrate satellite '{Name}' (Id={Id}): {Message}", satellite.Name, satellite.SatelliteId, ex.Message);
				}
			}
		}

		// The Deleted stamps set on migrated satellites, which MigrateSatelliteAsync does not save
		// itself, are saved with each satellite's transaction in the loop above.
		await this.db.SaveChangesAsync();
	}

	// A converted surface that received zero buttons is treated as a failed migration:
	// its surface row is soft-deleted and its source satellite restored so the next run
	// re-imports it.
	public async Task RollbackEmptyMigrationsAsync()
	{
		// A surface is "converted" once it holds at least one section. Surfaces without
		// sections are left alone.
		List<ControlSurface> emptySurfaces = await this.db.ControlSurface
			.Where(s => !s.Deleted.HasValue && (s.Type == "KEYDIGITAL" || s.Type == "STREAMDECK") && s.Sections.Any() && !s.Assignments.Any())
			.ToListAsync();

		if (emptySurfaces.Count == 0)
			return;

		// Candidates are the soft-deleted KeyDigital8/StreamDeckMK2 satellites that have settings but no buttons.
		List<Satellite> deletedSatellites = await this.db.Satellite
			.Where(s => s.Deleted.HasValue && (s.Type == "KeyDigital8" || s.Type == "StreamDeckMK2") && s.SettingsValue != null && !s.Buttons.Any())
			.ToListAsync();
		
		foreach (ControlSurface surface in emptySurfaces)
		{
			// Pair the surface with its satellite of the matching type: KEYDIGITAL surfaces pair
			// with KeyDigital8 satellites, STREAMDECK surfaces pair with StreamDeckMK2 satellites.
			Satellite satellite = surface.Type == "KEYDIGITAL"
				? deletedSatellites.FirstOrDefault(s => s.Type == "KeyDigital8" && s.Name == surface.Name && s.Address == surface.NetworkAddress && s.Port == surface.NetworkPort)
				: deletedSatellites.FirstOrDefault(s => s.Type == "StreamDeckMK2" && s.Name == surface.Name);

			// With no candidate satellite, the empty surface stays active.
			if (satellite == null)
				continue;
			
			// Never restore a satellite whose settings cannot be re-parsed.
			// Leave both rows untouched for inspection.
			if (!IsParseableJson(satellite.SettingsValue))
			{
				this.log.LogWarning(
					"Not rolling back control surface '{Name}' (Id={Id}): satellite {SatelliteId} has unparseable SettingsValue",
					surface.Name, surface.ControlSurfaceId, satellite.SatelliteId);
				continue;
			}

			// Only the surface row is soft-deleted; its section and bank rows are left as they
			// are.
			surface.Deleted = DateTimeOffset.UtcNow;
			satellite.Deleted = null;

			this.log.LogInformation("Rolled back empty control surface '{Name}' (Id={Id}); satellite {SatelliteId} will be re-migrated with its buttons",
				surface.Name, surface.ControlSurfaceId, satellite.SatelliteId);
		}
		
		// All rollbacks from this pass are written in one save.
		await this.db.SaveChangesAsync();
	}
	
	/// <summary>
	/// Returns false for any text JObject.Parse rejects, including valid JSON that is not an
	/// object, such as an array.
	/// </summary>
	private static bool IsParseableJson(string json)
	{
		try { JObject.Parse(json); return true; } catch { return false; }
	}

	private async Task MigrateSatelliteAsync(Satellite satellite)
	{
		// Any type other than StreamDeckMK2 takes the KeyDigital path; RunAsync only passes these
		// two types.
		bool isStreamDeck = satellite.Type == "StreamDeckMK2";

		ControlSurface surface = new ControlSurface
		{
			Name = satellite.Name,
			Enabled = satellite.Enabled,
			Type = isStreamDeck ? "STREAMDECK" : "KEYDIGITAL",
			Transport = isStreamDeck ? "STREAMDECK" : "KEYDIGITAL",
			DeviceModel = isStreamDeck ? "STREAMDECKMK2" : "KEYDIGITALWP8",
			LedProtocol = "NONE",
			RtpMidiMode = "LISTENER",
			NetworkMidi2Mode = "LISTENER",
			NetworkAddress = isStreamDeck ? null : satellite.Address,
			NetworkPort = isStreamDeck ? null : satellite.Port,
			Settings = isStreamDeck ? satellite.SettingsValue : null,
			Created = DateTimeOffset.UtcNow
		};
		this.db.ControlSurface.Add(surface);
		// Saved at once so the generated ControlSurfaceId is available to the section and bank
		// below.
		await this.db.SaveChangesAsync();

		// Five grid columns matches the row-times-five arithmetic in
		// StreamDeckButtonIndexToSlotIndex.
		ControlSurfaceSection section = new ControlSurfaceSection
		{
			ControlSurfaceId = surface.ControlSurfaceId,
			Ordinal = 0,
			Label = "Buttons",
			GridColumns = isStreamDeck ? 5 : 2,
			BankScoped = isStreamDeck,
			WidgetType = "PAD"
		};
		this.db.ControlSurfaceSection.Add(section);

		// Stays null for KeyDigital surfaces, so their assignments get a null bank id.
		ControlSurfaceBank bank = null;
		if (isStreamDeck)
		{
			bank = new ControlSurfaceBank
			{
				ControlSurfaceId = surface.ControlSurfaceId,
				BankIndex = 0,
				Label = "Bank 1"
			};
			this.db.ControlSurfaceBank.Add(bank);
		}
		// Saved so the section and bank ids exist before any assignment references them.
		await this.db.SaveChangesAsync();

		// Records slots filled from button rows so the settings-JSON pass skips them.
		HashSet<int> occupiedSlots = new HashSet<int>();

		foreach (SatelliteButton button in satellite.Buttons)
		{
			int slotIndex;
			if (isStreamDeck)
			{
				slotIndex = StreamDeckButtonIndexToSlotIndex(button.ButtonIndex);
			}
			else
			{
				// KeyDigital button numbers start at 1 and slots at 0, so button 3 becomes slot 2.
				slotIndex = button.ButtonIndex - 1;
			}

			// Fresh copies give the surface its own action and appearance rows instead of sharing
			// the satellite's.
			TriggerAction action = CloneTriggerAction(button.TriggerAction);
			ButtonAppearance appearance = CloneButtonAppearance(button.ButtonAppearance);

			this.db.TriggerAction.Add(action);
			this.db.ButtonAppearance.Add(appearance);
			// Saved per button to obtain the new action and appearance ids. The assignment added
			// below is written by the next save, either in this loop or in RunAsync.
			await this.db.SaveChangesAsync();

			ControlSurfaceAssignment assignment = new ControlSurfaceAssignment
			{
				ControlSurfaceId = surface.ControlSurfaceId,
				ControlSurfaceSectionId = section.ControlSurfaceSectionId,
				ControlSurfaceBankId = bank?.ControlSurfaceBankId,
				SlotIndex = slotIndex,
				TriggerActionId = action.TriggerActionId,
				ButtonAppearanceId = appearance.ButtonAppearanceId
			};
			this.db.ControlSurfaceAssignment.Add(assignment);

			occupiedSlots.Add(slotIndex);
		}

		if (!isStreamDeck)
		{
			await this.MigrateKeyDigitalSettingsButtonsAsync(satellite, surface, section, occupiedSlots);
		}

		// The satellite is only marked deleted here; nothing is written until the caller's next
		// SaveChangesAsync.
		satellite.Deleted = DateTimeOffset.UtcNow;
	}

	// Button1-8 may still be embedded in the SettingsValue JSON; fill every slot
	// that has no SatelliteButton row from it.
	private async Task MigrateKeyDigitalSettingsButtonsAsync(Satellite satellite, ControlSurface surface, ControlSurfaceSection section, HashSet<int> occupiedSlots)
	{
		JObject settings = null;

		if (!string.IsNullOrWhiteSpace(satellite.SettingsValue))
		{
			try
			{
				settings = JObject.Parse(satellite.SettingsValue);
			}
			catch (Exception ex)
			{
				this.log.LogWarning(ex, "Failed to parse SettingsValue for satellite '{Name}' (Id={Id}): {Message}", satellite.Name, satellite.SatelliteId, ex.Message);
			}
		}

		// All eight slots are visited, so each slot not taken by a button row gets an assignment,
		// even when there is no JSON entry and the action stays null.
		for (int buttonId = 1; buttonId <= 8; buttonId++)
		{
			int slotIndex = buttonId - 1;

			if (occupiedSlots.Contains(slotIndex))
				continue;

			JObject legacy = settings?[$"Button{buttonId}"] as JObject;

			TriggerAction action = null;
			if (legacy != null)
			{
				// A missing ActionType becomes NONE, and the value is upper-cased first, so
				// "StopOutput" becomes "STOPOUTPUT" and is then renamed to STOPPLAYBACK.
				string actionType = (legacy["ActionType"]?.Value<string>() ?? "NONE").ToUpperInvariant();

				if (actionType == "STOPOUTPUT")
				{
					actionType = "STOPPLAYBACK";
				}

				// Matches enum names case-insensitively. Names it does not recognise are logged
				// and stored as NONE.
				if (!Enum.TryParse<TriggerActionTypes>(actionType, true, out TriggerActionTypes _))
				{
					this.log.LogWarning("Unknown legacy ActionType '{ActionType}' on satellite '{Name}' button {ButtonId}; treating as NONE",
						actionType, satellite.Name, buttonId);

					actionType = "NONE";
				}

				action = new TriggerAction
				{
					Type = actionType,
					PlayCode = legacy["PlayCode"]?.Value<string>(),
					Mode = legacy["IsToggle"]?.Value<bool>() == true ? "TOGGLE" : "NORMAL"
				};
				
				this.db.TriggerAction.Add(action);
			}

			// Only an explicit colour lights the indicator; anything else stays unlit.
			string ledState = legacy?["LedState"]?.Value<string>() ?? "OFF";

			// The colour match ignores case, so "blue" gives "Blue", while "GREEN" or a missing
			// value gives an empty string.
			ButtonAppearance appearance = new ButtonAppearance
			{
				IndicatorColorOn = ledState.ToUpperInvariant() switch
				{
					"BLUE" => "Blue",
					"RED" => "Red",
					_ => string.Empty
				},
				IndicatorColorOff = string.Empty
			};
			this.db.ButtonAppearance.Add(appearance);
			// Saved to obtain the appearance id, and the action id when there is an action; the
			// assignment itself is written by a later save.
			await this.db.SaveChangesAsync();

			ControlSurfaceAssignment assignment = new ControlSurfaceAssignment
			{
				ControlSurfaceId = surface.ControlSurfaceId,
				ControlSurfaceSectionId = section.ControlSurfaceSectionId,
				SlotIndex = slotIndex,
				TriggerActionId = action?.TriggerActionId,
				ButtonAppearanceId = appearance.ButtonAppearanceId
			};
			this.db.ControlSurfaceAssignment.Add(assignment);
		}
	}

	/// <summary>
	/// The tens digit is the 1-based column and the units digit the 1-based row. For 23, column 2
	/// and row 3 give 1 + 2 * 5 = 11.
	/// </summary>
	private static int StreamDeckButtonIndexToSlotIndex(int buttonIndex)
	{
		int column = buttonIndex / 10;
		int row = buttonIndex % 10;
		int zeroBasedColumn = column - 1;
		int zeroBasedRow = row - 1;
		return zeroBasedColumn + zeroBasedRow * 5;
	}

	/// <summary>
	/// Copies every listed field and renames the STOPOUTPUT type to STOPPLAYBACK, as the
	/// settings-JSON path also does.
	/// </summary>
	private static TriggerAction CloneTriggerAction(TriggerAction src)
	{
		return new TriggerAction
		{
			Type = src.Type == "STOPOUTPUT" ? "STOPPLAYBACK" : src.Type,
			PlayCode = src.PlayCode,
			Mode = src.Mode,
			AfterTouchDimmer = src.AfterTouchDimmer,
			FadeInDurationMS = src.FadeInDurationMS,
			FadeOutDurationMS = src.FadeOutDurationMS,
			DimmerScale = src.DimmerScale,
			Volume = src.Volume,
			Priority = src.Priority,
			Loop = src.Loop,
			RunToCompletion = src.RunToCompletion,
			TargetControlSurfaceId = src.TargetControlSurfaceId,
			TargetBankIndex = src.TargetBankIndex
		};
	}

	private static ButtonAppearance CloneButtonAppearance(ButtonAppearance src)
	{
		return new ButtonAppearance
		{
			Icon = src.Icon,
			FontSize = src.FontSize,
			BackgroundColorOn = src.BackgroundColorOn,
			BackgroundColorOff = src.BackgroundColorOff,
			IndicatorColorOn = src.IndicatorColorOn,
			IndicatorColorOff = src.IndicatorColorOff
		};
	}
}
