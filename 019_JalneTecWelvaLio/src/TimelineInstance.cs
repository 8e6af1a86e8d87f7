/*
 * Runs one playing pass sequence of a Timeline. It walks the timeline's event list with two
 * cursors: a load cursor that preloads ahead, counted by loadLoopCount, and a play cursor, counted
 * by loopCount. Timeline positions come from the master clock minus a stored offset, and Restart
 * moves that offset forward by one duration to keep looping inside the same instance. Background
 * and preload instances are registered under lockObject, then paused, resumed, sustained or
 * stopped as a group, and disposed once finished or when the instance is disposed. Fades drive
 * ControllerFadeDimmer through the fader player, and state changes are published through
 * PlayerStatus, IsPlaying and DataOperator.
 */
using System.Collections.Concurrent;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio;

using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Subject = System.Reactive.Subjects.Subject<(Milliseconds timestamp, TriggerDataOperations operation, object data)>;

class TimelineInstance : ITimelineInstance
{
    /// <summary>
    /// Held around the background, sustained and tracked event collections and pausedTimestamp by
    /// the tracking, cleanup, pause, resume and stop paths.
    /// </summary>
    private readonly Lock lockObject = new();
    private readonly List<IDisposable> disposables = new();
    /// <summary>
    /// Long-running events whose Finished handles decide HasCompleted and WaitForCompletion, and
    /// which are paused, resumed and stopped together.
    /// </summary>
    private readonly HashSet<ITimelineEventBackground> backgroundEvents = new();
    /// <summary>
    /// Subset of backgroundEvents kept running through a HoldAudio pause; Resume skips them because
    /// they were never paused.
    /// </summary>
    private readonly HashSet<ITimelineEventBackground> sustainedEvents = new();
    /// <summary>
    /// Keyed by either a TimelineEvent or a preload instance; each entry owns subscriptions that
    /// are disposed when the key is cleaned up.
    /// </summary>
    private readonly Dictionary<object, TrackedEvent> trackedEvents = new();
    /// <summary>
    /// Master-clock value at timeline position zero, so that position = clock - offset; null until
    /// anchored and again after Stop.
    /// </summary>
    private Milliseconds? masterClockOffset;
    /// <summary>
    /// 1-based pass number of playback; loadLoopCount is the pass the preloader is on and can be
    /// one or more passes ahead.
    /// </summary>
    private int loopCount = 1;
    private int loadLoopCount = 1;
    private volatile bool forceStopped;
    private bool noMoreEventsToPlay;
    private readonly Stopwatch runTime = new();
    private readonly ILogger log;
    private bool isDisposed;
    /// <summary>
    /// Requested pass count: 0 loops without end, 1 plays once, otherwise playback restarts until
    /// loopCount exceeds it.
    /// </summary>
    private int loop;
    private readonly IPlayer faderPlayer;
    private bool pendingRestart;
    private bool restartOffsetClampPending;
    /// <summary>
    /// Largest lag allowed between a restarted clock origin and the current clock before
    /// ClampRestartOffset re-anchors.
    /// </summary>
    private static readonly Milliseconds RestartCatchUpLimitMS = Milliseconds.FromMS(5000);
    private bool internalEndTriggered;
    private int loadIndex = -1;
    /// <summary>
    /// Keyed by event and load pass, so preloads made for the next pass do not replace those of the
    /// pass being played.
    /// </summary>
    private ConcurrentDictionary<(ITimelineEventHasPreload evt, int loop), ITimelinePreloadInstance> preloadInstances = new();
    /// <summary>
    /// Event-clock position frozen at Pause; while set, GetEventClockMS returns it instead of
    /// reading the master clock.
    /// </summary>
    private Milliseconds? pausedTimestamp;
    private Milliseconds startPosition;
    private List<KeyValuePair<Milliseconds, List<TimelineEvent>>>? loadItems;
    private readonly ISubjectWithValue<bool> isPlayingSubject = new SubjectWithValue<bool>(false);
    private readonly Subject dataOperatorSubject = new();
    private readonly ISubjectWithValue<PlayerStatuses> playerStatusSubject = new SubjectWithValue<PlayerStatuses>(default);
    private bool firstFrameTriggered;
    private List<KeyValuePair<Milliseconds, List<TimelineEvent>>>? playItems;
    private int playIndex = -1;

