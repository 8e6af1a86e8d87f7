/*
 * Bridges a Sig-Net client to the DMX stream contracts: it sends levels per universe and turns
 * received Sig-Net data into timestamped frames for recording and input triggers. On receive, the
 * client is given WritePacket as its data callback. WritePacket tracks gaps in traffic, converts
 * each packet into a pooled RawDmxData frame through TransformPacket and queues it on
 * receiveQueue. A dedicated background pump thread takes frames from that queue, runs triggers,
 * hands input-universe frames to the active writer once a clock offset exists, then disposes and
 * recycles each frame. Output universe lists are staged by SetOutputUniverseIds and applied lazily
 * under deviceInfoLock, which rebuilds the advertised device info.
 */
using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;
using JalneTec.WelvaLio.Contract;
using Haukcode.SigNet;
using Haukcode.SigNet.Keys;
using Haukcode.SigNet.Model;

namespace JalneTec.WelvaLio.StreamIO
{
    public class SigNetStream : BaseStream, IDmxCommunicationSync, IDmxRecorder, IDmxInputTrigger, IOutputUniverseAware
    {
        private readonly ILogger                                                 log;
        private readonly HashSet<int>                                            inputUniverseIds = new HashSet<int>();
        private readonly Haukcode.SigNet.SigNetClient                            signetClient;
        private readonly Haukcode.SigNet.SigNetDeviceInfo                        baseDeviceInfo;
        private readonly object                                                  deviceInfoLock = new object();
        /// <summary>
        /// Currently advertised output universes, always distinct, sorted and within 1..63999 when
        /// set through SetOutputUniverseIds; replaced only inside ApplyPendingOutputUniverses.
        /// </summary>
        private          int[]                                                   outputUniverseIds = Array.Empty<int>();
        /// <summary>
        /// Staged output list written by SetOutputUniverseIds and atomically taken by
        /// ApplyPendingOutputUniverses; null means nothing is waiting to be applied.
        /// </summary>
        private          int[]?                                                  pendingOutputUniverseIds;
        /// <summary>
        /// Receive timestamp of the first input-universe packet after a reset; subtracted from
        /// every frame timestamp so a recording starts at zero. Null until that packet arrives.
        /// </summary>
        private          double?                                                 clockOffset;
        /// <summary>
        /// Set by StartRecord and ResetClockOffset; while true the pump writes nothing to the
        /// writer, and only a frame flagged SourceChanged clears it.
        /// </summary>
        private          bool                                                    clockIsReset;
        private          IStreamOutputProcessor?                                 writer;
        private readonly MemoryPool<byte>                                        memoryPool       = FixedSizeMemoryPool.DmxBuffers;
        /// <summary>
        /// Last sequence number seen per sender and input universe; used to count packets that do
        /// not follow their predecessor by exactly one.
        /// </summary>
        private readonly Dictionary<(ulong senderId, int universeId), uint>      sequencePerLane  = new Dictionary<(ulong senderId, int universeId), uint>();
        /// <summary>
        /// Cache of the derived source Guid and display name per sender Tuid value, filled on first
        /// sight by GetSourceIdentity.
        /// </summary>
        private readonly Dictionary<ulong, (Guid sourceId, string name)>         sourceIdentities = new Dictionary<ulong, (Guid sourceId, string name)>();
        private readonly byte[]                                                  macAddress;
        private          int                                                     sequenceErrors;
        private          long                                                    writePumpErrors;
        /// <summary>
        /// One flag per universe index 0..63999, set by SendDmx and counted, then optionally
        /// cleared, by GetOutputStatistics.
        /// </summary>
        private readonly bool[]                                                  statUsedUniverseIds = new bool[64000];
        private readonly ConcurrentDictionary<int, List<DmxTriggerData>>         triggers = new ConcurrentDictionary<int, List<DmxTriggerData>>();
        private readonly ReceiveQueue                                            receiveQueue = new ReceiveQueue(131072);
        private readonly CancellationTokenSource                                 pumpCts = new CancellationTokenSource();
        private          Thread?                                                 pumpThread;
        /// <summary>
        /// Recycled RawDmxData frames shared by the receive callback and the pump; ReturnFrame
        /// keeps at most about FramePoolCap of them and lets the rest be collected.
        /// </summary>
        private readonly ConcurrentQueue<RawDmxData>                             framePool = new ConcurrentQueue<RawDmxData>();
        private          DateTime?                                               activated;
        private          long                                                    packetsReceived;
        private          long                                                    kernelClockSteps;
        /// <summary>
        /// Gap and duration limits for WritePacket: a gap over 100 ms starts a new stream run, and
        /// a warning needs a gap of at least 200 ms after at least 500 ms of traffic.
        /// </summary>
        private const    double                                                  ReceiveStallThresholdMS = 200.0;
        private const    double                                                  StreamingGapThresholdMS = 100.0;
        private const    double                                                  MinimumStreamDurationMS = 500.0;
        private          double?                                                 lastReceiveTimestampMS;
        private const    int                                                     FramePoolCap = 4096;
        public   const   int                                                     DefaultReplayTableCapacity = 8192;
        private          double?                                                 streamStartTimestampMS;

