using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    public partial class FixtureManager : IFixtureManager
    {
        /// <summary>
        /// Priority of the fixtures' latest-takes-precedence claims; the engine's default merge priority.
        /// </summary>
        private const byte DefaultLtpPriority = 100;

        /// <summary>
        /// The latest state that drives custom values live.
        /// </summary>
        private FixtureState? puppeteerState;

        /// <summary>
        /// A newer puppeteer state supersedes the one before it: the older one stops building its
        /// fade, so it cannot land after the newer values.
        /// </summary>
        private void ProtectPuppeteerState(FixtureState destination, bool isPuppeteer)
        {
            // Only puppeteer states are tracked; any other state leaves the recorded one as it is.
            if (!isPuppeteer)
            {
                return;
            }
            FixtureState? previous;
            lock (lockObject)
            {
                previous = puppeteerState;
                puppeteerState = destination;
            }
            // The cancel runs outside the lock. Protecting the same state again does not cancel
            // it.
            if (previous != null && !ReferenceEquals(previous, destination))
            {
                previous.CancellationTokenSource.Cancel();
            }
        }

        /// <summary>
        /// The enabled fixtures a state names, by fixture code or by zone code (a fixture code wins
        /// over a zone with the same code); unknown codes are skipped.
        /// </summary>
        private (List<int> Resolved, Milliseconds Duration, Dictionary<string, List<int>>? ZoneFixtureIds, Dictionary<string, int> InstanceCodeToIds) ResolveFixtureSelection(FixtureState destination, Milliseconds duration)
        {
            // Codes come from all three modifier maps, each once; a missing map counts as empty.
            var codes = (destination.IntensityModifiers?.Keys ?? Enumerable.Empty<string>())
                .Concat(destination.ColorModifiers?.Keys ?? Enumerable.Empty<string>())
                .Concat(destination.CustomModifiers?.Keys ?? Enumerable.Empty<string>())
                .Distinct()
                .ToList();
            var resolved = new HashSet<int>();
            Dictionary<string, List<int>>? zoneFixtureIds = null;
            var instanceCodeToIds = new Dictionary<string, int>();
            foreach (var code in codes)
            {
                if (TryGetFixtureInstanceFromCode(code, out var fixture))
                {
                    // A code that names a disabled fixture is still consumed here and never falls
                    // through to a zone with the same code.
                    if (fixture!.Enabled)
                    {
                        instanceCodeToIds[code] = fixture.FixtureInstanceId;
                        resolved.Add(fixture.FixtureInstanceId);
                    }
                    continue;
                }
                // Zones with no enabled fixtures are left out of zoneFixtureIds.
                var zoneIds = ExpandZoneFixtures([code]);
                if (zoneIds.Count > 0)
                {
                    zoneFixtureIds ??= new Dictionary<string, List<int>>();
                    zoneFixtureIds[code] = zoneIds;
                    resolved.UnionWith(zoneIds);
                }
            }
            // The duration passes through unchanged. Resolved is in set order, not in the order of
            // the codes.
            return (resolved.ToList(), duration, zoneFixtureIds, instanceCodeToIds);
        }

        /// <summary>
        /// The enabled fixtures of the given fixture or zone codes, each once.
        /// </summary>
        private List<int> ExpandZoneFixtures(IEnumerable<string> codes)
        {
            var result = new HashSet<int>();
            foreach (var code in codes)
            {
                if (TryGetFixtureInstanceFromCode(code, out var fixture))
                {
                    if (fixture!.Enabled)
                    {
                        result.Add(fixture.FixtureInstanceId);
                    }
                    continue;
                }
                var zone = storageManager.GetZoneFromCode(code);
                if (zone == null)
                {
                    continue;
                }
                lock (lockObject)
                {
                    // The whole fixture set is scanned once for each zone code.
                    result.UnionWith(fixtures.Values.Where(f => f.Enabled && f.ZoneId == zone.ZoneId).Select(f => f.FixtureInstanceId));
                }
            }
            return result.ToList();
        }

        /// <summary>
        /// A state that carries its own intensity ownership (a restored snapshot) hands it to the
        /// fixtures it names.
        /// </summary>
        private void SetIntensityControlledBy(FixtureState destination)
        {
            // A state without its own intensity ownership leaves the current ownership untouched.
            if (destination.IntensityControlledBy == null)
            {
                return;
            }
            lock (lockObject)
            {
                RestoreCategoryState(destination.IntensityControlledBy, destination.IntensityPresetCodes, intensityControlledBy, intensityPresetCodes);
            }
        }

        /// <summary>
        /// Cancels the effect dimmer fades of the presets whose effects run on these fixtures.
        /// </summary>
        private void CancelEffectFadersForFixtures(List<int> fixtureInstanceIds)
        {
            List<string> presetCodes;
            lock (lockObject)
            {
                // Fixtures with no effect preset code are dropped, and a preset shared by several
                // fixtures is cancelled once.
                presetCodes = fixtureInstanceIds
                    .Select(id => fixtureEffectPresetCodes.GetValueOrDefault(id))
                    .Where(code => code != null)
                    .Distinct()
                    .ToList();
            }
            // Faders are cancelled after the lock is released.
            foreach (var presetCode in presetCodes)
            {
                portOperationManager.FixturePlayer.CancelFader(EffectFadeKey(presetCode));
            }
        }

        private void CancelDirectFadesForFixtures(List<int> fixtureInstanceIds)
        {
            foreach (var fixtureInstanceId in fixtureInstanceIds)
            {
                CancelDirectFade(fixtureInstanceId);
            }
        }

        /// <summary>
        /// Records the preset as the owner of its fixtures and of the effects it puts on them.
        /// </summary>
        private void SetActivePreset(int presetId, string presetCode, bool includesAllFixtures, List<int> fixtureInstanceIds, Dictionary<int, int> fixtureEffectInstances)
        {
            lock (lockObject)
            {
                foreach (var fixtureId in fixtureInstanceIds)
                {
                    // Modifier ownership goes to every listed fixture; effect ownership goes only
                    // to the fixtures that received an effect instance.
                    modifierControlledBy[fixtureId] = ControlledBy.Preset;
                    modifierPresetCodes[fixtureId] = presetCode;
                }
                foreach (var fixtureId in fixtureEffectInstances.Keys)
                {
                    effectControlledBy[fixtureId] = ControlledBy.Preset;
                    effectPresetCodes[fixtureId] = presetCode;
                }
            }
            log.LogDebug("Preset {PresetId} ({PresetCode}) active on {Count} fixtures{All}", presetId, presetCode,
                fixtureInstanceIds.Count, includesAllFixtures ? " (all)" : string.Empty);
            // Notifications run after the lock is released.
            NotifyActiveTempPresetCodes();
            SignalControlChanged();
        }

        /// <summary>
        /// Renders one frame: each enabled fixture's look (its modifier, run through its effect and
        /// the overlays) is written at each copy's channels into the fixture player's universes,
        /// scaled by the master, zone, preset and player dimmers and the copy's intensity trim.
        /// </summary>
        private void PlayFixtureChannels(long position, double dimmer)
        {
            var fixturePlayer = portOperationManager.FixturePlayer;
            lock (lockObject)
            {
                // The tick is read once per frame, so every trim overlay in this frame expires
                // against the same instant.
                overlayFrameTicks = Environment.TickCount64;
                DeliverScheduledEffectEvents(position);
                // A generator shared by several fixtures is advanced once per frame, not once per
                // fixture.
                foreach (var generator in fixtureEffects.Values.Distinct())
                {
                    generator.AdvanceToNextFrame();
                }

                // Without a storage manager the master counts as 1.0. For example, master 0.8 with
                // player dimmer 0.5 gives 0.4.
                var master = (storageManager?.CurrentServerState.MasterDimmer ?? 1.0) * dimmer;
                foreach (var (fixtureId, fixture) in fixtures)
                {
                    if (!fixture.Enabled
                        || !modifiers.TryGetValue(fixtureId, out var modifier)
                        || !profiles.TryGetValue(fixture.FixtureProfileId, out var profile))
                    {
                        continue;
                    }
                    var personality = profile.GetPersonality(fixture.Personality);
                    if (personality == null)
                    {
                        continue;
                    }

                    // The effect works on the scratch copies, so the stored modifier is never
                    // changed by it. The scratch objects are reused for every fixture, so the look
                    // is consumed within this iteration.
                    var look = modifier;
                    if (fixtureEffects.TryGetValue(fixtureId, out var effect))
                    {
                        effectOriginalScratch.CopyValuesFrom(modifier);
                        effectModifierScratch.CopyValuesFrom(modifier);
                        // A fixture with no effect dimmer of its own runs the effect at full, 1.0.
                        effect.Apply(effectOriginalScratch, effectModifierScratch, fixtureEffectDimmers.GetValueOrDefault(fixtureId, 1.0));
                        look = effectModifierScratch;
                    }
                    look = ApplyOverlays(fixtureId, look);

                    // For example, master 0.4, zone dimmer 0.5 and no intensity preset give 0.4 ×
                    // 0.5 × 1.0 = 0.2.
                    var scale = master
                        * (fixture.ZoneId is int zoneId ? GetZoneDimmer(zoneId) : 1.0)
                        * (intensityPresetCodes.GetValueOrDefault(fixtureId) is string presetCode ? GetPresetDimmer(presetCode) : 1.0);
                    // An expired overlay is ignored here but not removed; the stored copy trims
                    // apply again.
                    var trimOverlay = intensityTrimOverlays.TryGetValue(fixtureId, out var overlay) && overlay.ExpiresTimestamp > overlayFrameTicks
                        ? overlay.Weights
                        : null;
                    foreach (var slot in FixtureFootprint.Enumerate(fixture, personality))
                    {
                        // A copy beyond the overlay's length gets 1.0.
                        var trim = trimOverlay != null
                            ? (slot.CopyIndex < trimOverlay.Length ? trimOverlay[slot.CopyIndex] : 1.0)
                            : fixture.GetCopyTrim(slot.CopyIndex);
                        profile.PopulateDmxData(fixturePlayer.GetWriteBuffer(slot.CosmosId), slot.StartChannel, personality, look, scale * trim, fixture);
                        EffectLiveTap.Record(fixtureId, slot.CopyIndex, fixture.Copies, look, scale * trim);
                    }
                }
            }
        }

        /// <summary>
        /// Whether an ambient look may drive the fixture: nothing else holds it, or ambient does.
        /// </summary>
        private bool IsAmbientEligible(int fixtureInstanceId)
        {
            var controlledBy = modifierControlledBy.GetValueOrDefault(fixtureInstanceId, ControlledBy.None);
            // A Preset owner with no preset code counts as free for ambient.
            return controlledBy is ControlledBy.None or ControlledBy.Idle or ControlledBy.Ambient
                || (controlledBy == ControlledBy.Preset && modifierPresetCodes.GetValueOrDefault(fixtureInstanceId) == null);
        }

        /// <summary>
        /// Stores the ambient preset's look as each selected fixture's ambient driver, and hands the
        /// fixtures that ambient may drive to it.
        /// </summary>
        private void ApplyAmbientCore(Preset preset, FixtureState destination)
        {
            // Ambient storage never fades, so the duration is zero.
            var selection = ResolveFixtureSelection(destination, Milliseconds.Zero);
            var targets = BuildFixtureTargetModifiers(selection.Resolved, destination, selection.ZoneFixtureIds, destination.IsGlobal);
            var fixtureIdToZoneCode = BuildFixtureIdToZoneCodeMap(selection.ZoneFixtureIds);
            lock (lockObject)
            {
                foreach (var (fixtureId, modifier) in targets)
                {
                    var (hasIntensity, hasColor, hasCustom) = GetFixtureCategories(fixtureId, destination, fixtureIdToZoneCode);
                    // A fresh driver replaces any earlier one. Preset id and code are stamped only
                    // on the categories the state names, but all values are copied.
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
                    driver.IntensityModifier.Intensity = modifier.Intensity;
                    driver.ColorModifier.Red = modifier.Red;
                    driver.ColorModifier.Green = modifier.Green;
                    driver.ColorModifier.Blue = modifier.Blue;
                    driver.ColorModifier.Amber = modifier.Amber;
                    driver.ColorModifier.White = modifier.White;
                    driver.ColorModifier.CoolWhite = modifier.CoolWhite;
                    driver.ColorModifier.WarmWhite = modifier.WarmWhite;
                    driver.ColorModifier.UltraViolet = modifier.UltraViolet;
                    foreach (var kvp in modifier.Others)
                    {
                        driver.CustomModifier.SetValue(kvp.Key, kvp.Value);
                    }
                    ambientDrivers[fixtureId] = driver;

                    // A fixture held by another owner still keeps the stored driver, so a later
                    // release can restore this look.
                    if (IsAmbientEligible(fixtureId))
                    {
                        modifierControlledBy[fixtureId] = ControlledBy.Ambient;
                        modifierPresetCodes[fixtureId] = null;
                        ApplyAmbientDriverCategories(fixtureId, driver);
                    }
                }
            }
            log.LogDebug("Stored ambient state for {Count} fixtures from preset {PresetCode}", targets.Count, preset.Code);
            NotifyActiveAmbientPresetCodes();
            SignalControlChanged();
        }

        /// <summary>
        /// Brings the fixtures that ambient may drive to the state's look: faded over the duration
        /// (the task ends with the fade), or at once without one.
        /// </summary>
        private async Task ApplyFixtureStateAsync(Milliseconds? duration, FixtureState destination)
        {
            EnsureFixtureOutputRunning();
            var selection = ResolveFixtureSelection(destination, duration ?? Milliseconds.Zero);
            var targets = BuildFixtureTargetModifiers(selection.Resolved, destination, selection.ZoneFixtureIds, destination.IsGlobal);
            var faders = new List<FaderData>();
            var ambientIds = new List<int>();
            lock (lockObject)
            {
                foreach (var (fixtureId, target) in targets)
                {
                    // Fixtures held by another owner, or without a modifier, are skipped here and
                    // in the final landing below.
                    if (!IsAmbientEligible(fixtureId) || !modifiers.TryGetValue(fixtureId, out var current))
                    {
                        continue;
                    }
                    ambientIds.Add(fixtureId);
                    if (duration == null)
                    {
                        current.SetFrom(target);
                        continue;
                    }
                    var functions = GetFixtureFunctions(fixtureId);
                    // OPACITY is added so it fades together with the fixture's own functions
                    // before filtering.
                    functions.Add(FixtureFunctions.OPACITY.ToString().ToUpper());
                    FilterFadeableFixtureFunctions(functions);
                    faders.AddRange(current.GetFaderData(target, functions).Select(x => new FaderData(x.Start, x.End, x.Setter)));
                }
            }

            // A fade under the minimum builds no fader; the values land in the pass below.
            if (faders.Count > 0 && duration is Milliseconds fade && fade >= Consts.MinimumFadeDuration)
            {
                // Continuations run asynchronously, so the rest of this method does not run inline
                // inside the player's completion callback.
                var faded = new TaskCompletionSource(TaskCreationOptions.RunContinuationsAsynchronously);
                portOperationManager.FixturePlayer.AddFader("AMBIENT_IN", null, fade, faders, null, () => faded.TrySetResult());
                await faded.Task;
            }
            lock (lockObject)
            {
                // Values that were not faded land exactly on the look.
                foreach (var fixtureId in ambientIds)
                {
                    // Eligibility is checked again, since ownership can change during the fade; a
                    // fixture taken meanwhile keeps its new values.
                    if (IsAmbientEligible(fixtureId) && modifiers.TryGetValue(fixtureId, out var current))
                    {
                        current.SetFrom(targets[fixtureId]);
                    }
                }
            }
            SignalControlChanged();
        }

        /// <summary>
        /// After an ambient look is cleared, the fixtures it drove (and that nothing else took since)
        /// go back to black and to no owner.
        /// </summary>
        private void CleanupClearedAmbient(List<int> fixtureInstanceIds, string? presetCode)
        {
            lock (lockObject)
            {
                foreach (var fixtureId in fixtureInstanceIds)
                {
                    // A fixture given a new ambient driver since, or held by another owner, is
                    // left as it is.
                    if (ambientDrivers.ContainsKey(fixtureId) || !IsAmbientEligible(fixtureId))
                    {
                        continue;
                    }
                    if (modifiers.TryGetValue(fixtureId, out var modifier))
                    {
                        modifier.Reset();
                    }
                    modifierControlledBy[fixtureId] = ControlledBy.None;
                    modifierPresetCodes[fixtureId] = null;
                    SetAllCategoryControl(fixtureId, ControlledBy.None, presetCode: null);
                }
            }
            log.LogDebug("Ambient {PresetCode} cleared from {Count} fixtures", presetCode ?? "(all)", fixtureInstanceIds.Count);
            NotifyActiveAmbientPresetCodes();
            SignalControlChanged();
        }
    }
}