    public int Id { get; private set; }
    public Timeline Timeline { get; private set; }
    public IObservableWithValue<PlayerStatuses> PlayerStatus => playerStatusSubject.AsObservableWithValue();
    public Milliseconds StartPosition => startPosition;
    public ISubjectWithValue<double> ControllerFadeDimmer { get; } = new SubjectWithValue<double>(1.0);

    internal void SetPlayerStatus(PlayerStatuses newStatus)
    {
        // Publishes only on change, so repeated calls with the same status raise no extra
        // notifications.
        if (playerStatusSubject.Value != newStatus)
            playerStatusSubject.OnNext(newStatus);
    }

    public Milliseconds? MasterClockOffset => masterClockOffset;
    public Milliseconds? GetEventClockMS(IMasterClock masterClock)
    {
        // A paused instance reports its frozen position; an instance with no anchor has no
        // position and returns null.
        if (pausedTimestamp != null)
            return pausedTimestamp.Value;
        if (masterClockOffset == null)
            return null;
        return masterClock.GetClockMS(Milliseconds.FromMS(5)) - masterClockOffset.Value;
    }

    /// <summary>
    /// Null before the first LoadItemMoveNext, after the load cursor reaches the end, and after
    /// PreloadCheck clears the list.
    /// </summary>
    public KeyValuePair<Milliseconds, List<TimelineEvent>>? CurrentLoadItem { get { return !LoadEof && loadItems != null && loadIndex >= 0 && loadIndex < loadItems.Count ? loadItems[loadIndex] : null; } }
    public KeyValuePair<Milliseconds, List<TimelineEvent>>? CurrentPlayItem { get { return playItems != null && playIndex >= 0 && playIndex < playItems.Count ? playItems[playIndex] : null; } }
    public IObservable<(Milliseconds timestamp, TriggerDataOperations operation, object data)> DataOperator => dataOperatorSubject.AsObservable();

    public void SetMasterClockOffset(Milliseconds masterClockOffset)
    {
        // The stored offset subtracts startPosition, so the first clock reading maps to
        // startPosition: anchored at clock 10000 with startPosition 2000, the offset becomes 8000
        // and clock 10000 reads as position 2000.
        this.masterClockOffset = masterClockOffset - startPosition;

        // Only preload instances created for the current load pass are re-anchored; instances of
        // other passes keep their own offsets.
        foreach (var eventObject in preloadInstances.Where(x => x.Key.loop == loadLoopCount).Select(x => x.Value))
            eventObject.SetMasterClockOffset(masterClockOffset - startPosition);
    }

    public void AddDisposable(IDisposable disposable)
    {
        disposables.Add(disposable);
    }

    internal void EventExecutionComplete(TimelineEvent timelineEvent)
    {
        if (trackedEvents.TryGetValue(timelineEvent, out var v))
            v.ExecutionComplete = true;
    }

    /// <summary>
    /// For example, with loop 3 this is true during passes 1 and 2 and false during pass 3; loop 0
    /// is always true and loop 1 is never true.
    /// </summary>
    public bool WillLoop => loop == 0 || (loop != 1 && loopCount < loop);

    protected internal TimelineInstance(Timeline timeline, ILoggerFactory loggerFactory, IPlayer faderPlayer, int id, Milliseconds startPos)
    {
        Id = id;
        log = loggerFactory.CreateLogger($"TimelineInstance{Id}");
        this.faderPlayer = faderPlayer;
        Timeline = timeline;
        startPosition = startPos;
        loadItems = null;
        // The play list is filled now, while the load list is built lazily by LoadItemMoveNext.
        ResetPlayList();
        // Forwards the fader player's data operations into this instance's DataOperator stream;
        // the subscription is disposed in Dispose.
        disposables.Add(faderPlayer.DataOperator.Subscribe(dataOperatorSubject));
    }

    private void ResetPlayList()
    {
        playItems = Timeline.Events.ToList();
        playIndex = -1;
    }

    public IObservableWithValue<bool> IsPlaying => isPlayingSubject.AsObservableWithValue();