        /// <summary>
        /// When localAddress is null, the first bind address and its MAC replace the given values;
        /// if none is found the constructor throws. The second callback passed to the client
        /// completes receiveQueue.
        /// </summary>
        public SigNetStream (ILoggerFactory loggerFactory, SigNetKeys keys, Tuid tuid, SigNetDeviceInfo deviceInfo, ISessionIdStore sessionIdStore, IPAddress? localAddress, byte defaultSendPriority, byte[] macAddress, string scope = "local", int senderCount = 1, int port = 5683, int replayTableCapacity = DefaultReplayTableCapacity)
        {
            log = loggerFactory.CreateLogger<SigNetStream>();
            this.macAddress = macAddress;
            if (localAddress == null)
            {
                var (firstLocalAddress, _, MacAddress) = Haukcode.Network.Utils.GetFirstBindAddress();
                if (firstLocalAddress != null && MacAddress != null)
                {
                    localAddress  = firstLocalAddress;
                    this.macAddress = MacAddress;
                }
            }
            if (localAddress == null)
                throw new ArgumentException("No suitable NIC found");

            DefaultSendPriority = defaultSendPriority;
            baseDeviceInfo = deviceInfo;
            // Device info is built here from the initial empty universe lists; later changes go
            // through SetInputUniverseIds or ApplyPendingOutputUniverses.
            signetClient = new Haukcode.SigNet.SigNetClient(keys, tuid, BuildDeviceInfo(), sessionIdStore, localAddress, WritePacket, () => receiveQueue.Complete(), scope: scope, port: port, senderCount: senderCount, replayTableCapacity: replayTableCapacity);
            log.LogInformation("Sig-Net {Tuid} on scope '{Scope}', session {SessionId}, {SenderCount} sender thread(s)", tuid, scope, signetClient.SessionId, senderCount);
            log.LogInformation("Sig-Net receive timestamps: {TimestampSource}", signetClient.KernelReceiveTimestampsActive ? "kernel (wire-accurate)" : "user space");
            var throttledSignetErrorLogger = new ThrottledErrorLogger(log, "Sig-Net");
            signetClient.OnError.Subscribe(throttledSignetErrorLogger.Log);
            // Stores the absorbed step count so GetInputStatistics can report it from another
            // thread.
            signetClient.OnKernelClockStep.Subscribe(step =>
            {
                Volatile.Write(ref kernelClockSteps, step.AbsorbedCount);
                KernelClockStepLogger.Log(log, "Sig-Net", step);
            });
            signetClient.OnSecurityEvent.Subscribe(securityEvent =>
            {
                // Logs the first event of each kind and then every 1000th, so a flood of events
                // does not flood the log.
                if (securityEvent.Count == 1 || securityEvent.Count % 1000 == 0)
                    log.LogWarning("Sig-Net security event {Code} from {Source} ({Count} so far)", securityEvent.Code, securityEvent.SourceAddress, securityEvent.Count);
            });
            signetClient.OnUniverseLost.Subscribe(lost => log.LogInformation("Sig-Net universe {UniverseId} lost from {SenderId}", lost.Universe, lost.SenderId));

            // A null buffer size counts as 0, so an unknown size also triggers the warning below
            // 2,720,000.
            if ((signetClient.ActualReceiveBufferSize ?? 0) < 2720000)
                log.LogWarning("Socket receive buffer size is too small, increase to {ReceiveBufferSize:N0}. Actual {ActualReceiveBufferSize:N0}", 2720000, signetClient.ActualReceiveBufferSize);

            // Background thread so it never keeps the process alive; it runs until
            // receiveQueue.Take returns false.
            pumpThread = new Thread(Pump) { Name = "SigNetStream pump", IsBackground = true };
            pumpThread.Start();
        }

