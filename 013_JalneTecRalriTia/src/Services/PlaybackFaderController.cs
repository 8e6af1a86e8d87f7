using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Controls the continuous actions that a playback fader or a playback encoder sets going: presets,
    /// cues and sounds (ADR 67). On a Satellite the requests are forwarded to the Main Unit, which runs them
    /// and reports their status. The levels that can be read are broadcast on their own to every connection.
    /// </summary>
    public class PlaybackFaderController : IPlaybackFaderController
    {
        private readonly ILogger log;
        private readonly IStorageManager storageManager;
        private readonly IFixtureManager fixtureManager;
        private readonly PortOperationManager portOperationManager;
        private readonly IAudioManager audioManager;
        private readonly IHubContext<ConnectionHub> hubContext;
        private readonly PlaybackFaderRemote remote;

        private Dictionary<(ContinuousActionTarget target, string code), PlaybackFaderTarget> catalog;
        private Task<Dictionary<(ContinuousActionTarget target, string code), PlaybackFaderTarget>> catalogLoad;
        private int catalogVersion;
        private readonly object catalogLock = new object();

        private readonly PlaybackFaderStates states = new PlaybackFaderStates();
        private readonly Subject<bool> levelChanged = new Subject<bool>();
        private readonly Subject<bool> statusChanged = new Subject<bool>();
        private Dictionary<string, double> lastLevels = new Dictionary<string, double>();
        private Dictionary<string, double> lastHeld = new Dictionary<string, double>();

        public PlaybackFaderController(
            ILogger<PlaybackFaderController> logger,
            IStorageManager storageManager,
            IFixtureManager fixtureManager,
            PortOperationManager portOperationManager,
            IAudioManager audioManager,
            IHubContext<ConnectionHub> hubContext,
            IConfigManager configManager,
            IServerOperations serverOperations,
            ILinkedUnitClientTransport connectionTransport)
        {
            log = logger;
            this.storageManager = storageManager;
            this.fixtureManager = fixtureManager;
            this.portOperationManager = portOperationManager;
            this.audioManager = audioManager;
            this.hubContext = hubContext;

            // Presets, cues or sounds were changed: the catalogue must be loaded again.
            this.storageManager.EntityCatalogUpdated.Subscribe(changed => ResetCatalog());

            if (configManager.RunsAsSatellite)
            {
                // A Satellite has neither Port Operation Managers nor an Audio Manager: what this unit holds
                // is forwarded to the Main Unit, which makes them and reports what they do (ADR 67).
                remote = new PlaybackFaderRemote(
                    (target, code, level, origin, loop) => configManager.RoutesToMainUnit
                        ? serverOperations.ApplyPlaybackFader(target, code, level, origin, loop)
                        : Task.CompletedTask,
                    logger);
                connectionTransport.PlaybackFaderStatusUpdated.Subscribe(status =>
                {
                    // The report is stored before it is published, so CurrentStatus and the
                    // message sent agree.
                    remote.SetStatus(status);
                    PublishRemoteStatusAsync();
                });
                // Any change in the connection makes the catalogue stale. On a disconnect the last
                // report from the Main Unit is cleared and the empty status is sent on, so clients
                // do not show levels nobody holds.
                connectionTransport.Connected.Subscribe(connected => { ResetCatalog(); if (connected != true) { remote.Clear(); PublishRemoteStatusAsync(); } });
                // A Satellite never broadcasts from its own state: status comes only from the Main
                // Unit.
                return;
            }

            // The levels that can be read change when something else changes them: on demand is enough.
            var updated = Observable.Merge(
                storageManager.CurrentStateChanged.Select(_ => true),
                storageManager.FixtureControlStateChanged,
                portOperationManager.OperationStatus.Select(_ => true),
                levelChanged,
                Observable.Interval(TimeSpan.FromSeconds(1)).Where(_ => lastLevels.Count > 0).Select(_ => true)).SampleOnDemand(TimeSpan.FromMilliseconds(250));
            updated.Subscribe(changed => BroadcastStatusAsync());
        }

        /// <summary>
        /// The catalogue held here is out of date and is loaded again when next needed.
        /// </summary>
        void ResetCatalog()
        {
            lock (catalogLock)
            {
                catalog = null;
                catalogLoad = null;
                catalogVersion++;
            }
        }

        /// <summary>
        /// Passes the Main Unit's report on without any local work to every client connected to this unit (ADR 67).
        /// </summary>
        private async Task PublishRemoteStatusAsync()
        {
            try
            {
                statusChanged.OnNext(true);
                var status = remote.Status;
                await hubContext.Clients.All.SendAsync("PlaybackFaderStatus", new { levels = status.Levels, held = status.Held });
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Playback faders: unable to pass on the Main Unit's status: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// The levels that can be read and the levels that are currently held - the same report the
        /// clients receive event by event. On a Satellite it is what the Main Unit reported last (ADR 67).
        /// </summary>
        public PlaybackFaderStatus CurrentStatus => remote != null
            ? remote.Status
            : new PlaybackFaderStatus { Levels = new Dictionary<string, double>(lastLevels), Held = new Dictionary<string, double>(lastHeld) };

        /// <summary>
        /// Only these three kinds are driven by this controller.
        /// </summary>
        public static bool IsPlaybackTarget(ContinuousActionTarget target)
            => target == ContinuousActionTarget.PresetFader || target == ContinuousActionTarget.CueFader || target == ContinuousActionTarget.SoundPlayer;

        /// <summary>
        /// What to do with the level a controller asks for, read against where that controller is currently - the
        /// latching of ADR 67 - and with what the item is like at the moment of the call rather than when the
        /// list was last loaded.
        /// </summary>
        public void Apply(ContinuousActionTarget target, string code, double level, string origin, int loop = 1)
        {
            // Negative loop counts become zero before they are passed on, both locally and to the
            // Main Unit.
            if (remote != null) remote.Apply(target, code, level, origin, Math.Max(0, loop));
            else ApplyAsync(target, code, level, origin, Math.Max(0, loop));
        }

        /// <summary>
        /// What the item a controller was last driving holds now - the latch a potentiometer grabs onto by, and
        /// the position a new controller is shown where it has no travel. Null when the target, or the item, is
        /// not there.
        /// </summary>
        public double? Read(ContinuousActionTarget target, string code)
        {
            var item = Find(target, code);
            if (item == null) return null;
            if (remote != null) return remote.Read(item.Key);
            // A running item reports its live level; otherwise the level held by the fader state,
            // and 0 when neither exists.
            return ReadLevel(item) ?? states.HeldLevel(item.Key) ?? 0d;
        }

        public IObservable<bool> StatusChanged => statusChanged.AsObservable();

        public bool IsRunning(ContinuousActionTarget target, string code)
        {
            var item = Find(target, code);
            if (item == null) return false;
            if (remote != null) return remote.IsRunning(item.Key);
            // Running means the item reports a level now, not that the fader state holds one.
            return ReadLevel(item) != null;
        }

        public async Task<IReadOnlyList<PlaybackFaderTarget>> GetTargetsAsync()
            => (await GetCatalogAsync()).Values.ToList();

        private async Task ApplyAsync(ContinuousActionTarget target, string code, double level, string origin, int loop)
        {
            try
            {
                // Codes are matched without regard to case: keys are kept upper-cased by Add and
                // looked up the same way.
                var item = (await GetCatalogAsync()).GetValueOrDefault((target, code.ToUpperInvariant()));
                if (item == null)
                {
                    log.LogDebug("Playback fader {Target} {Code}: not found", target, code);
                    return;
                }
                var key = item.Key;
                // The step depends on whether the item is running now. This is what lets a fader
                // latch instead of jumping, so ReadLevel must be asked before any start or stop.
                var level_ = states.Next(key, level, ReadLevel(item) != null);
                if (level_.Step == PlaybackFaderStep.Start)
                {
                    log.LogInformation("Playback fader starts {Target} {Code} at {Level:P0} ({Origin})", target, item.Code, level_.Level, origin);
                    try { await StartAsync(item, level_.Level, loop); }
                    catch (Exception ex) { log.LogWarning(ex, "Playback fader failed to start {Target} {Code}: {Message}", target, item.Code, ex.Message); }
                    // It counts as running only if it is: a preset that had already finished runs no fade, so keeping the
                    // state would never let go of the fader (ADR 67).
                    var started = false;
                    // Whatever happens while reading, CompleteStart always runs, so the start in
                    // progress is never left open in the state and later moves are not queued for
                    // ever.
                    try { started = ReadLevel(item) != null; }
                    finally { level_ = states.CompleteStart(key, started); }
                }
                // Queued moves change nothing yet, so only the other steps ask for a new
                // broadcast.
                if (level_.Step != PlaybackFaderStep.Queue) levelChanged.OnNext(true);
                switch (level_.Step)
                {
                    case PlaybackFaderStep.SetLevel:
                        SetLevel(item, level_.Level);
                        break;
                    case PlaybackFaderStep.Stop:
                        log.LogInformation("Playback fader stops {Target} {Code} ({Origin})", target, item.Code, origin);
                        Stop(item);
                        break;
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Playback fader {Target} {Code} failed: {Message}", target, code, ex.Message);
            }
        }

        /// <summary>
        /// Goes through every item that can be read and sends out what changed since what was last sent.
        /// </summary>
        private async Task BroadcastStatusAsync()
        {
            try
            {
                var items = await GetCatalogAsync();
                var levels = new Dictionary<string, double>();
                var held = new Dictionary<string, double>();
                foreach (var item in items.Values)
                {
                    var level = ReadLevel(item);
                    // Levels are rounded to three places so that tiny changes in a fade do not
                    // count as a change and trigger a message. An item appears in levels or in
                    // held, never in both.
                    if (level != null) levels[item.Key] = Math.Round(level.Value, 3);
                    else if (states.HeldLevel(item.Key) is { } heldLevel) held[item.Key] = Math.Round(heldLevel, 3);
                }
                // Nothing is sent while neither map differs from what was last sent.
                if (SameLevels(levels, lastLevels) && SameLevels(held, lastHeld)) return;
                lastLevels = levels;
                lastHeld = held;
                statusChanged.OnNext(true);
                await hubContext.Clients.All.SendAsync("PlaybackFaderStatus", new { levels, held });
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Playback faders: unable to send the status: {Message}", ex.Message);
            }
        }

        private static bool SameLevels(Dictionary<string, double> current, Dictionary<string, double> last)
            => current.Count == last.Count && current.All(x => last.TryGetValue(x.Key, out var previous) && previous == x.Value);

        /// <summary>
        /// What the preset, the cue or the sound is currently doing - the level, or null if it is not running.
        /// Each is asked at the moment, not from a list loaded when the page opened, so it keeps up with what the
        /// site does on other devices (ADR 67).
        /// </summary>
        private double? ReadLevel(PlaybackFaderTarget item)
        {
            switch (item.Target)
            {
                case ContinuousActionTarget.PresetFader:
                    if (!fixtureManager.IsPresetActive(item.Code)) return null;
                    // The fader position is the preset's current dimmer relative to its stored dimmer.
                    return item.StoredDimmer > 0 ? Math.Clamp(fixtureManager.GetPresetDimmer(item.Code) / item.StoredDimmer, 0d, 1d) : 1d;
                case ContinuousActionTarget.CueFader:
                    return portOperationManager.GetCueFaderLevel(item.Id);
                case ContinuousActionTarget.SoundPlayer:
                    // A player that is fading out is left aside, so a sound on its way out does
                    // not count as running. When several remain, the first one gives the level.
                    return audioManager.GetStandaloneSoundPlayers(item.Id).FirstOrDefault(x => !x.IsFadingOut)?.FaderLevel;
                default:
                    return null;
            }
        }

        private async Task StartAsync(PlaybackFaderTarget item, double level, int loop)
        {
            switch (item.Target)
            {
                case ContinuousActionTarget.PresetFader:
                    // The preset starts at the fader's share of its stored dimmer.
                    await storageManager.FadeToPreset(item.Id, Milliseconds.Zero, false, 1.0, level * item.StoredDimmer);
                    break;
                case ContinuousActionTarget.CueFader:
                    await storageManager.PlayCue(item.Id, loop, Milliseconds.Zero, Milliseconds.Zero, 0, false, null, level);
                    break;
                case ContinuousActionTarget.SoundPlayer:
                    await storageManager.PlaySound(item.Id, loop, Milliseconds.Zero, Milliseconds.Zero, null, false, null, level);
                    break;
            }
        }

        private void SetLevel(PlaybackFaderTarget item, double level)
        {
            switch (item.Target)
            {
                case ContinuousActionTarget.PresetFader:
                    fixtureManager.FadePresetDimmer(item.Code, Milliseconds.Zero, level * item.StoredDimmer);
                    break;
                case ContinuousActionTarget.CueFader:
                    portOperationManager.SetCueFaderLevel(item.Id, level);
                    break;
                case ContinuousActionTarget.SoundPlayer:
                    // Every standalone player of the sound follows the fader, including one that
                    // is fading out.
                    foreach (var player in audioManager.GetStandaloneSoundPlayers(item.Id)) player.FaderLevel = level;
                    break;
            }
        }

        private void Stop(PlaybackFaderTarget item)
        {
            switch (item.Target)
            {
                case ContinuousActionTarget.PresetFader:
                    fixtureManager.StopPreset(item.Code, Milliseconds.Zero);
                    break;
                case ContinuousActionTarget.CueFader:
                    portOperationManager.StopDirectCue(item.Id);
                    break;
                case ContinuousActionTarget.SoundPlayer:
                    foreach (var player in audioManager.GetStandaloneSoundPlayers(item.Id)) player.StopPlayback();
                    break;
            }
        }

        /// <summary>
        /// The item that a controller refers to, found in the loaded catalogue. While the catalogue is not
        /// loaded, loading it starts and null is returned.
        /// </summary>
        private PlaybackFaderTarget Find(ContinuousActionTarget target, string code)
        {
            Dictionary<(ContinuousActionTarget target, string code), PlaybackFaderTarget> loaded;
            lock (catalogLock) loaded = catalog;
            // Starts the load without waiting for it, so Read and IsRunning answer at once. Until
            // the catalogue is there they return null or false rather than block.
            if (loaded == null) { GetCatalogAsync(); return null; }
            return loaded.GetValueOrDefault((target, code.ToUpperInvariant()));
        }

        private Task<Dictionary<(ContinuousActionTarget target, string code), PlaybackFaderTarget>> GetCatalogAsync()
        {
            lock (catalogLock)
            {
                if (catalog != null) return Task.FromResult(catalog);
                // The load is shared by every caller until it finishes. It carries the version it
                // was started for, so a reset made while it runs keeps its result from becoming
                // the catalogue.
                catalogLoad ??= LoadCatalogAsync(catalogVersion);
                return catalogLoad;
            }
        }

        private async Task<Dictionary<(ContinuousActionTarget target, string code), PlaybackFaderTarget>> LoadCatalogAsync(int version)
        {
            // Yields first so that the lock in GetCatalogAsync is released before any storage work
            // starts, and the task is stored before it can complete.
            await Task.Yield();
            var result = new Dictionary<(ContinuousActionTarget target, string code), PlaybackFaderTarget>();
            try
            {
                foreach (var preset in await storageManager.ListPresets(false))
                    Add(result, new PlaybackFaderTarget(ContinuousActionTarget.PresetFader, preset.PresetId, preset.Code, preset.Name, preset.Dimmer, string.IsNullOrWhiteSpace(preset.SceneColor) ? null : preset.SceneColor.Trim(), false));
                foreach (var cue in await storageManager.ListCues(false))
                    Add(result, new PlaybackFaderTarget(ContinuousActionTarget.CueFader, cue.CueId, cue.Code, cue.Name, cue.Dimmer, null, cue.SoundId != null));
                foreach (var sound in await storageManager.ListSounds(false))
                    Add(result, new PlaybackFaderTarget(ContinuousActionTarget.SoundPlayer, sound.SoundId, sound.Code, sound.Name, 1d, null, true));
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Playback faders: unable to load presets, cues and sounds: {Message}", ex.Message);
                // A failed load is forgotten only if no reset came in between, so the next call
                // tries again. Callers still get the partial or empty result for this round.
                lock (catalogLock) { if (catalogVersion == version) catalogLoad = null; }
                return result;
            }
            // A result loaded before the last reset is handed to its own callers but not kept, so
            // a catalogue from before a change is never cached.
            lock (catalogLock) { if (catalogVersion == version) catalog = result; }
            return result;
        }

        private static void Add(Dictionary<(ContinuousActionTarget target, string code), PlaybackFaderTarget> catalog, PlaybackFaderTarget item)
        {
            // Items without a code cannot be addressed and are left out. With duplicate codes of
            // one kind the first loaded stays, so order matters: presets, then cues, then sounds.
            if (!string.IsNullOrEmpty(item.Code)) catalog.TryAdd((item.Target, item.Code.ToUpperInvariant()), item);
        }
    }
}
