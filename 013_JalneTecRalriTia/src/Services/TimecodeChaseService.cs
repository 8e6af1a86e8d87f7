using System.Collections.Concurrent;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;

namespace JalneTec.RalriTia.Services;

/// <summary>
///     Drives timelines that follow timecode: synchronises playback with an incoming Art-Net /
///     MIDI-TC feed, applies phantom-mode frame-accurate play/pause/stop, and plays an automatic
///     lead-in. A tick's <see cref="TimecodeChaseTick" /> says what should happen; this service
///     performs it on the engine.
/// </summary>
public sealed class TimecodeChaseService : ITimecodeChaseService, IHostedService, IDisposable
{
    /// <summary>
    ///     Time before t=0 at which a chase timeline is armed, and the lead a join is armed
    ///     ahead of the clock.
    /// </summary>
    public const double LeadInMS = 1000;

    /// <summary>
    ///     Lead time given to the controller when joining a running or paused timeline — it has
    ///     to be loaded and positioned before the join point.
    /// </summary>
    public const double JoinLeadMS = 1000;

    /// <summary>
    ///     Floor for a timeline's freewheel window.
    /// </summary>
    public const double MinFreewheelMS = 100;

    /// <summary>
    ///     Cadence of the freewheel watchdog: how often the stream being away for the
    ///     configured freewheel window is noticed.
    /// </summary>
    private static readonly TimeSpan FreewheelCheckInterval = TimeSpan.FromMilliseconds(50);

    private readonly IServiceProvider serviceProvider;

    /// <summary>
    ///     Time past the freewheel window during which the watchdog keeps running, and how far
    ///     past the target the clock may run while a join waits to fire.
    /// </summary>
    private const double FreewheelIdleGraceMS = 2000;

    /// <summary>
    ///     How far the requested position may lie from the armed target before the prepared
    ///     instance is discarded instead of played.
    /// </summary>
    private const double ArmJoinSlackMS = 500;

    /// <summary>
    ///     Final stretch of the arm wait spun rather than slept: the step clock is re-read every
    ///     frame anyway, so waking on a timer would only over-sleep past the join point.
    ///     Generous because the spin ends with a yield to the scheduler — a bare busy-wait
    ///     holds its core off a thread-pool handoff at exactly the moment we are racing the
    ///     play cue.
    /// </summary>
    private const double SpinWindowMS = 30;

    private readonly object lockObject = new();

    private readonly ILogger log;

    private readonly ITimecodeClock clock;

    private readonly PortOperationManager portOperationManager;

    /// <summary>
    ///     Serialises arm/lead-in engine work without holding <see cref="lockObject" /> across
    ///     awaits. The state machine keeps processing clock ticks and engine events meanwhile.
    /// </summary>
    private readonly SemaphoreSlim applyGate = new(1, 1);

    private readonly TimeProvider timeProvider;

    private readonly ConcurrentDictionary<int, ChaseSession> sessions = new();

    private IDisposable? statusSubscription;

    private IDisposable? playbackSubscription;

    /// <summary>
    ///     Timer that watches for the stream having gone away for the configured freewheel
    ///     window. Runs only while some timeline is chasing — armed lazily and stopped again
    ///     once every live stream has been away long enough — so an idle system pays nothing.
    /// </summary>
    private ITimer? freewheelTimer;

    private bool freewheelRunning;

    private bool disposed;

    public TimecodeChaseService(ILogger<TimecodeChaseService> logger, ITimecodeClock clock,
        PortOperationManager portOperationManager, IServiceProvider serviceProvider) : this(logger, clock, portOperationManager, serviceProvider, TimeProvider.System)
    {
    }

    internal TimecodeChaseService(ILogger<TimecodeChaseService> logger, ITimecodeClock clock,
        PortOperationManager portOperationManager, IServiceProvider serviceProvider, TimeProvider timeProvider)
    {
        this.log = logger;
        this.clock = clock;
        this.portOperationManager = portOperationManager;
        this.serviceProvider = serviceProvider;
        this.timeProvider = timeProvider;
    }

    /// <summary>
    ///     Decides what a Play press means for a chase timeline: a fresh start at 0 (timecode
    ///     start mode), a non-positioning start while phantom playback is under way (join), or
    ///     a refusal of a timecode-only timeline while timecode is absent.
    /// </summary>
    public ChasePlayDecision ResolvePlay(Timeline timeline, Milliseconds? requested)
    {
        if (timeline.TimecodeChaseMode is TimecodeChaseMode.None or TimecodeChaseMode.Off)
            return new ChasePlayDecision(requested, timeline.Loop, false, false);

        PrepareTimeline(timeline);

        var (live, posMS, inData) = ReadClock(timeline);
        var mode = timeline.TimecodeChaseMode;

        // Refusal is decided on the clock alone, before any session state is touched.
        if (ChasePlayDecision.IsRefused(mode, live, inData))
            return ChasePlayDecision.Refuse(timeline.Loop);

        ChasePlayDecision decision;
        lock (this.lockObject)
        {
            // PrepareTimeline just created the session, so a miss here means it was removed
            // concurrently. The plain requested start is then used.
            if (!this.sessions.TryGetValue(timeline.TimelineId, out var session))
                return new ChasePlayDecision(requested, timeline.Loop, false, false);

            var tick = session.Machine.OnPlay(live, posMS, inData);
            // Set before the engine play is issued, so the Playing event it causes is not taken as
            // a user play.
            session.ExpectEnginePlay = true;

            if (tick.Action == TimecodeChaseActions.PlayAt)
                session.LastJoinUtc = this.timeProvider.GetUtcNow();

            decision = ChasePlayDecision.FromTick(tick, requested, timeline.Loop, inData);
        }

        return decision;
    }