        /// <summary>
        /// Builds a stable 16-byte Guid: the 10 ASCII bytes of "Sig-Net-ID" followed by the Tuid
        /// written into the remaining six bytes, so the same Tuid always yields the same Guid.
        /// </summary>
        public static Guid GetSourceId(Tuid tuid)
        {
            Span<byte> identity = stackalloc byte[16];
            "Sig-Net-ID"u8.CopyTo(identity);
            tuid.WriteTo(identity.Slice(10));
            return new Guid(identity);
        }

        /// <summary>
        /// Copies baseDeviceInfo with both Source and Sink roles and replaces its endpoints:
        /// outputs in stored order, then input universes sorted. Callers after construction hold
        /// deviceInfoLock.
        /// </summary>
        private SigNetDeviceInfo BuildDeviceInfo()
        {
            var outputEndpoints = outputUniverseIds.Select(universeId => SigNetEndpointInfo.Output((ushort)universeId, $"Output {universeId}"));
            var inputEndpoints  = inputUniverseIds.Order().Select(universeId => SigNetEndpointInfo.Input((ushort)universeId, $"Input {universeId}"));
            var deviceInfo      = baseDeviceInfo with { Roles = SigNetRoles.Source | SigNetRoles.Sink };
            deviceInfo.Endpoints = new List<SigNetEndpointInfo>().Concat(outputEndpoints).Concat(inputEndpoints).ToList();
            return deviceInfo;
        }

        public SigNetEndpointTable Endpoints => signetClient.Endpoints;

        #region IOutputUniverseAware

        public void SetOutputUniverseIds(IEnumerable<int> universeIds)
        {
            // Drops ids outside 1..63999, removes duplicates and sorts; for example {5, 0, 3, 5,
            // 70000} becomes [3, 5]. The list only takes effect on the next send or statistics
            // call.
            var newOutputUniverseIds = universeIds.Where(x => x >= 1 && x <= 63999).Distinct().Order().ToArray();
            Volatile.Write(ref pendingOutputUniverseIds, newOutputUniverseIds);
        }

        private void ApplyPendingOutputUniverses()
        {
            // Exchange both reads and clears the staged array, so each staged list is applied at
            // most once even with concurrent callers.
            var universeIds = Interlocked.Exchange(ref pendingOutputUniverseIds, null);
            if (universeIds == null)
                return;
            lock (deviceInfoLock)
            {
                // An unchanged list returns early, so the client's device info is not reassigned
                // needlessly.
                if (universeIds.AsSpan().SequenceEqual(outputUniverseIds))
                    return;
                outputUniverseIds      = universeIds;
                signetClient.DeviceInfo = BuildDeviceInfo();
            }
        }

        #endregion

