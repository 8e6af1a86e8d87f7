/*
 * Schedules metronome beats on a dedicated high-priority background thread and publishes each one
 * as a BeatEvent on the Beats observable. In Manual source the period comes from SetBpm or Tap. In
 * Music source it comes from follower predictions, which are refreshed by the beat grids
 * subscribed to in the constructor. Callers and the beat thread share intervalTicks, accessed with
 * Interlocked, and loopCts, which Rephase cancels so that the loop restarts its wait using the new
 * tempo. The constructor starts the loop at once, Stop cancels the outer token to end the thread,
 * and DisposeAsync stops the loop before completing the stream.
 */
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    public class MetronomeManager : IMetronomeManager, IAsyncDisposable
    {
        /// <summary>
        /// SetBpm accepts tempos only inside this range, and a tapped tempo is applied only inside
        /// it; anything else is ignored.
        /// </summary>
        private const double MinBpm = 20.0;
        private const double MaxBpm = 400.0;
        /// <summary>
        /// In Manual source the beat number cycles 1, 2, 3, 4, 1, and so on.
        /// </summary>
        private const int TimeSignatureNumerator = 4;
        /// <summary>
        /// Keeps at most 8 taps, so the average covers at most 7 intervals.
        /// </summary>
        private const int MaxTapHistory = 8;

        // While following music, beats fire this far ahead of their predicted time.
        private const double FollowFireAheadMs = 250.0;

        // Longest wait between checks for new predictions while following music.
        private const int FollowPollMs = 20;

        private readonly ILogger log;
        private readonly IAudioTriggerManager audioTriggerManager;
        /// <summary>
        /// Fed and queried with Stopwatch timestamps, and its predicted times and intervals are
        /// used as Stopwatch ticks.
        /// </summary>
        private readonly MetronomeFollower follower = new(Stopwatch.Frequency);
        private readonly IDisposable gridsSubscription;
        private readonly Subject<BeatEvent> beatsSubject = new();
        private readonly List<long> tapTimestamps = new();
        private readonly object tapLock = new();

        /// <summary>
        /// Created by each Start; cancelling it ends that start's beat thread.
        /// </summary>
        private CancellationTokenSource outerCts;
        /// <summary>
        /// Inner source linked to the outer token and replaced each time the loop re-anchors;
        /// Rephase reads it from other threads.
        /// </summary>
        private volatile CancellationTokenSource loopCts;
        private volatile MetronomeSources source = MetronomeSources.Manual;
        /// <summary>
        /// Beat period in Stopwatch ticks, written by both caller threads and the beat thread.
        /// </summary>
        private long intervalTicks;
        private int beatNumber;
        private double currentBpm = 120.0;
        private double manualBpm = 120.0;
        private bool isRunning;
        /// <summary>
        /// Last follow state written to the log, so repeated grids with an unchanged state produce
        /// no duplicate lines.
        /// </summary>
        private MetronomeFollowStates loggedFollowState;
        /// <summary>
        /// Subtracted from each fire time, so positive values fire earlier; the setter clamps it to
        /// -500..500 ms.
        /// </summary>
        private double latencyMs;

        public MetronomeManager(
            ILogger<MetronomeManager> logger,
            IAudioTriggerManager audioTriggerManager = null,
            IMusicSignalManager musicSignalManager = null)
        {
            log = logger;
            this.audioTriggerManager = audioTriggerManager;
            intervalTicks = BpmToTicks(currentBpm);

            // Null when no music manager is given. Grids that arrive outside Music source are
            // dropped, and the rest update the follower with their arrival time.
            gridsSubscription = musicSignalManager?.BeatGrids.Subscribe((AudioBeatGrid grid) =>
            {
                if (source != MetronomeSources.Music)
                {
                    return;
                }

                var now = Stopwatch.GetTimestamp();
                follower.Update(grid, now);
                LogFollowState(follower.GetState(now));
            });

            // The metronome runs from construction at 120 BPM, in Manual source.
            Start();
        }

        public IObservable<BeatEvent> Beats => beatsSubject.AsObservable();

        public double CurrentBpm => currentBpm;

        public double ManualBpm => manualBpm;

        public bool IsRunning => isRunning;

        public MetronomeSources Source => source;

        public MetronomeFollowStates FollowState => source == MetronomeSources.Music
            ? follower.GetState(Stopwatch.GetTimestamp())
            : MetronomeFollowStates.Inactive;

        public double LatencyMs
        {
            get => latencyMs;
            set => latencyMs = Math.Clamp(value, -500.0, 500.0);
        }

        /// <summary>
        /// Stops the loop first, then detaches from beat grids and completes Beats so that
        /// subscribers receive OnCompleted.
        /// </summary>
        public ValueTask DisposeAsync()
        {
            Stop();
            gridsSubscription?.Dispose();
            beatsSubject.OnCompleted();
            beatsSubject.Dispose();
            return ValueTask.CompletedTask;
        }

        public void SetSource(MetronomeSources newSource)
        {
            if (source == newSource)
            {
                return;
            }

            // Clears follower predictions so that a later Music session does not start from stale
            // grids.
            follower.Reset();
            source = newSource;

            audioTriggerManager?.SetMusicDemand(newSource == MetronomeSources.Music);

            // Returning to Manual restores the last manual tempo, including one set by SetBpm
            // while following music.
            if (newSource == MetronomeSources.Manual)
            {
                currentBpm = manualBpm;
                Interlocked.Exchange(ref intervalTicks, BpmToTicks(manualBpm));
                loggedFollowState = MetronomeFollowStates.Inactive;
            }

            log.LogInformation("Metronome source {Source}", newSource.ToString().ToUpper());

            if (isRunning)
            {
                Rephase();
            }
        }

        /// <summary>
        /// Out-of-range values are silently ignored. Outside Manual source the value is only stored
        /// and takes effect when Manual is selected again.
        /// </summary>
        public void SetBpm(double bpm)
        {
            if (bpm is < MinBpm or > MaxBpm)
            {
                return;
            }

            manualBpm = bpm;

            if (source != MetronomeSources.Manual)
            {
                return;
            }

            currentBpm = bpm;
            Interlocked.Exchange(ref intervalTicks, BpmToTicks(bpm));

            if (isRunning)
            {
                Rephase();
            }
        }

        /// <summary>
        /// Example: taps at 0, 0.5, 1.0 and 1.5 s give 1.5 s over 3 intervals, which is 0.5 s per
        /// beat, or 120 BPM.
        /// </summary>
        public void Tap()
        {
            if (source != MetronomeSources.Manual)
            {
                return;
            }

            var now = Stopwatch.GetTimestamp();
            double? newBpm = null;

            lock (tapLock)
            {
                // A gap longer than the slowest tempo's interval starts a new tap sequence.
                if (tapTimestamps.Count > 0 && now - tapTimestamps[^1] > BpmToTicks(MinBpm))
                {
                    tapTimestamps.Clear();
                }

                tapTimestamps.Add(now);
                if (tapTimestamps.Count > MaxTapHistory)
                {
                    tapTimestamps.RemoveAt(0);
                }

                if (tapTimestamps.Count >= 2)
                {
                    var totalSeconds = (tapTimestamps[^1] - tapTimestamps[0])
                        / (double)Stopwatch.Frequency;
                    var averageInterval = totalSeconds / (tapTimestamps.Count - 1);
                    newBpm = 60.0 / averageInterval;
                }
            }

            // A single tap, or taps faster than MaxBpm, leave the tempo unchanged, but the tap
            // stays in history.
            if (newBpm is >= MinBpm and <= MaxBpm)
            {
                currentBpm = newBpm.Value;
                manualBpm = newBpm.Value;
                Interlocked.Exchange(ref intervalTicks, BpmToTicks(newBpm.Value));
            }

            if (isRunning)
            {
                Rephase();
            }
            else
            {
                // The metronome is not running; tapping in a tempo starts it.
                Start();
            }
        }

        public void Start()
        {
            if (isRunning)
            {
                return;
            }

            log.LogInformation("Metronome starting at {Bpm:F1} BPM", currentBpm);
            isRunning = true;

            outerCts = new CancellationTokenSource();
            var token = outerCts.Token;

            // Each Start gets its own token, so a thread from an earlier Start exits on its own
            // cancelled token.
            var thread = new Thread(() => RunBeatLoop(token))
            {
                Name = "Metronome",
                Priority = ThreadPriority.Highest,
                IsBackground = true
            };

            thread.Start();
        }

        public void Stop()
        {
            if (!isRunning)
            {
                return;
            }

            log.LogInformation("Metronome stopping");
            isRunning = false;
            outerCts?.Cancel();
            outerCts = null;
        }

        /// <summary>
        /// Cancels the current wait so RunBeatLoop's next wait is anchored to the new tempo
        /// or phase, taking effect on the current beat rather than the one after.
        /// </summary>
        private void Rephase()
        {
            // A local copy is needed because the beat thread can set loopCts to null between the
            // check and the cancel.
            var current = loopCts;
            try
            {
                current?.Cancel();
            }
            catch (ObjectDisposedException)
            {
                // The loop swapped to a fresh CTS between the read and the cancel.
            }
        }

        private void LogFollowState(MetronomeFollowStates state)
        {
            if (state == loggedFollowState)
            {
                return;
            }

            loggedFollowState = state;
            log.LogDebug("Metronome following music: {State}", state.ToString().ToUpper());
        }

        private void RunBeatLoop(CancellationToken outerToken)
        {
            beatNumber = 0;
            // Starts far in the past, since no beat has fired before the first TryGetNextBeat
            // call.
            long lastBeatTime = long.MinValue / 4;

            while (!outerToken.IsCancellationRequested)
            {
                using var linked = CancellationTokenSource.CreateLinkedTokenSource(outerToken);
                loopCts = linked;
                var token = linked.Token;
                // After each start or re-anchor, the first beat is due one full interval from now.
                var nextBeatTime = Stopwatch.GetTimestamp() + Interlocked.Read(ref intervalTicks);

                while (!token.IsCancellationRequested)
                {
                    // Source is re-read on every pass, so switching it takes effect without
                    // restarting the thread.
                    var followMode = source == MetronomeSources.Music;
                    var nextMarkNumber = 0;

                    // While following music, the next beat time and tempo come from the follower.
                    if (followMode
                        && follower.TryGetNextBeat(
                            lastBeatTime,
                            Stopwatch.GetTimestamp(),
                            out var predictedTime,
                            out var predictedInterval,
                            out nextMarkNumber))
                    {
                        nextBeatTime = predictedTime;
                        Interlocked.Exchange(ref intervalTicks, predictedInterval);
                        currentBpm = 60.0 * Stopwatch.Frequency / predictedInterval;
                    }

                    // Example: 50 ms at a 10 MHz Stopwatch frequency is 500,000 ticks.
                    var latencyTicks = (long)(latencyMs / 1000.0 * Stopwatch.Frequency);

                    var followLeadTicks = followMode
                        ? (long)(FollowFireAheadMs / 1000.0 * Stopwatch.Frequency)
                        : 0L;

                    // Example: following with zero latency, a beat predicted at time T fires at T
                    // minus 250 ms.
                    var fireTime = nextBeatTime - latencyTicks - followLeadTicks;
                    var remaining = fireTime - Stopwatch.GetTimestamp();
                    var remainingMs = remaining * 1000.0 / Stopwatch.Frequency;

                    // Coarse-wait the bulk of the interval, then spin the final slice.
                    if (remainingMs > 21.0)
                    {
                        // Following wakes at least every FollowPollMs to pick up new predictions.
                        var coarseMs = (int)(remainingMs - 20.0);
                        // The wait handle is signalled on cancellation, so Rephase or Stop ends
                        // the wait early.
                        token.WaitHandle.WaitOne(followMode ? Math.Min(coarseMs, FollowPollMs) : coarseMs);

                        if (followMode)
                        {
                            continue;
                        }
                    }

                    var spinner = new SpinWait();
                    while (Stopwatch.GetTimestamp() < fireTime
                        && !token.IsCancellationRequested)
                    {
                        spinner.SpinOnce();
                    }

                    // Breaks to the outer loop, which either re-anchors with a fresh token or
                    // exits if the outer token is cancelled.
                    if (token.IsCancellationRequested)
                    {
                        break;
                    }

                    // How far past the scheduled fire instant the wait actually ended. The spin
                    // only covers the last 20 ms, so this is normally near zero; a large value
                    // means the process was off-CPU (system sleep, VM pause, debugger).
                    var lateMs = (Stopwatch.GetTimestamp() - fireTime) * 1000.0 / Stopwatch.Frequency;
                    var intervalMs = Interlocked.Read(ref intervalTicks) * 1000.0 / Stopwatch.Frequency;

                    // Example: with a 500 ms interval, more than 1000 ms late re-anchors the grid,
                    // and more than 250 ms late only logs.
                    if (lateMs > intervalMs * 2)
                    {
                        log.LogDebug(
                            "Metronome stalled {StalledMs:N0} ms (system sleep or process suspension suspected) - re-anchoring beat grid, skipping ~{SkippedBeats:N0} beats",
                            lateMs,
                            (long)(lateMs / intervalMs));

                        // Re-anchor rather than fire a burst of catch-up beats.
                        nextBeatTime = Stopwatch.GetTimestamp();
                    }
                    else if (lateMs * 2 > intervalMs)
                    {
                        log.LogDebug(
                            "Metronome beat fired {LateMs:N0} ms late - process stall suspected (GC/debugger/scheduling)",
                            lateMs);
                    }

                    // A positive mark number from the follower takes precedence; otherwise 4 % 4 +
                    // 1 wraps the count back to 1.
                    beatNumber = nextMarkNumber > 0
                        ? nextMarkNumber
                        : beatNumber % TimeSignatureNumerator + 1;

                    // Passed to the next TryGetNextBeat call as the beat just fired.
                    lastBeatTime = nextBeatTime;

                    // The beat's own timestamp is reported only while following music.
                    var beatTimestamp = followMode ? nextBeatTime - latencyTicks : 0L;

                    // At fire time the beat lies about the 250 ms lead ahead, so the reported UTC
                    // time is shifted forward by the tick difference converted to seconds.
                    var beatUtc = followMode
                        ? DateTimeOffset.UtcNow.AddSeconds(
                            (double)(beatTimestamp - Stopwatch.GetTimestamp()) / Stopwatch.Frequency)
                        : DateTimeOffset.UtcNow;

                    // Sets the Manual schedule for the next beat; in Music source a new prediction
                    // may overwrite it.
                    nextBeatTime += Interlocked.Read(ref intervalTicks);

                    // Subject calls observers synchronously on this thread, so slow subscribers
                    // delay the next beat.
                    beatsSubject.OnNext(new BeatEvent(
                        beatNumber,
                        currentBpm,
                        beatUtc,
                        beatTimestamp));
                }

                // Cleared before the linked source is disposed, so that Rephase finds nothing to
                // cancel until the next phase begins.
                loopCts = null;
            }
        }

        /// <summary>
        /// Example: 120 BPM is 0.5 s, which is 5,000,000 ticks at a 10 MHz frequency; MinBpm 20
        /// gives 3 s.
        /// </summary>
        private static long BpmToTicks(double bpm) => (long)(60.0 / bpm * Stopwatch.Frequency);
    }
}