    /// <summary>
    /// Holds the subscriptions tied to one tracked event and the flag Cleanup uses to dispose that
    /// event once execution is done.
    /// </summary>
    public class TrackedEvent : IDisposable
    {
        private readonly List<IDisposable> disposables = new();

        public bool ExecutionComplete { get; set; }

        public void Dispose()
        {
            disposables.ForEach(x => x.Dispose());
        }

        internal void AddDisposable(IDisposable disposable)
        {
            disposables.Add(disposable);
        }
    }

    private TrackedEvent GetTrackedEvent(object instance)
    {
        // Creates an entry on first use; both callers hold lockObject around this lookup-and-add.
        if (!trackedEvents.TryGetValue(instance, out var tracked))
        {
            tracked = new();
            trackedEvents.Add(instance, tracked);
        }

        return tracked;

    }

    public void TrackEvent(TimelineEvent timelineEvent)
    {
        using var l = lockObject.EnterScope();
        var tracked = GetTrackedEvent(timelineEvent);

        if (timelineEvent is ITimelineEventBackground backgroundEvent)
        {
            backgroundEvents.Add(backgroundEvent);
        }
        // Dimmable events follow the controller dimmer; the subscription belongs to the tracked
        // entry so Cleanup and Dispose end it.
        if (timelineEvent is DimmableTimelineEvent dimmableTimelineEvent)
            tracked.AddDisposable(ControllerFadeDimmer.Subscribe(dimmableTimelineEvent.ControllerFadeDimmer));
    }

    public void TrackEventInstance(ITimelinePreloadInstance preloadInstance)
    {
        using var l = lockObject.EnterScope();
        GetTrackedEvent(preloadInstance);

        if (preloadInstance is ITimelineEventBackground backgroundEvent)
        {
            backgroundEvents.Add(backgroundEvent);
        }
    }


    public void NothingMoreToPlay()
    {
        // A looping instance never marks itself finished here, because another pass follows the
        // end of the list.
        if (noMoreEventsToPlay || WillLoop)
            return;

        log.LogTrace("Nothing more to play for timeline instance {TimelineInstanceId}", Id);
        noMoreEventsToPlay = true;
    }

    public bool HasCompleted
    {
        get
        {
            using var l = lockObject.EnterScope();
            // Any unfinished background event keeps the instance incomplete, even after a forced
            // stop, until it signals Finished.
            if (backgroundEvents.Any(x => !x.Finished.WaitOne(0)))
                return false;

        if (forceStopped)
            return true;

        if (noMoreEventsToPlay)
            return true;

        return false;
        }
    }

    public bool HasStopped => forceStopped;

    /// <summary>
    /// Called once the load cursor is at its end: if another pass follows, it starts the preloader
    /// on that pass from position zero and returns true; otherwise false. A call before the end
    /// with looping pending throws.
    /// </summary>
    public bool PreloadCheck()
    {
        if (!WillLoop)
            return false;

        if (!LoadEof)
            throw new InvalidDataException();

        startPosition = Milliseconds.Zero;
        loadLoopCount++;
        loadItems = null;
        loadIndex = -1;

        return true;
    }

    public bool LoadEof { get; private set; }
    public int LoadLoopCount => loadLoopCount;

    /// <summary>
    /// The upper position bound of the preloader's load window, expressed in
    /// the schedule-relative coordinates that load-item timings live in,
    /// corrected by one timeline duration for every pass the preloader is
    /// ahead of the current playing pass.
    /// </summary>
    internal Milliseconds GetPreloadWindowEnd(Milliseconds now, Milliseconds window)
    {
        // When no offset is set, now - now yields a schedule position of zero. Example: now 20000
        // with offset 8000 gives 12000; with duration 10000, loadLoopCount 2, loopCount 1 and
        // window 3000, the result is 12000 - 10000 + 3000 = 5000.
        Milliseconds masterScheduleMS = now - (MasterClockOffset ?? now);
        int iterationAhead = loadLoopCount - loopCount;
        return masterScheduleMS - Milliseconds.FromMS(iterationAhead * Timeline.DurationMS.InternalValue) + window;
    }

