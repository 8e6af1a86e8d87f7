/*
 * Drives a scene panel over stored presets. It lists the presets offered as scenes, with their
 * capabilities, a swatch and how many schedules and input triggers play them. It reports the live
 * dimmer and colour of the presets that are playing, and lets an operator toggle, adjust, revert,
 * save or save a copy. Live adjustments are kept per preset code in a concurrent dictionary that
 * every method shares. GetStatus drops records for presets that have stopped, ToggleAsync and
 * RevertAsync discard them, and the two save methods write a record into a preset before removing
 * it.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>The scene panel (spec 074): build the panel, set brightness/colour live,
/// revert performance changes, save them into the preset or save a modified copy.</summary>
public class ScenePanelService : IScenePanelService
{
	/// <summary>
	/// Passed as the source with every fixture modifier update or fade that ApplyColor makes.
	/// </summary>
	private const string ControlSource = "ScenePanel";

	private readonly ILogger log;
	private readonly IStorageManager storageManager;
	private readonly IFixtureManager fixtureManager;
	/// <summary>
	/// Optional; when null, GetStatus reports no music show code.
	/// </summary>
	private readonly IMusicModeManager? musicModeManager;
	/// <summary>
	/// Optional; when null or not Hidden, the panel lists the music shows as styles.
	/// </summary>
	private readonly IMusicFeatureVisibility? musicFeatureVisibility;

	/// <summary>Runtime colour/dimmer overrides, keyed by preset code.</summary>
	private readonly System.Collections.Concurrent.ConcurrentDictionary<string, AdjustRecord> adjusted =
		new(StringComparer.OrdinalIgnoreCase);

	/// <summary>
	/// What the operator changed on one playing preset. The save methods use it to decide which
	/// parts of a preset to overwrite.
	/// </summary>
	private sealed class AdjustRecord
	{
		public ScenePanelColor? Color { get; set; }
		/// <summary>
		/// Only a flag is kept; the dimmer value itself is read from the fixture manager when the
		/// preset is saved.
		/// </summary>
		public bool DimmerTouched { get; set; }
	}

	public ScenePanelService(ILogger<ScenePanelService> logger, IStorageManager storageManager, IFixtureManager fixtureManager,
		IMusicModeManager? musicModeManager = null, IMusicFeatureVisibility? musicFeatureVisibility = null)
	{
		this.log = logger;
		this.storageManager = storageManager;
		this.fixtureManager = fixtureManager;
		this.musicModeManager = musicModeManager;
		this.musicFeatureVisibility = musicFeatureVisibility;
	}

	/// <summary>
	/// Presets are loaded with their content so that their entries can be resolved and passed to
	/// SceneCapabilityAnalyzer, which looks up personalities through PersonalityByCode.
	/// </summary>
	public async Task<ScenePanelModel> GetPanelAsync(bool excludeOnlyAdminItems, bool canSave)
	{
		IList<Preset> presets = await this.storageManager.ListPresets(excludeOnlyAdminItems, includeContent: true);

		Dictionary<string, int> usedBy = await CountReferencesAsync();

		List<ScenePanelSceneModel> scenes = new();
		foreach (Preset? preset in presets.Where(p => p.AvailableAsScene))
		{
			SceneCapabilityAnalyzer.Result capability = SceneCapabilityAnalyzer.Analyze(
				await this.fixtureManager.ResolveEntriesAsync(preset.Entries), this.PersonalityByCode);
			List<string> swatch = capability.Swatch.ToList();
			// An explicit SceneColor replaces the analyzed swatch with one trimmed entry.
			if (!string.IsNullOrWhiteSpace(preset.SceneColor))
			{
				swatch = new List<string> { preset.SceneColor.Trim() };
			}

			scenes.Add(new ScenePanelSceneModel
			{
				PresetId = preset.PresetId,
				Code = preset.Code,
				Name = preset.Name,
				SortOrder = preset.SceneSortOrder,
				Dimmer = preset.Dimmer,
				HasColor = capability.HasColor,
				CanDim = capability.CanDim,
				HasEffect = capability.HasEffect,
				IsEmpty = capability.IsEmpty,
				Swatch = swatch,
				UsedBy = usedBy.GetValueOrDefault(preset.Code),
			});
		}

		// Scenes are ordered by SortOrder, then by name case-insensitively in the current culture,
		// so equal sort orders fall back to alphabetical order.
		return new ScenePanelModel
		{
			Scenes = scenes.OrderBy(s => s.SortOrder).ThenBy(s => s.Name, StringComparer.CurrentCultureIgnoreCase).ToList(),
			CanSave = canSave,
			DefaultFadeMS = this.storageManager.DefaultFadeDurationMS,
			Styles = this.musicFeatureVisibility?.Hidden == true
				? new List<ScenePanelStyleModel>()
				: (await this.storageManager.ListMusicShows())
					.Select(s => new ScenePanelStyleModel { Code = s.Code, Name = s.Name })
					.ToList(),
		};
	}

	/// <summary>Counts how many schedules and input triggers reference each preset.</summary>
	private async Task<Dictionary<string, int>> CountReferencesAsync()
	{
		Dictionary<string, int> counts = new(StringComparer.OrdinalIgnoreCase);
		// A failure while listing is logged at debug and the counts gathered so far are returned,
		// so the panel still loads.
		try
		{
			foreach (Schedule schedule in await this.storageManager.ListSchedules())
			{
				Count(schedule.Action, counts);
			}

			foreach (InputTrigger trigger in await this.storageManager.ListInputTriggers())
			{
				Count(trigger.Action, counts);
			}
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Scene panel: could not count preset references: {Message}", ex.Message);
		}

		return counts;

		static void Count(TriggerActionBase? action, Dictionary<string, int> target)
		{
			// Only preset-type actions with a non-empty play code count. For example, two
			// schedules and one trigger that play "a" and "A" give a count of 3 under one key,
			// because the dictionary ignores case.
			if (action is { Type: TriggerActionTypes.Preset } play && !string.IsNullOrEmpty(play.PlayCode))
			{
				target[play.PlayCode] = target.GetValueOrDefault(play.PlayCode) + 1;
			}
		}
	}

	public ScenePanelStatusModel GetStatus()
	{
		IReadOnlyList<string> activeCodes = this.fixtureManager.GetActiveTempPresetCodes();
		HashSet<string> active = new(activeCodes, StringComparer.OrdinalIgnoreCase);

		// Prune records for presets that are no longer active.
		foreach (string code in this.adjusted.Keys.Where(code => !active.Contains(code)))
		{
			// Removing here is allowed, because Keys on a ConcurrentDictionary returns a snapshot.
			this.adjusted.TryRemove(code, out _);
		}

		ScenePanelStatusModel result = new()
		{
			ActiveCodes = activeCodes.ToList(),
			MusicShowCode = this.musicModeManager is { IsOn: true } ? this.musicModeManager.ShowCode : null,
		};

		// With nothing active, the method returns before scanning any fixtures.
		if (active.Count == 0)
		{
			return result;
		}

		Dictionary<string, ScenePanelColor> activeColors = new(StringComparer.OrdinalIgnoreCase);

		foreach ((int fixtureInstanceId, FixtureControlData fixture) in this.fixtureManager.GetAllFixtureControlData())
		{
			string? colorCode = fixture.ColorPresetCode;
			// The first colour-capable fixture found under preset control for an active code
			// supplies that preset's colour; later fixtures with the same code are skipped.
			if (colorCode == null || fixture.ColorControlledBy != ControlledBy.Preset || activeColors.ContainsKey(colorCode) || !active.Contains(colorCode))
			{
				continue;
			}

			// Functions are populated before HasColor is read, both here and in ApplyColor.
			fixture.Personality.PopulateFunctions();
			if (!fixture.Personality.HasColor)
			{
				continue;
			}

			activeColors[colorCode] = new ScenePanelColor
			{
				R = fixture.Modifier.Red,
				G = fixture.Modifier.Green,
				B = fixture.Modifier.Blue,
			};
		}

		foreach (string code in activeCodes)
		{
			// A preset with no colour-capable fixture gets a null Color. Modified is true only
			// while an adjust record for it survives the pruning above.
			result.Scenes[code] = new ScenePanelSceneStatus
			{
				Dimmer = this.fixtureManager.GetPresetDimmer(code),
				Color = activeColors.GetValueOrDefault(code),
				Modified = this.adjusted.ContainsKey(code),
			};
		}

		return result;
	}

	public async Task ToggleAsync(int presetId)
	{
		Preset preset = await this.storageManager.GetPreset(presetId);
		// Switching between scenes always gives the target the chosen defaults.
		this.adjusted.TryRemove(preset.Code, out _);
		// ToggleAsync passes true as the last argument, where RevertAsync passes false.
		await this.storageManager.FadeToPreset(presetId, null, true);
	}

	public async Task AdjustAsync(ScenePanelAdjustRequest request)
	{
		Preset preset = await this.storageManager.GetPreset(request.PresetId);
		string code = preset.Code;

		// Only a playing preset can be adjusted, and no record is created for one that is not
		// playing.
		if (!this.fixtureManager.IsPresetActive(code))
		{
			log.LogDebug("Scene panel adjust ignored: preset {Code} is not active", code);
			return;
		}

		// The record is obtained before any change is applied, so a repeated call keeps the
		// earlier colour and dimmer flag.
		AdjustRecord record = this.adjusted.GetOrAdd(code, _ => new AdjustRecord());
		bool changed = false;

		// The colour is recorded only if ApplyColor changed at least one fixture. It is stored
		// clamped, exactly as ApplyColor applied it.
		if (request.Color != null && ApplyColor(code, request.Color, request.FadeMs))
		{
			record.Color = new ScenePanelColor
			{
				R = Clamp01(request.Color.R),
				G = Clamp01(request.Color.G),
				B = Clamp01(request.Color.B),
			};
			changed = true;
		}

		// A non-finite dimmer is ignored and other values are clamped, so 1.4 becomes 1.0. A
		// positive fade fades the dimmer; a null, zero or negative fade sets it at once.
		if (request.Dimmer.HasValue && double.IsFinite(request.Dimmer.Value))
		{
			double dimmer = Math.Clamp(request.Dimmer.Value, 0.0, 1.0);
			if (request.FadeMs is > 0)
			{
				this.fixtureManager.FadePresetDimmer(code, Milliseconds.FromMS(request.FadeMs.Value), dimmer);
			}
			else
			{
				this.fixtureManager.SetPresetDimmer(code, dimmer);
			}

			record.DimmerTouched = true;
			changed = true;
		}

		// Nothing to remember: no effective change and no prior record.
		if (!changed && record.Color == null && !record.DimmerTouched)
		{
			this.adjusted.TryRemove(code, out _);
		}
	}

	public async Task RevertAsync(int presetId)
	{
		Preset preset = await this.storageManager.GetPreset(presetId);
		// The record is dropped before the preset is faded back, so GetStatus stops reporting the
		// preset as modified.
		this.adjusted.TryRemove(preset.Code, out _);
		await this.storageManager.FadeToPreset(presetId, null, false);
	}

	public async Task SaveAsync(int presetId)
	{
		Preset preset = await this.storageManager.GetPreset(presetId);

		// Without a record there is nothing to save, and the call only logs.
		if (!this.adjusted.TryGetValue(preset.Code, out AdjustRecord? record))
		{
			log.LogDebug("Scene panel save: nothing adjusted on {Code}", preset.Code);
			return;
		}

		ApplyRecordToPreset(preset, record, preset.Code);
		await this.storageManager.SavePreset(preset);
		// The record is removed only after SavePreset returns, so if saving throws, the
		// adjustments stay pending.
		this.adjusted.TryRemove(preset.Code, out _);
		log.LogInformation("Scene panel saved adjustments into preset {Code}", preset.Code);
	}

	public async Task<ScenePanelSaveAsResult> SaveAsAsync(int presetId, string name)
	{
		Preset source = await this.storageManager.GetPreset(presetId);
		// The record may be missing; the copy is then saved as an unmodified clone of the source.
		this.adjusted.TryGetValue(source.Code, out AdjustRecord? record);

		// A blank name becomes the source name plus " (copy)". The copy is always offered as a
		// scene, and CloneEntry gives it new modifier objects, so the colour applied below does
		// not reach the source's entries.
		Preset clone = new()
		{
			Name = string.IsNullOrWhiteSpace(name) ? $"{source.Name} (copy)" : name.Trim(),
			Code = await this.storageManager.GetCopyPresetCode(source.Code),
			OnlyAdmin = source.OnlyAdmin,
			ReleaseAtEnd = source.ReleaseAtEnd,
			AvailableAsScene = true,
			SceneSortOrder = source.SceneSortOrder,
			SceneColor = source.SceneColor,
			Dimmer = source.Dimmer,
			Entries = source.Entries.Select(CloneEntry).ToList(),
		};

		if (record != null)
		{
			// The dimmer is sampled under the source code, because the live adjustment was made on
			// the playing source preset.
			this.ApplyRecordToPreset(clone, record, source.Code);
		}

		// The id returned by the save is used to start the new preset with a zero fade.
		SaveData saved = await this.storageManager.SavePreset(clone);

		// Reset the modified preset's tracking.
		this.adjusted.TryRemove(source.Code, out _);

		// The new preset takes over — bring it on exactly as saved, fast.
		await this.storageManager.FadeToPreset(saved.Id, Milliseconds.FromMS(0), false);

		log.LogInformation("Scene panel saved a new scene {Code} from {SourceCode}", clone.Code, source.Code);
		return new ScenePanelSaveAsResult { PresetId = saved.Id, Code = clone.Code };
	}

	/// <summary>Writes the session's colour and dimmer overrides into a preset.</summary>
	private void ApplyRecordToPreset(Preset preset, AdjustRecord record, string runtimeCode)
	{
		// Colour is written only if the operator changed it; otherwise the entries keep their
		// stored colour and palette.
		if (record.Color != null)
		{
			// Every colour-capable entry gets the same colour; an explicit colour replaces any palette binding.
			foreach (PresetEntry entry in preset.Entries)
			{
				// Entries without a colour modifier, or that exclude the colour category, are left
				// as they are. Clearing the palette code and stop makes the explicit colour take
				// effect instead of the palette.
				if (entry.ColorModifier != null && !entry.ExcludeCategories.HasFlag(ModifierCategory.Color))
				{
					entry.ColorModifier.Red = record.Color.R;
					entry.ColorModifier.Green = record.Color.G;
					entry.ColorModifier.Blue = record.Color.B;
					entry.ColorPaletteCode = null;
					entry.ColorPaletteStop = 0;
				}
			}
		}

		// Persist the sampled console value ONLY when the operator actually dimmed it.
		if (record.DimmerTouched)
		{
			// The dimmer is read back from the live preset and clamped to 0..1 before it is
			// stored.
			preset.Dimmer = Math.Clamp(this.fixtureManager.GetPresetDimmer(runtimeCode), 0.0, 1.0);
		}
	}

	/// <summary>
	/// Intensity, colour and custom modifiers are copied into new instances, so the clone never
	/// shares those objects with its source. Codes and stops are copied as values.
	/// </summary>
	private static PresetEntry CloneEntry(PresetEntry source) => new()
	{
		ScopeType = source.ScopeType,
		ScopeCode = source.ScopeCode,
		ExcludeCategories = source.ExcludeCategories,
		IntensityModifier = source.IntensityModifier == null ? null : new LightIntensityModifier(source.IntensityModifier),
		ColorModifier = source.ColorModifier == null ? null : new ColorModifier(source.ColorModifier),
		// Carry the palette so the cloned scene keeps resolving it.
		ColorPaletteCode = source.ColorPaletteCode,
		ColorPaletteStop = source.ColorPaletteStop,
		CustomModifier = source.CustomModifier == null ? null : new CustomModifier(source.CustomModifier),
		// Carry the effect binding so the clone runs the same effect as its source.
		EffectCode = source.EffectCode,
		EffectDimmer = source.EffectDimmer,
	};

	/// <summary>Applies a colour to every colour-bearing fixture playing the given preset.</summary>
	private bool ApplyColor(string code, ScenePanelColor color, int? fadeMs)
	{
		// Non-finite channels become 0 and the rest are clamped, so (1.2, NaN, 0.5) becomes (1, 0,
		// 0.5).
		double r = Clamp01(color.R), g = Clamp01(color.G), b = Clamp01(color.B);

		// All updates are collected before any is applied, so fixture control is never changed
		// while the fixture data is being enumerated.
		List<(int FixtureInstanceId, FixtureModifier Modifier)> updates = new();

		foreach ((int fixtureInstanceId, FixtureControlData fixture) in this.fixtureManager.GetAllFixtureControlData())
		{
			if (fixture.ColorControlledBy != ControlledBy.Preset ||
				!string.Equals(fixture.ColorPresetCode, code, StringComparison.OrdinalIgnoreCase))
			{
				continue;
			}

			fixture.Personality.PopulateFunctions();
			if (!fixture.Personality.HasColor)
			{
				continue;
			}

			// The copy keeps every other value of the current modifier and replaces only red,
			// green and blue.
			FixtureModifier modified = new(fixture.Modifier) { Red = r, Green = g, Blue = b };
			updates.Add((fixtureInstanceId, modified));
		}

		foreach ((int fixtureInstanceId, FixtureModifier modified) in updates)
		{
			// A positive fade goes through the fixture manager as a fade; otherwise the storage
			// manager updates the control at once. Both pass preserveMode true.
			if (fadeMs is > 0)
			{
				this.fixtureManager.FadeFixtureModifier(fixtureInstanceId, Milliseconds.FromMS(fadeMs.Value), modified, ControlSource, preserveMode: true);
			}
			else
			{
				this.storageManager.UpdateFixtureControl(fixtureInstanceId, modified, ControlSource, preserveMode: true);
			}
		}

		// Returns false when no colour-capable fixture under this preset's control matched, which
		// leaves the record's colour unset.
		return updates.Count > 0;
	}

	/// <summary>Resolves a fixture's personality by fixture code, for the preset hierarchy resolver.</summary>
	private Personality? PersonalityByCode(string code)
	{
		FixtureInstance? instance = this.storageManager.GetFixtureInstanceFromCode(code);
		// A missing or disabled fixture instance yields no personality.
		if (instance == null || !instance.Enabled)
		{
			return null;
		}

		return this.fixtureManager.GetFixtureControlData(instance.FixtureInstanceId)?.Personality;
	}

	private static double Clamp01(double value)
	{
		// NaN and infinities become 0 instead of passing through Math.Clamp.
		if (!double.IsFinite(value))
		{
			return 0;
		}

		return Math.Clamp(value, 0.0, 1.0);
	}
}