    public void PrepareTimeline(Timeline timeline)
    {
        if (timeline.TimecodeChaseMode is TimecodeChaseMode.None or TimecodeChaseMode.Off)
        {
            RemoveTimeline(timeline.TimelineId);
            return;
        }

        lock (this.lockObject)
        {
            // Reuses an existing session, so machine state survives a re-prepare and only the
            // timeline and settings are refreshed.
            var session = this.sessions.GetOrAdd(timeline.TimelineId, _ => new ChaseSession());
            session.Timeline = timeline;
            session.Machine.ApplySettings(timeline.TimecodeOnDropout, timeline.TimecodeOnReturn, timeline.TimecodeOnStart);
        }
    }

    public void RemoveTimeline(int timelineId)
    {
        int? armedInstanceId = null;

        // The armed instance is taken under the lock but discarded after it is released, keeping
        // engine calls out of the service lock.
        lock (this.lockObject)
            if (this.sessions.TryRemove(timelineId, out var removed))
                armedInstanceId = TakeArmedInstance(removed);

        if (armedInstanceId is { } instanceId)
            this.portOperationManager.DiscardArmedTimeline(instanceId);
    }

    /// <summary>
    ///     A hold engaged (another timeline is playing): park this chase timeline. Fires from
    ///     inside the engine's hold-publish callback, so the machine state change happens
    ///     synchronously — by the time the playing timeline's own update step runs moments
    ///     later, this one must already be silent (its WaitAndPublish re-checks the hold after
    ///     a short delay; silence must not wait on it).
    /// </summary>
    public void NotifyHoldEngaged(int timelineId)
    {
        this.QueueTick(timelineId, session => session.Machine.OnHoldEngaged());
    }

    /// <summary>
    ///     The hold ended (nothing playing any more): re-sync a phantom chase timeline that
    ///     was parked or left uncoupled — e.g. a looped opening timeline that freewheeled
    ///     during its own playback's gaps.
    /// </summary>
    public void NotifyHoldReleased(int timelineId)
    {
        this.QueueTick(timelineId, session =>
        {
            var (live, posMS, inData) = ReadClock(session.Timeline);
            return session.Machine.OnHoldReleased(live, posMS, inData);
        });
    }

    /// <summary>
    ///     Whether a timeline that is not sounding should be JOINED (started non-positioning,
    ///     so the controller goes random-access on the fly) rather than rewound from the very
    ///     start: it is paused or parked under timecode wait, and timecode is flowing.
    /// </summary>
    public bool ShouldJoinOnResume(int timelineId)
    {
        lock (this.lockObject)
        {
            if (!this.sessions.TryGetValue(timelineId, out var session))
                return false;

            var paused = session.Machine.State == TimecodeChaseStates.PausedHold;
            // A parked timeline is one uncoupled under timecode wait and not held by another
            // playing timeline.
            var parked = session.Machine.State == TimecodeChaseStates.Uncoupled && session.Machine.WaitForPlay && !session.Machine.IsHolding;
            if (!paused && !parked)
                return false;

            var (_, _, inData) = ReadClock(session.Timeline);
            return inData;
        }
    }

    /// <summary>
    ///     Why this chase timeline will not play right now — the reason behind a refused
    ///     start (timecode-only mode with timecode absent), for the rejection message.
    /// </summary>
    public string GetPlayRefusal(int timelineId)
    {
        Timeline? timeline;
        lock (this.lockObject)
            timeline = this.sessions.TryGetValue(timelineId, out var session) ? session.Timeline : null;

        // Only timecode-only chases can be refused; any other mode, or an unknown timeline, yields
        // null.
        if (timeline == null || timeline.TimecodeChaseMode != TimecodeChaseMode.TimecodeOnly)
            return null;

        var (live, _, inData) = ReadClock(timeline);
        if (!ChasePlayDecision.IsRefused(timeline.TimecodeChaseMode, live, inData))
            return null;

        return ChasePlayDecision.RefusalText(timeline, live);
    }

