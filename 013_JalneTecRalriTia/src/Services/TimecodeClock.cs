using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reactive.Disposables;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Singleton clock holding the latest ArtTimeCode received from the output manager.
/// The Timecode sidebar panel subscribes to <see cref="Status"/>; the chase engine reads
/// <see cref="Current"/> and <see cref="IsLive"/>.
/// </summary>
public sealed class TimecodeClock : ITimecodeClock, IDisposable
{
    /// <summary>
    /// How long without a frame before the clock, or a stream, counts as no
    /// longer live.
    /// </summary>
    public static readonly TimeSpan StaleWindow = TimeSpan.FromMilliseconds(1000);

    /// <summary>
    /// How long without a frame before a stream shows as disconnected.
    /// </summary>
    public static readonly TimeSpan DisconnectWindow = TimeSpan.FromSeconds(10);

    /// <summary>
    /// Per stream bookkeeping for the UI readout: the latest frame of a stream,
    /// the arrival of that frame, and the last moment its position changed.
    /// </summary>
    private sealed class StreamTrack
    {
        public ArtTimeCodeFrame? Frame { get; set; }

        public DateTimeOffset ReceivedUtc { get; set; }

        public DateTimeOffset ChangedUtc { get; set; }
    }

    // dictionary: stdlib dynamic structures are plenty for a handful of streams
    private readonly Dictionary<byte, StreamTrack> streams = new();

    /// <summary>
    /// Every field below that changes after construction is read and written under lockObject.
    /// </summary>
    private readonly Microsoft.Extensions.Logging.ILogger log;
    private readonly IOutputManager outputManager;
    private readonly TimeProvider timeProvider;
    /// <summary>
    /// Null when built without the timer; then only direct calls to CheckStale detect a dropout.
    /// </summary>
    private readonly ITimer? staleTimer;
    private readonly BehaviorSubject<TimecodeStatusModel> status =
        new(TimecodeStatusModel.Waiting(null));
    private readonly object lockObject = new();
    private IDisposable? subscription;

    private ArtTimeCodeFrame? current;
    private DateTimeOffset lastReceivedUtc;
    private bool isLive;
    private bool staleTimerRunning;
    private bool disposed;

    public TimecodeClock(Microsoft.Extensions.Logging.ILogger<TimecodeClock> logger,
        IOutputManager outputManager)
        : this(logger, outputManager, TimeProvider.System, startStaleTimer: true)
    {
    }

    /// <summary>Constructor with an explicit time provider.</summary>
    /// <param name="startStaleTimer">
    /// When false the stale check runs only when a test calls
    /// <see cref="CheckStale"/>, so the tests control the clock explicitly.
    /// </param>
    internal TimecodeClock(Microsoft.Extensions.Logging.ILogger logger, IOutputManager outputManager,
        TimeProvider timeProvider, bool startStaleTimer)
    {
        log = logger;
        this.outputManager = outputManager;
        this.timeProvider = timeProvider;
        if (startStaleTimer)
        {
            // Created disarmed; the first frame arms it, so no polling happens before traffic
            // arrives.
            staleTimer = this.timeProvider.CreateTimer(
                _ => CheckStale(),
                state: null,
                dueTime: Timeout.InfiniteTimeSpan,
                period: Timeout.InfiniteTimeSpan);
        }
    }

    /// <summary>Push feed for the Timecode panel.</summary>
    public IObservable<TimecodeStatusModel> Status => status.AsObservable();

    /// <summary>Latest pushed status. Useful for tests and one-shot reads.</summary>
    public TimecodeStatusModel Snapshot => status.Value;

    /// <summary>True if a frame arrived within <see cref="StaleWindow"/> of now.</summary>
    public bool IsLive
    {
        get
        {
            lock (lockObject)
            {
                return isLive;
            }
        }
    }

    /// <summary>
    /// Most recently received frame, or <c>null</c> if none has arrived yet.
    /// Returned even if <see cref="IsLive"/> is false.
    /// </summary>
    public ArtTimeCodeFrame? Current
    {
        get
        {
            lock (lockObject)
            {
                return current;
            }
        }
    }

    /// <summary>
    /// Time of the most recent receipt per <see cref="TimeProvider.GetUtcNow()"/>,
    /// or <c>null</c> if no frame has arrived yet.
    /// </summary>
    public DateTimeOffset? LastReceivedUtc
    {
        get
        {
            lock (lockObject)
            {
                return current.HasValue ? lastReceivedUtc : null;
            }
        }
    }

    /// <summary>Hook-up point called from <c>Startup</c> once the singleton is resolved.</summary>
    /// <remarks>
    /// Tolerates a null output manager so tests can construct the clock
    /// without a full DI container.
    /// </remarks>
    public void AttachToOutputs()
    {
        // The null check exists for tests that pass no output manager.
        if (outputManager is null) return;
        Observe(outputManager.ArtTimeCode);
        log.LogInformation("TimecodeClock attached to Art-Net ArtTimeCode");
    }

    /// <summary>
    /// Subscribes to an arbitrary <c>IObservable&lt;ArtTimeCodeFrame&gt;</c>. Separated from
    /// <see cref="AttachToOutputs"/> so tests can drive the clock without touching
    /// <c>OutputManager</c>.
    /// </summary>
    internal void Observe(IObservable<ArtTimeCodeFrame> source)
    {
        // A second call replaces the earlier source, so frames never arrive from two sources at
        // once.
        subscription?.Dispose();
        subscription = source.Subscribe(OnFrame);
    }

