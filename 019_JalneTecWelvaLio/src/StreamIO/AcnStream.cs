/*
 * Sends and receives sACN DMX through a SACNClient and records selected input universes. Each
 * received packet comes in through WritePacket, which tracks gaps in traffic, turns the packet
 * into a pooled RawDmxData frame with TransformPacket and queues it. A dedicated pump thread takes
 * frames off that queue, runs DMX triggers, passes frames to the current writer while recording,
 * and then returns each frame to the pool. StartRecord, StopRecord and ResetClockOffset clear
 * clockOffset, so the next recorded packet becomes time zero. Each send stamps a per-universe tick
 * that a timer reads when it advertises active universes through universe discovery.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using Haukcode.HighPerfComm;
using Haukcode.sACN;
using Haukcode.Network;
using Haukcode.sACN.Model;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio.StreamIO;

public class AcnStream : BaseStream, IDmxCommunicationSync, IDisposable, IDmxRecorder, IDmxInputTrigger
{
    private readonly ILogger log;

    private readonly SACNClient acnClient;

    /// <summary>
    /// Universes to record. Membership decides the RecordWrite flag, the sequence checks, when the
    /// clock starts and whether the pump forwards a frame to the writer.
    /// </summary>
    private readonly HashSet<int> inputUniverseIds = new();

    /// <summary>
    /// Last sequence number seen per input universe. It is used to find duplicates and gaps and is
    /// cleared by StartRecord.
    /// </summary>
    private readonly Dictionary<int, byte> sequencePerUniverse = new();

    // Statistics about used universes for sending
    private readonly bool[] statUsedUniverseIds = new bool[64000];

    /// <summary>
    /// Triggers grouped by universe id. AddTrigger appends to the list, and the pump and
    /// TransformPacket read it.
    /// </summary>
    private readonly ConcurrentDictionary<int, List<DmxTriggerData>> triggers = new();

    private readonly byte[] macAddress;
    private bool subscribedToSyncOn1;

    /// <summary>
    /// Receive timestamp (ms) of the first recorded packet after a reset. It is subtracted from
    /// later timestamps so a recording starts at zero, and null means the clock waits for the next
    /// input-universe packet.
    /// </summary>
    private double? clockOffset;
    /// <summary>
    /// Set together with a null clockOffset. The pump writes nothing until a frame flagged
    /// SamplingStart clears it, so frames queued earlier with the old offset are not written.
    /// </summary>
    private bool clockIsReset;

    private IStreamOutputProcessor? writer;

    /// <summary>
    /// Gaps in sequence numbers during the current recording; reset by StartRecord and
    /// ResetClockOffset.
    /// </summary>
    private int sequenceErrors = 0;
    /// <summary>
    /// Last sequence number from any input universe. A jump within one universe is not counted as
    /// an error when it follows this value.
    /// </summary>
    private byte? globalSequence = null;

    /// <summary>
    /// Duplicates dropped in the current recording; duplicatePackets keeps the lifetime total.
    /// </summary>
    private int duplicateErrors = 0;

    // Lifetime counters surfaced in statistics
    private long writePumpErrors;
    private long packetsReceived;
    private long duplicatePackets;
    private long receiveStalls;
    private long kernelClockSteps;
    /// <summary>
    /// Supplies the buffers that hold a copy of each received DMX payload.
    /// </summary>
    private readonly System.Buffers.MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;
    private Timer? discoveryTimer;

    // Last send tick per universe, used to advertise the actively sent universes via universe discovery
    private readonly long[] lastSentTickMs = new long[64000];
    private static readonly TimeSpan DiscoveryInterval = TimeSpan.FromSeconds(10);

    // Hand-off queue between the SACNClient receive thread (producer) and the pump
    // thread (consumer). Frames that cannot be enqueued are dropped.
    private readonly ReceiveQueue receiveQueue = new(capacity: 131072);
    /// <summary>
    /// Cancelled only in Dispose, to end the pump's blocking Take and any blocked Enqueue.
    /// </summary>
    private readonly CancellationTokenSource pumpCts = new();
    private System.Threading.Thread? pumpThread;

    // Pool of recycled RawDmxData frames to avoid a per-packet allocation
    private readonly ConcurrentQueue<RawDmxData> framePool = new();
    /// <summary>
    /// Frames returned while the pool already holds this many are not kept and are left to the
    /// garbage collector.
    /// </summary>
    private const int FramePoolCap = 4096;
    /// <summary>
    /// Time of the first SendDmx call, used as the duration in output statistics.
    /// </summary>
    private DateTime? activated;

    // A packet gap at least this long after a continuous stream counts as a receive stall
    private const double ReceiveStallThresholdMS = 200;

    // A gap longer than this starts a new continuous stream; a stall is only
    // reported when the preceding stream lasted at least the minimum duration
    private const double StreamingGapThresholdMS = 100;
    private const double MinimumStreamDurationMS = 500;
    /// <summary>
    /// Receive timestamp of the previous packet, used by the gap supervision in WritePacket.
    /// </summary>
    private double? lastReceiveTimestampMS;
    /// <summary>
    /// Start of the current continuous stream of packets.
    /// </summary>
    private double? streamStartTimestampMS;

    /// <summary>
    /// Throws ArgumentException when no local address is given and none can be found.
    /// </summary>
    public AcnStream(ILoggerFactory loggerFactory, Guid acnSourceId, string acnSourceName, IPAddress localAddress, byte defaultSendPriority, byte[] macAddress, int senderCount = 1, int port = 5568)
    {
        log = loggerFactory.CreateLogger<AcnStream>();

        this.macAddress = macAddress;

        if (localAddress == null)
        {
            (IPAddress? ipAddress, IPAddress? subnetMask, byte[] macAddress) bindAddress = Utils.GetFirstBindAddress();
            // The macAddress argument is replaced only when both an address and a MAC are found.
            if (bindAddress.ipAddress != null && bindAddress.macAddress != null)
            {
                localAddress = bindAddress.ipAddress;
                this.macAddress = bindAddress.macAddress;
            }
        }
        if (localAddress == null)
            throw new ArgumentException("No suitable NIC found");

        DefaultSendPriority = defaultSendPriority;
        // WritePacket becomes the client's receive callback, so everything in it runs on the
        // client's receive side.
        acnClient = new SACNClient(acnSourceId, acnSourceName, localAddress, WritePacket, receiveQueue.Complete, port, senderCount);
        log.LogInformation("sACN output using {SenderCount} sender thread(s)", senderCount);
        log.LogInformation("sACN receive timestamps: {TimestampSource}", acnClient.KernelReceiveTimestampsActive ? "kernel (wire-accurate)" : "user space");
        var errorLogger = new ThrottledErrorLogger(log, "sACN");
        // Client errors go through a throttled logger instead of being logged one by one.
        acnClient.OnError.Subscribe(errorLogger.Log);
        acnClient.OnKernelClockStep.Subscribe(step =>
        {
            // Volatile.Write pairs with the Volatile.Read in GetInputStatistics, which runs on
            // another thread.
            Volatile.Write(ref kernelClockSteps, step.AbsorbedCount);
            KernelClockStepLogger.Log(log, "sACN", step);
        });

        // This check only warns; construction continues with the smaller buffer.
        if (acnClient.ActualReceiveBufferSize.GetValueOrDefault() < 2720000)
            log.LogWarning("Socket receive buffer size is too small, increase to {ReceiveBufferSize:N0}. Actual {ActualReceiveBufferSize:N0}", 2720000, acnClient.ActualReceiveBufferSize);

        // The pump is a background thread, so it does not keep the process alive.
        pumpThread = new Thread(Pump)
        {
            Name = "AcnStream pump",
            IsBackground = true
        };
        pumpThread.Start();

        acnClient.JoinDiscoveryMulticastGroup();
        // The first discovery message goes out after one interval, not immediately.
        discoveryTimer = new Timer(_ => SendUniverseDiscovery(), null, DiscoveryInterval, DiscoveryInterval);
    }

    /// <summary>
    /// Advertises universes sent within the last three discovery intervals (30 s). For example,
    /// with TickCount64 at 100000 the cutoff is 70000: a universe last sent at 75000 is listed, one
    /// sent at 60000 is not.
    /// </summary>
    private void SendUniverseDiscovery()
    {
        try
        {
            var cutoff = Environment.TickCount64 - (long)(DiscoveryInterval.TotalMilliseconds * 3);
            var universeIds = new List<ushort>();
            // The scan starts at 1, so universe 0 is never advertised.
            for (var universeId = 1; universeId < lastSentTickMs.Length; universeId++)
            {
                var lastSent = lastSentTickMs[universeId];
                if (lastSent != 0 && lastSent >= cutoff)
                    universeIds.Add((ushort)universeId);
            }
            // When nothing is active, no discovery packet is sent.
            if (universeIds.Count == 0)
                return;

            // Blocks the timer thread until the send finishes; failures are only logged at debug
            // level so the timer keeps running.
            acnClient.SendUniverseDiscovery(null, universeIds, false).GetAwaiter().GetResult();
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "sACN universe discovery failed");
        }
    }

    /// <summary>
    /// Consumer loop that runs until Take returns false. It handles one frame at a time, so trigger
    /// checks and writes happen in arrival order.
    /// </summary>
    private void Pump()
    {
        while (receiveQueue.Take(out var receiveData, pumpCts.Token))
        {
            try
            {
                // Sync frames carry no data owner, so they skip trigger checks.
                if (receiveData.DataOwner != null && triggers.TryGetValue(receiveData.UniverseId, out var dataTriggers))
                {
                    // Only block when the trigger check did not complete synchronously
                    var checkTask = TriggerChecker.CheckTriggers(receiveData, dataTriggers);
                    // Waiting only for an unfinished task avoids the cost of blocking when the
                    // check finished synchronously.
                    if (!checkTask.IsCompleted)
                        checkTask.GetAwaiter().GetResult();
                }

                // The first frame stamped with the new clock offset ends the reset window.
                if ((receiveData.SubscribeMode & RawDmxData.SubscribeModes.SamplingStart) != 0)
                    clockIsReset = false;

                // Sync frames carry universe 0, so they are written only if 0 is an input
                // universe.
                if (clockOffset != null && !clockIsReset && inputUniverseIds.Contains(receiveData.UniverseId))
                    writer?.WriteDmxData(receiveData);
            }
            catch (Exception e)
            {
                // Logs the first error and every 10000th one; the counter keeps the total.
                var count = Interlocked.Increment(ref writePumpErrors);
                if (count == 1 || count % 10000 == 0)
                    log.LogWarning(e, "Error processing received DMX data (error {ErrorCount}): {Message}", count, e.Message);
            }
            finally
            {
                // Runs even after an error: the payload buffer is released first, then the frame
                // is reset and pooled.
                receiveData.Dispose();
                ReturnFrame(receiveData);
            }
        }
    }

    private RawDmxData RentFrame()
    {
        return framePool.TryDequeue(out var frame) ? frame : RawDmxData.CreateEmpty();
    }

    /// <summary>
    /// Resets the frame before pooling so no payload or flags carry over to its next use.
    /// </summary>
    private void ReturnFrame(RawDmxData frame)
    {
        frame.Reset();
        if (framePool.Count < FramePoolCap)
            framePool.Enqueue(frame);
    }

    /// <summary>
    /// Stall example: last packet at 1000, stream start at 400, new packet at 1250. The gap is 250
    /// (&gt;100 and ≥200) and the stream lasted 600 (≥500), so a stall is counted and the stream
    /// restarts at 1250. A 150 ms gap would only restart the stream.
    /// </summary>
    private Task WritePacket(ReceiveDataPacket receiveData)
    {
        // Stream supervision: a gap longer than the streaming threshold ends the current
        // continuous stream; if the gap is long enough and the stream lasted long enough
        // it is counted as a receive stall and logged while writing to file.
        if (lastReceiveTimestampMS is double lastReceiveTimestamp)
        {
            var gapMS = receiveData.TimestampMS - lastReceiveTimestamp;
            if (gapMS > StreamingGapThresholdMS)
            {
                // With no recorded stream start, this evaluates to 0 and no stall can be counted.
                var streamedMS = lastReceiveTimestamp - (streamStartTimestampMS ?? lastReceiveTimestamp);
                if (gapMS >= ReceiveStallThresholdMS && streamedMS >= MinimumStreamDurationMS)
                {
                    receiveStalls++;
                    if (writer?.IsWritingToFile == true)
                        log.LogWarning("sACN receive stream interrupted: {GapMS:N0} ms gap after {StreamedMS:N0} ms of continuous traffic", gapMS, streamedMS);
                }
                streamStartTimestampMS = receiveData.TimestampMS;
            }
        }
        else
            streamStartTimestampMS = receiveData.TimestampMS;
        // Updated for every packet, including ones TransformPacket later drops.
        lastReceiveTimestampMS = receiveData.TimestampMS;

        var rawDmxData = TransformPacket(receiveData);

        // If the frame cannot be queued, its payload and frame are released here, because the pump
        // will never see it.
        if (rawDmxData is not null && !receiveQueue.Enqueue(rawDmxData, pumpCts.Token))
        {
            rawDmxData.Dispose();
            ReturnFrame(rawDmxData);
        }

        // All work is done synchronously, so the task is already complete.
        return Task.CompletedTask;
    }

    /// <summary>
    /// Returns null for packets with no framing layer, no DMP layer, empty data, a non-zero start
    /// code or a duplicate sequence. Sync packets also return null until a clock offset exists.
    /// </summary>
    private RawDmxData? TransformPacket(ReceiveDataPacket receiveData)
    {
        var framingLayer = receiveData.Packet.RootLayer?.FramingLayer;
        if (framingLayer == null)
            return null;

        // For sACN there are 2 types of data framing layers: sync packets and universe packets
        if (framingLayer is DataFramingLayer universeFrame)
        {
            var dmpLayer = universeFrame.DMPLayer;
            if (dmpLayer == null)
                return null;

            if (dmpLayer.Length < 1)
                return null;

            // Only start code 0 (ordinary DMX levels) is passed on.
            if (dmpLayer.StartCode != 0)
                return null;

            var subscribeMode = RawDmxData.SubscribeModes.None;
            // Counts accepted start-code-0 packets from every universe, including duplicates
            // dropped below.
            Interlocked.Increment(ref packetsReceived);

            // The packet is only recorded to file if the universe is part of the InputUniverseIds
            if (inputUniverseIds.Contains(universeFrame.UniverseId))
            {
                subscribeMode |= RawDmxData.SubscribeModes.RecordWrite;
                if (sequencePerUniverse.TryGetValue(universeFrame.UniverseId, out var previousSequenceId))
                {
                    if (previousSequenceId == universeFrame.SequenceId)
                    {
                        duplicateErrors++;
                        Interlocked.Increment(ref duplicatePackets);
                        return null;
                    }
                    // The byte cast handles wrap-around: previous 255 followed by 0 is in order.
                    // Previous 10 followed by 12 is an error unless the global last sequence was
                    // 11.
                    if ((byte)(previousSequenceId + 1) != universeFrame.SequenceId)
                    {
                        if (globalSequence == null || (byte)(globalSequence + 1) != universeFrame.SequenceId)
                            sequenceErrors++;
                    }
                }
                sequencePerUniverse[universeFrame.UniverseId] = universeFrame.SequenceId;
                globalSequence = universeFrame.SequenceId;

                // Set the synchronization system time if needed using the first received packet
                if (clockOffset == null)
                {
                    // The packet that starts the clock gets timestamp 0 and is flagged
                    // SamplingStart for the pump.
                    clockOffset = receiveData.TimestampMS;
                    subscribeMode |= RawDmxData.SubscribeModes.SamplingStart;
                }
            }

            // Copy the data because the packet itself could be recycled
            var owner = memoryPool.Rent(dmpLayer.Data.Length);
            dmpLayer.Data.Span.CopyTo(owner.Memory.Span);
            var rawDmxData = RentFrame();
            // For a universe that is not an input, clockOffset may still be null, and
            // GetValueOrDefault then leaves the raw timestamp.
            rawDmxData.Initialize(
                Milliseconds.FromMS(receiveData.TimestampMS - clockOffset.GetValueOrDefault()),
                receiveData.Packet.SequenceId,
                universeFrame.UniverseId,
                owner,
                universeFrame.SyncAddress,
                receiveData.Destination,
                universeFrame.Priority,
                StreamPortTypes.sACN,
                receiveData.Destination != null ? IPAddressType.Multicast : IPAddressType.Unicast);
            rawDmxData.SourceName = universeFrame.SourceName;
            rawDmxData.Source = receiveData.Source.Address;
            rawDmxData.AcnSourceId = receiveData.Packet.RootLayer.UUID;
            // TriggerCheck is set only when a trigger on this universe belongs to the monitored
            // trigger instance.
            if (triggers.TryGetValue(rawDmxData.UniverseId, out var dataTriggers) && dataTriggers.Any(x => x.Instance.Id == MonitorInputTriggerId))
                subscribeMode |= RawDmxData.SubscribeModes.TriggerCheck;
            rawDmxData.SubscribeMode = subscribeMode;
            return rawDmxData;
        }

        // For sACN there are 2 types of data framing layers: sync packets and universe packets
        if (framingLayer is SyncFramingLayer syncFrame && clockOffset != null)
        {
            // Sync frames use universe 0, no payload and priority 0, and are ignored until the
            // clock is set.
            var rawDmxData = RentFrame();
            rawDmxData.Initialize(
                Milliseconds.FromMS(receiveData.TimestampMS - clockOffset.GetValueOrDefault()),
                syncFrame.SequenceId,
                0,
                null,
                syncFrame.SyncAddress,
                receiveData.Destination,
                0,
                StreamPortTypes.sACN,
                receiveData.Destination != null ? IPAddressType.Multicast : IPAddressType.Unicast);
            rawDmxData.Source = receiveData.Source.Address;
            rawDmxData.AcnSourceId = receiveData.Packet.RootLayer.UUID;
            return rawDmxData;
        }

        return null;
    }

    public void ClearTriggers()
    {
        // Leaves the multicast groups joined by AddTrigger, then forgets all trigger definitions.
        acnClient.DropAllTriggerUniverses();
        triggers.Clear();
    }

    public void AddTrigger(ITriggerInstance instance, int universeId, int channel, byte threshold, DmxTriggerModes mode)
    {
        // Universe must be 1–63999 and channel 1–512; anything else throws before any state
        // changes.
        if (universeId < 1 || universeId > 63999)
            throw new ArgumentOutOfRangeException(nameof(universeId), "UniverseId must be between 1 and 63999");
        if (channel < 1 || channel > 512)
            throw new ArgumentOutOfRangeException(nameof(channel), "Channel must be between 1 and 512");
        if (!triggers.TryGetValue(universeId, out var list))
        {
            list = [];
            triggers.TryAdd(universeId, list);
        }
        list.Add(new DmxTriggerData(instance, channel, threshold, mode));
        // Joining for a trigger means its packets arrive even when the universe is not recorded.
        acnClient.JoinDMXUniverseForTrigger((ushort)universeId);
    }

    public bool RecordWritingSuspended { get; set; }

    /// <summary>
    /// Calls StopRecord first so any earlier writer is completed before the counters and the clock
    /// are reset.
    /// </summary>
    public void StartRecord(IStreamOutputProcessor writer)
    {
        StopRecord();
        log.LogInformation("Start record");
        sequencePerUniverse.Clear();
        sequenceErrors = 0;
        duplicateErrors = 0;
        // Force a new sync time stamp to start fresh on the next packet
        clockOffset = null;
        clockIsReset = true;

        var failedJoins = 0;
        SocketException? lastJoinException = null;
        // Each input universe is registered with the writer even if its multicast join fails;
        // failures are counted and logged once afterwards.
        foreach (var universeId in inputUniverseIds)
        {
            writer.AddUniverse(universeId);
            // Explicitly join the multicast group for input universe
            try
            {
                acnClient.JoinDMXUniverse((ushort)universeId);
            }
            catch (SocketException e)
            {
                // The affected universe can still arrive unicast
                failedJoins++;
                lastJoinException ??= e;
            }
        }
        if (failedJoins > 0)
            log.LogWarning(lastJoinException, "Failed to join {FailCount} of {TotalCount} multicast groups (kernel IGMP membership cap, net.ipv4.igmp_max_memberships?); the affected universes can only be recorded from unicast input", failedJoins, inputUniverseIds.Count);

        // Always subscribe to sync on universe 1
        if (!inputUniverseIds.Contains(1))
        {
            try
            {
                // Universe 1 is joined for sync packets only when it is not already an input; the
                // flag tells StopRecord to leave it again.
                acnClient.JoinDMXUniverse(1);
                subscribedToSyncOn1 = true;
            }
            catch (SocketException e)
            {
                log.LogWarning(e, "Failed to join multicast group for sync universe 1");
            }
        }

        // The writer is assigned last, after the universes are registered and the clock is reset.
        this.writer = writer;
    }

    public void StopRecord()
    {
        // Stopping a recording also turns off trigger monitoring.
        MonitorInputTriggerId = null;
        acnClient.DropAllInputUniverses();

        // Drop the sync universe only if it was joined for recording (not for input/monitor subscriptions)
        if (!inputUniverseIds.Contains(1) && subscribedToSyncOn1)
        {
            acnClient.DropDMXUniverse(1);
            subscribedToSyncOn1 = false;
        }

        // Returns early when no writer exists and input universes are set. With no input universes
        // it continues and logs the counts even without a writer.
        if (writer is null && inputUniverseIds.Count != 0)
            return;

        var stopWriter = writer;
        // The writer will be nullified so that no more data will be written
        writer = null;

        log.LogInformation("Stop record, seq errors: {SeqErrors}   Dup: {DupPackets}   Timestamps: {TimestampSource}", sequenceErrors, duplicateErrors,
            acnClient.KernelReceiveTimestampsObserved ? "kernel (wire-accurate)" : "user space");
        foreach (var universeId in inputUniverseIds)
            stopWriter?.CompleteUniverse(universeId);
    }

    public override Task SendDmx(Milliseconds timestampMS, IPAddress? destination, int universeIdOrSubPort, ReadOnlyMemory<byte> dmxData, OutputFrameTypes outputFrameType,
        DmxDebugData? debugData = null, byte? priority = null, int syncAddress = 0, OutputProtocols? protocol = null)
    {
        var keepAlive = (outputFrameType & OutputFrameTypes.TypeMask) == OutputFrameTypes.KeepAlive;
        // The unsigned cast rejects negative ids as well as ids ≥ 64000; for example, -1 becomes
        // 4294967295 and is skipped.
        if ((uint)universeIdOrSubPort < (uint)statUsedUniverseIds.Length)
        {
            statUsedUniverseIds[universeIdOrSubPort] = true;
            // KeepAlive frames leave the tick cold so discovery only advertises
            // streams that carry fresh DMX.
            lastSentTickMs[universeIdOrSubPort] = keepAlive ? 0 : Environment.TickCount64;
        }

        if (!activated.HasValue)
            activated = DateTime.UtcNow;
        try
        {
            // Sends with the given priority or DefaultSendPriority. A SocketException is logged
            // and then rethrown to the caller.
            return acnClient.SendDmxData(destination, (ushort)universeIdOrSubPort, dmxData, priority ?? DefaultSendPriority, (ushort)syncAddress, 0,
                outputFrameType.HasFlag(OutputFrameTypes.PreviewData), keepAlive, reorder: false, blocking: true);
        }
        catch (SocketException e)
        {
            log.LogWarning(e, "Error sending DMX data to {Address}: {Message}", destination, e.Message);
            throw;
        }
    }

    public Task SendSync(Milliseconds timestampMS, IPAddress? destination, int syncAddress, OutputProtocols? protocol = null)
    {
        return acnClient.SendSync(destination, (ushort)syncAddress);
    }

    #region IDisposable

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// The timer is disposed first so discovery does not send through a disposed client. The pump
    /// then gets 5 s to drain its queue, and only after that is it cancelled and given 1 s more.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (disposing)
        {
            discoveryTimer?.Dispose();
            acnClient.DropDiscoveryMulticastGroup();
            acnClient.Dispose();
            if (pumpThread?.Join(5000) == false)
            {
                // Pump is still working through a backlog; give it a brief grace via cancellation.
                pumpCts.Cancel();
                pumpThread.Join(1000);
            }
            pumpThread = null;
            receiveQueue.Dispose();
            pumpCts.Dispose();
        }
    }

    #endregion

    /// <summary>
    /// Like StartRecord, this makes the next recorded packet the new time zero and clears the error
    /// counts, but it keeps the writer and the group memberships.
    /// </summary>
    public void ResetClockOffset()
    {
        // The next received packet resets the sync time stamp
        clockOffset = null;
        clockIsReset = true;
        sequenceErrors = 0;
        duplicateErrors = 0;
    }

    /// <summary>
    /// Only replaces the set; multicast groups for these universes are joined in StartRecord.
    /// </summary>
    public void SetInputUniverseIds(IEnumerable<int> universeIds)
    {
        inputUniverseIds.Clear();
        foreach (var universeId in universeIds)
            inputUniverseIds.Add(universeId);
    }

    /// <summary>
    /// Iterates the flags by reference, so a reset clears them in place while counting.
    /// </summary>
    public Contract.SendStatistics GetOutputStatistics(bool reset)
    {
        var sendStatistics = acnClient.GetSendStatistics(reset);

        // Count the used universes and reset them if reset is true
        var usedUniverses = 0;
        foreach (ref var usedUniverseId in statUsedUniverseIds.AsSpan())
        {
            if (usedUniverseId)
            {
                usedUniverses++;
                if (reset)
                    usedUniverseId = false;
            }
        }

        return Statistics.GetSendStatistics(sendStatistics, usedUniverses, activated.HasValue ? DateTime.UtcNow - activated.Value : default);
    }

    public Contract.ReceiveStatistics GetInputStatistics()
    {
        var receiveStatistics = acnClient.GetReceiveStatistics();
        return new Contract.ReceiveStatistics
        {
            SequenceErrors = sequenceErrors,
            ObjectsInQueue1 = receiveStatistics.ObjectsInQueue1,
            ObjectsInQueue2 = receiveQueue.Count,
            PacketsReceived = Volatile.Read(ref packetsReceived),
            DuplicatePackets = Volatile.Read(ref duplicatePackets),
            KernelClockSteps = Volatile.Read(ref kernelClockSteps),
            ReceiveStalls = Volatile.Read(ref receiveStalls)
        };
    }

    public string GetOutputKey(StreamOutputKeyParameters portConfig)
    {
        // For example, universe 5 with a null destination gives "sACN::5".
        return $"{PortType}:{portConfig.Destination}:{portConfig.UniverseId}";
    }

    public Task TestPort()
    {
        // Send a universe discovery message with an empty universe list
        return acnClient.SendUniverseDiscovery(null, [], true);
    }

    #region IDmxCommunication

    public bool Operational => acnClient.IsOperational;

    /// <summary>
    /// Identifies the port by the client's local UDP port.
    /// </summary>
    public string PortId => $"sACN:{acnClient.LocalEndPoint.Port}";

    /// <summary>
    /// Formats each MAC byte as two uppercase hex digits, separated by colons.
    /// </summary>
    public string DeviceId => string.Join(":", macAddress.Select(x => x.ToString("X2")));

    public int? SubPortCount => null;

    public byte DefaultSendPriority { get; set; }

    public string Manufacturer => "DMX Core";

    public string? Model => "sACN";

    public bool InputActive { get; set; }

    public string Name => "sACN/E1.31";

    public bool SupportsSendPriority => true;

    /// <summary>
    /// Null until a recorded packet sets the clock; after that it is the client's current receive
    /// clock relative to the recording start.
    /// </summary>
    public Milliseconds? ReceiveClockMS => clockOffset == null ? null : Milliseconds.FromMS(acnClient.ReceiveClock - clockOffset.Value);

    public StreamPortTypes PortType => StreamPortTypes.sACN;

    public bool SupportsUniverseId => true;

    /// <summary>Trigger instance id whose universes are flagged for trigger checking; null while none is active</summary>
    public int? MonitorInputTriggerId { get; set; }

    public bool AlwaysSendSync => false;

    #endregion
}
