using JalneTec.RalriTia.BusinessLogic;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.DataAccess;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace JalneTec.RalriTia.Services;

    public partial class FixtureManager : IFixtureManager
    {
        // Notify supervision of the preset codes currently driving DMX, so returning to
        // the Brain applies the temporarily active preset (not merely a remembered one).
        private void NotifyActiveTempPresetCodes()
        {
            var codes = GetActiveTempPresetCodes();
            // Skips the downstream update when the deduplicated code list is unchanged, element by
            // element and in order; a change in enumeration order alone still counts as a change
            // and is re-sent.
            if (lastNotifiedTempPresetCodes != null && lastNotifiedTempPresetCodes.SequenceEqual(codes))
                return;
            // Remembered before the call so the next comparison is against what was just sent.
            lastNotifiedTempPresetCodes = codes;

            portOperationManager.UpdateActiveTempPresetCodes(codes);
        }
        private void NotifyActiveAmbientPresetCodes()
        {
            // Sent on every call, with no check against the previous list.
            portOperationManager.UpdateActiveAmbientPresetCodes(GetActiveAmbientPresetCodes());
        }

		/// <summary>
		/// Preset codes currently in effect at any temporary control level (DMX control over
		/// a preset), deduplicated. Though not emitted as separate lists, the aggregate is the
		/// set of presets "temporarily active" for status reporting and Brain resume.
		/// </summary>
		public IReadOnlyList<string> GetActiveTempPresetCodes()
        {
            lock (lockObject)
            {
                // A preset code driving several fixtures or categories appears once in the result.
                var codes = new HashSet<string>();
                foreach (var kvp in intensityPresetCodes)
                {
                    // Only a preset-controlled category counts; a fixture with a null code
                    // contributes nothing.
                    if (kvp.Value != null && intensityControlledBy.GetValueOrDefault(kvp.Key) == ControlledBy.Preset)
                        codes.Add(kvp.Value);
                }

                foreach (var kvp in colorPresetCodes)
                {
                    if (kvp.Value != null && colorControlledBy.GetValueOrDefault(kvp.Key) == ControlledBy.Preset)
                        codes.Add(kvp.Value);
                }

                foreach (var kvp in customPresetCodes)
                {
                    if (kvp.Value != null && customControlledBy.GetValueOrDefault(kvp.Key) == ControlledBy.Preset)
                        codes.Add(kvp.Value);
                }

                foreach (var kvp in effectPresetCodes)
                {
                    if (kvp.Value != null && effectControlledBy.GetValueOrDefault(kvp.Key) == ControlledBy.Preset)
                        codes.Add(kvp.Value);
                }

                return codes.ToList();
            }
        }

        /// <summary>
        /// Music effect sub-generator slots live far below the normal positive effect instance ids,
        /// so a magic-sheet effect for the same fixture can run alongside a Music effect.
        /// </summary>
        public static int MusicEffectSlot(int zoneId) => MusicEffectSlotBase - zoneId;

        /// <summary>
        /// Slots run downward from the base (zone 0 is the base itself, zone 3 is base minus 3), so
        /// any id at or below the base is a Music slot.
        /// </summary>
        private static bool IsMusicEffectSlot(int effectId) => effectId <= MusicEffectSlotBase;

        /// <summary>
        /// Fade keys are per zone, so a new apply or release of the same zone replaces that zone's
        /// pending fader under the same key.
        /// </summary>
        private static string MusicFadeKey(int zoneId) => $"MUSIC:{zoneId}";
        private static string MusicEffectFadeKey(int zoneId) => $"MUSICFX:{zoneId}";

        /// <summary>
        /// Music may take over a fixture whether idle, on Ambient or under DMX without a preset,
        /// but never from the Brain or a DMX preset.
        /// </summary>
        private bool IsMusicEligible(int fixtureInstanceId)
        {
            var controlledBy = modifierControlledBy.GetValueOrDefault(fixtureInstanceId, ControlledBy.None);
            // A DMX owner with a null preset code counts as free. A fixture already on Music stays
            // eligible, so a new look can replace the current one.
            return controlledBy is ControlledBy.None or ControlledBy.Idle or ControlledBy.Ambient or ControlledBy.Music
                   || (controlledBy == ControlledBy.DMX && modifierPresetCodes.GetValueOrDefault(fixtureInstanceId) == null);
        }

        private bool IsMusicEffectEligible(int fixtureInstanceId)
        {
            var controlledBy = effectControlledBy.GetValueOrDefault(fixtureInstanceId, ControlledBy.None);
            // The Brain keeps its effect. A DMX effect can be displaced only when it carries no
            // preset code.
            if (controlledBy == ControlledBy.Brain) return false;
            return controlledBy != ControlledBy.DMX
                   || effectPresetCodes.GetValueOrDefault(fixtureInstanceId) == null;
        }

        public void ApplyMusicOutput(MusicZoneOutput output, Milliseconds fade)
        {
            int generation;
            EnsureFixtureOutputRunning();
            var zoneId = output.ZoneId;
            var slot = MusicEffectSlot(zoneId);
            var faders = new List<FaderData>();
            var shown = new List<int>();
            // Fades shorter than the minimum are treated as instant, both for the look and for the
            // effect swap.
            var fadeSource = fade >= Consts.MinimumFadeDuration;
            EffectGenerator outgoingSource = null;

            lock (lockObject)
            {
                // A newer release/switch supersedes any lingering fade of this apply.
                generation = musicZoneGenerations.GetValueOrDefault(zoneId) + 1;
                // Every apply bumps the zone's generation. Completion callbacks captured with an
                // older value find a mismatch and do nothing.
                musicZoneGenerations[zoneId] = generation;

                // Fixtures that left the look release first (capture honors the look held in
                // musicDrivers only for Music-owned fixtures).
                foreach (var fixtureInstanceId in musicDrivers
                             .Where(x => x.Value.ZoneId == zoneId && !output.Targets.ContainsKey(x.Key))
                             .Select(x => x.Key)
                             .ToList())
                {
                    // Dropping the driver here means a later release or completion no longer
                    // restores that fixture to this zone's look; one Music still holds goes back to
                    // its ambient look, or to black.
                    musicDrivers.Remove(fixtureInstanceId);
                    ReleaseFromMusic(fixtureInstanceId);
                }

                // With a long enough fade the old effect keeps running well into the fade-out,
                // so the source the effect fader reads is captured here, BEFORE the new look
                // replaces the fixtures: it is what the incoming look captures back as its own
                // FROM, and it fades out with the old look.
                outgoingSource = activeEffectGenerators.GetValueOrDefault(slot);

                foreach (var (fixtureInstanceId, look) in output.Targets)
                {
                    if (!fixtures.ContainsKey(fixtureInstanceId))
                        continue;

                    // The driver is stored even when the fixture is not eligible. It lets the
                    // fixture be restored to the look once its current owner lets go.
                    musicDrivers[fixtureInstanceId] = new MusicDriver(zoneId, new FixtureModifier(look), output.Effect);
                    if (IsMusicEligible(fixtureInstanceId))
                    {
                        shown.Add(fixtureInstanceId);
                        // A fixture without a current modifier takes ownership without a fade;
                        // CompleteMusicApply later sets its look.
                        if (modifiers.TryGetValue(fixtureInstanceId, out var current))
                            faders.AddRange(MusicFaderData(fixtureInstanceId, current, look));
                        modifierControlledBy[fixtureInstanceId] = ControlledBy.Music;
                        modifierPresetCodes[fixtureInstanceId] = null;
                        // Every category is claimed with a null preset code, so Music never shows
                        // up in GetActiveTempPresetCodes.
                        SetAllCategoryControl(fixtureInstanceId, ControlledBy.Music, null);
                    }
                }

                var sourceChanged = !ReferenceEquals(outgoingSource, output.Effect);
                // An instant swap under a fade that is long enough still starts the dimmer at 0,
                // so the fade-in further down brings it up. Without a fade, the dimmer goes
                // straight to full.
                if (sourceChanged && (outgoingSource == null || !fadeSource))
                {
                    // Nothing audible to fade out, or too fast a fade to be worth it: swap at once.
                    SwapMusicEffect(zoneId, output.Effect, fadeSource ? 0d : 1d);
                    // Cleared so the dip-to-black path below is skipped when the swap has already
                    // happened.
                    outgoingSource = null;
                }
                else if (!sourceChanged)
                {
                    // Same motion (channel override suggestion or one-look zone): just keep the
                    // new cue; retriggers on a held beat never restart the effect.
                    outgoingSource = null;
                    // A null effect leaves the running one in place instead of clearing it.
                    if (output.Effect != null) SwapMusicEffect(zoneId, output.Effect, null);
                }
            }

            if (faders.Count > 0 && fade >= Consts.MinimumFadeDuration)
            {
                portOperationManager.FixturePlayer.AddFader(MusicFadeKey(zoneId), null, fade, faders, null, () => CompleteMusicApply(zoneId, generation));
            }
            else
            {
                // Cancelling a pending look fader stops it from overwriting the values being set
                // now.
                portOperationManager.FixturePlayer.CancelFader(MusicFadeKey(zoneId));
                CompleteMusicApply(zoneId, generation);
            }

            if (fadeSource)
            {
                // Each half of the dip is held to the minimum fade. For example, a 300 ms fade
                // with a 200 ms minimum gives 200 ms down and 200 ms up.
                var half = fade / 2d < Consts.MinimumFadeDuration ? Consts.MinimumFadeDuration : fade / 2d;
                if (outgoingSource != null)
                {
                    // Dip to black, swap at the bottom (same generation guard as the release),
                    // rise on the new source — or just fade to black if nothing replaces it.
                    FadeMusicEffectDimmer(zoneId, half, 0d, () =>
                    {
                        lock (lockObject)
                        {
                            // A release or newer apply that arrived during the dip owns the slot,
                            // so the swap is skipped and so is the rise.
                            if (musicZoneGenerations.GetValueOrDefault(zoneId) != generation)
                                return;
                            // The new effect goes in at dimmer 0 so it can rise from black.
                            SwapMusicEffect(zoneId, output.Effect, 0d);
                        }
                        SignalControlChanged();
                        UpdateAudioTriggerDemand();
                        if (output.Effect != null)
                            FadeMusicEffectDimmer(zoneId, half, 1d, null);
                    });
                }
                else if (output.Effect != null)
                {
                    FadeMusicEffectDimmer(zoneId, fade, 1d, null);
                }
            }

            log.LogDebug("Music look for zone {ZoneId}: {Description} on {Shown} of {Count} fixtures over {Fade}", zoneId, output.Description, shown.Count, output.Targets.Count, fade);
            SignalControlChanged();
            UpdateAudioTriggerDemand();
        }

        /// <summary>After a Music apply's fade, track the look as the fixtures' Music-owned chase target.</summary>
        private void CompleteMusicApply(int zoneId, int generation)
        {
            lock (lockObject)
            {
                // A release since this apply (or a newer one) owns the fixtures now — leave
                // their chase targets (e.g. the ambient reassertion) alone.
                if (musicZoneGenerations.GetValueOrDefault(zoneId) != generation)
                    return;

                foreach (var kvp in musicDrivers)
                {
                    var (fixtureInstanceId, driver) = (kvp.Key, kvp.Value);
                    // Only fixtures still owned by Music take the look, so one that was taken over
                    // mid-fade keeps its new owner's state.
                    if (driver.ZoneId == zoneId && modifierControlledBy.GetValueOrDefault(fixtureInstanceId) == ControlledBy.Music && modifiers.TryGetValue(fixtureInstanceId, out var current))
                        current.SetFrom(driver.Target);
                }
            }
            // Set outside the lock, and even when nothing was updated.
            fixtureControlChanged.Set();
        }

        /// <summary>
        /// Fader data from the fixture's current look to the target (color included, only
        /// fadeable functions); the values land only while the fixture stays Music-owned.
        /// </summary>
        private IEnumerable<FaderData> MusicFaderData(int fixtureInstanceId, FixtureModifier current, FixtureModifier target)
        {
            var functions = GetFixtureFunctions(fixtureInstanceId);
            // Color is added because the fixture's function list may not include it, and color
            // should still crossfade.
            functions.Add(FixtureFunctions.Color.ToString().ToUpper());
            FilterFadeableFixtureFunctions(functions);

            foreach (var (from, to, setter) in current.GetFaderData(target, functions))
                yield return new FaderData(from, to, value =>
                {
                    lock (lockObject)
                    {
                        // Only Music-owned fixtures get the faded values.
                        if (modifierControlledBy.GetValueOrDefault(fixtureInstanceId) == ControlledBy.Music)
                            setter(value);
                    }
                });
        }

        /// <summary>
        /// Swap the zone's Music effect slot to the incoming look's effect. dimmer overrides
        /// the slot dimmer (used with 0 until a fading swap brings it back).
        /// </summary>
        private void SwapMusicEffect(int zoneId, EffectGenerator effect, double? dimmer)
        {
            var slot = MusicEffectSlot(zoneId);
            // A null effect leaves the slot's generator registered; only the fixtures are taken
            // off it.
            if (effect != null)
                activeEffectGenerators[slot] = effect;

            foreach (var kvp in musicDrivers)
            {
                var (fixtureInstanceId, driver) = (kvp.Key, kvp.Value);
                if (driver.ZoneId != zoneId) continue;

                // The driver records the effect even for fixtures not owned by Music, so
                // RestoreMusicEffect can apply it later.
                driver.Effect = effect;
                if (modifierControlledBy.GetValueOrDefault(fixtureInstanceId) != ControlledBy.Music)
                    continue;

                var isOnSlot = fixtureEffectIds.TryGetValue(fixtureInstanceId, out var currentSlot) && currentSlot == slot;
                // A fixture already on this slot is re-pointed even if its effect owner would no
                // longer be eligible.
                if (effect != null && (isOnSlot || IsMusicEffectEligible(fixtureInstanceId)))
                {
                    fixtureEffects[fixtureInstanceId] = effect;
                    fixtureEffectIds[fixtureInstanceId] = slot;
                    fixtureEffectPresetCodes[fixtureInstanceId] = null;
                    effectControlledBy[fixtureInstanceId] = ControlledBy.Music;
                    effectPresetCodes[fixtureInstanceId] = null;
                    // A null dimmer keeps the fixture's current level; a fixture that has no level
                    // yet starts at full.
                    fixtureEffectDimmers[fixtureInstanceId] = dimmer ?? fixtureEffectDimmers.GetValueOrDefault(fixtureInstanceId, 1d);
                }
                else if (effect == null && isOnSlot)
                {
                    RemoveFixtureEffect(fixtureInstanceId);
                }
            }

            // Run after the reassignment so that generators no fixture refers to any more can be
            // dropped from the pool.
            CleanupEffectGeneratorPool();
        }

        /// <summary>Drops a fixture from the effect cycle entirely.</summary>
        private void RemoveFixtureEffect(int fixtureInstanceId)
        {
            fixtureEffects.Remove(fixtureInstanceId);
            fixtureEffectIds.Remove(fixtureInstanceId);
            fixtureEffectPresetCodes.Remove(fixtureInstanceId);
            fixtureEffectDimmers.Remove(fixtureInstanceId);
            // Ownership is reset to None rather than removed, so the entry remains for later
            // lookups.
            effectControlledBy[fixtureInstanceId] = ControlledBy.None;
            effectPresetCodes[fixtureInstanceId] = null;
        }

        /// <summary>Swing a zone's Music effect dimmer to a value over the fade (swap-fade and release fade-out).</summary>
        private void FadeMusicEffectDimmer(int zoneId, Milliseconds duration, double toValue, Action postAction)
        {
            List<int> ids;
            int slot = MusicEffectSlot(zoneId);
            double from;
            lock (lockObject)
            {
                ids = fixtureEffectIds.Where(x => x.Value == slot).Select(x => x.Key).ToList();
                // The start value is taken from the first fixture on the slot, on the assumption
                // that all of them share one level.
                from = ids.Count > 0 ? fixtureEffectDimmers.GetValueOrDefault(ids[0], 1d) : 1d;
            }
            if (ids.Count == 0)
            {
                // Without fixtures there is nothing to fade, but the follow-up still runs, so a
                // pending swap is never lost.
                postAction?.Invoke();
                return;
            }

            portOperationManager.FixturePlayer.AddFader(MusicEffectFadeKey(zoneId), null, duration,
                p =>
                {
                    lock (lockObject)
                    {
                        foreach (var id in ids)
                            if (fixtureEffectIds.TryGetValue(id, out var s) && s == slot)
                                fixtureEffectDimmers[id] = p;
                    }
                },
                from, toValue, null, postAction);
        }

        /// <summary>Hand every fixture a zone's song left back to its ambient base, resuming any retained Brain look.</summary>
        public void ReleaseMusicZone(int zoneId, Milliseconds fade)
        {
            ReleaseMusic(driver => driver.ZoneId == zoneId, fade);
        }

        /// <summary>Music stopped mid-song (output turned off, STOP MUSIC) — everything it owned goes back to ambient.</summary>
        public void ReleaseAllMusic(Milliseconds fade)
        {
            ReleaseMusic(_ => true, fade);
        }

        private void ReleaseMusic(Func<MusicDriver, bool> match, Milliseconds fade)
        {
            var faders = new List<FaderData>();
            var released = new List<int>();
            var zoneIds = new HashSet<int>();
            lock (lockObject)
            {
                foreach (var kvp in musicDrivers.Where(x => match(x.Value)).ToList())
                {
                    var (fixtureInstanceId, driver) = (kvp.Key, kvp.Value);
                    zoneIds.Add(driver.ZoneId);
                    // The driver is removed even for fixtures Music no longer owns, so they are
                    // not restored to the look later.
                    musicDrivers.Remove(fixtureInstanceId);
                    if (modifierControlledBy.GetValueOrDefault(fixtureInstanceId) != ControlledBy.Music)
                    {
                        continue;
                    }

                    released.Add(fixtureInstanceId);
                    if (modifiers.TryGetValue(fixtureInstanceId, out var current))
                    {
                        // The fader lands exactly on the release target: a retained Brain look
                        // when one is held, otherwise the fixture's ambient base.
                        var releaseTarget = ambientDrivers.TryGetValue(fixtureInstanceId, out var ambient)
                            ? ComposeModifierFromDriver(ambient)
                            : new FixtureModifier();
                        faders.AddRange(MusicFaderData(fixtureInstanceId, current, releaseTarget));
                    }
                }

                // The release supersedes any pending apply of the zone; its effect slot gives way
                // to the fixtures' ambient effects at once.
                foreach (var zoneId in zoneIds)
                {
                    // Bumped inside the lock so that any pending apply completion or dip swap for
                    // the zone finds a mismatch and does nothing.
                    musicZoneGenerations[zoneId] = musicZoneGenerations.GetValueOrDefault(zoneId) + 1;
                    var slot = MusicEffectSlot(zoneId);
                    foreach (var fixtureInstanceId in fixtureEffectIds.Where(x => x.Value == slot).Select(x => x.Key).ToList())
                    {
                        // Effects are handed back at once and are not faded, even when a fade was
                        // asked for.
                        RemoveFixtureEffect(fixtureInstanceId);
                        if (ambientDrivers.TryGetValue(fixtureInstanceId, out var ambientDriver))
                            RestoreAmbientEffect(fixtureInstanceId, ambientDriver);
                    }
                }

                CleanupEffectGeneratorPool();
            }

            foreach (var zoneId in zoneIds)
            {
                // Both zone faders are cancelled so that an in-flight apply cannot land after the
                // release.
                portOperationManager.FixturePlayer.CancelFader(MusicFadeKey(zoneId));
                portOperationManager.FixturePlayer.CancelFader(MusicEffectFadeKey(zoneId));
            }
            if (released.Count > 0)
            {
                // Scheduler zone switches (one MUSIC:RELEASE fader per switch) supersede each other.
                var releaseFaderKey = zoneIds.Count == 1 ? MusicFadeKey(zoneIds.First()) : "MUSIC:RELEASE";
                void ReleaseToAmbient()
                {
                    lock (lockObject)
                        foreach (var fixtureInstanceId in released)
                            ReleaseFromMusic(fixtureInstanceId);
                }
                if (faders.Count > 0 && fade >= Consts.MinimumFadeDuration)
                {
                    portOperationManager.FixturePlayer.AddFader(releaseFaderKey, null, fade, faders, null, ReleaseToAmbient);
                }
                else
                {
                    ReleaseToAmbient();
                }
            }

            log.LogDebug("Released Music from {Count} fixtures in {Zones} zones over {Fade}", released.Count, zoneIds.Count, fade);
            SignalControlChanged();
            UpdateAudioTriggerDemand();
        }

        /// <summary>Fixtures currently driven by one of the running Music zones (for the light preview).</summary>
        public IReadOnlyCollection<int> GetMusicFixtureIds()
        {
            lock (lockObject)
            {
                // A fixture with a driver but another current owner is left out, because it is not
                // showing the Music look.
                return musicDrivers.Where(x => modifierControlledBy.GetValueOrDefault(x.Key) == ControlledBy.Music).Select(x => x.Key).ToList();
            }
        }

        /// <summary>A fixture Music still owns goes back to its ambient look, or to black.</summary>
        private void ReleaseFromMusic(int fixtureInstanceId)
        {
            if (modifierControlledBy.GetValueOrDefault(fixtureInstanceId) == ControlledBy.Music)
                ReleaseFixtureControlCore(fixtureInstanceId);
        }

        /// <summary>A fixture still held by a Music driver takes its look back as its Music-owned chase target.</summary>
        private bool RestoreMusicDriver(int fixtureInstanceId)
        {
            // With no driver this returns false and changes nothing.
            if (!musicDrivers.TryGetValue(fixtureInstanceId, out var driver))
            {
                return false;
            }

            // Capture the look as the chase target.
            if (modifiers.TryGetValue(fixtureInstanceId, out var current))
                current.SetFrom(driver.Target);
            modifierControlledBy[fixtureInstanceId] = ControlledBy.Music;
            modifierPresetCodes[fixtureInstanceId] = null;
            SetAllCategoryControl(fixtureInstanceId, ControlledBy.Music, null);
            RestoreMusicEffect(fixtureInstanceId);

            log.LogTrace("Fixture {FixtureInstanceId} restored to its Music look", fixtureInstanceId);
            return true;
        }

        private void RestoreMusicEffect(int fixtureInstanceId)
        {
            if (!musicDrivers.TryGetValue(fixtureInstanceId, out var driver) || driver.Effect == null)
                return;
            // An effect that is already running, whatever its owner, is left in place.
            if (fixtureEffects.ContainsKey(fixtureInstanceId) || modifierControlledBy.GetValueOrDefault(fixtureInstanceId) != ControlledBy.Music)
                return;

            var slot = MusicEffectSlot(driver.ZoneId);
            // Re-registers the generator, because the pool cleanup may have dropped it while no
            // fixture used it.
            activeEffectGenerators[slot] = driver.Effect;
            fixtureEffects[fixtureInstanceId] = driver.Effect;
            fixtureEffectIds[fixtureInstanceId] = slot;
            fixtureEffectPresetCodes[fixtureInstanceId] = null;
            fixtureEffectDimmers[fixtureInstanceId] = 1d;
            effectControlledBy[fixtureInstanceId] = ControlledBy.Music;
            effectPresetCodes[fixtureInstanceId] = null;
        }

        private FixtureModifier MusicPersistedModifier(int fixtureInstanceId)
        {
            // Null means the fixture is not Music-owned and nothing Music-specific is persisted.
            if (modifierControlledBy.GetValueOrDefault(fixtureInstanceId) != ControlledBy.Music)
                return null;

            // AI-controlled fixtures persist the retained Brain look (reasserted by a Music
            // release); fixtures without one persist only their ambient base.
            if (!ambientDrivers.TryGetValue(fixtureInstanceId, out var driver))
                return new FixtureModifier();

            return ComposeModifierFromDriver(driver);
        }

        /// <summary>Music has no preset code — persist it against the layer underneath the AI look.</summary>
        private ControlledBy PersistedControlledBy(int fixtureInstanceId, ControlledBy value)
        {
            if (value != ControlledBy.Music) return value;
            // The Music value itself is never persisted. A fixture with an ambient driver falls
            // back to Ambient, otherwise to None.
            return ambientDrivers.ContainsKey(fixtureInstanceId) ? ControlledBy.Ambient : ControlledBy.None;
        }

        public bool IsBlinderActive { get { lock (lockObject) return blinder != null; } }

        public bool IsStrobeActive { get { lock (lockObject) return strobe != null; } }

        public void StartBlinder(IReadOnlyCollection<int> fixtureIds, ColorModifier color, double brightness, Milliseconds fadeIn)
        {
            EnsureFixtureOutputRunning();
            var target = new FixtureModifier
            {
                Intensity = Math.Clamp(brightness, 0d, 1d),
                Red = color.Red,
                Green = color.Green,
                Blue = color.Blue,
                Amber = color.Amber,
                White = color.White,
                CoolWhite = color.CoolWhite,
                WarmWhite = color.WarmWhite,
                UltraViolet = color.UltraViolet,
            };
            double from;
            lock (lockObject)
            {
                // Changing color/brightness on a live blinder fades from the spot it is at now.
                from = blinder != null ? blinderLevel : 0d;
                blinder = new BlinderOverlay(fixtureIds.ToHashSet(), target);
                blinderLevel = from;
            }
            log.LogDebug("Blinder on {Count} fixtures, brightness {Brightness:P0}, fade in {Fade}", fixtureIds.Count, brightness, fadeIn);
            // Always fades toward full overlay level. The fade runs over fadeIn, whatever the
            // brightness set in the target.
            FadeBlinder(from, 1d, fadeIn, null);
        }
    }
