/*
 * Converts the fixture manager's live per-instance state into a FixtureState keyed by fixture and
 * zone codes, and restores such a state back onto the live dictionaries. GetFixtureState builds
 * the snapshot under lockObject. SetFixtureStateAsync first expands zone codes into fixture
 * instance ids, then ApplyFixtureState writes modifiers, dimmers, preset metadata and ambient
 * drivers under the same lock. InitializeFixtures runs that restore and then RestoreEffects before
 * it builds channel masks and starts playback. The remaining methods read per-fixture control data
 * and function ids under the lock.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using static System.Environment;

namespace JalneTec.RalriTia.Services
{
    public partial class FixtureManager : IFixtureManager
    {
        /// <summary>
        /// Builds a snapshot under lockObject. Every per-instance dictionary is re-keyed by fixture
        /// code through the instance-to-code map, so entries for instances with no code are
        /// dropped. Empty category maps come back as null.
        /// </summary>
        public FixtureState GetFixtureState()
        {
            lock (lockObject)
            {
            // Get mapping from instance ID to fixture code
            var instanceToCode = storageManager.GetFixtureInstanceIdToCode();
            
            // Convert fixture instance modifiers to fixture code modifiers
            var lightIntensityModifiers = new Dictionary<string, LightIntensityModifier>();
            var colorModifiers = new Dictionary<string, ColorModifier>();
            var customModifiers = new Dictionary<string, CustomModifier>();
            foreach (var kvp in modifiers)
            {
                // A modifier is skipped only when its instance is found in fixtures and is
                // disabled. An instance that is missing from fixtures passes this test, and the
                // code lookup below then decides whether it is kept.
                if (fixtures.TryGetValue(kvp.Key, out var fixture) && !fixture.Enabled)
                    continue;
                if (instanceToCode.TryGetValue(kvp.Key, out var fixtureCode))
                {
                    // When MusicPersistedModifier returns a modifier for this instance, that one
                    // is stored in place of the live modifier from the modifiers dictionary.
                    var persisted = MusicPersistedModifier(kvp.Key) ?? kvp.Value;
                    // Each modifier is split into an intensity entry and a color entry under the
                    // same fixture code. ApplyFixtureState merges these categories back together
                    // per fixture.
                    lightIntensityModifiers[fixtureCode] = new LightIntensityModifier { Intensity = persisted.Intensity };
                    colorModifiers[fixtureCode] = new ColorModifier
                    {
                        Red = persisted.Red,
                        Green = persisted.Green,
                        Blue = persisted.Blue,
                        Amber = persisted.Amber,
                        White = persisted.White,
                        CoolWhite = persisted.CoolWhite,
                        WarmWhite = persisted.WarmWhite,
                        UltraViolet = persisted.UltraViolet
                    };
                    // A custom entry is written only when the modifier carries at least one extra
                    // value. For example, a modifier whose Others map is empty produces intensity
                    // and color entries but no custom entry.
                    if (persisted.Others != null && persisted.Others.Count > 0)
                    {
                        var customModifier = new CustomModifier();
                        foreach (var otherKvp in persisted.Others)
                            customModifier.SetValue(otherKvp.Key, otherKvp.Value);
                        customModifiers[fixtureCode] = customModifier;
                    }
                }
            }
            
            // Zone dimmers are held by zone id in the server state and stored by zone code. A zone
            // with no code mapping is dropped from the snapshot.
            var zoneIdToCode = storageManager.GetZoneIdToCode();
            var zoneDimmersByCode = new Dictionary<string, double>();
            foreach (var kvp in storageManager.CurrentServerState.GetZoneDimmers())
            {
                if (zoneIdToCode.TryGetValue(kvp.Key, out var zoneCode))
                    zoneDimmersByCode[zoneCode] = kvp.Value;
            }
            var modifierControlledByByCode = new Dictionary<string, ControlledBy>();
            var modifierPresetCodesByCode = new Dictionary<string, string>();
            foreach (var kvp in modifierControlledBy)
            {
                if (!instanceToCode.TryGetValue(kvp.Key, out var fixtureCode))
                    continue;
                modifierControlledByByCode[fixtureCode] = PersistedControlledBy(kvp.Key, kvp.Value);
                if (modifierPresetCodes.TryGetValue(kvp.Key, out var code))
                    modifierPresetCodesByCode[fixtureCode] = code;
            }

            var intensityControlledByCode = new Dictionary<string, ControlledBy>();
            var intensityPresetCodesByCode = new Dictionary<string, string>();
            var colorControlledByByCode = new Dictionary<string, ControlledBy>();
            var colorPresetCodesByCode = new Dictionary<string, string>();
            var customControlledByByCode = new Dictionary<string, ControlledBy>();
            var customPresetCodesByCode = new Dictionary<string, string>();
            // The intensity, color and custom loops pass each value through PersistedControlledBy
            // before storing it. A preset code is stored only for an instance that also has a
            // controlled-by entry in the same category.
            foreach (var kvp in intensityControlledBy)
            {
                if (instanceToCode.TryGetValue(kvp.Key, out var fixtureCode))
                {
                    intensityControlledByCode[fixtureCode] = PersistedControlledBy(kvp.Key, kvp.Value);
                    if (intensityPresetCodes.TryGetValue(kvp.Key, out var presetCode))
                        intensityPresetCodesByCode[fixtureCode] = presetCode;
                }
            }
            foreach (var kvp in colorControlledBy)
            {
                if (instanceToCode.TryGetValue(kvp.Key, out var fixtureCode))
                {
                    colorControlledByByCode[fixtureCode] = PersistedControlledBy(kvp.Key, kvp.Value);
                    if (colorPresetCodes.TryGetValue(kvp.Key, out var presetCode))
                        colorPresetCodesByCode[fixtureCode] = presetCode;
                }
            }
            foreach (var kvp in customControlledBy)
            {
                if (instanceToCode.TryGetValue(kvp.Key, out var fixtureCode))
                {
                    customControlledByByCode[fixtureCode] = PersistedControlledBy(kvp.Key, kvp.Value);
                    if (customPresetCodes.TryGetValue(kvp.Key, out var presetCode))
                        customPresetCodesByCode[fixtureCode] = presetCode;
                }
            }

            // Each ambient driver is stored as an AmbientDriverSnapshot. ApplyFixtureState turns
            // it back into a driver with ToDriver.
            var ambientDriversByCode = new Dictionary<string, AmbientDriverSnapshot>();
            foreach (var kvp in ambientDrivers)
            {
                if (instanceToCode.TryGetValue(kvp.Key, out var fixtureCode))
                    ambientDriversByCode[fixtureCode] = new AmbientDriverSnapshot(kvp.Value);
            }

            var effectIdsByCode = new Dictionary<string, int>();
            var effectDimmersByCode = new Dictionary<string, double>();
            var effectControlledByByCode = new Dictionary<string, ControlledBy>();
            var effectPresetCodesByCode = new Dictionary<string, string>();
            // Effect ids decide which fixtures have effect entries. The dimmer and controlled-by
            // values are read per id, so a fixture with no effect id gets no dimmer or
            // controlled-by entry here.
            foreach (var kvp in fixtureEffectIds)
            {
                // Music-driven effects are never persisted.
                if (IsMusicEffectSlot(kvp.Value))
                    continue;
                if (instanceToCode.TryGetValue(kvp.Key, out var fixtureCode))
                {
                    effectIdsByCode[fixtureCode] = kvp.Value;
                    // A missing effect dimmer is stored as 1.0 and a missing controlled-by as
                    // ControlledBy.None, so every stored effect has both values.
                    effectDimmersByCode[fixtureCode] = fixtureEffectDimmers.GetValueOrDefault(kvp.Key, 1.0);
                    effectControlledByByCode[fixtureCode] = effectControlledBy.GetValueOrDefault(kvp.Key, ControlledBy.None);
                    if (effectPresetCodes.TryGetValue(kvp.Key, out var code))
                        effectPresetCodesByCode[fixtureCode] = code;
                }
            }
            
            // Empty maps become null so that ApplyFixtureState and RestoreEffects skip those
            // categories. ZoneDimmers is the one map that stays non-null even when it is empty.
            return new FixtureState
            {
                MasterDimmer = MasterDimmer,
                IntensityModifiers = lightIntensityModifiers.Count > 0 ? lightIntensityModifiers : null,
                ColorModifiers = colorModifiers.Count > 0 ? colorModifiers : null,
                CustomModifiers = customModifiers.Count > 0 ? customModifiers : null,
                ZoneDimmers = zoneDimmersByCode,
                IntensityControlledBy = intensityControlledByCode.Count > 0 ? intensityControlledByCode : null,
                IntensityPresetCodes = intensityPresetCodesByCode.Count > 0 ? intensityPresetCodesByCode : null,
                ColorControlledBy = colorControlledByByCode.Count > 0 ? colorControlledByByCode : null,
                ColorPresetCodes = colorPresetCodesByCode.Count > 0 ? colorPresetCodesByCode : null,
                CustomControlledBy = customControlledByByCode.Count > 0 ? customControlledByByCode : null,
                CustomPresetCodes = customPresetCodesByCode.Count > 0 ? customPresetCodesByCode : null,
                AmbientDrivers = ambientDriversByCode.Count > 0 ? ambientDriversByCode : null,
                FixtureEffectIds = effectIdsByCode.Count > 0 ? effectIdsByCode : null,
                FixtureEffectDimmers = effectDimmersByCode.Count > 0 ? effectDimmersByCode : null,
                EffectControlledBy = effectControlledByByCode.Count > 0 ? effectControlledByByCode : null,
                EffectPresetCodes = effectPresetCodesByCode.Count > 0 ? effectPresetCodesByCode : null
            };
            }
        }
        /// <summary>
        /// A null state is ignored. Otherwise zone codes are expanded outside the lock, and the
        /// state is then applied with the setDimmers flag passed through.
        /// </summary>
        public async Task SetFixtureStateAsync(FixtureState state, bool setDimmers)
        {
            if (state == null)
                return;
            // ResolveZoneFixtureIdsAsync has to run before ApplyFixtureState, because
            // ApplyFixtureState only reads the precomputed map. A zone code left out of that map
            // changes no fixture.
            var zoneFixtureIds = await ResolveZoneFixtureIdsAsync(state);
            ApplyFixtureState(state, setDimmers, zoneFixtureIds);
        }

        /// <summary>
        /// Returns a map from zone code to fixture instance ids. It returns null for a global
        /// state, when there are no modifiers, or when no key expands to any fixture.
        /// </summary>
        private async Task<Dictionary<string, List<int>>> ResolveZoneFixtureIdsAsync(FixtureState state)
        {
            Dictionary<string, List<int>> zoneFixtureIds = null;

            var hasIntensityModifiers = state.IntensityModifiers != null && state.IntensityModifiers.Count > 0;
            var hasColorModifiers = state.ColorModifiers != null && state.ColorModifiers.Count > 0;
            var hasCustomModifiers = state.CustomModifiers != null && state.CustomModifiers.Count > 0;

            if (!state.IsGlobal && (hasIntensityModifiers || hasColorModifiers || hasCustomModifiers))
            {
                // The keys come from the first non-null map, checked in the order intensity,
                // color, custom. ApplyFixtureState picks its keys the same way, so both methods
                // see the same codes.
                var zoneKeys = state.IntensityModifiers?.Keys.ToList()
                    ?? state.ColorModifiers?.Keys.ToList()
                    ?? state.CustomModifiers?.Keys.ToList();
                if (zoneKeys != null)
                {
                    foreach (var key in zoneKeys)
                    {
                        // Resolve zone fixture ids here, before ApplyFixtureState takes the lock.
                        if (storageManager.GetFixtureInstanceFromCode(key) == null)
                        {
                            // A key that is not a fixture code is treated as a zone code and
                            // expanded. For example, if "Z1" expands to [3, 7], the map gets "Z1"
                            // -> [3, 7]. A key that expands to nothing is left out.
                            var fixtureIds = ExpandZoneFixtures([key]);
                            if (fixtureIds.Count > 0)
                            {
                                zoneFixtureIds ??= new Dictionary<string, List<int>>();
                                zoneFixtureIds[key] = fixtureIds;
                            }
                        }
                    }
                }
            }

            // Null is a valid result, and ApplyFixtureState checks for it before any zone lookup.
            return zoneFixtureIds;
        }

        /// <summary>
        /// Writes a state onto the live dictionaries under lockObject, in this order: modifier
        /// values, then dimmers when setDimmers is set, then preset metadata, then ambient drivers.
        /// The client notifications run after the lock is released.
        /// </summary>
        private void ApplyFixtureState(
            FixtureState state,
            bool setDimmers,
            Dictionary<string, List<int>> zoneFixtureIds = null)
        {
            lock (lockObject)
            {
                // Check if effect is global (all modifiers set at once)
                if (state.IntensityModifiers != null || state.ColorModifiers != null || state.CustomModifiers != null)
                {
                    // The global path uses only the first intensity value and the first color
                    // value, whatever their keys are. It copies them onto every entry in
                    // modifiers, including modifiers of disabled fixtures.
                    if (state.IsGlobal)
                    {
                        // Global effect: apply same values to all fixtures
                        LightIntensityModifier globalIntensityModifier = state.IntensityModifiers?.Values.FirstOrDefault();
                        ColorModifier globalColorModifier = state.ColorModifiers?.Values.FirstOrDefault();

                        if (globalIntensityModifier != null || globalColorModifier != null)
                        {
                            // Apply global values to all fixtures
                            foreach (var fixtureInstanceId in modifiers.Keys)
                            {
                                // The values are written into the existing modifier objects; no
                                // dictionary entry is replaced.
                                var modifier = modifiers[fixtureInstanceId];
                                if (globalIntensityModifier != null)
                                    modifier.Intensity = globalIntensityModifier.Intensity;
                                if (globalColorModifier != null)
                                {
                                    modifier.Red = globalColorModifier.Red;
                                    modifier.Green = globalColorModifier.Green;
                                    modifier.Blue = globalColorModifier.Blue;
                                    modifier.Amber = globalColorModifier.Amber;
                                    modifier.White = globalColorModifier.White;
                                    modifier.CoolWhite = globalColorModifier.CoolWhite;
                                    modifier.WarmWhite = globalColorModifier.WarmWhite;
                                    modifier.UltraViolet = globalColorModifier.UltraViolet;
                                }
                            }
                        }
                    }
                    else
                    {
                        // In the per-code path, each key is either a fixture code or a zone code
                        // that was expanded earlier. A key that matches neither is skipped.
                        var zoneCodes = state.IntensityModifiers?.Keys.ToList()
                            ?? state.ColorModifiers?.Keys.ToList()
                            ?? state.CustomModifiers?.Keys.ToList();
                        if (zoneCodes != null)
                        {
                            foreach (var fixtureCode in zoneCodes)
                            {
                                LightIntensityModifier fixtureIntensityModifier = null;
                                ColorModifier fixtureColorModifier = null;
                                CustomModifier customModifier = null;
                                state.IntensityModifiers?.TryGetValue(fixtureCode, out fixtureIntensityModifier);
                                state.ColorModifiers?.TryGetValue(fixtureCode, out fixtureColorModifier);
                                state.CustomModifiers?.TryGetValue(fixtureCode, out customModifier);

                                // The categories are looked up independently. A code found only in
                                // ColorModifiers is merged with null intensity and null custom
                                // values.
                                if (fixtureIntensityModifier != null || fixtureColorModifier != null || customModifier != null)
                                {
                                    // A fixture code takes precedence over the zone map. Only a
                                    // key with no fixture instance falls back to the ids
                                    // precomputed for it.
                                    var fixtureInstance = storageManager.GetFixtureInstanceFromCode(fixtureCode);
                                    if (fixtureInstance != null)
                                    {
                                        MergeModifierCategories(
                                            fixtureInstance.FixtureInstanceId,
                                            fixtureIntensityModifier,
                                            fixtureColorModifier,
                                            customModifier);
                                    }
                                    else if (zoneFixtureIds != null && zoneFixtureIds.TryGetValue(fixtureCode, out var allFixtureIds))
                                    {
                                        foreach (var fixtureInstanceId in allFixtureIds)
                                        {
                                            MergeModifierCategories(
                                                fixtureInstanceId,
                                                fixtureIntensityModifier,
                                                fixtureColorModifier,
                                                customModifier);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // Restore dimmer values
                if (setDimmers)
                {
                    // A missing master dimmer resets to 1.0 instead of keeping its current value.
                    // The effect dimmer is changed only when the state carries one.
                    MasterDimmer = state.MasterDimmer ?? 1.0;
                    if (state.EffectDimmer.HasValue)
                        SetGlobalEffectDimmer(state.EffectDimmer.Value);

                    // Restore zone dimmer values
                    if (state.ZoneDimmers != null)
                    {
                        foreach (var kvp in state.ZoneDimmers)
                        {
                            // A zone code that no longer resolves to a zone is skipped without an
                            // error.
                            var zone = storageManager.GetZoneFromCode(kvp.Key);
                            if (zone != null)
                            storageManager.CurrentServerState.SetZoneDimmer(zone.ZoneId, kvp.Value);
                        }
                    }
                }

                // Apply preset metadata after the modifier values have landed.
                // The modifier-level state takes the intensity entries, or the color
                // entries when there are none.
                var controlledByForApply = state.IntensityControlledBy ?? state.ColorControlledBy;
                var presetCodeForApply = state.IntensityPresetCodes ?? state.ColorPresetCodes;
                // This metadata is written only for codes that resolve to a fixture instance. Zone
                // codes in these maps are not expanded.
                if (controlledByForApply != null)
                {
                    foreach (var kvp in controlledByForApply)
                    {
                        var fixtureInstance = storageManager.GetFixtureInstanceFromCode(kvp.Key);
                        if (fixtureInstance != null)
                        {
                            // The preset code is looked up under the same fixture code. It is null
                            // when no preset map exists or the map has no entry for that code.
                            string presetCode = presetCodeForApply != null && presetCodeForApply.TryGetValue(kvp.Key, out var presetCodeByKey) ? presetCodeByKey : null;
                            // A user-interface entry without a preset code is restored
                            // as ControlledBy.None.
                            var controlledByForState = kvp.Value == ControlledBy.UserInteface && presetCode == null
                                ? ControlledBy.None
                                : kvp.Value;
                            // The preset code is stored even when it is null, so any earlier
                            // preset code for this fixture is replaced.
                            modifierControlledBy[fixtureInstance.FixtureInstanceId] = controlledByForState;
                            modifierPresetCodes[fixtureInstance.FixtureInstanceId] = presetCode;
                        }
                    }
                }
                // The intensity, color and custom categories are each restored into their own live
                // dictionaries, separately from the modifier-level entries written above.
                RestoreCategoryState(state.IntensityControlledBy, state.IntensityPresetCodes, intensityControlledBy, intensityPresetCodes);
                RestoreCategoryState(state.ColorControlledBy, state.ColorPresetCodes, colorControlledBy, colorPresetCodes);
                RestoreCategoryState(state.CustomControlledBy, state.CustomPresetCodes, customControlledBy, customPresetCodes);

                // Restore per-fixture ambient drivers. When a fixture is tagged
                // ControlledBy.Expression, its modifier is recomposed from the
                // restored driver right away.
                if (state.AmbientDrivers != null)
                {
                    foreach (var kvp in state.AmbientDrivers)
                    {
                        var fixtureInstance = storageManager.GetFixtureInstanceFromCode(kvp.Key);
                        if (fixtureInstance == null)
                            continue;
                        // A driver is stored for every known fixture. The check below reads
                        // modifierControlledBy, which was already restored above, so a fixture
                        // restored as Expression is recomposed in this same call.
                        var driver = kvp.Value.ToDriver();
                        ambientDrivers[fixtureInstance.FixtureInstanceId] = driver;
                        if (modifierControlledBy.GetValueOrDefault(fixtureInstance.FixtureInstanceId) == ControlledBy.Expression)
                        {
                            // When the fixture has no live modifier, the recomposition is skipped,
                            // but ApplyAmbientDriverCategories still runs.
                            if (modifiers.TryGetValue(fixtureInstance.FixtureInstanceId, out var modifier))
                                modifier.SetFrom(ComposeModifierFromDriver(driver));
                            ApplyAmbientDriverCategories(fixtureInstance.FixtureInstanceId, driver);
                        }
                    }
                    // The count is the number of entries in the state, including entries for codes
                    // that were skipped.
                    log.LogInformation("Restored {Count} ambient drivers", state.AmbientDrivers.Count);
                }
            }

            // Notify clients about restored preset state
            NotifyActiveTempPresetCodes();
            // Both notifications run outside the lock, after all restored values are in place.
            NotifyActiveAmbientPresetCodes();
        }
        /// <summary>
        /// Restores fixture effects from a state. Fixtures are grouped by effect id so that each
        /// effect is loaded and built once, and then the per-fixture dimmers and controlled-by
        /// values are written. Nothing happens when FixtureEffectIds is null.
        /// </summary>
        private async Task RestoreEffects(FixtureState state)
        {
            string presetCode;
            if (state.FixtureEffectIds != null)
            {
                var effectGroups = new Dictionary<int, List<string>>();
                foreach (var kvp in state.FixtureEffectIds)
                {
                    // An effect id of 0 is skipped. For example, {"A":5, "B":5, "C":0} gives one
                    // group, 5 -> ["A", "B"].
                    if (kvp.Value != 0)
                    {
                        if (!effectGroups.ContainsKey(kvp.Value))
                        {
                            effectGroups[kvp.Value] = new List<string>();
                        }
                        effectGroups[kvp.Value].Add(kvp.Key);
                    }
                }

                foreach (var group in effectGroups)
                {
                    // Each group has its own try, so an effect that fails to load or build is
                    // logged and the other groups are still restored. A null effect is skipped
                    // without logging.
                    try
                    {
                        var effect = await storageManager.GetEffect(group.Key);
                        if (effect != null)
                        {
                            var effectGenerator = CreateEffectGenerator(effect);
                            SetFixtureEffect(group.Value, effectGenerator, effect.EffectId, null, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to restore fixture effect {EffectId}", group.Key);
                    }
                }

                // Per-fixture dimmer + controlled-by for effects on fixtures.
                if (state.FixtureEffectDimmers != null)
                {
                    // Dimmers are written only for fixtures that now have an entry in
                    // fixtureEffects. Running this after the SetFixtureEffect calls matters: a
                    // dimmer for an effect that did not load is dropped.
                    lock (lockObject)
                    {
                        foreach (var kvp in state.FixtureEffectDimmers)
                        {
                            var fixtureInstance = storageManager.GetFixtureInstanceFromCode(kvp.Key);
                            if (fixtureInstance != null && fixtureEffects.ContainsKey(fixtureInstance.FixtureInstanceId))
                            {
                                fixtureEffectDimmers[fixtureInstance.FixtureInstanceId] = kvp.Value;
                            }
                        }
                    }
                }
                if (state.EffectControlledBy != null)
                {
                    // Controlled-by is restored for any known fixture, whether or not its effect
                    // loaded. A preset code is written only when the state has one for the same
                    // code.
                    lock (lockObject)
                    {
                        foreach (var kvp in state.EffectControlledBy)
                        {
                            var fixtureInstance = storageManager.GetFixtureInstanceFromCode(kvp.Key);
                            if (fixtureInstance != null)
                            {
                                effectControlledBy[fixtureInstance.FixtureInstanceId] = kvp.Value;
                                if (state.EffectPresetCodes != null && state.EffectPresetCodes.TryGetValue(kvp.Key, out presetCode))
                                    effectPresetCodes[fixtureInstance.FixtureInstanceId] = presetCode;
                            }
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Restores the saved state with dimmers, then the effects, and then starts playback. A
        /// failure during the restore is logged, and startup continues with whatever was applied
        /// before the exception.
        /// </summary>
        public async Task InitializeFixtures(FixtureState fixtureState)
        {
            var fixturePlayer = portOperationManager.FixturePlayer;

            // Restore fixture state (including color/intensity modifiers) from storage
            if (fixtureState != null)
            {
                try
                {
                    // Effects are restored after the modifiers. ApplyFixtureState itself does not
                    // touch the effect dictionaries.
                    await SetFixtureStateAsync(fixtureState, true);
                    // Restore fixture effects after modifiers are set
                    await RestoreEffects(fixtureState);
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to load fixture state: {Message}", ex.Message);
                }
            }
            
            // Create callback to update channels when playback engine outputs new values
            Action<long, double> playFixtureChannels = (channelBits, dimmer) =>
            {
                // The playback engine calls this with a channel bit set and a dimmer value, and
                // both are passed straight to PlayFixtureChannels.
                PlayFixtureChannels(channelBits, dimmer);
            };

            // Build initial per-category channel masks from the freshly-restored fixture state.
            UpdateControlledChannelMasks();
            // Start playback engine
            portOperationManager.PlayFixture(playFixtureChannels);
        }

        /// <summary>
        /// Returns null when the fixture, its modifier, its profile or the selected personality is
        /// missing. Each missing controlled-by defaults to ControlledBy.None, a missing preset code
        /// to null, and a missing effect dimmer to 1.0.
        /// </summary>
        public FixtureControlData GetFixtureControlData(int fixtureInstanceId)
        {
            lock (lockObject)
            {
                if (fixtures.TryGetValue(fixtureInstanceId, out var fixture) &&
                    modifiers.TryGetValue(fixtureInstanceId, out var modifier) &&
                    profiles.TryGetValue(fixture.FixtureProfileId, out var profile))
                {
                    var personality = profile.GetPersonality(fixture.Personality);
                    if (personality != null)
                    {
                        // EffectId is null rather than 0 when the fixture has no effect entry.
                        int? effectId = fixtureEffectIds.TryGetValue(fixtureInstanceId, out var effId) ? effId : null;
                        return new FixtureControlData
                        {
                            Profile = profile,
                            Personality = personality,
                            Modifier = modifier,
                            ModifierControlledBy = modifierControlledBy.GetValueOrDefault(fixtureInstanceId, ControlledBy.None),
                            ModifierPresetCode = modifierPresetCodes.GetValueOrDefault(fixtureInstanceId),
                            IntensityControlledBy = intensityControlledBy.GetValueOrDefault(fixtureInstanceId, ControlledBy.None),
                            IntensityPresetCode = intensityPresetCodes.GetValueOrDefault(fixtureInstanceId),
                            ColorControlledBy = colorControlledBy.GetValueOrDefault(fixtureInstanceId, ControlledBy.None),
                            ColorPresetCode = colorPresetCodes.GetValueOrDefault(fixtureInstanceId),
                            CustomControlledBy = customControlledBy.GetValueOrDefault(fixtureInstanceId, ControlledBy.None),
                            CustomPresetCode = customPresetCodes.GetValueOrDefault(fixtureInstanceId),
                            EffectControlledBy = effectControlledBy.GetValueOrDefault(fixtureInstanceId, ControlledBy.None),
                            EffectPresetCode = effectPresetCodes.GetValueOrDefault(fixtureInstanceId),
                            EffectId = effectId,
                            EffectDimmer = fixtureEffectDimmers.GetValueOrDefault(fixtureInstanceId, 1.0)
                        };
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// Disabled fixtures are skipped, and fixtures for which GetFixtureControlData returns null
        /// are left out. The list follows the enumeration order of fixtures.
        /// </summary>
        public IList<(int fixtureInstanceId, FixtureControlData data)> GetAllFixtureControlData()
        {
            lock (lockObject)
            {
                var result = new List<(int, FixtureControlData)>();
                foreach (var fixtureInstanceId in fixtures.Keys)
                {
                    if (!fixtures[fixtureInstanceId].Enabled)
                        continue;
                    // GetFixtureControlData takes lockObject again. A C# lock is re-entrant for
                    // the thread that holds it, so this nested call does not block.
                    var data = GetFixtureControlData(fixtureInstanceId);
                    if (data != null)
                        result.Add((fixtureInstanceId, data));
                }
                return result;
            }
        }

        /// <summary>
        /// Applies the same filters as GetAllFixtureControlData, but pairs each entry with its
        /// FixtureInstance.
        /// </summary>
        public IList<(FixtureInstance Instance, FixtureControlData Data)> GetAllFixtureControlDataWithInstances()
        {
            lock (lockObject)
            {
                var result = new List<(FixtureInstance, FixtureControlData)>();
                foreach (var kvp in fixtures)
                {
                    if (!kvp.Value.Enabled)
                        continue;
                    var data = GetFixtureControlData(kvp.Key);
                    if (data != null)
                        result.Add((kvp.Value, data));
                }
                // The result is sorted by fixture code with ordinal comparison, so the order does
                // not depend on culture or on dictionary order.
                result.Sort((a, b) => string.CompareOrdinal(a.Item1.Code, b.Item1.Code));
                return result;
            }
        }

        /// <summary>
        /// Collects the function ids of the personality in use for each fixture, and includes
        /// disabled fixtures only when includeDisabled is true. A fixture with no profile or
        /// personality adds nothing.
        /// </summary>
        public HashSet<string> GetAllFixtureFunctions(bool includeDisabled)
        {
            HashSet<string> result = new HashSet<string>();

            lock (lockObject)
            {
                foreach (var instanceId in fixtures.Keys)
                {
                    if (!includeDisabled && !fixtures[instanceId].Enabled)
                        continue;

                    if (profiles.TryGetValue(fixtures[instanceId].FixtureProfileId, out var profile))
                    {
                        var personality = profile.GetPersonality(fixtures[instanceId].Personality);
                        if (personality != null)
                        {
                            // Single functions add their own id. Multi functions add the id of
                            // each channel range. The set removes ids that are shared across
                            // fixtures.
                            foreach (var function in personality.GetSingleFunctions())
                            {
                                result.Add(function.Id);
                            }
                            foreach (var function in personality.GetMultiFunctions())
                            {
                                foreach (var range in function.ChannelRanges)
                                    result.Add(range.Id);
                            }
                        }
                    }
                }
            }

            // The set is filled under the lock but returned after it is released, and it is a new
            // set on every call.
            return result;
        }
    }
}
