/*
 * Keeps the in-memory fixture set in step with storage and turns preset entries into a fixture
 * state keyed by fixture code. UpdateFixtures first loads missing profiles with awaited calls,
 * then under lockObject adds new fixtures with default control tracking and drops ones no longer
 * listed. It then recomputes channel masks and restarts or pauses the fixture player.
 * ResolveModifiedValuesOfPreset applies entries from broad to narrow scope so narrower ones win.
 * ResolveZoneMap maps zone codes in a state to enabled instance ids.
 */
using System.Text.RegularExpressions;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Serilog.Context;

namespace JalneTec.RalriTia.Services
{
    public partial class FixtureManager: IFixtureManager
    {
        #region Private methods - refresh
        public async Task UpdateFixtures()
        {
            // Profile loading awaits storage, so it runs before the lock block, which cannot
            // contain an await.
            this.log.LogDebug("UpdateFixtures");
            // One snapshot feeds both the profile pass and the rebuild under the lock, so both
            // passes see the same fixture list.
            var currentFixtures = await this.storageManager.ListFixtureInstances();
            foreach (var fixture in currentFixtures)
            {
                if (!this.profiles.TryGetValue(fixture.FixtureProfileId, out var profile))
                {
                    // A negative profile id marks a plugin-only profile, which comes from
                    // PluginProfileCatalog and not from storage.
                    if (fixture.FixtureProfileId < 0)
                    {
                        // Plugin-only profile
                        if (BusinessObject.PluginProfileCatalog.TryGetById(fixture.FixtureProfileId, out var resolved))
                        {
                            this.profiles.Add(resolved.FixtureProfileId, resolved);
                        }
                        else
                        {
                            // Profile not available — log and skip adding; the fixture stays registered.
                            this.log.LogInformation(
                                "Fixture {Code} uses plugin profile {PluginProfileCode} which is not available; it will not render",
                                fixture.Code, fixture.PluginProfileCode);
                        }
                    }
                    else
                    {
                        FixtureProfile p = await this.storageManager.GetFixtureProfile(fixture.FixtureProfileId);
                        // The profile is stored under its own id, so later fixtures sharing it
                        // pass the TryGetValue check and skip the storage call.
                        this.profiles.Add(p.FixtureProfileId, p);
                    }
                }
            }

            lock (this.lockObject)
            {
                // Collects the ids in this snapshot; any id in fixtures that is not collected here
                // is removed below.
                HashSet<int> newFixtureIds = new HashSet<int>();

                foreach (var fi in currentFixtures)
                {
                    // Ensure modifier exists for this fixture
                    if (!this.modifiers.TryGetValue(fi.FixtureInstanceId, out var existingModifier))
                    {
                        // A modifier is created only when absent, so an existing fixture keeps its
                        // modifier values across refreshes.
                        this.modifiers.Add(fi.FixtureInstanceId, new FixtureModifier());
                    }

                    // Preserve existing controlledBy and preset code tracking for fixtures already loaded;
                    // only initialise for new fixture instances
                    if (!this.modifierControlledBy.ContainsKey(fi.FixtureInstanceId))
                    {
                        // The eight maps are seeded only when modifierControlledBy lacks the id,
                        // so a refresh keeps the preset control state that fixtures already loaded
                        // have built up.
                        this.modifierControlledBy[fi.FixtureInstanceId] = ControlledBy.None;
                        this.modifierPresetCodes[fi.FixtureInstanceId] = null;
                        this.intensityControlledBy[fi.FixtureInstanceId] = ControlledBy.None;
                        this.intensityPresetCodes[fi.FixtureInstanceId] = null;
                        this.colorControlledBy[fi.FixtureInstanceId] = ControlledBy.None;
                        this.colorPresetCodes[fi.FixtureInstanceId] = null;
                        this.customControlledBy[fi.FixtureInstanceId] = ControlledBy.None;
                        this.customPresetCodes[fi.FixtureInstanceId] = null;
                    }

                    if (!this.effectControlledBy.ContainsKey(fi.FixtureInstanceId))
                    {
                        // Effect tracking is checked on its own, so an id with the other maps
                        // already set still gets effect defaults.
                        this.effectControlledBy[fi.FixtureInstanceId] = ControlledBy.None;
                        this.effectPresetCodes[fi.FixtureInstanceId] = null;
                    }

                    newFixtureIds.Add(fi.FixtureInstanceId);
                    // Overwriting with the freshly loaded instance lets changed properties such as
                    // Enabled take effect.
                    this.fixtures[fi.FixtureInstanceId] = fi;
                }

                // Remove fixtures that are no longer in the database
                foreach (var removedId in this.fixtures.Keys.Except(newFixtureIds).ToList())
                {
                    // The keys were copied with ToList before the loop, because removing entries
                    // while enumerating the live key collection would throw.
                    this.fixtures.Remove(removedId);
                    this.intensityTrimOverlays.Remove(removedId);
                }
            }

            // Runs after the lock is released, once the fixture set for this refresh is final.
            this.UpdateControlledChannelMasks();

            // Clear fixture player buffers; restart output when any fixture is enabled, otherwise pause playback
            this.portOperationManager.FixturePlayer.ClearBuffers();
            // Drives the branch below; for example, if every fixture is disabled this is false and
            // playback pauses instead of restarting.
            this.portOperationManager.FixturePlayer.HasAnyEnabledFixtures = this.fixtures.Any(x => x.Value.Enabled == true);
            if (this.portOperationManager.FixturePlayer.HasAnyEnabledFixtures)
            {
                this.portOperationManager.FixturePlayer.RestartOutput();
            }
            else
            {
                this.portOperationManager.FixturePlayer.PausePlayback();
            }
        }
        /// <summary>
        /// Sorts entries by scope so that later, narrower entries overwrite per code. For example,
        /// a global intensity for every enabled fixture followed by a fixture entry for A leaves A
        /// with the fixture entry's value. Scope types that are not listed sort last and are
        /// skipped.
        /// </summary>
        public async Task<FixtureState> ResolveModifiedValuesOfPreset(List<PresetEntry> entries)
        {
            FixtureState fs = new FixtureState();

            foreach (PresetEntry pe in entries.OrderBy(e => e.ScopeType switch
            {
                PresetScopeType.Global => 0,
                PresetScopeType.Zone => 1,
                PresetScopeType.Fixture => 2,
                _ => 3
            }))
            {
                // Enumerate fixture codes affected by this preset entry
                List<string> codes = null;
                switch (pe.ScopeType)
                {
                    case PresetScopeType.Global:
                        lock (this.lockObject)
                        {
                            // Read under the lock because UpdateFixtures rewrites fixtures; only
                            // enabled fixtures are affected.
                            codes = this.fixtures.Values.Where(f => f.Enabled).Select(f => f.Code).ToList();
                        }
                        break;
                    case PresetScopeType.Zone:
                        // An entry with no scope code or an unknown zone is skipped and leaves the
                        // state untouched.
                        if (string.IsNullOrEmpty(pe.ScopeCode)) continue;
                        var zone = this.storageManager.GetZoneFromCode(pe.ScopeCode);
                        if (zone == null) continue;
                        // Zone membership comes from storage, not from the in-memory fixtures map.
                        var instances = await this.storageManager.ListFixtureInstancesInZone(zone.ZoneId);
                        codes = instances.Where(f => f.Enabled).Select(f => f.Code).ToList();
                        break;
                    case PresetScopeType.Fixture:
                        if (string.IsNullOrEmpty(pe.ScopeCode)) continue;
                        // The code is used as given, with no check that such a fixture exists or
                        // is enabled.
                        codes = new List<string> { pe.ScopeCode };
                        break;
                    default:
                        continue;
                }

                // Colour and effect are resolved once per entry. An unknown effect code yields a
                // null id, so no effect is set.
                ColorModifier cm = pe.ResolveColorModifier(this.GetColorPalette);
                int? effectId = pe.EffectCode != null
                    ? (await this.storageManager.GetEffectByCode(pe.EffectCode))?.EffectId
                    : null;

                foreach (string code in codes)
                {
                    if (pe.IntensityModifier != null)
                    {
                        fs.IntensityModifiers ??= new();
                        fs.IntensityModifiers[code] = pe.IntensityModifier;
                    }

                    if (cm != null)
                    {
                        fs.ColorModifiers ??= new();
                        fs.ColorModifiers[code] = cm;
                    }

                    // Custom modifiers are taken only from fixture-scoped entries; global and zone
                    // entries cannot set them.
                    if (pe.CustomModifier != null && pe.ScopeType == PresetScopeType.Fixture)
                    {
                        fs.CustomModifiers ??= new();
                        fs.CustomModifiers[code] = pe.CustomModifier;
                    }

                    if (effectId.HasValue)
                    {
                        fs.FixtureEffectIds ??= new();
                        fs.FixtureEffectIds[code] = effectId.Value;
                        fs.FixtureEffectDimmers ??= new();
                        // The dimmer is written with the id so both effect maps hold the same
                        // codes.
                        fs.FixtureEffectDimmers[code] = pe.EffectDimmer;
                    }

                    // Apply per-category exclusions
                    if ((pe.ExcludeCategories & ModifierCategory.Intensity) != 0)
                        fs.IntensityModifiers?.Remove(code);
                    // Exclusions run after this entry's own values and also drop values set by
                    // earlier, broader entries. For example, a global colour for A followed by a
                    // fixture entry for A excluding Color leaves A with no colour modifier.
                    if ((pe.ExcludeCategories & ModifierCategory.Color) != 0)
                        fs.ColorModifiers?.Remove(code);
                    if ((pe.ExcludeCategories & ModifierCategory.Custom) != 0)
                        fs.CustomModifiers?.Remove(code);
                    if ((pe.ExcludeCategories & ModifierCategory.Effect) != 0)
                    {
                        // Id and dimmer are removed together to keep the two effect maps aligned.
                        fs.FixtureEffectIds?.Remove(code);
                        fs.FixtureEffectDimmers?.Remove(code);
                    }
                }
            }

            // Maps emptied, for example by exclusions, become null; the effect maps are returned
            // as they are.
            if (fs.IntensityModifiers?.Count == 0) fs.IntensityModifiers = null;
            if (fs.ColorModifiers?.Count == 0) fs.ColorModifiers = null;
            if (fs.CustomModifiers?.Count == 0) fs.CustomModifiers = null;

            return fs;
        }

