/*
 * Buffers DMX universe data from a producer into time-stamped frames and hands those frames to a
 * scheduler worker at the right clock tick. Producers call StageData or StageDataBatch to collect
 * per-universe buffers into a staging session, and QueueStagedData closes the session into one
 * queued frame, while fillEvent and the low/high marks pace the producer. On every tick the worker
 * calls GetSendData, which anchors the stream to the scheduler clock through masterClockOffset,
 * collects all frames due in the tick window and keeps a copy of each universe in lastData.
 * Faders, linked faders and mark triggers are driven by ProcessFaders, and their start/end events
 * go out through the DataOperator observable. All queue, staging and fader state is guarded by
 * lockObject.
 */
using System.Buffers;
using System.Diagnostics;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.ExceptionServices;
using System.Runtime.InteropServices;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using SendData = JalneTec.WelvaLio.StreamScheduler.SendData;
using InternalQueueData = JalneTec.WelvaLio.StreamScheduler.InternalQueueData;

namespace JalneTec.WelvaLio;

public class StreamStager : IStreamStager, IDisposable
{
    /// <summary>
    /// Catch-up limit for a scheduled start: with a start scheduled at 10000 and a first tick at
    /// 11500, the 1500 ms gap is under the limit, so the timeline still starts at 10000; at 13000
    /// the timeline starts at 13000 instead.
    /// </summary>
    private static readonly Milliseconds MaxScheduledStartCatchUpMS = Milliseconds.FromMS(2000);

    /// <summary>
    /// Upper bound for how long StartPending reports true, so a stalled file load or
    /// broken external source degrades into a bounded wait instead of a stall.
    /// </summary>
    internal static long MaxStartPendingMS = 10000;

    private readonly ILogger log;
    private readonly StreamScheduler scheduler;

    private readonly object lockObject = new();

    // Staging session - only touched under lockObject.
    private readonly Dictionary<int, IMemoryOwner<byte>?> stageData = new();
    private readonly Dictionary<int, DmxDebugData?> stageDebugData = new();
    private readonly Dictionary<int, byte?> stageMergePriority = new();
    private readonly Dictionary<int, bool[]?> stageChannelMask = new();
    private readonly HashSet<int> stageReleases = new();
    private bool stageFirstFrame = true;
    /// <summary>
    /// These four hold one value per frame, so the last StageData call before the frame is queued
    /// decides them.
    /// </summary>
    private byte? stagePriority;
    private int? stageZoneId;
    private int stageLoopCount;
    private FrameDataOperations stageOperation;

    private bool dataIsFed;
    private bool anyDataProvided;
    /// <summary>
    /// Scheduler clock minus source timestamp. Null means the stream is not yet anchored, and the
    /// next GetSendData derives it from the first queued frame.
    /// </summary>
    private Milliseconds? masterClockOffset;
    /// <summary>
    /// Extra shift added on top of masterClockOffset; set only by ResetPlayerClock.
    /// </summary>
    private Milliseconds localClockOffset;
    private Milliseconds? maxLateness;
    /// <summary>
    /// Set by ClearSendQueue and cleared by ResetPlayerClock; while set, the fill event stays reset
    /// so the producer stops staging.
    /// </summary>
    private bool stopPending;
    private bool startPending;
    private bool startScheduled;
    private Milliseconds? scheduledStartMS;

    /// <summary>
    /// Signaled means the producer should stage more frames. GetSendData sets it below the low
    /// mark, and QueueStagedData resets it at the high mark.
    /// </summary>
    private readonly ManualResetEvent fillEvent = new(true);
    private readonly Queue<InternalQueueData> sendQueue = new();
    /// <summary>
    /// Set when an EndOfData frame is dequeued or the queue is cleared, and reset by
    /// ResetPlayerClock.
    /// </summary>
    private readonly ManualResetEvent endOfDataEvent = new(true);
    /// <summary>
    /// Per-universe copy of the latest played data in a pooled 512-byte buffer. It outlives the
    /// queued frames and is emptied only by a release or by Dispose.
    /// </summary>
    private readonly Dictionary<int, SendData> lastData = new();
    private readonly Dictionary<int, ReadOnlyMemory<byte>> dimmerInput = new();
    /// <summary>
    /// Reused on every tick; GetSendData returns this same instance, so its contents change on the
    /// next call.
    /// </summary>
    private readonly Dictionary<int, SendData> tickSendList = new();
    private readonly MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;

    private readonly Dictionary<int, Fader> faders = new();
    private readonly Dictionary<int, ILinkedFader> linkedFaders = new();

    private readonly Subject<(Milliseconds position, TriggerDataOperations operation, object? extra)> dataOperatorSubject = new();
    /// <summary>
    /// Each pair fires once, when the loop count matches and the position has been reached.
    /// </summary>
    private readonly IList<(Milliseconds position, int loopCount)> markTriggers = new List<(Milliseconds position, int loopCount)>();

    /// <summary>
    /// Invalid marks an empty staging session; the first staged timestamp becomes the frame's
    /// timestamp.
    /// </summary>
    private Milliseconds stageTimestampMS = Milliseconds.Invalid;
    /// <summary>
    /// Starts disabled; while disabled, queued frames do not wake the scheduler through
    /// StagersHaveData.
    /// </summary>
    private bool disabled = true;

    public StreamStager(
        ILogger log,
        StreamScheduler scheduler,
        IPlayer player,
        bool runFadersWhenDisabled)
    {
        this.log = log;
        this.player = player;
        this.scheduler = scheduler;
        sourcePeriodMS = scheduler.PeriodMS;
        RunFadersWhenDisabled = runFadersWhenDisabled;
        isDebugMasterClock = scheduler.MasterClock is DebugMasterClock;
        // A debug master clock gets shallower targets (1 and 2 frames) than the normal clock (2
        // and 4).
        queueLowMark = isDebugMasterClock ? 1 : 2;
        queueHighMark = isDebugMasterClock ? 2 : 4;
    }

    public WaitHandle FillBuffer => fillEvent;
    public WaitHandle EndOfData => endOfDataEvent;
    public int SeekId => seekId;