    public int LoopCount => loopCount;
    public bool IsPaused => pausedTimestamp != null;

    public void Play(int loop, int loopCount, Milliseconds? startPos = null)
    {
        if (Timeline.FadeInDuration > Consts.MinimumFadeDuration)
        {
            var fadeDuration = (Milliseconds)Timeline.FadeInDuration;
            var fadeStartingPosition = 0.0;

            if (startPos != null)
            {
                // Starting inside the fade-in resumes it partway: with a fade of 4000 and startPos
                // 1000, the fader runs 3000 ms from level 0.25 to 1.0.
                fadeDuration = Timeline.FadeInDuration.Value - startPos.Value;
                fadeStartingPosition = 1.0 - (fadeDuration.InternalValue / Timeline.FadeInDuration.Value.InternalValue);
            }

            // A startPos at or past the fade-in end leaves no remaining fade, so no fader is
            // added.
            if (fadeDuration > Consts.MinimumFadeDuration)
            {
                faderPlayer.AddFader("TL_CTRL", null, fadeDuration, (p) =>
                {
                    ControllerFadeDimmer.OnNext(p);
                }, fadeStartingPosition, 1.0);
            }
        }
        
        // An immediate stop goes through the end-of-pass path, so the loop counting in Stop
        // applies; a deferred stop only ends looping after the current pass.
        Timeline.StopAction = (stopImmediately) =>
        {
            if (stopImmediately)
                Stop(false, true);
            else
                StopAtCompletion();
        };
        
        Timeline.FadeOutAction = (d, startTimestamp) =>
        {
            FadeOut(d, true, startTimestamp);
        };

        // Cleared so the instance waits for a fresh SetMasterClockOffset before positions can be
        // read.
        masterClockOffset = null;
        forceStopped = false;
        this.loop = loop;
        this.loopCount = loopCount;

        if (!WillLoop && Timeline.FadeOutDuration > Consts.MinimumFadeDuration)
        {
            // Starting past the fade-out start of a timeline that will not loop seeds the dimmer
            // at the matching level. Example: duration 60000 and fade 5000 give a fade start of
            // 54975; startPosition 57475 is 2500 into the fade, giving level 0.5.
            Milliseconds fadeOutTimestamp = startPosition - GetFadeOutTimestamp(Timeline.DurationMS, Timeline.FadeOutDuration.Value);
            if (startPosition > Milliseconds.Zero && fadeOutTimestamp > Milliseconds.Zero)
                ControllerFadeDimmer.OnNext(GetFadeOutLevel(fadeOutTimestamp, Timeline.FadeOutDuration.Value));
        }

        // Measured only for the run-time figure logged by Stop.
        runTime.Restart();

        isPlayingSubject.OnNext(true);
        SetPlayerStatus(PlayerStatuses.Running);
    }

    /// <summary>
    /// Rewind this instance to position 0 and start another pass, ready to
    /// preload and play, instead of tearing the instance down and creating a
    /// fresh one at every end of timeline.
    /// </summary>
    public void Restart()
    {
        // Keep the loop-end from completing the instance until the restart
        // has been consumed.
        pendingRestart = true;
        noMoreEventsToPlay = false;
        ResetPlayList();

        if (masterClockOffset != null && Timeline.DurationMS > Milliseconds.Zero)
        {
            // Move the clock origin forward by exactly one pass so the clock
            // position keeps its continuous value across the loop boundary.
            SetMasterClockOffset(masterClockOffset.Value + startPosition + Timeline.DurationMS);
            restartOffsetClampPending = true;
        }
        else
            masterClockOffset = null;

        isPlayingSubject.OnNext(true);
    }

    /// <summary>
    /// Consumed once after a restart: if the restarted clock origin trails the
    /// current clock by more than the catch-up limit, re-anchor the instance
    /// at the current clock.
    /// </summary>
    internal void ClampRestartOffset(Milliseconds now)
    {
        if (!restartOffsetClampPending)
            return;

        restartOffsetClampPending = false;

        // Example: a restarted offset of 18000 checked at now 24000 lags by 6000, which is over
        // the 5000 limit, so the instance is re-anchored so that now reads as startPosition.
        if (masterClockOffset != null && now - masterClockOffset.Value > RestartCatchUpLimitMS)
        {
            log.LogWarning("Loop-around restart processed {LateMS:N0} ms late, re-anchoring timeline instance {TimelineInstanceId} at the current clock", (now - masterClockOffset.Value).InternalValue, Id);
            SetMasterClockOffset(now);
        }
    }

