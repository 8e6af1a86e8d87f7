/*
 * Streams fixed DMX frames, one per universe, through a stream stager at the scheduler's frame
 * period until the data is cleared or a maximum duration is reached, with an optional fade-out
 * before that limit. A long-running worker wakes when the stager asks for more data and playback
 * is enabled. It then builds each frame from the stored background data in pooled 512-byte buffers
 * and stages them at an advancing timestamp. It also derives the Playing, Paused or Idle status
 * from what it staged. Callers set data with SetBackgroundDmx and then call ResumePlayback, which
 * blocks until the worker has queued data; PausePlayback, StopPlayback and Dispose gate or end the
 * worker through shared events and a cancellation source.
 */
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Linq;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using ReadOnlyMemory = System.ReadOnlyMemory<byte>;

namespace JalneTec.WelvaLio;

/// <summary>
/// Reports no duration, position or loops; its output length is bounded only by MaxDurationMS.
/// </summary>
public class StaticPlayer : DimmerController, ICuePlayer
{
    public StaticPlayer(ILoggerFactory loggerFactory, IStreamScheduler scheduler, int? playerId = null, int? internalCueId = null)
    {
        // When no id is given, a process-wide counter is incremented atomically, so each
        // automatically numbered player gets a distinct id, for example StatP1, then StatP2.
        playerId ??= Interlocked.Increment(ref StaticPlayer.playerId);
        this.id = $"StatP{playerId}";
        this.log = loggerFactory.CreateLogger(this.id);

        this.scheduler = scheduler;
        this.internalCueId = internalCueId;
        this.stager = scheduler.GetStreamStager(loggerFactory.CreateLogger("StagerStatic"), this);
        // The stager starts with a pending start, and ResumePlayback sets this flag again before
        // each run.
        this.stager.StartPending = true;

        // The worker runs for the lifetime of the player on a dedicated long-running thread and
        // exits only once cts is cancelled.
        runnerTask = Task.Factory.StartNew(Worker, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);

        // Data operations from the stager, such as timed triggers, are forwarded to SyncItem
        // through the helper.
        stager.DataOperator.Subscribe(dataOp =>
        {
            syncItemHelper.TriggerSyncItem(log, SyncItem, dataOp.Item1, dataOp.Item2);
        });

        // Only statuses other than Playing are forwarded here; the start of playback reaches
        // SyncItem through TriggerStartPlaying instead.
        playbackActive.Where(x => x != PlayerStatuses.Playing).Subscribe(x =>
        {
            syncItemHelper.TriggerSyncItem(log, SyncItem, x);
        });
    }

    public IObservableWithValue<PlayerStatuses> PlaybackActive => playbackActive.AsObservableWithValue();
    public IObservable<ValueTuple<Milliseconds, TriggerDataOperations, object>> DataOperator => stager.DataOperator;

    public int ChannelOffset { get; set; }

    public int PlaybackLayer { get; set; }

    public int? ZoneId { get; set; }

    public byte? PriorityOverride { get; set; }

    private void TriggerStartPlaying()
    {
        try
        {
            SyncItem?.DataOperation(Milliseconds.Zero, TriggerDataOperations.StartPlaying);
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Error in StartPlaying: {Message}", ex.Message);
        }
    }
    private void TriggerDonePlayer()
    {
        try
        {
            SyncItem?.DataOperation(Milliseconds.Zero, TriggerDataOperations.DonePlaying);
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Error in DonePlaying: {Message}", ex.Message);
        }
    }

    public Milliseconds? DurationMS => null;
    public Milliseconds? MaxDurationMS { get => stager.MaxDurationMS; set => stager.MaxDurationMS = value; }
    public Milliseconds MasterClock => scheduler.MasterClockMS;