    /// <summary>
    /// Pausing the stager; clearing it lifts a pending stop request of the scheduler for playback sources.
    /// </summary>
    public bool Paused
    {
        get;
        set
        {
            field = value;
            if (!value && IsPlaybackSource)
            {
                scheduler.ClearStopRequest();
            }
        }
    }

    /// <summary>
    /// True when an external producer feeds the stream.
    /// </summary>
    public bool IsExternalSource
    {
        get;
        internal set;
    }

    /// <summary>
    /// True for an override source.
    /// </summary>
    public bool IsOverrideSource
    {
        get;
        internal set;
    }

    /// <summary>
    /// True for a stream that is neither an external nor an override source.
    /// </summary>
    public bool IsPlaybackSource => !IsExternalSource && !IsOverrideSource;

    /// <summary>
    /// The release goes out with the next queued frame; QueueStagedData enqueues a frame even
    /// without data when releases are pending.
    /// </summary>
    public void StageRelease(int cosmosId)
    {
        lock (lockObject)
        {
            stageReleases.Add(cosmosId);
        }
    }

    /// <summary>
    /// Flag the stager as waiting for a start delay to expire. Scheduler threads will wait.
    /// </summary>
    public bool StartPending
    {
        // The flag expires on its own: if it was set true and not cleared, it reads false after
        // more than MaxStartPendingMS. AwaitingScheduledStart reads the raw field and has no such
        // expiry.
        get => startPending && startPendingWatch.ElapsedMilliseconds < MaxStartPendingMS;
        set
        {
            startPending = value;
            if (value)
            {
                startPendingWatch.Restart();
            }
            else
            {
                startPendingWatch.Reset();
                // Clearing the pending start also drops a scheduled start, so PlayerPaused and
                // GetSendData go back to rebasing the timeline.
                startScheduled = false;
            }
        }
    }

    /// <summary>
    /// True while a scheduled start is still pending - the paused scan-out must then not
    /// retarget the timeline, or the start instant slips with wall-clock time.
    /// </summary>
    public bool AwaitingScheduledStart => startPending && startScheduled;

    /// <summary>
    /// True when the player is paused due to its external clock. The clock continues.
    /// </summary>
    public bool PlayerPaused
    {
        get;
        set
        {
            field = value;
            // On a resume, invalidate the master clock offset so the next iteration
            // recalculates it, unless a scheduled start is still pending.
            if (!value && !AwaitingScheduledStart)
            {
                masterClockOffset = null;
            }
        }
    }

    public IThreadSynchronizer GetEventWaiter(string name) => scheduler.GetEventWaiter(name);

    public bool Disabled
    {
        get => disabled;
        set
        {
            disabled = value;
            // Data may have been queued while disabled - re-arm the worker's wait.
            if (!value && sendQueue.Count != 0)
            {
                scheduler.StagersHaveData.Set();
            }
        }
    }

    public bool RunFadersWhenDisabled { get; private set; }

    public int LoopCount { get; private set; }

    private readonly Stopwatch startPendingWatch = new();

    /// <summary>
    /// Adjust the queue fill targets.
    /// </summary>
    public void SetQueueDepth(int lowMark, int highMark)
    {
        if (lowMark < 1)
        {
            throw new ArgumentOutOfRangeException(nameof(lowMark));
        }

        if (highMark < lowMark)
        {
            throw new ArgumentOutOfRangeException(nameof(highMark));
        }

        queueLowMark = lowMark;
        queueHighMark = highMark;
    }

    /// <summary>
    /// Bound how late a queued frame may be played before the stream is re-timed from now.
    /// </summary>
    public void SetMaxLateness(Milliseconds? maxLateness)
    {
        // Null turns off re-timing, and zero or a negative value is rejected.
        if (maxLateness.HasValue && maxLateness.Value <= Milliseconds.Zero)
        {
            throw new ArgumentOutOfRangeException(nameof(maxLateness));
        }

        this.maxLateness = maxLateness;
    }

    public void SetFillEvent()
    {
        fillEvent.Set();
    }

    /// <summary>
    /// The Rx subject delivers synchronously on the calling thread. ProcessFaders calls this while
    /// holding lockObject, so subscribers then run under that lock.
    /// </summary>
    public void TriggerDataOperator(Milliseconds position, TriggerDataOperations operation, object? extra = null)
    {
        dataOperatorSubject.OnNext((position, operation, extra));
    }

    public IObservable<(Milliseconds position, TriggerDataOperations operation, object? extra)> DataOperator => dataOperatorSubject.AsObservable();

    /// <summary>
    /// Any fader with the same key is removed first. A start given as a stream position is
    /// converted to scheduler clock time: 5000 with an offset of 100000 and a local offset of 0
    /// gives 105000. A null start means the fader starts at its first processing.
    /// </summary>
    public IFader AddFader(string key, Milliseconds? startTimestampMS, Milliseconds duration, Action<double> action, double startValue, double endValue, Action? preAction = null, Action? postAction = null)
    {
        lock (lockObject)
        {
            InternalCancelFader(key);

            // Before the stream is anchored, the last used master clock stands in for the offset,
            // so the start is taken relative to the last tick.
            var startAtString = startTimestampMS.HasValue ? startTimestampMS.Value + (masterClockOffset ?? lastUsedMasterClockMS ?? default) + localClockOffset : (Milliseconds?)null;

            var start = startAtString?.ToString("N0") ?? "ASAP";
            var fader = new Fader(key, duration, startAtString, [new FaderData(startValue, endValue, action)], preAction, postAction);
            faders.Add(fader.FadeId, fader);
            log.LogDebug("Adding fade {FadeId} with key {FadeKey}, start at {StartTimestampMS} (cur {TimestampMS}), duration {FadeDuration} ({StartValue:P0} - {EndValue:P0})", fader.FadeId, fader.FadeKey, start, lastUsedMasterClockMS, duration, startValue, endValue);

            return fader;
        }
    }

    public void AddMarkTrigger(Milliseconds position, int loopCount)
    {
        lock (lockObject)
        {
            markTriggers.Add((position, loopCount));
        }
    }

