using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Diagnostics;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// FixtureManager holds fixture profiles, fixture control state and presets,
    /// and schedules effect events; the output loop itself is run by the
    /// WelvaLio FixturePlayer.
    /// </summary>
    public partial class FixtureManager : IFixtureManager
    {
        volatile IReadOnlyDictionary<string, ColorPalette> colorPalettes = new Dictionary<string, ColorPalette>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Replace the color palette cache used when effect generators are built.
        /// </summary>
        public void SetColorPalettes(IEnumerable<ColorPalette> palettes)
        {
            // A fresh dictionary is built and then swapped in as a whole, so readers of the
            // volatile field see either the old or the new palette set, never a partial one.
            var snapshot = new Dictionary<string, ColorPalette>(StringComparer.OrdinalIgnoreCase);
            foreach (var palette in palettes)
            {
                // A later palette with the same code, in any letter case, replaces an earlier one.
                snapshot[palette.Code] = palette;
            }
            colorPalettes = snapshot;
        }

        /// <summary>
        /// Resolve a palette code against the palette cache.
        /// </summary>
        public ColorPalette GetColorPalette(string code)
        {
            // A null or empty code resolves to no palette rather than a lookup.
            if (string.IsNullOrEmpty(code)) return null;
            return colorPalettes.TryGetValue(code, out var palette) ? palette : null;
        }

        /// <summary>
        /// Build an effect generator wired to the palette cache.
        /// </summary>
        public EffectGenerator CreateEffectGenerator(Effect effect) =>
            EffectGenerator.CreateEffect(effect, GetColorPalette(effect.PaletteCode), log);

        /// <summary>
        /// Build an effect generator from its parts, resolving the colors
        /// against the given palette.
        /// </summary>
        public EffectGenerator CreateEffectGenerator(
            EffectGenerator.GeneratorType generator,
            Dictionary<string, double> parameters,
            List<string> colors,
            string paletteCode) =>
            EffectGenerator.CreateEffect(
                generator, parameters, colors, paletteCode, GetColorPalette(paletteCode), log);

        /// <summary>
        /// Fade the fixtures whose color is still held by this active preset
        /// to the preset's freshly resolved colors.
        /// </summary>
        public async Task RefreshPresetColorsAsync(Preset preset, Milliseconds? duration = null)
        {
            // Presets released at their end, and presets not active, keep no color hold to
            // refresh.
            if (preset.ReleaseAtEnd || !IsPresetActive(preset.Code)) return;
            var state = await ResolveEntriesAsync(preset.Entries);
            if (state.ColorModifiers == null || state.ColorModifiers.Count == 0) return;
            // Keys compare case-insensitively, so fixture codes differing only in case collapse
            // into one entry and the last modifier wins.
            var fixtureCodes = new Dictionary<string, ColorModifier>(StringComparer.OrdinalIgnoreCase);
            lock (lockObject)
            {
                foreach (var (fixtureCode, modifier) in state.ColorModifiers)
                {
                    var instance = storageManager.GetFixtureInstanceFromCode(fixtureCode);
                    // Only fixtures whose color is still held by this same preset are recolored; a
                    // fixture taken over by a header or another preset keeps its color.
                    if (instance != null
                        && colorControlledBy.TryGetValue(instance.FixtureInstanceId, out var heldBy)
                        && heldBy == ControlledBy.Preset
                        && colorPresetCodes.TryGetValue(instance.FixtureInstanceId, out var owner)
                        && owner == preset.Code)
                    {
                        fixtureCodes[fixtureCode] = modifier;
                    }
                }
            }
            // Returning here avoids starting a fade with nothing to fade.
            if (fixtureCodes.Count == 0) return;
            log.LogDebug("Palette change: recoloring {Count} fixtures of active preset {PresetCode}",
                fixtureCodes.Count, preset.Code);
            await FadeToStateAsync(duration, new FixtureState { ColorModifiers = fixtureCodes }, preset);
        }

        readonly object lockObject = new object();
        private readonly ILogger log;
        IStorageManager storageManager;
        IConfigManager configManager;
        readonly PortOperationManager portOperationManager;
        IReadOnlyList<string> lastNotifiedTempPresetCodes;
        int presetFadeCounter;
        readonly FixtureModifier effectModifierScratch = new FixtureModifier();
        readonly FixtureModifier effectOriginalScratch = new FixtureModifier();
        readonly Dictionary<int, FixtureProfile> profiles = new Dictionary<int, FixtureProfile>();
        readonly Dictionary<int, FixtureModifier> modifiers = new Dictionary<int, FixtureModifier>();
        readonly Dictionary<int, FixtureInstance> fixtures = new Dictionary<int, FixtureInstance>();
        readonly Dictionary<int, ControlledBy> modifierControlledBy = new Dictionary<int, ControlledBy>();
        readonly Dictionary<int, string> modifierPresetCodes = new Dictionary<int, string>();
        readonly Dictionary<int, ControlledBy> intensityControlledBy = new Dictionary<int, ControlledBy>();
        readonly Dictionary<int, string> intensityPresetCodes = new Dictionary<int, string>();
        readonly Dictionary<int, ControlledBy> colorControlledBy = new Dictionary<int, ControlledBy>();
        readonly Dictionary<int, string> colorPresetCodes = new Dictionary<int, string>();
        readonly Dictionary<int, ControlledBy> customControlledBy = new Dictionary<int, ControlledBy>();
        readonly Dictionary<int, string> customPresetCodes = new Dictionary<int, string>();
        readonly Dictionary<int, ControlledBy> effectControlledBy = new Dictionary<int, ControlledBy>();
        readonly Dictionary<int, string> effectPresetCodes = new Dictionary<int, string>();
        readonly Dictionary<int, EffectGenerator> fixtureEffects = new Dictionary<int, EffectGenerator>();
        readonly Dictionary<int, int> fixtureEffectIds = new Dictionary<int, int>();
        readonly Dictionary<int, string> fixtureEffectPresetCodes = new Dictionary<int, string>();
        readonly Dictionary<int, double> fixtureEffectDimmers = new Dictionary<int, double>();
        readonly Dictionary<int, (double[] Weights, long ExpiresTimestamp)> intensityTrimOverlays = new();
        readonly Dictionary<int, EffectGenerator> activeEffectGenerators = new Dictionary<int, EffectGenerator>();
        readonly Dictionary<int, IFader> activeDirectFades = new Dictionary<int, IFader>();
        readonly Dictionary<string, PresetFade> activePresetFades = new Dictionary<string, PresetFade>();
        readonly Dictionary<int, FixtureDriver> ambientDrivers = new Dictionary<int, FixtureDriver>();
        readonly ConcurrentDictionary<string, double> presetDimmers = new ConcurrentDictionary<string, double>();
        readonly AutoResetEvent fixtureControlChanged = new AutoResetEvent(false);
        readonly Queue<(Milliseconds Due, long Queued, Action<EffectGenerator> Deliver, int? TargetEffectId)> scheduledEffectEvents =
            new Queue<(Milliseconds, long, Action<EffectGenerator>, int?)>();
        public EffectLiveTap EffectLiveTap { get; } = new EffectLiveTap();
        readonly Dictionary<int, MusicDriver> musicDrivers = new Dictionary<int, MusicDriver>();
        readonly Dictionary<int, int> musicZoneGenerations = new Dictionary<int, int>();
        private IAudioTriggerManager audioTriggerManager;

        /// <summary>
        /// Overlay scratch reused by the frame loop.
        /// </summary>
        private readonly JalneTec.RalriTia.BusinessObject.FixtureModifier overlayScratch =
            new JalneTec.RalriTia.BusinessObject.FixtureModifier();

        private IMusicSignalManager musicSignalManager;

        public FixtureManager(ILogger<FixtureManager> logger, PortOperationManager portOperationManager, IConfigManager configManager)
        {
            log = logger;
            this.portOperationManager = portOperationManager;
            this.configManager = configManager;
        }

        public IStorageManager StorageManager { set => storageManager = value; }

        /// <summary>
        /// Connect a metronome so each beat is delivered to the active effect generators.
        /// </summary>
        public JalneTec.RalriTia.Interfaces.IMetronomeManager MetronomeManager
        {
            // Each assignment adds a subscription; the previous one is not disposed, so assigning
            // twice delivers each beat twice.
            set => value.Beats.Subscribe(beat =>
            {
                void OnBeat(EffectGenerator gen) => gen.OnBeat(beat.BeatNumber, beat.Bpm);
                // The beat's air timestamp lets a beat announced early be delivered on the frame
                // where it is heard.
                ScheduleEffectEvent(OnBeat, airTimestamp: beat.AirTimestamp);
            });
        }

        /// <summary>
        /// How many frames ahead of the stream clock an effect event is scheduled.
        /// </summary>
        private const int BeatSchedulingLeadFrames = 4;

        /// <summary>
        /// Connect an audio analysis host. Its triggers and audio frames are
        /// scheduled for delivery to the active effect generators.
        /// </summary>
        public IAudioTriggerManager AudioTriggerManager
        {
            set
            {
                audioTriggerManager = value;
                // Audio triggers and frames carry no air time, so they are due only the fixed lead
                // ahead.
                value.Triggers.Subscribe(trigger => ScheduleEffectEvent(gen =>
                    gen.DeliverAudioTrigger(trigger.Strength, trigger.Onset, trigger.LowOnset, trigger.LowOnsetStrength)));
                value.Frames.Subscribe(frame => ScheduleEffectEvent(gen => gen.OnAudioFrame(frame)));
            }
        }

        public IMusicSignalManager MusicSignalManager
        {
            set
            {
                musicSignalManager = value;
                // A null manager is stored but not subscribed to, so music events stop reaching
                // generators only if the earlier subscription is gone.
                if (value != null)
                    value.Events.Subscribe(musicEvent => ScheduleEffectEvent(
                        gen => gen.OnMusicEvent(musicEvent.Kind, musicEvent.Activity)));
            }
        }

        /// <summary>
        /// Schedule an effect event a few frames past the current stream time,
        /// or later when the event carries its own air time further ahead.
        /// When the output path has no stream clock the event is delivered
        /// immediately.
        /// </summary>
        void ScheduleEffectEvent(Action<EffectGenerator> deliver, int? targetEffectId = null,
            long airTimestamp = 0L)
        {
            var fixturePlayer = portOperationManager.FixturePlayer;
            var currentStreamTime = fixturePlayer.CurrentStreamTimeMS;
            lock (lockObject)
            {
                if (currentStreamTime is Milliseconds now)
                {
                    // The event is due a fixed lead of frames past the stream clock, e.g. with a
                    // 25 ms period and a lead of 4 it is due 100 ms after now, so the render loop
                    // can place it on a frame it has not yet sent.
                    var due = now + fixturePlayer.PeriodMS * BeatSchedulingLeadFrames;
                    if (airTimestamp != 0L)
                    {
                        // Stopwatch ticks are converted to milliseconds by dividing by
                        // Stopwatch.Frequency; a negative correction means the air time has
                        // already passed and the lead alone is used.
                        var correction = Milliseconds.FromMS(
                            (airTimestamp - Stopwatch.GetTimestamp()) * 1000.0 / Stopwatch.Frequency);
                        if (correction > fixturePlayer.PeriodMS * BeatSchedulingLeadFrames)
                        {
                            // The air time lies beyond the lead, so schedule the event there.
                            due = now + correction;
                        }
                    }
                    scheduledEffectEvents.Enqueue((due, Stopwatch.GetTimestamp(), deliver, targetEffectId));
                }
                else
                {
                    // Without a stream clock nothing would drain the queue, so the event is
                    // delivered at once, still under the lock that guards the generator maps.
                    DeliverEffectEvent(deliver, targetEffectId);
                }
            }
        }

        void DeliverEffectEvent(Action<EffectGenerator> deliver, int? targetEffectId)
        {
            // A targeted event that finds no active generator with that id is dropped, not
            // broadcast.
            if (targetEffectId is int effectId)
            {
                if (activeEffectGenerators.TryGetValue(effectId, out var generator))
                {
                    deliver(generator);
                }
                return;
            }

            foreach (var generator in activeEffectGenerators.Values)
            {
                deliver(generator);
            }
        }

        /// <summary>
        /// Deliver the scheduled events that are due by the next frame,
        /// called from the render loop before the next frame is rendered.
        /// </summary>
        void DeliverScheduledEffectEvents(long nextFramePosition)
        {
            // Callers must hold lockObject, since the queue and the generator maps are shared with
            // ScheduleEffectEvent.
            if (scheduledEffectEvents.Count == 0) return;
            var fixturePlayer = portOperationManager.FixturePlayer;
            // The next frame's time is its position times the frame period, e.g. position 400 at
            // 25 ms is 10000 ms.
            var currentFrameTime = fixturePlayer.PeriodMS * nextFramePosition;
            var streamNow = fixturePlayer.CurrentStreamTimeMS;
            var eventTime = EffectEventAirTime(currentFrameTime, streamNow);
            // Lag is measured as stream time minus the next frame's time, so only a render loop
            // that has fallen behind the clock is logged.
            if (streamNow is Milliseconds recordedNow && recordedNow - currentFrameTime > RenderLagWorthLogging)
                NoteRenderLag(recordedNow - currentFrameTime);
            while (scheduledEffectEvents.Count > 0)
            {
                var (due, queued, deliver, targetEffectId) = scheduledEffectEvents.Peek();

                // Events queued more than two seconds ago are dropped; events
                // due implausibly far ahead of the clock are delivered now.
                var fromHistory = Stopwatch.GetTimestamp() - queued > 2 * Stopwatch.Frequency;
                var mismatched = due - eventTime > MaxEffectEventLead;
                // The queue is in enqueue order, not due order, so delivery stops at the first
                // event not yet due even if a later one is; an event with a larger air-time
                // correction can hold back beats queued after it.
                if (due > eventTime && !fromHistory && !mismatched) break;

                scheduledEffectEvents.Dequeue();
                // Dropped stale events are removed without delivery and without counting as a
                // clock mismatch.
                if (!fromHistory)
                {
                    if (mismatched) NoteEffectClockMismatch(due - eventTime);
                    DeliverEffectEvent(deliver, targetEffectId);
                }
            }
        }

        /// <summary>
        /// The time against which an effect event's due time is judged:
        /// the next frame's time, or the stream clock when that is already
        /// past it.
        /// </summary>
        internal static Milliseconds EffectEventAirTime(
            Milliseconds nextFrameMS, Milliseconds? streamNow) =>
            streamNow is Milliseconds now && now > nextFrameMS ? now : nextFrameMS;

        /// <summary>
        /// Log, at most every ten seconds, that the render loop runs behind
        /// the stream clock.
        /// </summary>
        void NoteRenderLag(Milliseconds behind)
        {
            var now = Stopwatch.GetTimestamp();
            if (now - lastRenderLagLog < 10 * Stopwatch.Frequency) return;
            log.LogDebug("Fixture render loop is {BehindMS:N0} ms behind real time", behind.InternalValue);
            lastRenderLagLog = now;
        }
        long lastRenderLagLog;
        long lastEffectClockMismatchLog;
        int effectClockMismatches;

        /// <summary>
        /// A due time was further ahead of the clocks than any plausible
        /// offset, so the event was delivered at once. The counter carries
        /// how many since the last report.
        /// </summary>
        void NoteEffectClockMismatch(Milliseconds ahead)
        {
            effectClockMismatches++;
            var now = Stopwatch.GetTimestamp();
            if (now - lastEffectClockMismatchLog < 10 * Stopwatch.Frequency) return;
            log.LogDebug(
                "Effect events were due {AheadMS:N0} ms past the next frame: the stream clock and the frame position disagree, so {Count} events were delivered at once",
                ahead.InternalValue, effectClockMismatches);
            lastEffectClockMismatchLog = now;
            effectClockMismatches = 0;
        }

        /// <summary>
        /// Fire an external trigger into one effect, or into all active
        /// effects when no effect id is given.
        /// </summary>
        public void FireEffectStep(int? effectId, double strength)
        {
            // Output is restarted first so the trigger has a running frame loop to be delivered
            // on.
            EnsureFixtureOutputRunning();
            log.LogDebug("External effect trigger, effect id {EffectId}, strength {Strength}", effectId, strength);
            ScheduleEffectEvent(gen => gen.OnExternalTrigger(strength), effectId);
        }

        /// <summary>
        /// Tell the audio analysis host whether any running effect needs its
        /// analysis, provided the feature is licensed.
        /// </summary>
        void UpdateAudioTriggerDemand()
        {
            if (audioTriggerManager == null) return;
            bool wantsAudio;
            lock (lockObject)
            {
                // Both generators of presets and per-fixture effects count, so analysis stays on
                // while either needs it.
                wantsAudio = activeEffectGenerators.Values.Any(g => g.WantsAudioAnalysis)
                    || fixtureEffects.Values.Any(g => g.WantsAudioAnalysis);
            }
            // Demand is never raised without the audio analysis license, even if an effect asks
            // for it.
            if (wantsAudio && !LicenseTiers.IsLicensed(configManager, LicensedFeature.AudioAnalysis))
                wantsAudio = false;
            audioTriggerManager.SetDemand(wantsAudio);
        }

        /// <summary>
        /// Lowest strobe rate, in Hz.
        /// </summary>
        public const double MinStrobeRateHz = 0.5;

        const int MusicEffectSlotBase = -1000;

        private double MasterDimmer
        {
            get => storageManager.CurrentServerState.MasterDimmer;
            set => storageManager.CurrentServerState.MasterDimmer = value;
        }

        /// <summary>
        /// Dimmer of a zone, defaulting to 1.
        /// </summary>
        public double GetZoneDimmer(int zoneId) =>
            storageManager.CurrentServerState.GetZoneDimmer(zoneId, 1.0);

        public void SetZoneDimmer(int zoneId, double value) =>
            storageManager.CurrentServerState.SetZoneDimmer(zoneId, value);

        public void UpdateFixtureProfile(FixtureProfile fixtureProfile)
        {
            lock (lockObject)
            {
                profiles[fixtureProfile.FixtureProfileId] = fixtureProfile;
            }
        }

        public void RemoveFixtureProfile(int fixtureProfileId)
        {
            lock (lockObject)
            {
                profiles.Remove(fixtureProfileId);
            }
        }

        const string BlinderFadeKey = "BLINDER";

        BlinderOverlay blinder;
        double blinderLevel;

        StrobeOverlay strobe;

        /// <summary>
        /// One overlay timestamp for a frame pass, shared across fixtures.
        /// </summary>
        long overlayFrameTicks;

        /// <summary>
        /// Highest strobe rate, in Hz.
        /// </summary>
        public const double MaxStrobeRateHz = 25.0;

        public WaitHandle FixtureControlChangedHandle => fixtureControlChanged;

        public void SignalFixtureControlChanged()
        {
            SignalControlChanged();
        }

        /// <summary>
        /// Wake the output loop after changing fixture state (modifier hold/release).
        /// The event is auto-reset, so a burst of changes coalesces into one wake.
        /// </summary>
        void SignalControlChanged()
        {
            // Masks are rebuilt before the wake so the output loop sees the new control set on
            // that wake.
            UpdateControlledChannelMasks();
            fixtureControlChanged.Set();
        }

        /// <summary>
        /// Restart the parked fixture output when a fixture action needs it,
        /// unless output is muted or the recorder is active.
        /// </summary>
        void EnsureFixtureOutputRunning()
        {
            var fixturePlayer = portOperationManager.FixturePlayer;
            // Nothing is restarted when output is running or no fixture is enabled to send.
            if (!fixturePlayer.IsPaused || !fixturePlayer.HasAnyEnabledFixtures)
                return;
            if (storageManager == null || storageManager.CurrentServerState.OutputMute)
                return;
            // The recorder renders with its own player while the fixture player is
            // parked: restarting here would spawn a second send thread feeding the
            // same buffers the recorder reads.
            if (portOperationManager.IsRecorderActive)
                return;
            log.LogDebug("Fixture action while fixture output is parked, restarting output");
            portOperationManager.RestartOutput();
        }

        bool IsActivelyControlled(int fixtureInstanceId)
        {
            // Only header and preset control count; any other holder leaves the fixture's channels
            // unmarked.
            bool Elevated(Dictionary<int, ControlledBy> dict, int id) =>
                dict.GetValueOrDefault(id, ControlledBy.None) is ControlledBy.Header or ControlledBy.Preset;
            return Elevated(modifierControlledBy, fixtureInstanceId)
                || Elevated(intensityControlledBy, fixtureInstanceId)
                || Elevated(colorControlledBy, fixtureInstanceId)
                || Elevated(customControlledBy, fixtureInstanceId)
                || Elevated(effectControlledBy, fixtureInstanceId);
        }

        void UpdateControlledChannelMasks()
        {
            var masks = new Dictionary<int, bool[]>();
            lock (lockObject)
            {
                // Fixtures that are disabled, uncontrolled, or lack a profile or personality mark
                // no channels.
                foreach (var (_, fixtureInstance) in fixtures)
                {
                    if (!fixtureInstance.Enabled || !IsActivelyControlled(fixtureInstance.FixtureInstanceId))
                        continue;
                    if (!profiles.TryGetValue(fixtureInstance.FixtureProfileId, out var fixtureProfile))
                        continue;
                    var personality = fixtureProfile.GetPersonality(fixtureInstance.Personality);
                    if (personality == null) continue;
                    // A multi-part instance owns every channel of every part, on
                    // the cosmos its part points at.
                    foreach (var slot in FixtureFootprint.Enumerate(fixtureInstance, personality))
                    {
                        if (!masks.TryGetValue(slot.CosmosId, out var mask))
                        {
                            mask = new bool[512];
                            masks.Add(slot.CosmosId, mask);
                        }
                        // Channels are 1-based and clamped to the 512-slot universe, e.g. start
                        // 510 to end 520 marks indices 509 to 511.
                        var start = Math.Max(slot.StartChannel - 1, 0);
                        var end = Math.Min(slot.EndChannel, 512);
                        for (int i = start; i < end; i++)
                            mask[i] = true;
                    }
                }
            }
            // The masks are handed over outside the lock; a whole new set replaces the previous
            // one.
            portOperationManager.FixturePlayer.SetControlledChannels(masks);
        }
    }
}