    /// <summary>
    /// Closes the playDataAvailable gate so the worker stops filling frames after its current one,
    /// and marks the stager paused. Only a Playing status becomes Paused, so an Idle player stays
    /// Idle.
    /// </summary>
    public void PausePlayback(bool cancelFaders = false)
    {
        log.LogTrace("Pause Playback, items in send queue: {SendQueueLength}", stager.SendQueueLength);

        playDataAvailable.Reset();

        if (cancelFaders)
        {
            stager.CancelFaders();
        }

        stager.Paused = true;
        if (playbackActive.Value == PlayerStatuses.Playing)
        {
            playbackActive.OnNext(PlayerStatuses.Paused);
        }
    }

    /// <summary>
    /// Restarts playback from timestamp zero and blocks the caller until the worker signals
    /// bufferSaturated. That signal comes when the send queue holds data or the max-duration end
    /// has been queued.
    /// </summary>
    public void ResumePlayback(bool playImmediately, Milliseconds localClockOffset = default, Milliseconds? masterClockOffset = null)
    {
        log.LogTrace("Resume playback");

        // The timestamp and position are reset under the same lock the worker holds while staging,
        // so a frame is never staged with a half-reset clock.
        lock (lockObject)
        {
            playTimestampMS = default;
            playPosition = 0;
        }

        stager.ResetPlayerClock(localClockOffset);
        stager.StartPending = true;

        log.LogTrace("Start queuing data");
        // Without immediate play or a master clock offset, the stager stays disabled until
        // SetMasterClockOffset enables it.
        stager.Disabled = !playImmediately && !masterClockOffset.HasValue;

        if (masterClockOffset.HasValue)
        {
            stager.SetMasterClockOffset(masterClockOffset);
        }

        // Opening the gate before unpausing lets the worker pass its playDataAvailable wait as
        // soon as the stager requests data.
        playDataAvailable.Set();
        stager.Paused = false;

        bufferSaturated.WaitOne();
        log.LogTrace("Items in send queue: {SendQueueLength}", stager.SendQueueLength);
    }