        private void Pump()
        {
            while (receiveQueue.Take(out var receiveData, pumpCts.Token))
            {
                try
                {
                    // Triggers are checked synchronously on the pump thread, and only for frames
                    // that own a data buffer.
                    if (receiveData.DataOwner != null && triggers.TryGetValue(receiveData.UniverseId, out var universeTriggers))
                        TriggerChecker.CheckTriggers(receiveData, universeTriggers).GetAwaiter().GetResult();

                    // TransformPacket sets SourceChanged on the first input packet after a reset;
                    // seeing it ends the reset state so writing can begin.
                    if ((receiveData.SubscribeMode & RawDmxData.SubscribeModes.SourceChanged) != 0)
                        clockIsReset = false;
                    // Only input universes reach the writer, and only once a clock offset exists
                    // and the reset state has been cleared.
                    if (clockOffset != null && !clockIsReset && inputUniverseIds.Contains(receiveData.UniverseId))
                        writer?.WriteDmxData(receiveData);
                }
                catch (Exception ex)
                {
                    // Errors are counted and the pump keeps running; only the first error and
                    // every 10000th are logged.
                    writePumpErrors++;
                    if (writePumpErrors == 1 || writePumpErrors % 10000 == 0)
                        log.LogWarning(ex, "Error processing received DMX data (error {ErrorCount}): {Message}", writePumpErrors, ex.Message);
                }
                finally
                {
                    // Runs for every taken frame, even when a trigger or the writer throws, so
                    // frames always go back to the pool.
                    receiveData.Dispose();
                    ReturnFrame(receiveData);
                }
            }
        }

        private RawDmxData RentFrame()
        {
            return framePool.TryDequeue(out var frame) ? frame : RawDmxData.CreateEmpty();
        }

        private void ReturnFrame(RawDmxData frame)
        {
            // Frames are reset before pooling; once the pool holds FramePoolCap frames, further
            // returns are dropped.
            frame.Reset();
            if (framePool.Count < FramePoolCap)
                framePool.Enqueue(frame);
        }

        private Task WritePacket(ReceiveDataPacket receiveData)
        {
            // Only data packets become frames; other kinds are ignored.
            if (receiveData.Kind != ReceiveDataKind.Data)
                return Task.CompletedTask;

            // Tracks continuous runs of traffic. Example: stream start 200, last packet 1000, new
            // packet 1250 gives a 250 ms gap and an 800 ms run, so with a file being written a
            // warning is logged, and the run restarts at 1250.
            if (lastReceiveTimestampMS != null)
            {
                var gapMS = receiveData.TimestampMS - lastReceiveTimestampMS.Value;
                if (gapMS > StreamingGapThresholdMS)
                {
                    var streamStatedMS = lastReceiveTimestampMS.Value - (streamStartTimestampMS ?? lastReceiveTimestampMS.Value);
                    if ((writer?.IsWritingToFile ?? false) && gapMS >= ReceiveStallThresholdMS && streamStatedMS >= MinimumStreamDurationMS)
                        log.LogWarning("Sig-Net receive stream interrupted: {GapMS:N0} ms gap after {StreamedMS:N0} ms of continuous traffic", gapMS, streamStatedMS);
                    streamStartTimestampMS = receiveData.TimestampMS;
                }
            }
            else
            {
                streamStartTimestampMS = receiveData.TimestampMS;
            }
            lastReceiveTimestampMS = receiveData.TimestampMS;

            var rawDmxData = TransformPacket(receiveData);
            // If the queue refuses the frame, the pump will never see it, so it is disposed and
            // recycled here instead.
            if (rawDmxData != null && !receiveQueue.Enqueue(rawDmxData, pumpCts.Token))
            {
                rawDmxData.Dispose();
                ReturnFrame(rawDmxData);
            }
            return Task.CompletedTask;
        }

