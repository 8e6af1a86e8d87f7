/*
 * Keeps per-fixture effect generators, effect dimmers, intensity trims and modifier ownership in
 * dictionaries guarded by lockObject. Generators sit in a pool keyed by effect ID and are linked
 * to fixtures through parallel maps keyed by fixture ID. A pooled generator is dropped once no
 * fixture references its ID. Public mutators change state inside the lock, then signal the control
 * change outside it, often also recomputing audio-trigger demand and broadcasting temp preset
 * codes. Releasing control hands a fixture back to a music driver, its ambient driver, or to none,
 * and clearing ambient state can fade out through the fixture player before a callback cleans up.
 */
using JalneTec;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Manages fixture control - handles control by presets and effect generators,
    /// and switching to Direct control when UpdateFixtureModifier is called.
    /// </summary>
    public partial class FixtureManager : IFixtureManager
    {
        #region Fixture Effects Management

        /// <summary>
        /// A null effectInstance removes effects from the named fixtures, while a non-null one is
        /// pooled under effectId and assigned to each of them. Fixture codes that match no fixture
        /// are ignored.
        /// </summary>
        public void SetFixtureEffect(IEnumerable<string> fixtureCodes, EffectGenerator? effectInstance, int effectId, string? presetCode = null, bool preserveControlledBy = false)
        {
            EnsureFixtureOutputRunning();
            // This is computed inside the lock but acted on after it, so
            // NotifyActiveTempPresetCodes runs without lockObject held.
            var needsTempPresetUpdate = false;
            lock (lockObject)
            {
                // Example: an effect with presetCode "A" gives Preset, an effect with a null code
                // gives Direct, and a null effect gives None whatever presetCode is.
                var newControlledBy = effectInstance != null
                    ? (presetCode != null ? ControlledBy.Preset : ControlledBy.Direct)
                    : ControlledBy.None;

                if (effectInstance != null)
                {
                    // This replaces any generator already pooled under this ID. Fixtures outside
                    // fixtureCodes that still hold the old instance keep it in fixtureEffects.
                    activeEffectGenerators[effectId] = effectInstance;
                }

                // Fixtures are matched by Code across all fixtures, and the Enabled flag is not
                // checked here, unlike in the zone lookup helpers.
                var codesSet = new HashSet<string>(fixtureCodes);
                foreach (var (fixtureId, fixture) in fixtures)
                {
                    if (codesSet.Contains(fixture.Code))
                    {
                        if (effectInstance != null)
                        {
                            fixtureEffects[fixtureId] = effectInstance;
                            fixtureEffectIds[fixtureId] = effectId;
                            fixtureEffectPresetCodes[fixtureId] = presetCode;
                            // Each new assignment resets the fixture's effect dimmer to full,
                            // discarding any dimmer set earlier.
                            fixtureEffectDimmers[fixtureId] = 1.0;
                        }
                        else
                        {
                            fixtureEffects.Remove(fixtureId);
                            fixtureEffectIds.Remove(fixtureId);
                            fixtureEffectDimmers.Remove(fixtureId);
                            // When preserveControlledBy is set, the effect preset code is kept
                            // even though the generator is removed.
                            if (!preserveControlledBy)
                            {
                                fixtureEffectPresetCodes.Remove(fixtureId);
                            }
                        }

                        // The ownership pair is rewritten only when preserveControlledBy is false.
                        // A change from the stored pair triggers one temp preset broadcast for the
                        // whole call.
                        if (!preserveControlledBy)
                        {
                            var oldPreset = effectPresetCodes.GetValueOrDefault(fixtureId);
                            var oldControl = effectControlledBy.GetValueOrDefault(fixtureId);
                            // Example: a fixture stored as Preset/"A" that gets Preset/"A" again
                            // sets no flag. If it gets an effect with no preset code, it becomes
                            // Direct/null and the flag is set.
                            if (oldPreset != presetCode || oldControl != newControlledBy)
                            {
                                needsTempPresetUpdate = true;
                            }

                            effectControlledBy[fixtureId] = newControlledBy;
                            effectPresetCodes[fixtureId] = presetCode;
                        }
                    }
                }

                if (effectInstance == null)
                {
                    // Pruning runs only on removal. An ID that stops being referenced because a
                    // fixture was reassigned stays pooled until a later removal or release.
                    CleanupEffectGeneratorPool();
                }
            }
            // Signalling happens after the lock is released.
            SignalControlChanged();
            UpdateAudioTriggerDemand();
            if (needsTempPresetUpdate)
            {
                NotifyActiveTempPresetCodes();
            }
        }

        /// <summary>
        /// Creates a fresh generator from the type for the enabled fixtures of the zone, or clears
        /// them when effect is null. Every call uses effect ID 0, so a later call replaces the
        /// pooled ID-0 entry, while fixtures assigned earlier keep their own instance.
        /// </summary>
        public void SetZoneEffect(int zoneId, EffectGenerator.GeneratorType? effect)
        {
            List<string> fixtureCodes = GetFixtureCodesInZone(zoneId);

            if (effect.HasValue)
            {
                EffectGenerator effectGenerator = EffectGenerator.CreateEffect(effect.Value);
                SetFixtureEffect(fixtureCodes, effectGenerator, effectId: 0);
            }
            else
            {
                SetFixtureEffect(fixtureCodes, null, effectId: 0);
            }
        }

        public void SetZoneEffect(int zoneId, EffectGenerator? effectInstance, int effectId, string? presetCode = null, bool preserveControlledBy = false)
        {
            // Only enabled fixtures of the zone are collected. The snapshot is taken under a
            // separate lock from the assignment that follows.
            List<string> fixtureCodes = GetFixtureCodesInZone(zoneId);
            SetFixtureEffect(fixtureCodes, effectInstance, effectId, presetCode, preserveControlledBy);
        }

        /// <summary>
        /// Swaps in newGenerator for every fixture whose effect ID equals effectId. The pool entry
        /// is replaced only when the ID is already pooled, so an unpooled ID adds no pool entry,
        /// yet matching fixtures still get the new generator.
        /// </summary>
        public void UpdateEffectById(int effectId, EffectGenerator newGenerator)
        {
            lock (lockObject)
            {
                if (activeEffectGenerators.ContainsKey(effectId))
                {
                    activeEffectGenerators[effectId] = newGenerator;
                }

                foreach (var (fixtureId, ownerEffectId) in fixtureEffectIds)
                {
                    if (ownerEffectId == effectId)
                    {
                        fixtureEffects[fixtureId] = newGenerator;
                    }
                }
            }
            SignalControlChanged();
            UpdateAudioTriggerDemand();
        }

        /// <summary>
        /// Only fixtures that currently have an effect receive the value, and the value is stored
        /// without clamping.
        /// </summary>
        public void SetGlobalEffectDimmer(double value)
        {
            lock (lockObject)
            {
                foreach (var fixtureId in fixtureEffects.Keys)
                {
                    fixtureEffectDimmers[fixtureId] = value;
                }
            }
            SignalControlChanged();
        }

        public void SetZoneEffectDimmer(int zoneId, double value)
        {
            lock (lockObject)
            {
                foreach (var (fixtureId, fixture) in fixtures)
                {
                    // Zone membership is tested on all fixtures, enabled or not, but only those
                    // with an effect get the dimmer.
                    if (fixture.ZoneId == zoneId && fixtureEffects.ContainsKey(fixtureId))
                    {
                        fixtureEffectDimmers[fixtureId] = value;
                    }
                }
            }
            SignalControlChanged();
        }

        public void SetFixtureEffectDimmer(int fixtureInstanceId, double value)
        {
            lock (lockObject)
            {
                // The call is ignored for a fixture without an effect, and the next
                // SetFixtureEffect assignment resets the value to 1.0 anyway.
                if (fixtureEffects.ContainsKey(fixtureInstanceId))
                {
                    fixtureEffectDimmers[fixtureInstanceId] = value;
                }
            }
            SignalControlChanged();
        }

        public void SetIntensityTrims(int fixtureInstanceId, IReadOnlyList<double> trims)
        {
            lock (lockObject)
            {
                // For an unknown fixture this returns from the method, so no change is signalled.
                if (!fixtures.TryGetValue(fixtureInstanceId, out var fixture)) return;
                // These trims persist on the fixture, sized to its copy count by the shared
                // normalizer.
                fixture.IntensityTrims = FixtureInstance.NormalizeIntensityTrims(trims, fixture.Copies);
                // Dropping the overlay lets the new persistent trims show at once.
                this.intensityTrimOverlays.Remove(fixtureInstanceId);
            }
            // Only the change event is set here, not SignalControlChanged as in the effect
            // setters.
            fixtureControlChanged.Set();
        }

        /// <summary>
        /// Installs temporary per-copy trims with an expiry, or removes them when trims is null. No
        /// change event is set afterwards.
        /// </summary>
        public void SetIntensityTrimOverlay(int fixtureInstanceId, IReadOnlyList<double>? trims, TimeSpan ttl)
        {
            lock (lockObject)
            {
                if (!fixtures.TryGetValue(fixtureInstanceId, out var fixture)) return;
                if (trims == null)
                {
                    this.intensityTrimOverlays.Remove(fixtureInstanceId);
                    return;
                }
                // A fixture with zero copies still gets a one-element array.
                var copies = Math.Max(1, fixture.Copies);
                var normalized = new double[copies];
                for (var i = 0; i < copies; i++)
                {
                    // Missing entries default to 1.0 and entries past the copy count are ignored.
                    // Example: 3 copies and trims [0.5, 1.7] give [0.5, 1.0, 1.0], since 1.7 is
                    // clamped and the third entry is padded.
                    var value = i < trims.Count ? trims[i] : 1.0;
                    // NaN maps to 1.0 because Math.Clamp would pass NaN through unchanged.
                    normalized[i] = double.IsNaN(value) ? 1.0 : Math.Clamp(value, 0.0, 1.0);
                }
                // The expiry is stored as an absolute Environment.TickCount64 value. Example: a 2
                // s ttl at tick 10,000 is stored as 12,000.
                this.intensityTrimOverlays[fixtureInstanceId] = (normalized, Environment.TickCount64 + (long)ttl.TotalMilliseconds);
            }
        }

        public void ClearIntensityTrimOverlay(int fixtureInstanceId)
        {
            lock (lockObject)
            {
                this.intensityTrimOverlays.Remove(fixtureInstanceId);
            }
        }

        #endregion

        #region Private Helper Methods

        private List<string> GetAllEnabledFixtureCodes()
        {
            lock (lockObject)
            {
                // Returns a list built under the lock, so the caller can use it after the lock is
                // released.
                return fixtures.Values.Where(f => f.Enabled).Select(f => f.Code).ToList();
            }
        }

        /// <summary>
        /// Gets fixture codes in a specific zone
        /// </summary>
        private List<string> GetFixtureCodesInZone(int zoneId)
        {
            lock (lockObject)
            {
                return fixtures.Values
                    .Where(f => f.Enabled && f.ZoneId == zoneId)
                    .Select(f => f.Code)
                    .ToList();
            }
        }

        /// <summary>
        /// Removes effect generators from the pool that are no longer referenced by any fixture
        /// </summary>
        private void CleanupEffectGeneratorPool()
        {
            // Takes no lock itself, and both callers shown here call it while holding lockObject.
            // Example: pool IDs {1, 2, 5} with fixtures referencing only 2 leave {2}.
            var referencedEffectIds = new HashSet<int>(fixtureEffectIds.Values);
            // The IDs are materialized before removal, because removing while enumerating Keys
            // would throw.
            var toRemove = activeEffectGenerators.Keys.Where(id => !referencedEffectIds.Contains(id)).ToList();
            foreach (var id in toRemove)
            {
                activeEffectGenerators.Remove(id);
            }
        }



        #endregion

        #region Preset modifiers Management

        /// <summary>
        /// A null fixture ID applies the values to every modifier. Fades are cancelled, values are
        /// copied with SetFrom, and the method stops if nothing changed. Unless preserveMode is
        /// set, ownership then moves to Direct.
        /// </summary>
        public void UpdateFixtureModifier(int? fixtureInstanceId, FixtureModifier fixtureModifier, string source, bool preserveMode = false)
        {
            EnsureFixtureOutputRunning();
            if (fixtureInstanceId.HasValue)
            {
                // Fades are cancelled before the values are compared, even when the fixture turns
                // out to be unknown or nothing changes.
                CancelDirectFade(fixtureInstanceId.Value);
            }
            else
            {
                CancelAllDirectFades();
            }
            var isChanged = false;
            bool wasDirect;
            lock (lockObject)
            {
                if (fixtureInstanceId.HasValue)
                {
                    // An unknown fixture ID returns without any signal.
                    if (!modifiers.TryGetValue(fixtureInstanceId.Value, out var currentModifier))
                        return;
                    // SetFrom's return value decides whether anything is signalled or switched to
                    // Direct.
                    isChanged = currentModifier.SetFrom(fixtureModifier);
                }
                else
                {
                    foreach (var (id, currentModifier) in modifiers)
                    {
                        if (currentModifier.SetFrom(fixtureModifier))
                        {
                            isChanged = true;
                        }
                    }
                }
            }

            // Unchanged values leave ownership untouched and signal nothing, even when
            // preserveMode is false.
            if (!isChanged)
            {
                return;
            }

            // Records whether ownership actually moved, which selects the kind of signal below.
            wasDirect = false;
            if (!preserveMode)
            {
                lock (lockObject)
                {
                    if (fixtureInstanceId.HasValue)
                    {
                        wasDirect = SwitchModifierToDirect(fixtureInstanceId.Value, source);
                    }
                    else
                    {
                        // Ownership is changed here under lockObject, like the value update above.
                        foreach (var id in modifiers.Keys)
                        {
                            // Fixtures already fully Direct are skipped, so wasDirect is true only
                            // if at least one fixture changed owner.
                            if (IsFullyDirect(id))
                            {
                                continue;
                            }

                            modifierControlledBy[id] = ControlledBy.Direct;
                            modifierPresetCodes[id] = null;
                            SetAllCategoryControl(id, ControlledBy.Direct, presetCode: null);
                            wasDirect = true;
                        }
                        // This branch logs once after the loop and does not call
                        // NotifyActiveTempPresetCodes, which the single-fixture path reaches
                        // through SwitchModifierToDirect.
                        if (wasDirect)
                        {
                            log.LogTrace("Modifier ControlledBy changed to Direct for all fixtures from {Source}", source);
                        }
                    }
                }
            }
            // A change of ownership uses SignalControlChanged. A value-only change, including any
            // change made with preserveMode, only sets the change event.
            if (wasDirect)
            {
                SignalControlChanged();
            }
            else
            {
                fixtureControlChanged.Set();
            }
        }

        /// <summary>
        /// Callers hold lockObject. Returns true only when ownership actually changed, and then the
        /// temp preset codes are broadcast.
        /// </summary>
        private bool SwitchModifierToDirect(int fixtureInstanceId, string source)
        {
            if (IsFullyDirect(fixtureInstanceId))
            {
                return false;
            }
            log.LogTrace("Modifier ControlledBy changed to Direct for fixture {FixtureInstanceId} from {Source}", fixtureInstanceId, source);
            modifierControlledBy[fixtureInstanceId] = ControlledBy.Direct;
            modifierPresetCodes[fixtureInstanceId] = null;
            SetAllCategoryControl(fixtureInstanceId, ControlledBy.Direct, presetCode: null);
            NotifyActiveTempPresetCodes();
            return true;
        }

        private bool IsFullyDirect(int fixtureInstanceId)
        {
            // All four ownership pairs, the modifier plus intensity, color and custom, must read
            // Direct with a null preset code. Any other owner or any code makes this false.
            return modifierControlledBy.GetValueOrDefault(fixtureInstanceId) == ControlledBy.Direct
                && modifierPresetCodes.GetValueOrDefault(fixtureInstanceId) == null
                && intensityControlledBy.GetValueOrDefault(fixtureInstanceId) == ControlledBy.Direct
                && intensityPresetCodes.GetValueOrDefault(fixtureInstanceId) == null
                && colorControlledBy.GetValueOrDefault(fixtureInstanceId) == ControlledBy.Direct
                && colorPresetCodes.GetValueOrDefault(fixtureInstanceId) == null
                && customControlledBy.GetValueOrDefault(fixtureInstanceId) == ControlledBy.Direct
                && customPresetCodes.GetValueOrDefault(fixtureInstanceId) == null;
        }

        public void ReleaseFixtureControl(int fixtureInstanceId)
        {
            log.LogTrace("Releasing control for fixture {FixtureInstanceId}", fixtureInstanceId);

            // The fade is cancelled before the lock is taken, and the fixture ID is passed to the
            // core without a check against fixtures.
            CancelDirectFade(fixtureInstanceId);

            lock (lockObject)
            {
                ReleaseFixtureControlCore(fixtureInstanceId);
                // The broadcast happens inside the lock, while signalling and demand updates
                // happen after it.
                NotifyActiveTempPresetCodes();
            }

            SignalControlChanged();
            UpdateAudioTriggerDemand();
        }

        public void ReleaseFixtureControl(IEnumerable<int> fixtureInstanceIds)
        {
            // Duplicate IDs collapse here. Fades are cancelled for every ID, but only known
            // fixtures go through the core.
            var set = fixtureInstanceIds.ToHashSet();
            log.LogTrace("Releasing control for {Count} fixtures", set.Count);

            foreach (var id in set)
            {
                CancelDirectFade(id);
            }

            lock (lockObject)
            {
                foreach (var id in set.Where(fixtures.ContainsKey))
                {
                    ReleaseFixtureControlCore(id);
                }
                // One broadcast covers the whole batch.
                NotifyActiveTempPresetCodes();
            }

            SignalControlChanged();
            UpdateAudioTriggerDemand();
        }

        public void ReleaseAllFixtureControl()
        {
            log.LogTrace("Releasing control for all fixtures");

            CancelAllDirectFades();
            lock (lockObject)
            {
                // The keys are copied first, as the core writes to other maps while this loop
                // runs.
                foreach (var id in fixtures.Keys.ToArray())
                {
                    ReleaseFixtureControlCore(id);
                }
                NotifyActiveTempPresetCodes();
            }

            SignalControlChanged();
            UpdateAudioTriggerDemand();
        }

        /// <summary>
        /// Lock-free core of <see cref="ReleaseFixtureControl(int)"/>: clears the temp effect and
        /// temp modifier for <paramref name="fixtureInstanceId"/> and resets its category ownership
        /// (restoring ambient drivers when present). Caller is responsible for cancelling any
        /// in-flight direct fade, locking, and broadcasting notifications.
        /// </summary>
        private void ReleaseFixtureControlCore(int fixtureInstanceId)
        {
            // Clear temp effect
            fixtureEffects.Remove(fixtureInstanceId);
            // The effect ID goes along with the generator, so the pool cleanup at the end no
            // longer counts this fixture.
            fixtureEffectIds.Remove(fixtureInstanceId);
            fixtureEffectPresetCodes.Remove(fixtureInstanceId);
            fixtureEffectDimmers.Remove(fixtureInstanceId);
            // The ownership entries are written as None rather than removed.
            effectControlledBy[fixtureInstanceId] = ControlledBy.None;
            effectPresetCodes[fixtureInstanceId] = null;

            // If a music driver is still running, hand the fixture back to it; skip the ambient /
            // black restore.
            if (!RestoreMusicDriver(fixtureInstanceId))
            {
                // Restore ambient drivers if they exist
                if (ambientDrivers.TryGetValue(fixtureInstanceId, out var ambient))
                {
                    // Restore all modifier properties from ambient driver
                    if (modifiers.TryGetValue(fixtureInstanceId, out var fixtureModifier))
                    {
                        // The modifier values are rebuilt from the ambient driver, replacing what
                        // the temp control set.
                        fixtureModifier.SetFrom(ComposeModifierFromDriver(ambient));
                    }

                    // Set ControlledBy to Ambient
                    modifierControlledBy[fixtureInstanceId] = ControlledBy.Ambient;
                    // The modifier ownership is Ambient with no preset code, whatever code the
                    // ambient driver carries.
                    modifierPresetCodes[fixtureInstanceId] = null;

                    // Restore category control ownership from ambient driver
                    ApplyAmbientDriverCategories(fixtureInstanceId, ambient);

                    // Restore ambient effect from pool
                    if (ambient.EffectModifier.EffectId.HasValue && ambient.EffectModifier.EffectId.Value > 0)
                    {
                        // Only a positive effect ID is looked up in the pool.
                        RestoreAmbientEffect(fixtureInstanceId, ambient);
                    }

                    log.LogTrace("Fixture {FixtureInstanceId} restored to ambient state", fixtureInstanceId);
                }
                else
                {
                    // No ambient driver, just clear the control variables and reset modifiers
                    if (modifiers.TryGetValue(fixtureInstanceId, out var fixtureModifier))
                    {
                        // With no ambient driver, the modifier is reset and every ownership entry
                        // is set to None.
                        fixtureModifier.Reset();
                    }
                    modifierControlledBy[fixtureInstanceId] = ControlledBy.None;
                    modifierPresetCodes[fixtureInstanceId] = null;
                    SetAllCategoryControl(fixtureInstanceId, ControlledBy.None, presetCode: null);

                    log.LogTrace("Fixture {FixtureInstanceId} released to black (no ambient)", fixtureInstanceId);
                }
            }

            // Pruning runs after any ambient effect was re-linked, so its pooled ID stays
            // referenced and is kept.
            CleanupEffectGeneratorPool();
        }

        /// <summary>
        /// Restores an ambient effect generator for a fixture after temp override is released
        /// </summary>
        private void RestoreAmbientEffect(int fixtureInstanceId, FixtureDriver ambient)
        {
            if (!ambient.EffectModifier.EffectId.HasValue || ambient.EffectModifier.EffectId.Value <= 0)
                return;

            // Try to get ambient effect from pool
            if (activeEffectGenerators.TryGetValue(ambient.EffectModifier.EffectId.Value, out var ambientEffect))
            {
                // The restored effect uses the ambient driver's dimmer instead of 1.0. It is owned
                // as Preset with a null code, and fixtureEffectPresetCodes is left unset.
                fixtureEffects[fixtureInstanceId] = ambientEffect;
                fixtureEffectIds[fixtureInstanceId] = ambient.EffectModifier.EffectId.Value;
                fixtureEffectDimmers[fixtureInstanceId] = ambient.EffectModifier.Dimmer;
                effectControlledBy[fixtureInstanceId] = ControlledBy.Preset;
                effectPresetCodes[fixtureInstanceId] = null;
            }
            else
            {
                // Effect generator not found in pool
                log.LogDebug("Ambient effect {EffectId} not in generator pool, will be restored on next effect load", ambient.EffectModifier.EffectId.Value);
            }
        }

        #endregion

        #region Background DMX Management

        public void FadeBackgroundDmx(Milliseconds? duration, IDictionary<int, byte[]> data, Preset? preset = null)
        {
            EnsureFixtureOutputRunning();
            foreach (var (portId, dmxData) in data)
            {
                // Each port's buffer is passed to the port manager as background DMX.
                portOperationManager.SetBackgroundDmx(portId, dmxData);
            }
        }

        #endregion

        #region Public Context Methods

        /// <summary>
        /// Checks if a preset is currently active as a temp control (Direct, Preset, or Ambient)
        /// </summary>
        /// <param name="presetCode">The preset code to check</param>
        /// <returns>True if the preset is active for any fixture</returns>
        public bool IsPresetActive(string presetCode)
        {
            return GetActiveTempPresetCodes().Contains(presetCode);
        }

        /// <summary>
        /// Checks if an effect (by effect ID) is currently active for any fixture
        /// </summary>
        public bool IsEffectActive(int effectId)
        {
            lock (lockObject)
            {
                // ContainsValue scans every fixture entry.
                return fixtureEffectIds.ContainsValue(effectId);
            }
        }

        /// <summary>
        /// Returns the set of effect IDs currently active on any fixture.
        /// </summary>
        public IReadOnlyCollection<int> GetActiveEffectIds()
        {
            lock (lockObject)
            {
                // Returns a copy, so callers can enumerate it outside the lock.
                return fixtureEffectIds.Values.ToHashSet();
            }
        }

        /// <summary>
        /// Checks if a preset is controlling any fixture's effect
        /// </summary>
        public bool IsPresetControllingEffect(string presetCode)
        {
            lock (lockObject)
            {
                // Only effect ownership is checked, not modifier ownership.
                return effectPresetCodes.Values.Any(code => code == presetCode);
            }
        }

        /// <summary>
        /// Resolves preset entries into a merged FixtureState without applying to DMX.
        /// Same merge logic as ApplyAsync, expressed as a pure data transformation.
        /// </summary>
        public Task<FixtureState> ResolveEntriesAsync(List<PresetEntry> entries) => ResolveModifiedValuesOfPreset(entries);

        /// <summary>
        /// Applies preset entries to mapped fixture modifiers, with optional fade duration.
        /// If fading, runs the DMX fade first, then installs ambient on completion.
        /// This symmetrical approach allows ClearAmbientState to return fixtures to zero
        /// after a fade-to-black.
        /// </summary>
        public async Task ApplyAmbientAsync(Milliseconds? duration, FixtureState destination, Preset preset)
        {
            // Durations below Consts.MinimumFadeDuration are treated as instant.
            var hasFade = duration.HasValue && duration.Value >= Consts.MinimumFadeDuration;

            if (hasFade)
            {
                // When fading, the DMX fade runs first and the ambient state is installed only
                // after it completes.
                await ApplyFixtureStateAsync(duration!.Value, destination);
                ApplyAmbientCore(preset, destination);
            }
            else
            {
                // When instant, the ambient state is installed before the values are applied.
                ApplyAmbientCore(preset, destination);
                await ApplyFixtureStateAsync(null, destination);
            }
        }

        /// <summary>
        /// Clears ambient state for fixtures controlled by a preset (or all fixtures if presetCode is null).
        /// If duration provided, fades out. After fade (or immediately), clears ambient copies for non-temp-controlled fixtures.
        /// </summary>
        public void ClearAmbientState(Milliseconds? duration, string? presetCode = null)
        {
            // A null duration falls back to the stored default, so omitting it still fades. An
            // explicit value below the minimum clears at once.
            duration ??= new Milliseconds(storageManager.DefaultFadeDurationMS);

            var fadeOutModifier = new FixtureModifier();
            List<int> affectedIds;
            var allFaderData = new List<FaderData>();

            lock (lockObject)
            {
                // A null presetCode selects every ambient driver, otherwise only drivers whose
                // PresetCode matches.
                var candidateIds = presetCode == null
                    ? ambientDrivers.Keys.ToList()
                    : ambientDrivers.Where(kvp => kvp.Value.PresetCode == presetCode).Select(kvp => kvp.Key).ToList();

                affectedIds = [];
                foreach (var fixtureId in candidateIds)
                {
                    // Only fixtures with no temp owner or an Ambient one are faded and cleaned up.
                    // Others simply lose their ambient driver at the removal below.
                    var tempControlledBy = modifierControlledBy.GetValueOrDefault(fixtureId, ControlledBy.None);
                    if (tempControlledBy == ControlledBy.None || tempControlledBy == ControlledBy.Ambient)
                    {
                        affectedIds.Add(fixtureId);
                        if (modifiers.TryGetValue(fixtureId, out var fixtureModifier))
                        {
                            var functions = GetFixtureFunctions(fixtureId);
                            // GENERAL is added before filtering, so it is faded whenever the
                            // filter keeps it.
                            functions.Add(FixtureFunctions.GENERAL.ToString().ToUpper());
                            FilterFadeableFixtureFunctions(functions);
                            // Faders run from the current modifier toward a freshly constructed
                            // FixtureModifier.
                            var faderData = fixtureModifier.GetFaderData(fadeOutModifier, functions);
                            allFaderData.AddRange(faderData.Select(x => new FaderData(x.Start, x.End, x.Setter)));
                        }
                    }
                    // The driver is removed for every candidate fixture, whether or not it was
                    // faded.
                    ambientDrivers.Remove(fixtureId);
                }
            }

            if (affectedIds.Count > 0)
            {
                // A fade runs only when there is fader data and the duration reaches the minimum.
                // Otherwise the cleanup runs at once.
                var shouldFade = allFaderData.Count > 0 && duration >= Consts.MinimumFadeDuration;
                if (shouldFade)
                {
                    // The cleanup is deferred to the fader's completion callback, which runs
                    // outside this lock.
                    portOperationManager.FixturePlayer.AddFader("AMBIENT_OUT", null, duration.Value, allFaderData, null, () => CleanupClearedAmbient(affectedIds, presetCode));
                }
                else
                {
                    CleanupClearedAmbient(affectedIds, presetCode);
                }
            }

            log.LogInformation("Cleared ambient state{ForPreset}", presetCode != null ? $" for preset {presetCode}" : "");

            // These notifications fire right away, even while the fade-out is still running.
            NotifyActiveAmbientPresetCodes();
            SignalControlChanged();
        }

        /// <summary>
        /// Checks if any fixture has intensity, color, custom or effect control
        /// </summary>
        public bool HasActiveFixtureControl()
        {
            lock (lockObject)
            {
                // Modifier ownership is not checked here, only intensity, color, custom and effect
                // ownership.
                return intensityControlledBy.Values.Any(c => c != ControlledBy.None)
                    || colorControlledBy.Values.Any(c => c != ControlledBy.None)
                    || customControlledBy.Values.Any(c => c != ControlledBy.None)
                    || effectControlledBy.Values.Any(c => c != ControlledBy.None);
            }
        }

        /// <summary>
        /// Returns the distinct preset codes of the active ambient drivers
        /// </summary>
        public IReadOnlyList<string> GetActiveAmbientPresetCodes()
        {
            lock (lockObject)
            {
                // Each driver's code comes from its intensity modifier, falling back to its color
                // modifier. Drivers with neither are skipped and duplicate codes are removed.
                return ambientDrivers.Values
                    .Select(d => d.IntensityModifier.PresetCode ?? d.ColorModifier.PresetCode)
                    .Where(c => c != null)
                    .Select(c => c!)
                    .Distinct()
                    .ToList();
            }
        }

        #endregion
    }
}