    /// <summary>
    /// Each outer pass waits for a fill request or cancellation, then for playDataAvailable. The
    /// inner loop keeps producing one frame per period for as long as FillBuffer stays signalled.
    /// </summary>
    private void Worker()
    {
        using var scope = log.BeginScope("Worker");

        var newStatus = PlayerStatuses.Idle;

        using var waiter = stager.GetEventWaiter(Id);

        while (!cts.IsCancellationRequested)
        {
            // A non-empty send queue releases any ResumePlayback caller that is blocked on
            // bufferSaturated.
            if (stager.SendQueueLength > 0)
            {
                bufferSaturated.Set();
            }

            waiter.WaitUntilAnyEvent(cts.Token.WaitHandle, stager.FillBuffer);
            bufferSaturated.Reset();

            // After cancellation this wait still needs playDataAvailable, which is why
            // StopPlayback and Dispose both set it.
            waiter.WaitUntilAnyEvent(playDataAvailable);

            // WaitOne(0) only polls, so the loop ends as soon as the stager stops asking for data.
            while (stager.FillBuffer.WaitOne(0))
            {
                // A pause between frames ends filling and reports Paused.
                if (!playDataAvailable.WaitOne(0))
                {
                    QueuePlaybackActiveChange(PlayerStatuses.Paused);
                    break;
                }

                lock (lockObject)
                {
                    // lazily start any cues added by BG cues
                    foreach (var cueId in backgroundData.Keys)
                    {
                        GetWriteBuffer(cueId);
                    }

                    var frameItemAdded = false;

                    foreach (var kvp in buffers)
                    {
                        frameItemAdded = true;
                        DmxDebugData cueDebugData = null;
                        stager.StageData(playTimestampMS, kvp.Key, kvp.Value, FrameDataOperations.Normal, cueDebugData, priority: PriorityOverride, zoneId: ZoneId);
                    }
                    // Clearing the dictionary makes the next frame rent and seed new buffers,
                    // because GetWriteBuffer only rents when no entry exists.
                    buffers.Clear();

                    // Playback counts as active when this frame staged something or the unpaused
                    // stager still has queued data to send.
                    bool active = frameItemAdded || (stager.SendQueueLength > 0 && !stager.Paused);

                    // When nothing is active, an Idle player stays Idle and any other status
                    // becomes Paused.
                    newStatus = active ? PlayerStatuses.Playing : (playbackActive.Value == PlayerStatuses.Idle ? PlayerStatuses.Idle : PlayerStatuses.Paused);
                    if (newStatus != playbackActive.Value)
                    {
                        // update statuses in background thread to prevent blocking rendering
                        QueuePlaybackActiveChange(newStatus);

                        if (newStatus == PlayerStatuses.Playing)
                        {
                            TriggerStartPlaying();
                        }
                        else if (newStatus == PlayerStatuses.Paused)
                        {
                            TriggerDonePlayer();
                        }
                    }

                    // An idle frame pauses the player and leaves the inner loop, so the worker
                    // sleeps until the next ResumePlayback.
                    if (!active)
                    {
                        PausePlayback(false);
                        break;
                    }
                    else if (frameItemAdded)
                    {
                        // The clock advances only when a frame was staged; with a period of 25 ms,
                        // the third frame is staged at 50 ms.
                        playPosition++;
                        playTimestampMS += scheduler.PeriodMS;
                    }
                }
                // A null fade-out duration becomes zero, which fails the minimum-duration check
                // below and disables the fade.
                var localFadeOut = fadeOutDurationMS.GetValueOrDefault();

                if (MaxDurationMS > Milliseconds.Zero && localFadeOut > Consts.MinimumFadeDuration
                    && !scheduledFadeOutFader)
                {
                    // The fade is timed to finish one period before the limit. For example, with a
                    // max of 10000 ms, a fade of 2000 ms and a period of 25 ms, the fade starts at
                    // 7975 ms.
                    var fadeOutStart = MaxDurationMS.Value - localFadeOut - scheduler.PeriodMS;
                    if (playTimestampMS >= fadeOutStart)
                    {
                        IFader fader = null;
                        // The fader ramps PlayerFadeDimmer from its current value to 0. Its
                        // pre-action runs the caller's fade-out callback and tells SyncItem, and
                        // then nulls the callback so it fires only once.
                        fader = stager.AddFader("CUE_INTENSITY", fadeOutStart, localFadeOut, p => PlayerFadeDimmer = p, PlayerFadeDimmer, 0, () =>
                        {
                            if (fadeOutStartedAction != null && fader != null)
                            {
                                log.LogTrace("Executing FadeOut started action");
                                fadeOutStartedAction?.Invoke(fader);
                                SyncItem?.FadeOut(localFadeOut);
                            }
                            fadeOutStartedAction = null;
                        });

                        // This flag stops the fader from being added again on later frames of the
                        // same run.
                        scheduledFadeOutFader = true;
                    }
                }

                // The limit only acts while background data exists, because the data is cleared
                // here and the check below skips once it is empty.
                if (MaxDurationMS is { } maxDuration && playTimestampMS >= maxDuration)
                {
                    bool hadBgData;
                    lock (lockObject)
                    {
                        hadBgData = backgroundData.Count > 0;
                        backgroundData.Clear();
                    }

                    if (hadBgData)
                    {
                        log.LogDebug(
                            "Stopping playback {PlayTime:N0} ms, after max duration: {MaxDurationMS:N0} ms",
                            playTimestampMS.InternalValue,
                            MaxDurationMS is { } tms ? tms.InternalValue : (double?)null);

                        // After the end-of-data marker is queued, bufferSaturated is set so a
                        // ResumePlayback caller is not left blocked.
                        stager.QueueEndOfData();
                        bufferSaturated.Set();

                        QueuePlaybackActiveChange(PlayerStatuses.Paused);
                        TriggerDonePlayer();

                        if (!endWorkerAtPlaybackCompletion)
                        {
                            break;
                        }

                        // When the worker ends at completion, it first waits until the stager has
                        // sent everything up to the end marker, then clears the queue and cancels
                        // itself, ending the outer loop.
                        waiter.WaitUntilAnyEvent(stager.EndOfData);
                       
                        stager.ClearSendQueue(waiter);

                        cts.Cancel();
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Cancelling and then setting both wake sources lets the worker get past whichever wait it is
    /// blocked in. Its exit is awaited for at most 5 seconds before the stager is disposed.
    /// </summary>
    public void Dispose()
    {
        cts?.Cancel();
        playDataAvailable.Set();
        stager.SetFillEvent();
        if (runnerTask?.Wait(5000) == false)
        {
            log.LogWarning("StaticPlayer.runnerTask Wait timed out");
        }
        runnerTask?.Dispose();
        stager.Dispose();
        GC.SuppressFinalize(this);
    }

    public string Id => id;
    public int? InternalCueId => internalCueId;
    public Milliseconds? PositionMS => null;

    public bool AwaitingScheduledStart => stager.AwaitingScheduledStart;

    public int LoopCount => 0;
    public int Loop => 0;
    public int SeekId => 0;
    public Milliseconds? NonLoopPositionMS => null;

    /// <summary>
    /// Blocks until the worker exits, which follows StopPlayback, Dispose or the end of a
    /// max-duration run.
    /// </summary>
    public void WaitForCompletion()
    {
        runnerTask?.Wait();
    }

    /// <summary>
    /// Publishes the status on a thread-pool thread so the worker is not held up by subscribers;
    /// exceptions thrown by subscribers are logged rather than propagated.
    /// </summary>
    private void QueuePlaybackActiveChange(PlayerStatuses newStatus)
    {
        _ = ThreadPool.QueueUserWorkItem(_ =>
        {
            try
            {
                playbackActive.OnNext(newStatus);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Exception during Playback Active update in StaticPlayer: {Message}", ex.Message);
            }
        });
    }

    /// <summary>
    /// Reports Completed unless the player never left Idle. It then cancels the worker and opens
    /// the gate so a worker waiting for play data can see the cancellation.
    /// </summary>
    public void StopPlayback()
    {
        log.LogInformation("Stop static playback");

        if (playbackActive.Value != PlayerStatuses.Idle)
        {
            QueuePlaybackActiveChange(PlayerStatuses.Completed);
        }

        // A stager still waiting for its scheduled start is disabled, so that start does not begin
        // output after the stop.
        if (stager.AwaitingScheduledStart)
        {
            stager.Disabled = true;
        }

        cts.Cancel();
        playDataAvailable.Set();
        stager.Paused = true;
    }

    /// <summary>
    /// This is the gate between pause and play; the worker only fills frames while it is set.
    /// </summary>
    private readonly ManualResetEvent playDataAvailable = new(false);
    private readonly CancellationTokenSource cts = new();
    private readonly SubjectWithValue<PlayerStatuses> playbackActive = new(PlayerStatuses.Idle, deferredPublish: true);
    /// <summary>
    /// Guards buffers, backgroundData, dmxFadeMasking and the playback clock, which are shared by
    /// the worker and the public setters.
    /// </summary>
    private readonly object lockObject = new();

    /// <summary>
    /// This is the shared counter behind automatically assigned player ids.
    /// </summary>
    private static int playerId;
    private readonly string id;
    private readonly ILogger log;
    private readonly IStreamScheduler scheduler;
    private readonly int? internalCueId;
    private readonly IStreamStager stager;
    private readonly Task runnerTask;
    private readonly SyncItemHelper syncItemHelper = new();
    private readonly bool endWorkerAtPlaybackCompletion = true;
    private Milliseconds playTimestampMS;
    private long playPosition;
    private Milliseconds? fadeOutDurationMS;
    private Action<IFader> fadeOutStartedAction;
    private bool scheduledFadeOutFader;

    /// <summary>
    /// Stores one universe's frame and the optional limit for the next run. A zero duration is
    /// rejected, while null means no limit, so no fade-out or auto-stop happens.
    /// </summary>
    public void SetBackgroundDmx(int cosmosId, byte[] dmxData, int channelOffset, Milliseconds? maxDurationMS = null)
    {
        ArgumentNullException.ThrowIfNull(dmxData);

        if (maxDurationMS == Milliseconds.Zero)
        {
            throw new ArgumentOutOfRangeException(nameof(maxDurationMS));
        }

        // The offset is stored as ChannelOffset and is also passed with the array to
        // ApplyChannelOffset before the array is kept.
        ChannelOffset = channelOffset;

        int length = dmxData.Length;
        // An empty array leaves any data already stored for this universe in place. Otherwise the
        // array itself is stored, not a copy.
        if (length > 0)
        {
            StreamStager.ApplyChannelOffset(dmxData, length, channelOffset);

            lock (lockObject)
            {
                backgroundData[cosmosId] = dmxData;
            }
        }

        // The next staged frame starts again at timestamp zero, so the limit is measured from this
        // call.
        playTimestampMS = default;
        stager.MaxDurationMS = maxDurationMS;
    }

    /// <summary>
    /// This is the handshake the worker sets once the send queue has data, and it unblocks
    /// ResumePlayback.
    /// </summary>
    private readonly ManualResetEvent bufferSaturated = new(false);

    /// <summary>
    /// The duration and callback are read by the worker on each frame and take effect only while a
    /// max duration is set.
    /// </summary>
    public void SetFadeOut(Milliseconds? durationMS, Action<IFader> fadeOutStartedAction)
    {
        fadeOutDurationMS = durationMS;
        this.fadeOutStartedAction = fadeOutStartedAction;
    }

    /// <summary>
    /// Replaces all masks at once under the lock; the caller's arrays are kept by reference.
    /// </summary>
    public void SetCueFadeMask(Dictionary<int, bool[]> cueFadeMasks)
    {
        lock (lockObject)
        {
            dmxFadeMasking.Clear();
            foreach (var kvp in cueFadeMasks)
            {
                dmxFadeMasking[kvp.Key] = kvp.Value;
            }
        }
    }

    private readonly Dictionary<int, IMemoryOwner<byte>> buffers = [];
    private readonly FixedSizeMemoryPool memoryPool = FixedSizeMemoryPool.DmxBuffers;

    /// <summary>
    /// Holds the frame data per universe that the worker restages every period until the max
    /// duration clears it.
    /// </summary>
    private readonly Dictionary<int, byte[]> backgroundData = [];
    private readonly Dictionary<int, bool[]> dmxFadeMasking = [];

    /// <summary>
    /// Returns the universe's 512-byte frame for the current tick, renting and seeding it on first
    /// use. It is called from the worker while lockObject is held, and the inner lock re-enters
    /// that same monitor.
    /// </summary>
    private Span<byte> GetWriteBuffer(int cosmosId)
    {
        if (!buffers.TryGetValue(cosmosId, out var buffer))
        {
            buffer = memoryPool.Rent(512);
            buffers.Add(cosmosId, buffer);

            var span = buffer.Memory.Span[..512];

            lock (lockObject)
            {
                // if there is BG data for this universe, initialize the buffer with it
                if (backgroundData.TryGetValue(cosmosId, out byte[] bgData) && bgData != null)
                {
                    // Background data is truncated or zero-padded to 512 bytes; for example, 300
                    // bytes are copied and the remaining 212 are cleared.
                    var copyLength = Math.Min(span.Length, bgData.Length);
                    bgData.AsSpan(0, copyLength).CopyTo(span);

                    if (copyLength < span.Length)
                    {
                        span[copyLength..].Clear();
                    }
                }
                else
                {
                    // static player only has its own data
                    span.Clear();
                }
            }
        }

        return buffer.Memory.Span[..512];
    }

    /// <summary>
    /// Maps each source byte through the inherited dimmer lookup table. A byte whose mask entry is
    /// true is copied unchanged, so masked channels ignore the dimmer. The target and mask must be
    /// at least as long as the source.
    /// </summary>
    private void CopyAndApplyDimmer(ReadOnlyMemory source, Memory<byte> target, bool[] fadeMasking)
    {
        var destSpan = target.Span;
        var sourceSpan = source.Span;

        if (fadeMasking is null)
        {
            for (int i = 0; i < source.Length; i++)
            {
                destSpan[i] = dimmerLookupTable[sourceSpan[i]];
            }
        }
        else
        {
            for (int i = 0; i < source.Length; i++)
            {
                destSpan[i] = fadeMasking[i] ? sourceSpan[i] : dimmerLookupTable[sourceSpan[i]];
            }
        }
    }

    public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, Action<double> action, double startValue, double endValue, Action preAction = null, Action postAction = null)
    {
        return stager.AddFader(key, startTimeMS, duration, action, startValue, endValue, preAction, postAction);
    }

    public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, IList<FaderData> data, Action preAction = null, Action postAction = null)
    {
        return stager.AddFader(key, startTimeMS, duration, data, preAction, postAction);
    }

    public ILinkedFader AddLinkedFader(IFader fader, string key, Action<double> action, double startValue, double endValue, Action preAction = null, Action postAction = null)
    {
        return stager.AddLinkedFader(fader, key, action, startValue, endValue, preAction, postAction);
    }

    public IFader AddFadeInDimmer(Milliseconds? startTimeMS, Milliseconds duration, Action preAction = null, Action postAction = null)
    {
        return stager.AddFader("CUE_INTENSITY", startTimeMS, duration, p => PlayerFadeDimmer = p, 0, 1, preAction, postAction);
    }

    public void CancelFader(string key)
    {
        stager.CancelFader(key);
    }

    /// <summary>
    /// Returns a new pooled buffer per universe with the dimmer applied, paired with that
    /// universe's mask, which is null when none is set; the caller receives the rented buffers.
    /// </summary>
    public IDictionary<int, (IMemoryOwner<byte>, bool[])> ApplyDimmer(IDictionary<int, ReadOnlyMemory> playerData)
    {
        var result = new Dictionary<int, (IMemoryOwner<byte>, bool[])>();

        foreach (var kvp in playerData)
        {
            dmxFadeMasking.TryGetValue(kvp.Key, out bool[] cueFadeMasks);

            // Rent a new buffer for the result
            var newBuffer = memoryPool.Rent(512);
            CopyAndApplyDimmer(kvp.Value, newBuffer.Memory, cueFadeMasks);

            result.Add(kvp.Key, (newBuffer, cueFadeMasks));
        }

        return result;
    }

    protected override void DimmerChanged(double value)
    {
        SyncItem?.DimmerChanged(value);
    }

    /// <summary>
    /// Applies the offset and enables a stager that ResumePlayback left disabled while waiting for
    /// a master clock.
    /// </summary>
    internal void SetMasterClockOffset(Milliseconds masterClockOffset)
    {
        stager.SetMasterClockOffset(masterClockOffset);
        stager.Disabled = false;
    }

    /// <summary>
    /// A Completed or Paused status at this point means playback was stopped or paused before it
    /// ever started.
    /// </summary>
    internal void WarnIfEndedBeforeItPlayed(string eventName)
    {
        var ended = playbackActive.Value;
        if (ended == PlayerStatuses.Completed || ended == PlayerStatuses.Paused)
        {
            log.LogWarning(
                "Timeline cue {EventName} (player {PlayerId}) not played: it was stopped before its slot ({Status})",
                eventName, Id, ended
            );
        }
    }

    public void StopAtCompletion()
    {
        StopPlayback();
    }

    /// <summary>
    /// Resumes the player and passes the position to SyncItem as a Jump operation; the player's own
    /// timestamp is not moved.
    /// </summary>
    public void JumpToPosition(Milliseconds positionMS)
    {
        Resume();
        SyncItem?.DataOperation(positionMS, TriggerDataOperations.Jump);
    }

    /// <summary>
    /// This is a user pause, separate from PausePlayback: it pauses the stager's player clock and
    /// publishes Paused_By_User right away rather than through the thread pool.
    /// </summary>
    public void Pause()
    {
        stager.PlayerPaused = true;
        playbackActive.OnNext(PlayerStatuses.Paused_By_User);
        SyncItem?.Pause();
    }

    public void Resume()
    {
        stager.PlayerPaused = false;
        playbackActive.OnNext(PlayerStatuses.Playing);
        SyncItem?.Resume();
    }

    public void SetLastUsedLoopCount(int loopCount)
    {
        // nothing currently to do here
    }
}