    /// <summary>
    /// Same key replacement and start conversion as the single-value overload, but with several
    /// value ranges driven by one fader.
    /// </summary>
    public IFader AddFader(string key, Milliseconds? startTimestampMS, Milliseconds duration, IList<FaderData> data, Action? preAction = null, Action? postAction = null)
    {
        lock (lockObject)
        {
            InternalCancelFader(key);

            var startAtString = startTimestampMS.HasValue ? startTimestampMS.Value + (masterClockOffset ?? lastUsedMasterClockMS ?? default) + localClockOffset : (Milliseconds?)null;
                
            var start = startAtString?.ToString("N0") ?? "ASAP";
            var fader = new Fader(key, duration, startAtString, data, preAction, postAction);
            faders.Add(fader.FadeId, fader);
            log.LogDebug("Adding fade {FadeId} with key {FadeKey}, start at {StartTimestampMS} (cur {TimestampMS}), duration {FadeDuration}", fader.FadeId, fader.FadeKey, start, lastUsedMasterClockMS, duration);

            return fader;
        }
    }

    /// <summary>
    /// If the parent has already completed, the end value is applied at once on the caller's thread
    /// and the fader is marked completed; ProcessFaders then drops it on its next run.
    /// </summary>
    public ILinkedFader AddLinkedFader(IFader parentFader, string key, Action<double> action, double startValue, double endValue, Action? preAction = null, Action? postAction = null)
    {
        lock (lockObject)
        {
            InternalCancelFader(key);

            var linkedFader = new LinkedFader(key, [new FaderData(startValue, endValue, action)], preAction, postAction);
            parentFader.AddLinkedFader(linkedFader);
            linkedFaders.Add(linkedFader.FadeId, linkedFader);

            if (parentFader.Completed)
            {
                linkedFader.PreAction?.Invoke();
                action(endValue);
                linkedFader.PostAction?.Invoke();

                linkedFader.Completed = true;
            }

            return linkedFader;
        }
    }

    /// <summary>
    /// Cancels without running the post action, because executePostAction keeps its default of
    /// false.
    /// </summary>
    public void CancelFader(string key)
    {
        InternalCancelFader(key);
    }

    /// <summary>
    /// Drops every fader and linked fader; no post actions run.
    /// </summary>
    public void CancelFaders()
    {
        lock (lockObject)
        {
            faders.Clear();
            linkedFaders.Clear();
        }
    }