        private RawDmxData? TransformPacket(ReceiveDataPacket receiveData)
        {
            // Packets with no levels produce no frame and are not counted in packetsReceived.
            if (receiveData.Levels.IsEmpty)
                return null;

            var subscribeMode = RawDmxData.SubscribeModes.None;
            var universeId    = receiveData.Universe;
            packetsReceived++;

            if (inputUniverseIds.Contains(universeId))
            {
                subscribeMode |= RawDmxData.SubscribeModes.Input;
                // Assumes a sender id is present on input packets. Example: last sequence 41 and
                // incoming 43 adds one sequence error; the first packet on a lane only records its
                // number.
                var laneKey = (receiveData.SenderId!.Value, universeId);
                if (sequencePerLane.TryGetValue(laneKey, out var lastSequenceNumber) && receiveData.SequenceNumber != lastSequenceNumber + 1)
                    sequenceErrors++;
                sequencePerLane[laneKey] = receiveData.SequenceNumber;

                // The first input packet after a reset fixes the offset at its own timestamp, so
                // its relative time is 0, and is flagged SourceChanged.
                if (clockOffset == null)
                {
                    clockOffset     = receiveData.TimestampMS;
                    subscribeMode  |= RawDmxData.SubscribeModes.SourceChanged;
                }
            }

            // Levels are copied into a rented buffer owned by the frame, so the frame does not
            // keep the packet's memory once this returns.
            var dataOwner    = memoryPool.Rent(receiveData.Levels.Length);
            var levelsMemory = dataOwner.Memory;
            receiveData.Levels.Span.CopyTo(levelsMemory.Span);

            var frame = RentFrame();
            // Timestamps are relative to clockOffset, or raw when no offset exists yet; the
            // address type is IPv6 when there is no destination and IPv4 otherwise.
            frame.Initialize(
                Milliseconds.FromMS(receiveData.TimestampMS - (clockOffset ?? 0)),
                receiveData.SequenceNumber,
                universeId,
                dataOwner,
                0,
                receiveData.Destination,
                receiveData.Priority,
                StreamPortTypes.SigNet,
                receiveData.Destination == null ? IPAddressType.IPv6 : IPAddressType.IPv4);

            var source = GetSourceIdentity(receiveData.SenderId!.Tuid);
            frame.SourceName = source.name;
            frame.Source = receiveData.Source.Address;
            frame.AcnSourceId = source.sourceId;

            // The TriggerCheck flag is set only when this universe has a trigger whose instance id
            // matches MonitorInputTriggerId.
            if (triggers.TryGetValue(universeId, out var universeTriggers) && universeTriggers.Any(x => x.Instance.Id == MonitorInputTriggerId))
                subscribeMode |= RawDmxData.SubscribeModes.TriggerCheck;

            frame.SubscribeMode = subscribeMode;
            return frame;
        }

        /// <summary>
        /// Returns the cached identity for a sender, creating it on first use from GetSourceId and
        /// a name built from the client's transport scheme and the Tuid.
        /// </summary>
        private (Guid sourceId, string name) GetSourceIdentity(Tuid tuid)
        {
            if (!sourceIdentities.TryGetValue(tuid.Value, out var source))
            {
                source = (GetSourceId(tuid), $"{signetClient.TransportScheme} {tuid}");
                sourceIdentities[tuid.Value] = source;
            }
            return source;
        }

        #region IDmxInputTrigger

        public void ClearTriggers()
        {
            signetClient.DropAllTriggerUniverses();
            triggers.Clear();
        }

        /// <summary>
        /// Validates the universe (1..63999) and channel (1..512), appends the trigger to that
        /// universe's list, creating the list on first use, and joins the universe for trigger
        /// reception.
        /// </summary>
        public void AddTrigger(ITriggerInstance instance, int universeId, int channel, byte threshold, DmxTriggerModes mode)
        {
            if (universeId < 1 || universeId > 63999)
                throw new ArgumentOutOfRangeException(nameof(universeId), "UniverseId must be between 1 and 63999");
            if (channel < 1 || channel > 512)
                throw new ArgumentOutOfRangeException(nameof(channel), "Channel must be between 1 and 512");

            if (!triggers.TryGetValue(universeId, out var universeTriggers))
            {
                universeTriggers = new List<DmxTriggerData>();
                triggers.TryAdd(universeId, universeTriggers);
            }
            universeTriggers.Add(new DmxTriggerData(instance, channel, threshold, mode));
            signetClient.JoinUniverseForTrigger((ushort)universeId);
        }

        #endregion

        #region IDmxRecorder

        public bool RecordWritingSuspended { get; set; }

