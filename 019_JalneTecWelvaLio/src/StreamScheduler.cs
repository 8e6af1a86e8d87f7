/*
 * Runs a worker loop that, once per timer period, collects the latest frames from the registered
 * stagers and merges them per zone and universe by merge priority, channel masks and merge mode.
 * It then applies optional channel rules and sends the result through the output manager. Stagers
 * and finish-up events are added and removed under lockObject, and the worker reads them under the
 * same lock on each tick. When data stops arriving, a debounce and an end-of-data state machine
 * repeat the last frame, black out or stop output, either for all used universes or for each
 * universe that dropped out. StopOutput and Dispose signal the worker through flags and
 * stagersHaveData and wait on events for it, while frame buffers are shared by reference count
 * through SendData.Deref.
 */
using System;
using System.Buffers;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio
{
    /// <summary>
    /// The constructor starts the worker task, so an instance is sending from the moment it exists
    /// and must be disposed to stop that task.
    /// </summary>
    public class StreamScheduler : IStreamScheduler, IDisposable
    {
        #region Statistics and debug code

        /// <summary>
        /// Passed as the reset flag to the once-per-second LogStatistics call in UpdateProgress;
        /// the final report in StopOutput passes its own flags instead of this value.
        /// </summary>
        public bool ResetStatistics { get; set; } = true;

        /// <summary>
        /// Supplies the initial period and is handed to the master clock's timer waiter that paces
        /// each tick of the worker loop.
        /// </summary>
        private readonly IHighAccuracyTimer sendTimer;

        /// <summary>
        /// Receives every DMX, blackout, repeat-last and sync send, plus statistics logging and the
        /// OutputStopped notice when the worker loop ends.
        /// </summary>
        private readonly ISchedulerOutputManager outputManager;

        /// <summary>
        /// Set only by Dispose; both loops in Worker test it, and the teardown after the inner loop
        /// runs once it is seen.
        /// </summary>
        private bool shutdown;

        #endregion

        #region Member variables

        /// <summary>
        /// Source of the tick timestamps (read through GetClockMS with the current period), of the
        /// timer waiter and of event waiters; stopped in the worker's teardown.
        /// </summary>
        private readonly IMasterClock masterClock;

        /// <summary>
        /// Guards stagers and finishUpEvents, which callers change from their own threads while the
        /// worker enumerates them.
        /// </summary>
        private readonly object lockObject = new object();

        /// <summary>
        /// Starts signaled. The worker resets it at session start and on ticks with playback data,
        /// and sets it when only non-playback data remains, when an end-of-data sequence has
        /// finished, or at teardown; StopOutput waits on it.
        /// </summary>
        private readonly ManualResetEvent endOfOutputEvent = new ManualResetEvent(true);
        /// <summary>
        /// Handed to the master clock's timer waiter; StopOutput, Dispose and AddFinishUpEvent set
        /// it after changing state the worker has to act on.
        /// </summary>
        private readonly ManualResetEvent stagersHaveData = new ManualResetEvent(false);

        /// <summary>
        /// Polled in list order on each tick, so registration order is also the merge order within
        /// each source category.
        /// </summary>
        private readonly List<StreamStager> stagers = new List<StreamStager>();

        /// <summary>
        /// The worker sets every event in this list after each tick's send; callers obtain one
        /// through AddFinishUpEvent and wait on it.
        /// </summary>
        private readonly List<ManualResetEvent> finishUpEvents = new List<ManualResetEvent>();

        // Universes that have had data sent since output started
        private readonly HashSet<int> usedCosmosIds = new HashSet<int>();

        /// <summary>
        /// Length of one tick: each tick waits until its timestamp plus this value, and the master
        /// clock reading is taken with it.
        /// </summary>
        private Milliseconds periodMS;

        private readonly ILogger log;

        /// <summary>
        /// progressClock milliseconds at the last statistics report; reset to 0 when a session
        /// starts so the first report comes after one second.
        /// </summary>
        private double lastCapturedStatistics;

        /// <summary>
        /// Total input frames dropped because a stager ran more than one frame ahead of the
        /// scheduler and its single-slot send queue overwrote pending frames. Accumulated by
        /// the scheduler loop on each tick and reset when output restarts.
        /// </summary>
        private long overwrittenInputFrames;
        /// <summary>
        /// Reset together with overwrittenInputFrames at the start of each output session.
        /// </summary>
        private long lastLoggedOverwrittenInputFrames;

        #endregion

        #region Statistics

        /// <summary>
        /// Sum of the slack between a tick's planned end time and the clock reading just before
        /// waiting; with accWaitPeriods it gives the average headroom per tick.
        /// </summary>
        private Milliseconds accWaitTimeMS;

        /// <summary>
        /// Gets the current timestamp in MS based on the master clock
        /// </summary>
        public Milliseconds MasterClockMS => masterClock.GetClockMS(periodMS);

        /// <summary>
        /// Smallest slack recorded; a negative value means a tick finished its work after its
        /// planned end time.
        /// </summary>
        private Milliseconds minWaitTimeMS;

        /// <summary>
        /// Number of tick waits counted into accWaitTimeMS.
        /// </summary>
        private int accWaitPeriods;

        public long PlayedFrames { get; private set; }

        /// <summary>
        /// Total number of input frames that were dropped because a stager outran the
        /// scheduler. Consumers diff it to compute drops-per-tick.
        /// </summary>
        public long OverwrittenInputFrames => Interlocked.Read(ref overwrittenInputFrames);

        #endregion

        /// <summary>
        /// The Worker task started on workerContext; Dispose waits up to five seconds for it.
        /// </summary>
        private readonly Task senderTask;
        /// <summary>
        /// Runs Worker; Dispose disposes it only when senderTask has finished within the timeout.
        /// </summary>
        private readonly SingleThreadSynchronizationContext workerContext;
        /// <summary>
        /// -1 until Worker stores its thread id on entry, so IsWorkerThread is false on every
        /// thread before that.
        /// </summary>
        private int workerThreadId = -1;

        /// <summary>
        /// True on the scheduler's dedicated worker thread.
        /// </summary>
        internal bool IsWorkerThread => Environment.CurrentManagedThreadId == Volatile.Read(ref workerThreadId);

        /// <summary>
        /// Restarted when an output session starts; it times the statistics interval and the
        /// dropped-universe debounce, and its elapsed time is passed to LogStatistics.
        /// </summary>
        private readonly Stopwatch progressClock = new Stopwatch();

        /// <summary>
        /// Source of the buffers for merged frames, rule copies and rule-created frames; each is
        /// released when its SendData's reference count reaches zero.
        /// </summary>
        private readonly MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;

        /// <summary>
        /// Starts false; the worker publishes a new value only when the output-active state derived
        /// from the previous tick's result changes, and publishes false at teardown.
        /// </summary>
        private readonly ISubjectWithValue<bool> outputActiveSubject = new SubjectWithValue<bool>(false, true);

        /// <summary>
        /// Publishes a hash of the contributing player ids whenever it differs from the last tick's
        /// hash, and 0 at teardown.
        /// </summary>
        private readonly ISubjectWithValue<int> streamSourceChangedSubject = new SubjectWithValue<int>(0, true);

        /// <summary>
        /// One-shot override: SendDataFromList clears it when it starts a whole-output end-of-data
        /// operation or finds output already stopped, and ProcessDroppedUniverses clears it during
        /// a stop while a non-playback stager still has data. DefaultEndOfDataOperation applies
        /// when it is null.
        /// </summary>
        public EndOfDataOperations? EndOfDataOperation { get; set; }

        public EndOfDataOperations DefaultEndOfDataOperation { get; set; }  = EndOfDataOperations.StopOutput;

        /// <summary>
        /// StoppingOutput and OutputStopped have no public counterpart: they are the steps of the
        /// multi-tick stop sequence, and BlackoutAndStop turns into StoppingOutput after its
        /// blackout tick.
        /// </summary>
        internal enum InternalEndOfDataOperations
        {
            Unknown = 0,
            RepeatLast,
            Blackout,
            StoppingOutput,
            OutputStopped,
            BlackoutAndStop
        }

        /// <summary>
        /// Tie-break for equal merge priorities: Htp takes the per-channel maximum, any other mode
        /// adds and clamps. Collisions between frames that come only from external sources use Htp
        /// whatever this is set to.
        /// </summary>
        public MergeModes MergeMode { get; set; }

        /// <summary>
        /// Compiled channel rules applied after the merge. Null = no rules.
        /// </summary>
        public ChannelRuleSet ChannelRules { get; set; }


        /// <summary>
        /// Gets the current send DMX timer in MS
        /// </summary>
        public Milliseconds PeriodMS
        {
            get => periodMS;
            // Takes effect on the next tick, since both the master clock reading and the tick end
            // time read this field.
            set => periodMS = value;
        }

        /// <summary>
        /// Stores the collaborators before starting the worker, because Worker reads them as soon
        /// as it runs.
        /// </summary>
        public StreamScheduler(ILogger logger, IHighAccuracyTimer sendTimer,
            IMasterClock masterClock, ISchedulerOutputManager outputManager)
        {
            log = logger;
            this.outputManager = outputManager;
            this.sendTimer = sendTimer;
            this.masterClock = masterClock;

            // The period starts as the timer's own period and can later be changed through
            // PeriodMS.
            periodMS = sendTimer.PeriodMS;
            workerContext = new SingleThreadSynchronizationContext("StreamScheduler worker");
            // With no stagers registered the worker ticks with nothing to merge and reports output
            // as inactive.
            senderTask = workerContext.Run(Worker);
        }

        public IMasterClock MasterClock => masterClock;

        /// <summary>
        /// The same event the worker's timer waiter is given.
        /// </summary>
        public ManualResetEvent StagersHaveData => stagersHaveData;

        /// <summary>
        /// Returns a new unsignaled event that the worker sets after its next send. The worker
        /// never resets it, so once a tick has passed it stays signaled; callers remove it with
        /// RemoveFinishUpEvent.
        /// </summary>
        internal WaitHandle AddFinishUpEvent()
        {
            var evt = new ManualResetEvent(false);
            lock (lockObject)
            {
                finishUpEvents.Add(evt);
            }
            // Set after the event is registered, so the tick it prompts also sets the new event.
            stagersHaveData.Set();
            return evt;
        }

        internal void RemoveFinishUpEvent(WaitHandle waitHandle)
        {
            // Only ManualResetEvents handed out by AddFinishUpEvent can be in the list; any other
            // wait handle is ignored.
            if (waitHandle is ManualResetEvent evt)
            {
                lock (lockObject)
                {
                    finishUpEvents.Remove(evt);
                }
            }
        }

        /// <summary>
        /// The public path creates a stager that is neither external nor override.
        /// </summary>
        public IStreamStager GetStreamStager(ILogger logger, IPlayer player, bool runFadersWhenDisabled)
        {
            return GetStreamStager(logger, player, runFadersWhenDisabled, isExternalSource: false);
        }

        /// <summary>
        /// The stager joins the list under the lock, so the worker polls it from its next tick on.
        /// </summary>
        internal StreamStager GetStreamStager(ILogger logger, IPlayer player, bool runFadersWhenDisabled, bool isExternalSource, bool isOverrideSource = false)
        {
            var streamStager = new StreamStager(logger, this, player, runFadersWhenDisabled)
                { IsExternalSource = isExternalSource, IsOverrideSource = isOverrideSource };
            lock (lockObject)
            {
                stagers.Add(streamStager);

                if (streamStager.IsPlaybackSource)
                {
                    // A newly registered playback source cancels a pending stop, so the worker
                    // does not pause it on its first tick.
                    stopRequested = false;
                }
            }
            return streamStager;
        }

        /// <summary>
        /// Cancels a pending StopOutput request.
        /// </summary>
        internal void ClearStopRequest() => Volatile.Write(ref stopRequested, false);

        /// <summary>
        /// From the next tick on the worker no longer polls, fades or merges this stager.
        /// </summary>
        internal void RemoveStager(StreamStager stager)
        {
            lock (lockObject)
            {
                stagers.Remove(stager);
            }
        }

        /// <summary>
        /// Blocks the caller for up to five seconds. The worker then pauses playback stagers, skips
        /// the end-of-data debounce and runs the end-of-data operation, and sets endOfOutputEvent
        /// once that sequence is over.
        /// </summary>
        public void StopOutput()
        {
            log.LogInformation("Stop output requested");

            // The worker reads this on every tick: playback stagers are paused and stop
            // contributing, and no hold for a pending start is taken.
            stopRequested = true;
            stagersHaveData.Set();

            // A timeout is only logged; the final statistics are still reported and the method
            // returns.
            if (!endOfOutputEvent.WaitOne(5000))
            {
                log.LogWarning("endOfOutputEvent Wait timed out");
            }

            outputManager.LogStatistics(progressClock.Elapsed, true, false);
        }

        public IObservableWithValue<bool> OutputActive => outputActiveSubject.AsObservableWithValue();

        public IObservableWithValue<int> StreamSourcesChanged => streamSourceChangedSubject.AsObservableWithValue();

        public IThreadSynchronizer GetEventWaiter(string name)
        {
            return masterClock.GetEventWaiter(name);
        }

        /// <summary>
        /// Maps a public operation to its internal start state; StopOutput becomes StoppingOutput,
        /// the first step of the stop sequence. Any other value throws ArgumentOutOfRangeException,
        /// which the try blocks in the worker and in SendDataFromList catch and log.
        /// </summary>
        private InternalEndOfDataOperations GetInternalEndOfDataOperation(EndOfDataOperations input)
        {
            switch (input)
            {
                case EndOfDataOperations.RepeatLast:
                    return InternalEndOfDataOperations.RepeatLast;

                case EndOfDataOperations.Blackout:
                    return InternalEndOfDataOperations.Blackout;

                case EndOfDataOperations.StopOutput:
                    return InternalEndOfDataOperations.StoppingOutput;

                case EndOfDataOperations.BlackoutAndStop:
                    return InternalEndOfDataOperations.BlackoutAndStop;
            }

            throw new ArgumentOutOfRangeException(nameof(input), input, null);
        }

        /// <summary>
        /// Null while data flows. The worker sets it when all data is gone, SendDataFromList
        /// advances it from BlackoutAndStop to StoppingOutput to OutputStopped, and any tick with
        /// data clears it.
        /// </summary>
        private InternalEndOfDataOperations? executeEndOfDataOperation;

        /// <summary>
        /// Set by StopOutput; cleared when a playback stager registers or by ClearStopRequest.
        /// </summary>
        private bool stopRequested;

        /// <summary>
        /// Number of ticks the current whole-output operation has run; 0 means its first tick,
        /// which may be debounced and whose blackout is sent with the repeat flag false. Any
        /// universe sent resets it.
        /// </summary>
        private int blackoutOrTerminateCounter;

        /// <summary>
        /// This tick's start-pending flag, copied after the merge so ProcessDroppedUniverses can
        /// hold dropped universes while a player is about to start.
        /// </summary>
        private bool anyStagerStartPending;

        /// <summary>
        /// True while there is no data but a stager start is pending; SendDataFromList then repeats
        /// the last frames instead of running end-of-data.
        /// </summary>
        private bool holdForPendingStart;

        /// <summary>
        /// True when the last merge included data from a stager that is not a playback source;
        /// during a stop it keeps dropped-universe handling running.
        /// </summary>
        private bool anyExternalStagerRunning;

        internal class InternalQueueData
        {
            /// <summary>
            /// Shifts the stored source timestamp by the offset; for example, 1000 plus 40 gives
            /// 1040.
            /// </summary>
            public Milliseconds GetTimestampMS(Milliseconds offset)
            {
                return timestampMS + offset;
            }

            private Milliseconds timestampMS;

            public Milliseconds SourceTimestampMS => timestampMS;
            public FrameDataOperations Operation { get; set; }

            public IList<SendData> Data { get; set; }

            public bool IsFirstFrame { get; set; }

            public int LoopCount { get; set; }

            public int[] ReleasedCosmosIds { get; set; }

            public InternalQueueData(Milliseconds timestampMS, IList<SendData> data, bool isFirstFrame, int loopCount,
                FrameDataOperations operation)
            {
                this.timestampMS = timestampMS;
                Data = data;
                IsFirstFrame = isFirstFrame;
                LoopCount = loopCount;
                Operation = operation;
            }
        }

        /// <summary>
        /// One stager's data for the current tick, collected under the lock and merged after it is
        /// released.
        /// </summary>
        internal class StageData
        {
            public Dictionary<int, SendData> Data { get; set; }

            public Milliseconds? SourceTimestampMS { get; set; }

            public StreamStager Stager { get; set; }
        }

        /// <summary>
        /// One universe's frame in one zone. DmxData is shared by reference count: the creator
        /// holds one reference and every holder calls Deref once.
        /// </summary>
        public class SendData
        {
            /// <summary>
            /// Merge priority used wherever MergePriority is null.
            /// </summary>
            public const byte DefaultPriority = 100;

            public int CosmosId { get; set; }

            public IMemoryOwner<byte> DmxData { get; set; }

            /// <summary>
            /// Output priority (0-255).
            /// </summary>
            public byte? Priority { get; set; }

            /// <summary>
            /// Merge priority (0-255). Higher wins. Null defaults to 100.
            /// </summary>
            public byte? MergePriority { get; set; }

            /// <summary>
            /// Per-channel flags; flagged channels merge as max(A,B) on equal priority.
            /// Null means the merge mode decides for all channels.
            /// </summary>
            public bool[] FadeMasking { get; set; }

            /// <summary>
            /// Channels this frame owns when it takes over a lower-priority frame; the other
            /// channels keep the value of the frame being beaten. Null means all channels.
            /// </summary>
            public bool[] ChannelMask { get; set; }

            /// <summary>
            /// Priority of the layer underneath when ChannelMask was applied. Null if no masking.
            /// </summary>
            public byte? UnderlyingPriority { get; set; } = null;

            /// <summary>
            /// Zone the frame belongs to. Null = global.
            /// </summary>
            public int? ZoneId { get; set; }

            /// <summary>
            /// True when this frame carries data from an external source.
            /// </summary>
            public bool HasExternalSource { get; set; }

            /// <summary>
            /// True when only external sources contribute to this frame.
            /// </summary>
            public bool ExternalSourceOnly { get; set; }
            /// <summary>
            /// Starts at 1 for the creator; each Deref removes one reference.
            /// </summary>
            public int ReferenceCounter { get; set; } = 1;

            /// <summary>
            /// The buffer is disposed and DmxData set to null when the count reaches exactly zero;
            /// further calls only lower the count, and Merge treats a frame without data as absent.
            /// </summary>
            public void Deref()
            {
                var reference = --ReferenceCounter;

                if (reference == 0 && DmxData != null)
                {
                    DmxData.Dispose();
                    DmxData = null;
                }
            }

            /// <summary>
            /// Byte-wise additive merge, clamped to 255.
            /// </summary>
            private static void AddAndClamp(Span<byte> destData, ReadOnlySpan<byte> sourceDataA,
                ReadOnlySpan<byte> sourceDataB)
            {
                // Fast path when all three spans have equal length; for example 200 plus 100 gives
                // 300, which is clamped to 255.
                if (destData.Length == sourceDataA.Length && sourceDataA.Length == sourceDataB.Length)
                {
                    for (var x = 0; x < destData.Length; x++)
                    {
                        ushort sourceA = sourceDataA[x];
                        ushort sourceB = sourceDataB[x];
                        var lsum = (ushort)Math.Min(sourceA + sourceB, 255);

                        destData[x] = (byte)lsum;
                    }
                }
                else
                {
                    // Lengths differ: the destination's length sets the output, bytes missing from
                    // a source count as 0, and extra source bytes are ignored.
                    for (var i = 0; i < destData.Length; i++)
                    {
                        ushort sA = 0;
                        ushort sB = 0;

                        if (i < sourceDataA.Length)
                        {
                            sA = sourceDataA[i];
                        }

                        if (i < sourceDataB.Length)
                        {
                            sB = sourceDataB[i];
                        }

                        var sum = (ushort)Math.Min(sA + sB, 255);

                        destData[i] = (byte)sum;
                    }
                }
            }

            /// <summary>
            /// Merges this frame (A) with <paramref name="sourceDataB"/> into <paramref name="destData"/>.
            /// The higher merge priority wins; with a channel mask only the masked channels are taken
            /// over. Equal priorities merge per channel by fade masking and merge mode.
            /// Returns the resulting merge priority.
            /// </summary>
            public byte Merge(Span<byte> destData, ReadOnlySpan<byte> sourceDataB, bool[] fadeMasking,
                MergeModes tieBreak, byte effPriorityB, bool[] channelMaskB = null)
                => Merge(destData, sourceDataB, fadeMasking, tieBreak, effPriorityB, channelMaskB, out _);

            /// <summary>
            /// This frame is A and the incoming data is B. If A has no data, B is copied as is;
            /// otherwise the higher merge priority decides and equal priorities merge per channel.
            /// The out value is the priority of the layer left under a channel mask, or null when
            /// no mask was applied.
            /// </summary>
            public byte Merge(Span<byte> destData, ReadOnlySpan<byte> sourceDataB, bool[] fadeMasking,
                MergeModes tieBreak, byte effPriorityB, bool[] channelMaskB, out byte? underlyingPriority)
            {
                // A frame whose buffer is already released contributes nothing, so B passes
                // through unchanged with its own priority.
                if (DmxData == null)
                {
                    sourceDataB.CopyTo(destData);
                    underlyingPriority = null;
                    return effPriorityB;
                }

                var sourceDataA = DmxData.Memory.Span;
                // A null merge priority counts as 100, so two frames without priorities tie and
                // merge per channel.
                var effPriorityA = MergePriority ?? DefaultPriority;

                // Example: A at 100, B at 150 with a mask on channels 0 to 9; channels 0 to 9 come
                // from B and the rest from A, the result is 150 and the underlying priority is
                // 100.
                if (effPriorityB > effPriorityA)
                {
                    // Incoming wins. With a mask, only the masked channels are taken over.
                    if (channelMaskB != null)
                    {
                        MaskedTakeover(destData, sourceDataB, sourceDataA, channelMaskB);
                        underlyingPriority = effPriorityA;
                    }
                    else
                    {
                        sourceDataB.CopyTo(destData);
                        underlyingPriority = null;
                    }
                    return effPriorityB;
                }
                // A wins. Without a mask A is copied; with a mask but no underlying priority, A
                // takes only its masked channels over B; with both, A is itself a masked takeover,
                // so MergeUnderMask weighs A's underlying layer against B.
                if (effPriorityB < effPriorityA)
                {
                    // Existing frame wins. If it carries a mask, the unmasked channels
                    // fall through to the incoming data.
                    if (ChannelMask == null)
                    {
                        sourceDataA.CopyTo(destData);
                        underlyingPriority = null;
                    }
                    else if (UnderlyingPriority == null)
                    {
                        MaskedTakeover(destData, sourceDataA, sourceDataB, ChannelMask);
                        underlyingPriority = effPriorityB;
                    }
                    else
                    {
                        MergeUnderMask(destData, sourceDataA, sourceDataB, ChannelMask,
                            UnderlyingPriority.Value, effPriorityB, channelMaskB, fadeMasking, tieBreak);
                        underlyingPriority = Math.Max(UnderlyingPriority.Value, effPriorityB);
                    }
                    return effPriorityA;
                }

                // Equal priority — run the per-channel fade-set-aware HTP / additive merge.
                MergeEqual(destData, sourceDataA, sourceDataB, fadeMasking, tieBreak);
                underlyingPriority = null;
                return effPriorityA;
            }

            /// <summary>
            /// Used when A is a masked takeover over a lower layer. A's masked channels always keep
            /// A. For the rest, an underlying layer above B keeps A, B above the underlying layer
            /// takes the channels in its own mask (all if it has none), and a tie merges by fade
            /// flag or tie-break.
            /// </summary>
            private static void MergeUnderMask(Span<byte> destData,
                ReadOnlySpan<byte> sourceDataA, ReadOnlySpan<byte> sourceDataB,
                bool[] channelMaskA, byte underlyingPriority, byte effPriorityB, bool[] channelMaskB,
                bool[] fadeMasking, MergeModes tieBreak)
            {
                for (int i = 0; i < destData.Length; i++)
                {
                    byte valA = i < sourceDataA.Length ? sourceDataA[i] : (byte)0;
                    // When the underlying priority exceeds B's, every channel counts as masked and
                    // A is copied whole.
                    bool isMaskedA = (i < channelMaskA.Length && channelMaskA[i])
                                     || underlyingPriority > effPriorityB;
                    if (isMaskedA)
                    {
                        destData[i] = valA;
                        continue;
                    }

                    byte valB = i < sourceDataB.Length ? sourceDataB[i] : (byte)0;
                    // Example: underlying 100, B at 120 with no mask; every channel outside A's
                    // mask takes B's value.
                    if (underlyingPriority < effPriorityB)
                    {
                        bool isMaskedB = channelMaskB == null
                                         || (i < channelMaskB.Length && channelMaskB[i]);
                        destData[i] = isMaskedB ? valB : valA;
                    }
                    else if ((fadeMasking != null && i < fadeMasking.Length && fadeMasking[i])
                             || tieBreak == MergeModes.Htp)
                    {
                        destData[i] = valA > valB ? valA : valB;
                    }
                    else
                    {
                        destData[i] = (byte)Math.Min(valA + valB, 255);
                    }
                }
            }

            /// <summary>
            /// Masked channels come from the winner and all others from the loser; a channel past
            /// the mask's length counts as unmasked, and one past a source's length reads 0. An
            /// empty mask therefore copies the loser.
            /// </summary>
            internal static void MaskedTakeover(Span<byte> destData,
                ReadOnlySpan<byte> winnerData, ReadOnlySpan<byte> loserData, bool[] channelMask)
            {
                for (int i = 0; i < destData.Length; i++)
                {
                    bool isMasked = i < channelMask.Length && channelMask[i];
                    destData[i] = isMasked
                        ? (i < winnerData.Length ? winnerData[i] : (byte)0)
                        : (i < loserData.Length ? loserData[i] : (byte)0);
                }
            }

            /// <summary>
            /// Without fade masking the whole buffer goes to Htp or AddAndClamp; with it each
            /// channel is chosen on its own.
            /// </summary>
            private static void MergeEqual(Span<byte> destData,
                ReadOnlySpan<byte> sourceDataA, ReadOnlySpan<byte> sourceDataB,
                bool[] fadeMasking, MergeModes tieBreak)
            {
                if (fadeMasking == null)
                {
                    if (tieBreak == MergeModes.Htp)
                    {
                        Htp(destData, sourceDataA, sourceDataB);
                    }
                    else
                    {
                        AddAndClamp(destData, sourceDataA, sourceDataB);
                    }
                    return;
                }

                // When all buffers have the destination's length the per-byte bounds checks
                // can be skipped.
                bool fixedSize = sourceDataA.Length == destData.Length
                                 && sourceDataB.Length == destData.Length
                                 && fadeMasking.Length == destData.Length;

                // Example with fixed sizes, additive tie-break and channel 3 fade-flagged: A 200
                // and B 100 on channel 3 give 200, and the same values on an unflagged channel
                // give 255.
                for (int i = 0; i < destData.Length; i++)
                {
                    // ushort so the additive sum can exceed 255 before clamping.
                    ushort valA = (!fixedSize && i >= sourceDataA.Length) ? (byte)0 : sourceDataA[i];
                    ushort valB = (!fixedSize && i >= sourceDataB.Length) ? (byte)0 : sourceDataB[i];

                    // A channel past the fade mask's length counts as not flagged.
                    bool isFadeSet = (fixedSize || i < fadeMasking.Length) && fadeMasking[i];

                    if (isFadeSet || tieBreak == MergeModes.Htp)
                    {
                        destData[i] = (byte)(valA > valB ? valA : valB);
                    }
                    else
                    {
                        destData[i] = (byte)Math.Min(valA + valB, 255);
                    }
                }
            }

            /// <summary>
            /// Per-channel maximum; the fast path needs all three lengths equal, otherwise missing
            /// source bytes read 0 and the destination length sets the output.
            /// </summary>
            private static void Htp(Span<byte> destData, ReadOnlySpan<byte> sourceDataA,
                ReadOnlySpan<byte> sourceDataB)
            {
                if (destData.Length == sourceDataA.Length && sourceDataA.Length == sourceDataB.Length)
                {
                    for (var x = 0; x < destData.Length; x++)
                    {
                        var sourceA = sourceDataA[x];
                        var sourceB = sourceDataB[x];

                        destData[x] = sourceA > sourceB ? sourceA : sourceB;
                    }
                }
                else
                {
                    for (var i = 0; i < destData.Length; i++)
                    {
                        var sA = i < sourceDataA.Length ? sourceDataA[i] : (byte)0;
                        var sB = i < sourceDataB.Length ? sourceDataB[i] : (byte)0;

                        destData[i] = sA > sB ? sA : sB;

                    }
                }
            }


        }

        // Per-universe state for a universe that dropped out of the active output while its
        // End of data operation is debounced and then carried out.
        private sealed class DroppedUniverseState
        {
            /// <summary>
            /// Starts as the mapped end-of-data operation; BlackoutAndStop switches to
            /// StoppingOutput after one blackout.
            /// </summary>
            public InternalEndOfDataOperations Operation { get; set; }
            /// <summary>
            /// Ticks already run: for Blackout it sets the repeat flag after the first blackout,
            /// and for StoppingOutput the universe is finished at 3.
            /// </summary>
            public int Counter { get; set; }
            /// <summary>
            /// progressClock time, not master clock time, so the debounce follows real elapsed
            /// time.
            /// </summary>
            public long DroppedAtRealMS { get; set; }
            /// <summary>
            /// Latched once the debounce window has passed, so the timing check is skipped on later
            /// ticks.
            /// </summary>
            public bool DebounceElapsed { get; set; }
        }

        /// <summary>
        /// Debounce window (ms of real time) before an End of data operation is carried out.
        /// </summary>
        private const long DropDebounceMS = 100;

        // Universes that have been dropped from the active output, keyed by cosmosId.
        private readonly Dictionary<int, DroppedUniverseState> droppedCosmosIds = new Dictionary<int, DroppedUniverseState>();

        /// <summary>
        /// Starts true; any tick that sends sets it false, and the no-data path sets it back to
        /// true once the stop sequence has reached OutputStopped.
        /// </summary>
        private bool outputStopped = true;

        // Debounce timer covering the whole "no output data this tick" period.
        private readonly Stopwatch outputEndTimeout = new Stopwatch();

        // Reused per tick merge output: maps (ZoneId, CosmosId) to the final composited send data.
        private readonly Dictionary<(int? ZoneId, int CosmosId), SendData> finalSendData = new Dictionary<(int? ZoneId, int CosmosId), SendData>();

        // Reused snapshot of finalSendData.Values so the hot path doesn't allocate per tick.
        private readonly List<SendData> sendDataListBuffer = new List<SendData>();

        // Reused distinct-cosmosId set for SendDataFromList.
        private readonly HashSet<int> presentCosmosIds = new HashSet<int>();

        // Reused set of finalSendData frames whose DmxData is already owned by the scheduler
        // and safe to mutate in place; anything else is copied through the memory pool before
        // the rules write it.
        private readonly HashSet<(int? ZoneId, int CosmosId)> ruleWritableFrames = new HashSet<(int?, int)>();

        // Reused key snapshot for the channel rules.
        private readonly List<(int? ZoneId, int CosmosId)> ruleKeys = new List<(int?, int)>();

        /// <summary>
        /// Applies the compiled channel rules to the composited frames: copies first, then
        /// limits. A copy reads the source universe from the final frame in the same zone and
        /// writes the destination universe; if the destination has no frame, one is created.
        /// </summary>
        private void ApplyChannelRules(ChannelRuleSet channelRules)
        {
            // Cleared on every tick because finalSendData is rebuilt on every tick.
            ruleWritableFrames.Clear();

            // Copies run in rule order, and each one reads the current finalSendData, so a later
            // copy can read a universe that an earlier copy created or wrote.
            if (channelRules.HasCopyOperations)
            {
                foreach (var op in channelRules.CopyOperations)
                {
                    // Snapshot the source keys first; the destination write below may add an entry.
                    ruleKeys.Clear();
                    // Every zone that has the source universe gets its own copy within that zone.
                    foreach (var key in finalSendData.Keys)
                    {
                        if (key.CosmosId == op.SourceCosmosId)
                        {
                            ruleKeys.Add(key);
                        }
                    }

                    foreach (var key in ruleKeys)
                    {
                        var destKey = (key.ZoneId, op.DestinationCosmosId);
                        if (finalSendData.ContainsKey(destKey))
                        {
                            // The destination is made writable before the copy, so the write
                            // cannot reach a buffer the scheduler does not own.
                            var dest = MakeRuleWritable(destKey);
                            var src = finalSendData[key];
                            if (src.DmxData != null)
                            {
                                // A source frame whose buffer is already released is skipped.
                                op.Apply(src.DmxData.Memory.Span, dest.DmxData.Memory.Span);
                            }
                        }
                        else
                        {
                            // The destination has no data this frame: create it from black.
                            var src = finalSendData[key];
                            if (src.DmxData != null)
                            {
                                // The new frame starts at zero, gets only the copied channels and
                                // no mask or fade flags, and is already owned here, so it is
                                // marked writable.
                                var owner = memoryPool.Rent(512);
                                var memory = owner.Memory.Span;
                                memory.Clear();
                                op.Apply(src.DmxData.Memory.Span, memory);
                                finalSendData[destKey] = new SendData
                                {
                                    CosmosId = op.DestinationCosmosId,
                                    DmxData = owner,
                                    Priority = src.Priority,
                                    MergePriority = src.MergePriority,
                                    ReferenceCounter = 1,
                                    ZoneId = key.ZoneId,
                                    HasExternalSource = src.HasExternalSource,
                                    ExternalSourceOnly = src.ExternalSourceOnly
                                };
                                ruleWritableFrames.Add(destKey);
                            }
                        }
                    }
                }
            }

            // Limits run after all copies, so frames created or filled by copies are limited too.
            if (channelRules.HasLimits)
            {
                ruleKeys.Clear();
                foreach (var key in finalSendData.Keys)
                {
                    if (channelRules.HasLimitsFor(key.CosmosId))
                    {
                        ruleKeys.Add(key);
                    }
                }

                foreach (var key in ruleKeys)
                {
                    // The frame is made writable first, because ApplyLimits changes its buffer in
                    // place.
                    var frame = MakeRuleWritable(key);
                    if (frame.DmxData != null)
                    {
                        channelRules.ApplyLimits(key.CosmosId, frame.DmxData.Memory.Span);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the final frame at <paramref name="key"/> with its data owned by the scheduler
        /// (so channel rules can write it in place), copying it through <see cref="memoryPool"/>
        /// first when needed.
        /// </summary>
        private SendData MakeRuleWritable((int? ZoneId, int CosmosId) key)
        {
            // Only frames created or copied by the rules during this tick are in the writable set;
            // any other frame is copied once here and then marked, so a later rule on the same key
            // reuses that copy.
            var frame = finalSendData[key];
            if (ruleWritableFrames.Contains(key) || frame.DmxData == null)
            {
                return frame;
            }

            var owner = memoryPool.Rent(512);
            var dest = owner.Memory.Span;
            var src = frame.DmxData.Memory.Span;
            // Rent(512) can return a longer buffer; the copy fills it up to its length, truncating
            // a longer source or zero-padding a shorter one.
            if (src.Length >= dest.Length)
            {
                src.Slice(0, dest.Length).CopyTo(dest);
            }
            else
            {
                dest.Clear();
                src.CopyTo(dest);
            }

            var copy = new SendData
            {
                CosmosId = frame.CosmosId,
                DmxData = owner,
                Priority = frame.Priority,
                MergePriority = frame.MergePriority,
                ChannelMask = frame.ChannelMask,
                FadeMasking = frame.FadeMasking,
                UnderlyingPriority = frame.UnderlyingPriority,
                ReferenceCounter = 1,
                ZoneId = frame.ZoneId,
                HasExternalSource = frame.HasExternalSource,
                ExternalSourceOnly = frame.ExternalSourceOnly
            };

            // Releases the scheduler's reference to the original frame and puts the copy in its
            // place, so the copy is what gets sent and dereferenced after sending.
            frame.Deref();
            finalSendData[key] = copy;
            ruleWritableFrames.Add(key);
            return copy;
        }

        /// <summary>
        /// DataSent makes the worker send a sync on the next tick and keeps output active;
        /// OutputActiveNothingSent keeps output active; NothingSent and Unknown mark it inactive.
        /// </summary>
        internal enum SendDataResultTypes
        {
            Unknown = 0,
            NothingSent,
            OutputActiveNothingSent,
            DataSent
        }

        /// <summary>
        /// True if any active (non-disabled, non-paused, has data) stager still expects
        /// to deliver the given cosmosId.
        /// </summary>
        private bool AnyActiveStagerExpecting(int cosmosId)
        {
            // Called from the worker after the merge, so it takes the lock to read the shared
            // stager list.
            lock (lockObject)
            {
                foreach (var stager in stagers)
                {
                    if (!stager.Disabled && !stager.Paused
                        && stager.AnyDataProvided
                        && stager.ExpectsUndeliveredCosmosId(cosmosId))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reports at most once per 1000 ms of progressClock; the report runs on the thread pool so
        /// a slow LogStatistics cannot delay a tick, and its exceptions are logged.
        /// </summary>
        private void UpdateProgress(bool force)
        {
            if (progressClock.ElapsedMilliseconds - lastCapturedStatistics >= 1000)
            {
                lastCapturedStatistics = progressClock.ElapsedMilliseconds;

                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try
                    {
                        outputManager.LogStatistics(progressClock.Elapsed, false, ResetStatistics);
                    }
                    catch (Exception e)
                    {
                        log.LogError(e, "Exception during LogStatistics: {Message}", e.Message);
                    }
                });
            }
        }

        /// <summary>
        /// A null list means the tick had no composited data: it holds, debounces or runs the
        /// whole-output end-of-data operation. A list is sent frame by frame, each frame is
        /// dereferenced once, and dropped universes are processed.
        /// </summary>
        private async Task<SendDataResultTypes> SendDataFromList(Milliseconds timestampMS, IEnumerable<SendData> sendDatas)
        {
            var anythingSent = false;
            var outputDataAvailable = false;

            // With no data and output already stopped, the override and state are cleared and
            // NothingSent marks output inactive.
            if (sendDatas == null)
            {
                if (executeEndOfDataOperation == InternalEndOfDataOperations.OutputStopped || outputStopped)
                {
                    EndOfDataOperation = null;
                    executeEndOfDataOperation = null;
                    outputStopped = true;
                    return SendDataResultTypes.NothingSent;
                }
            }

            try
            {
                if (sendDatas == null)
                {
                    // Whole-output end-of-data replaces any per-universe operations still pending.
                    droppedCosmosIds.Clear();

                    if (holdForPendingStart)
                    {
                        // A player start is pending, repeat the last frame until it starts
                        outputEndTimeout.Stop();

                        // Universes are handled in ascending id order on every end-of-data path,
                        // so the send order stays the same from tick to tick.
                        foreach (var cosmosId in usedCosmosIds.OrderBy(x => x))
                        {
                            await outputManager.SendLast(timestampMS, cosmosId, false);
                            anythingSent = true;
                        }

                        return anythingSent ? SendDataResultTypes.DataSent : SendDataResultTypes.OutputActiveNothingSent;
                    }

                    // The override is taken here and restarts the counter, so a new operation
                    // starts at its first tick.
                    if (EndOfDataOperation != null)
                    {
                        log.LogDebug("End of data set to {EndOfDataOverride}, currently {IntEndOfData}",
                            EndOfDataOperation, executeEndOfDataOperation);
                        executeEndOfDataOperation = GetInternalEndOfDataOperation(EndOfDataOperation.Value);
                        blackoutOrTerminateCounter = 0;
                        EndOfDataOperation = null;
                    }

                    // The debounce runs only on the first tick of an operation, never during a
                    // stop or for RepeatLast. Example: the first empty tick starts the timer and
                    // returns OutputActiveNothingSent, empty ticks keep returning it until 100 ms
                    // have passed, and then the operation runs.
                    bool allowEodDebounce = !stopRequested
                                            && blackoutOrTerminateCounter == 0
                                            && executeEndOfDataOperation != InternalEndOfDataOperations.RepeatLast;

                    if (allowEodDebounce)
                    {
                        if (outputEndTimeout.IsRunning)
                        {
                            if (outputEndTimeout.ElapsedMilliseconds < DropDebounceMS)
                                return SendDataResultTypes.OutputActiveNothingSent;

                            log.LogTrace("Output end timer completed");
                            outputEndTimeout.Stop();
                        }
                        else
                        {
                            log.LogTrace("Output end timer started");
                            outputEndTimeout.Restart();

                            return SendDataResultTypes.OutputActiveNothingSent;
                        }
                    }

                    foreach (var cosmosId in usedCosmosIds.OrderBy(x => x))
                    {
                        if (executeEndOfDataOperation == InternalEndOfDataOperations.BlackoutAndStop
                            || executeEndOfDataOperation == InternalEndOfDataOperations.Blackout)
                        {
                            // The repeat flag is false on the operation's first blackout tick and
                            // true after it.
                            await outputManager.SendBlackout(timestampMS, cosmosId,
                                blackoutOrTerminateCounter > 0);
                            anythingSent = true;
                        }
                        else if (executeEndOfDataOperation == InternalEndOfDataOperations.RepeatLast)
                        {
                            await outputManager.SendLast(timestampMS, cosmosId);
                            anythingSent = true;
                        }
                    }

                    // RepeatLast never advances the counter, so it repeats until data returns.
                    if (executeEndOfDataOperation != null && executeEndOfDataOperation != InternalEndOfDataOperations.RepeatLast)
                    {
                        blackoutOrTerminateCounter++;
                    }

                    // The sync follows the blackouts of this tick; sends from SendLast are synced
                    // by the worker on the next tick because the result is DataSent.
                    if (anythingSent)
                    {
                        // Send a sync message after a blackout operations
                        if (executeEndOfDataOperation == InternalEndOfDataOperations.BlackoutAndStop
                            || executeEndOfDataOperation == InternalEndOfDataOperations.Blackout)
                        {
                            await outputManager.SendSync(timestampMS);
                        }
                    }

                    // Each stop tick resends the last frame with the final flag. Example: ticks
                    // one to three raise the counter to 3, the used universes are forgotten and
                    // the state becomes OutputStopped, so the next empty tick returns NothingSent.
                    if (executeEndOfDataOperation == InternalEndOfDataOperations.StoppingOutput)
                    {
                        foreach (var cosmosId in usedCosmosIds.OrderBy(x => x))
                        {
                            await outputManager.SendLast(timestampMS, cosmosId, true);
                        }

                        anythingSent = true;

                        if (blackoutOrTerminateCounter >= 3)
                        {
                            // End output
                            usedCosmosIds.Clear();
                            executeEndOfDataOperation = InternalEndOfDataOperations.OutputStopped;
                        }
                    }
                    else if (executeEndOfDataOperation == InternalEndOfDataOperations.BlackoutAndStop)
                    {
                        // After its blackout tick the operation becomes the stop sequence, and the
                        // counter is reset so the three stop ticks are counted on their own.
                        executeEndOfDataOperation = InternalEndOfDataOperations.StoppingOutput;
                        blackoutOrTerminateCounter = 0;
                    }
                }
                else
                {
                    // Reused set of the universes present in this tick's list, including frames
                    // without data.
                    var presentCosmosIds = this.presentCosmosIds;
                    presentCosmosIds.Clear();

                    foreach (var sendData in sendDatas)
                    {
                        var dataSent = SendResultTypes.DidNotSend;
                        presentCosmosIds.Add(sendData.CosmosId);

                        // A frame without data still marks its universe as present, so that
                        // universe is not treated as dropped, but nothing is sent for it.
                        if (sendData.DmxData != null)
                        {
                            // we have live data, so we can start the output again
                            outputEndTimeout.Stop();
                            outputDataAvailable = true;

                            try
                            {
                                // A failed send is logged and counts as not sent; the frame is
                                // still dereferenced below.
                                dataSent = await outputManager.SendDmx(timestampMS, sendData.CosmosId, sendData.DmxData.Memory, sendData.Priority, zoneId: sendData.ZoneId, routed: sendData.HasExternalSource);
                            }
                            catch (Exception e)
                            {
                                log.LogError(e, "Failed to send dmx data: {Message}", e.Message);
                            }
                        }

                        // The scheduler's one reference to each frame in the list is released
                        // here, whatever the send result.
                        sendData.Deref();

                        // Only a Sent result adds the universe to usedCosmosIds, which makes it
                        // eligible for end-of-data handling later.
                        if (dataSent == SendResultTypes.Sent)
                        {
                            usedCosmosIds.Add(sendData.CosmosId);
                            anythingSent = true;
                            blackoutOrTerminateCounter = 0;
                        }
                    }

                    // Universes that were sent before but aren't present now get their
                    // End of data operation here, while other universes keep sending.
                    if ((!stopRequested || anyExternalStagerRunning) &&
                        await ProcessDroppedUniverses(timestampMS, presentCosmosIds))
                    {
                        // Dropped universes are processed unless a stop is requested with no
                        // non-playback stager still delivering; repeats, blackouts and stop frames
                        // sent there count as output.
                        anythingSent = true;
                    }

                    // A list holding only frames without data is debounced the same way as an
                    // empty tick before output is treated as idle.
                    if (!outputDataAvailable && !stopRequested)
                    {
                        if (outputEndTimeout.IsRunning)
                        {
                            if (outputEndTimeout.ElapsedMilliseconds < DropDebounceMS)
                                return SendDataResultTypes.OutputActiveNothingSent;

                            log.LogTrace("Output end timer completed");
                            outputEndTimeout.Stop();
                        }
                        else
                        {
                            log.LogTrace("Output end timer started");
                            outputEndTimeout.Restart();

                            return SendDataResultTypes.OutputActiveNothingSent;
                        }
                    }
                }

            }
            catch (Exception e)
            {
                // A failing send ends the list early; the result is then decided from what was
                // sent and found up to that point.
                log.LogTrace(e, "Failed to send queue data: {Message}", e.Message);
            }

            // Any send moves output out of the stopped state.
            if (anythingSent)
            {
                outputStopped = false;
                return SendDataResultTypes.DataSent;
            }

            return outputDataAvailable ? SendDataResultTypes.OutputActiveNothingSent : SendDataResultTypes.NothingSent;
        }

        /// <summary>
        /// Schedules and advances the per-universe end-of-data operations for universes
        /// that dropped out of this tick's contributions while still being tracked in
        /// <see cref="usedCosmosIds"/>. A universe that comes back cancels its operation.
        /// </summary>
        private async Task<bool> ProcessDroppedUniverses(Milliseconds timestampMS, HashSet<int> presentCosmosIds)
        {
            var anythingSent = false;
            var scheduledAny = false;

            // First pass: each used universe missing from this tick and not yet tracked is either
            // held with its last frame or given an end-of-data state.
            foreach (var cosmosId in usedCosmosIds)
            {
                if (!presentCosmosIds.Contains(cosmosId) && !droppedCosmosIds.ContainsKey(cosmosId))
                {
                    // While a start is pending or a stager still expects this universe,
                    // hold the last frame instead of scheduling End of data.
                    if (!stopRequested)
                    {
                        // The hold resends the last frame each tick and schedules nothing, so the
                        // debounce only starts once nothing is expected.
                        if (anyStagerStartPending || AnyActiveStagerExpecting(cosmosId))
                        {
                            await outputManager.SendLast(timestampMS, cosmosId);
                            anythingSent = true;
                            continue;
                        }
                    }

                    // The operation is fixed when the universe is scheduled; a later change to the
                    // override does not affect universes already tracked.
                    var op = EndOfDataOperation ?? DefaultEndOfDataOperation;
                    var internalOp = GetInternalEndOfDataOperation(op);
                    log.LogDebug("Universe {CosmosId} dropped from active output, scheduling {Operation}",
                        cosmosId, internalOp);
                    droppedCosmosIds[cosmosId] = new DroppedUniverseState
                    {
                        Operation = internalOp,
                        Counter = 0,
                        DroppedAtRealMS = progressClock.ElapsedMilliseconds,
                        DebounceElapsed = false
                    };
                    scheduledAny = true;
                }
            }

            // During a stop with a non-playback stager still delivering, the override counts as
            // used by the dropped universes, so the whole-output path cannot apply it a second
            // time.
            if (scheduledAny && stopRequested && anyExternalStagerRunning)
            {
                if (EndOfDataOperation != null)
                {
                    log.LogDebug("End of data override {EndOfDataOverride} consumed by the dropped-universe path",
                        EndOfDataOperation);
                    EndOfDataOperation = null;
                }
            }

            if (droppedCosmosIds.Count == 0)
                return anythingSent;

            var needSync = false;
            // Finished universes are collected and removed after the loop, because a Dictionary
            // cannot be changed while it is enumerated.
            var completed = new List<int>();

            foreach (var (cosmosId, state) in droppedCosmosIds)
            {
                // A universe that is present again has its pending operation dropped without
                // sending anything for it.
                if (presentCosmosIds.Contains(cosmosId))
                {
                    log.LogDebug("Universe {CosmosId} resumed, canceling end-of-data", cosmosId);
                    completed.Add(cosmosId);
                    continue;
                }

                // A stager that still expects the universe suspends the operation and keeps the
                // last frame going; this does not apply during a stop.
                if (!stopRequested && AnyActiveStagerExpecting(cosmosId))
                {
                    await outputManager.SendLast(timestampMS, cosmosId);
                    anythingSent = true;
                    continue;
                }

                // Example: a universe dropped at 5000 ms is skipped at 5040 and 5080, and at 5120
                // 120 ms have passed, so the flag latches and the operation runs.
                if (!state.DebounceElapsed)
                {
                    if (progressClock.ElapsedMilliseconds - state.DroppedAtRealMS < DropDebounceMS)
                        continue;

                    state.DebounceElapsed = true;
                }

                switch (state.Operation)
                {
                    // RepeatLast never completes: it runs until the universe returns, whole-output
                    // end-of-data clears the table, or teardown clears it.
                    case InternalEndOfDataOperations.RepeatLast:
                        await outputManager.SendLast(timestampMS, cosmosId);
                        anythingSent = true;
                        break;

                    // Blackout also stays pending and resends a blackout each tick with the repeat
                    // flag set after the first.
                    case InternalEndOfDataOperations.Blackout:
                        await outputManager.SendBlackout(timestampMS, cosmosId, state.Counter > 0);
                        state.Counter++;
                        anythingSent = true;
                        needSync = true;
                        break;

                    // One blackout, then the universe runs the stop sequence from the next tick
                    // with a fresh counter.
                    case InternalEndOfDataOperations.BlackoutAndStop:
                        await outputManager.SendBlackout(timestampMS, cosmosId);
                        state.Operation = InternalEndOfDataOperations.StoppingOutput;
                        state.Counter = 0;
                        anythingSent = true;
                        needSync = true;
                        break;

                    // After three final frames the universe is removed from both sets, so it is
                    // only handled again once it has been sent again.
                    case InternalEndOfDataOperations.StoppingOutput:
                        await outputManager.SendLast(timestampMS, cosmosId, true);
                        state.Counter++;
                        anythingSent = true;
                        if (state.Counter >= 3)
                        {
                            completed.Add(cosmosId);
                        }
                        break;
                }
            }

            // One sync covers all blackouts sent for dropped universes in this tick.
            if (needSync)
            {
                await outputManager.SendSync(timestampMS);
            }

            foreach (var cosmosId in completed)
            {
                droppedCosmosIds.Remove(cosmosId);
                usedCosmosIds.Remove(cosmosId);
            }

            return anythingSent;
        }

        private int disposed;

        public void Dispose()
        {
            // The atomic exchange lets exactly one caller run the shutdown.
            if (Interlocked.CompareExchange(ref disposed, 1, 0) != 0)
            {
                // Already disposed.
                return;
            }

            // The flag is set before the wake-ups, so the worker sees it when it runs after being
            // woken.
            shutdown = true;
            stagersHaveData.Set();

            lock (lockObject)
            {
                foreach (var streamStager in stagers)
                {
                    // Each registered stager's SetFillEvent is called under the lock while the
                    // list cannot change.
                    streamStager.SetFillEvent();
                }
            }

            // The worker context is disposed only when the task finished within five seconds; on a
            // timeout it is only logged.
            if (senderTask.Wait(5000))
            {
                workerContext.Dispose();
            }
            else
            {
                log.LogWarning("StreamScheduler.senderTask Wait timed out");
            }

            GC.SuppressFinalize(this);
        }

        private async Task Worker()
        {
            // Stored first, so IsWorkerThread is true for everything this method runs on its
            // starting thread.
            Volatile.Write(ref workerThreadId, Environment.CurrentManagedThreadId);
            Thread.CurrentThread.Priority = ThreadPriority.AboveNormal;

            // Starts as an empty hash, so the first tick that has sources publishes a change.
            var lastSourceHash = new HashCode();
            List<SendData> sendData = null;
            // Operation notices from stagers, delivered to TriggerDataOperator only on a tick
            // where output is active; until then they accumulate here.
            var triggerData = new List<(IStreamStager Stager, Milliseconds TimestampMS, TriggerDataOperations Operation)>();

            while (!shutdown)
            {
                // Session setup: the end-of-output event, the progress clock and the drop counters
                // start fresh before the first tick.
                endOfOutputEvent.Reset();

                progressClock.Restart();
                lastCapturedStatistics = 0;
                overwrittenInputFrames = 0;
                lastLoggedOverwrittenInputFrames = 0;

                var didEod = false;
                var lastResult = SendDataResultTypes.Unknown;
                Milliseconds? totalEndTimeMS = null;
                Milliseconds sendTimestampMS = default;

                // Disposed when the session's scope ends, after teardown.
                using var timerWaiter = masterClock.GetTimerWaiter("StreamScheduler", stagersHaveData, sendTimer);

                while (!shutdown)
                {
                    // Read once, so the tick's merge, faders, triggers and end time all use the
                    // same timestamp.
                    var timestampMS = MasterClockMS;

                    try
                    {
                        var sourceHash = new HashCode();
                        var result = lastResult;

                        // The sync for the previous tick's data goes out at the start of this
                        // tick, with that tick's timestamp.
                        if (lastResult == SendDataResultTypes.DataSent)
                        {
                            await outputManager.SendSync(sendTimestampMS);
                            lastResult = SendDataResultTypes.Unknown;
                        }

                        // Based on the previous tick's result; the first tick starts from Unknown
                        // and therefore reports inactive.
                        var outputEnabled = result == SendDataResultTypes.DataSent ||
                                            result == SendDataResultTypes.OutputActiveNothingSent;

                        if (outputActiveSubject.Value != outputEnabled)
                        {
                            log.LogTrace("Switching output to {OutputEnabled}", outputEnabled);
                            outputActiveSubject.OnNext(outputEnabled);
                        }

                        if (outputEnabled)
                        {
                            // Notices reach the stagers only once output is active, and the list
                            // is cleared after delivery.
                            foreach (var (stager, dataTimestampMS, operation) in triggerData)
                            {
                                stager.TriggerDataOperator(dataTimestampMS, operation, null);
                            }
                            triggerData.Clear();
                        }

                        UpdateProgress(false);

                        // Set on the tick after end-of-data began, unless the stop sequence is
                        // still running; for StopOutput that is the tick after OutputStopped was
                        // reached, which releases the waiting caller.
                        if (didEod && executeEndOfDataOperation != InternalEndOfDataOperations.StoppingOutput)
                        {
                            endOfOutputEvent.Set();
                            didEod = false;
                        }

                        // Merge and compose the source frames of all stagers
                        finalSendData.Clear();
                        var hasFinalData = false;
                        var hasPlaybackFinalData = false;
                        var hasExternalFinalData = false;
                        var hasOverrideFinalData = false;
                        var anyStartPending = false;
                        totalEndTimeMS = null;
                        Milliseconds? minEstimatedStartTimeMS = null;
                        var activeSources = 0;
                        sourceHash = new HashCode();
                        // A new list on every tick, filled under the lock and merged after it is
                        // released.
                        var stageData = new List<StageData>();

                        lock (lockObject)
                        {
                            foreach (var stager in stagers)
                            {
                                // A disabled stager that asks for it still advances its faders,
                                // although its data is not merged.
                                if (stager.Disabled && stager.RunFadersWhenDisabled)
                                {
                                    stager.ProcessFaders(timestampMS, false);
                                }

                                if (stager.StartPending)
                                {
                                    anyStartPending = true;
                                }

                                if (stager.AnyDataProvided && !stager.Disabled)
                                {
                                    // Polled only when the stager has provided data and is
                                    // enabled.
                                    var (queuedData, pauseRequested) =
                                        stager.GetSendData(timestampMS, out var minEstimatedStartTime, out var sourceTimestampMS,
                                            out var isMinDataTimestampGreaterThanCurrentMS, out var operation);

                                    // The stager's drop count is added each tick and its own count
                                    // is consumed, so no drop is counted twice.
                                    overwrittenInputFrames += stager.ConsumeOverwrittenInputFrames();

                                    switch (operation)
                                    {
                                        case FrameDataOperations.DropDestinations:
                                            // Destination drops are passed on only when the
                                            // stager's earliest data lies ahead of the current
                                            // time.
                                            if (isMinDataTimestampGreaterThanCurrentMS)
                                            {
                                                triggerData.Add((stager, stager.NonLoopPositionMS.GetValueOrDefault(), TriggerDataOperations.DropDestinations));
                                            }

                                            break;

                                        case FrameDataOperations.PlayerTerminating:
                                            triggerData.Add((stager, stager.NonLoopPositionMS.GetValueOrDefault(), TriggerDataOperations.PlayerTerminating));
                                            break;

                                        case FrameDataOperations.Heartbeat:
                                            // A heartbeat is passed on as LastMediaExhausted with
                                            // a zero timestamp.
                                            triggerData.Add((stager, Milliseconds.Zero, TriggerDataOperations.LastMediaExhausted));
                                            break;
                                    }

                                    if (minEstimatedStartTime != null)
                                    {
                                        if (minEstimatedStartTimeMS == null ||
                                            minEstimatedStartTime < minEstimatedStartTimeMS)
                                        {
                                            minEstimatedStartTimeMS = minEstimatedStartTime;
                                        }
                                    }

                                    // A stale stager, or a playback stager during a stop, is
                                    // paused and contributes no data this tick; a pause request
                                    // only pauses it.
                                    var stopStager = stager.IsStale(timestampMS) || (stopRequested && stager.IsPlaybackSource);
                                    if (stopStager || pauseRequested)
                                    {
                                        stager.Paused = true;
                                    }

                                    // The queued frames are only released here, the stager's last data is merged
                                    var hadQueuedData = queuedData != null;
                                    if (hadQueuedData)
                                    {
                                        foreach (var queued in queuedData)
                                        {
                                            queued.Value.Deref();
                                        }
                                    }

                                    Dictionary<int, SendData> lastData = null;
                                    if (!stopStager)
                                    {
                                        // A paused stager still contributes its last data if it
                                        // had queued frames or its send queue is not empty;
                                        // otherwise its universes drop out.
                                        if (hadQueuedData || !stager.Paused || stager.SendQueueLength != 0)
                                        {
                                            lastData = stager.GetLastData();
                                            // Without a source timestamp from the stager, one is
                                            // derived from the current time minus the stager's
                                            // clock offset.
                                            if (lastData != null && sourceTimestampMS == null && stager.MasterClockOffset != null)
                                            {
                                                sourceTimestampMS = timestampMS - stager.MasterClockOffset.Value;
                                            }
                                        }
                                    }

                                    if (lastData != null)
                                    {
                                        // Player ids are hashed in merge order, so a different set
                                        // or order of contributing stagers gives a different hash.
                                        sourceHash.Add(stager.PlayerId);
                                        activeSources++;
                                        hasFinalData = true;

                                        if (stager.IsPlaybackSource)
                                        {
                                            hasPlaybackFinalData = true;
                                        }
                                        else
                                        {
                                            hasExternalFinalData = true;
                                        }

                                        if (stager.IsOverrideSource)
                                        {
                                            hasOverrideFinalData = true;
                                        }

                                        // Delivering data ends a pending or scheduled start for
                                        // this stager.
                                        if (stager.StartPending || stager.AwaitingScheduledStart)
                                        {
                                            stager.StartPending = false;
                                        }

                                        stageData.Add(new StageData
                                        {
                                            Data = lastData,
                                            SourceTimestampMS = sourceTimestampMS,
                                            Stager = stager,
                                        });

                                        // Faders run only with a non-negative source timestamp; a
                                        // null timestamp compares false, so no faders run then.
                                        if (sourceTimestampMS >= Milliseconds.Zero)
                                        {
                                            stager.ProcessFaders(timestampMS, operation == FrameDataOperations.Stop);
                                        }
                                    }
                                    else
                                    {
                                        // A stopped stager contributes nothing but still runs its
                                        // faders with the stop flag.
                                        if (stopStager)
                                        {
                                            stager.ProcessFaders(timestampMS, true);
                                        }

                                        // An idle stager adds an empty entry, so it still affects
                                        // the hash differently from a stager that is absent.
                                        sourceHash.Add(string.Empty);
                                    }
                                }
                            }
                        }

                        // Merge order: external sources first, then playback sources, then override sources
                        if (hasExternalFinalData)
                        {
                            // Reordered only when external data is present; otherwise registration
                            // order is kept.
                            var orderedStageData = new List<StageData>(stageData.Count);

                            foreach (var stage in stageData)
                            {
                                if (stage.Stager.IsExternalSource)
                                {
                                    orderedStageData.Add(stage);
                                }
                            }

                            foreach (var stage in stageData)
                            {
                                if (stage.Stager.IsPlaybackSource)
                                {
                                    orderedStageData.Add(stage);
                                }
                            }

                            if (hasOverrideFinalData)
                            {
                                foreach (var stage in stageData)
                                {
                                    if (stage.Stager.IsOverrideSource)
                                    {
                                        orderedStageData.Add(stage);
                                    }
                                }
                            }

                            stageData = orderedStageData;
                        }

                        foreach (var stage in stageData)
                        {
                            var data = stage.Data;
                            // When the dimmer returns new data, the stager's frames are
                            // dereferenced and the dimmed ones are merged instead.
                            var dimmedData = stage.Stager.ApplyDimmer(data);
                            if (dimmedData != null)
                            {
                                foreach (var item in data.Values)
                                {
                                    item.Deref();
                                }

                                data = dimmedData;
                            }

                            foreach (var incoming in data)
                            {
                                // Frames without data are left out of the merge.
                                if (incoming.Value.DmxData != null)
                                {
                                    var stagerIsExternal = stage.Stager.IsExternalSource;
                                    // Frames merge only with frames of the same zone and universe.
                                    if (finalSendData.TryGetValue((incoming.Value.ZoneId, incoming.Key),
                                            out var existingSendData))
                                    {
                                        var mergedOwner = memoryPool.Rent(512);
                                        SendData merged;

                                        // Override sources ignore priority: channels in their mask
                                        // replace the existing values and the rest are kept, and
                                        // the result keeps the existing frame's priorities and
                                        // flags. With no mask, no channel is replaced.
                                        if (stage.Stager.IsOverrideSource)
                                        {
                                            SendData.MaskedTakeover(
                                                mergedOwner.Memory.Span,
                                                incoming.Value.DmxData.Memory.Span,
                                                existingSendData.DmxData == null
                                                    ? ReadOnlySpan<byte>.Empty
                                                    : existingSendData.DmxData.Memory.Span,
                                                incoming.Value.ChannelMask ?? Array.Empty<bool>());

                                            merged = new SendData
                                            {
                                                CosmosId = incoming.Key,
                                                DmxData = mergedOwner,
                                                Priority = existingSendData.Priority,
                                                MergePriority = existingSendData.MergePriority,
                                                ChannelMask = existingSendData.ChannelMask,
                                                UnderlyingPriority = existingSendData.UnderlyingPriority,
                                                ReferenceCounter = 1,
                                                ZoneId = incoming.Value.ZoneId,
                                                HasExternalSource = existingSendData.HasExternalSource,
                                                ExternalSourceOnly = existingSendData.ExternalSourceOnly
                                            };
                                        }
                                        else
                                        {
                                            var existingPriority = existingSendData.MergePriority ?? SendData.DefaultPriority;
                                            var incomingPriority = incoming.Value.MergePriority ?? SendData.DefaultPriority;

                                            // External sources colliding with each other always merge HTP
                                            var externalOnly = existingSendData.ExternalSourceOnly & stagerIsExternal;
                                            var tieBreak = externalOnly ? MergeModes.Htp : MergeMode;

                                            var mergedPriority = existingSendData.Merge(mergedOwner.Memory.Span,
                                                incoming.Value.DmxData.Memory.Span,
                                                incoming.Value.FadeMasking, tieBreak, incomingPriority,
                                                incoming.Value.ChannelMask, out var underlyingPriority);

                                            // The mask of the winning side is kept; a tie keeps no
                                            // mask. Example: incoming 150 over existing 100 keeps
                                            // the incoming mask.
                                            var channelMask = incomingPriority > existingPriority
                                                ? incoming.Value.ChannelMask
                                                : incomingPriority < existingPriority
                                                    ? existingSendData.ChannelMask
                                                    : null;

                                            // The merged frame takes the incoming output priority
                                            // but the merge priority returned by Merge.
                                            merged = new SendData
                                            {
                                                CosmosId = incoming.Key,
                                                DmxData = mergedOwner,
                                                Priority = incoming.Value.Priority,
                                                MergePriority = mergedPriority,
                                                ChannelMask = channelMask,
                                                UnderlyingPriority = channelMask == null ? null : underlyingPriority,
                                                ReferenceCounter = 1,
                                                ZoneId = incoming.Value.ZoneId,
                                                HasExternalSource = existingSendData.HasExternalSource | stagerIsExternal,
                                                ExternalSourceOnly = externalOnly
                                            };
                                        }

                                        // Both inputs are released; the merged frame owns its own
                                        // rented buffer with a count of 1.
                                        existingSendData.Deref();
                                        incoming.Value.Deref();

                                        finalSendData[(incoming.Value.ZoneId, incoming.Key)] = merged;
                                    }
                                    else
                                    {
                                        // The first frame for a key is stored as is and marked by
                                        // this stager's kind; later frames for the key merge into
                                        // it.
                                        incoming.Value.HasExternalSource = stagerIsExternal;
                                        incoming.Value.ExternalSourceOnly = stagerIsExternal;
                                        finalSendData.Add((incoming.Value.ZoneId, incoming.Key), incoming.Value);
                                    }
                                }
                            }
                        }

                        // Channel rules run on the composited frames, after the priority merge.
                        var channelRules = ChannelRules;
                        // Rules run only when there is something to write.
                        if (channelRules != null && finalSendData.Count > 0)
                        {
                            ApplyChannelRules(channelRules);
                        }

                        // Update timestamp
                        totalEndTimeMS = timestampMS + periodMS;
                        // The tick ends at its timestamp plus the period; for example 1000 plus 25
                        // gives a wait until 1025.
                        sendTimestampMS = timestampMS;

                        // Notify that the set of sources has changed
                        if (lastSourceHash.ToHashCode() != sourceHash.ToHashCode())
                        {
                            log.LogTrace("Timestamp {TimestampMS:N0}  New Sources count: {SourceCount}",
                                timestampMS, activeSources);

                            // Do not run the subject on the send loop.
                            // In some high-load situations this can take a very long time.
                            ThreadPool.QueueUserWorkItem(_ =>
                            {
                                try
                                {
                                    // Runs on the thread pool with this tick's hash; exceptions
                                    // from subscribers are logged.
                                    streamSourceChangedSubject.OnNext(sourceHash.ToHashCode());
                                }
                                catch (Exception e)
                                {
                                    log.LogError(e, "Exception during Stream Source changed in Scheduler: {Message}", e.Message);
                                }
                            });

                            // Stored on the send loop itself, so the comparison on the next tick
                            // does not depend on the queued notification.
                            lastSourceHash = sourceHash;
                        }

                        if (finalSendData.Count > 0)
                        {
                            sendDataListBuffer.Clear();
                            sendDataListBuffer.AddRange(finalSendData.Values);
                            // The list buffer is reused, and SendDataFromList finishes with it
                            // before the next tick clears it.
                            sendData = sendDataListBuffer;
                        }
                        else
                        {
                            sendData = null;
                        }

                        // Kept for SendDataFromList and ProcessDroppedUniverses, which run after
                        // this point.
                        anyStagerStartPending = anyStartPending;
                        anyExternalStagerRunning = hasExternalFinalData;

                        // With playback data the end-of-output event stays reset; data from other
                        // sources alone sets it, so StopOutput does not wait on them.
                        if (hasFinalData)
                        {
                            if (hasPlaybackFinalData)
                            {
                                endOfOutputEvent.Reset();
                            }
                            else
                            {
                                endOfOutputEvent.Set();
                            }

                            // Any data cancels a whole-output end-of-data operation and the
                            // pending-start hold.
                            executeEndOfDataOperation = null;
                            holdForPendingStart = false;
                        }
                        else
                        {
                            var wasHoldingForPendingStart = holdForPendingStart;
                            // The hold starts only while output is running and no stop or
                            // end-of-data operation is under way.
                            holdForPendingStart = anyStartPending &&
                                                  !stopRequested &&
                                                  !outputStopped &&
                                                  executeEndOfDataOperation == null &&
                                                  EndOfDataOperation == null;

                            if (holdForPendingStart)
                            {
                                if (!wasHoldingForPendingStart)
                                {
                                    log.LogDebug("Player start pending, holding last frame through the playback gap");
                                }
                            }
                            else
                            {
                                // With no hold, end-of-data is marked; the operation is chosen
                                // once per gap and only while output has not stopped.
                                didEod = true;

                                if (!outputStopped && executeEndOfDataOperation == null)
                                {
                                    executeEndOfDataOperation = GetInternalEndOfDataOperation(EndOfDataOperation ?? DefaultEndOfDataOperation);
                                }
                            }
                        }

                        // Sent with this tick's timestamp; the result decides the sync and the
                        // active state on the next tick.
                        lastResult = await SendDataFromList(sendTimestampMS, sendData);

                        lock (lockObject)
                        {
                            // Finish-up events are set after every tick, including ticks that sent
                            // nothing.
                            foreach (var finishUpEvent in finishUpEvents)
                            {
                                finishUpEvent.Set();
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        // A failing tick is logged and the loop continues with the next tick.
                        log.LogError(e, "Error when sending: {Message}", e.Message);
                    }

                    // totalEndTimeMS is cleared early in each tick, so a tick that fails before
                    // its end time is set ends without waiting.
                    if (totalEndTimeMS.HasValue)
                    {
                        // Measured before waiting; a negative value means the tick's work ran past
                        // its planned end.
                        var waitTimeMS = totalEndTimeMS.Value - MasterClockMS;

                        // The waiter is given the end time rounded down to a whole value.
                        timerWaiter.WaitForNextTick(totalEndTimeMS.Value.Floor());

                        accWaitPeriods++;
                        accWaitTimeMS += waitTimeMS;
                        if (waitTimeMS < minWaitTimeMS)
                        {
                            minWaitTimeMS = waitTimeMS;
                        }
                    }
                }

                // Teardown after shutdown: stop the clock, release StopOutput waiters, report
                // inactive output and an empty source hash, and forget all universes.
                log.LogInformation("Scheduler completed");

                UpdateProgress(true);
                masterClock.Stop();
                endOfOutputEvent.Set();
                progressClock.Stop();
                outputActiveSubject.OnNext(false);
                streamSourceChangedSubject.OnNext(0);
                usedCosmosIds.Clear();
                droppedCosmosIds.Clear();
                outputManager.OutputStopped();
            }
        }
    }
}
