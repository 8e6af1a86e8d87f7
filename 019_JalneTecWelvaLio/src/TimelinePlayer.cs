/*
 * Schedules timeline events against a master clock and runs them on three long-running tasks: a
 * player loop, an executor and a preloader, linked by two unbounded channels. The player loop
 * advances each playing TimelineInstance's play cursor, keeps that cursor's events in a pending
 * list, waits on the timer waiter until the earliest is due, and then writes due events to the
 * execute channel. A separate load cursor per instance feeds preloadable events to the preload
 * channel ahead of play. Every queued event increments busyEvents and resets isIdleing, and the
 * consumer decrements it when done, so the loop does not plan its next step while any event is
 * still in flight. Public methods act on the instance dictionary, and most then set
 * playDataAvailable and/or reevaluateNextTimestamp so the loop re-plans.
 */
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Channels;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio
{
    public partial class TimelinePlayer : IDisposable
    {
        /// <summary>
        /// Static, so instance ids are unique across every TimelinePlayer in the process;
        /// incremented atomically, so the first id handed out is 1.
        /// </summary>
        private static int instanceIdCounter = 0;
        private readonly ILogger log;
        private readonly ILoggerFactory loggerFactory;
        /// <summary>
        /// Cancelled only by Dispose; the player loop checks it once per pass, so shutdown waits
        /// for the current pass to finish.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        private readonly Task runnerTask;
        private readonly Task executerTask;
        private readonly Task preloaderTask;

        private readonly IHighAccuracyTimer timelineTimer;
        private readonly IMasterClock masterClock;
        private readonly Channel<TimelineEventInstance> executeChannel;
        private readonly Channel<TimelineEventInstance> preloadChannel;
        private readonly IPlayer faderPlayer;
        /// <summary>
        /// Manual-reset signal for the wait at the top of each loop pass; set by Load, Play,
        /// pause/resume and the internal end event, and reset by the loop whenever it has nothing
        /// scheduled.
        /// </summary>
        private readonly ManualResetEvent playDataAvailable = new ManualResetEvent(false);
        /// <summary>
        /// Raised by control methods when the schedule may have changed; the timer waiter reads it
        /// through a delegate, and the loop clears it after each pass that found a next timestamp.
        /// </summary>
        private bool reevaluateNextTimestamp = false;
        /// <summary>
        /// Signalled while no queued event is in flight; starts signalled because nothing is queued
        /// yet.
        /// </summary>
        private readonly ManualResetEvent isIdleing = new ManualResetEvent(true);
        /// <summary>
        /// Count of events written to either channel and not yet finished; changed only through
        /// Interlocked, and whichever consumer brings it to zero sets isIdleing.
        /// </summary>
        private int busyEvents = 0;
        /// <summary>
        /// Keyed by instance id; the loop removes an entry once its instance reports HasCompleted,
        /// after which every lookup by that id fails.
        /// </summary>
        private readonly ConcurrentDictionary<int, TimelineInstance> timelineInstances = new ConcurrentDictionary<int, TimelineInstance>();
        internal long PlayerLoopIterations;
        /// <summary>
        /// Created when the player loop starts and nulled when it exits, so the consumers use ?.
        /// and skip freezing outside that span.
        /// </summary>
        private ITimerWaiter? timerWaiter;
        /// <summary>
        /// How far ahead of the clock the load cursor is topped up on each pass, through
        /// GetPreloadWindowEnd.
        /// </summary>
        public Milliseconds PreloadWindowMS { get; set; } = Milliseconds.FromS(3);
        /// <summary>
        /// Upper bound on one timed wait, so the loop re-plans at least this often even when the
        /// next event is far off.
        /// </summary>
        private readonly Milliseconds MaxWaitPerCycle = Milliseconds.FromS(5);
        /// <summary>
        /// One lead time used three ways: preload-only copies are scheduled this long before their
        /// event, the initial preload covers timeline times up to this value, and the preload check
        /// event sits this far before the timeline end.
        /// </summary>
        private readonly Milliseconds PreloadTimeMS = new Milliseconds(1000);

        /// <summary>
        /// Starts at 1.0; each created instance subscribes its timeline's MasterDimmer to it.
        /// </summary>
        public ISubjectWithValue<double> MasterDimmer { get; } = new SubjectWithValue<double>(1.0, false);

        /// <summary>
        /// Granularity for reading the master clock and for rounding wait targets.
        /// </summary>
        private readonly Milliseconds ClockResolutionMS = Milliseconds.FromMS(5);

        /// <summary>
        /// Carries every instance's PlayerStatus changes, tagged with the instance id and the
        /// timeline's internal id.
        /// </summary>
        private readonly Subject<(int instanceId, int? timelineId, PlayerStatuses status)> playbackActive = new();

        /// <summary>
        /// Each task is started with StartNew plus Unwrap, so the stored Task tracks the whole
        /// async method and not just its first synchronous part; the consumers are started before
        /// the player loop that feeds them.
        /// </summary>
        public TimelinePlayer(ILoggerFactory loggerFactory, IHighAccuracyTimer timelineTimer, IPlayer faderPlayer, IMasterClock masterClock)
        {
            this.loggerFactory = loggerFactory;
            log = loggerFactory.CreateLogger("TimelinePlayer");
            this.timelineTimer = timelineTimer;
            this.masterClock = masterClock;
            this.faderPlayer = faderPlayer;

            var options = new UnboundedChannelOptions() { SingleReader = true, SingleWriter = true };
            this.executeChannel = Channel.CreateUnbounded<TimelineEventInstance>(options);
            executerTask = Task.Factory.StartNew(() => ExecuteEvents(), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();

            this.preloadChannel = Channel.CreateUnbounded<TimelineEventInstance>(options);
            preloaderTask = Task.Factory.StartNew(() => PreloadEvents(), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();

            runnerTask = Task.Factory.StartNew(() => Player(), CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default).Unwrap();
        }

        /// <summary>
        /// Runs events strictly in channel order, one at a time: every async trigger is awaited
        /// before the next event is read, so a slow trigger delays all later events.
        /// </summary>
        private async Task ExecuteEvents()
        {
            await foreach (var eventData in executeChannel.Reader.ReadAllAsync())
            {
                // Freeze and unfreeze bracket each event, the unfreeze in finally so it also
                // happens when the event is skipped or throws.
                timerWaiter?.FreezeTimer();
                try
                {
                    // Events of a stopped instance are dropped, but finally still decrements
                    // busyEvents.
                    if (eventData.Instance.HasStopped)
                    {
                        continue;
                    }
                    log.LogInformation("Executing event {EventName} of type {EventType} at {TimestampMS:N0}, actual timestamp {ActualTimestampMS:N0}", eventData.Event.Name, eventData.Event.GetType().Name, eventData.TimestampMS, eventData.Instance.GetEventClockMS(masterClock));
                    // Scrub means playback began part way in, at a non-zero start position, and
                    // this event lies before it: with start 10,000, an event at 4,000 is scrubbed
                    // and one at 12,000 is not.
                    var scrub = eventData.Instance.StartPosition != Milliseconds.Zero && eventData.TimestampMS < eventData.Instance.StartPosition;
                    // For scrubbed events the offset is how far the instance clock has run past
                    // the start position; otherwise it is zero. A null result, possible only
                    // through the subtraction, skips the event.
                    var scrubOffset = scrub
                        ? eventData.Instance.GetEventClockMS(masterClock) - eventData.Instance.StartPosition
                        : (Milliseconds?)Milliseconds.Zero;
                    if (scrubOffset is null)
                    {
                        continue;
                    }

                    bool handled = false;

                    // Dispatch by interface, not concrete type, so that a user
                    // TimelineEvent of a custom type still works.
                    if (eventData.Event is ITimelineEventTrigger syncTrigger)
                    {
                        handled = true;
                        // Scrubbed sync triggers are not fired; only a fade-out joins part way.
                        // Example: fade-out at 50,000, start 55,000, scrub offset 200 gives
                        // JoinFadeOut(5,200), the point inside the fade.
                        if (!scrub)
                        {
                            syncTrigger.Trigger(eventData.TimestampMS);
                        }
                        else if (eventData.Event is TimelineEventInternalFadeOut)
                        {
                            // fade boundaries are time driven, so that mid-fade scrubbing
                            // lands on the correct point in the fade
                            eventData.Instance.JoinFadeOut(eventData.Instance.StartPosition + scrubOffset.Value - eventData.TimestampMS);
                        }
                    }
                    // An event may implement several of these interfaces; every matching branch
                    // runs, in this order. Scrubbed async triggers are skipped.
                    if (eventData.Event is ITimelineEventTriggerAsync asyncTrigger)
                    {
                        handled = true;
                        if (!scrub)
                        {
                            await asyncTrigger.TriggerAsync(eventData.TimestampMS);
                        }
                    }
                    // Takes the preload instance of the pass being played (LoopCount), while the
                    // preloader uses LoadLoopCount. A missing instance or a preload-only entry
                    // triggers nothing; the scrub offset tells the trigger how far in to start.
                    if (eventData.Event is ITimelineEventHasPreload hasPreload)
                    {
                        handled = true;
                        var preloadInstance = eventData.Instance.GetCurrentPreloadInstance(hasPreload, eventData.Instance.LoopCount);
                        if (preloadInstance != null && !eventData.PreloadOnly)
                        {
                            await hasPreload.TriggerAsync(preloadInstance, eventData.TimestampMS, scrubOffset.Value);
                        }
                    }

                    // Awaited on this task, so the check's work holds up the execute queue and
                    // keeps busyEvents above zero until it returns.
                    if (eventData.Event is TimelineEventInternalPreloadCheck internalPreloadCheck)
                    {
                        handled = true;
                        await internalPreloadCheck.TriggerAsync(eventData.Instance, eventData.TimestampMS);
                    }

                    // Marks the instance ended, then wakes the loop with a re-plan so it sees the
                    // end without waiting for its timeout.
                    if (eventData.Event is TimelineEventInternalEnd internalEnd)
                    {
                        handled = true;
                        internalEnd.Trigger(eventData.Instance, eventData.TimestampMS);
                        eventData.Instance.InternalEndTriggered();
                        playDataAvailable.Set();
                        reevaluateNextTimestamp = true;
                    }
                    if (eventData.Event is not ITimelineEventHasPreload)
                    {
                        // preload events track their completion in the preload instance
                        eventData.Instance.EventExecutionComplete(eventData.Event);
                    }
                    if (!handled)
                    {
                        log.LogWarning("Event {EventName} of type {EventType} isn't handled", eventData.Event.Name, eventData.Event.GetType().Name);
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends only this event; the loop moves on to the next one.
                    log.LogError(ex, "Failed to execute event: {Message}", ex.Message);
                }
                finally
                {
                    // The first executed event past a non-zero start position ends scrub mode:
                    // with start 10,000, an event at 10,500 resets it, so later events trigger
                    // normally.
                    if (eventData.TimestampMS > eventData.Instance.StartPosition && eventData.Instance.StartPosition != Milliseconds.Zero)
                    {
                        eventData.Instance.ResetStartPosition();
                    }
                    if (Interlocked.Decrement(ref busyEvents) == 0)
                    {
                        isIdleing.Set();
                    }
                    timerWaiter?.UnfreezeTimer();
                    log.LogDebug("Executing event {EventName} of type {EventType} done", eventData.Event.Name, eventData.Event.GetType().Name);
                }
            }
        }

        /// <summary>
        /// Works through preload entries one at a time in order; only preloadable events do work,
        /// but every entry still decrements busyEvents.
        /// </summary>
        private async Task PreloadEvents()
        {
            await foreach (var eventData in preloadChannel.Reader.ReadAllAsync())
            {
                timerWaiter?.FreezeTimer();
                try
                {
                    if (eventData.Event is ITimelineEventHasPreload hasPreload)
                    {
                        try
                        {
                            var watch = Stopwatch.StartNew();
                            log.LogInformation("Preloading event {EventName} of type {EventType} to be triggered at {TimestampMS:N0}, current {ActualTimestampMS:N0}", eventData.Event.Name, eventData.Event.GetType().Name, eventData.TimestampMS, eventData.Instance.GetEventClockMS(masterClock));
                            // LoadLoopCount is the pass being loaded, which can run ahead of the
                            // pass being played.
                            var preloadInstance = eventData.Instance.GetCurrentPreloadInstance(hasPreload, eventData.Instance.LoadLoopCount);
                            if (preloadInstance != null)
                            {
                                // Hands the timeline's clock anchor to the preload instance only
                                // when the timeline has one and the preload instance has none yet.
                                if (eventData.Instance.MasterClockOffset is not null && preloadInstance.MasterClockOffset is null)
                                {
                                    preloadInstance.SetMasterClockOffset(eventData.Instance.MasterClockOffset.Value);
                                }
                                // The last argument is start position minus event time: 6,000 for
                                // an event at 4,000 when playback starts at 10,000, and negative
                                // for events after the start.
                                await hasPreload.Preload(preloadInstance, eventData.TimestampMS, eventData.Instance, eventData.Instance.StartPosition - eventData.TimestampMS);
                            }
                            watch.Stop();
                            log.LogDebug("Preloading event {EventName} of type {EventType} took {DurationMS:N0} ms", eventData.Event.Name, eventData.Event.GetType().Name, watch.ElapsedMilliseconds);
                        }
                        catch (Exception ex)
                        {
                            // A failed preload is only logged; busyEvents and the timer are still
                            // released in finally.
                            log.LogError(ex, "Failed to preload event: {Message}", ex.Message);
                        }
                    }
                }
                finally
                {
                    if (Interlocked.Decrement(ref busyEvents) == 0)
                    {
                        isIdleing.Set();
                    }
                    timerWaiter?.UnfreezeTimer();
                }
                
            }
        }

        public Milliseconds MasterClockMS => masterClock.GetClockMS(ClockResolutionMS);

        /// <summary>The timestamp rounded up to a whole number of clock resolution steps.</summary>
        private Milliseconds CeilingToResolution(Milliseconds timestamp)
            => Milliseconds.FromMS(Math.Ceiling(timestamp.InternalValue / ClockResolutionMS.InternalValue) * ClockResolutionMS.InternalValue);

        /// <summary>
        /// True only while at least one instance's IsPlaying holds true.
        /// </summary>
        public bool IsActive
        {
            get
            {
                if (timelineInstances.IsEmpty)
                {
                    return false;
                }
                return timelineInstances.Any(x => x.Value.IsPlaying.Value);
            }
        }

        public IObservable<(int instanceId, int? timelineId, PlayerStatuses status)> PlaybackActive => playbackActive.AsObservable();

        /// <summary>
        /// The loop: wait for a signal or timeout, wait until idle, advance every playing instance
        /// by one group and top up its preloads, wait until the earliest pending event is due,
        /// dispatch the due events, then retire completed instances. nextEvents outlives each pass,
        /// so events stay pending until due or dropped.
        /// </summary>
        private async Task Player()
        {
            using var scope = log.BeginScope("Player");
            log.LogTrace("Timeline Worker Thread Id {ThreadId}", Environment.CurrentManagedThreadId);
            var nextEvents = new List<TimelineEventInstance>();
            // Built on this task with the idle event, the high-accuracy timer and a delegate
            // reading reevaluateNextTimestamp.
            timerWaiter = masterClock.GetTimerWaiter("TimelinePlayer", isIdleing, timelineTimer, () => reevaluateNextTimestamp);
            timerWaiter.SetStarted();
            while (!cts.IsCancellationRequested)
            {
                PlayerLoopIterations++;
                // Returns when playDataAvailable is set or after the 1000 timeout; a timeout just
                // re-plans with the same pending list.
                timerWaiter.WaitOne(playDataAvailable, 1000);
                if (timelineInstances.IsEmpty)
                {
                    // Reset so the next wait blocks rather than spinning with no instances.
                    playDataAvailable.Reset();
                    continue;
                }
                // Blocks until every queued execute or preload has finished, so the statuses,
                // cursors and anchors read below reflect completed events.
                isIdleing.WaitOne();
                Milliseconds? nextTimestamp = null;
                var now = MasterClockMS;
                foreach (var item in timelineInstances.Where(x => x.Value.IsPlaying.Value))
                {
                    var (_, timelineInstance) = item;
                    timelineInstance.CheckInternalEnd();
                    // The first pass anchors the instance's timeline zero to the current clock:
                    // timeline time T becomes due at clock now + T.
                    if (timelineInstance.MasterClockOffset is null)
                    {
                        timelineInstance.SetMasterClockOffset(now);
                    }
                    else
                    {
                        timelineInstance.ClampRestartOffset(now);
                    }
                    // A paused instance refreshes its paused offset with now on every pass and
                    // goes from Playing to Paused; an unpaused instance still Cued, Preloading or
                    // Paused becomes Playing.
                    if (timelineInstance.IsPaused)
                    {
                        timelineInstance.SetPausedMasterClockOffset(now);
                        if (timelineInstance.PlayerStatus.Value == PlayerStatuses.Playing)
                        {
                            timelineInstance.SetPlayerStatus(PlayerStatuses.Paused);
                        }
                    }
                    else if (timelineInstance.PlayerStatus.Value is PlayerStatuses.Cued or
                             PlayerStatuses.Preloading or PlayerStatuses.Paused)
                    {
                        timelineInstance.SetPlayerStatus(PlayerStatuses.Playing);
                    }
                    // Paused or Played instances advance no cursor this pass.
                    switch (timelineInstance.PlayerStatus.Value)
                    {
                        case PlayerStatuses.Paused:
                        case PlayerStatuses.Played:
                            continue;
                    }
                    // Each pass moves the play cursor by one timestamp group, so each instance
                    // adds at most one group per pass.
                    if (timelineInstance.PlayMoveNext())
                    {
                        if (!timelineInstance.HasStopped)
                        {
                            // Tops up the load cursor through the preload window before the group
                            // is queued.
                            await ProcessPreload(timelineInstance, timelineInstance.GetPreloadWindowEnd(now, PreloadWindowMS));
                            var playItem = timelineInstance.CurrentPlayItem!.Value;
                            // Each preloadable event gets a preload-only copy PreloadTimeMS
                            // earlier, clamped at zero: an event at 4,500 gets a copy at 3,500,
                            // one at 600 a copy at 0. Copies are never sent to the executor; they
                            // only make the loop wake earlier and clean up.
                            nextEvents.AddRange(playItem.Value.Where(x => x is ITimelineEventHasPreload).Select(x => new TimelineEventInstance(Milliseconds.FromMS(Math.Max(0, (playItem.Key - PreloadTimeMS).InternalValue)), x, timelineInstance, true)));
                            // Every event of the group, preloadable or not, is queued for
                            // execution at the group's timeline time.
                            nextEvents.AddRange(playItem.Value.Select(x => new TimelineEventInstance(playItem.Key, x, timelineInstance, false)));
                        }
                    }
                    else
                    {
                        // Nothing left to play: keep topping preloads up during the wind-down
                        // so a preloadable event scheduled deep into the tail still starts on
                        // time.
                        if (!timelineInstance.HasStopped)
                        {
                            // Runs during the wind-down too, for a stopped instance skipped, so
                            // loading keeps pace with the window.
                            await ProcessPreload(timelineInstance, timelineInstance.GetPreloadWindowEnd(now, PreloadWindowMS));
                        }
                        // An instance is told nothing more remains only when none of its own
                        // events are still pending, since the list is shared between
                        // instances.
                        if (!nextEvents.Any(x => x.Instance == timelineInstance))
                        {
                            timelineInstance.NothingMoreToPlay();
                        }
                    }
                }
                // Events of paused or stopped instances stay in nextEvents but are neither waited
                // on nor dispatched.
                var filteredEvents = nextEvents.Where(x => !x.Instance.IsPaused && !x.Instance.HasStopped).ToList();
                // Absolute due time is timeline time plus the instance's anchor, a null anchor
                // counting as zero; DefaultIfEmpty makes an empty list yield null instead of
                // throwing.
                var minNextTimeStamp = filteredEvents.Select(x => (Milliseconds?)(x.TimestampMS + (x.Instance.MasterClockOffset ?? Milliseconds.Zero))).DefaultIfEmpty().Min();
                if (minNextTimeStamp is not null)
                {
                    // nextTimestamp is always null at this point, so this adopts the minimum.
                    if (nextTimestamp is null || minNextTimeStamp < nextTimestamp)
                    {
                        nextTimestamp = minNextTimeStamp;
                    }
                    log.LogTrace("Next timestamp {NextTimestampMS}, current clock {MasterClockMS}. ReEval: {ReEval}", minNextTimeStamp, now, reevaluateNextTimestamp);
                }

                if (nextTimestamp is null)
                {
                    // Nothing pending: the next pass waits for a signal or the timeout.
                    playDataAvailable.Reset();
                }
                else
                {
                    // Waits only when the target is still ahead; overdue events go straight to
                    // dispatch.
                    if (nextTimestamp > MasterClockMS)
                    {
                        // Example: next event at 20,000 with the clock at 12,000 waits only until
                        // 17,000, then re-plans.
                        if (nextTimestamp.Value - MasterClockMS > MaxWaitPerCycle)
                        {
                            nextTimestamp = MasterClockMS + MaxWaitPerCycle;
                        }
                        // Rounded up to a resolution step so the wait does not end before the
                        // event time.
                        timerWaiter.WaitUntilTimestamp(CeilingToResolution(nextTimestamp.Value));
                    }
                    reevaluateNextTimestamp = false;
                }

                // Re-read after the wait. An event is due when timeline time plus anchor is at or
                // before this value; a null anchor makes the sum null and the comparison false, so
                // that event stays pending.
                now = MasterClockMS;
                var deleteList = new HashSet<TimelineEventInstance>();
                foreach (var item in filteredEvents.Where(x => (x.TimestampMS + x.Instance.MasterClockOffset) <= now))
                {
                    // Preload-only copies and events of stopped instances are not executed, but
                    // are still cleaned up and dropped below.
                    if (!item.Instance.HasStopped && !item.PreloadOnly)
                    {
                        // An event due before any preload instance exists for the current pass is
                        // loaded synchronously up to its timeline time, which queues its preload
                        // before the event itself is queued.
                        if (item.Event is ITimelineEventHasPreload && item.Instance.LoadLoopCount == item.Instance.LoopCount && item.Instance.GetCurrentPreloadInstance((ITimelineEventHasPreload)item.Event, item.Instance.LoopCount) is null)
                        {
                            // we need to do preload no matter what
                            log.LogWarning("Event {EventName} was due before it was preloaded, loading it now", item.Event.Name);
                            await ProcessPreload(item.Instance, item.TimestampMS);
                        }
                        // Marked busy before writing, so the next pass's idle wait holds until the
                        // executor has finished this event.
                        isIdleing.Reset();
                        _ = Interlocked.Increment(ref busyEvents);
                        await executeChannel.Writer.WriteAsync(item);
                    }
                    item.Instance.Cleanup();
                    _ = deleteList.Add(item);
                }

                // go through timeline instances and see if they're done
                foreach (var timelineInstance in timelineInstances.Where(x => x.Value.HasCompleted))
                {
                    var (instanceId, instance) = timelineInstance;
                    // remove any remaining events related to the instance
                    foreach (var itemToRemove in nextEvents.Where(x => x.Instance == instance))
                    {
                        _ = deleteList.Add(itemToRemove);
                    }
                    _ = ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try
                        {
                            instance.Dispose();
                        }
                        catch (Exception ex)
                        {
                            log.LogError(ex, "Exception during timeline instance dispose: {Message}", ex.Message);
                        }
                    });
                    log.LogTrace("Removing internal timeline instance {InstanceId}", instanceId);
                    _ = timelineInstances.TryRemove(instanceId, out _);
                }
                // Removal is deferred so nextEvents isn't changed while the queries above
                // enumerate it; the HashSet keeps an entry listed by both loops once.
                foreach (var item in deleteList)
                {
                    _ = nextEvents.Remove(item);
                }

                // Nothing was dispatched though an event is due within one resolution step: wait
                // one step so the loop doesn't spin. Example: now 1,000, next 1,003, step 5 waits
                // until 1,005.
                if (nextTimestamp is not null && deleteList.Count == 0 && nextTimestamp <= now + ClockResolutionMS)
                {
                    timerWaiter.WaitUntilTimestamp((now + ClockResolutionMS).Floor());
                }
                
            }
            // Completing the writers ends both consumers' ReadAllAsync loops once drained, so
            // their tasks finish for Dispose.
            executeChannel.Writer.Complete();
            preloadChannel.Writer.Complete();
            timerWaiter.Dispose();
            // Nulled so the consumers stop calling into the disposed waiter.
            timerWaiter = null;
        }

        /// <summary>
        /// Queues preloads for each load item up to loadTimestamp, or for all remaining items when
        /// it is null. The first item past the limit stays current for the next call.
        /// </summary>
        private async Task ProcessPreload(TimelineInstance timelineInstance, Milliseconds? loadTimestamp)
        {
            // Starts the cursor on first use unless loading has already reached the end.
            if (!timelineInstance.CurrentLoadItem.HasValue && !timelineInstance.LoadEof)
            {
                timelineInstance.LoadItemMoveNext();
            }
            while (timelineInstance.CurrentLoadItem is var loadItem && loadItem.HasValue)
            {
                var loadEvent = loadItem.Value;
                if (loadTimestamp != null && loadEvent.Key > loadTimestamp)
                {
                    break;
                }
                foreach (var timelineEvent in loadEvent.Value)
                {
                    // record event to not allow duplicates in one timeline instance
                    timelineInstance.TrackEvent(timelineEvent);

                    if (timelineEvent is ITimelineEventHasPreload hasPreload)
                    {
                        // Max duration runs to the next load item on the same track. Example:
                        // event at 10,000, next same-track item at 25,000, timeline 60,000 gives
                        // 15,000; with no next item the lifted subtraction gives null and the
                        // fallback gives 50,000.
                        var preloadTime = timelineInstance.GetNextLoadItemSameTrack(hasPreload) - loadEvent.Key;
                        Milliseconds? preloadMaxDuration = (preloadTime is not null && (preloadTime + loadEvent.Key) <= timelineInstance.Timeline.DurationMS)
                            ? preloadTime
                            : timelineInstance.Timeline.DurationMS - loadEvent.Key;
                        // Zero or negative, e.g. two same-track preloadable events at one
                        // timestamp give 0; the event is skipped but the other events of the item
                        // still load.
                        if (preloadMaxDuration <= Milliseconds.Zero)
                        {
                            log.LogWarning("Skipping timeline event {EventName}: zero max duration (another same-type event on track {Track} at the same timestamp?)", hasPreload.Name, hasPreload.Track);
                            continue;
                        }
                        // Registered with the instance before it is queued, so the preloader finds
                        // it through GetCurrentPreloadInstance.
                        var preloadInstance = hasPreload.CreateInstance();
                        preloadInstance.MaxDurationMS = preloadMaxDuration;
                        timelineInstance.AddPreloadInstance(hasPreload, preloadInstance);
                        timelineInstance.TrackEventInstance(preloadInstance);
                        isIdleing.Reset();
                        _ = Interlocked.Increment(ref busyEvents);
                        await preloadChannel.Writer.WriteAsync(new TimelineEventInstance(loadEvent.Key, timelineEvent, timelineInstance, true));
                    }
                }
                // Advances after every processed item, including items whose events were all
                // skipped.
                timelineInstance.LoadItemMoveNext();
            }
        }

        /// <summary>
        /// Returns only after the initial preload has finished. A null start position means zero,
        /// which also turns off scrub handling; armOnly leaves the instance loaded but not playing
        /// until Play is called with the returned id.
        /// </summary>
        public async Task<int> Load(Timeline timeline, Milliseconds? startPos = null, bool armOnly = false)
        {
            var timelineInstance = await CreateNewTimelineInstance(timeline, startPos ?? Milliseconds.Zero);
            if (!armOnly)
            {
                timelineInstance.Play(1, 1, timelineInstance.StartPosition);
                playDataAvailable.Set();
                reevaluateNextTimestamp = true;
            }
            return timelineInstance.Id;
        }

        private async Task<TimelineInstance> CreateNewTimelineInstance(Timeline timeline, Milliseconds startPos)
        {
            var tlInstanceId = Interlocked.Increment(ref instanceIdCounter);
            // The timeline ends, or loops, at its duration, and loads its next pass one preload
            // margin before that.
            timeline.InternalAddEvent(Milliseconds.FromMS(Math.Max(0, (timeline.DurationMS - PreloadTimeMS).InternalValue)), new TimelineEventInternalPreloadCheck(ContinuePreload));
            timeline.InternalAddEvent(timeline.DurationMS, new TimelineEventInternalEnd(null));
            // A fade-out ends at the timeline's end, so its event starts it one fade duration before.
            if (timeline.FadeOutDuration > Consts.MinimumFadeDuration)
                timeline.InternalAddEvent(TimelineInstance.GetFadeOutTimestamp(timeline.DurationMS, timeline.FadeOutDuration.Value), new TimelineEventInternalFadeOut());
            // Built after the internal events are added, so they are part of the timeline it
            // plays.
            var timelineInstance = new TimelineInstance(timeline, loggerFactory, faderPlayer, tlInstanceId, startPos);
            log.LogTrace("Creating timeline instance {InstanceId}", timelineInstance.Id);
            // Added before preloading so lookups by id work, though the instance isn't playing
            // yet.
            _ = timelineInstances.TryAdd(timelineInstance.Id, timelineInstance);
            // global/this dimmer
            timelineInstance.AddDisposable(MasterDimmer.Subscribe(timeline.MasterDimmer));

            // Forwards each status change of this instance to PlaybackActive.
            timelineInstance.AddDisposable(timelineInstance.PlayerStatus.Subscribe(v => playbackActive.OnNext((timelineInstance.Id, timelineInstance.Timeline.InternalId, v))));
            // Awaited, so preloads finish before the caller gets the instance.
            await PreloadTimeline(timelineInstance);
            return timelineInstance;
        }

        /// <summary>
        /// False for unknown or already removed ids; otherwise restarts play from StartPosition
        /// with the given loop count and wakes the loop.
        /// </summary>
        public bool Play(int timelineInstanceId, int loop = 1)
        {
            if (!timelineInstances.TryGetValue(timelineInstanceId, out var timelineInstance))
            {
                return false;
            }
            timelineInstance.Play(loop, 1, timelineInstance.StartPosition);
            playDataAvailable.Set();
            reevaluateNextTimestamp = true;
            return true;
        }

        /// <summary>
        /// Loads items up to timeline time PreloadTimeMS and then blocks until their preloads
        /// finish. The loop advances before each check, so breaking leaves the first item past the
        /// limit current, and ProcessPreload picks it up next.
        /// </summary>
        private async Task PreloadTimeline(TimelineInstance timelineInstance)
        {
            log.LogInformation("Preloading timeline instance {TimelineInstanceId}, LoadLoopCount: {LoadLoopCount}", timelineInstance.Id, timelineInstance.LoadLoopCount);
            timelineInstance.SetPlayerStatus(PlayerStatuses.Preloading);
            var waitHandles = new List<WaitHandle>();

            // Compared against timeline time 1,000 whatever the start position is.
            var loadTimestamp = PreloadTimeMS;
            while (timelineInstance.LoadItemMoveNext() && timelineInstance.CurrentLoadItem is not null)
            {
                var loadEvent = timelineInstance.CurrentLoadItem.Value;
                if (loadEvent.Key > loadTimestamp)
                {
                    // we have as much preload as we need
                    break;
                }
                foreach (var timelineEvent in loadEvent.Value)
                {
                    // record event to not allow duplicates in one timeline instance
                    timelineInstance.TrackEvent(timelineEvent);

                    if (timelineEvent is ITimelineEventHasPreload hasPreload)
                    {
                        var preloadTime = timelineInstance.GetNextLoadItemSameTrack(hasPreload) - loadEvent.Key;
                        Milliseconds? preloadMaxDuration = (preloadTime is not null && (preloadTime + loadEvent.Key) <= timelineInstance.Timeline.DurationMS)
                            ? preloadTime
                            : timelineInstance.Timeline.DurationMS - loadEvent.Key;
                        if (preloadMaxDuration <= Milliseconds.Zero)
                        {
                            log.LogWarning("Skipping timeline event {EventName}: zero max duration (another same-type event on track {Track} at the same timestamp?)", hasPreload.Name, hasPreload.Track);
                            continue;
                        }
                        var preloadInstance = hasPreload.CreateInstance();
                        preloadInstance.MaxDurationMS = preloadMaxDuration;
                        timelineInstance.AddPreloadInstance(hasPreload, preloadInstance);
                        waitHandles.Add(preloadInstance.PreloadWaitHandle);
                        timelineInstance.TrackEventInstance(preloadInstance);
                        isIdleing.Reset();
                        _ = Interlocked.Increment(ref busyEvents);
                        await preloadChannel.Writer.WriteAsync(new TimelineEventInstance(loadEvent.Key, timelineEvent, timelineInstance, true));
                    }
                }
            }
            if (waitHandles.Count > 0)
            {
                log.LogDebug("Waiting for {PreloadEventCount} events to complete preloading for timeline instance {TimelineInstanceId}", waitHandles.Count, timelineInstance.Id);
                foreach (var waitHandle in waitHandles)
                {
                    // Blocks the calling thread, with no timeout, rather than awaiting; the
                    // handles were collected from every preload instance created above.
                    _ = waitHandle.WaitOne();
                }
                log.LogInformation("Preloading complete for timeline instance {TimelineInstanceId}", timelineInstance.Id);
            }
        }

        /// <summary>
        /// Unknown ids count as completed, because completed instances are removed from the
        /// dictionary.
        /// </summary>
        public bool HasCompleted(int instanceId)
        {
            return !timelineInstances.TryGetValue(instanceId, out var timelineInstance) || timelineInstance.HasCompleted;
        }

        /// <summary>
        /// Blocks until the instance completes or the token is cancelled; false when no such
        /// instance exists.
        /// </summary>
        public bool WaitForCompletion(int instanceId, CancellationToken cancellationToken = default)
        {
            if (timelineInstances.TryGetValue(instanceId, out var timelineInstance))
            {
                timelineInstance.WaitForCompletion(cancellationToken);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Requests a re-plan but does not set playDataAvailable.
        /// </summary>
        public void Stop(int instanceId)
        {
            if (timelineInstances.TryGetValue(instanceId, out var timelineInstance))
            {
                timelineInstance.Stop(false, false);
                reevaluateNextTimestamp = true;
            }
        }

        /// <summary>
        /// Unlike Stop, neither wakes the loop nor requests a re-plan.
        /// </summary>
        public void FadeOut(int instanceId, Milliseconds? duration = null)
        {
            if (timelineInstances.TryGetValue(instanceId, out var timelineInstance))
            {
                timelineInstance.FadeOut(duration, false, null);
            }
        }
        public void StopAll()
        {
            foreach (var (_, instance) in timelineInstances)
            {
                instance.Stop(false, false);
            }
            reevaluateNextTimestamp = true;
        }

        /// <summary>
        /// Stops and disposes every instance, cancels, then sets playDataAvailable so the loop's
        /// wait returns, finishes its pass and exits; each task then gets 5 seconds, and a timeout
        /// is only logged.
        /// </summary>
        public void Dispose()
        {
            StopAll();
            foreach (var (_, instance) in timelineInstances)
            {
                instance.Dispose();
            }
            reevaluateNextTimestamp = true;
            cts?.Cancel();
            playDataAvailable.Set();
            if (runnerTask?.Wait(TimeSpan.FromSeconds(5)) == false)
            {
                log.LogWarning($"{nameof(TimelinePlayer)}.{nameof(runnerTask)} Wait timed out");
            }
            runnerTask?.Dispose();
            if (executerTask?.Wait(TimeSpan.FromSeconds(5)) == false)
            {
                log.LogWarning($"{nameof(TimelinePlayer)}.{nameof(executerTask)} Wait timed out");
            }
            executerTask?.Dispose();
            if (preloaderTask?.Wait(TimeSpan.FromSeconds(5)) == false)
            {
                log.LogWarning($"{nameof(TimelinePlayer)}.{nameof(preloaderTask)} Wait timed out");
            }
            preloaderTask?.Dispose();
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// First non-stopped instance of the timeline that is Playing, Paused or Played; with none,
        /// the result is nulls and Idle.
        /// </summary>
        public (Milliseconds? clockMS, int? id, PlayerStatuses playbackState) GetPositionMSFromInternalId(int internalId)
        {
            var timelineInstance = timelineInstances.Values.FirstOrDefault(x => !x.HasStopped && x.Timeline.InternalId == internalId && (x.PlayerStatus.Value == PlayerStatuses.Playing || x.PlayerStatus.Value == PlayerStatuses.Paused || x.PlayerStatus.Value == PlayerStatuses.Played));
            return new(timelineInstance?.GetEventClockMS(masterClock), timelineInstance?.Id, timelineInstance?.PlayerStatus.Value ?? PlayerStatuses.Idle);
        }

        /// <summary>
        /// Throws ArgumentException for an unknown or removed id.
        /// </summary>
        public IObservable<(Milliseconds time, TriggerDataOperations op, object data)> GetDataOperator(int instanceId)
        {
            if (!timelineInstances.TryGetValue(instanceId, out var timelineInstance))
            {
                throw new ArgumentException("Instance not found");
            }
            return timelineInstance.DataOperator;
        }

        /// <summary>
        /// excludeInstanceId stops every other instance of the same timeline while keeping one;
        /// returns whether any instance matched.
        /// </summary>
        public bool StopByTimelineId(int timelineId, bool internalStop = false, int? excludeInstanceId = null)
        {
            var found = false;
            foreach (var (instanceId, timelineInstance) in timelineInstances)
            {
                if (instanceId == excludeInstanceId || timelineInstance.Timeline.InternalId != timelineId)
                {
                    continue;
                }
                timelineInstance.Stop(internalStop, false);
                found = true;
            }
            if (found)
            {
                reevaluateNextTimestamp = true;
            }
            return found;
        }

        /// <summary>
        /// Defaults internalStop to true, unlike Stop; false for an unknown id.
        /// </summary>
        public bool StopInstance(int instanceId, bool internalStop = true)
        {
            if (!timelineInstances.TryGetValue(instanceId, out var timelineInstance))
            {
                return false;
            }
            timelineInstance.Stop(internalStop, false);
            reevaluateNextTimestamp = true;
            return true;
        }

        /// <summary>
        /// Pauses every instance of the timeline with the same mode, then wakes the loop.
        /// </summary>
        public bool PauseByTimelineId(int timelineId, PauseModes mode = PauseModes.Freeze)
        {
            var found = false;
            foreach (var (_, timelineInstance) in timelineInstances)
            {
                if (timelineInstance.Timeline.InternalId != timelineId)
                {
                    continue;
                }
                log.LogDebug("Pause timeline instance {TimelineInstanceId} (mode {PauseMode})", timelineInstance.Id, mode);
                timelineInstance.Pause(masterClock, mode);
                found = true;
            }
            if (found)
            {
                // wake the player loop to publish the offset and reschedule next event
                playDataAvailable.Set();
                reevaluateNextTimestamp = true;
            }
            return found;
        }

        /// <summary>
        /// Resumes every live instance of the timeline. With waitForSustained, an instance that
        /// still has active sustained events is resumed later on a background task, once they all
        /// complete.
        /// </summary>
        public bool ResumeByTimelineId(int timelineId, Milliseconds? sustainFadeOut = null, bool waitForSustained = false)
        {
            var found = false;
            foreach (var (_, timelineInstance) in timelineInstances)
            {
                if (timelineInstance.Timeline.InternalId != timelineId || timelineInstance.HasCompleted || timelineInstance.HasStopped)
                {
                    continue;
                }
                if (waitForSustained)
                {
                    var sustainedHandles = timelineInstance.GetActiveSustainedWaitHandles();
                    if (sustainedHandles.Length > 0)
                    {
                        log.LogDebug("Resume timeline instance {TimelineInstanceId} once {SustainedCount} sustained event(s) complete", timelineInstance.Id, sustainedHandles.Length);
                        timelineInstance.StopSustainedAtCompletion();
                        var deferredInstance = timelineInstance;
                        // Polls WaitAll every 500 ms until every handle is signalled or the
                        // instance stops; a stopped instance is never resumed.
                        _ = Task.Run(() =>
                        {
                            while (!deferredInstance.HasStopped)
                            {
                                if (WaitHandle.WaitAll(sustainedHandles, 500))
                                {
                                    break;
                                }
                            }
                            if (deferredInstance.HasStopped)
                            {
                                return;
                            }
                            log.LogDebug("Sustained events complete, resuming timeline instance {TimelineInstanceId}", deferredInstance.Id);
                            deferredInstance.Resume(masterClock);
                            // Sustained events are released with no fade-out here, unlike the
                            // immediate path, which passes sustainFadeOut.
                            deferredInstance.ReleaseSustained(null);
                            playDataAvailable.Set();
                            reevaluateNextTimestamp = true;
                        });
                        found = true;
                        continue;
                    }
                }
                log.LogDebug("Resume timeline instance {TimelineInstanceId}", timelineInstance.Id);
                timelineInstance.Resume(masterClock);
                timelineInstance.ReleaseSustained(sustainFadeOut);
                found = true;
            }
            if (found)
            {
                // Also fires right away for deferred instances; their task wakes the loop again
                // when it resumes them.
                playDataAvailable.Set();
                reevaluateNextTimestamp = true;
            }
            return found;
        }

        /// <summary>
        /// Loads all remaining items of the current pass; when PreloadCheck reports another pass,
        /// restarts the load cursor through PreloadTimeline.
        /// </summary>
        private async Task ContinuePreload(TimelineInstance timelineInstance)
        {
            await ProcessPreload(timelineInstance, null);
            if (timelineInstance.PreloadCheck())
            {
                await PreloadTimeline(timelineInstance);
            }
        }
    }
}