        /// <summary>
        /// StopRecord runs first so any previous writer is completed. Sequence and clock state are
        /// reset and clockIsReset is set, so nothing is written until a fresh SourceChanged frame
        /// arrives.
        /// </summary>
        public void StartRecord(IStreamOutputProcessor writer)
        {
            StopRecord();
            log.LogInformation("Start record");
            sequencePerLane.Clear();
            sequenceErrors = 0;
            clockOffset    = null;
            clockIsReset   = true;

            var failCount = 0;
            Exception?      lastException = null;
            // Every input universe is registered with the writer even when its join fails; join
            // failures are counted and reported once with the first exception.
            foreach (var universeNumber in inputUniverseIds)
            {
                writer.AddUniverse(universeNumber);
                try
                {
                    signetClient.JoinUniverse((ushort)universeNumber);
                }
                catch (SocketException ex)
                {
                    failCount++;
                    lastException ??= ex;
                }
            }
            if (failCount > 0)
                log.LogWarning(lastException, "Failed to join {FailCount} of {TotalCount} multicast groups; the affected universes can only be recorded from unicast input", failCount, inputUniverseIds.Count);
            // The writer is published last, after its universes are registered.
            this.writer = writer;
        }

        /// <summary>
        /// Clears the monitor trigger id and drops input universes. It then returns early when
        /// there is no writer and input universes exist; otherwise it clears the writer, logs
        /// sequence errors and completes each universe on the previous writer.
        /// </summary>
        public void StopRecord()
        {
            MonitorInputTriggerId = null;
            signetClient.DropAllInputUniverses();
            var localWriter = writer;
            if (localWriter == null && inputUniverseIds.Count != 0)
                return;
            writer = null;
            log.LogInformation("Stop record, seq errors: {SeqErrors}   Timestamps: {TimestampSource}", sequenceErrors, signetClient.KernelReceiveTimestampsObserved ? "kernel (wire-accurate)" : "user space");
            foreach (var universeNumber in inputUniverseIds)
                localWriter?.CompleteUniverse(universeNumber);
        }

        #endregion

        #region IDmxCommunication

        public override Task SendDmx(Milliseconds timestampMS, IPAddress? destination, int universeIdOrSubPort, ReadOnlyMemory<byte> dmxData, OutputFrameTypes outputFrameType, DmxDebugData? debugData = null, byte? priority = null, int syncAddress = 0, OutputProtocols? protocol = null)
        {
            // The unsigned comparison also rejects negative ids, so only 0..63999 are flagged. The
            // activated time is set on the first send only.
            if ((uint)universeIdOrSubPort < (uint)statUsedUniverseIds.Length)
                statUsedUniverseIds[universeIdOrSubPort] = true;
            activated ??= DateTime.UtcNow;

            // Stop frames tell the client to stop the universe instead of sending levels; empty
            // level data is ignored.
            if ((outputFrameType & OutputFrameTypes.TypeMask) == OutputFrameTypes.Stop)
            {
                signetClient.StopUniverse((ushort)universeIdOrSubPort);
                return Task.CompletedTask;
            }
            if (dmxData.IsEmpty)
                return Task.CompletedTask;

            // Staged output universes are applied before sending, so the advertised endpoints
            // follow the latest list.
            ApplyPendingOutputUniverses();
            try
            {
                // The Force flag of the frame type is passed on; a SocketException is logged with
                // its destination and rethrown.
                return signetClient.SendLevels((ushort)universeIdOrSubPort, dmxData, priority ?? DefaultSendPriority, destination, outputFrameType.HasFlag(OutputFrameTypes.Force));
            }
            catch (SocketException ex)
            {
                log.LogWarning(ex, "Error sending DMX data to {Address}: {Message}", destination, ex.Message);
                throw;
            }
        }

        public Task SendSync(Milliseconds timestampMS, IPAddress? destination, int syncAddress, OutputProtocols? protocol = null)
        {
            return signetClient.SendSync(destination);
        }

        public override void OutputStopped()
        {
            base.OutputStopped();
            signetClient.StopAllUniverses();
        }