    public void Dispose()
    {
        if (isDisposed)
            return;
        isDisposed = true;

        log.LogDebug("Timeline instance {TimelineInstanceId} has ended", Id);
        // An internal stop, so the status ends as Cancelled unless Stop has already run.
        Stop(true, false);

        // Disposes the subscriptions of each tracked entry and also the key itself when it is
        // disposable.
        foreach (var track in trackedEvents)
        { 
            track.Value.Dispose();
            if (track.Key is IDisposable disposable)
                disposable.Dispose();
        }
        foreach (var disposable in disposables)
            disposable.Dispose();
    }

    public void FadeOut(Milliseconds? duration, bool fromFadeEvent, Milliseconds? startTimestamp)
    {
        // Fade events are ignored while another pass follows, so only the last pass fades out.
        if (fromFadeEvent && WillLoop)
            return;
        // The fade start is shifted onto the master clock by the current offset; the dimmer runs
        // from 1 to 0 and the instance stops when the fader completes.
        faderPlayer.AddFader("TL_CTRL", startTimestamp + MasterClockOffset, duration ?? Timeline.FadeOutDuration.GetValueOrDefault(), (p) =>
        {
            ControllerFadeDimmer.OnNext(p);
        }, 1.0, 0.0, null, () =>
        {
            Stop(false, false);
        });
    }

    /// <summary>
    /// Timeline position where the automatic fade-out begins, placed an extra 25 ms before duration
    /// minus fade length.
    /// </summary>
    internal static Milliseconds GetFadeOutTimestamp(Milliseconds timelineDuration, Milliseconds fadeOutDuration)
        => timelineDuration - fadeOutDuration - Milliseconds.FromMS(25);

    /// <summary>
    /// Level of the automatic duration-end fade-out at a given position on the
    /// timeline. Shared by Play (seeding a level when starting beyond the fade
    /// region) and by JoinFadeOut, so continuing the timeline inside the fade
    /// carries on from the correct level instead of jumping up to full.
    /// </summary>
    private static double GetFadeOutLevel(Milliseconds elapsed, Milliseconds fadeOutDuration)
        => Math.Clamp(1.0 - (elapsed.InternalValue / fadeOutDuration.InternalValue), 0.0, 1.0);

    internal void JoinFadeOut(Milliseconds elapsed)
    {
        // Does nothing for a looping instance or for a timeline without a fade-out duration.
        if (WillLoop || Timeline.FadeOutDuration is not { } fadeOutDuration)
            return;

        // Example: fade 4000 and elapsed 1000 set the dimmer to 0.75 at once, then a 3000 ms fader
        // runs it to 0 and stops the instance.
        double level = GetFadeOutLevel(elapsed, fadeOutDuration);
        Milliseconds remaining = fadeOutDuration - elapsed;

        ControllerFadeDimmer.OnNext(level);

        if (remaining > Milliseconds.Zero)
            faderPlayer.AddFader("TL_CTRL", null, remaining, p => ControllerFadeDimmer.OnNext(p), level, 0.0, null, () => Stop(false, false));
    }

    public void StopAtCompletion()
    {
        // Makes WillLoop false and lets the next end event pass the loop limit. Example: an
        // endless instance (loop 0) on pass 3 gets loop 3; at the end loopCount becomes 4 and the
        // instance completes.
        loop = loopCount;
    }