        /// <summary>
        /// For every zone code referenced by the given state, list the enabled fixture instance IDs
        /// currently assigned to that zone in the database. Fixture codes and unknown codes are skipped;
        /// returns null for global states or when no zone codes are found.
        /// </summary>
        private async Task<Dictionary<string, List<int>>> ResolveZoneMap(FixtureState state)
        {
            // Only the first non-null map is read, in the order intensity, colour, custom. If
            // intensity holds Z1 and colour holds Z2, only Z1 is examined.
            List<string> codes = state.IntensityModifiers?.Keys.ToList()
                              ?? state.ColorModifiers?.Keys.ToList()
                              ?? state.CustomModifiers?.Keys.ToList();
            if (codes == null || state.IsGlobal) return null;
            Dictionary<string, List<int>> zoneMap = null;
            foreach (string code in codes)
            {
                // The fixture lookup comes first, so a code matching both a fixture and a zone is
                // treated as a fixture.
                if (this.storageManager.GetFixtureInstanceFromCode(code) != null) continue; // fixture code — not a zone reference
                var zone = this.storageManager.GetZoneFromCode(code);
                if (zone == null) continue;

                var instances = await this.storageManager.ListFixtureInstancesInZone(zone.ZoneId);
                // Created lazily, so the method returns null when no code resolves to a zone.
                zoneMap ??= new Dictionary<string, List<int>>();

                // A zone with no enabled fixtures maps to an empty list rather than being left
                // out.
                zoneMap[code] = instances.Where(f => f.Enabled).Select(f => f.FixtureInstanceId).ToList();
            }

            return zoneMap;
        }
        #endregion

    }
}