        #endregion

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Stopping universes is best effort and only logged on failure. The client is disposed,
        /// then the pump gets 5 s to finish; if it is still running, the token is cancelled and it
        /// gets 1 s more before the queue and token source are disposed.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    signetClient.StopAllUniverses();
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Sig-Net universe leave on shutdown failed");
                }
                signetClient.Dispose();
                if (pumpThread?.Join(5000) == false)
                {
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
        /// Same reset as StartRecord, except the per-lane sequence history is kept.
        /// </summary>
        public void ResetClockOffset()
        {
            clockOffset     = null;
            clockIsReset    = true;
            sequenceErrors  = 0;
        }

        /// <summary>
        /// Replaces the input set as given, without range filtering, and republishes device info
        /// under deviceInfoLock.
        /// </summary>
        public void SetInputUniverseIds(IEnumerable<int> universeIds)
        {
            inputUniverseIds.Clear();
            foreach (var universeId in universeIds)
                inputUniverseIds.Add(universeId);
            lock (deviceInfoLock)
                signetClient.DeviceInfo = BuildDeviceInfo();
        }

        /// <summary>
        /// Applies staged outputs, counts universes sent to since the last reset, clearing their
        /// flags when reset is true, and reports the time since the first send, or zero before any
        /// send.
        /// </summary>
        public SendStatistics GetOutputStatistics(bool reset)
        {
            ApplyPendingOutputUniverses();
            var umpStatistics = signetClient.GetSendStatistics(reset);
            var countUsed     = 0;
            for (var i = 0; i < statUsedUniverseIds.Length; i++)
            {
                if (statUsedUniverseIds[i])
                {
                    countUsed++;
                    if (reset)
                        statUsedUniverseIds[i] = false;
                }
            }
            return Statistics.GetSendStatistics(umpStatistics, countUsed, activated != null ? DateTime.UtcNow - activated.Value : TimeSpan.Zero);
        }

        /// <summary>
        /// ObjectsInQueue2 is the number of frames still waiting for the pump.
        /// </summary>
        public ReceiveStatistics GetInputStatistics()
        {
            var umpStatistics = signetClient.GetReceiveStatistics();
            return new ReceiveStatistics
            {
                SequenceErrors  = sequenceErrors,
                ObjectsInQueue1 = umpStatistics.ObjectsInQueue1,
                ObjectsInQueue2 = receiveQueue.Count,
                PacketsReceived = Volatile.Read(ref packetsReceived),
                KernelClockSteps = Volatile.Read(ref kernelClockSteps),
            };
        }

        /// <summary>
        /// Key format is PortType, destination and universe id joined by colons.
        /// </summary>
        public string GetOutputKey(StreamOutputKeyParameters portConfig)
        {
            return $"{PortType}:{portConfig.Destination}:{portConfig.UniverseId}";
        }

        public Task TestPort() => Task.CompletedTask;

        public bool Operational => signetClient.IsOperational;

        public string PortId => $"SigNet:{signetClient.LocalEndPoint.Port}";

        /// <summary>
        /// Formats the MAC as uppercase hex pairs joined by colons; for example bytes 0x0A and 0x1B
        /// give "0A:1B".
        /// </summary>
        public string DeviceId => string.Join(":", macAddress.Select(x => x.ToString("X2")));

        public int? SubPortCount => null;

        public byte DefaultSendPriority { get; set; }

        public string Manufacturer => "DMX Core";

        public string Model => "Sig-Net";

        public bool InputActive { get; set; }

        public string Name => "Sig-Net";
        
        public bool SupportsSendPriority => true;

        /// <summary>
        /// The client's receive clock on the same zero base as frame timestamps; null until the
        /// first input packet after a reset sets the offset.
        /// </summary>
        public Milliseconds? ReceiveClockMS => clockOffset != null ? Milliseconds.FromMS(signetClient.ReceiveClock - clockOffset.Value) : null;
        
        public StreamPortTypes PortType => StreamPortTypes.SigNet;
        
        public bool SupportsUniverseId => true ;
        
        public int? MonitorInputTriggerId { get; set; }

        public bool AlwaysSendSync => false;

        public Tuid Tuid => signetClient.Tuid;

        public uint SessionId => signetClient.SessionId;
    }
}