    public void Stop(bool internalStop, bool fromEndEvent)
    {
        if (fromEndEvent)
        {
            // Counts the pass just finished. With loop 3, the end of pass 1 makes loopCount 2 and
            // restarts; the end of pass 3 makes 4 and completes.
            loopCount++;

            if (loop == 0 || loopCount <= loop)
            {
                log.LogInformation("Loop around timeline instance {TimelineInstanceId} ({LoopCount}/{Loop})", Id, loopCount, loop);
                // Announces the loop before Restart resets the play list; the timestamp is
                // Milliseconds.Invalid because it is not tied to a position.
                TriggerDataOperation((Milliseconds.Invalid, TriggerDataOperations.Loop, null));
                Restart();
            }

            // pendingRestart is set only by Restart, so this branch returns after a loop-around
            // and leaves every other stop state untouched.
            if (pendingRestart)
            {
                // Restart() was called, another pass lies ahead: leave the
                // instance running for the restarted execution loop.
                pendingRestart = false;
                return;
            }

            // Completed is published before the common path, which then keeps it instead of
            // overwriting it with Stopped.
            SetPlayerStatus(PlayerStatuses.Completed);
        }
        runTime.Stop();

        if (!internalStop)
        {
            log.LogDebug("Stopping timeline instance {TimelineInstanceId}, run time {RunTimeMS:N0} ms", Id, runTime.ElapsedMilliseconds);
            if (playerStatusSubject.Value != PlayerStatuses.Completed)
                SetPlayerStatus(PlayerStatuses.Stopped);
        }
        else
        {
            log.LogTrace("Internal stop for timeline instance {TimelineInstanceId}", Id);
            SetPlayerStatus(PlayerStatuses.Cancelled);
        }

        // Makes HasCompleted true once background events finish, and makes ApplyStateToPreloaded
        // stop any preload that arrives later.
        forceStopped = true;
        masterClockOffset = null;
        isPlayingSubject.OnNext(false);

        lock (lockObject)
        {
            sustainedEvents.Clear();
            // Each stop is queued on the thread pool so Stop does not block on background events
            // while holding the lock; failures are only logged.
            foreach (var item in backgroundEvents)
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        item.Stop();
                    }
                    catch (Exception ex)
                    {
                        log.LogError(ex, "Failed to stop background event: {Message}", ex.Message);
                    }
                });
        }
    }

    public void WaitForCompletion(CancellationToken cancellationToken)
    {
        // Handles that are already signaled are excluded from the wait set, so WaitAny does not
        // return at once on every iteration.
        HashSet<ITimelineEventBackground> alreadyFinished = new();

        lock (lockObject)
            foreach (var item in backgroundEvents.Where(x => x.Finished.WaitOne(0)))
                alreadyFinished.Add(item);

        while (!cancellationToken.IsCancellationRequested)
        {
            if (HasCompleted)
                break;

            List<WaitHandle>? backgroundFinished;

            lock (lockObject)
                backgroundFinished = backgroundEvents
                    .Where(x => !alreadyFinished.Contains(x))
                    .Select(x => (WaitHandle)x.Finished)
                    .ToList();

            if (backgroundFinished.Count > 0)
            {
                // The cancellation handle is included so cancellation also wakes the wait; with no
                // pending handles the loop polls every 100 ms.
                backgroundFinished.Add(cancellationToken.WaitHandle);
                WaitHandle.WaitAny(backgroundFinished.ToArray());
                lock (lockObject)
                    foreach (var item in backgroundEvents.Where(x => x.Finished.WaitOne(0)))
                        alreadyFinished.Add(item);
            }
            else
                Thread.Sleep(100);
        }
    }

    public bool LoadItemMoveNext()
    {
        // Built lazily on each pass; PreloadCheck clears it so the next pass rebuilds it from
        // Timeline.Events.
        loadItems ??= Timeline.Events.ToList();
        loadIndex++;
        bool eof = loadIndex >= (loadItems?.Count ?? 0);
        LoadEof = eof;
        return !eof;
    }

    internal void AddPreloadInstance(ITimelineEventHasPreload eventObject, ITimelinePreloadInstance preloadInstance)
    {
        // TryAdd keeps the first instance registered for an event in a given load pass.
        this.preloadInstances.TryAdd((eventObject, loadLoopCount), preloadInstance);

        // Preloads made for a later pass are offset by one duration per pass ahead: offset 8000,
        // duration 10000, loadLoopCount 2 and loopCount 1 give 18000.
        if (loadLoopCount > 1)
        {
            preloadInstance.SetMasterClockOffset(MasterClockOffset.GetValueOrDefault() +
                                                 Milliseconds.FromMS((loadLoopCount - loopCount) * Timeline.DurationMS.InternalValue));
        }
    }

    internal ITimelinePreloadInstance? GetCurrentPreloadInstance(ITimelineEventHasPreload eventObject, int count)
    {
        // Returns null when the event has no preload instance registered for that pass.
        if (preloadInstances.TryGetValue((eventObject, count), out var instance))
            return instance;

        return null;
    }

    /// <summary>
    /// Removes finished background events from every collection and disposes them, then disposes
    /// tracked entries whose execution is complete.
    /// </summary>
    internal void Cleanup()
    {
        using var l = lockObject.EnterScope();
        IList<ITimelineEventBackground>? cleanupBackgrounds = null;
        foreach (var x in backgroundEvents)
            if (x.Finished.WaitOne(0))
            {
                cleanupBackgrounds ??= new List<ITimelineEventBackground>();
                cleanupBackgrounds.Add(x);
            }

        if (cleanupBackgrounds != null)
        {
            foreach (var x in cleanupBackgrounds)
            {
                backgroundEvents.Remove(x);
                sustainedEvents.Remove(x);
                if (trackedEvents.TryGetValue(x, out var y))
                {
                    y.Dispose();
                    trackedEvents.Remove(x);
                }
                if (x is IDisposable disposable2)
                    disposable2.Dispose();
            }
        }

        foreach (var x in trackedEvents.Where(x => x.Value.ExecutionComplete))
        {
            x.Value.Dispose();
            if (x.Key is IDisposable disposable2)
                disposable2.Dispose();

            trackedEvents.Remove(x.Key);
        }
    }

    public void TriggerDataOperation((Milliseconds, TriggerDataOperations, object?) value)
    {
        // Only the first FirstFrame operation is forwarded; Restart does not clear the flag, so
        // later passes do not repeat it.
        if (value.Item2 == TriggerDataOperations.FirstFrame)
        {
            if (firstFrameTriggered)
                return;
            firstFrameTriggered = true;
        }
        dataOperatorSubject.OnNext(value);
    }

    public bool PlayMoveNext()
    {
        playItems ??= Timeline.Events.ToList();
        playIndex++;
        return playIndex < (playItems?.Count ?? 0);
    }

    /// <summary>
    /// Scans the load list from the current load index. In the first entry, events up to and
    /// including item are skipped; from then on, the first event with the same track and MainType
    /// returns its entry's timestamp. Returns null when none follows.
    /// </summary>
    internal Milliseconds? GetNextLoadItemSameTrack(ITimelineEventHasPreload item)
    {
        int? track = item.Track;
        var eventType = item.MainType;
        int i = loadIndex;
        while (i < (loadItems?.Count ?? 0))
        {
            var kv = loadItems![i];
            foreach (var loadEvt in kv.Value)
            {
                if (item == loadEvt)
                {
                    // Clearing item marks the point after which candidates are checked; the track
                    // and type were captured beforehand.
                    item = null!;
                    continue;
                }

                if (item != null && item != loadEvt)
                    continue;

                if (loadEvt is ITimelineEventHasPreload loadEvthasPreload &&
                    loadEvt.Track == track && loadEvthasPreload.MainType == eventType)
                    return kv.Key;
            }

            i++;
            item = null!;
        }

        return null;
    }

    internal void InternalEndTriggered()
    {
        // Only sets a flag; the timeline is stopped when CheckInternalEnd is called next.
        internalEndTriggered = true;
    }

    internal void CheckInternalEnd()
    {
        if (internalEndTriggered)
        {
            Timeline.Stop();
            internalEndTriggered = false;
        }
    }

    public void Pause(IMasterClock masterClock, PauseModes mode = PauseModes.AnchorAudio)
    {
        lock (lockObject)
        {
            // A second Pause while already paused is ignored.
            if (pausedTimestamp != null)
                return;

            pausedTimestamp = GetEventClockMS(masterClock);
        }

        // HoldAudio keeps unfinished events that sustain through a hold running; every other
        // background event is paused.
        SetPlayerStatus(mode == PauseModes.HoldAudio ? PlayerStatuses.PausedWithAudioHeld : PlayerStatuses.Paused);

        lock (lockObject)
            foreach (var item in backgroundEvents)
                if (mode == PauseModes.HoldAudio &&
                    !item.Finished.WaitOne(0) &&
                    item.SustainsThroughHold)
                {
                    // Events that sustain through a hold keep running instead
                    // of pausing; they are released later through
                    // ReleaseSustained or at stop.
                    sustainedEvents.Add(item);
                    item.BeginSustain();
                }
                else
                    item.Pause();
    }

    /// <summary>
    /// Brings a late-arriving preloaded event in line with the current state: on a stopped instance
    /// it is stopped asynchronously and true is returned; on a paused one it is paused and false is
    /// returned.
    /// </summary>
    internal bool ApplyStateToPreloaded(ITimelineEventBackground preloadedEvent)
    {
        if (forceStopped)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try
                {
                    preloadedEvent.Stop();
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to stop background event: {Message}", ex.Message);
                }
            });
            return true;
        }

        lock (lockObject)
            if (pausedTimestamp != null)
                preloadedEvent.Pause();

        return false;
    }

    internal void SetPausedMasterClockOffset(Milliseconds now)
    {
        Milliseconds paused;
        lock (lockObject)
        {
            if (pausedTimestamp is Milliseconds p)
                paused = p;
            else
                return;

            // Passing startPosition in cancels the subtraction in SetMasterClockOffset, so the
            // clock maps now to the paused position: now 30000 and paused 4000 give an offset of
            // 26000.
            SetMasterClockOffset(now - paused + startPosition);

            // Once the paused position lies past startPosition, the start position is cleared so
            // later anchoring no longer subtracts it.
            if (paused > startPosition)
                ResetStartPosition();
        }
    }

    public void Resume(IMasterClock masterClock)
    {
        lock (lockObject)
        {
            if (pausedTimestamp is Milliseconds paused)
            {
                var rejoin = masterClock.GetClockMS(Milliseconds.FromMS(5));
                // Re-anchors so playback continues from the frozen position: paused 4000 and
                // rejoin 50000 give an offset of 46000.
                SetMasterClockOffset(rejoin - paused + startPosition);
            }
            pausedTimestamp = null;
        }
        SetPlayerStatus(PlayerStatuses.Running);

        lock (lockObject)
            foreach (var item in backgroundEvents)
                if (!sustainedEvents.Contains(item))
                    item.Resume();
    }

    /// <summary>
    /// Releases the events that were kept running through a hold-audio pause
    /// and are still unfinished, stopping them with the given fade-out.
    /// </summary>
    internal void ReleaseSustained(Milliseconds? fadeOutDuration)
    {
        List<ITimelineEventBackground> toRelease;

        lock (lockObject)
        {
            toRelease = sustainedEvents.Where(x => !x.Finished.WaitOne(0)).ToList();
            // The set is emptied under the lock, and StopSustained runs outside it on the copied
            // list.
            sustainedEvents.Clear();
        }

        foreach (var item in toRelease)
            item.StopSustained(fadeOutDuration);
    }

    /// <summary>
    /// Stops the still unfinished sustained events without a fade-out, while
    /// keeping them registered as sustained.
    /// </summary>
    internal void StopSustainedAtCompletion()
    {
        List<ITimelineEventBackground> toRelease;

        lock (lockObject)
        {
            toRelease = sustainedEvents.Where(x => !x.Finished.WaitOne(0)).ToList();
        }

        foreach (var item in toRelease)
            item.StopSustained(null);
    }

    /// <summary>
    /// Completion handles of the events this instance is currently holding
    /// through a hold-audio pause that have not finished yet.
    /// </summary>
    internal WaitHandle[] GetActiveSustainedWaitHandles()
    {
        lock (lockObject)
        {
            // Already finished events are left out, so a caller waiting on these handles is not
            // woken at once.
            return sustainedEvents.Where(x => !x.Finished.WaitOne(0)).Select(x => x.Finished).ToArray();
        }
    }

    public void ResetStartPosition()
    {
        // After this, SetMasterClockOffset no longer subtracts a start position, and the next
        // anchor maps to position zero.
        startPosition = Milliseconds.Zero;
    }
}
