/*
 * Fades fixture output toward new values and applies the values that are not faded. The master,
 * preset, zone and effect dimmers, the single-fixture "direct" fades and the preset fades each run
 * as a keyed fader on the fixture player. The fader key prefix tells each kind apart, and the
 * fader callbacks write progress values back into this class. Shared state (modifiers, fixtures,
 * the active fade tables and the effect dimmers) is read and written under lockObject, while calls
 * that cancel faders are mostly made after the lock is released. FadeToStateAsync ties the parts
 * together in order: resolve the fixtures, clear stale custom values, apply instant values, build
 * and register the faders, then start them.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.Services
{
    public partial class FixtureManager : IFixtureManager
    {
        /// <summary>
        /// Collects every name a fixture's functions can be matched by. Each single function adds
        /// its id and its upper-case enum name, each multi-function adds its channel range ids, and
        /// a dimmable personality adds INTENSITY. The set stays empty when the fixture, its
        /// modifier entry, its profile or the personality is missing. Monitor locks are reentrant,
        /// so callers that already hold lockObject can call this.
        /// </summary>
        public HashSet<string> GetFixtureFunctions(int fixtureInstanceId)
        {
            var result = new HashSet<string>();
            lock (lockObject)
            {
                // A fixture that has no modifier entry counts as having no functions, even if its
                // profile is known.
                if (fixtures.TryGetValue(fixtureInstanceId, out var fixtureInstance)
                    && modifiers.TryGetValue(fixtureInstanceId, out var _)
                    && profiles.TryGetValue(fixtureInstance.FixtureProfileId, out var profile))
                {
                    var personality = profile.GetPersonality(fixtureInstance.Personality);
                    if (personality != null)
                    {
                        foreach (var item in personality.GetSingleFunctions())
                        {
                            result.Add(item.Id);
                            // The upper-case function name is what the fades and filters match.
                            result.Add(item.Function.ToString().ToUpper());
                            // Some functions add a second name, so a filter on either name matches
                            // them: VALUE also counts as COLOR, SPEED as MODE and DURATION as
                            // WHEEL.
                            switch (item.Function)
                            {
                                case FixtureFunctions.VALUE:
                                    result.Add(FixtureFunctions.Color.ToString().ToUpper());
                                    break;

                                case FixtureFunctions.SPEED:
                                    result.Add(FixtureFunctions.MODE.ToString().ToUpper());
                                    break;

                                case FixtureFunctions.DURATION:
                                    result.Add(FixtureFunctions.WHEEL.ToString().ToUpper());
                                    break;
                            }
                        }
                        // Multi-functions add only their channel range ids, not a function name.
                        foreach (var item in personality.GetMultiFunctions())
                        {
                            foreach (var range in item.ChannelRanges)
                            {
                                result.Add(range.Id);
                            }
                        }

                        // INTENSITY is added only for dimmable personalities. FadeFixtureModifier
                        // adds it for every fixture anyway.
                        if (personality.CanBeDimmed)
                        {
                            result.Add(FixtureFunctions.Intensity.ToString().ToUpper());
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Writes the destination's custom "other" values straight onto the fixture modifiers, with
        /// no fade. A global state applies one value set to every modifier. Any other state
        /// resolves each custom code to fixtures, first as a zone code and then as a fixture
        /// instance code. The instance code map must be non-null here whenever a code is not a
        /// zone.
        /// </summary>
        private void ApplyNonFadeableState(FixtureState destination, Dictionary<string, List<int>>? zoneFixtureIds, Dictionary<string, int>? fixtureInstanceCodeToIds)
        {
            lock (lockObject)
            {
                // Without a custom modifier dictionary there is nothing to apply.
                var codes = destination.CustomModifiers?.Keys;
                if (codes == null)
                {
                    return;
                }

                if (destination.IsGlobal)
                {
                    // In a global state only the first custom modifier is read, and only when its
                    // Values is a non-empty Dictionary<string, double>. Any further entries are
                    // ignored.
                    if (destination.CustomModifiers?.Values.FirstOrDefault()?.Values is Dictionary<string, double> allValues && allValues.Count > 0)
                    {
                        foreach (var modifier in this.modifiers)
                        {
                            foreach (var code in allValues)
                            {
                                modifier.Value.SetOther(code.Key, code.Value);
                            }
                        }
                    }
                }
                else
                {
                    foreach (var code in codes)
                    {
                        if (destination.CustomModifiers.TryGetValue(code, out var otherXModifier) && otherXModifier.Values.Count > 0)
                        {
                            IEnumerable<int> fixtureIds;
                            // A zone code wins over a fixture instance code that has the same
                            // text.
                            if (zoneFixtureIds != null && zoneFixtureIds.TryGetValue(code, out var zoneIds))
                            {
                                fixtureIds = zoneIds;
                            }
                            else if (fixtureInstanceCodeToIds!.TryGetValue(code, out var instanceId))
                            {
                                fixtureIds = [instanceId];
                            }
                            else
                            {
                                continue;
                            }

                            foreach (var fixtureId in fixtureIds)
                            {
                                // Fixtures without a modifier entry are passed over silently.
                                if (this.modifiers.TryGetValue(fixtureId, out var modifier))
                                {
                                    foreach (var x in otherXModifier.Values)
                                    {
                                        modifier.SetOther(x.Key, x.Value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Empties the custom "other" values of each listed fixture that has a modifier. An empty
        /// list returns before the log line and the lock.
        /// </summary>
        private void ClearStaleCustomState(List<int> fixtureInstanceIds)
        {
            if (fixtureInstanceIds.Count == 0)
            {
                return;
            }

            log.LogDebug("Clearing stale custom state from previous preset for {Count} fixtures: {Ids}", fixtureInstanceIds.Count, string.Join(",", fixtureInstanceIds));

            lock (this.lockObject)
            {
                foreach (var fixtureId in fixtureInstanceIds)
                {
                    if (this.modifiers.TryGetValue(fixtureId, out var modifier))
                    {
                        modifier.ClearOthers();
                    }
                }
            }
        }

        /// <summary>
        /// Removes the names whose values are never faded: CR, CG, CB, 16-bit and 8-bit pan and
        /// tilt, zoom and focus. In FadeFixtureModifier, a target "other" value keyed by one of
        /// these names is then set at once instead of faded.
        /// </summary>
        private void FilterFadeableFixtureFunctions(HashSet<string> functions)
        {
            functions.Remove(FixtureFunctions.CR.ToString().ToUpper());
            functions.Remove(FixtureFunctions.CG.ToString().ToUpper());
            functions.Remove(FixtureFunctions.CB.ToString().ToUpper());
            functions.Remove(FixtureFunctions.PAN_16.ToString().ToUpper());
            functions.Remove(FixtureFunctions.TILT_16.ToString().ToUpper());
            functions.Remove(FixtureFunctions.Pan.ToString().ToUpper());
            functions.Remove(FixtureFunctions.Tilt.ToString().ToUpper());
            functions.Remove(FixtureFunctions.Zoom.ToString().ToUpper());
            functions.Remove(FixtureFunctions.Focus.ToString().ToUpper());
        }

        /// <summary>
        /// Drops INTENSITY when the fixture's categories forbid an intensity fade, and drops every
        /// name in s_colorFunctionNames when they forbid a color fade. The third category value is
        /// ignored.
        /// </summary>
        private void FilterFunctionsByCategories(HashSet<string> functions, int fixtureInstanceId, FixtureState destination, Dictionary<int, string> fixtureIdToZoneCode)
        {
            var (CanFadeIntensity, CanFadeColor, _) =  GetFixtureCategories(fixtureInstanceId, destination, fixtureIdToZoneCode);

            if (!CanFadeIntensity)
            {
                functions.Remove(FixtureFunctions.Intensity.ToString().ToUpper());
            }

            if (!CanFadeColor)
            {
                functions.ExceptWith(s_colorFunctionNames);
            }
        }

        /// <summary>
        /// Merges only the modifier categories that are supplied into the fixture's modifier, and
        /// creates the modifier if it is absent. A color modifier replaces all eight color channels
        /// together, while custom values are set key by key and leave other keys alone. This method
        /// takes no lock of its own.
        /// </summary>
        private void MergeModifierCategories(int fixtureInstanceId, LightIntensityModifier? iMod, ColorModifier? cMod, CustomModifier? xMod)
        {
            if (!modifiers.TryGetValue(fixtureInstanceId, out var currentModifier))
            {
                currentModifier = new FixtureModifier();
                modifiers[fixtureInstanceId] = currentModifier;
            }

            if (iMod != null)
            {
                currentModifier.Intensity = iMod.Intensity;
            }

            if (cMod != null)
            {
                currentModifier.Red = cMod.Red;
                currentModifier.Green = cMod.Green;
                currentModifier.Blue = cMod.Blue;
                currentModifier.Amber = cMod.Amber;
                currentModifier.White = cMod.White;
                currentModifier.CoolWhite = cMod.CoolWhite;
                currentModifier.WarmWhite = cMod.WarmWhite;
                currentModifier.UltraViolet = cMod.UltraViolet;
            }

            if (xMod != null)
            {
                foreach (var o in xMod.Values)
                {
                    currentModifier.SetOther(o.Key, o.Value);
                }
            }
        }

        /// <summary>
        /// Fades the master dimmer from its current value over the given or the stored default
        /// duration. The fader writes each step into MasterDimmer. Unlike the preset dimmer, the
        /// destination is not clamped and short durations are not applied at once.
        /// </summary>
        public void FadeMasterDimmer(Milliseconds? duration, double destination)
        {
            this.EnsureFixtureOutputRunning();
            if (duration == null)
            {
                duration = new Milliseconds((double)this.storageManager.DefaultFadeDurationMS);
            }

            this.log.LogInformation("Fade master dimmer to {Destination:P0} over {Duration}", destination, duration);

            portOperationManager.FixturePlayer.AddFader("MASTER", null, duration.Value, p =>
            {
                this.MasterDimmer = p;
            }, this.MasterDimmer, destination);
        }

        /// <summary>
        /// Clamps the scale to 0..1, so 1.3 is stored as 1.0 and -0.2 as 0. Setting
        /// fixtureControlChanged signals that the output should be recomputed. Clearing a preset
        /// dimmer does not signal.
        /// </summary>
        public void SetPresetDimmer(string presetCode, double scale)
        {
            presetDimmers[presetCode] = Math.Clamp(scale, 0, 1);
            fixtureControlChanged.Set();
        }

        public void ClearPresetDimmer(string presetCode)
        {
            presetDimmers.TryRemove(presetCode, out _);
        }

        /// <summary>
        /// A preset with no stored dimmer counts as full scale, 1.0.
        /// </summary>
        public double GetPresetDimmer(string presetCode)
        {
            return presetDimmers.TryGetValue(presetCode, out var v) ? v : 1.0;
        }

        /// <summary>
        /// Gets the minimum preset dimmer scale (intensity override) among the given fixture codes,
        /// only for fixtures that are themselves actively controlled by that override.
        /// Used by takeover to inherit scene dimmer from the puppeteer. Returns 1.0 if none apply.
        /// </summary>
        public double GetSceneDimmerForTakeover(IEnumerable<string> fixtureCodes)
        {
            // Fixture codes are matched ignoring case here, unlike the ordinal lookups by code
            // further down.
            var codeSet = new HashSet<string>(fixtureCodes, StringComparer.OrdinalIgnoreCase);
            double? min = null;
            lock (lockObject)
            {
                foreach (var fixture in fixtures.Values)
                {
                    if (!codeSet.Contains(fixture.Code))
                    {
                        continue;
                    }
                    // Only consider fixtures whose intensity is overridden
                    if (intensityControlledBy.GetValueOrDefault(fixture.FixtureInstanceId) != ControlledBy.OVERRIDE)
                    {
                        continue;
                    }
                    // An overridden fixture with no recorded preset code has no dimmer to inherit
                    // and is skipped.
                    var presetCode = intensityPresetCodes.GetValueOrDefault(fixture.FixtureInstanceId);
                    if (presetCode == null)
                    {
                        continue;
                    }
                    // For example, overridden fixtures held by presets scaled 0.8 and 0.5 give
                    // 0.5, the smallest. If no fixture qualifies, the result is 1.0.
                    var scale = GetPresetDimmer(presetCode);
                    if (!min.HasValue || scale < min.Value)
                    {
                        min = scale;
                    }
                }
            }
            return min ?? 1.0;
        }

        /// <summary>
        /// Fades one preset's dimmer, clamping the destination to 0..1.
        /// </summary>
        public void FadePresetDimmer(string presetCode, Milliseconds? duration, double destination)
        {
            this.EnsureFixtureOutputRunning();
            if (duration == null)
            {
                duration = new Milliseconds((double)this.storageManager.DefaultFadeDurationMS);
            }

            destination = Math.Clamp(destination, 0, 1);
            // Below the minimum fade duration the value is set at once. Any running fader with the
            // same key is cancelled first so that it cannot overwrite the new value.
            if (duration < Consts.MinimumFadeDuration)
            {
                portOperationManager.FixturePlayer.CancelFader("PRESET:" + presetCode);
                SetPresetDimmer(presetCode, destination);
                return;
            }

            log.LogDebug("Fade scene dimmer for preset {PresetCode} to {Destination:P0} over {Duration}", presetCode, destination, duration);

            // Each step goes through SetPresetDimmer, so every step is clamped and signals the
            // output. The fade starts from the current scale, which is 1.0 when none is stored.
            portOperationManager.FixturePlayer.AddFader("PRESET:" + presetCode, null, duration.Value, p =>
            {
                SetPresetDimmer(presetCode, p);
            }, GetPresetDimmer(presetCode), destination);
        }

        /// <summary>
        /// Fades one zone's dimmer from its current value, using a ZONE:&lt;id&gt; key. The
        /// destination is not clamped and there is no instant path for short durations.
        /// </summary>
        public void FadeZoneDimmer(int zoneId, Milliseconds? duration, double destination)
        {
            this.EnsureFixtureOutputRunning();
            if (duration == null)
            {
                duration = new Milliseconds((double)this.storageManager.DefaultFadeDurationMS);
            }

            this.log.LogInformation("Fade zone dimmer in zone {ZoneId} over {Duration}", zoneId, duration);

            portOperationManager.FixturePlayer.AddFader($"ZONE:{zoneId}", null, duration.Value, p =>
            {
                this.SetZoneDimmer(zoneId, p);
            }, this.GetZoneDimmer(zoneId), destination);
        }


        /// <summary>
        /// One direct fader key per fixture, so all direct fades of a fixture share the same fader
        /// slot.
        /// </summary>
        private static string DirectFadeKey(int fixtureInstanceId) => $"DIRECT:{fixtureInstanceId}";

        /// <summary>
        /// One effect fader key per preset, so the fade-in and the fade-out of a preset's effect
        /// use the same key.
        /// </summary>
        private static string EffectFadeKey(string presetCode) => "EFFECT:" + presetCode;

        /// <summary>
        /// Starts a preset fade while keeping at most one active preset fade per fixture. Every
        /// active fade that shares any fixture is removed and cancelled, and its OnSuperseded
        /// callback receives the new id set. For example, an active fade over {1,2} and a new one
        /// over {2,3}: the old fade is cancelled as a whole, so fixture 1 loses its fade too.
        /// </summary>
        private IFader AddPresetFade(IEnumerable<int> fixtureIds, Milliseconds duration, IList<FaderData> mods, Action onCompleted, Action<HashSet<int>>? onCancelled = null)
        {
            var ids = new HashSet<int>(fixtureIds);
            var superseded = new List<(string Key, PresetFade Fade)>();
            string key;
            lock (this.lockObject)
            {
                foreach (var entry in this.activePresetFades)
                {
                    if (entry.Value.FixtureIds.Overlaps(ids))
                    {
                        superseded.Add((entry.Key, entry.Value));
                    }
                }
                foreach (var (k, _) in superseded)
                {
                    this.activePresetFades.Remove(k);
                }
                // The counter is pre-incremented, so each preset fade gets a unique key, starting
                // at PRESET:1.
                key = $"PRESET:{++this.presetFadeCounter}";
                this.activePresetFades[key] = new PresetFade(ids, onCancelled);
            }

            // Faders are cancelled and callbacks run only after the lock is released.
            foreach (var (oldKey, oldFade) in superseded)
            {
                this.portOperationManager.FixturePlayer.CancelFader(oldKey);
                oldFade.OnSuperseded?.Invoke(ids);
            }

            // On completion the fade removes its own entry and then runs onCompleted. A superseded
            // fade's entry has already been removed by this point.
            return this.portOperationManager.FixturePlayer.AddFader(key, null, duration, mods, null, () =>
            {
                lock (this.lockObject)
                {
                    this.activePresetFades.Remove(key);
                }
                onCompleted();
            });
        }

        /// <summary>
        /// Cancels the fixture's direct fader only when one is tracked. The table entry is removed
        /// under the lock and the player call is made outside it.
        /// </summary>
        private void CancelDirectFade(int fixtureInstanceId)
        {
            bool had;
            lock (this.lockObject)
            {
                had = this.activeDirectFades.Remove(fixtureInstanceId);
            }
            if (had)
            {
                this.portOperationManager.FixturePlayer.CancelFader(DirectFadeKey(fixtureInstanceId));
            }
        }

        /// <summary>
        /// Takes a snapshot of the tracked fixtures and clears the table under the lock, then
        /// cancels each fader outside it. With nothing tracked, the player is not touched.
        /// </summary>
        private void CancelAllDirectFades()
        {
            List<int> ids;
            lock (this.lockObject)
            {
                if (this.activeDirectFades.Count == 0)
                {
                    return;
                }
                ids = this.activeDirectFades.Keys.ToList();
                this.activeDirectFades.Clear();
            }
            foreach (var id in ids)
            {
                this.portOperationManager.FixturePlayer.CancelFader(DirectFadeKey(id));
            }
        }

        /// <summary>
        /// Fades one fixture's modifier toward a target. The faded names are the fixture's
        /// functions plus INTENSITY, minus the non-fadeable ones, and GetFaderData builds the fade
        /// steps from the current modifier for only those names. A fixture without a modifier is
        /// ignored.
        /// </summary>
        public void FadeFixtureModifier(int fixtureInstanceId, Milliseconds? duration, FixtureModifier target, string source, bool preserveMode = false)
        {
            this.EnsureFixtureOutputRunning();
            if (duration == null)
            {
                duration = new Milliseconds((double)this.storageManager.DefaultFadeDurationMS);
            }

            var fadeMods = new List<FaderData>();
            HashSet<string> functions;

            lock (this.lockObject)
            {
                if (!this.modifiers.TryGetValue(fixtureInstanceId, out var currentModifier))
                {
                    return;
                }

                functions = this.GetFixtureFunctions(fixtureInstanceId);
                functions.Add(FixtureFunctions.Intensity.ToString().ToUpper());
                this.FilterFadeableFixtureFunctions(functions);

                var fadeData = currentModifier.GetFaderData(target, functions);
                fadeMods.AddRange(fadeData.Select(x => new FaderData(x.Item1, x.Item2, x.Item3)));
            }

            // When there is nothing to fade or the duration is too short, the whole target is
            // applied at once through UpdateFixtureModifier.
            if (fadeMods.Count == 0 || duration < Consts.MinimumFadeDuration)
            {
                this.UpdateFixtureModifier(fixtureInstanceId, target, $"{source}.FadeFixtureModifier", preserveMode);
                return;
            }

            this.log.LogInformation("Fade fixture {FixtureInstanceId} to target over {Duration} from {Source}", fixtureInstanceId, duration, source);

            // The modifier is looked up again because the lock was released in between, and the
            // fixture may have been removed meanwhile.
            lock (this.lockObject)
            {
                if (this.modifiers.TryGetValue(fixtureInstanceId, out var currentModifier))
                {
                    // Target values whose key is not among the faded names are set at once, so
                    // only the fadeable part goes through the fader.
                    foreach (var item in target.Others)
                    {
                        if (functions.Contains(item.Key))
                        {
                            continue;
                        }
                        currentModifier.SetOther(item.Key, item.Value);
                    }
                }
            }

            // In preserveMode the control source is left unchanged. Otherwise
            // SwitchModifierToDirect reports whether control actually moved to direct.
            var takeover = !preserveMode && this.SwitchModifierToDirect(fixtureInstanceId, source);
            // The fader variable is declared before AddFader so the completion callback can
            // compare references. The completion removes the table entry only if it still holds
            // this fader, so a newer direct fade for the same fixture stays tracked.
            IFader fader = null!;
            fader = this.portOperationManager.FixturePlayer.AddFader(DirectFadeKey(fixtureInstanceId), null, duration.Value, fadeMods, null, () =>
            {
                lock (this.lockObject)
                {
                    if (this.activeDirectFades.TryGetValue(fixtureInstanceId, out var cur) && ReferenceEquals(cur, fader))
                    {
                        this.activeDirectFades.Remove(fixtureInstanceId);
                    }
                }
            });
            lock (this.lockObject)
            {
                this.activeDirectFades[fixtureInstanceId] = fader;
            }

            // A takeover raises the full control-changed signal, while other cases only wake the
            // output event.
            if (takeover)
            {
                this.SignalControlChanged();
            }
            else
            {
                fixtureControlChanged.Set();
            }
        }

        /// <summary>
        /// Fades in the effect dimmer of every fixture whose effect belongs to the preset, using
        /// the stored default effect duration when none is given. With no such fixtures nothing
        /// happens.
        /// </summary>
        public void FadeEffectDimmerIn(Milliseconds? duration, string presetCode)
        {
            this.EnsureFixtureOutputRunning();
            if (duration == null)
            {
                duration = new Milliseconds((double)this.storageManager.DefaultEffectFadeDurationMS);
            }

            var fixtureIds = this.GetFixtureIdsForPreset(presetCode);
            if (fixtureIds.Count == 0)
            {
                return;
            }

            // Dimmers are zeroed before either path, so the effect always starts dark.
            lock (this.lockObject)
            {
                foreach (var fixtureId in fixtureIds)
                {
                    this.fixtureEffectDimmers[fixtureId] = 0.0;
                }
            }

            if (duration < Consts.MinimumFadeDuration)
            {
                // A running fade of the preset's effect is cancelled first, so it cannot pull the
                // dimmers down again or run its completion afterwards.
                this.portOperationManager.FixturePlayer.CancelFader(EffectFadeKey(presetCode));
                lock (this.lockObject)
                {
                    foreach (var fixtureId in fixtureIds)
                    {
                        this.fixtureEffectDimmers[fixtureId] = 1.0;
                    }
                }
                return;
            }

            // One fader drives all the preset's fixtures with the same value, from 0 to 1.
            this.portOperationManager.FixturePlayer.AddFader(EffectFadeKey(presetCode), null, duration.Value, p =>
            {
                lock (this.lockObject)
                {
                    foreach (var fixtureId in fixtureIds)
                    {
                        this.fixtureEffectDimmers[fixtureId] = p;
                    }
                }
            }, 0.0, 1.0);
        }

        /// <summary>
        /// Fades the preset's effect dimmers out and runs postAction when finished. If there are no
        /// fixtures, or the duration is below the minimum, postAction runs at once. The short path
        /// cancels any running effect fader and leaves the dimmer values as they are.
        /// </summary>
        public void FadeEffectDimmerOut(Milliseconds? duration, string presetCode, Action postAction)
        {
            if (duration == null)
            {
                duration = new Milliseconds((double)this.storageManager.DefaultEffectFadeDurationMS);
            }

            var fixtureIds = this.GetFixtureIdsForPreset(presetCode);
            if (fixtureIds.Count == 0)
            {
                postAction();
                return;
            }
            double current;
            lock (this.lockObject)
            {
                // The fade starts from the first fixture's dimmer, or 1.0 if it has none, and that
                // value is applied to all of them. For example, a first fixture at 0.6 gives a
                // fade from 0.6 to 0 for every fixture.
                current = fixtureIds.Count > 0 ? this.fixtureEffectDimmers.GetValueOrDefault(fixtureIds[0], 1.0) : 1.0;
            }

            if (duration < Consts.MinimumFadeDuration)
            {
                this.portOperationManager.FixturePlayer.CancelFader(EffectFadeKey(presetCode));
                postAction();
                return;
            }

            this.portOperationManager.FixturePlayer.AddFader(EffectFadeKey(presetCode), null, duration.Value, p =>
            {
                lock (this.lockObject)
                {
                    foreach (var fixtureId in fixtureIds)
                    {
                        this.fixtureEffectDimmers[fixtureId] = p;
                    }
                }
            }, current, 0.0, null, postAction);
        }

        /// <summary>
        /// Collects the effect generators of the fixtures bound to the preset. The HashSet drops
        /// duplicates when several fixtures share an equal generator.
        /// </summary>
        private List<EffectGenerator> GetEffectGeneratorsForPreset(string presetCode)
        {
            var result = new HashSet<EffectGenerator>();
            lock (this.lockObject)
            {
                foreach (var kvp in this.fixtureEffectPresetCodes)
                {
                    if (kvp.Value == presetCode && this.fixtureEffects.TryGetValue(kvp.Key, out var generator))
                    {
                        result.Add(generator);
                    }
                }
            }
            return result.ToList();
        }

        /// <summary>
        /// Lists fixtures in the enumeration order of fixtureEffectPresetCodes. FadeEffectDimmerOut
        /// reads the starting dimmer from the first one.
        /// </summary>
        private List<int> GetFixtureIdsForPreset(string presetCode)
        {
            var result = new List<int>();
            lock (this.lockObject)
            {
                foreach (var kvp in this.fixtureEffectPresetCodes)
                {
                    if (kvp.Value == presetCode)
                    {
                        result.Add(kvp.Key);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Linear scan returning the first fixture whose code matches exactly, case-sensitive, or
        /// null.
        /// </summary>
        private FixtureInstance? GetFixtureInstanceFromCode(string code)
        {
            lock (this.lockObject)
            {
                foreach (var item in this.fixtures)
                {
                    if (item.Value.Code == code)
                    {
                        return item.Value;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Same scan as GetFixtureInstanceFromCode, reported through a bool and an out value.
        /// </summary>
        private bool TryGetFixtureInstanceFromCode(string code, out FixtureInstance? result)
        {
            lock (this.lockObject)
            {
                foreach (var item in this.fixtures)
                {
                    if (item.Value.Code == code)
                    {
                        result = item.Value;
                        return true;
                    }
                }
                result = null;
                return false;
            }
        }

        /// <summary>
        /// Looks up a fixture by id under the lock.
        /// </summary>
        private bool TryGetFixtureInstanceFromId(int fixtureInstanceId, out FixtureInstance? result)
        {
            lock (this.lockObject)
            {
                return this.fixtures.TryGetValue(fixtureInstanceId, out result);
            }
        }

        /// <summary>
        /// Fades all or part of the rig to a full state. The state counts as a puppeteer state when
        /// any of its custom modifiers carries values, and ProtectPuppeteerState runs before
        /// anything else.
        /// </summary>
        public async Task FadeToStateAsync(Milliseconds? duration, FixtureState destination, Preset? preset = null)
        {
            this.EnsureFixtureOutputRunning();
            var isPuppeteer = destination.CustomModifiers?.Values is IEnumerable<CustomModifier> customSymphonyDynamicSelections
                ? customSymphonyDynamicSelections.Any(fx => fx.Values.Count > 0)
                : false;
            this.ProtectPuppeteerState(destination, isPuppeteer);

            if (duration == null)
            {
                duration = new Milliseconds((double)this.storageManager.DefaultFadeDurationMS);
            }

            var builder = new FadeBuilder(this, log);

            Dictionary<string, List<int>>? zoneFixtureIds = null;
            Dictionary<string, int>? fixtureInstanceCodeToIds = null;
            List<int>? fixtureInstances = null;
            // A separate copy of the duration, so that fixture selection can shorten or lengthen
            // the effective duration.
            Milliseconds effectiveDuration = new Milliseconds(duration.Value.InternalValue);

            if (destination.IsGlobal)
            {
                fixtureInstances = this.fixtures.Keys.ToList();
            }
            else
            {
                // Selection returns the resolved fixtures, the effective duration, and the zone
                // and instance code maps that ApplyNonFadeableState needs.
                var selection = this.ResolveFixtureSelection(destination, effectiveDuration);
                fixtureInstances = selection.Resolved;
                effectiveDuration = selection.Duration;
                zoneFixtureIds = selection.ZoneFixtureIds;
                fixtureInstanceCodeToIds = selection.InstanceCodeToIds;
            }

            // Custom values left by the previous state are cleared before the instant values are
            // applied, so the clear does not remove them.
            this.ClearStaleCustomState(fixtureInstances);
            this.ApplyNonFadeableState(destination, zoneFixtureIds, fixtureInstanceCodeToIds);
            // Inverse map from fixture to zone code. A fixture listed in several zones ends up
            // with the last zone enumerated.
            var fixtureIdToZoneCode = new Dictionary<int, string>();
            if (zoneFixtureIds != null)
            {
                foreach (var item in zoneFixtureIds)
                {
                    foreach (var fixtureId in item.Value)
                    {
                        fixtureIdToZoneCode[fixtureId] = item.Key;
                    }
                }
            }

            // Intensity control ownership is set before the builder adds fixtures.
            this.SetIntensityControlledBy(destination);
            await builder.AddFixtures(effectiveDuration, destination, destination.CancellationTokenSource.Token, preset, fixtureInstances, fixtureIdToZoneCode);

            // Unless the state is excluded from LTP, the faded fixtures and each custom value key
            // are registered under the preset code, or the state code when there is no preset.
            // Custom codes are expanded to their zone fixtures first.
            if (!destination.ExcludedFromLtp)
            {
                this.portOperationManager.FixturePlayer.AddLtpFader(preset?.Code ?? destination.Code, builder.FaderFixtureIds, DefaultLtpPriority);
                foreach (var (customCode, customModifier) in destination.CustomModifiers?.ToList() ?? [])
                {
                    if (customModifier.Values is Dictionary<string, double> valueDictionary)
                    {
                        var ltpFixtureIds = this.ExpandZoneFixtures([customCode]);
                        this.portOperationManager.FixturePlayer.AddOthersLtpFader(preset?.Code ?? destination.Code, ltpFixtureIds, valueDictionary.Keys.ToList(), DefaultLtpPriority);
                    }
                }
            }

            // With a preset, effect and direct faders on these fixtures are cancelled before the
            // new faders fade in, so nothing older keeps writing. The preset is then recorded as
            // active with its effect instances.
            if (preset != null)
            {
                var effectInstances = builder.FixtureEffectInstances;
                this.CancelEffectFadersForFixtures(fixtureInstances);
                this.CancelDirectFadesForFixtures(fixtureInstances);
                await builder.FadeInFaders();
                this.SetActivePreset(presetId: preset.PresetId, presetCode: preset.Code, includesAllFixtures: destination.IsGlobal, fixtureInstanceIds: fixtureInstances!, fixtureEffectInstances: effectInstances);
            }
            else
            {
                this.SignalControlChanged();
                builder.PerformOtherActions();
            }
        }
    }
}
