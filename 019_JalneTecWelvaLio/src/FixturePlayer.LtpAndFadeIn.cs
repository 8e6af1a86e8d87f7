/*
 * Runs realtime DMX output for fixtures on a dedicated worker thread. The worker waits for the
 * stager's fill-buffer signal and the play gate, calls the caller's data callback with the frame
 * position and current dimmer value, then stages every per-cosmos buffer that GetWriteBuffer
 * rented for that frame and advances the frame clock. PlayRealtime, RestartOutput and
 * ResumePlayback reset the frame counter and open the gate. PausePlayback and StopPlayback close
 * it. Most mutable state is guarded by lockObject, while the controlled-channel masks are swapped
 * as a whole dictionary. The LTP methods record which fader key owns each fixture slot and cancel
 * the faders of keys left owning nothing.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;

#pragma warning disable MA0055

namespace JalneTec.WelvaLio;

/// <summary>
/// Derives from DimmerController, whose dimmerLookupTable, GetDimmerValue and PlayerFadeDimmer
/// members seed frames and carry the cue fade-in.
/// </summary>
public class FixturePlayer : DimmerController, IPlayer
{
    /// <summary>
    /// ChannelOverridePlayer also uses this key for its timing-only fade-in fader.
    /// </summary>
    internal const string FadeInDimmerKey = "CUE_INTENSITY";
    private const string PlayerId = "Fixture";
    /// <summary>
    /// These queue depths are applied only when the stager is a StreamStager.
    /// </summary>
    private const int FillDepth = 1;
    private const int FullDepth = 2;
    /// <summary>
    /// Dispose waits this long for the worker before logging a warning and continuing.
    /// </summary>
    private const int WaitTimeoutMS = 5000;

    /// <summary>
    /// Play gate for the worker: set by the play, restart, resume and dispose paths, and reset by
    /// pause and stop.
    /// </summary>
    private readonly ManualResetEvent playDataAvailable = new(false);
    private readonly CancellationTokenSource cts = new();
    private readonly SubjectWithValue<PlayerStatuses> playbackActive = new(PlayerStatuses.Initial, true);
    private readonly Lock lockObject = new();
    /// <summary>
    /// Holds the buffers for the frame being built; the worker stages them and then empties the
    /// dictionary every frame.
    /// </summary>
    private readonly Dictionary<int, IMemoryOwner<byte>> buffers = new();
    private readonly MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;
    private readonly Dictionary<int, byte[]> backgroundData = new();
    private readonly Dictionary<int, bool[]> dmxFadeMasking = new();
    /// <summary>
    /// Not readonly because SetControlledChannels replaces the whole dictionary; the worker reads
    /// it once per frame, so a frame never sees a mix of two mask sets.
    /// </summary>
    private Dictionary<int, bool[]> channelMasks = new();
    /// <summary>
    /// Maps a fixture slot to its owning fader key and priority; an empty function id stands for
    /// the whole fixture.
    /// </summary>
    private readonly Dictionary<(int FixtureId, string FunctionId), (string Key, byte Priority)> ltpOwners = new();
    private readonly SyncItemHelper syncItemHelper = new();
    private readonly ILogger log;
    private readonly IStreamScheduler scheduler;
    private readonly IStreamStager stager;
    private readonly Task? runnerTask;
    private Action<long, double>? getDataAction;
    private Milliseconds playTimestampMS;
    private long playPosition;
    /// <summary>
    /// Kept as an int so Dispose can test and set it atomically with Interlocked.
    /// </summary>
    private int disposed;
    private bool hasAnyEnabledFixtures;

    public FixturePlayer(
        ILoggerFactory loggerFactory,
        IStreamScheduler scheduler)
    {
        log = loggerFactory.CreateLogger("PlayerFixture");
        this.scheduler = scheduler;
        stager = scheduler.GetStreamStager(loggerFactory.CreateLogger("StagerFixture"), this, true);
        if (stager is StreamStager basicStager)
        {
            basicStager.SetQueueDepth(FillDepth, FullDepth);
        }
        stager.DataOperator.Subscribe(
            dataOp => syncItemHelper.TriggerSyncItem(log, SyncItem, dataOp.position, dataOp.operation));
        // Every status other than Playing is forwarded to the sync item helper.
        playbackActive.Where(x => x != PlayerStatuses.Playing).Subscribe(x =>
        {
            syncItemHelper.TriggerSyncItem(log, SyncItem, x);
        });
        // LongRunning gives the blocking worker its own thread instead of tying up a pool thread.
        runnerTask = Task.Factory.StartNew(Worker, CancellationToken.None, TaskCreationOptions.LongRunning,
            TaskScheduler.Default);
    }

    public IObservableWithValue<PlayerStatuses> PlaybackActive => playbackActive.AsObservableWithValue();

    /// <summary>Merge priority of the fixture data against other sources; null merges as the default.</summary>
    public byte? MergePriority { get; set; }
    public IObservable<(Milliseconds, TriggerDataOperations, object)> DataOperator => stager.DataOperator;

    public void PausePlayback()
    {
        log.LogTrace("Pause Playback, items in send queue: {SendQueueLength}", stager.SendQueueLength);
        playDataAvailable.Reset();
        stager.CancelFaders();
        stager.Paused = true;
        // Only Playing turns into Paused, so Initial and Stopped statuses stay as they are.
        if (playbackActive.Value == PlayerStatuses.Playing)
        {
            playbackActive.OnNext(PlayerStatuses.Paused);
        }
    }

    public bool IsPaused => stager.Paused;

    public void ResumePlayback(Milliseconds localClockOffset = default, bool cancelFaders = false)
    {
        // With no enabled fixtures the stager stays paused and the gate stays closed.
        if (!hasAnyEnabledFixtures)
        {
            return;
        }

        log.LogTrace("Resume playback");
        // This resets the frame counter clock to 0, not the player clock
        lock (lockObject)
        {
            playTimestampMS = default;
            playPosition = 0;
            if (cancelFaders)
            {
                stager.CancelFaders();
            }
        }

        // Resets the player clock to the given offset
        stager.ResetPlayerClock(localClockOffset);

        // Trigger worker onto data send loop
        log.LogTrace("Start queuing data");
        // The gate is opened before the stager is unpaused.
        playDataAvailable.Set();
        stager.Paused = false;
    }

    [SuppressMessage("Performance", "CA1851:Possible multiple enumerations of 'IEnumerable' collection", Justification = "Intentionally separate enumerations - state is changed inside the loops, so each has to see the result of the previous one")]
    private void Worker()
    {
        using var _ = log.BeginScope("Worker");
        using var waiter = stager.GetEventWaiter(Id);
        while (!cts.IsCancellationRequested)
        {
            // The worker first waits on cancellation or the fill signal, and then on the play
            // gate.
            waiter.WaitUntilAnyEvent(cts.Token.WaitHandle, stager.FillBuffer);
            waiter.WaitUntilAnyEvent(playDataAvailable);
            // WaitOne(0) polls without blocking, so frames are produced only while the stager
            // still asks for data.
            while (stager.FillBuffer.WaitOne(0) && !cts.IsCancellationRequested)
            {
                // A gate closed between frames reports Paused and returns the worker to waiting.
                if (!playDataAvailable.WaitOne(0))
                {
                    playbackActive.OnNext(PlayerStatuses.Paused);
                    break;
                }

                using (lockObject.EnterScope())
                {
                    if (getDataAction != null)
                    {
                        getDataAction.Invoke(playPosition, GetDimmerValue());
                        var currentPlaybackState = PlayerStatuses.Initial;
                        // Snapshot taken once so that every cosmos in this frame uses the same
                        // mask map.
                        var localChannelMasks = Volatile.Read(ref channelMasks);
                        foreach (var buffer in buffers)
                        {
                            currentPlaybackState = PlayerStatuses.Playing;
                            bool[]? mask = localChannelMasks.GetValueOrDefault(buffer.Key);
                            stager.StageData(playTimestampMS, buffer.Key, buffer.Value, FrameDataOperations.Normal,
                                             null,
                                             SyncModes.Timestamp,
                                             null, 0, null,
                                             mask == null ? null : MergePriority,
                                             mask);
                        }

                        // Entries are removed without disposal, so the next frame's GetWriteBuffer
                        // calls rent fresh buffers.
                        buffers.Clear();
                        // For example, a frame that stages nothing while the status is still
                        // Initial stays Initial, but after any Playing frame it becomes Paused.
                        var newState = currentPlaybackState == PlayerStatuses.Playing
                            ? PlayerStatuses.Playing
                            : playbackActive.Value == PlayerStatuses.Initial
                                ? PlayerStatuses.Initial
                                : PlayerStatuses.Paused;
                        if (newState != playbackActive.Value)
                        {
                            playbackActive.OnNext(newState);
                        }

                        // if we didn't stage any data for output in this play frame, then pause the play worker
                        if (currentPlaybackState != PlayerStatuses.Playing)
                        {
                            // A frame with no staged data also resets the gate, so the worker
                            // idles until it is restarted.
                            PausePlayback();
                            break;
                        }
                    }

                    // The counters advance even when no callback is set; with a 25 ms period,
                    // position 4 is stamped at 100 ms.
                    playPosition++;
                    playTimestampMS += scheduler.PeriodMS;
                }
            }
        }
    }

    public void Dispose()
    {
        // Only the first caller gets past this check; later calls return at once.
        if (Interlocked.CompareExchange(ref disposed, 1, 0) != 0)
        {
            return;
        }

        cts?.Cancel();
        // Opening the gate wakes a worker blocked on it so that it can observe cancellation.
        playDataAvailable.Set();
        // A timed-out wait returns false; a null task makes this comparison false, so nothing is
        // logged.
        if (runnerTask?.Wait(WaitTimeoutMS) == false)
        {
            log.LogWarning("FixturePlayer.runnerTask Wait timed out");
        }
        runnerTask?.Dispose();
        stager.Dispose();
        GC.SuppressFinalize(this);
    }

    public bool HasAnyEnabledFixtures
    {
        get => hasAnyEnabledFixtures;
        set
        {
            hasAnyEnabledFixtures = value;
            // Disabling the stager mirrors the enabled-fixture flag that ResumePlayback checks.
            stager.Disabled = !value;
        }
    }

    public string Id => PlayerId;

    public Milliseconds PeriodMS => scheduler.PeriodMS;

    public Milliseconds? CurrentStreamTimeMS
    {
        get
        {
            // Returns null unless the stager is a StreamStager that has a master clock offset;
            // otherwise the result is the master clock minus that offset.
            var stopwatchOffset = stager is StreamStager basicStager ? basicStager.MasterClockOffset : null;
            if (stopwatchOffset == null)
            {
                return null;
            }

            var globalTime = scheduler is StreamScheduler sch
                ? sch.MasterClock.GetClockMS(Milliseconds.One)
                : scheduler.MasterClockMS;
            return globalTime - stopwatchOffset.Value;
        }
    }

    public Milliseconds? DurationMS => null;

    public void StopPlayback()
    {
        log.LogInformation("Stop fixture playback");
        // A player that never left Initial is not reported as Stopped.
        if (playbackActive.Value != PlayerStatuses.Initial)
        {
            playbackActive.OnNext(PlayerStatuses.Stopped);
        }
        playDataAvailable.Reset();
        stager.Paused = true;
    }

    public void PlayRealtime(Action<long, double> getDataAction)
    {
        log.LogInformation("Play realtime");
        // Playback is stopped first, so the callback is swapped while the gate is closed.
        StopPlayback();

        // This resets the frame counter clock to 0, not the player clock
        lock (lockObject)
        {
            this.getDataAction = getDataAction;
            playTimestampMS = default;
            playPosition = 0;
            stager.CancelFaders();
        }

        // Refresh the player clock, sets it to 0
        stager.ResetPlayerClock();

        // Trigger the worker
        playDataAvailable.Set();
        stager.Paused = false;
    }

    public void RestartOutput()
    {
        // Play loop worker is not shut down, this just calls for it to start pumping frames again
        log.LogTrace("Restart output");
        // This resets the frame counter clock to 0
        // but not the player clock
        lock (lockObject)
        {
            playTimestampMS = default;
            playPosition = 0;
            stager.CancelFaders();
        }

        // Refreshes the player clock, setting it to 0
        stager.ResetPlayerClock();

        // Trigger the worker
        playDataAvailable.Set();
        stager.Paused = false;
    }

    public void SetBackgroundDmx(int cosmosId, byte[]? dmxData)
    {
        // Null or empty data is ignored; any other array is stored as given, not copied.
        if (!(dmxData?.Length > 0))
        {
            return;
        }
        using (lockObject.EnterScope())
        {
            backgroundData[cosmosId] = dmxData;
        }
    }

    public void SetCueFadeMask(Dictionary<int, bool[]> cueFadeMasks)
    {
        using (lockObject.EnterScope())
        {
            // Each call replaces the whole set of fade masks instead of merging into it.
            dmxFadeMasking.Clear();
            foreach (var (cosmosId, channelMasks) in cueFadeMasks)
            {
                dmxFadeMasking[cosmosId] = channelMasks;
            }
        }
    }

    public void SetControlledChannels(Dictionary<int, bool[]> masks)
    {
        Volatile.Write(ref channelMasks, masks);
    }

    public Span<byte> GetWriteBuffer(int cosmosId)
    {
        // A cosmos that already has a buffer this frame gets the same one back, so several writes
        // accumulate in it.
        if (buffers.TryGetValue(cosmosId, out var owner))
        {
            return owner.Memory.Span.Slice(0, DmxConstants.DMX_MAX_CHANNEL_COUNT);
        }

        // The pool may hand out more than 512 bytes, so the span is sliced to the channel count.
        var newOwner = memoryPool.Rent(DmxConstants.DMX_MAX_CHANNEL_COUNT);
        buffers.Add(cosmosId, newOwner);
        var targetSpan = newOwner.Memory.Span.Slice(0, DmxConstants.DMX_MAX_CHANNEL_COUNT);
        using (lockObject.EnterScope())
        {
            if (backgroundData.TryGetValue(cosmosId, out var bgData) && bgData != null)
            {
                dmxFadeMasking.TryGetValue(cosmosId, out var fadeMasking);

                // A background shorter than the frame only partly fills it; for example, 100 bytes
                // leave channels 101 to 512 cleared.
                var copyLength = CopyAndApplyDimmer(bgData, targetSpan, fadeMasking);

                if (copyLength < targetSpan.Length)
                {
                    targetSpan.Slice(copyLength).Clear();
                }
            }
            else
            {
                // No background data
                targetSpan.Clear();
            }
        }

        return targetSpan;
    }
    /// <summary>
    /// Returns the number of bytes copied, which is the shorter of the two lengths.
    /// </summary>
    private int CopyAndApplyDimmer(ReadOnlyMemory<byte> source, Span<byte> targetSpan, bool[]? fadeMasking)
    {
        var sourceSpan = source.Span;
        var copyLength = Math.Min(targetSpan.Length, sourceSpan.Length);

        // Apply dimmer and fading mask
        if (fadeMasking == null)
        {
            for (var i = 0; i < copyLength; i++)
            {
                targetSpan[i] = dimmerLookupTable[sourceSpan[i]];
            }
        }
        else
        {
            for (var i = 0; i < copyLength; i++)
            {
                // Channels marked in the cue fade mask keep their raw background value; all others
                // pass through the dimmer lookup table.
                targetSpan[i] = fadeMasking[i] ? sourceSpan[i] : dimmerLookupTable[sourceSpan[i]];
            }
        }
        return copyLength;
    }

    public void ClearBuffers()
    {
        using (lockObject.EnterScope())
        {
            foreach (var (_, buffer) in buffers)
            {
                buffer.Dispose();
            }
            buffers.Clear();
        }
    }

    public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, Action<double> action,
                           double startValue, double endValue, Action? preAction = null, Action? postAction = null) =>
        stager.AddFader(key, startTimeMS, duration, action, startValue, endValue, preAction, postAction);

    public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, IList<FaderData> data, Action? preAction = null, Action? postAction = null) =>
        stager.AddFader(key, startTimeMS, duration, data, preAction, postAction);

    public ILinkedFader AddLinkedFader(IFader fader, string key, Action<double> action, double startValue,
                                       double endValue, Action? preAction = null, Action? postAction = null) =>
        stager.AddLinkedFader(fader, key, action, startValue, endValue, preAction, postAction);

    /// <summary>
    /// The fader drives PlayerFadeDimmer from 0 to 1 over the given duration.
    /// </summary>
    public IFader AddFadeInDimmer(Milliseconds? startTimeMS, Milliseconds duration, Action? preAction = null, Action? postAction = null) =>
        stager.AddFader(FadeInDimmerKey, startTimeMS, duration, p => PlayerFadeDimmer = p, 0, 1, preAction, postAction);

    public void CancelFader(string key)
    {
        stager.CancelFader(key);
    }

    /// <summary>
    /// Latest takes precedence: the fader under this key claims the fixtures from whoever held them
    /// at the same or a lower priority. A key left holding nothing has its fader cancelled.
    /// </summary>
    public void AddLtpFader(string key, IEnumerable<int> fixtureIds, byte priority) =>
        ClaimLtp(key, fixtureIds.Select(id => (id, string.Empty)), priority);

    /// <summary>
    /// As <see cref="AddLtpFader"/>, for the given other functions of the fixtures only.
    /// </summary>
    public void AddOthersLtpFader(string key, IEnumerable<int> fixtureIds, IList<string> functionIds, byte priority) =>
        ClaimLtp(key, fixtureIds.SelectMany(id => functionIds.Select(f => (id, f))), priority);

    private void ClaimLtp(string key, IEnumerable<(int, string)> slots, byte priority)
    {
        // Collects keys that lost a slot, to be cancelled once ownership settles.
        var losers = new HashSet<string>();
        using (lockObject.EnterScope())
        {
            foreach (var slot in slots)
            {
                if (ltpOwners.TryGetValue(slot, out var owner))
                {
                    // An owner with a strictly higher priority keeps its slot; an equal or lower
                    // priority is taken over.
                    if (owner.Priority > priority)
                        continue;
                    if (owner.Key != key)
                        losers.Add(owner.Key);
                }
                ltpOwners[slot] = (key, priority);
            }
            // A key that still owns some slot is spared; for example, a key that loses fixture 1
            // but keeps fixture 2 is not cancelled.
            foreach (var owner in ltpOwners.Values)
                losers.Remove(owner.Key);
        }
        // Faders are cancelled after the lock is released.
        foreach (var loser in losers)
            stager.CancelFader(loser);
    }

    public IDictionary<int, (IMemoryOwner<byte>, bool[]?)>? ApplyDimmer(
        IDictionary<int, ReadOnlyMemory<byte>> playerData)
    {
        return null;
    }

    protected override void DimmerChanged(double value)
    {
        SyncItem?.DimmerChanged(value);
    }

    /// <summary>
    /// Completion is treated the same as an immediate stop.
    /// </summary>
    public void StopAtCompletion() => StopPlayback();

    public void SetLastUsedLoopCount(int loopCount)
    {
    }

    public void AddMarkTrigger(Milliseconds timestamp, int loopCount)
    {
        stager.AddMarkTrigger(timestamp, loopCount);
    }
}
