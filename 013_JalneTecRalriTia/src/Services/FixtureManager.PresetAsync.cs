/*
 * Applies a preset or a direct operator state to lighting fixtures, either as ambient base state
 * or as foreground control. Both methods resolve the destination's zones to fixture ids and build
 * a target modifier for each fixture. Under lockObject they update the shared ownership maps
 * (modifierControlledBy, the per-category controlled-by maps and the preset-code maps), then
 * either start faders on the FixturePlayer or snap the state at once. Ambient values are kept in
 * ambientDrivers and only take over fixtures that no other owner holds. Release-at-end runs after
 * the transition where a fade is started, so the whole change is visible first.
 */
using Common.Extensions;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services
{
	public partial class FixtureManager : IFixtureManager
	{
		/// <summary>
		/// Stores one ambient driver per target fixture, then fades in only the fixtures that are
		/// free, already ambient, or held by a preset with no code.
		/// </summary>
		public async Task ApplyAmbientPresetAsync(FixtureState destination, Preset? preset, Milliseconds? duration)
		{
			EnsureFixtureOutputRunning();

			// A null destination also makes every null-conditional here null, so it returns before
			// any later dereference of destination.
			if (destination?.IntensityModifiers == null && destination?.ColorModifiers == null && destination?.CustomModifiers == null)
				return;

			// A null duration falls back to the stored default fade length, and here it is not
			// clamped at zero.
			duration ??= new Milliseconds(storageManager.DefaultFadeDurationMS);
			var releaseAtEnd = preset.ReleaseAtEnd;

			log.LogInformation(
				"Applying ambient preset {PresetCode} over {Duration} (ReleaseAtEnd={ReleaseAtEnd})",
				preset.Code, duration, releaseAtEnd);

			// Zone ids are resolved once and reused for target selection, modifier building and
			// the fixture-to-zone map, so all three see the same set.
			var zoneFixtureIds = await ResolveZoneFixtureIdsAsync(destination);
			var targetInstanceIds = ResolveTargetFixtureIds(preset, destination, zoneFixtureIds);
			var fixtureTargetModifiers = BuildFixtureTargetModifiers(
				targetInstanceIds, destination, zoneFixtureIds, destination.IsGlobal);
			var fixtureIdToZoneCode = BuildFixtureIdToZoneCodeMap(zoneFixtureIds);

			// Store ambient state in structured per-modifier-type drivers
			lock (lockObject)
			{
				foreach (var (fixtureInstanceId, modifier) in fixtureTargetModifiers)
				{
					var (hasIntensity, hasColor, hasCustom) = GetFixtureCategories(
						fixtureInstanceId, destination, fixtureIdToZoneCode);

					// Each fixture gets a fresh driver that replaces any earlier one, so
					// categories that this preset leaves out do not survive from an older ambient
					// preset.
					var driver = new FixtureDriver();

					if (hasIntensity)
					{
						driver.IntensityModifier.PresetId = preset.PresetId;
						driver.IntensityModifier.PresetCode = preset.Code;
					}

					if (hasColor)
					{
						driver.ColorModifier.PresetId = preset.PresetId;
						driver.ColorModifier.PresetCode = preset.Code;
					}

					if (hasCustom)
					{
						driver.CustomModifier.PresetId = preset.PresetId;
						driver.CustomModifier.PresetCode = preset.Code;
					}

					// Channel values are copied whatever the categories are; the category flags
					// only decide which sub-modifiers record the preset id and code.
					driver.IntensityModifier.Intensity = modifier.Intensity;
					driver.ColorModifier.Red = modifier.Red;
					driver.ColorModifier.Green = modifier.Green;
					driver.ColorModifier.Blue = modifier.Blue;
					driver.ColorModifier.Amber = modifier.Amber;
					driver.ColorModifier.White = modifier.White;
					driver.ColorModifier.CoolWhite = modifier.CoolWhite;
					driver.ColorModifier.WarmWhite = modifier.WarmWhite;
					driver.ColorModifier.UltraViolet = modifier.UltraViolet;

					// Extra channels in Others are copied into the custom modifier key by key.
					if (modifier.Others != null)
					{
						foreach (var kvp in modifier.Others)
							driver.CustomModifier.SetValue(kvp.Key, kvp.Value);
					}

					ambientDrivers[fixtureInstanceId] = driver;
				}
			}

			log.LogDebug("Stored ambient state for {Count} fixtures from preset {PresetCode}",
				fixtureTargetModifiers.Count, preset.Code);

			// Perform fade-in / instant set
			var affectedIds = new List<int>();
			var fadeDataToAdd = new List<FaderData>();

			lock (lockObject)
			{
				foreach (var (fixtureId, target) in fixtureTargetModifiers)
				{
					var controlledBy = modifierControlledBy.GetValueOrDefault(fixtureId);
					var presetCode = modifierPresetCodes.GetValueOrDefault(fixtureId);

					// Ownership gate: a fixture under Direct control, or under a Preset with a
					// non-null code, is skipped here. Its driver stored above still stays in
					// ambientDrivers.
					if (controlledBy != ControlledBy.None && controlledBy != ControlledBy.Ambient
						&& !(controlledBy == ControlledBy.Preset && presetCode == null))
						continue;

					affectedIds.Add(fixtureId);

					// A fixture with no existing modifier adds no fade data, but it is still
					// marked Ambient and counted as affected.
					if (modifiers.TryGetValue(fixtureId, out var existing))
					{
						var fadeableFunctions = GetFixtureFunctions(fixtureId);
						// Opacity is added to the function list before filtering, so it can fade
						// along with the fixture's own functions.
						fadeableFunctions.Add(FixtureFunctions.OPACITY.ToString().ToUpper());
						FilterFadeableFixtureFunctions(fadeableFunctions);
						var data = existing.GetFaderData(target, fadeableFunctions);
						fadeDataToAdd.AddRange(data.Select(x => new FaderData(x.fromValue, x.toValue, x.updateFunction)));
					}
					modifierControlledBy[fixtureId] = ControlledBy.Ambient;
					modifierPresetCodes[fixtureId] = null;

					if (ambientDrivers.TryGetValue(fixtureId, out var driver))
						ApplyAmbientDriverCategories(fixtureId, driver);
				}
			}

			if (affectedIds.Count > 0)
			{
				// Ensure ReleaseAtEnd runs AFTER the fade completes so the full
				// transition (e.g., white → black) is visible.
				void AmbientFadeComplete()
				{
					if (releaseAtEnd)
					{
						log.LogDebug(
							"ReleaseAtEnd: ambient fade done, releasing {Count} affected fixtures",
							affectedIds.Count);
						foreach (var fixtureId in affectedIds)
							ReleaseFixtureControl(fixtureId);
					}
				}

				// The fader starts only when there is fade data and the duration reaches the
				// minimum. Otherwise the completion runs at once, so ReleaseAtEnd releases the
				// fixtures immediately.
				if (fadeDataToAdd.Count > 0 && duration >= Consts.MinimumFadeDuration)
				{
					portOperationManager.FixturePlayer.AddFader("AMBIENT_IN", null, duration.Value, fadeDataToAdd, null, AmbientFadeComplete);
				}
				else
				{
					AmbientFadeComplete();
				}

				log.LogDebug("Applied ambient to {Count} fixtures (releaseAtEnd={ReleaseAtEnd})",
					affectedIds.Count, releaseAtEnd);
			}

			// Listeners are notified even when no fixture was affected, because ambientDrivers
			// changed anyway.
			NotifyActiveAmbientPresetCodes();
			SignalControlChanged();  // Hook 8: Ambient preset applied
		}

		/// <summary>
		/// A null preset means direct control: ownership is stamped Direct with no preset code
		/// instead of Preset.
		/// </summary>
		public async Task GoPresetAsync(Preset preset, FixtureState? destination = null, Milliseconds? duration = null)
		{
			EnsureFixtureOutputRunning();

			if (destination?.IntensityModifiers == null && destination?.ColorModifiers == null && destination?.CustomModifiers == null)
				return;

			// With no enabled fixtures it returns before touching any ownership state.
			if (!portOperationManager.FixturePlayer.HasAnyEnabledFixtures)
				return;

			duration ??= new Milliseconds(storageManager.DefaultFadeDurationMS);
			// A negative duration is clamped to zero before the comparison with
			// MinimumFadeDuration below.
			if (duration < Milliseconds.Zero)
				duration = Milliseconds.Zero;

			if (preset != null)
				log.LogInformation("Fade to preset id {PresetId} over {Duration}", preset.PresetId, duration);
			else
				log.LogInformation("Fade to state over {Duration}", duration);

			// The earlier return guarantees that destination is non-null from here on, which is
			// what the null-forgiving operators rely on.
			var zoneFixtureIds = await ResolveZoneFixtureIdsAsync(destination!);
			var targetInstanceIds = ResolveTargetFixtureIds(preset, destination!, zoneFixtureIds);

			log.LogDebug("GO preset {Code}: {Count} fixture IDs in selection: {Ids}",
				preset?.Code ?? "(direct)", targetInstanceIds.Count,
				string.Join(",", targetInstanceIds));

			var isGlobal = destination!.IsGlobal;
			var fixtureTargetModifiers = BuildFixtureTargetModifiers(
				targetInstanceIds, destination!, zoneFixtureIds, isGlobal);
			var instanceCodeToIds = BuildFixtureInstanceCodeToIds(targetInstanceIds);

			// When ReleaseAtEnd is set, this is the same list as targetInstanceIds, not a copy;
			// otherwise it is empty.
			List<int> releaseFixtureIds =
				preset?.ReleaseAtEnd == true
				? targetInstanceIds
				: [];

			var fixtureIdToZoneCode = BuildFixtureIdToZoneCodeMap(zoneFixtureIds);
			// Fixtures are collected here under the lock and cleared later, just before the state
			// is snapped or faded.
			var customStaleStateToClear = new List<int>();

			if (preset != null)
			{
				lock (lockObject)
				{
					foreach (var fixtureId in fixtureTargetModifiers.Keys)
					{
						// Overall ownership is taken for every target fixture without checking the
						// current owner, which is unlike the ambient path.
						modifierControlledBy[fixtureId] = ControlledBy.Preset;
						modifierPresetCodes[fixtureId] = preset.Code;

						var (hasIntensity, hasColor, hasCustom) = GetFixtureCategories(
							fixtureId, destination!, fixtureIdToZoneCode);

						// Custom state that was for a different preset is stale and must not blend.
						if (customControlledBy.TryGetValue(fixtureId, out var customBy)
							&& customBy == ControlledBy.Preset
							&& customPresetCodes.TryGetValue(fixtureId, out var existingCode)
							&& existingCode != preset.Code)
						{
							customStaleStateToClear.Add(fixtureId);
							// If the new preset has no custom category for this fixture, custom
							// ownership is cleared. Otherwise it is overwritten just below.
							if (!hasCustom)
							{
								customControlledBy[fixtureId] = ControlledBy.None;
								customPresetCodes[fixtureId] = null;
							}
						}

						if (hasIntensity)
						{
							intensityControlledBy[fixtureId] = ControlledBy.Preset;
							intensityPresetCodes[fixtureId] = preset.Code;
						}

						if (hasColor)
						{
							colorControlledBy[fixtureId] = ControlledBy.Preset;
							colorPresetCodes[fixtureId] = preset.Code;
						}

						if (hasCustom)
						{
							customControlledBy[fixtureId] = ControlledBy.Preset;
							customPresetCodes[fixtureId] = preset.Code;
						}
					}
				}

				log.LogTrace(
					"Modifier ControlledBy changed to Preset ({PresetCode}) for {Count} fixtures",
					preset.Code, fixtureTargetModifiers.Count);
			}
			else
			{
				// No preset → Direct: manual operator state, fully in the Direct category
				lock (lockObject)
				{
					foreach (var fixtureId in fixtureTargetModifiers.Keys)
					{
						modifierControlledBy[fixtureId] = ControlledBy.Direct;
						modifierPresetCodes[fixtureId] = null;

						var (hasIntensity, hasColor, hasCustom) = GetFixtureCategories(
							fixtureId, destination!, fixtureIdToZoneCode);

						if (hasIntensity)
						{
							intensityControlledBy[fixtureId] = ControlledBy.Direct;
							intensityPresetCodes[fixtureId] = null;
						}

						if (hasColor)
						{
							colorControlledBy[fixtureId] = ControlledBy.Direct;
							colorPresetCodes[fixtureId] = null;
						}

						if (hasCustom)
						{
							customControlledBy[fixtureId] = ControlledBy.Direct;
							customPresetCodes[fixtureId] = null;
						}
					}
				}

				log.LogTrace(
					"Modifier ControlledBy changed to Direct for {Count} fixtures",
					fixtureTargetModifiers.Count);
			}

			// Listeners hear about the ownership change before any state is applied or faded.
			NotifyActiveTempPresetCodes();

			SignalControlChanged();  // Hook 5: Modifier ControlledBy changed (Preset or Direct)

			// Duration < MinimumFadeDuration → snap instantly, no fade
			if (duration < Consts.MinimumFadeDuration)
			{
				// Remove stale preset-specific custom state BEFORE stamping new destination,
				// so OP2..OP12 from the prior preset don't blend into this preset's custom values.
				ClearStaleCustomState(customStaleStateToClear);
				// Snap intensity + colour + custom to destination. Without the custom snap,
				// fixtures from the previous preset keep their old OP2..OP12 values.
				ApplyFixtureState(destination!, skipZeroIntensityAluminated: false, preResolvedFixtureIds: zoneFixtureIds);
				// On the snap path, release follows directly after the destination is stamped.
				if (preset?.ReleaseAtEnd == true)
				{
					log.LogDebug("ReleaseAtEnd (snap): releasing {Count} fixtures", releaseFixtureIds.Count);
					foreach (var id in releaseFixtureIds)
						ReleaseFixtureControl(id);
				}
				return;
			}

			// Fade path: the duration is at least MinimumFadeDuration here.
			var fadeableFixtureModifiers = new List<FaderData>();
			lock (lockObject)
			{
				foreach (var (fixtureInstanceId, modifier) in fixtureTargetModifiers)
				{
					if (modifiers.TryGetValue(fixtureInstanceId, out var existing))
					{
						var fadeableFunctions = GetFixtureFunctions(fixtureInstanceId);
						fadeableFunctions.Add(FixtureFunctions.OPACITY.ToString().ToUpper());

						FilterFadeableFixtureFunctions(fadeableFunctions);
						// Unlike the ambient path, the functions are also narrowed to the
						// categories this destination covers for the fixture, so channels outside
						// them are not faded.
						FilterFunctionsByCategories(fadeableFunctions, fixtureInstanceId, destination!, fixtureIdToZoneCode);

						var data = existing.GetFaderData(modifier, fadeableFunctions);
						fadeableFixtureModifiers.AddRange(data.Select(x => new FaderData(x.fromValue, x.toValue, x.updateFunction)));
					}
				}
			}

			if (fadeableFixtureModifiers.Count > 0)
			{
				// Remove stale specific custom state before the fade so it doesn't blend
				// with the new preset/direct state during the transition.
				ClearStaleCustomState(customStaleStateToClear);
				// Non-fadeable functions (GOBO*, ALUMINATED) snap instantly at fade start
				ApplyNonFadeableState(destination!, zoneFixtureIds, instanceCodeToIds);

				// When the fade completes, the full destination is applied again, so final values
				// are exact and any function not covered by the fader is set. Release comes after
				// that.
				void PresetFadeComplete()
				{
					ApplyFixtureState(destination!, skipZeroIntensityAluminated: false, preResolvedFixtureIds: zoneFixtureIds);
					if (preset?.ReleaseAtEnd == true && releaseFixtureIds.Count > 0)
					{
						foreach (var id in releaseFixtureIds)
							ReleaseFixtureControl(id);
					}
				}

				// The fader is tied to the target fixture ids; its FadeId is only logged here.
				var fader = AddPresetFade(
					fixtureTargetModifiers.Keys,
					duration.Value,
					fadeableFixtureModifiers,
					PresetFadeComplete,
					null);

				log.LogDebug("Fade to state with fade id {FadeId}", fader.FadeId);
			}
			else
			{
				// No fadeable functions — nothing to transition. Clear stale specific-custom
				// state first so OP2..OP12 from the previous preset don't blend in.
				ClearStaleCustomState(customStaleStateToClear);
				// Fixture changes are always instantaneous.
				ApplyNonFadeableState(destination!, zoneFixtureIds, instanceCodeToIds);
				ApplyFixtureState(destination!, skipZeroIntensityAluminated: false, preResolvedFixtureIds: zoneFixtureIds);
				// Here the duration is at or above the minimum but nothing could fade, for example
				// when no target fixture had an existing modifier. State snaps, and release is
				// handed to FadeToZeroAndRelease with the full duration rather than being called
				// directly as on the snap path.
				if ((preset?.ReleaseAtEnd == true) && releaseFixtureIds.Count > 0)
				{
					log.LogDebug("ReleaseAtEnd (no fade): releasing {Count} fixtures", releaseFixtureIds.Count);
					FadeToZeroAndRelease(releaseFixtureIds, duration.Value);
				}
			}
		}
	}
}