    public Task StartAsync(CancellationToken cancellationToken)
    {
        this.statusSubscription = this.clock.Status.Subscribe(OnClockStatus);
        this.playbackSubscription = this.portOperationManager.TimelinePlaybackActive.Subscribe(OnPlaybackStatus);
        // Created stopped; it is started by the first advancing frame, with a period of
        // FreewheelCheckInterval.
        this.freewheelTimer = this.timeProvider.CreateTimer(_ => this.CheckFreewheel(), null, Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
        this.log.LogInformation("TimecodeChaseService started");
        return Task.CompletedTask;
    }

    public Task StopAsync(CancellationToken cancellationToken)
    {
        this.statusSubscription?.Dispose();
        this.statusSubscription = null;
        this.playbackSubscription?.Dispose();
        this.playbackSubscription = null;
        this.freewheelTimer?.Dispose();
        this.freewheelTimer = null;
        return Task.CompletedTask;
    }

    public void Dispose()
    {
        if (this.disposed)
            return;

        this.disposed = true;
        this.statusSubscription?.Dispose();
        this.playbackSubscription?.Dispose();
        this.freewheelTimer?.Dispose();
        this.applyGate.Dispose();
    }

    private void OnClockStatus(TimecodeStatusModel status)
    {
        // Frames that are not live are ignored. Dropouts are noticed by the freewheel watchdog
        // instead.
        if (!status.IsLive)
            return;

        var clockValue = this.clock.Current;
        if (clockValue == null)
            return;

        var now = this.timeProvider.GetUtcNow();
        // Decisions are collected under the lock and carried out after it is released, so no
        // engine call happens while the service lock is held.
        var ticks = new List<(int TimelineId, TimecodeChaseTick Tick)>();
        var armIds = new List<int>();
        var discardArmIds = new List<int>();
        var offsetDiags = new List<(int TimelineId, string Code, double TimecodeMS, double PlayheadMS)>();

        lock (this.lockObject)
        {
            foreach (var (timelineId, session) in this.sessions)
            {
                // Only sessions following the stream this frame came from are advanced.
                if (session.Timeline.TimecodeStreamId != clockValue.Value.StreamId)
                    continue;

                // A repeated identical frame does not count as the clock advancing. LastAdvanceUtc
                // keeps the time of the last real change, and the freewheel and step-clock
                // interpolation measure from it.
                var sameAsLast = session.LastClock != null && SameClock(session.LastClock.Value, clockValue.Value);
                var lastPosMS = session.LastClock == null
                    ? (double?)null
                    : TimecodeMath.ToTimelinePositionMS(session.LastClock.Value, session.Timeline.TimecodeOffsetMS);

                var positionMS = TimecodeMath.ToTimelinePositionMS(clockValue.Value, session.Timeline.TimecodeOffsetMS);
                var inRange = TimecodeMath.IsInRange(positionMS, session.Timeline.DurationMS);

                if (!sameAsLast)
                {
                    session.LastClock = clockValue.Value;
                    session.LastAdvanceUtc = now;
                    this.StartFreewheelTimerLocked();

                    // The playhead is sampled only when trustworthy; a null sample also suppresses
                    // the offset log below.
                    var settledPlayhead = this.ReadSettledPlayhead(session, timelineId, now);
                    var tick = session.Machine.OnTimecode(positionMS, inRange, lastPosMS, settledPlayhead);

                    if (tick.Action != TimecodeChaseActions.None)
                        ticks.Add((timelineId, tick));

                    if (settledPlayhead != null)
                    {
                        // A default timestamp means no offset was logged yet. After that, logging
                        // is limited to once a second per timeline.
                        if (session.LastOffsetLogUtc == default || (now - session.LastOffsetLogUtc).TotalSeconds >= 1)
                        {
                            session.LastOffsetLogUtc = now;
                            offsetDiags.Add((timelineId, session.Timeline.Code, positionMS, settledPlayhead.Value));
                        }
                    }
                }

                // Runs on every frame, repeated or not, so a clock parked in the lead-in window
                // still arms.
                this.ConsiderLeadInArm(session, timelineId, positionMS, armIds, discardArmIds);
            }
        }

        // Arms are queued first, then discards, then state-machine actions. All of them pass
        // through the apply gate one at a time.
        foreach (var timelineId in armIds)
            this.QueueArm(timelineId);

        foreach (var timelineId in discardArmIds)
            this.QueueDiscardArm(timelineId);

        foreach (var tick in ticks)
            this.QueueApply(tick.TimelineId, tick.Tick);

        foreach (var (timelineId, code, timecodeMS, playheadMS) in offsetDiags)
            this.LogChaseOffset(timelineId, code, timecodeMS, playheadMS);
    }

    /// <summary>
    ///     Arms the freewheel watchdog for as long as any timeline is chasing. Called (under
    ///     the lock) whenever the clock advances.
    /// </summary>
    private void StartFreewheelTimerLocked()
    {
        // The timer is created stopped in StartAsync and is null before it and after StopAsync, so
        // a frame arriving outside that span arms nothing.
        if (this.freewheelRunning || this.freewheelTimer == null)
            return;

        this.freewheelRunning = true;
        this.freewheelTimer.Change(FreewheelCheckInterval, FreewheelCheckInterval);
    }

    /// <summary>
    ///     Watches for chasing timelines whose stream has gone away for the configured freewheel
    ///     window — live transports can stop without a clean message. Per timeline, per its own
    ///     freewheel setting; the watchdog stops once every stream has been away long enough.
    /// </summary>
    private void CheckFreewheel()
    {
        var now = this.timeProvider.GetUtcNow();
        var ticks = new List<(int TimelineId, TimecodeChaseTick Tick)>();

        lock (this.lockObject)
        {
            var anyNearThreshold = false;

            foreach (var (timelineId, session) in this.sessions)
            {
                // Sessions whose clock never advanced have no dropout to time.
                if (session.LastAdvanceUtc == default)
                    continue;

                // The floor keeps a very short freewheel setting from tripping between two
                // steady clock frames.
                var freewheelMS = Math.Max(session.Timeline.TimecodeFreewheelMS, MinFreewheelMS);
                var elapsedMS = (now - session.LastAdvanceUtc).TotalMilliseconds;

                // Keep the watchdog running until the stream has been away for the freewheel
                // window plus the idle grace.
                if (elapsedMS < freewheelMS + FreewheelIdleGraceMS)
                    anyNearThreshold = true;

                if (elapsedMS < freewheelMS)
                    continue;

                // Idle sessions only learn the stream went quiet. Only a locked chase gets a
                // dropout action.
                if (session.Machine.State == TimecodeChaseStates.Idle)
                {
                    session.Machine.OnStreamQuiet();
                }
                else if (session.Machine.State == TimecodeChaseStates.Locked)
                {
                    var tick = session.Machine.OnDropoutElapsed();
                    if (tick.Action != TimecodeChaseActions.None)
                        ticks.Add((timelineId, tick));
                }
            }

            // Stopping the timer is done under the lock, so it cannot race
            // StartFreewheelTimerLocked re-arming it.
            if (!anyNearThreshold && this.freewheelRunning)
            {
                this.freewheelRunning = false;
                this.freewheelTimer?.Change(Timeout.InfiniteTimeSpan, Timeout.InfiniteTimeSpan);
            }
        }

        foreach (var tick in ticks)
            this.QueueApply(tick.TimelineId, tick.Tick);
    }

    private void OnPlaybackStatus((int InstanceId, int? TimelineId, PlayerStatuses Status) value)
    {
        if (value.TimelineId == null)
            return;

        var timelineId = value.TimelineId.Value;

        var armIds = new List<int>();
        var discardArmIds = new List<int>();

        lock (this.lockObject)
        {
            if (!this.sessions.TryGetValue(timelineId, out var session))
                return;

            switch (value.Status)
            {
                case PlayerStatuses.Playing:
                    // Playing events from the lead-in arm, or from the armed instance
                    // itself, must not replace the tracked instance or clear the expected-play
                    // flag.
                    if (!session.Arming && session.ArmedInstanceId != value.InstanceId)
                    {
                        session.InstanceId = value.InstanceId;
                        session.ExpectEnginePlay = false;
                    }

                    break;

                case PlayerStatuses.Paused:
                    // A pause the chase requested is consumed once; any other Paused event is
                    // taken as the user pausing.
                    if (session.ExpectEnginePause)
                        session.ExpectEnginePause = false;
                    else
                        session.Machine.OnUserPause();
                    break;

                case PlayerStatuses.Stopped:
                case PlayerStatuses.Completed:
                case PlayerStatuses.Cancelled:
                    // Stops of the armed instance, or of an instance other than the tracked one,
                    // say nothing about this timeline's playback and are ignored.
                    if (session.ArmedInstanceId == value.InstanceId)
                        break;
                    if (session.InstanceId != value.InstanceId)
                        break;

                    // A stop the chase itself sent counts as playback ended, never as a user stop.
                    if (session.ExpectEngineStop)
                    {
                        session.ExpectEngineStop = false;
                        this.FinishPlaybackEnded(session, timelineId, false, armIds, discardArmIds);
                    }
                    else if (!session.ExpectEnginePlay)
                    {
                        this.FinishPlaybackEnded(session, timelineId, value.Status == PlayerStatuses.Stopped, armIds, discardArmIds);
                    }

                    break;
            }
        }

        foreach (var armId in armIds)
            this.QueueArm(armId);

        foreach (var discardId in discardArmIds)
            this.QueueDiscardArm(discardId);
    }

    private void QueueTick(int timelineId, Func<ChaseSession, TimecodeChaseTick> mutate)
    {
        TimecodeChaseTick tick;

        lock (this.lockObject)
        {
            // Sessions without a timeline are skipped, so the mutation can read session.Timeline
            // freely.
            if (!this.sessions.TryGetValue(timelineId, out var session) || session.Timeline == null)
                return;

            tick = mutate(session);
        }

        if (tick.Action != TimecodeChaseActions.None)
            this.QueueApply(timelineId, tick);
    }

    private void QueueApply(int timelineId, TimecodeChaseTick tick)
    {
        // Stamps the join time before the action runs, so playhead samples taken while it waits at
        // the gate are already suppressed.
        if (tick.Action == TimecodeChaseActions.PlayAt)
        {
            lock (this.lockObject)
            {
                if (this.sessions.TryGetValue(timelineId, out var session))
                    session.LastJoinUtc = this.timeProvider.GetUtcNow();
            }
        }

        this.ApplyAsync(timelineId, tick);
    }

    private void QueueArm(int timelineId) => this.ArmAsync(timelineId);

    private void QueueDiscardArm(int timelineId) => this.DiscardArmAsync(timelineId);

    /// <summary>
    ///     Timecode said play. Plays the prepared instance when one still stands, else, for a
    ///     join, builds and arms a fresh one. Returns null when nothing was started, so the
    ///     ordinary start logic can take over.
    /// </summary>
    public async Task<ChaseArmedStart?> TryStartFromArm(int timelineId, Milliseconds? startPos, int loop, bool joined)
    {
        // Held for the whole arm-and-fire wait, so queued ticks, arms and discards for every
        // timeline wait until the join fires or is abandoned.
        await this.applyGate.WaitAsync();
        try
        {
            double? positionMS = startPos?.InternalValue;
            var started = this.PlayArmedIfEligible(timelineId, positionMS, loop);
            if (started != null)
                return started;

            // Not armed: build, arm and fire it here, while the state machine already holds
            // the freshly joined state.
            if (joined && positionMS != null)
                return (await this.ArmAndFireAsync(timelineId, positionMS.Value, loop)).Started;

            return null;
        }
        finally
        {
            this.applyGate.Release();
        }
    }

    private async Task<(ArmAndFireResults Outcome, ChaseArmedStart? Started)> ArmAndFireAsync(int timelineId, double positionMS, int loop)
    {
        Timeline? timeline;
        int? existingArmedInstanceId;

        lock (this.lockObject)
        {
            if (!this.sessions.TryGetValue(timelineId, out var session) || session.Timeline == null)
                return (ArmAndFireResults.Unavailable, null);

            timeline = session.Timeline;
            // A standing armed instance is cleared before a new one is built. Arming marks the
            // build as in flight, so its engine events are ignored meanwhile.
            existingArmedInstanceId = session.ArmedInstanceId == null ? null : TakeArmedInstance(session);
            session.Arming = true;
        }

        if (existingArmedInstanceId is { } staleInstanceId)
            this.portOperationManager.DiscardArmedTimeline(staleInstanceId);

        // The join is armed LeadInMS ahead of the clock, so the controller has time to load and
        // position. A clock at 5000 ms arms at 6000 ms. The join is refused when that target falls
        // within MinFreewheelMS of the end: with a duration of 6050 ms, 6000 >= 5950, so nothing
        // is armed.
        var targetMS = positionMS + LeadInMS;
        if (targetMS >= timeline.DurationMS - MinFreewheelMS)
        {
            this.ClearArming(timelineId);
            return (ArmAndFireResults.Unavailable, null);
        }

        var messageServer = this.serviceProvider.GetService<IMessageServer>();
        if (messageServer == null)
        {
            this.ClearArming(timelineId);
            return (ArmAndFireResults.Unavailable, null);
        }

        JalneTec.WelvaLio.Timeline engineTimeline;
        int? armedInstanceId;
        double loadMS;

        try
        {
            var loadWatch = System.Diagnostics.Stopwatch.StartNew();
            engineTimeline = await messageServer.BuildTimelineInstance(timeline);
            armedInstanceId = await this.portOperationManager.ArmTimeline(timeline.TimelineId, timeline.Code, timeline.Name, engineTimeline, Milliseconds.FromMS(targetMS));
            loadMS = loadWatch.Elapsed.TotalMilliseconds;
        }
        catch (Exception ex)
        {
            this.log.LogWarning(ex, "Timecode join arm failed for timeline {TimelineId}", timelineId);
            this.ClearArming(timelineId);
            return (ArmAndFireResults.Unavailable, null);
        }

        lock (this.lockObject)
        {
            // The session was removed during the awaits. The freshly armed instance has no owner
            // and is discarded at once.
            if (!this.sessions.TryGetValue(timelineId, out var session))
            {
                if (armedInstanceId != null)
                    this.portOperationManager.DiscardArmedTimeline(armedInstanceId.Value);

                return (ArmAndFireResults.Unavailable, null);
            }

            session.Arming = false;
            // A null instance means the engine armed nothing. Arming is already cleared, so there
            // is nothing to wait for.
            if (armedInstanceId == null)
                return (ArmAndFireResults.Unavailable, null);

            session.ArmedInstanceId = armedInstanceId;
            session.ArmedEngineTimeline = engineTimeline;
            session.ArmedTargetMS = targetMS;
        }

        this.log.LogDebug("Timecode join armed {TimelineCode} at {TargetMS:F0} ms (clock {PositionMS:F0} ms, load {LoadMS:F0} ms)", timeline.Code, targetMS, positionMS, loadMS);

        // Wait out the remaining time on the step clock, re-checking TC validity each frame:
        // play the instant the step clock reaches the target.
        while (true)
        {
            var (live, step) = this.ReadInterpolatedClock(timelineId);
            // Gives up when the clock is lost, has fallen more than LeadInMS behind the join
            // position, or has run more than FreewheelIdleGraceMS past the target. With a clock at
            // 5000 ms and a target of 6000 ms, the join is abandoned once the step clock reads
            // below 4000 ms or above 8000 ms. The armed instance is then discarded through the
            // gate and never played late.
            if (!live || step < positionMS - LeadInMS || step > targetMS + FreewheelIdleGraceMS)
            {
                this.log.LogDebug("Timecode join for {TimelineCode} abandoned: clock {Live}, {NowMS:F0} ms vs target {TargetMS:F0} ms", timeline.Code, live ? "live" : "lost", step, targetMS);
                this.QueueDiscardArm(timelineId);
                return (ArmAndFireResults.Abandoned, null);
            }

            var remainingMS = targetMS - step;
            if (remainingMS <= 0)
                break;

            // Sleeps only until SpinWindowMS remain, then yields each pass so the last stretch
            // tracks the step clock closely. For example, 200 ms remaining sleeps 170 ms, and the
            // final 30 ms is yield-looped until the target is reached.
            if (remainingMS > SpinWindowMS)
                await Task.Delay(TimeSpan.FromMilliseconds(remainingMS - SpinWindowMS));
            else
                Thread.Yield();
        }

        var started = this.PlayArmedIfEligible(timelineId, targetMS, loop);
        if (started == null)
            return (ArmAndFireResults.Unavailable, null);

        // Records the join time, so playhead samples are ignored for JoinCooldown.
        this.SetFlag(timelineId, s => s.LastJoinUtc = this.timeProvider.GetUtcNow());

        return (ArmAndFireResults.Started, started);
    }

    /// <summary>
    /// The last clock position plus the time since the clock last advanced. Not live once the
    /// stream has been away longer than the freewheel window.
    /// </summary>
    private (bool Live, double StepMS) ReadInterpolatedClock(int timelineId)
    {
        lock (this.lockObject)
        {
            // Without a clock frame, or once the stream has been quiet past the floored freewheel
            // window, the clock is reported lost. Otherwise elapsed time is added to the last
            // frame: a frame at 5000 ms seen 40 ms ago reads 5040 ms.
            if (!this.sessions.TryGetValue(timelineId, out var session) || session.LastClock == null)
                return (false, 0);

            var elapsedMS = (this.timeProvider.GetUtcNow() - session.LastAdvanceUtc).TotalMilliseconds;
            var freewheelMS = Math.Max(session.Timeline.TimecodeFreewheelMS, MinFreewheelMS);
            if (elapsedMS > freewheelMS)
                return (false, 0);

            var clockMS = TimecodeMath.ToTimelinePositionMS(session.LastClock.Value, session.Timeline.TimecodeOffsetMS);
            return (true, clockMS + elapsedMS);
        }
    }

    private async Task ArmAsync(int timelineId)
    {
        await this.applyGate.WaitAsync();
        try
        {
            Timeline? timeline;
            lock (this.lockObject)
            {
                // Aborts when the request was withdrawn: Arming cleared or a discard pending. Both
                // flags are reset, so a later lead-in can arm again.
                if (!this.sessions.TryGetValue(timelineId, out var session) || !session.Arming || session.DiscardArmPending)
                {
                    // Go-time changed its mind: abort instead of arming a stale request.
                    if (session != null)
                    {
                        session.Arming = false;
                        session.DiscardArmPending = false;
                    }
                    return;
                }

                timeline = session.Timeline;
            }

            var messageServer = this.serviceProvider.GetService<IMessageServer>();
            if (messageServer == null || timeline == null)
            {
                this.ClearArming(timelineId);
                return;
            }

            var engineTimeline = await messageServer.BuildTimelineInstance(timeline);

            // No target position at arm time: the instance loads and parks at 0.
            var armedInstanceId = await this.portOperationManager.ArmTimeline(timeline.TimelineId, timeline.Code, timeline.Name, engineTimeline, null);

            lock (this.lockObject)
            {
                // The same checks run again after the awaits, because the clock may have left the
                // window meanwhile. An instance armed too late is discarded rather than kept.
                if (!this.sessions.TryGetValue(timelineId, out var session) || !session.Arming || session.DiscardArmPending || armedInstanceId == null)
                {
                    if (armedInstanceId != null)
                        this.portOperationManager.DiscardArmedTimeline(armedInstanceId.Value);

                    if (session != null)
                    {
                        session.Arming = false;
                        session.DiscardArmPending = false;
                    }
                    return;
                }

                session.ArmedInstanceId = armedInstanceId;
                session.ArmedEngineTimeline = engineTimeline;
                // A lead-in arm parks at 0, so PlayArmedIfEligible accepts positions up to
                // ArmJoinSlackMS from the start.
                session.ArmedTargetMS = 0;
                session.Arming = false;
            }

            this.log.LogInformation("Armed timeline {TimelineCode} instance {InstanceId} for timecode lead-in", timeline.Code, armedInstanceId);
        }
        catch (Exception ex)
        {
            this.log.LogWarning(ex, "Timecode lead-in arm failed for timeline {TimelineId}", timelineId);
            this.ClearArming(timelineId);
        }
        finally
        {
            this.applyGate.Release();
        }
    }

    private async Task DiscardArmAsync(int timelineId)
    {
        await this.applyGate.WaitAsync();
        try
        {
            int? armedInstanceId = null;
            lock (this.lockObject)
            {
                if (this.sessions.TryGetValue(timelineId, out var session))
                    armedInstanceId = TakeArmedInstance(session);
            }

            if (armedInstanceId is { } instanceId)
                this.portOperationManager.DiscardArmedTimeline(instanceId);
        }
        finally
        {
            this.applyGate.Release();
        }
    }

    /// <summary>
    ///     Performs a state-machine decision on the engine. Runs on the thread pool, serialised
    ///     through the apply gate, so the engine's own threads are never blocked and no engine
    ///     lock is taken while the service lock is held.
    /// </summary>
    private async Task ApplyAsync(int timelineId, TimecodeChaseTick tick)
    {
        await this.applyGate.WaitAsync();
        try
        {
            switch (tick.Action)
            {
                case TimecodeChaseActions.PlayAt:
                {
                    var configManager = this.serviceProvider.GetService<IConfigManager>();
                    // Without a config manager the play is not license-gated.
                    if (configManager == null || LicenseTiers.IsLicensed(configManager, LicensedFeature.TimecodeChase))
                    {
                        // Marks the play as the chase's own, so its Playing event and the stop of
                        // the old instance are not taken as user actions. Every branch below
                        // clears the mark again.
                        this.SetFlag(timelineId, s => s.ExpectEnginePlay = true);

                        // Prefer the prepared lead-in instance while it is still eligible.
                        if (this.PlayArmedIfEligible(timelineId, tick.PositionMS, 1) != null)
                        {
                            this.SetFlag(timelineId, s => s.ExpectEnginePlay = false);
                            break;
                        }

                        if (tick.PositionMS != null)
                        {
                            var phantomArm = await this.ArmAndFireAsync(timelineId, tick.PositionMS.Value, 1);
                            // Abandoned also ends here, so a join whose clock went away is not
                            // replaced by a late positioned start.
                            if (phantomArm.Outcome != ArmAndFireResults.Unavailable)
                            {
                                this.SetFlag(timelineId, s => s.ExpectEnginePlay = false);
                                break;
                            }
                        }

                        var messageServer = this.serviceProvider.GetService<IMessageServer>();
                        Timeline? timeline;
                        lock (this.lockObject)
                        {
                            timeline = this.sessions.TryGetValue(timelineId, out var session) ? session.Timeline : null;
                        }

                        try
                        {
                            if (messageServer != null && timeline != null)
                            {
                                var engineTimeline = await messageServer.BuildTimelineInstance(timeline);
                                var position = tick.PositionMS != null
                                    ? Milliseconds.FromMS(tick.PositionMS.Value)
                                    : (Milliseconds?)null;

                                await this.portOperationManager.PlayTimeline(timeline.TimelineId, timeline.Code, timeline.Name, engineTimeline, 1, position);
                                this.log.LogInformation("Timecode chase PlayAt {TimelineCode} at TC {TimecodePositionMS:F0} ms", timeline.Code, tick.PositionMS);
                            }
                        }
                        finally
                        {
                            this.SetFlag(timelineId, s => s.ExpectEnginePlay = false);
                        }
                    }

                    break;
                }

                case TimecodeChaseActions.Pause:
                    this.SetFlag(timelineId, s => s.ExpectEnginePause = true);
                    this.portOperationManager.Pause(PlayingDataTypes.Timeline, timelineId);
                    break;

                case TimecodeChaseActions.Stop:
                {
                    int? armedInstanceId;
                    lock (this.lockObject)
                    {
                        armedInstanceId = this.sessions.TryGetValue(timelineId, out var session)
                            ? session.ArmedInstanceId
                            : null;
                    }

                    // The flag brackets the stop call. Stop events raised synchronously during it
                    // are read as playback ended, not as a user stop.
                    this.SetFlag(timelineId, s => s.ExpectEngineStop = true);
                    // -1 is passed when no instance is armed.
                    this.portOperationManager.StopTimeline(timelineId, false, armedInstanceId ?? -1);
                    this.SetFlag(timelineId, s => s.ExpectEngineStop = false);
                    break;
                }
            }
        }
        catch (Exception ex)
        {
            this.log.LogWarning(ex, "Timecode chase apply failed for timeline {TimelineId}", timelineId);
        }
        finally
        {
            this.applyGate.Release();
        }
    }

    private (bool Live, double PositionMS, bool InRange) ReadClock(Timeline timeline)
    {
        var clockValue = this.clock.Current;
        var live = clockValue != null
                   && clockValue.Value.StreamId == timeline.TimecodeStreamId
                   && this.IsClockFresh(timeline);

        if (!live)
            return (false, 0, false);

        var positionMS = TimecodeMath.ToTimelinePositionMS(clockValue.Value, timeline.TimecodeOffsetMS);
        return (true, positionMS, TimecodeMath.IsInRange(positionMS, timeline.DurationMS));
    }

    private bool IsClockFresh(Timeline timeline)
    {
        // Freshness follows the chase's own dropout setting — BUT the tick-rate staleness
        // window is the floor: honouring a short configured window would declare the source
        // absent between two timecode frames that are perfectly steady at normal cadence.
        var clockTimestampUtc = this.clock.LastReceivedUtc;
        if (clockTimestampUtc == null)
            return false;

        // The window is the larger of the clock's staleness window and the floored freewheel
        // setting. A freewheel of 20 ms still waits at least MinFreewheelMS, or the stale window
        // if that is longer.
        var windowMS = Math.Max(TimecodeClock.StaleWindow.TotalMilliseconds, Math.Max(timeline.TimecodeFreewheelMS, MinFreewheelMS));
        return (this.timeProvider.GetUtcNow() - clockTimestampUtc.Value).TotalMilliseconds <= windowMS;
    }

    /// <summary>
    /// Engine playhead of the timeline, only while the chase is locked or freerunning, no
    /// join play is in flight or just sent, and the timeline is playing. Null otherwise.
    /// </summary>
    private double? ReadSettledPlayhead(ChaseSession session, int timelineId, DateTimeOffset now)
    {
        if (session.Machine.State != TimecodeChaseStates.Locked && session.Machine.State != TimecodeChaseStates.Freerun)
            return null;

        // Playhead samples right after a join, or while a chase play is in flight, would show the
        // engine still seeking. Samples within JoinCooldown of the last join are therefore
        // dropped.
        if (session.ExpectEnginePlay || now - session.LastJoinUtc < JoinCooldown)
            return null;

        var (positionMS, _, status) = this.portOperationManager.GetPlayerPositionMS(PlayingDataTypes.Timeline, timelineId);
        if (status != PlayerStatuses.Playing)
            return null;

        if (positionMS == null)
            return null;

        return positionMS.Value.InternalValue;
    }

    /// <summary>
    /// Plays the prepared instance when one stands and the requested position lies within
    /// the slack of its armed target; a prepared instance that is too far off is discarded.
    /// Returns the start, or null when nothing was played.
    /// </summary>
    private ChaseArmedStart? PlayArmedIfEligible(int timelineId, double? positionMS, int loop)
    {
        (int InstanceId, JalneTec.WelvaLio.Timeline Engine, Timeline Timeline)? play = null;
        int? staleInstanceId = null;

        lock (this.lockObject)
        {
            if (!this.sessions.TryGetValue(timelineId, out var session)
                || session.ArmedInstanceId == null
                || session.ArmedEngineTimeline == null)
                return null;

            // A position far from the armed target means timing slipped since the arm:
            // discard the prepared instance and let the caller join at the current position.
            var targetMS = session.ArmedTargetMS ?? 0;
            // Positions within ArmJoinSlackMS of the target play the prepared instance. With a
            // target of 6000 ms, a request at 6400 ms plays it, while one at 6600 ms discards it.
            // A null position always plays. An unset target counts as 0, which is where a lead-in
            // arm parks.
            if (positionMS != null && Math.Abs(positionMS.Value - targetMS) > ArmJoinSlackMS)
            {
                staleInstanceId = TakeArmedInstance(session);
            }
            else
            {
                play = (session.ArmedInstanceId.Value, session.ArmedEngineTimeline, session.Timeline);
                // Clears the armed slot under the lock before the engine call, so no concurrent
                // caller can also claim this instance.
                TakeArmedInstance(session);
            }
        }

        if (staleInstanceId is { } staleId)
            this.portOperationManager.DiscardArmedTimeline(staleId);

        if (play == null)
            return null;

        var (instanceId, engineTimeline, timeline) = play.Value;

        // A refused armed play discards the instance; the null result lets the caller fall back to
        // an ordinary start.
        if (!this.portOperationManager.PlayArmedTimeline(instanceId, timeline.TimelineId, timeline.Code, timeline.Name, engineTimeline, loop))
        {
            this.portOperationManager.DiscardArmedTimeline(instanceId);
            return null;
        }

        this.SetFlag(timelineId, s => s.InstanceId = instanceId);
        this.log.LogInformation("Play armed timeline {TimelineCode} instance {InstanceId} at TC {TimecodePositionMS:F0} ms", timeline.Code, instanceId, positionMS);
        return new ChaseArmedStart(instanceId, engineTimeline);
    }

    /// <summary>
    /// Clears every arm field together, including the in-flight and pending-discard flags, and
    /// returns the instance id for the caller to discard or play outside the lock.
    /// </summary>
    private static int? TakeArmedInstance(ChaseSession session)
    {
        var id = session.ArmedInstanceId;
        session.ArmedInstanceId = null;
        session.ArmedEngineTimeline = null;
        session.ArmedTargetMS = null;
        session.Arming = false;
        session.DiscardArmPending = false;
        return id;
    }

    private void ClearArming(int timelineId) => this.SetFlag(timelineId, s => s.Arming = false);

    private void SetFlag(int timelineId, Action<ChaseSession> mutate)
    {
        lock (this.lockObject)
            if (this.sessions.TryGetValue(timelineId, out var session))
                mutate(session);
    }

    private void FinishPlaybackEnded(ChaseSession session, int timelineId, bool userStop, List<int> armIds, List<int> discardArmIds)
    {
        if (userStop)
            session.Machine.OnUserStop();
        else
            session.Machine.OnPlaybackEnded();

        var (live, pos, inRange) = this.ReadClock(session.Timeline);
        if (live)
        {
            // After playback ends with the clock live, the machine is told the stream is quiet
            // when the clock is out of range or more than LeadInMS before the end. Near the end it
            // is left as is.
            if (!inRange || pos < session.Timeline.DurationMS - LeadInMS)
                session.Machine.OnStreamQuiet();
        }

        // The clock may already be inside the lead-in window: catch it now that playback has
        // ended.
        if (live)
            this.ConsiderLeadInArm(session, timelineId, pos, armIds, discardArmIds);
    }

    private void ConsiderLeadInArm(ChaseSession session, int timelineId, double positionMS, List<int> armIds, List<int> discardArmIds)
    {
        var state = session.Machine.State;
        // Lead-in arming applies only while nothing is coupled to playback.
        if (state != TimecodeChaseStates.Idle && state != TimecodeChaseStates.Uncoupled)
            return;

        // Only the last LeadInMS before t=0 arms the lead-in: -1000 <= position < 0. At most one
        // arm is in flight or standing at a time.
        if (positionMS < 0 && positionMS >= -LeadInMS)
        {
            if (session.ArmedInstanceId == null && !session.Arming && !session.DiscardArmPending)
            {
                session.Arming = true;
                armIds.Add(timelineId);
                this.log.LogInformation("Timecode lead-in arm for {TimelineCode} at {PositionMS:F0} ms before t=0", session.Timeline.Code, positionMS);
            }
        }
        else if (positionMS < -LeadInMS)
        {
            if (session.ArmedInstanceId != null || session.Arming)
            {
                session.DiscardArmPending = true;
                discardArmIds.Add(timelineId);
            }
        }
    }

    private void LogChaseOffset(int timelineId, string code, double tcPositionMS, double playheadMS)
    {
        // At most once a second per chasing timeline: comparing the two timebases shows the
        // drift of a phantom chase.
        this.log.LogTrace("Timecode chase offset {TimelineCode} ({TimelineId}): TC {TimecodeMS:F0} ms, playhead {PlayheadMS:F0} ms, delta {DeltaMS:F0} ms (playhead minus TC)", code, timelineId, tcPositionMS, playheadMS, playheadMS - tcPositionMS);
    }

    /// <summary>
    /// Frames are compared field by field, including the frame rate type, so a rate change counts
    /// as an advance.
    /// </summary>
    private static bool SameClock(ArtTimeCodeFrame a, ArtTimeCodeFrame b) =>
        a.Hours == b.Hours && a.Minutes == b.Minutes && a.Seconds == b.Seconds && a.Frames == b.Frames && a.Type == b.Type;

    /// <summary>
    /// Minimum gap between a join and the next engine playhead sample that is trusted.
    /// </summary>
    private static readonly TimeSpan JoinCooldown = TimeSpan.FromSeconds(2);

    /// <summary>
    ///     Result of <see cref="ArmAndFireAsync" />: <see cref="Abandoned" /> means the clock
    ///     went away or ran past the target while waiting — the caller should not fall back to
    ///     a delayed start.
    /// </summary>
    private enum ArmAndFireResults
    {
        Started,
        Abandoned,
        Unavailable,
    }

    private sealed class ChaseSession
    {
        public Timeline Timeline { get; set; }

        public TimecodeChaseStateMachine Machine { get; } = new();

        public DateTimeOffset LastAdvanceUtc { get; set; }

        public ArtTimeCodeFrame? LastClock { get; set; }

        public int? InstanceId { get; set; }

        public bool ExpectEnginePause { get; set; }

        public bool ExpectEngineStop { get; set; }

        /// <summary>
        ///     True while an engine play started by the chase is in flight, so the Playing
        ///     event it causes is not mistaken for a user play.
        /// </summary>
        public bool ExpectEnginePlay { get; set; }

        /// <summary>
        ///     While true, an incoming Playing event is the lead-in arm taking playback, not a
        ///     user play.
        /// </summary>
        public bool Arming { get; set; }

        /// <summary>
        ///     Armed lead-in instance, awaiting the position it plays at. Set only after the
        ///     engine arm completes — never while <see cref="Arming" /> is true, so the Play
        ///     handler cannot claim an instance still negotiating a controller.
        ///     Discarded rather than played once <see cref="DiscardArmPending" /> is set.
        /// </summary>
        public int? ArmedInstanceId { get; set; }

        /// <summary>
        ///     Engine timeline definition for <see cref="ArmedInstanceId" />, retained so clock
        ///     ticks can play the instance without rebuilding it. Null while not armed.
        /// </summary>
        public JalneTec.WelvaLio.Timeline ArmedEngineTimeline { get; set; }

        /// <summary>
        ///     Timeline position (≥ 0) the armed instance will be ready to begin at. Null while
        ///     not armed.
        /// </summary>
        public double? ArmedTargetMS { get; set; }

        /// <summary>
        ///     Set by the clock handler when it decides to discard an in-flight arm; the arm
        ///     awaitable observes it after the engine call resolves and aborts rather than
        ///     retrying blindly. Cleared once the discard fires.
        /// </summary>
        public bool DiscardArmPending { get; set; }

        /// <summary>
        ///     Last second where offset-diagnostics were published; see
        ///     <see cref="TimecodeChaseService.LogChaseOffset" />.
        /// </summary>
        public DateTimeOffset LastOffsetLogUtc { get; set; }

        /// <summary>
        ///     When this session last joined (engine play sent); playhead samples are not
        ///     trusted for a while after.
        /// </summary>
        public DateTimeOffset LastJoinUtc { get; set; }
    }
}
