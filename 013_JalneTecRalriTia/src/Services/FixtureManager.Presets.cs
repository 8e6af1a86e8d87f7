/*
 * Works out which fixtures a preset reaches and builds the modifiers it writes to them, then
 * undoes that control when the preset stops, mostly by reading and writing the shared per-fixture
 * maps inside lock(lockObject). ResolveTargetFixtureIds and BuildFixtureTargetModifiers turn a
 * FixtureState with global, zone and fixture codes into fixture ids and FixtureModifier values,
 * using ComposeModifierFromState for each code. StopPreset first takes a locked snapshot of fader
 * data that moves each preset-owned modifier toward its ambient driver or a zeroed modifier. It
 * then clears ownership either at once or only after the fade ends, so the output holds its
 * current look while fading. ClearPresetState and FadeToZeroAndRelease hand each fixture back to a
 * music driver, its ambient driver or idle, and restore the per-category control maps to match.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.Immutable;
using System.Linq;
using System.Reactive.Linq;
using System.Text.Json;

namespace JalneTec.RalriTia.Services
{
    public partial class FixtureManager : IFixtureManager
    {
        /// <summary>
        /// Determines the list of fixture instance IDs a preset should target, based on whether
        /// the preset is global (all fixtures) or the destination specifies particular targets.
        /// </summary>
        private List<int> ResolveTargetFixtureIds(Preset preset, FixtureState destination, Dictionary<string, List<int>>? zoneFixtureIds)
        {
            // A global destination targets every enabled fixture, and its zone and direct codes
            // are ignored.
            if (destination.IsGlobal)
            {
                // The fixtures map is shared, so it is read under the same lock the other paths
                // use.
                lock (lockObject)
                {
                    return fixtures.Values
                        .Where(f => f.Enabled)
                        .Select(f => f.FixtureInstanceId)
                        .ToList();
                }
            }

            // A set keeps each id once, even when a fixture is in two zones or is named both in a
            // zone and directly.
            var targetFixtureIds = new HashSet<int>();

            // Add fixtures from zones
            if (zoneFixtureIds != null)
            {
                // Zone lists are added as given, with no Enabled check, unlike the direct codes
                // below.
                foreach (var zoneFixtures in zoneFixtureIds.Values)
                {
                    foreach (var fixtureId in zoneFixtures)
                    {
                        targetFixtureIds.Add(fixtureId);
                    }
                }
            }

            // Add individually-targeted fixtures by code (any modifier type counts)
            var directCodes = destination.IntensityModifiers?.Keys.ToList()
                ?? destination.ColorModifiers?.Keys.ToList()
                ?? destination.CustomModifiers?.Keys.ToList()
                ?? [];
            // Direct codes come only from the first non-null modifier dictionary. For example,
            // Intensity = {} and Color = {"F1"} gives no direct codes, because the empty intensity
            // key list is not null, so the ?? chain stops there.
            foreach (var code in directCodes)
            {
                // A code that is also a zone key has already been added through its zone list.
                if (zoneFixtureIds?.ContainsKey(code) == true)
                    continue;
                // Codes with no matching fixture, and disabled fixtures, are dropped silently.
                if (TryGetFixtureInstanceFromCode(code, out var fixture) && fixture.Enabled)
                {
                    targetFixtureIds.Add(fixture.FixtureInstanceId);
                }
            }

            // The result comes from a HashSet, so its order carries no meaning.
            return targetFixtureIds.ToList();
        }

        /// <summary>
        /// Builds the per-fixture modifier dictionary from the preset's fixture state.
        /// For global presets, all targeted fixtures share the modifier.
        /// For targeted presets, each zone and individual fixture gets its own modifier.
        /// </summary>
        private Dictionary<int, FixtureModifier> BuildFixtureTargetModifiers(
            List<int> targetFixtureIds, FixtureState destination,
            Dictionary<string, List<int>>? zoneFixtureIds, bool isGlobalPreset = false)
        {
            // The capacity is only a size hint; the targeted path can add more or fewer entries
            // than targetFixtureIds holds.
            var fixtureTargetModifiers = new Dictionary<int, FixtureModifier>(targetFixtureIds.Count);

            // On the global path every target gets the same FixtureModifier instance, so a change
            // to one entry is seen by all of them.
            if (isGlobalPreset)
            {
                // A global destination is composed from the "" key. Otherwise the first intensity
                // key is used, or the first color key if there is none, and custom keys are not
                // consulted. For example, Intensity = {} and Color = {"Z1"} makes FirstOrDefault
                // return null for intensity, so "Z1" is used.
                var globalModifier = destination.IsGlobal
                    ? ComposeModifierFromState(destination, string.Empty)
                    : (destination.IntensityModifiers?.Keys.FirstOrDefault()
                        ?? destination.ColorModifiers?.Keys.FirstOrDefault()) is { } code0
                        ? ComposeModifierFromState(destination, code0)
                        : null;

                // A null modifier means no category holds the chosen code, so an empty map is
                // returned.
                if (globalModifier != null)
                {
                    foreach (var fixtureId in targetFixtureIds)
                        fixtureTargetModifiers[fixtureId] = globalModifier;
                }
                // The global path returns here and never applies per-zone or per-fixture values.
                return fixtureTargetModifiers;
            }

            // Targeted preset: build one modifier per zone
            if (zoneFixtureIds != null)
            {
                // A fixture listed in several zones keeps the modifier of the last of those zones
                // that the enumeration reaches.
                foreach (var (zoneCode, zoneFixtureList) in zoneFixtureIds)
                {
                    var modifier = ComposeModifierFromState(destination, zoneCode);
                    // A modifier reporting IsEmpty is skipped, so the fixture gets no entry rather
                    // than an empty one.
                    if (modifier != null && !modifier.IsEmpty)
                    {
                        foreach (var fixtureId in zoneFixtureList)
                            fixtureTargetModifiers[fixtureId] = modifier;
                    }
                }
            }

            // Build per-fixture modifiers for individually-targeted fixtures
            var directCodes = destination.IntensityModifiers?.Keys.ToList()
                ?? destination.ColorModifiers?.Keys.ToList()
                ?? destination.CustomModifiers?.Keys.ToList()
                ?? [];
            // The same first-non-null rule decides the direct codes. This loop runs after the
            // zones, so a fixture's own code overrides the modifier from its zone.
            foreach (var code in directCodes)
            {
                // A code naming a zone was handled in the zone loop above.
                if (zoneFixtureIds?.ContainsKey(code) == true)
                    continue;
                // Unlike ResolveTargetFixtureIds, this step does not check Enabled.
                var individualModifier = ComposeModifierFromState(destination, code);
                if (individualModifier != null && !individualModifier.IsEmpty
                    && TryGetFixtureInstanceFromCode(code, out var fixture))
                {
                    fixtureTargetModifiers[fixture.FixtureInstanceId] = individualModifier;
                }
            }

            // On this path, targetFixtureIds is used only for the capacity hint, and the entries
            // come from the zone and direct codes.
            return fixtureTargetModifiers;
        }

        /// <summary>
        /// Maps each fixture code to the first id in list order that carries it. Ids not present in
        /// fixtures are skipped.
        /// </summary>
        private Dictionary<string, int> BuildFixtureInstanceCodeToIds(List<int> fixtureInstanceIds)
        {
            var result = new Dictionary<string, int>();
            // The lock guards the reads of fixtures.
            lock (lockObject)
            {
                foreach (var id in fixtureInstanceIds)
                {
                    if (fixtures.TryGetValue(id, out var fixture) && !result.ContainsKey(fixture.Code))
                        result[fixture.Code] = id;
                }
            }
            return result;
        }

        /// <summary>
        /// Restores a single modifier category (intensity, color, or custom) for fixtures
        /// from the pre-preset snapshot.
        /// </summary>
        private void RestoreCategoryState(
            Dictionary<string, ControlledBy>? controlledBy, Dictionary<string, string?>? presetCodes,
            Dictionary<int, ControlledBy> targetControlledBy, Dictionary<int, string?> targetPresetCodes)
        {
            // A null snapshot for this category leaves both target maps untouched.
            if (controlledBy == null)
                return;

            foreach (var (code, state) in controlledBy)
            {
                // Codes are resolved through storageManager rather than the local fixtures map,
                // and unknown codes are skipped.
                var fixture = storageManager.GetFixtureInstanceFromCode(code);
                if (fixture == null) continue;
                // If presetCodes is null or lacks the code, the restored preset code is null.
                var newPresetCode = presetCodes?.TryGetValue(code, out var pc) == true ? pc : null;

                // A preset state without a preset code is restored as idle.
                var restoredState = state == ControlledBy.Preset && newPresetCode is null
                    ? ControlledBy.Idle
                    : state;
                // Only fixtures named in the snapshot are overwritten; entries for all other
                // fixtures stay as they are.
                targetControlledBy[fixture.FixtureInstanceId] = restoredState;
                targetPresetCodes[fixture.FixtureInstanceId] = newPresetCode;
            }
        }

        /// <summary>
        /// Reverses the zone map into a fixture id to zone code lookup. A fixture in several zones
        /// ends up with the last zone enumerated, and null input gives an empty map.
        /// </summary>
        private static Dictionary<int, string> BuildFixtureIdToZoneCodeMap(
            Dictionary<string, List<int>>? zoneFixtureIds)
        {
            var result = new Dictionary<int, string>();
            if (zoneFixtureIds == null) return result;
            foreach (var (zoneCode, fixtureIds) in zoneFixtureIds)
                foreach (var id in fixtureIds)
                    result[id] = zoneCode;
            return result;
        }

        /// <summary>
        /// Determines which modifier categories (Intensity, Color, Custom) a specific fixture
        /// belongs to within a preset. A fixture is in a category if the preset has a modifier
        /// targeting that fixture by global code (""), zone code, or individual fixture code.
        /// </summary>
        private (bool hasIntensity, bool hasColor, bool hasCustom) GetFixtureCategories(
            int fixtureInstanceId, FixtureState destination, Dictionary<int, string> fixtureIdToZoneCode)
        {
            // An empty-string key marks a modifier that applies to every fixture in that category.
            var hasGlobalIntensity = destination.IntensityModifiers?.ContainsKey(string.Empty) ?? false;
            var hasGlobalColor = destination.ColorModifiers?.ContainsKey(string.Empty) ?? false;
            var hasGlobalCustom = destination.CustomModifiers?.ContainsKey(string.Empty) ?? false;

            // If all three categories are global, no fixture or zone lookup is needed.
            if (hasGlobalIntensity && hasGlobalColor && hasGlobalCustom)
                return (true, true, true);

            // Read without taking the lock. A missing fixture yields a null code, so only the
            // global and zone checks can match.
            fixtures.TryGetValue(fixtureInstanceId, out var fixture);
            var fixtureCode = fixture?.Code;
            // A fixture that is in no zone gets a null zone code, and the zone checks then fail.
            var zoneCode = fixtureIdToZoneCode?.GetValueOrDefault(fixtureInstanceId);

            // For example, if IntensityModifiers has "Z1" and the fixture is in zone Z1, intensity
            // is true. If ColorModifiers holds only another fixture's code, color is false.
            var intensity = hasGlobalIntensity
                || (zoneCode != null && (destination.IntensityModifiers?.ContainsKey(zoneCode) ?? false))
                || (fixtureCode != null && (destination.IntensityModifiers?.ContainsKey(fixtureCode) ?? false));

            var color = hasGlobalColor
                || (zoneCode != null && (destination.ColorModifiers?.ContainsKey(zoneCode) ?? false))
                || (fixtureCode != null && (destination.ColorModifiers?.ContainsKey(fixtureCode) ?? false));

            var custom = hasGlobalCustom
                || (zoneCode != null && (destination.CustomModifiers?.ContainsKey(zoneCode) ?? false))
                || (fixtureCode != null && (destination.CustomModifiers?.ContainsKey(fixtureCode) ?? false));

            return (intensity, color, custom);
        }

        /// <summary>
        /// Restores category control state from the fixture's ambient driver (persistent
        /// snapshot of intensity/color/custom controlledBy + preset codes).
        /// </summary>
        private void ApplyAmbientDriverCategories(int fixtureInstanceId, FixtureDriver ambient)
        {
            // Each category maps to Ambient if the ambient modifier carries a PresetId, to Local
            // if it is direct, and otherwise to Idle. The preset code is copied as it is in every
            // case. The shown callers hold lockObject.
            intensityControlledBy[fixtureInstanceId] = ambient.IntensityModifier.PresetId.HasValue ? ControlledBy.Ambient : ambient.IntensityModifier.IsDirect ? ControlledBy.Local : ControlledBy.Idle;
            intensityPresetCodes[fixtureInstanceId] = ambient.IntensityModifier.PresetCode;
            colorControlledBy[fixtureInstanceId] = ambient.ColorModifier.PresetId.HasValue ? ControlledBy.Ambient : ambient.ColorModifier.IsDirect ? ControlledBy.Local : ControlledBy.Idle;
            colorPresetCodes[fixtureInstanceId] = ambient.ColorModifier.PresetCode;
            customControlledBy[fixtureInstanceId] = ambient.CustomModifier.PresetId.HasValue ? ControlledBy.Ambient : ambient.CustomModifier.IsDirect ? ControlledBy.Local : ControlledBy.Idle;
            customPresetCodes[fixtureInstanceId] = ambient.CustomModifier.PresetCode;
        }

        /// <summary>
        /// Writes all six category maps to one state and code without taking the lock itself; the
        /// shown callers call it inside lockObject.
        /// </summary>
        private void SetAllCategoryControl(int fixtureInstanceId, ControlledBy controlledBy, string? presetCode)
        {
            intensityControlledBy[fixtureInstanceId] = controlledBy;
            intensityPresetCodes[fixtureInstanceId] = presetCode;
            colorControlledBy[fixtureInstanceId] = controlledBy;
            colorPresetCodes[fixtureInstanceId] = presetCode;
            customControlledBy[fixtureInstanceId] = controlledBy;
            customPresetCodes[fixtureInstanceId] = presetCode;
        }

        /// <summary>
        /// Copies every channel from the driver, whether set or not, unlike
        /// ComposeModifierFromState, which copies only the categories present.
        /// </summary>
        private static FixtureModifier ComposeModifierFromDriver(FixtureDriver driver)
        {
            var m = new FixtureModifier();
            m.Intensity = driver.IntensityModifier.Intensity;
            m.Red = driver.ColorModifier.Red;
            m.Green = driver.ColorModifier.Green;
            m.Blue = driver.ColorModifier.Blue;
            m.Amber = driver.ColorModifier.Amber;
            m.White = driver.ColorModifier.White;
            m.CoolWhite = driver.ColorModifier.CoolWhite;
            m.WarmWhite = driver.ColorModifier.WarmWhite;
            m.UltraViolet = driver.ColorModifier.UltraViolet;
            foreach (var kvp in driver.CustomModifier.Values)
                m.SetOther(kvp.Key, kvp.Value);
            return m;
        }

        /// <summary>
        /// Looks up the same code in all three categories and merges the matches into one modifier.
        /// It returns null when no category holds the code.
        /// </summary>
        internal static FixtureModifier? ComposeModifierFromState(FixtureState state, string code)
        {
            LightIntensityModifier? intensityModifier = null;
            ColorModifier? colorModifier = null;
            CustomModifier? customModifier = null;
            // When a dictionary is null, the ?. skips TryGetValue, so the variable keeps the null
            // it was initialised with.
            state.IntensityModifiers?.TryGetValue(code, out intensityModifier);
            state.ColorModifiers?.TryGetValue(code, out colorModifier);
            state.CustomModifiers?.TryGetValue(code, out customModifier);

            if (intensityModifier == null && colorModifier == null && customModifier == null)
                return null;

            // Channels of a missing category keep the new FixtureModifier's defaults. For example,
            // a code present only in ColorModifiers sets the colour channels and leaves Intensity
            // at its default.
            var modifier = new FixtureModifier();
            if (intensityModifier != null)
                modifier.Intensity = intensityModifier.Intensity;
            if (colorModifier != null)
            {
                modifier.Red = colorModifier.Red;
                modifier.Green = colorModifier.Green;
                modifier.Blue = colorModifier.Blue;
                modifier.Amber = colorModifier.Amber;
                modifier.White = colorModifier.White;
                modifier.CoolWhite = colorModifier.CoolWhite;
                modifier.WarmWhite = colorModifier.WarmWhite;
                modifier.UltraViolet = colorModifier.UltraViolet;
            }
            if (customModifier != null)
            {
                foreach (var kvp in customModifier.Values)
                    modifier.SetOther(kvp.Key, kvp.Value);
            }

            return modifier;
        }

        public void StopPreset(string presetCode, Milliseconds? fadeDuration = null)
        {
            // A null fade duration falls back to the stored default in milliseconds.
            var duration = fadeDuration ?? new Milliseconds(storageManager.DefaultFadeDurationMS);

            // Snapshot modifier and fader data for a fade to the ambient state.
            // Idle mutation happens after the fader completes so the visual state stays
            // at the pre-stop value during the fade.
            var fadeToZero = new FixtureModifier();
            // Fixtures are recorded as affected even when they have no modifier entry; those are
            // cleared without a fader.
            var affectedFixtureIds = new List<int>();
            var faders = new List<FaderData>();

            lock (lockObject)
            {
                // Iterates a copy of the ownership map.
                foreach (var (fixtureId, controlledBy) in modifierControlledBy.ToList())
                {
                    // Only fixtures currently under Preset control by this exact code are stopped.
                    // Fixtures already taken by another preset are left alone.
                    if (controlledBy == ControlledBy.Preset &&
                        modifierPresetCodes.TryGetValue(fixtureId, out var mpc) &&
                        mpc == presetCode)
                    {
                        affectedFixtureIds.Add(fixtureId);
                        if (modifiers.TryGetValue(fixtureId, out var modifier))
                        {
                            // The fade target is the fixture's ambient driver values, or the
                            // default modifier when there is none. Music drivers are not consulted
                            // at this point.
                            var target = ambientDrivers.TryGetValue(fixtureId, out var ambient) ? ComposeModifierFromDriver(ambient) : fadeToZero;
                            var functions = GetFixtureFunctions(fixtureId);
                            // Intensity is added to the fixture's function list before filtering,
                            // so the dimmer channel can be part of the fade.
                            functions.Add(FixtureFunctions.Intensity.ToString().ToUpper());
                            FilterFadeableFixtureFunctions(functions);
                            var fixtureFaders = modifier.GetFaderData(target, functions);
                            // Copies each fader entry into a new FaderData with the same start,
                            // end and setter.
                            faders.AddRange(fixtureFaders.Select(x => new FaderData(x.Start, x.End, x.Setter)));
                        }
                    }
                }
            }

            var presetFixtureIds = GetFixtureIdsForPreset(presetCode);
            var affectedFixtureIdsSet = new HashSet<int>(affectedFixtureIds);
            affectedFixtureIdsSet.UnionWith(presetFixtureIds);
            // Logs only the fixtures found through modifier ownership.
            log.LogDebug("STOP preset {Code}: stopping {Count} fixture IDs: {Ids}", presetCode, affectedFixtureIds.Count, string.Join(",", affectedFixtureIds));

            // Fade to the ambient state
            if (faders.Count != 0 && duration >= Consts.MinimumFadeDuration)
            {
                // The fade runs only when there are faders and the duration reaches
                // Consts.MinimumFadeDuration. Ownership is cleared in the callbacks, not here.
                var fade = AddPresetFade(affectedFixtureIds, duration, faders,
                    onCompleted: () =>
                    {
                        ClearPresetState(presetCode, affectedFixtureIds);
                        NotifyActiveTempPresetCodes();
                    },
                    onCancelled: takenOver =>
                    {
                        // On cancellation, fixtures taken over by another fade keep their new
                        // state, and only the rest are cleared.
                        ClearPresetState(presetCode, affectedFixtureIds.Where(id => !takenOver.Contains(id)).ToList());
                        NotifyActiveTempPresetCodes();
                    });
                log.LogDebug("Fade out preset {PresetCode} with fade id {FadeId}", presetCode, fade.FadeId);
            }
            else
            {
                // Short or empty fades clear the state at once.
                ClearPresetState(presetCode, affectedFixtureIds);
                NotifyActiveTempPresetCodes();
            }

            // Fade out effects independently of the modifier fade
            FadeEffectDimmerOut(fadeDuration, presetCode, () => StopPresetEffects(presetCode));

            log.LogInformation("Stopping preset {PresetCode} with fade", presetCode);
            // Signals the control change immediately, before any deferred clearing runs.
            SignalControlChanged();
        }

        /// <summary>
        /// Fades the given fixtures and then releases them. Despite the name, the target is a music
        /// driver's Target first, then the ambient driver values, then the default modifier.
        /// </summary>
        private void FadeToZeroAndRelease(List<int> fixtureIds, Milliseconds duration)
        {
            var fadeToZero = new FixtureModifier();
            var allFaders = new List<FaderData>();

            lock (lockObject)
            {
                foreach (var fixtureId in fixtureIds)
                {
                    if (!modifiers.TryGetValue(fixtureId, out var modifier))
                        continue;

                    // Fixtures without a modifier entry get no fader, but they are still released
                    // afterwards.
                    var target = musicDrivers.TryGetValue(fixtureId, out var delta) ? delta.Target : ambientDrivers.TryGetValue(fixtureId, out var ambient) ? ComposeModifierFromDriver(ambient) : fadeToZero;
                    var functions = GetFixtureFunctions(fixtureId);
                    functions.Add(FixtureFunctions.Intensity.ToString().ToUpper());
                    FilterFadeableFixtureFunctions(functions);
                    var fixtureFaders = modifier.GetFaderData(target, functions);
                    allFaders.AddRange(fixtureFaders.Select(x => new FaderData(x.Start, x.End, x.Setter)));
                }
            }

            // Runs either as the fader's post action or at once. It takes the lock again because
            // it may run later, when the fade completes.
            void ReleaseFixtures()
            {
                lock (lockObject)
                {
                    foreach (var fixtureId in fixtureIds)
                    {
                        // A successful RestoreMusicDriver hands the fixture back to music.
                        // Otherwise it falls back to the ambient driver or to a reset.
                        if (!RestoreMusicDriver(fixtureId))
                        {
                            if (ambientDrivers.TryGetValue(fixtureId, out var ambient))
                            {
                                if (modifiers.TryGetValue(fixtureId, out var modifier))
                                    modifier.SetFrom(ComposeModifierFromDriver(ambient));
                                // Here the overall state becomes Idle even when an ambient driver
                                // exists. The categories still follow the ambient driver through
                                // ApplyAmbientDriverCategories.
                                modifierControlledBy[fixtureId] = ControlledBy.Idle;
                                modifierPresetCodes[fixtureId] = null;
                                ApplyAmbientDriverCategories(fixtureId, ambient);
                            }
                            else
                            {
                                if (modifiers.TryGetValue(fixtureId, out var modifier))
                                    modifier.Reset();
                                modifierControlledBy[fixtureId] = ControlledBy.Idle;
                                modifierPresetCodes[fixtureId] = null;
                                SetAllCategoryControl(fixtureId, ControlledBy.Idle, null);
                            }
                        }
                    }
                }
                log.LogDebug("ReleaseAtEnd: {Count} fixtures released from events after fade to zero", fixtureIds.Count);
            }

            if (allFaders.Count != 0 && duration >= Consts.MinimumFadeDuration)
            {
                // The fader group is named "RELEASE", and the release happens in postAction once
                // the fade ends.
                portOperationManager.FixturePlayer.AddFader("RELEASE", null, duration, allFaders, postAction: ReleaseFixtures);
                log.LogDebug("ReleaseAtEnd: fading {Count} fixtures to zero over {Duration}", fixtureIds.Count, duration);
            }
            else
            {
                // With no faders, or a fade below the minimum, the fixtures are released
                // immediately.
                ReleaseFixtures();
            }
        }

        /// <summary>
        /// Removes every effect that this preset owns and returns those fixtures to any music
        /// effect they had.
        /// </summary>
        public void StopPresetEffects(string presetCode)
        {
            bool anyRemoved = false;
            lock (lockObject)
            {
                // Iterates a copy, because entries are updated inside the loop.
                foreach (var (fixtureId, state) in effectControlledBy.ToList())
                {
                    if (state == ControlledBy.Preset
                        && effectPresetCodes.TryGetValue(fixtureId, out var epc)
                        && epc == presetCode)
                    {
                        // Clears all effect bookkeeping for the fixture before restoring its music
                        // effect.
                        effectControlledBy[fixtureId] = ControlledBy.Idle;
                        effectPresetCodes[fixtureId] = null;
                        fixtureEffects.Remove(fixtureId);
                        fixtureEffectIds.Remove(fixtureId);
                        fixtureEffectPresetCodes.Remove(fixtureId);
                        fixtureEffectDimmers.Remove(fixtureId);
                        RestoreMusicEffect(fixtureId);
                        anyRemoved = true;
                    }
                }
                // Pool cleanup runs under the lock even when nothing was removed.
                CleanupEffectGeneratorPool();
            }
            // Listeners are told only when at least one fixture changed.
            if (anyRemoved)
                NotifyActiveTempPresetCodes();
        }

        private void ClearPresetState(string presetCode, List<int> affectedFixtureIds)
        {
            // May run from a fader callback, so it takes the lock on its own.
            lock (lockObject)
            {
                foreach (var fixtureId in affectedFixtureIds)
                {
                    // Fixtures targeted by a subsequent preset have already been reassigned —
                    // skip so we don't clobber the live target's bookkeeping.
                    var isPresetControlled = modifierControlledBy.GetValueOrDefault(fixtureId) == ControlledBy.Preset;
                    // A missing entry gives null, which cannot equal presetCode, so fixtures
                    // unknown to the map are skipped.
                    var ownedByAffectedPreset = modifierPresetCodes.GetValueOrDefault(fixtureId) == presetCode;
                    if (isPresetControlled && ownedByAffectedPreset)
                    {
                        // A music driver, if present, takes the fixture back.
                        if (!RestoreMusicDriver(fixtureId))
                        {
                            // Restore to the persistent ambient modifier if one exists,
                            // otherwise fall back to idle (zero) state.
                            if (ambientDrivers.TryGetValue(fixtureId, out var ambient))
                            {
                                // Restores the modifier values from the ambient driver and marks
                                // the fixture as Ambient-controlled. FadeToZeroAndRelease uses
                                // Idle instead.
                                if (modifiers.TryGetValue(fixtureId, out var modifier))
                                    modifier.SetFrom(ComposeModifierFromDriver(ambient));
                                modifierControlledBy[fixtureId] = ControlledBy.Ambient;
                                modifierPresetCodes[fixtureId] = null;
                                ApplyAmbientDriverCategories(fixtureId, ambient);
                            }
                            else
                            {
                                // Reset puts the modifier back to its idle values.
                                if (modifiers.TryGetValue(fixtureId, out var modifier))
                                    modifier.Reset();
                                modifierControlledBy[fixtureId] = ControlledBy.Idle;
                                modifierPresetCodes[fixtureId] = null;
                                SetAllCategoryControl(fixtureId, ControlledBy.Idle, null);
                            }
                        }
                    }
                }
            }
            // The count is the number of candidate fixtures, not the number actually changed.
            log.LogTrace("Modifier ControlledBy changed for {Count} fixtures (preset {PresetCode})", affectedFixtureIds.Count, presetCode);

            // Only remove the dimmer and cancel faders if no other active preset covers this preset code
            if (!IsPresetActive(presetCode))
            {
                // Fader and dimmer cleanup is keyed by preset code, with faders grouped under
                // "PRESET:" plus the code.
                portOperationManager.FixturePlayer.CancelFader("PRESET:" + presetCode);
                ClearPresetDimmer(presetCode);
            }

            // Signals the change after the lock is released.
            SignalControlChanged();
        }

        /// <summary>
        /// A null effect clears the effect on all enabled fixtures. Both cases use effect id 0.
        /// </summary>
        public void SetGlobalEffect(EffectGenerator.GeneratorType? effect)
        {
            var allFixtures = GetAllEnabledFixtureCodes();
            if (effect.HasValue)
            {
                // Creates a new generator of the requested type each time it is called.
                var effectInstance = EffectGenerator.CreateEffect(effect.Value);
                SetFixtureEffect(allFixtures, effectInstance, effectId: 0);
            }
            else
            {
                SetFixtureEffect(allFixtures, null, effectId: 0);
            }
        }

        /// <summary>
        /// Applies a generator the caller supplies to all enabled fixtures, passing through the
        /// preset code and preserveControlledBy.
        /// </summary>
        public void SetGlobalEffect(EffectGenerator effectInstance, int effectId, string? presetCode = null, bool preserveControlledBy = false)
        {
            var allFixtures = GetAllEnabledFixtureCodes();
            SetFixtureEffect(allFixtures, effectInstance, effectId, presetCode, preserveControlledBy);
        }

        /// <summary>
        /// Returns null when no generator is registered under that id; the read happens under the
        /// lock.
        /// </summary>
        public EffectGenerator? GetRunningEffectGenerator(int effectId)
        {
            lock (lockObject)
            {
                return activeEffectGenerators.GetValueOrDefault(effectId);
            }
        }
    }
}