    private void InternalCancelFader(string key, bool executePostAction = false)
    {
        lock (lockObject)
        {
            // The matches are copied to a list first because entries are removed from faders
            // inside the loop.
            foreach (var kvp in faders.Where(x => x.Value.FadeKey == key).ToList())        
            {
                log.LogDebug("Cancel fade {FadeId} with key {FadeKey}", kvp.Value.FadeId, kvp.Value.FadeKey);
                if (executePostAction)
                {
                    // Fire the completion action on the thread pool, as in the faders' main loop
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try
                        {
                            kvp.Value.PostAction?.Invoke();
                        }
                        catch (Exception e)
                        {
                            log.LogError(e, "Exception during Fade PostAction in Stager: {Message}", e.Message);
                        }
                    });
                }

                faders.Remove(kvp.Key);            
            }
        }
    }

    /// <summary>
    /// Returns null when there is nothing to dim or when the player returns no output, and then the
    /// input data stays in use. Otherwise it builds a new dictionary with the dimmed buffers and
    /// fade masks, and copies priority, merge priority, mask and zone from the matching input
    /// entry; keys missing from the input get nulls.
    /// </summary>
    public Dictionary<int, SendData>? ApplyDimmer(IDictionary<int, SendData> playerData)
    {
        if (!AnyFaders && !player.RequiresDimmer)
        {
            return null;
        }

        // Only universes that carry a buffer are passed to the player.
        dimmerInput.Clear();
        foreach (var kvp in playerData)
        {
            if (kvp.Value.DmxData != null)
            {
                dimmerInput[kvp.Key] = kvp.Value.DmxData.Memory;
            }
        }

        var dimmerOutput = player.ApplyDimmer(dimmerInput);
        if (dimmerOutput == null)
        {
            return null;
        }
            
        var newData = new Dictionary<int, SendData>();
        foreach (var kvp in dimmerOutput)
        {
            byte? priority = null;
            byte? mergePriority = null;
            bool[]? channelMask = null;
            int? zoneId = null;
            if (playerData.TryGetValue(kvp.Key, out var playerEntry))
            {
                priority = playerEntry.Priority;
                mergePriority = playerEntry.MergePriority;
                channelMask = playerEntry.ChannelMask;
                zoneId = playerEntry.ZoneId;
            }

            newData.Add(kvp.Key, new SendData { CosmosId = kvp.Key, DmxData = kvp.Value.Item1, Priority = priority, MergePriority = mergePriority, ChannelMask = channelMask, FadeMasking = kvp.Value.Item2, ZoneId = zoneId });
        }

        return newData;
    }

    public void StageData(Milliseconds timestampMS, int cosmosId, IMemoryOwner<byte>? dmxData, FrameDataOperations operation, DmxDebugData? debugData, SyncModes syncMode = SyncModes.Timestamp, byte? priority = null, int loopCount = 0, int? zoneId = null, byte? mergePriority = null, bool[]? channelMask = null)
    {
        lock (lockObject)
        {
            // The sync mode decides when the open frame is closed. RepeatUniverseId closes it when
            // a universe arrives a second time. Timestamp closes it when the new timestamp is more
            // than a third of the scheduler period away from the frame's first timestamp: with a
            // 25 ms period, 1005 joins a frame at 1000, while 1009 starts a new one.
            switch (syncMode)
            {
                case SyncModes.RepeatUniverseId:
                    if (stageData.ContainsKey(cosmosId))
                    {
                        QueueStagedData();
                    }
                    break;
                case SyncModes.Timestamp:
                    if (stageTimestampMS != Milliseconds.Invalid)
                    {
                        if ((timestampMS - stageTimestampMS).Abs() > scheduler.PeriodMS / 3)
                        {
                            QueueStagedData();
                        }
                    }

                    break;
            }

            if (IsQueueAboveLowMark && !dataIsFed)
            {
                dataIsFed = true;
            }

            // Only the latest buffer per universe survives in a frame, and the replaced one is
            // disposed here.
            if (stageData.TryGetValue(cosmosId, out var existing))
            {
                existing?.Dispose();
            }

            stageData[cosmosId] = dmxData;
            stagePriority = priority;
            stageMergePriority[cosmosId] = mergePriority;
            stageChannelMask[cosmosId] = channelMask;
            stageZoneId = zoneId;
            if (stageTimestampMS == Milliseconds.Invalid)
            {
                stageTimestampMS = timestampMS;
            }

            stageLoopCount = loopCount;

            stageOperation = operation;
            stageDebugData[cosmosId] = debugData;
        }
    }

    /// <summary>
    /// Stage a complete frame of universes in one locked batch.
    /// </summary>
    internal void StageDataBatch(Milliseconds timestampMS, ReadOnlySpan<StagedUniverse> universes)
    {
        lock (lockObject)
        {
            if (IsQueueAboveLowMark && !dataIsFed)
            {
                dataIsFed = true;
            }

            foreach (var (cosmosId, dmxData, mergePriority) in universes)
            {
                if (stageData.TryGetValue(cosmosId, out var existing))
                {
                    existing?.Dispose();
                }

                stageData[cosmosId] = dmxData;
                stageMergePriority[cosmosId] = mergePriority;
                stageChannelMask[cosmosId] = null;
                stageDebugData[cosmosId] = null;
            }

            stagePriority = null;
            stageZoneId = null;
            if (stageTimestampMS == Milliseconds.Invalid)
            {
                stageTimestampMS = timestampMS;
            }

            stageLoopCount = 0;
            stageOperation = FrameDataOperations.Send;
        }
    }

    internal Milliseconds? MasterClockOffset
    {
        get
        {
            var master = masterClockOffset;
            var local = localClockOffset;
            // Null while unanchored, because adding to a null offset gives null.
            return master + local;
        }
    }

    /// <summary>
    /// Increments the reference counter of every held entry on each call and returns the live
    /// dictionary itself, not a copy; this runs without taking lockObject.
    /// </summary>
    internal Dictionary<int, SendData>? GetLastData()
    {
        if (lastData.Count == 0)
        {
            return null;
        }

        foreach (var kvp in lastData)
        {
            kvp.Value.ReferenceCounter++;
        }

        return lastData;
    }

    /// <summary>
    /// Looks at the end of the tick: with a 25 ms period, clock 1000 and offsets of 0, the position
    /// is 1024, which is stale against a duration of 1010. Without a duration or an anchor, the
    /// result is false.
    /// </summary>
    public bool IsStale(Milliseconds clock)
    {
        if (MaxDurationMS == null || masterClockOffset == null)
        {
            // Infinite or unknown duration, so it can't be stale (probably)
            return false;
        }

        clock += sourcePeriodMS - Milliseconds.One;
        var posMS = clock - masterClockOffset.Value - localClockOffset;
        return posMS > MaxDurationMS;
    }

    /// <summary>
    /// Reads and resets the count of dequeued frames that overwrote a universe already collected in
    /// the same tick.
    /// </summary>
    internal long ConsumeOverwrittenInputFrames()
    {
        var frames = overwrittenInputFrames;
        overwrittenInputFrames = 0;
        return frames;
    }

    private int queueLowMark;
    private int queueHighMark;
    private int queuedFrames;
    private long overwrittenInputFrames;

    private readonly bool isDebugMasterClock;

    /// <summary>
    /// Returns null send data when no queued frame is due at the play timestamp.
    /// </summary>
    internal (Dictionary<int, SendData>? sendData, bool endOfData) GetSendData(
        Milliseconds playTimestamp, 
        out Milliseconds? nextTimestamp, 
        out Milliseconds? sourceTimestamp,
        out bool isFirstFrame,
        out FrameDataOperations operation
    )
    {
        var tickSendList = this.tickSendList;
        tickSendList.Clear();

        var maxTimestampMS = playTimestamp + sourcePeriodMS - Milliseconds.One;
        nextTimestamp = default;
        bool endOfData = false;
        sourceTimestamp = null;
        isFirstFrame = false;
        operation = FrameDataOperations.Send;

        try
        {           
            lock (lockObject)
            { 
                // While the player is paused, nothing is dequeued and the timeline is rebased
                // further down.
                while (!PlayerPaused)
                {                 
                    if (!sendQueue.TryPeek(out var queueData))
                    {
                        break;
                    }

                    if (queueData == null)
                    {
                        break;
                    }

                    // A seek re-anchors the offset so that the seek frame plays on this tick, but
                    // only when the stream is already anchored.
                    if (queueData.Operation == FrameDataOperations.SeekClearData && masterClockOffset != null)
                    {
                        // Only applies when source is playing
                        masterClockOffset = playTimestamp - queueData.GetTimestampMS(Milliseconds.Zero);
                        operation = queueData.Operation;
                        log.LogTrace("Operation {DataOperation}, setting master clock offset: {Offset:N0}, new pos {NewPos:N0} ms", queueData.Operation, masterClockOffset, PositionMS?.InternalValue);
                    }
                    // Anchoring example: a first frame with source 0 on a tick at 5000 gives an
                    // offset of 5000; with a start scheduled at 4000, the 1000 ms lag is under the
                    // catch-up limit, so the offset becomes 4000.
                    if (masterClockOffset == null)
                    {
                        var newStampMS = playTimestamp;
                        if (scheduledStartMS.HasValue)
                        {
                            // Start the timeline at the scheduled instant unless the worker already
                            // lags far behind it - then restart at the present moment.
                            if (playTimestamp - scheduledStartMS.Value < MaxScheduledStartCatchUpMS)
                            {
                                newStampMS = scheduledStartMS.Value;
                            }   
                            scheduledStartMS = null;
                        }
                        
                        masterClockOffset = newStampMS - queueData.SourceTimestampMS;
                        nonLoopOffsetTimestamp = masterClockOffset;
                        lastLoopOffsetTimestamp = Milliseconds.Zero;
                        
                        log.LogTrace("Setting master clock offset: {Offset:N0}", masterClockOffset);
                    }

                    var timestampMS = queueData.GetTimestampMS(masterClockOffset.Value + localClockOffset);
                    if (maxLateness.HasValue && queueData.Operation == FrameDataOperations.Send && playTimestamp - timestampMS > maxLateness.Value)
                    {
                        // The player has fallen too far behind the scheduler clock (a
                        // big system time jump or a stalled file load). Re-time it from
                        // now instead of replaying the backlog at full speed.
                        var jumpMS = playTimestamp - timestampMS;
                        // With a max lateness of 500, a frame due at 1000 on a tick at 2000 shifts
                        // both offsets by 1000, so the frame becomes due at 2000 and the non-loop
                        // position does not jump.
                        this.masterClockOffset = this.masterClockOffset + jumpMS;
                        if (nonLoopOffsetTimestamp != null)
                        {
                            nonLoopOffsetTimestamp += jumpMS;
                        }

                        log.LogDebug("Stream {PlayerId} was {LateMS:N0} ms behind the master clock (system sleep or a stalled player suspected), timing it from now", PlayerId, jumpMS.InternalValue);

                        timestampMS = queueData.GetTimestampMS(masterClockOffset.Value + localClockOffset);
                    }
                    // If the first pending frame is not yet due, returning null here skips the
                    // empty-tick handling below, and nextTimestamp is that frame's due time.
                    if (timestampMS >= maxTimestampMS)
                    {
                        nextTimestamp = timestampMS;
                        if (tickSendList.Count == 0)
                        {
                            return (null, endOfData);
                        }

                        break;
                    }

                    if (queueData.ReleasedCosmosIds != null && tickSendList.Count != 0 &&
                        queueData.ReleasedCosmosIds.Any(tickSendList.ContainsKey))
                    {
                        // A frame releasing universes already collected this tick waits for the next tick.
                        nextTimestamp = playTimestamp + sourcePeriodMS;
                        break;
                    }

                    if (!sendQueue.TryDequeue(out var dequeuedData))
                    {
                        break;
                    }

                    if (dequeuedData == null)
                    {
                        break;
                    }

                    // The loop count reaches the player before the frame's data is returned.
                    player.SetLastUsedLoopCount(queueData.LoopCount);
                    lastPlayedTimestamp = queueData.SourceTimestampMS;

                    var overwrittenInput = false;
                    foreach (var data in dequeuedData.Data)
                    {
                        // The earlier buffer for the universe is dereferenced when a later frame
                        // in the same tick replaces it.
                        if (tickSendList.TryGetValue(data.CosmosId, out var src)) {
                            src.Deref();
                            overwrittenInput = true;
                        }

                        tickSendList[data.CosmosId] = data;
                        if (!lastData.TryGetValue(data.CosmosId, out var last))
                        {
                            // Held buffers are rented once per universe. TryCopyTo copies nothing
                            // if the source is longer than the 512-byte destination.
                            last = new SendData { CosmosId = data.CosmosId, DmxData = memoryPool.Rent(512) };
                            lastData.Add(data.CosmosId, last);
                        }

                        if (last.DmxData != null)
                        {
                            data.DmxData?.Memory.TryCopyTo(last.DmxData.Memory);

                            last.Priority = data.Priority;
                            last.MergePriority = data.MergePriority;
                            last.ChannelMask = data.ChannelMask;
                            last.ZoneId = data.ZoneId;
                        }
                    }

                    // Released universes leave this tick and the held last data.
                    if (dequeuedData.ReleasedCosmosIds != null)
                    {
                        // Releases are handled after the frame's own data, so a frame that carries
                        // and releases the same universe ends without it.
                        foreach (var cosmosId in dequeuedData.ReleasedCosmosIds)
                        {
                            if (tickSendList.Remove(cosmosId, out var heldSrc))
                            {
                                heldSrc.Deref();
                            }

                            if (lastData.Remove(cosmosId, out var heldLast))
                            {
                                heldLast.Deref();
                            }
                        }
                    }

                    if (overwrittenInput)
                    {
                        overwrittenInputFrames++;
                    }

                    // A non-Send operation wins over Send, and among non-Send operations the later
                    // one wins: Send, LoopClearData and Send in one tick give LoopClearData.
                    // EndOfData frames change neither the operation nor the source timestamp.
                    if (queueData.Operation != FrameDataOperations.EndOfData)
                    {
                        if (queueData.Operation != FrameDataOperations.Send || operation == FrameDataOperations.Send)
                        {
                            operation = queueData.Operation;
                        }
                        isFirstFrame |= queueData.IsFirstFrame;
                        sourceTimestamp = queueData.SourceTimestampMS;
                    }

                    if (dequeuedData.Operation == FrameDataOperations.EndOfData)
                    {
                        endOfData = true;
                        endOfDataEvent.Set();
                    }
                    else
                    {
                        // On a loop restart or a first play, the non-loop timeline restarts from
                        // this tick, and the loop base is the frame's source time floored to the
                        // period.
                        if (queueData.Operation == FrameDataOperations.LoopClearData || nonLoopOffsetTimestamp == null)
                        {
                            nonLoopOffsetTimestamp = playTimestamp;
                            lastLoopOffsetTimestamp = Quantify(queueData.SourceTimestampMS);
                        }

                        // A seek keeps the non-loop position relative to the loop base and
                        // increments SeekId so observers can detect it.
                        if (queueData.Operation == FrameDataOperations.SeekClearData)
                        {
                            nonLoopOffsetTimestamp = playTimestamp - (queueData.SourceTimestampMS - (lastLoopOffsetTimestamp ?? default));
                            ++seekId;
                        }

                        LoopCount = queueData.LoopCount;
                    }
                }
            }

            if (tickSendList.Count != 0)
            {
                // nextTimestamp is still null when the queue ran dry, so the next tick follows the
                // last target by one period.
                nextTimestamp ??= lastTargetTimestampMS + sourcePeriodMS;
                return (tickSendList, endOfData);
            }

            if (PlayerPaused && AwaitingScheduledStart)
            {
                // Keep the frozen start timeline: deriving the timestamps from the
                // advancing clock would slip the start instant.
                lastTargetTimestampMS = playTimestamp;
            }
            else if (PlayerPaused)
            {
                // Move the timeline forward with the play clock by rebasing the offsets.
                masterClockOffset = playTimestamp - lastPlayedTimestamp;
                nonLoopOffsetTimestamp = playTimestamp - (lastPlayedTimestamp - lastLoopOffsetTimestamp);
                lastTargetTimestampMS = playTimestamp;
            }

            // Keeps empty ticks from piling up: with a last target of 1000 and a 25 ms period, the
            // next tick is at 1025, but on a tick at 1100 it moves to 1125.
            nextTimestamp = lastTargetTimestampMS + sourcePeriodMS;
            if (playTimestamp > nextTimestamp + Milliseconds.One)
            {
                // Don't queue up multiple near empty frames
                nextTimestamp = playTimestamp + sourcePeriodMS;
            }
            return (null, endOfData);
        }
        finally
        {
            if (nextTimestamp != null)
            {
                lastTargetTimestampMS = nextTimestamp.Value;
            }

            // Refills are requested only below the low mark and only while no stop is pending.
            if (!stopPending && !IsQueueAboveLowMark)
            {
                fillEvent.Set();
            }
            else
            {
                fillEvent.Reset();
            }

            // The position properties read the scheduler's own clock at this point, not
            // playTimestamp.
            lastUsedMasterClockMS = scheduler.MasterClockMS;
            UpdateNonLoopPosition();
        }
    }

    /// <summary>
    /// Floors to a whole number of scheduler periods: 1030 with a 25 ms period gives 1025.
    /// </summary>
    private Milliseconds Quantify(Milliseconds input)
    {
        return (input / scheduler.PeriodMS).Floor() * scheduler.PeriodMS;
    }

    /// <summary>
    /// Packs the staging session into one queue entry and always resets the session, even when
    /// nothing was staged. An entry is queued only when there is data or a release. Per-universe
    /// side data is looked up by key, while priority and zone are shared by all universes of the
    /// frame.
    /// </summary>
    public void QueueStagedData()
    {
        lock (lockObject)
        {
            var sendList = new List<SendData>(stageData.Count);
            foreach (var kvp in stageData)
            {
                stageDebugData.TryGetValue(kvp.Key, out var debugData);
                stageMergePriority.TryGetValue(kvp.Key, out var mergePriority);
                stageChannelMask.TryGetValue(kvp.Key, out var stagedChannelMask);
                sendList.Add(new SendData 
                { 
                    CosmosId = kvp.Key, 
                    DmxData = kvp.Value, 
                    Priority = stagePriority,
                    MergePriority = mergePriority,
                    ChannelMask = stagedChannelMask,
                    ZoneId = stageZoneId
                });
            }

            if (sendList.Count != 0 || stageReleases.Count != 0)
            {
                // Sorting by CosmosId gives each queued frame a fixed universe order.
                sendList.Sort((a, b) => a.CosmosId.CompareTo(b.CosmosId));
                sendQueue.Enqueue(new InternalQueueData(
                    stageTimestampMS,
                    sendList,
                    stageFirstFrame,
                    stageLoopCount,
                    stageOperation
                )
                {
                    ReleasedCosmosIds = stageReleases.Count != 0 ? stageReleases.ToArray() : null
                });
                ++queuedFrames;
                stageFirstFrame = false;

                anyDataProvided = true;
                // A disabled stager does not wake the worker; the Disabled setter re-arms it later
                // if frames are waiting.
                if (!Disabled)
                {
                    scheduler.StagersHaveData.Set();
                }
            }

            if (stopPending)
            {
                // Client told not to provide more frames for now
                fillEvent.Reset();
            }
            else if (IsQueueAboveHighMark)
            {
                if (sendQueue.Count != 0)
                {
                    dataIsFed = true;
                }

                fillEvent.Reset();
            }

            // Reset the staging session for the next frame
            stageData.Clear();
            stageMergePriority.Clear();
            stageChannelMask.Clear();
            stageReleases.Clear();
            stageTimestampMS = Milliseconds.Invalid;
            stageOperation = FrameDataOperations.Send;
        }
    }

    public bool AnyDataProvided => anyDataProvided;

    internal bool HasHeldData
    {
        get
        {
            lock (lockObject)
            {
                return lastData.Count != 0;
            }
        }
    }

    /// <summary>
    /// True only when the player lists the universe as expected and no held data exists for it,
    /// either because it never played or because it was released.
    /// </summary>
    internal bool ExpectsUndeliveredCosmosId(int cosmosId)
    {
        var expected = player.ExpectedCosmosIds;
        if (expected == null || !expected.Contains(cosmosId))
        {
            return false;
        }

        lock (lockObject)
        {
            return !lastData.ContainsKey(cosmosId);
        }
    }

    /// <summary>
    /// Flushes the open session first so that its data plays before the end marker. If no data was
    /// ever provided, no marker is queued and this path does not set the end-of-data event.
    /// </summary>
    public void QueueEndOfData()
    {
        StartPending = false;

        QueueStagedData();
        dataIsFed = false;

        if (anyDataProvided)
        {
            lock (lockObject)
            { 
                // An empty frame marks the end of the data
                sendQueue.Enqueue(new InternalQueueData(Milliseconds.Invalid, new List<SendData>(), stageFirstFrame, 0, FrameDataOperations.EndOfData));
                stageFirstFrame = false;
            }
            log.LogTrace("Queued {QueuedFrames} frames before EndOfData", queuedFrames);
        }
    }

    /// <summary>
    /// Dereferences the buffers of every queued frame. Held last data and the frame counter stay as
    /// they are.
    /// </summary>
    private void ClearQueue()
    {
        lock (lockObject)
        {
            while (sendQueue.TryDequeue(out var queueData))
            {
                foreach (var data in queueData.Data)
                {
                    data.Deref();
                }
            }
        }
    }

    /// <summary>
    /// The steps go in a fixed order. First the producer is stopped, then the worker completes a
    /// playout cycle, unless this is the worker thread itself; each wait is bounded by 5000 ms when
    /// no synchronizer is given. Next the open session is flushed and the whole queue is
    /// dereferenced, and finally the finish-up event is removed and end of data is signaled.
    /// stopPending stays set until ResetPlayerClock.
    /// </summary>
    public void ClearSendQueue(IThreadSynchronizer? threadSynchronizer)
    {
        // Stop providing data to us in the meantime
        stopPending = true;
        StartPending = false;
        scheduledStartMS = null;

        // Wait until the worker thread has done a playout cycle after this call was made.
        WaitHandle? finishUp = null;

        if (anyDataProvided)
        {
            if (scheduler.IsWorkerThread)
            {
                log.LogWarning("ClearSendQueue called on the scheduler thread, skipping the finish-up wait");
            }
            else
            {
                finishUp = scheduler.AddFinishUpEvent();
                if (threadSynchronizer != null)
                {
                    threadSynchronizer.WaitUntilAnyEvent(finishUp);
                }
                else if (!finishUp.WaitOne(5000))
                {
                    log.LogWarning("scheduler.FinishUpEvent initial Wait timed out");
                }
            }
        }

        fillEvent.Reset();
        QueueStagedData();

        if (anyDataProvided)
        {
            ClearQueue();
        }

        dataIsFed = false;

        log.LogTrace("Waiting for completion");
        if (finishUp != null && !finishUp.WaitOne(5000))
        {
            log.LogWarning("scheduler.FinishUpEvent Wait timed out");
        }
        
        if (finishUp != null)
        {
            scheduler.RemoveFinishUpEvent(finishUp);
        }

        log.LogTrace("Queue cleared");

        endOfDataEvent.Set();
    }

    /// <summary>
    /// Clears the queue, re-arms the end-of-data event, sets the given local offset, targets the
    /// next tick at the current scheduler clock, and lifts the stop so the producer is asked for
    /// data again.
    /// </summary>
    public void ResetPlayerClock(Milliseconds localClockOffset = default)
    {
        log.LogTrace("Reset Worker Clock, offset {LocalClockOffset:N0} ms", localClockOffset.InternalValue);
        
        ClearSendQueue(null);
        endOfDataEvent.Reset();
        var now = scheduler.MasterClockMS;
        lastUsedMasterClockMS = null;
        this.localClockOffset = localClockOffset;
        lastTargetTimestampMS = now;
        UpdateNonLoopPosition();
        stopPending = false;

        fillEvent.Set();
    }
        
    /// <summary>
    /// For output nodes, the scheduler thread isn't running and must be stated "manually" as only then the scandata is set correctly
    /// </summary>
    public void SetMasterClockOffset(Milliseconds? masterClockOffset)
    {
        // Not locked. With a start pending, a non-null offset also marks the start as scheduled,
        // so resuming or a paused scan-out keeps this anchor.
        this.masterClockOffset = masterClockOffset;
        if (masterClockOffset != null && startPending)
        {
            startScheduled = true;
        }
    }

    /// <summary>
    /// Start a paused stream at a scheduler timeline instant: the master clock offset is
    /// (re)calculated so that the first queued frame plays at the scheduled instant.
    /// </summary>
    public void ScheduleStart(Milliseconds startTimestampMS)
    {
        // Clearing the offset under the lock makes the next GetSendData anchor the first queued
        // frame at the scheduled instant, subject to the catch-up limit.
        lock (lockObject)
        {
            masterClockOffset = null;
            startScheduled = true;
            scheduledStartMS = startTimestampMS;
        }

        log.LogDebug("Scheduled start at {StartTimestampMS:N0} ms for player {PlayerId}", startTimestampMS.InternalValue, PlayerId);
    }

    /// <summary>
    /// Null falls back to the scheduler period. The source period sets the tick window and
    /// next-tick spacing, while the scheduler period still sets the frame-grouping threshold and
    /// loop flooring.
    /// </summary>
    public void SetSourcePeriodMS(Milliseconds? periodMS)
    {
        sourcePeriodMS = periodMS ?? scheduler.PeriodMS;
        log.LogDebug("Source Period {SourcePeriodMS:N2} ms ({SourceFreq:N1}) for player {PlayerId}", sourcePeriodMS.InternalValue, 1000 /  sourcePeriodMS.InternalValue, PlayerId);
    }

    /// <summary>
    /// Takes the stager off the scheduler before it dereferences the queued frames and the held
    /// last data.
    /// </summary>
    public void Dispose()
    {
        StartPending = false;
        scheduler.RemoveStager(this);
        ClearQueue();
        foreach (var kvp in lastData)
        {
            kvp.Value.Deref();
        }

        lastData.Clear();
    }

    private Milliseconds sourcePeriodMS;
    /// <summary>
    /// Scheduler time of the tick requested last; it is the base for the next tick when no frame
    /// sets one.
    /// </summary>
    private Milliseconds lastTargetTimestampMS;       

    /// <summary>
    /// nonLoopOffsetTimestamp is the scheduler time at which the non-loop position would be zero;
    /// nonLoopTimestampMS caches that position after each tick.
    /// </summary>
    private Milliseconds? nonLoopOffsetTimestamp, nonLoopTimestampMS;
    private Milliseconds? lastLoopOffsetTimestamp;
    /// <summary>
    /// Source timestamp of the frame dequeued last; it is used to rebase the timeline while paused.
    /// </summary>
    private Milliseconds lastPlayedTimestamp;

    private int seekId;
    private readonly IPlayer player;
    private Milliseconds? lastUsedMasterClockMS;

    public bool AnyFaders
    {
        get
        {
            lock (lockObject)
            {
                return faders.Count != 0 || linkedFaders.Count != 0;
            }
        }
    }

    /// <summary>
    /// Under the lock, each fader past its start (or every fader on the last frame) is advanced.
    /// Start and end events are emitted, pre/post actions are collected, and completed faders and
    /// linked faders are removed. On the last frame all remaining faders end and their post actions
    /// join the list. The actions then run in order in one thread-pool work item outside the lock,
    /// and after that, due mark triggers for the current loop are emitted.
    /// </summary>
    internal void ProcessFaders(Milliseconds timestampMS, bool isLastFrame)
    {
        List<int>? completed = null;
        List<Action>? actions = null;

        lock (lockObject)
        {
            foreach (var fader in faders.Values)
            {
                if (!isLastFrame && timestampMS < fader.StartMS)
                {
                    // Not the end of data, and the next frame has arrived before fade start so not ready to act
                    continue;
                }

                var (faderStarted, completedFader) = fader.Process(timestampMS, isLastFrame);
                if (faderStarted)
                {
                    TriggerDataOperator(timestampMS, TriggerDataOperations.FadeStart, new FadeData { Id = fader.FadeId, Key = fader.FadeKey });
                }

                if (fader.HasStarted && fader.HasPendingPreAction)
                {
                    (actions ??= new List<Action>()).Add(fader.TriggerPreAction);
                }

                if (completedFader)
                {
                    (completed ??= new List<int>()).Add(fader.FadeId);
                    if (fader.PostAction != null)
                    {
                        (actions ??= new List<Action>()).Add(fader.PostAction);
                    }

                    fader.Completed = true;
                    log.LogDebug("Completed fade {FadeId} - {FadeKey}", fader.FadeId, fader.FadeKey);
                    TriggerDataOperator(timestampMS, TriggerDataOperations.FadeEnd, new FadeData { Id = fader.FadeId, Key = fader.FadeKey });
                }
            }

            if (linkedFaders.Count != 0)
            {
                List<int>? completedLinked = null;

                foreach (var linkedFader in linkedFaders)
                {
                    if (linkedFader.Value.Completed)
                    {
                        completedLinked ??= new List<int>();
                        completedLinked.Add(linkedFader.Key);
                    }
                }

                if (completedLinked != null)
                {
                    foreach (var id in completedLinked)
                    {
                        linkedFaders.Remove(id);
                    }
                }
            }

            if (completed != null)
            {
                foreach (var i in completed)
                {
                    faders.Remove(i);
                }
            }

            if (isLastFrame)
            {
                lock (lockObject)
                {
                    foreach (var fader in faders.Values)
                    {
                        if (fader.PostAction != null)
                        {
                            (actions ??= new List<Action>()).Add(fader.PostAction);
                        }

                        fader.Completed = true;
                        log.LogDebug("Ending fade {FadeId} - {FadeKey}", fader.FadeId, fader.FadeKey);
                    }

                    faders.Clear();
                    linkedFaders.Clear();
                }
            }
        }

        if (actions != null && actions.Count != 0)
        {
            // Run on the thread pool - otherwise a post action (e.g. an audio fade) may cause a deadlock
            ThreadPool.QueueUserWorkItem(actions =>
            {
                foreach (var action in actions)
                {
                    try
                    {
                        action();
                    }
                    catch (Exception e)
                    {
                        log.LogError(e, "Exception during fader action in Stager: {Message}", e.Message);
                    }
                }
            }, actions, preferLocal: false);
        }

        if (markTriggers.Count > 0)
        {
            lock (lockObject)
            {
                foreach ((Milliseconds position, int _) in markTriggers.Where(x => x.loopCount == LoopCount && x.position <= timestampMS).ToList())
                {
                    dataOperatorSubject.OnNext((position, TriggerDataOperations.TriggerMark, null));
                    // The matched entry is removed by value, so two identical triggers fire and
                    // are removed one by one.
                    markTriggers.Remove((position, LoopCount));
                }
            }
        }
    }

    /// <summary>
    /// Scheduler clock at the last tick minus both offsets: clock 12000 with an offset of 10000 and
    /// a local offset of 0 gives 2000. Null until anchored.
    /// </summary>
    public Milliseconds? PositionMS
    {
        get
        {
            var currentTimestamp = lastUsedMasterClockMS ?? default;
            var startAtString  = masterClockOffset + localClockOffset;
            if (startAtString == null)
            {
                return null;
            }

            return currentTimestamp - startAtString.Value;
        }
    }

    /// <summary>
    /// Linearized position of the player, allows you to take differences in position with
    /// other stagers and compare their absolute position in the stream. Mostly clocks (no loops) have a valid value.
    /// </summary>
    public Milliseconds? NonLoopPositionMS => nonLoopTimestampMS;

    private void UpdateNonLoopPosition()
    {
        nonLoopTimestampMS = nonLoopOffsetTimestamp == null ? null : (lastUsedMasterClockMS ?? default) - nonLoopOffsetTimestamp.Value;
    }

    /// <summary>
    /// Reaching the mark counts: with a low mark of 2, two queued frames already give true.
    /// </summary>
    public bool IsQueueAboveLowMark => sendQueue.Count >= queueLowMark;

    public bool IsQueueAboveHighMark => sendQueue.Count >= queueHighMark;

    public int SendQueueLength => sendQueue.Count;

    public string PlayerId => player.Id;

    public Milliseconds? MaxDurationMS { get; set; }

    /// <summary>
    /// Shifts in place and zero-fills the freed channels; Array.Copy handles the overlapping
    /// ranges. With length 6 and offset 2, [a b c d e f] becomes [0 0 a b c d]; with offset -2 it
    /// becomes [c d e f 0 0]. A zero offset or one whose size is at least the length leaves the
    /// array unchanged.
    /// </summary>
    internal static void ApplyChannelOffset(byte[] array, int length, int channelOffset)
    {
        if (channelOffset > 0 && channelOffset < length)
        {
            // Shift data to the right and zero fill the beginning
            Array.Copy(array, 0, array, channelOffset, length - channelOffset);
            Array.Clear(array, 0, channelOffset);
        }
        else if (channelOffset < 0 && -channelOffset < length)
        {
            // Shift data to the left and zero fill the end
            Array.Copy(array, -channelOffset, array, 0, length + channelOffset);
            Array.Clear(array, length + channelOffset, -channelOffset);
        }
    }

    /// <summary>
    /// One universe of a batch, deconstructed by StageDataBatch into cosmosId, buffer and merge
    /// priority.
    /// </summary>
    internal readonly record struct StagedUniverse(int CosmosId, IMemoryOwner<byte>? DmxData, byte? MergePriority);
}
