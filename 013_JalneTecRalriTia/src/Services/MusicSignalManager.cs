/*
 * Turns the audio trigger manager's analysis frames into streams of music states, music events and
 * beat grids. The constructor subscribes OnFrame to the frame stream once. Each frame runs through
 * the tracker, which gets an empty frame while input is not started. The result is stored as the
 * current snapshot under a lock, and then the beat grid and any events are published. The state is
 * published on a change, or every 100 ms otherwise. MeasureRoomAsync shares flags and a level list
 * with OnFrame under a second lock, collects one tracker level per frame for a set time, and puts
 * the silence floor 6 dB above the 95th percentile of those levels.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// The processed music signal for every consumer. Subscribes to the single sample-frame
    /// source (IAudioTriggerManager.Frames), runs the MusicSignalTracker on each frame, and
    /// publishes a MusicState (on change, or as a keep-alive every 100 ms), the MusicEvents and
    /// the beat grid.
    ///
    /// The silence floor is measured from the room, not learned.
    /// </summary>
    public sealed class MusicSignalManager : IMusicSignalManager, IDisposable
    {
        /// <summary>
        /// This is the keep-alive period. With no state, band or beat-lock change, a state is still
        /// published once at least 0.1 s has passed since the last one.
        /// </summary>
        private const double PublishIntervalSeconds = 0.1;

        private readonly ILogger log;
        private readonly IAudioTriggerManager audioTriggerManager;
        private readonly MusicSignalTracker tracker = new MusicSignalTracker();
        private readonly Subject<MusicState> statesSubject = new Subject<MusicState>();
        private readonly Subject<MusicEvent> eventsSubject = new Subject<MusicEvent>();
        private readonly Subject<AudioBeatGrid> beatGridsSubject = new Subject<AudioBeatGrid>();
        private readonly IDisposable subscription;
        /// <summary>
        /// currentLock guards only current, which Current reads from other threads; measureLock
        /// guards the measuring flags and the level list that MeasureRoomAsync and OnFrame both
        /// touch.
        /// </summary>
        private readonly object currentLock = new object();
        private readonly object measureLock = new object();
        private MusicState current;
        /// <summary>
        /// Negative infinity makes the first frame always pass the keep-alive test, so that frame's
        /// state is published.
        /// </summary>
        private double lastPublish = double.NegativeInfinity;
        /// <summary>
        /// Set after a failed frame, so that a run of failures logs one warning until a frame
        /// succeeds again.
        /// </summary>
        private bool faulted;
        private bool measuring;
        private bool measureInterrupted;
        private List<double> measureLevels = new List<double>();
        /// <summary>
        /// The previous frame's beat-lock flag, compared on each frame to detect lock and unlock
        /// edges.
        /// </summary>
        private bool beatLocked;

        public MusicSignalManager(ILogger<MusicSignalManager> logger, IAudioTriggerManager audioTriggerManager)
        {
            this.log = logger;
            this.audioTriggerManager = audioTriggerManager;
            // Seeds current with a not-listening snapshot, so Current has a value before the first
            // frame arrives.
            this.current = tracker.Snapshot(false);
            // The one subscription to the analysis pipeline; all signal consumers attach to this
            // manager and stay unaware of each other.
            subscription = audioTriggerManager.Frames.Subscribe(OnFrame);
        }

        /// <inheritdoc />
        public IObservable<MusicState> States => statesSubject.AsObservable();

        /// <inheritdoc />
        public IObservable<MusicEvent> Events => eventsSubject.AsObservable();

        /// <inheritdoc />
        public IObservable<AudioBeatGrid> BeatGrids => beatGridsSubject.AsObservable();

        /// <inheritdoc />
        public MusicState Current
        {
            get
            {
                var input = audioTriggerManager.State;
                // Stopped or muted input reports a fixed silent state stamped with the current
                // time, whatever the tracker last saw.
                if (input == AudioTriggerStates.Stopped || input == AudioTriggerStates.Muted)
                    return new MusicState(0.0, MusicEnergyBands.Silence, MusicStates.Silence, false, DateTimeOffset.UtcNow, 0.0, default(BeatGrid));
                lock (currentLock)
                {
                    var state = current;
                    // The stored snapshot is copied with Listening recomputed from the input state
                    // now, since that state may have changed since the last frame.
                    return state with { Listening = input == AudioTriggerStates.Started };
                }
            }
        }

        /// <inheritdoc />
        public double ActivityGain
        {
            get => tracker.ActivityGain;
            set
            {
                tracker.ActivityGain = value;
                log.LogDebug("Music activity gain set to {Gain:0.00}", tracker.ActivityGain);
            }
        }

        /// <inheritdoc />
        public double SilenceFloorDb
        {
            get => tracker.SilenceFloorDb;
            set
            {
                tracker.SilenceFloorDb = value;
                log.LogDebug("Music silence floor set to {Floor:0.0} dBFS", tracker.SilenceFloorDb);
            }
        }

        /// <inheritdoc />
        public bool SilenceFloorSet { get; set; }

        /// <inheritdoc />
        public async Task<double?> MeasureRoomAsync(TimeSpan duration, CancellationToken cancellationToken)
        {
            lock (measureLock)
            {
                // Returns null without measuring when a measurement is already running or the
                // input is not started. Otherwise the flags are reset and the list is sized for
                // about 50 levels a second, e.g. 250 for a 5 s duration.
                if (measuring || audioTriggerManager.State != AudioTriggerStates.Started)
                    return null;
                measuring = true;
                measureInterrupted = false;
                measureLevels = new List<double>((int)(duration.TotalSeconds * 50.0));
            }

            try
            {
                // Frames collect levels during this wait. Cancellation throws out of the method,
                // and the finally still clears measuring so that a later call can start.
                await Task.Delay(duration, cancellationToken);
            }
            finally
            {
                lock (measureLock)
                    measuring = false;
            }

            List<double> measured;
            lock (measureLock)
            {
                // A frame seen while not listening sets measureInterrupted, and the input is
                // checked again here, so a pause during the window or at its end discards the
                // result.
                if (measureInterrupted || audioTriggerManager.State != AudioTriggerStates.Started)
                    return null;
                // The list is taken while measuring is already false, so OnFrame no longer adds to
                // it while it is sorted and read below.
                measured = measureLevels;
            }

            // Need ~20 fps of data for the measurement to be meaningful.
            if (measured.Count < duration.TotalSeconds * 20.0)
                return null;

            // The floor sits 6 dB above the loud end (95th percentile) of the room's level.
            measured.Sort();
            // The median is only used in the log message.
            double median = measured[measured.Count / 2];
            // Index of the 95th percentile after sorting: for 200 levels, 199 * 0.95 = 189.05
            // truncates to 189, the 190th smallest level.
            double loudEnd = measured[(int)((measured.Count - 1) * 0.95)];
            // This goes through the property setter, so the tracker receives the new floor and it
            // is logged; e.g. a loud end of -50 dBFS gives a floor of -44 dBFS.
            SilenceFloorDb = loudEnd + 6.0;
            SilenceFloorSet = true;
            log.LogInformation(
                "Music silence floor measured over {Seconds:0} s: room median {Median:0.0} dBFS, loud end {Room:0.0} dBFS, floor set to {Floor:0.0} dBFS",
                duration.TotalSeconds, median, loudEnd, SilenceFloorDb);
            // The caller gets the measured loud end, not the floor derived from it.
            return loudEnd;
        }

        public void Dispose()
        {
            // The subjects are completed before they are disposed, so current subscribers receive
            // OnCompleted.
            subscription.Dispose();
            statesSubject.OnCompleted();
            eventsSubject.OnCompleted();
            beatGridsSubject.OnCompleted();
            statesSubject.Dispose();
            eventsSubject.Dispose();
            beatGridsSubject.Dispose();
        }

        /// <summary>
        /// Converts the audio engine's grid (timestamps on the system stopwatch) into the
        /// BusinessObject grid (absolute host times), given the host clock now.
        /// </summary>
        internal static BeatGrid ToBeatGrid(AudioBeatGrid grid)
        {
            // A grid without tempo maps to the default BeatGrid.
            if (!grid.HasTempo)
                return default(BeatGrid);
            // Seconds until the next beat on the stopwatch clock, added to UtcNow: a beat 0.25 s
            // ahead yields UtcNow + 0.25 s. A beat already passed gives a negative value and a
            // time in the past.
            double dueInSeconds = (grid.NextBeatTimestamp - Stopwatch.GetTimestamp()) / (double)Stopwatch.Frequency;
            return new BeatGrid(
                grid.Locked,
                grid.Confidence,
                grid.BarConfidence,
                grid.Bpm,
                grid.PeriodSeconds,
                DateTimeOffset.UtcNow.AddSeconds(dueInSeconds),
                grid.NextBeatInBar);
        }

        private void OnFrame(AudioAnalysisFrame frame)
        {
            try
            {
                // The input state is read once, so the tracker feed, the measurement and the beat
                // gating all use the same value for this frame.
                bool listening = audioTriggerManager.State == AudioTriggerStates.Started;
                // Stopwatch seconds drive both the tracker and the keep-alive timing, so
                // wall-clock adjustments do not affect them.
                double nowSeconds = Stopwatch.GetTimestamp() / (double)Stopwatch.Frequency;
                // The tracker's state and band before this frame, compared after Process to detect
                // changes.
                var previousState = tracker.State;
                var previousBand = tracker.EnergyBand;

                // While not listening, the tracker is fed an empty frame.
                if (listening)
                    tracker.Process(frame, nowSeconds);
                else
                    tracker.Process(new AudioAnalysisFrame(
                        0, 0, 0, 0, 0, 0, 0, 0, false, 0, frame.Timestamp,
                        0, false, 0, 0, default), nowSeconds);

                // While a measurement runs, each listening frame adds one level sample; a single
                // frame while not listening marks the whole measurement as interrupted.
                lock (measureLock)
                {
                    if (measuring)
                    {
                        if (listening)
                            measureLevels.Add(tracker.LevelDb);
                        else
                            measureInterrupted = true;
                    }
                }

                // The beat grid is only meaningful while the music is actually playing.
                AudioBeatGrid beat = listening && tracker.State != MusicStates.Silence ? frame.Beat : default;

                // The snapshot's beat is replaced by the converted grid, which is the default when
                // not listening or when the tracker reports silence.
                var state = tracker.Snapshot(listening);
                state = state with { Beat = ToBeatGrid(beat) };
                lock (currentLock)
                    current = state;

                bool stateChanged = state.State != previousState;
                bool bandChanged = state.EnergyBand != previousBand;
                bool beatChanged = state.Beat.Locked != beatLocked;
                // beatLocked is updated right after the comparison, so each lock or unlock is
                // logged and forces a publish only once.
                beatLocked = state.Beat.Locked;
                if (beatChanged)
                {
                    if (state.Beat.Locked)
                        log.LogDebug("Beat tracker locked (tempo estimate {Bpm:0.0} BPM, confidence {Confidence:0.00}, bar confidence {BarConfidence:0.00})", state.Beat.BpmEstimate, state.Beat.Confidence, state.Beat.BarConfidence);
                    else
                        log.LogDebug("Beat tracker unlocked (confidence {Confidence:0.00}, {Tempo})", state.Beat.Confidence, state.Beat.HasTempo ? $"tempo estimate {state.Beat.BpmEstimate:0.0} BPM" : "no tempo");
                }
                if (stateChanged)
                {
                    log.LogDebug(
                        "Music state {Previous} -> {State} at activity {Activity:0.00} (level {Level:0.0} dBFS, floor {Floor:0.0}, kicks in window {Kicks}, onsets {OnsetRate:0.0}/s)",
                        previousState.ToString().ToUpper(), state.State.ToString().ToUpper(), state.Activity,
                        tracker.LevelDb, tracker.SilenceFloorDb, tracker.KicksInWindow, tracker.OnsetRate);
                }
                if (bandChanged)
                {
                    log.LogDebug(
                        "Music energy band {Previous} -> {Band} at activity {Activity:0.00} (range reference {Reference:0.00})",
                        previousBand.ToString().ToUpper(), state.EnergyBand.ToString().ToUpper(), state.Activity, tracker.RangeReference);
                }

                // The beat grid is forwarded on every frame rather than edge-gated.
                beatGridsSubject.OnNext(beat);

                // Events are forwarded as-is: gating belongs in the consumer.
                foreach (MusicEventKinds kind in tracker.Events)
                {
                    log.LogDebug("Music event {Kind} at activity {Activity:0.00} (novelty {Novelty:0.000})", kind.ToString().ToUpper(), state.Activity, tracker.Novelty);
                    // Each event carries this frame's activity and the snapshot's timestamp, so
                    // all events from one frame share the same values.
                    eventsSubject.OnNext(new MusicEvent(kind, state.Activity, state.Timestamp));
                }

                // Keep-alive so consumers can tell "tracker stalled" from "silence".
                if (stateChanged || bandChanged || beatChanged || nowSeconds - lastPublish >= PublishIntervalSeconds)
                {
                    // Every publish resets the keep-alive timer, so a change-driven publish also
                    // pushes the next keep-alive 0.1 s further out.
                    lastPublish = nowSeconds;
                    statesSubject.OnNext(state);
                }
                // A successful frame clears faulted, so the next failure is logged again.
                faulted = false;
            }
            catch (Exception ex)
            {
                // Only the first failure in a run is logged, which keeps a persistent error from
                // flooding the log at frame rate.
                if (!faulted)
                    log.LogWarning(ex, "Music signal processing failed");
                faulted = true;
            }
        }
    }
}