    /// <summary>
    /// Frame observer entry point, both production and test. Updates the latest
    /// frame and the bookkeeping per stream, and pushes a fresh status to
    /// subscribers.
    /// </summary>
    internal void OnFrame(ArtTimeCodeFrame frame)
    {
        TimecodeStatusModel stat;
        lock (lockObject)
        {
            // The frame, its time and the live flag change together under the lock, so readers
            // never see a live flag without its frame.
            current = frame;
            lastReceivedUtc = timeProvider.GetUtcNow();
            isLive = true;
            TrackStream(frame, lastReceivedUtc);
            stat = TimecodeStatusModel.FromFrame(frame, isLive: true);

            // Arm the timer on the first frame, now that there is traffic to
            // watch. It checks every 100 ms and stops itself once nothing has
            // arrived within StaleWindow; the next frame re-arms it.
            if (staleTimer is not null && !staleTimerRunning)
            {
                staleTimerRunning = true;
                staleTimer.Change(StaleCheckInterval, StaleCheckInterval);
            }
        }
        // Pushed outside the lock so subscribers that read the clock back cannot deadlock with it.
        status.OnNext(stat);
    }

    /// <summary>
    /// Every stream seen, in stream ID order. A port may carry several, each
    /// with its own frame rate.
    /// </summary>
    public IReadOnlyList<TimecodeStreamStatusModel> GetStreams()
    {
        // Taken before the lock so every stream is judged against one moment.
        DateTimeOffset now = timeProvider.GetUtcNow();
        lock (lockObject)
        {
            return streams
                .OrderBy(x => x.Key)
                .Select(x => StreamStatus(x.Key, x.Value, now))
                .ToList();
        }
    }

    private void TrackStream(ArtTimeCodeFrame frame, DateTimeOffset now)
    {
        if (!streams.TryGetValue(frame.StreamId, out StreamTrack? track))
        {
            track = new StreamTrack();
            streams[frame.StreamId] = track;
        }
        // a change in position counts as movement; identical frames only keep
        // the arrival moving, so a stopped clock is what reads as not moving
        if (track.Frame is not { } last || !SameTime(last, frame))
            track.ChangedUtc = now;
        track.Frame = frame;
        track.ReceivedUtc = now;
    }

    private static TimecodeStreamStatusModel StreamStatus(byte streamId, StreamTrack track, DateTimeOffset now)
    {
        // Safe to read: a track is only stored through TrackStream, which sets the frame in the
        // same call.
        ArtTimeCodeFrame frame = track.Frame!.Value;
        TimeSpan sinceReceived = now - track.ReceivedUtc;
        string state;
        // Both times must be fresh: a stream still sending but not moving for StaleWindow drops to
        // idle.
        if (sinceReceived < StaleWindow && now - track.ChangedUtc < StaleWindow)
            state = "ACTIVE";
        else if (sinceReceived < DisconnectWindow)
            state = "IDLE"; // still arriving, but the clock is stopped
        else
            state = "DISCONNECTED";

        return new TimecodeStreamStatusModel
        {
            StreamId = streamId,
            State = state,
            Display = TimecodeStatusModel.FormatDisplay(frame.Hours, frame.Minutes, frame.Seconds, frame.Frames),
            FpsLabel = TimecodeStatusModel.FpsLabelOf(frame.Type),
            Source = frame.Source?.ToString()
        };
    }

    /// <summary>Position match only, so a framing change alone does not count as movement.</summary>
    private static bool SameTime(ArtTimeCodeFrame a, ArtTimeCodeFrame b) =>
        a.Hours == b.Hours && a.Minutes == b.Minutes && a.Seconds == b.Seconds && a.Frames == b.Frames;

    /// <summary>True while the stale timer is armed and polling. Test seam.</summary>
    internal bool StaleTimerRunning
    {
        get
        {
            lock (lockObject)
            {
                return staleTimerRunning;
            }
        }
    }

    /// <summary>
    /// Drop-detection tick. Called by the stale timer and directly by tests.
    /// If the last receipt is older than <see cref="StaleWindow"/>, flips
    /// <see cref="IsLive"/> to <c>false</c> and pushes a single
    /// <see cref="TimecodeStatusModel.Waiting"/> edge. Subsequent ticks while
    /// the state is still <c>false</c> are no-ops, which keeps subscribers
    /// from being flooded ten times a second during a long drop.
    /// </summary>
    internal void CheckStale()
    {
        TimecodeStatusModel? transition = null;
        lock (lockObject)
        {
            // Once not live, later ticks return here, so a drop yields one waiting status, not one
            // per tick.
            if (!isLive) return;
            DateTimeOffset now = timeProvider.GetUtcNow();
            // Example: last frame at 0.95 s and now 1.90 s gives 950 ms, under 1000, so it stays
            // live.
            if (now - lastReceivedUtc < StaleWindow) return;

            isLive = false;
            transition = TimecodeStatusModel.Waiting(current);

            // Stop polling until the next frame arrives. There is nothing to
            // watch in dead air.
            if (staleTimerRunning)
            {
                // The flag is cleared with the timer so the next frame in OnFrame re-arms it.
                staleTimerRunning = false;
                staleTimer?.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }
        }
        if (transition is not null)
            status.OnNext(transition);
    }

    public void Dispose()
    {
        // A second call returns here, so the subject is never completed or disposed twice.
        if (disposed) return;
        disposed = true;
        subscription?.Dispose();
        staleTimer?.Dispose();
        // Completion is sent before disposal so subscribers see the feed end.
        status.OnCompleted();
        status.Dispose();
    }

    /// <summary>
    /// How often the stale timer checks for a dropout.
    /// </summary>
    private static readonly TimeSpan StaleCheckInterval = TimeSpan.FromMilliseconds(100);
}
