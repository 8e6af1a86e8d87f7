/*
 * Routes DMX frames, keyed by cosmos id and an optional zone, to registered output adapters
 * through bindings created by AddMapping, and gathers their send statistics. SetOutput registers
 * adapters under increasing instance ids, and each StreamPortOutput binding refers to an adapter
 * by that id. Every mapping change triggers three recomputes: the sync dispatch plan, the
 * routing-loop flags and the per-output universe sets. Inside BeginMappingBatch these are deferred
 * until the outermost batch is disposed. SendDmx, SendBlackout and SendLast all go through
 * InternalSendDmx, which applies blackout masking and keeps the last frame per key for SkipSending
 * and SendLast. LogStatistics, called with a progress clock, pulls per-output statistics, keeps
 * rolling traffic-light windows and publishes NetworkHealth and OutputStatistics values.
 */
using System.Buffers;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Linq;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.Contract.Rdm;
using JalneTec.WelvaLio.StreamIO;
using HdrHistogram;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio;

/// <summary>
/// Mapping and output tables are concurrent dictionaries and are read on the send path without a
/// lock. lockObject guards only the statistics work done in LogStatistics and in the snapshot
/// published by OutputStopped.
/// </summary>
public class OutputManager : IOutputManager, ISchedulerOutputManager
{
    /// <summary>
    /// Last-frame state for one (zone, cosmos id) key. It owns two pooled buffers: SendData, rented
    /// at creation, and MaskedData, rented on the first blackout send for the key. Dispose returns
    /// both to the pool.
    /// </summary>
    public class OutputData : IDisposable
    {
        /// <summary>
        /// Restarted by UpdateOutputData after every stored send. SkipSending reads the resulting
        /// AgeMS and resends unchanged data once it exceeds 1000 ms.
        /// </summary>
        public Stopwatch LastSent;
        public IMemoryOwner<byte> SendData;
        public byte? LastPriority;
        public IMemoryOwner<byte>? MaskedData;
        /// <summary>
        /// The manager's blackoutGeneration as of the last non-cached send for this key. A mismatch
        /// means Blackout changed since then, so the next frame is flagged TransitionToNative.
        /// </summary>
        public int BlackoutGeneration;
        /// <summary>
        /// False until a frame has been copied into SendData. This keeps SkipSending from comparing
        /// against the untouched contents of a freshly rented buffer.
        /// </summary>
        public bool HasData;
        /// <summary>
        /// Whether the stored frame arrived as routed. SendBlackout and SendLast replay with the
        /// same flag, so routing-blocked bindings stay excluded.
        /// </summary>
        public bool Routed;

        public OutputData(IMemoryOwner<byte> sendData)
        {
            LastSent = Stopwatch.StartNew();
            SendData = sendData;
        }

        public double AgeMS => LastSent.Elapsed.TotalMilliseconds;

        public void Dispose()
        {
            SendData.Dispose();
            MaskedData?.Dispose();
        }
    }

    /// <summary>
    /// A running total plus its value at the last report; their difference is the packet count of
    /// one report window. For example, TotalSent 5000 and LastTotalSent 4000 give 1000 packets.
    /// ResetLast then moves the baseline up to 5000.
    /// </summary>
    public class PacketStatistics
    {
        public long TotalSent { get; set; }
        public long LastTotalSent { get; private set; }

        internal void ResetLast()
        {
            LastTotalSent = TotalSent;
        }

    }

    // One entry per (OutputInstance @ Destination) pair of the mapping.
    // Pre-built at mapping time so SendSync never scans across cosmos IDs, zones, or universes per frame.
    private sealed class SyncGroup
    {
        /// <summary>
        /// Bindings are grouped by this instance id together with Destination. A null Destination
        /// forms its own group.
        /// </summary>
        public int OutputInstanceId;
        public IPAddress Destination = null!;
        /// <summary>
        /// Distinct sync addresses of every binding in the group, including bindings that do not
        /// set SendSync themselves.
        /// </summary>
        public int[] SyncAddresses = Array.Empty<int>();
        /// <summary>
        /// True when at least one binding in the group set SendSync. Outputs without AlwaysSendSync
        /// only send sync for groups where this is true.
        /// </summary>
        public bool AnySendSync;
    }

    /// <summary>
    /// Handle returned by BeginMappingBatch. The disposed flag makes a repeated Dispose a no-op, so
    /// each batch lowers mappingBatchDepth exactly once.
    /// </summary>
    private sealed class MappingBatch : IDisposable
    {
        private readonly OutputManager owner;
        private bool disposed;

        public MappingBatch(OutputManager owner)
        {
            this.owner = owner;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            owner.EndMappingBatch();
        }
    }

    /// <summary>
    /// Summed per port type or per output id in PublishSnapshot. CosmosIds collects distinct cosmos
    /// ids so that UniverseCount counts each cosmos id once, however many bindings or zones it has.
    /// </summary>
    private sealed class PacketCountAccumulator
    {
        public int OutputInstanceId;
        public long PacketsWindow;
        public long PacketsTotal;
        public readonly HashSet<int> CosmosIds = new();
    }

    private readonly ILogger log;
    /// <summary>
    /// Held by LogStatistics and by OutputStopped around PublishSnapshot, so the histograms, window
    /// queues, discard totals and lastSnapshotTimestamp are never updated by two calls at once.
    /// </summary>
    private readonly Lock lockObject = new();

    /// <summary>
    /// Has three uses: the number of samples kept in each rolling traffic-light window, the
    /// per-window discard count above which an output turns Red, and the largest per-protocol
    /// cosmos id count that still gets per-universe rows in the snapshot.
    /// </summary>
    private const int NetworkHealthWindowSize = 10;

    /// <summary>
    /// Pre-incremented in SetOutput, so the first registered output gets id 1 and 0 never names an
    /// instance. Ids are not reused after RemoveOutput.
    /// </summary>
    private int outputInstanceId = 0;
    private byte sendPriority;
    private bool routingEnabled;
    private SerialPassthruFunctions serialPassthruFunction;
    private IReadOnlySet<string> configuredSerialDeviceIds = new HashSet<string>();
    /// <summary>
    /// A null zone id is the default zone. Value arrays are copied and replaced on every add, so a
    /// sender iterating one array sees a fixed set of bindings.
    /// </summary>
    private readonly ConcurrentDictionary<(int? zoneId, int cosmosId), StreamPortOutput[]> outputMapPerCosmosId = new();

    private readonly ConcurrentDictionary<int, IDmxCommunication> outputs = new();
    /// <summary>
    /// Entries are created on the first send for a key and survive ClearMapping. Only
    /// DisposeAllOutputs disposes and clears them.
    /// </summary>
    private readonly ConcurrentDictionary<(int? zoneId, int cosmosId), OutputData> outputDataPerCosmosId = new();
    // SyncAddress queue state shared across zones, only consulted when OptimizeSend is set.
    private readonly ConcurrentDictionary<int, bool> syncAddressesNeedSync = new();
    // Pre-built at mapping time; replaced by reference at the end of a mapping batch so SendSync iterates a fixed
    // snapshot instead of the mapping.
    private volatile SyncGroup[] syncDispatchPlan = Array.Empty<SyncGroup>();
    /// <summary>
    /// Every rent from this pool asks for 512 bytes, one DMX universe.
    /// </summary>
    private readonly MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;
    /// <summary>
    /// A zeroed universe used as the payload for SendBlackout and for the demo blackout period.
    /// </summary>
    private readonly byte[] emptyUniverse = new byte[512];

    // Channels held back from blackout masking, per cosmos id. Mask arrays are replaced, never mutated in place, so
    // the send path sees either the old or the new mask (never a half-built mask).
    private readonly ConcurrentDictionary<int, bool[]> blackoutHoldMasks = new();
    /// <summary>
    /// Replaced as a whole by SetBlackoutExemptChannels. Because the field is volatile, the send
    /// path picks up the new dictionary without locking.
    /// </summary>
    private volatile Dictionary<int, bool[]> blackoutExemptChannels = new();

    /// <summary>
    /// inputUniverses keeps the collections as given and is exposed through InputUniverses.
    /// inputUniverseSets holds HashSet copies for fast Contains checks. SetInputUniverses replaces
    /// both fields together.
    /// </summary>
    private IReadOnlyDictionary<StreamPortTypes, IReadOnlyCollection<int>> inputUniverses = new Dictionary<StreamPortTypes, IReadOnlyCollection<int>>();
    private Dictionary<StreamPortTypes, HashSet<int>> inputUniverseSets = new();

    // Outputs currently routing-blocked, logged once per binding so a settings change does not flood the log
    private readonly HashSet<string> loggedRoutingConflicts = new();

    // Read outside the lock in SendDmx.
    private volatile bool blackout;
    /// <summary>
    /// Incremented with Interlocked on every real change of Blackout. Senders read it with
    /// Volatile.Read and compare it with OutputData.BlackoutGeneration.
    /// </summary>
    private int blackoutGeneration;

    // Network adapter addresses for the routing-loop check. Null (the default) means enumerate the local adapters;
    // tests can set it to a fixed set to avoid depending on the host network configuration.
    private IReadOnlyCollection<IPAddress>? localAddresses;

    /// <summary>
    /// Whole-run send-time histograms per port type, logged when LogStatistics runs with final set.
    /// SetOutput drops the entry for the type of each newly registered output, and the age
    /// histograms below are handled the same way.
    /// </summary>
    private readonly Dictionary<StreamPortTypes, HdrHistogram.LongHistogram> sendStatistics = [];
    private readonly Dictionary<StreamPortTypes, LongHistogram> ageStatistics = [];
    private readonly Dictionary<StreamPortTypes, PacketStatistics> packetsStatistics = [];
    private readonly PacketStatistics totalPacketsStatistics = new();
    /// <summary>
    /// Both subjects start with null, so subscribers see null until the first publish.
    /// </summary>
    private readonly ISubjectWithValue<NetworkHealth?> networkHealthSubject = new SubjectWithValue<NetworkHealth?>(null);
    private readonly ISubjectWithValue<OutputStatisticsSnapshot?> outputStatisticsSubject = new SubjectWithValue<OutputStatisticsSnapshot?>(null);
    /// <summary>
    /// Running totals per port type across all windows. Each LogStatistics call adds the per-window
    /// dropped and full-queue sums.
    /// </summary>
    private readonly Dictionary<StreamPortTypes, (long dropped, long fullQueue)> discardTotals = new();
    /// <summary>
    /// Stopwatch timestamp of the previous PublishSnapshot. The value 0 means none yet, and the
    /// first snapshot then reports a one-second window.
    /// </summary>
    private long lastSnapshotTimestamp;
    private Milliseconds reportSendStatisticsPeriodMS;
    /// <summary>
    /// Set by the first window that has histogram data. It is advanced only after the total line
    /// has been reported, so every output in one LogStatistics call measures the same window.
    /// </summary>
    private Milliseconds? lastTotalCapturedStatistics;
    /// <summary>
    /// Remembers the last observed demo blackout state, so entering and leaving the period is
    /// logged once per change.
    /// </summary>
    private bool isInDemoBlackoutPeriod;
    // Nesting depth of open mapping batches; while positive, the recomputes are deferred to the end of the outermost batch.
    private int mappingBatchDepth;

    // Becomes false once SendDmx has sent, true again when the output is stopped.
    private volatile bool outputIdle = true;

    /// <summary>
    /// The queue holds the last lights per port type, and the counts dictionary tracks how many of
    /// each colour are in that queue. Both are updated together, so the counts always describe the
    /// queue contents without rescanning it.
    /// </summary>
    private readonly Dictionary<StreamPortTypes, Queue<TrafficLights>> networkHealthQueue = new();
    private readonly Dictionary<StreamPortTypes, Dictionary<TrafficLights, int>> networkHealthCounts = new();

    /// <summary>
    /// Started at construction; IsInDemoBlackoutPeriod derives its schedule from this elapsed time.
    /// </summary>
    private readonly Stopwatch runtime = Stopwatch.StartNew();
    /// <summary>
    /// Maps each adapter-provided output key to the output id that claimed it. AddMapping rejects a
    /// repeated key as Duplicate, GetOutputStatus checks the values, and ClearMapping empties it.
    /// </summary>
    private readonly ConcurrentDictionary<string, int?> usedOutputKeys = new();
    private readonly Dictionary<int, OutputStatuses> outputStatuses = new();
    /// <summary>
    /// Protocol ids are matched case-insensitively, both here and in SetupVirtualOutput.
    /// </summary>
    private readonly ConcurrentDictionary<string, VirtualProtocolRegistration> virtualProtocols = new(StringComparer.OrdinalIgnoreCase);

    // Sub-ports that lost their mapping while the mapping changed. They are collected during the mapping change (from
    // the removed mappings and from the diff when a batch ends) and only checked when the change is complete, so a port
    // that is still mapped under the same routing program is not stopped for the intermediate state.
    private readonly HashSet<(int outputInstanceId, int subPort)> unmapCheckSubPorts = new();
    /// <summary>
    /// Guards unmapCheckSubPorts. Both ClearMapping and the end of a batch touch that set.
    /// </summary>
    private readonly Lock unmapCheckLock = new();

    // Per output type, the number of consecutive statistics windows which discarded packets (dropped for exceeding the send-queue age cutoff, or rejected because the queue was full).
    private readonly Dictionary<StreamPortTypes, int> consecutiveDropWindows = new();

    // Per output type, when the sustained-drop warning was last logged. The warning is repeated at most once per
    // SustainedDropWarningIntervalMS while the condition lasts.
    private readonly Dictionary<StreamPortTypes, Milliseconds> lastSustainedDropWarningMS = new();
    /// <summary>
    /// Minimum spacing between repeated sustained-drop warnings for one port type.
    /// </summary>
    private static readonly Milliseconds SustainedDropWarningIntervalMS = Milliseconds.FromMS(60_000.0);

    // Number of consecutive windows with discarded packets before the sustained-drop warning is logged.
    private const int SustainedDropWindows = 5;

    /// <summary>
    /// A reportSendStatisticsPeriodMS of zero or less stops the periodic per-output and total debug
    /// lines. They are then written only on a final call.
    /// </summary>
    public OutputManager(ILogger<OutputManager> logger, int reportSendStatisticsPeriodMS = 1000)
    {
        this.log = logger;
        this.reportSendStatisticsPeriodMS = Milliseconds.FromMS(reportSendStatisticsPeriodMS);
    }

    public IObservableWithValue<NetworkHealth?> NetworkHealth => networkHealthSubject.AsObservableWithValue();
    public IObservableWithValue<OutputStatisticsSnapshot?> OutputStatistics => outputStatisticsSubject.AsObservableWithValue();


    /// <summary>
    /// Remembers the currently mapped stoppable sub-ports before clearing, so the next
    /// EndMappingBatch can stop those that were not mapped again. Stopping itself happens only in
    /// EndMappingBatch, not here.
    /// </summary>
    public void ClearMapping()
    {
        RememberMappedSubPorts();

        outputMapPerCosmosId.Clear();
        usedOutputKeys.Clear();
        outputStatuses.Clear();
        // Emptied immediately, so SendSync stops addressing the cleared destinations before any
        // rebuild.
        syncDispatchPlan = Array.Empty<SyncGroup>();
        // Hands every IOutputUniverseAware adapter an empty universe set, since no bindings
        // remain.
        PublishOutputUniverses();
    }

    // Opens a mapping batch: every observable change recompute (routing conflicts, output universes, sync plan) and the
    // publish-heavy scans behind them are deferred until the outermost batch disposes, then run exactly once on the net
    // change. AddMapping may also occur outside a batch.
    public IDisposable BeginMappingBatch()
    {
        // AddMapping reads this depth with Volatile.Read to decide whether to recompute right away
        // or leave the work to the batch end.
        Interlocked.Increment(ref mappingBatchDepth);
        return new MappingBatch(this);
    }

    /// <summary>
    /// Only the call that brings the depth back to zero does the work; nested batches just return.
    /// The sub-port stop runs last, so its diff is taken against the final mapping, after the plan,
    /// routing flags and universes reflect it.
    /// </summary>
    private void EndMappingBatch()
    {
        if (Interlocked.Decrement(ref mappingBatchDepth) > 0)
        {
            return;
        }

        RebuildSyncDispatchPlan();
        RecomputeRoutingConflicts();
        PublishOutputUniverses();
        StopUnmappedSubPorts();
    }

    /// <summary>
    /// Yields a pair only for bindings whose output is still registered and implements
    /// IStopsUnmappedSubPorts. Bindings to removed outputs drop out.
    /// </summary>
    private IEnumerable<(int outputInstanceId, int subPort)> GetMappedStoppableSubPorts()
    {
        return outputMapPerCosmosId.Values.SelectMany(bindings => bindings)
            .Where(binding => outputs.TryGetValue(binding.OutputInstanceId, out var instance) && instance is IStopsUnmappedSubPorts)
            .Select(binding => (outputInstanceId: binding.OutputInstanceId, subPort: binding.SubPort));
    }

    // Called while the old mapping is still in effect: remembers every stoppable sub-port the current mapping uses.
    private void RememberMappedSubPorts()
    {
        using var scope = unmapCheckLock.EnterScope();
        unmapCheckSubPorts.UnionWith(GetMappedStoppableSubPorts());
    }

    // Called when the mapping change is complete: stops every remembered sub-port which is no longer mapped.
    private void StopUnmappedSubPorts()
    {
        // Takes the set difference between the remembered pairs and the pairs mapped now. For
        // example, remembered {(3,1),(3,2)} with only (3,2) still mapped leaves (3,1) to stop. The
        // adapter calls run after the lock is released, and a failure on one port is logged
        // without ending the loop.
        List<(int outputInstanceId, int subPort)> candidates;
        using (unmapCheckLock.EnterScope())
        {
            if (unmapCheckSubPorts.Count == 0)
            {
                return;
            }
            unmapCheckSubPorts.ExceptWith(GetMappedStoppableSubPorts());
            candidates = unmapCheckSubPorts.ToList();
            unmapCheckSubPorts.Clear();
        }

        foreach (var candidate in candidates)
        {
            if (!outputs.TryGetValue(candidate.outputInstanceId, out var output))
            {
                continue;
            }
            if (output is IStopsUnmappedSubPorts stoppable)
            {
                try
                {
                    log.LogDebug("Stopping {OutputName} port {SubPort}, no longer mapped", output.Name, candidate.subPort);
                    stoppable.SubPortUnmapped(candidate.subPort);
                }
                catch (Exception e)
                {
                    log.LogWarning(e, "Failed to stop {OutputName} port {SubPort}: {Message}", output.Name, candidate.subPort, e.Message);
                }
            }
        }
    }

    /// <summary>
    /// Switching this changes the log level of conflict messages, Warning when routing is on and
    /// Debug when off. Clearing the logged keys lets existing conflicts be logged again at the new
    /// level.
    /// </summary>
    public bool RoutingEnabled
    {
        get => routingEnabled;
        set
        {
            if (routingEnabled == value)
            {
                return;
            }
            routingEnabled = value;
            loggedRoutingConflicts.Clear();
            RecomputeRoutingConflicts();
        }
    }

    // Overrides the local adapter addresses used by the routing-loop check; null enumerates the local adapters.
    public IReadOnlyCollection<IPAddress>? LocalAddresses
    {
        get => localAddresses;
        set
        {
            localAddresses = value;
            RecomputeRoutingConflicts();
        }
    }

    // Recomputes for each output binding whether routed data sent to it would loop back into an input we listen on
    // (RoutingBlocked). Called whenever an input registers its universe ids, output mappings change, loop checking or
    // the passthru function changes, or local adapter addresses change.
    public void RecomputeRoutingConflicts()
    {
        HashSet<IPAddress>? ownAddresses = null;
        var inputUniverseSnapshot = inputUniverseSets;
        var passthruSnapshot = SerialPassthruFunction;
        foreach (var bindings in outputMapPerCosmosId.Values)
        {
            foreach (var binding in bindings)
            {
                var blocked = false;
                if (outputs.TryGetValue(binding.OutputInstanceId, out var output))
                {
                    inputUniverseSnapshot.TryGetValue(binding.OutputType, out var receivedUniverses);
                    // Input counts as active only if the bound output is a recorder with
                    // InputActive set and an input universe set exists for the binding's port
                    // type.
                    var inputActive = output is IDmxRecorder recorder && recorder.InputActive && receivedUniverses != null;
                    receivedUniverses ??= new HashSet<int>();
                    switch (binding.OutputType)
                    {
                        case StreamPortTypes.sACN:
                        case StreamPortTypes.ArtNet:
                        case StreamPortTypes.KiNet:
                            // For network protocols, a loop is possible only when we receive the
                            // binding's universe on the same protocol.
                            if (!inputActive || !receivedUniverses.Contains(binding.UniverseId))
                            {
                                break;
                            }
                            // A null destination or a multicast/broadcast group would reach our
                            // own listener, so it is blocked without looking at adapter addresses.
                            if (binding.Destination == null || IsGroupAddress(binding.Destination))
                            {
                                blocked = true;
                            }
                            else
                            {
                                ownAddresses ??= GetOwnAddresses();
                                blocked = ownAddresses.Contains(binding.Destination);
                            }
                            break;
                        case StreamPortTypes.DmxSerial:
                            // Blocked when the port's own input is received, or when the passthru function relays into this port.
                            if (inputActive && receivedUniverses.Contains(binding.SubPort)
                                || (output is IHasPassthru && passthruSnapshot == SerialPassthruFunctions.Send1ToSerial && binding.SubPort == 2)
                                || (output is IHasPassthru && passthruSnapshot == SerialPassthruFunctions.Send1730ToSerial && binding.SubPort == 1))
                            {
                                blocked = true;
                            }
                            break;
                    }
                }
                // Written for every binding. A binding whose output is not registered is reset to
                // false.
                binding.RoutingBlocked = blocked;

                // Identifies the binding for log deduplication; a binding that is no longer
                // blocked has its key removed so a later conflict is logged again.
                var key = $"{binding.OutputType}:{binding.DeviceId}:{binding.PortId}:{binding.UniverseId}/{binding.SubPort}@{binding.Destination}";
                if (blocked)
                {
                    // Logged once per binding until it is no longer blocked.
                    if (loggedRoutingConflicts.Add(key))
                    {
                        log.Log(routingEnabled ? LogLevel.Warning : LogLevel.Debug,
                            "Output {OutputType} universe/port {UniverseId}/{SubPort} @ {Destination} is not routed: its destination is an input we listen on (routing loop)",
                            binding.OutputType, binding.UniverseId, binding.SubPort,
                            binding.Destination?.ToString() ?? (binding.OutputType == StreamPortTypes.KiNet ? "broadcast" : "multicast"));
                    }
                }
                else
                {
                    loggedRoutingConflicts.Remove(key);
                }
            }
        }
    }

    // A multicast or broadcast destination is never a single adapter's address.
    private static bool IsGroupAddress(IPAddress address)
    {
        if (address.Equals(IPAddress.Broadcast) || address.IsIPv6Multicast)
        {
            return true;
        }
        return address.AddressFamily == AddressFamily.InterNetwork && (address.GetAddressBytes()[0] & 0xF0) == 0xE0;
    }

    // The network adapter address set used for the routing-loop check (override or enumerated), for diagnostics and tests.
    public IReadOnlyCollection<IPAddress> ListOwnAddresses() => GetOwnAddresses();

    // Whether any output binding of the cosmos/zone with this output id is RoutingBlocked.
    public bool IsRoutingBlocked(int cosmosId, int outputId, int? zoneId = null)
    {
        // A zone id of null looks up the default zone. An unknown key means no bindings, so the
        // method reports false.
        if (!outputMapPerCosmosId.TryGetValue((zoneId, cosmosId), out var mappings))
        {
            return false;
        }
        foreach (var mapping in mappings)
        {
            if (mapping.OutputId == outputId && mapping.RoutingBlocked)
            {
                return true;
            }
        }
        return false;
    }

    // Our own network addresses, for the routing-loop check: the loopback addresses plus either the configured local
    // address set or the unicast and subnet broadcast addresses of the local network adapters.
    private HashSet<IPAddress> GetOwnAddresses()
    {
        // The loopback addresses are included even when an override set is configured.
        var addresses = new HashSet<IPAddress> { IPAddress.Loopback, IPAddress.IPv6Loopback };
        if (localAddresses != null)
        {
            addresses.UnionWith(localAddresses);
            return addresses;
        }

        // If enumeration fails, the error is logged at Debug and the method returns whatever was
        // collected so far, at least the loopback addresses.
        try
        {
            foreach (var adapter in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (var unicast in adapter.GetIPProperties().UnicastAddresses)
                {
                    addresses.Add(unicast.Address);

                    if (unicast.Address.AddressFamily == AddressFamily.InterNetwork && unicast.IPv4Mask != null)
                    {
                        var address = unicast.Address.GetAddressBytes();
                        var mask = unicast.IPv4Mask.GetAddressBytes();
                        var broadcast = new byte[4];
                        for (var i = 0; i < 4; i++)
                        {
                            broadcast[i] = (byte)(address[i] | ~mask[i]);
                        }
                        addresses.Add(new IPAddress(broadcast));
                    }
                }
            }
        }
        catch (Exception e)
        {
            log.LogDebug(e, "Failed to enumerate local addresses for the routing conflict check: {Message}", e.Message);
        }

        return addresses;
    }

    public bool DemoLicense { get; set; }

    public bool IsInDemoBlackoutPeriod
    {
        get
        {
            if (DemoLicense)
            {
                // Whole elapsed minutes modulo 16. At 47.5 minutes, 47 % 16 = 15, so output is
                // blacked out from minute 47 until minute 48. Minutes 15 and 31 behave the same
                // way.
                return (int)runtime.Elapsed.TotalMinutes % 16 == 15; // one minute of blackout out of every 16 minutes with a demo license
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Returns false and records a status for the output id when no adapter matches, when the
    /// adapter gives no output key, or when that key is already used. On success the binding is
    /// appended to the key's array and the status becomes OK.
    /// </summary>
    public bool AddMapping(int cosmosId,
        StreamPortTypes outputType,
        string portId,
        string deviceId,
        IPAddress? destination,
        int universeId,
        int subPort,
        OutputProtocols? outputProtocol,
        int channelOffset,
        string destinationAddress,
        int? outputId = null,
        int? zoneId = null,
        bool sendSync = false,
        byte? sendPriority = null,
        string? virtualProtocol = null,
        IReadOnlyDictionary<string, string>? options = null)
    {
        log.LogDebug("Added output mapping for cosmos id {CosmosId} with type {OutputType} mapped to universe id {UniverseId}/{SubPort} dest: {Destination}", cosmosId, outputType, universeId, subPort, destination);
        // The debug line above is written before this check, so rejected cosmos ids below 1 still
        // appear in the log.
        ArgumentOutOfRangeException.ThrowIfLessThan(cosmosId, 1);

        // The empty entry stays even if matching fails below, so the key still counts for
        // HasAnyOutput and GetMappedCosmosIds.
        outputMapPerCosmosId.TryAdd((zoneId, cosmosId), Array.Empty<StreamPortOutput>());

        var outputMatch = FindOutputMatch(outputType, portId, deviceId);
        if (outputMatch.Item1 is not { } outputInstanceId || outputMatch.Item2 is not { } outputInstance)
        {
            log.LogDebug("Output type {OutputType} on port {PortId} and device {DeviceId} is not matching any output", outputType, portId, deviceId);

            if (outputId != null)
            {
                SetOutputStatus(outputId.Value, OutputStatuses.NotMatched);
            }
            return false;
        }

        var streamPortOutput = new StreamPortOutput
        {
            OutputId = outputId,
            OutputType = outputType,
            Destination = destination,
            UniverseId = universeId,
            SubPort = subPort,
            PortId = portId,
            DeviceId = deviceId,
            OutputProtocol = outputProtocol,
            VirtualProtocol = virtualProtocol,
            ChannelOffset = channelOffset,
            DestinationAddress = destinationAddress,
            OutputInstanceId = outputInstanceId,
            SendSync = sendSync,
            SendPriority = sendPriority,
            Options = options
        };

        // The adapter builds the uniqueness key from the binding; null means the binding's
        // configuration is not usable on that adapter.
        var outputKey = outputInstance.GetOutputKey(streamPortOutput);
        if (outputKey is null)
        {
            log.LogWarning("Output {OutputType} on {DeviceId}:{PortId} and universe/port {UniverseId}/{SubPort} @ {Destination} has an invalid/unavailable configuration", outputType, deviceId, portId, universeId, subPort, destination);

            if (outputId != null)
            {
                SetOutputStatus(outputId.Value, OutputStatuses.NotMatched);
            }
            return false;
        }

        // Keys are unique across all cosmos ids and zones, so two bindings resolving to the same
        // adapter key cannot coexist anywhere in the mapping.
        if (usedOutputKeys.ContainsKey(outputKey))
        {
            log.LogWarning("Output {OutputType} on {DeviceId}:{PortId} and universe/port {UniverseId}/{SubPort} @ {Destination} has already been mapped. Key={OutputKey}", outputType, deviceId, portId, universeId, subPort, destination, outputKey);
            if (outputId != null)
            {
                SetOutputStatus(outputId.Value, OutputStatuses.Duplicate);
            }
            return false;
        }

        usedOutputKeys.TryAdd(outputKey, outputId);

        // Copy-on-write growth: a new array one element longer replaces the old one, so readers
        // holding the old array are unaffected.
        outputMapPerCosmosId.AddOrUpdate((zoneId, cosmosId),
            (_, cfg) => new[] { cfg },
            (_, existing, cfg) =>
            {
                var grown = new StreamPortOutput[1 + existing.Length];
                existing.AsSpan().CopyTo(grown.AsSpan(0, existing.Length));
                grown[^1] = cfg;
                return grown;
            },
            streamPortOutput);

        // Outside a batch the recomputes run right away. Inside a batch they wait for the
        // outermost dispose. Sub-port stopping is never triggered from here.
        if (Volatile.Read(ref mappingBatchDepth) == 0)
        {
            RebuildSyncDispatchPlan();
            RecomputeRoutingConflicts();
            PublishOutputUniverses();
        }

        // SetOutputStatus keeps a more severe earlier status, so OK does not hide an earlier
        // NotMatched or Duplicate for the same output id.
        if (outputId != null)
        {
            SetOutputStatus(outputId.Value, OutputStatuses.OK);
        }
        return true;
    }

    private void DisposeNonOperationalOutputs()
    {
        // Works on a snapshot list, so entries can be removed while iterating. Bindings to removed
        // ids stay in the mapping and are skipped by the TryGetValue checks on the send paths.
        foreach (var v in outputs.ToList())
        {
            if (!v.Value.Operational)
            {
                log.LogWarning("Output {OutputName} is not operational", v.Value.Name);

                // dispose and remove
                v.Value.Dispose();
                outputs.TryRemove(v.Key, out _);
            }
        }
    }

    /// <summary>
    /// Reading this property has a side effect: if any output is not operational, all such outputs
    /// are disposed and removed.
    /// </summary>
    public bool AllOutputsOperational
    {
        get
        {
            if (outputs.Any(x => !x.Value.Operational))
            {
                DisposeNonOperationalOutputs();
                return false;
            }
            return true;
        }
    }

    public bool AnyOutputReceivingSignal => outputs.Values.OfType<IHasPassthru>().Any(x => x.ReceivingSignal);

    public bool HasAnyOutput => !outputMapPerCosmosId.IsEmpty;

    public byte SendPriority
    {
        get => sendPriority;
        set
        {
            // The new value is pushed to every output registered at the time of the set.
            sendPriority = value;
            foreach (var output in outputs.Values)
            {
                output.DefaultSendPriority = value;
            }
        }
    }
    /// <summary>
    /// Enables two things: SkipSending of unchanged frames and the gating of sync packets through
    /// syncAddressesNeedSync.
    /// </summary>
    public bool OptimizeSend { get; set; }

    public bool Blackout
    {
        get => blackout;
        set
        {
            // Setting the current value again does not bump the generation, so no extra transition
            // frames are sent.
            if (blackout == value)
            {
                return;
            }
            blackout = value;
            Interlocked.Increment(ref blackoutGeneration);
            log.LogInformation("Blackout {State}", value ? "engaged: output masked to zero" : "released: output restored");
        }
    }

    /// <summary>
    /// Mask arrays are stored by reference, so callers must replace an array rather than change it
    /// after passing it in.
    /// </summary>
    public void SetBlackoutMasks(IDictionary<int, bool[]> holdMasks)
    {
        blackoutHoldMasks.Clear();
        foreach (var kvp in holdMasks)
        {
            blackoutHoldMasks[kvp.Key] = kvp.Value;
        }
    }

    public void SetBlackoutExemptChannels(IReadOnlyDictionary<int, bool[]> exemptChannels)
    {
        blackoutExemptChannels = new Dictionary<int, bool[]>(exemptChannels);
    }

    /// <summary>
    /// Clears the target, then copies held channels and exempt channels from the source, giving
    /// their union. For example, source [10,20,30] with hold mask [true,false,false] and exempt
    /// mask [false,false,true] yields [10,0,30].
    /// </summary>
    private void ApplyBlackoutMask(int cosmosId, ReadOnlySpan<byte> source, Span<byte> target)
    {
        target.Clear();
        if (blackoutHoldMasks.TryGetValue(cosmosId, out var holdMask))
        {
            CopyMasked(source, target, holdMask);
        }
        if (blackoutExemptChannels.TryGetValue(cosmosId, out var exemptChannels))
        {
            CopyMasked(source, target, exemptChannels);
        }
    }

    private static void CopyMasked(ReadOnlySpan<byte> source, Span<byte> target, bool[] mask)
    {
        // The count is the shortest of the three lengths, so channels beyond the mask's length
        // stay zero in the target.
        var count = Math.Min(source.Length, Math.Min(mask.Length, target.Length));
        for (var i = 0; i < count; i++)
        {
            if (mask[i])
            {
                target[i] = source[i];
            }
        }
    }

    public SerialPassthruFunctions SerialPassthruFunction
    {
        get => serialPassthruFunction;
        set
        {
            // Stored, pushed to each passthru output, and followed by a conflict recompute, since
            // serial sub-port blocking depends on this value.
            serialPassthruFunction = value;
            foreach (var output in outputs.Values.OfType<IHasPassthru>())
            {
                output.SerialPassthruFunction = value;
            }
            RecomputeRoutingConflicts();
        }
    }

    // Network health per statistics window and output: Green when the 95th percentile send time is under 1 ms and the
    // 95th percentile queue age is under 15 ms, Yellow when under 2 ms and 100 ms, otherwise Red. Outputs discarding
    // more than NetworkHealthWindowSize packets in a window are Red. The lights are pooled into a rolling
    // NetworkHealthWindowSize-sample window per output type for NetworkHealth.

    // Per output protocol totals of one statistics window; timings are the maximum over the protocol's outputs.
    private sealed class ProtocolAccumulator
    {
        public int DroppedWindow;
        public int FullQueueWindow;
        public int QueueLength;
        public double SendP95Ms;
        public double AgeP95Ms;
        public TrafficLights TrafficLight;
        public System.TimeSpan ActiveDuration;
    }

    /// <summary>
    /// Runs under lockObject. For each output with packets in the window it adds the diagnostic
    /// counters to a per-port-type accumulator, and when both histograms have data it merges them,
    /// grades a traffic light and reports rates. It then publishes network health and a snapshot.
    /// Outputs with no statistics or zero packets add nothing. The reset argument is passed on to
    /// each adapter's GetOutputStatistics.
    /// </summary>
    public void LogStatistics(Milliseconds progressClockMS, bool final, bool reset = true)
    {
        using var scope = lockObject.EnterScope();

        var totalCapturedStatistics = new NetworkHealth();

        Dictionary<StreamPortTypes, ProtocolAccumulator> streamStats = new();
        foreach (var output in outputs.Values)
        {
            var sendStat = output.GetOutputStatistics(reset);
            if (sendStat is null || sendStat.TotalPackets == 0)
            {
                continue;
            }

            var trafficLight = TrafficLights.Null;

            // Get or create protocol accumulator
            if (!streamStats.TryGetValue(output.PortType, out var acc))
            {
                acc = new ProtocolAccumulator();
                streamStats.Add(output.PortType, acc);
            }

            // Sum diagnostic counters unconditionally so they are available even when the send and age
            // histograms of this statistics window are empty.
            acc.DroppedWindow += sendStat.DroppedPackets;
            // Summed before the histogram check, so the counters reach the snapshot even when this
            // window's send or age histogram is empty.
            acc.FullQueueWindow += sendStat.FullQueue;
            acc.QueueLength += sendStat.QueueLength;
            if (sendStat.ActiveDuration > acc.ActiveDuration)
            {
                acc.ActiveDuration = sendStat.ActiveDuration;
            }

            if (sendStat.SendStats is not null && sendStat.SendStats.TotalCount > 0 && sendStat.AgeStats is not null && sendStat.AgeStats.TotalCount > 0)
            {
                // Get or create the per statistics type histogram
                if (!sendStatistics.TryGetValue(output.PortType, out var sendStatsHistogram))
                {
                    // One minute is the highest trackable value in Stopwatch ticks, with 3
                    // significant digits.
                    sendStatsHistogram = new(TimeStamp.Minutes(1), 3);
                    sendStatistics[output.PortType] = sendStatsHistogram;
                }
                sendStatsHistogram.Add(sendStat.SendStats);

                if (!ageStatistics.TryGetValue(output.PortType, out var ageStatsHistogram))
                {
                    ageStatsHistogram = new(TimeStamp.Minutes(1), 3);
                    ageStatistics[output.PortType] = ageStatsHistogram;
                }
                ageStatsHistogram.Add(sendStat.AgeStats);

                // Get or create total count
                if (!packetsStatistics.TryGetValue(output.PortType, out var ps))
                {
                    ps = new PacketStatistics();
                    packetsStatistics.Add(output.PortType, ps);
                }
                ps.TotalSent += sendStat.TotalPackets;

                // Update total accumulator
                totalPacketsStatistics.TotalSent += sendStat.TotalPackets;

                // Update total universes
                totalCapturedStatistics.UniverseCount += sendStat.UniverseCount;

                // Converts ticks to milliseconds. With a frequency of 10,000,000 ticks per second,
                // a 95th percentile of 5,000 ticks gives 0.5 ms.
                var pct95SendMs = (double)sendStat.SendStats.GetValueAtPercentile(95.0) / Stopwatch.Frequency * 1000.0;
                var pct95AgeMs = (double)sendStat.AgeStats.GetValueAtPercentile(95.0) / Stopwatch.Frequency * 1000.0;
                acc.SendP95Ms = Math.Max(acc.SendP95Ms, pct95SendMs);
                acc.AgeP95Ms = Math.Max(acc.AgeP95Ms, pct95AgeMs);
                var totalSendTimeMS = (double)sendStat.TotalSendTicks / (double)Stopwatch.Frequency * 1000.0;
                totalCapturedStatistics.TotalSendTimeMS += totalSendTimeMS;

                // Calc statistics light and status.
                if (pct95SendMs < 1.0 && pct95AgeMs < 15.0)
                {
                    trafficLight = TrafficLights.Green;
                    if (totalCapturedStatistics.TrafficLight == TrafficLights.Null)
                    {
                        totalCapturedStatistics.TrafficLight = TrafficLights.Green;
                    }
                }
                else if (pct95SendMs < 2.0 && pct95AgeMs < 100.0)
                {
                    trafficLight = TrafficLights.Yellow;
                    if (totalCapturedStatistics.TrafficLight != TrafficLights.Red)
                    {
                        totalCapturedStatistics.TrafficLight = TrafficLights.Yellow;
                    }
                }
                else
                {
                    trafficLight = TrafficLights.Red;
                    totalCapturedStatistics.TrafficLight = TrafficLights.Red;
                }

                // Get or create traffic light queue, count of each color
                if (!networkHealthQueue.TryGetValue(output.PortType, out var networkHealthQueueList))
                {
                    networkHealthQueueList = new Queue<TrafficLights>();
                    networkHealthQueue.Add(output.PortType, networkHealthQueueList);
                }
                networkHealthQueueList.Enqueue(trafficLight);

                if (!networkHealthCounts.TryGetValue(output.PortType, out var networkHealthCountsDict))
                {
                    networkHealthCountsDict = new Dictionary<TrafficLights, int>();
                    networkHealthCounts.Add(output.PortType, networkHealthCountsDict);
                }
                networkHealthCountsDict.TryGetValue(trafficLight, out var currentCount);
                networkHealthCountsDict[trafficLight] = currentCount + 1;

                // Trims the window to the last 10 lights and decrements the counts of the dequeued
                // colours, so the counts match the queue.
                while (networkHealthQueueList.Count > NetworkHealthWindowSize)
                {
                    var oldest = networkHealthQueueList.Dequeue();
                    networkHealthCountsDict[oldest]--;
                }

                totalCapturedStatistics.Update(networkHealthCountsDict, pct95SendMs, pct95AgeMs, sendStat.ActiveDuration.TotalSeconds);

                // The first window with histogram data starts the reporting clock.
                if (!lastTotalCapturedStatistics.HasValue)
                {
                    lastTotalCapturedStatistics = progressClockMS;
                }

                if (reportSendStatisticsPeriodMS > Milliseconds.Zero || final)
                {
                    // The per-output rate uses the same window start for every output, because
                    // that start advances only after the loop. For example, 1000 packets in 1000
                    // ms gives 1000.0 packets per second.
                    if (progressClockMS - lastTotalCapturedStatistics >= reportSendStatisticsPeriodMS)
                    {
                        var windowMilliseconds = progressClockMS - lastTotalCapturedStatistics!.Value;
                        if (windowMilliseconds > Milliseconds.Zero)
                        {
                            var packetsSent = ps.TotalSent - ps.LastTotalSent;
                            ps.ResetLast();
                            var pps = Math.Round(packetsSent / (windowMilliseconds.InternalValue / 1000.0), 1);

                            if (sendStat.UniverseCount > 0)
                            {
                                log.LogDebug("{OutputType} 95th Send:{SendPct95:F3}ms  Age:{AgePct95:F1}ms = {NetworkHealth}  T:{SentPackets:N0} ({PktsPerSec:N1}p/s)  SendTime:{SendTime:N1}ms  Univ:{Universes}",
                                    output.PortType,
                                    pct95SendMs,
                                    pct95AgeMs,
                                    trafficLight,
                                    packetsSent,
                                    pps,
                                    Math.Round(totalSendTimeMS, 2),
                                    sendStat.UniverseCount);
                            }
                        }
                    }
                }
            }

            // Applied after the light was queued, so heavy discarding turns the protocol
            // accumulator and the percentile logging below Red, but not the rolling window or the
            // overall light.
            if (sendStat.DroppedPackets > NetworkHealthWindowSize || sendStat.FullQueue > NetworkHealthWindowSize)
            {
                trafficLight = TrafficLights.Red;
            }

            // Carry the worst traffic light into the protocol accumulator.
            acc.TrafficLight = WorstTrafficLight(acc.TrafficLight, trafficLight);

            ReportSustainedDrops(output.PortType, sendStat, progressClockMS);

            // Discard details are logged for any window with discards, or on the final call, and
            // only when Debug is enabled.
            if (((sendStat.DroppedPackets > 0 || sendStat.FullQueue > 0) || final)
                && log.IsEnabled(LogLevel.Debug))
            {
                log.LogDebug("{OutputType}: Dropped:{DroppedPackets}   QueueLen:{QueueLen}   FullQueue:{FullQueue}   UniCount:{UniverseCount}   TotPkt:{TotalPackets:N0}",
                    output.PortType,
                    sendStat.DroppedPackets,
                    sendStat.QueueLength,
                    sendStat.FullQueue,
                    sendStat.UniverseCount,
                    sendStat.TotalPackets
                    );
            }

            // A Red output gets its full percentile distributions logged at Trace, except on the
            // final call, which logs the whole-run histograms below instead.
            if (trafficLight == TrafficLights.Red && !final && sendStat.SendStats != null && sendStat.SendStats.TotalCount > 0)
            {
                LogPercentileStatistics(output.PortType, "Send", sendStat.SendStats);
            }
            if (trafficLight == TrafficLights.Red && !final && sendStat.AgeStats != null && sendStat.AgeStats.TotalCount > 0)
            {
                LogPercentileStatistics(output.PortType, "Age", sendStat.AgeStats);
            }

            if (final)
            {
                if (sendStatistics.TryGetValue(output.PortType, out var lastSendStat))
                {
                    LogPercentileStatistics(output.PortType, "Final Send", lastSendStat);
                }

                if (ageStatistics.TryGetValue(output.PortType, out var lastAgeStat))
                {
                    LogPercentileStatistics(output.PortType, "Final Age", lastAgeStat);
                }
            }
        }

        // Network health is published only when the totals carry any traffic-light count, meaning
        // at least one output had histogram data in this window.
        if (totalCapturedStatistics.TrafficLightTotal > 0)
        {
            networkHealthSubject.OnNext(totalCapturedStatistics);

            if (reportSendStatisticsPeriodMS > Milliseconds.Zero || final)
            {
                if (progressClockMS - lastTotalCapturedStatistics >= reportSendStatisticsPeriodMS)
                {
                    var windowMilliseconds = progressClockMS - lastTotalCapturedStatistics!.Value;
                    if (windowMilliseconds > Milliseconds.Zero)
                    {
                        var packetsSent = totalPacketsStatistics.TotalSent - totalPacketsStatistics.LastTotalSent;
                        totalPacketsStatistics.ResetLast();
                        var pps = Math.Round(packetsSent / (windowMilliseconds.InternalValue / 1000.0), 1);
                        // Total send time divided by window length, logged as a percentage. For
                        // example, 50 ms of sending in a 1000 ms window gives 0.05, shown as 5.0%.
                        var averageSendTimeMs = Math.Round(totalCapturedStatistics.TotalSendTimeMS / windowMilliseconds.InternalValue, 2);

                        if (totalCapturedStatistics.UniverseCount > 0)
                        {
                            log.LogDebug("Total: 95th Send:{TotalSendPct95:F3}ms  Age:{TotalAgePct95:F1}ms  10 sec stat: R:{TrafficLightRed10:P0}  Y:{TrafficLightYellow10:P0}  G:{TrafficLightGreen10:P0}  Tpkt:{TotalSentPackets:N0} ({TotalPktsPerSec:N1}p/s)  Univ:{UniCount}  TotSndTime:{TotalSendTimePct:P1}  Dur:{ActiveDuration:N0}s",
                                totalCapturedStatistics.SendDuration95pctMS,
                                totalCapturedStatistics.QueueAge95pctMS,
                                totalCapturedStatistics.TrafficLightRed,
                                totalCapturedStatistics.TrafficLightYellow,
                                totalCapturedStatistics.TrafficLightGreen,
                                packetsSent,
                                pps,
                                totalCapturedStatistics.UniverseCount,
                                averageSendTimeMs,
                                totalCapturedStatistics.ActiveDurationS
                                );
                        }
                    }

                    // Starts the next report window, for both the total line and the per-output
                    // lines.
                    lastTotalCapturedStatistics = progressClockMS;
                }
            }
        }

        // Accumulate the discard totals of the current window.
        foreach (var (portType, acc) in streamStats)
        {
            discardTotals.TryGetValue(portType, out var prev);
            discardTotals[portType] = (prev.dropped + acc.DroppedWindow, prev.fullQueue + acc.FullQueueWindow);
        }

        // The snapshot is marked inactive on the final call or while output is idle; in that case
        // Rate reports zero for every rate.
        var publishActive = !final && !outputIdle;
        PublishSnapshot(publishActive, totalCapturedStatistics.TrafficLightTotal > 0 ? totalCapturedStatistics : null, streamStats);
    }

    // The worse of two traffic lights. Null is neutral.
    private static TrafficLights WorstTrafficLight(TrafficLights a, TrafficLights b)
    {
        // Null gives way to any colour. Of two other lights, the one with the smaller numeric enum
        // value wins, so the ranking follows the order of the TrafficLights values.
        if (a == TrafficLights.Null) return b;
        if (b == TrafficLights.Null) return a;
        return (int)a >= (int)b ? b : a;
    }

    /// <summary>
    /// Counts packets per protocol, per output id and per bound universe from the PacketsSent
    /// counters on the bindings, and publishes one OutputStatisticsSnapshot. The window is the
    /// Stopwatch time since the previous publish, including publishes from OutputStopped. For
    /// example, 4000 packets over 2.0 s gives 2000.0 packets per second.
    /// </summary>
    private void PublishSnapshot(bool active, NetworkHealth? health, Dictionary<StreamPortTypes, ProtocolAccumulator>? streamStats)
    {
        var now = Stopwatch.GetTimestamp();
        var windowSeconds = lastSnapshotTimestamp == 0
            ? 1.0
            : (now - lastSnapshotTimestamp) / (double)Stopwatch.Frequency;
        lastSnapshotTimestamp = now;
        // Rate reads windowSeconds when it is called, which is after the clamp on the next line,
        // so a non-positive window counts as one second.
        double Rate(long window) => active && windowSeconds > 0 ? Math.Round(window / windowSeconds, 1) : 0;
        if (windowSeconds <= 0) windowSeconds = 1.0;

        var byProtocol = new Dictionary<StreamPortTypes, PacketCountAccumulator>();
        var byInstance = new Dictionary<int, PacketCountAccumulator>();
        var universes = new HashSet<int>();

        // Packet counts are gathered per mapping binding.
        foreach (var entry in outputMapPerCosmosId)
        {
            var (zoneId, cosmosId) = entry.Key;
            foreach (var binding in entry.Value)
            {
                if (!outputs.TryGetValue(binding.OutputInstanceId, out var output))
                {
                    continue;
                }

                // Read with Volatile because the send path increments it. The new baseline and the
                // window count are stored on the binding for the per-universe rows below.
                var totalAtReport = Volatile.Read(ref binding.PacketsSent);
                var window = totalAtReport - binding.PacketsSentAtLastReport;
                binding.PacketsSentAtLastReport = totalAtReport;
                binding.PacketsSentLastWindow = window;

                if (!byProtocol.TryGetValue(output.PortType, out var protocol))
                {
                    protocol = new PacketCountAccumulator();
                    byProtocol.Add(output.PortType, protocol);
                }
                protocol.PacketsWindow += window;
                protocol.PacketsTotal += totalAtReport;
                protocol.CosmosIds.Add(cosmosId);

                // Bindings without an output id are grouped under the negative instance id. Only
                // positive keys are reported as OutputId further down.
                var instanceKey = binding.OutputId ?? -binding.OutputInstanceId;
                if (!byInstance.TryGetValue(instanceKey, out var instance))
                {
                    instance = new PacketCountAccumulator { OutputInstanceId = binding.OutputInstanceId };
                    byInstance.Add(instanceKey, instance);
                }
                instance.PacketsWindow += window;
                instance.PacketsTotal += totalAtReport;
                instance.CosmosIds.Add(cosmosId);

                // A cosmos id counts toward the snapshot's UniverseCount only if at least one of
                // its bindings sent in this window.
                if (window > 0)
                {
                    universes.Add(cosmosId);
                }
            }
        }

        var protocols = new List<OutputProtocolStatistics>(byProtocol.Count);
        foreach (var (portType, counts) in byProtocol.OrderBy(x => x.Key))
        {
            ProtocolAccumulator? stream = null;
            streamStats?.TryGetValue(portType, out stream);
            discardTotals.TryGetValue(portType, out var totals);
            protocols.Add(new OutputProtocolStatistics
            {
                PortType = portType,
                UniverseCount = counts.CosmosIds.Count,
                PacketsWindow = counts.PacketsWindow,
                PacketsTotal = counts.PacketsTotal,
                PacketsPerSecond = Rate(counts.PacketsWindow),
                DroppedWindow = stream?.DroppedWindow ?? 0,
                FullQueueWindow = stream?.FullQueueWindow ?? 0,
                QueueLength = stream?.QueueLength ?? 0,
                DroppedTotal = totals.dropped,
                FullQueueTotal = totals.fullQueue,
                SendP95Ms = stream?.SendP95Ms ?? 0,
                AgeP95Ms = stream?.AgeP95Ms ?? 0,
                TrafficLight = stream?.TrafficLight ?? TrafficLights.Null,
                ActiveDuration = stream?.ActiveDuration ?? TimeSpan.Zero
            });
        }

        var ports = new List<OutputPortStatistics>(byInstance.Count);
        foreach (var (instanceKey, counts) in byInstance.OrderBy(x => x.Key))
        {
            if (!outputs.TryGetValue(counts.OutputInstanceId, out var output))
            {
                continue;
            }
            ports.Add(new OutputPortStatistics
            {
                OutputId = instanceKey > 0 ? instanceKey : null,
                OutputInstanceId = counts.OutputInstanceId,
                PortType = output.PortType,
                Name = output.Name,
                UniverseCount = counts.CosmosIds.Count,
                PacketsWindow = counts.PacketsWindow,
                PacketsTotal = counts.PacketsTotal,
                PacketsPerSecond = Rate(counts.PacketsWindow)
            });
        }

        List<OutputUniverseStatistics>? universeStatistics = null;
        // Per-universe rows are built only for protocols with at most 10 distinct cosmos ids. For
        // example, with sACN at 8 and ArtNet at 40, only sACN bindings get rows, and with no
        // qualifying protocol Universes stays null.
        if (byProtocol.Any(x => x.Value.CosmosIds.Count <= NetworkHealthWindowSize))
        {
            universeStatistics = new List<OutputUniverseStatistics>();
            foreach (var entry in outputMapPerCosmosId)
            {
                var (zoneId, cosmosId) = entry.Key;
                foreach (var binding in entry.Value)
                {
                    if (!outputs.TryGetValue(binding.OutputInstanceId, out var output))
                    {
                        continue;
                    }
                    if (byProtocol[output.PortType].CosmosIds.Count > NetworkHealthWindowSize)
                    {
                        continue;
                    }
                    // These values were just written in the counting pass above, so they belong to
                    // the same window.
                    var packetsTotal = binding.PacketsSentAtLastReport;
                    var packetsWindow = binding.PacketsSentLastWindow;
                    var lastTimestamp = Volatile.Read(ref binding.LastSentTimestamp);
                    universeStatistics.Add(new OutputUniverseStatistics
                    {
                        PortType = output.PortType,
                        OutputId = binding.OutputId,
                        OutputInstanceId = binding.OutputInstanceId,
                        UniverseIdOrSubPort = output.SubPortCount.HasValue ? binding.SubPort : binding.UniverseId,
                        CosmosId = cosmosId,
                        ZoneId = zoneId,
                        PacketsWindow = packetsWindow,
                        PacketsTotal = packetsTotal,
                        PacketsPerSecond = Rate(packetsWindow),
                        AgeMS = lastTimestamp != 0 ? (int)((now - lastTimestamp) * 1000 / Stopwatch.Frequency) : null
                    });
                }
            }
            // Rows are ordered by port type, then output instance, then universe or sub-port, so
            // consecutive snapshots list them in a stable order.
            universeStatistics.Sort((a, b) =>
            {
                var c = a.PortType.CompareTo(b.PortType);
                if (c == 0) c = a.OutputInstanceId.CompareTo(b.OutputInstanceId);
                if (c == 0) c = a.UniverseIdOrSubPort.CompareTo(b.UniverseIdOrSubPort);
                return c;
            });
        }

        outputStatisticsSubject.OnNext(new OutputStatisticsSnapshot
        {
            TimestampUtc = DateTime.UtcNow,
            WindowSeconds = windowSeconds,
            OutputActive = active,
            UniverseCount = universes.Count,
            Health = health,
            Protocols = protocols,
            Ports = ports,
            Universes = universeStatistics
        });
    }

    /// <summary>
    /// Tracks consecutive windows with discards per port type. The warning is logged at the 5th
    /// window in a row, and later windows repeat it at most every 60 s. The first clean window
    /// after at least 5 logs a recovery message, and any clean window resets the count.
    /// </summary>
    private void ReportSustainedDrops(StreamPortTypes portType, SendStatistics sendStat, Milliseconds progressClockMS)
    {
        // Discarded packets are those dropped for exceeding the send-queue age cutoff (DroppedPackets) or rejected because the queue was full (FullQueue).
        var discarded = sendStat.DroppedPackets + sendStat.FullQueue;

        consecutiveDropWindows.TryGetValue(portType, out var consecutive);

        if (discarded == 0)
        {
            if (consecutive >= SustainedDropWindows)
            {
                log.LogInformation("{OutputType} output has caught up again: no packets discarded in the last statistics window ({UniverseCount} universes)",
                    portType, sendStat.UniverseCount);
            }
            consecutiveDropWindows[portType] = 0;
            return;
        }

        consecutive++;
        consecutiveDropWindows[portType] = consecutive;
        if (consecutive < SustainedDropWindows)
        {
            return;
        }

        // Report the first occurrence of the sustained condition immediately, then at most once per SustainedDropWarningIntervalMS while it lasts.
        if (lastSustainedDropWarningMS.TryGetValue(portType, out var lastReported)
            && consecutive > SustainedDropWindows
            && progressClockMS - lastReported < SustainedDropWarningIntervalMS)
        {
            return;
        }
        lastSustainedDropWarningMS[portType] = progressClockMS;

        log.LogWarning("{OutputType} output cannot keep up: {Discarded:N0} packets discarded in the last window ({Dropped:N0} aged past the send-queue cutoff, {FullQueue:N0} queue full), {Windows} windows in a row, {UniverseCount} universes. "
            + "The device is being asked for more universes at this output frequency than it can deliver; reduce the universe count or the output frequency",
            portType, discarded, sendStat.DroppedPackets, sendStat.FullQueue, consecutive, sendStat.UniverseCount);
    }

    private void LogPercentileStatistics(StreamPortTypes portType, string title, HistogramBase histogram)
    {
        // Formatting the distribution is not cheap, so the method returns unless Trace is enabled.
        if (!log.IsEnabled(LogLevel.Trace))
        {
            return;
        }

        using (StringWriter writer = new StringWriter())
        {
            // Values are scaled from Stopwatch ticks to milliseconds; the 1 sets how many rows are
            // printed per halving of the distance to 100%.
            histogram.OutputPercentileDistribution(writer, 1, OutputScalingFactor.TimeStampToMilliseconds);
            if (histogram.TotalCount > 0)
            {
                var pct95Ms = (double)histogram.GetValueAtPercentile(95.0) / Stopwatch.Frequency * 1000.0;
                log.LogTrace(title + " statistics for {OutputType}   95pct: {Pct95DurationMS:F3} ms:\n{Statistics}", portType, pct95Ms, writer.ToString());
            }
        }
    }

    /// <summary>
    /// Sends one frame for a (zone, cosmos id) key to each binding that passes the predicate and
    /// routing filters. It applies blackout masking and the demo blackout, records sync needs, and
    /// counts packets per binding. Unless the frame is a cached replay, it then stores the unmasked
    /// data as the key's last frame. It returns NoOutputsMapped for an unknown key, Skipped when
    /// OptimizeSend finds the data unchanged, and Sent otherwise, even if no binding actually sent.
    /// </summary>
    private async ValueTask<SendResultTypes> InternalSendDmx(Milliseconds timestampMS, 
        int cosmosId, 
        ReadOnlyMemory<byte> data, 
        byte? priority, 
        OutputFrameTypes outputFrameType, 
        Func<StreamPortTypes, int, bool>? predicate,
        DmxDebugData? debugData, 
        int? zoneId,
        bool routed = false)
    {
        if (!outputMapPerCosmosId.TryGetValue((zoneId, cosmosId), out var mappings))
        {
            return SendResultTypes.NoOutputsMapped;
        }

        // A cached replay is LastWithTerminate, with or without TransitionToNative. It does not
        // update the stored frame or the blackout generation, and it is never skipped.
        var cachedOutput = (outputFrameType & (OutputFrameTypes)~OutputFrameTypes.TransitionToNative) == OutputFrameTypes.LastWithTerminate;
        var sendData = data;
        var blackoutNow = Volatile.Read(ref blackoutGeneration);
        // New entries are created with the current generation, so the first frame for a key is not
        // marked as a transition.
        var outputData = GetOrCreateOutputData(zoneId, cosmosId, blackoutNow);
        // The first non-cached frame after Blackout changes is flagged TransitionToNative. If
        // blackout is now engaged, its type becomes Blackout as well.
        if (!cachedOutput && outputData.BlackoutGeneration != blackoutNow)
        {
            outputData.BlackoutGeneration = blackoutNow;
            outputFrameType = blackout
                ? OutputFrameTypes.Blackout | OutputFrameTypes.TransitionToNative
                : outputFrameType | OutputFrameTypes.TransitionToNative;
        }
        // The masked buffer is rented once per key and reused. The frame sent is cut to the
        // shorter of the input length and the buffer length.
        if (blackout)
        {
            // Fail closed: zero first, then re-inject held channels by mask.
            var masked = outputData.MaskedData ??= memoryPool.Rent(512);
            ApplyBlackoutMask(cosmosId, data.Span, masked.Memory.Span);
            sendData = masked.Memory[..Math.Min(data.Length, masked.Memory.Length)];
        }
        // The comparison uses the incoming data, not the masked copy. Transition frames are always
        // sent, so a blackout change is never skipped.
        if (!cachedOutput
            && !outputFrameType.HasFlag(OutputFrameTypes.TransitionToNative)
            && SkipSending(zoneId, cosmosId, data))
        {
            return SendResultTypes.Skipped;
        }

        for(var e = 0; e < mappings.Length; e++)
        {
            var mapping = mappings[e]; 
            if (!outputs.TryGetValue(mapping.OutputInstanceId, out var output))
            {
                continue;
            }

            if (predicate != null && !predicate(output.PortType, mapping.UniverseId))
            {
                continue;
            }

            // Routed frames skip bindings flagged as routing loops; frames that are not routed go
            // to every binding.
            if (routed && mapping.RoutingBlocked)
            {
                continue;
            }

            // Outputs with sub-ports are addressed by SubPort, others by UniverseId.
            var universeId = output.SubPortCount.HasValue ? mapping.SubPort : mapping.UniverseId;
            var universeData = sendData;
         
            // The demo state is checked for each binding, but the log lines appear only when the
            // state flips.
            if (IsInDemoBlackoutPeriod && !isInDemoBlackoutPeriod)
            {
                log.LogDebug("Entering demo license blackout period");
                isInDemoBlackoutPeriod = true;
            }
            else if (!IsInDemoBlackoutPeriod && isInDemoBlackoutPeriod)
            {
                log.LogDebug("Exiting demo license blackout period");
                isInDemoBlackoutPeriod = false;
            }

            if (isInDemoBlackoutPeriod)
            {
                // Replace universe data with empty data during demo blackout period
                universeData = emptyUniverse;
            }

            // Only the presence of the key matters. SendSync with OptimizeSend forwards just the
            // addresses present here and removes them afterwards.
            if (mapping.SendSync || output is IDmxCommunicationSync { AlwaysSendSync: true })
            {
                if (!syncAddressesNeedSync.ContainsKey(mapping.SyncAddress))
                {
                    syncAddressesNeedSync.TryAdd(mapping.SyncAddress, false);
                }
            }

            // Virtual streams deliver to their registered virtual protocol outputs
            if (output is VirtualStream virtualStream)
            {
                // Virtual streams receive the binding and the data only. Timestamp, priority and
                // frame type are not passed to them.
                await virtualStream.SendDmx(mapping, universeData);
                mapping.PacketsSent++;
                mapping.LastSentTimestamp = Stopwatch.GetTimestamp();
                continue;
            }

            // Dispatch to the adapter
            await output.SendDmx(timestampMS, 
                mapping.Destination,
                universeId, 
                universeData,
                outputFrameType, 
                debugData,
                priority ?? mapping.SendPriority,
                mapping.SendSync ? mapping.SyncAddress : 0,
                mapping.OutputProtocol);
            // Per-binding counters read by PublishSnapshot for packet rates and universe age.
            mapping.PacketsSent++;
            mapping.LastSentTimestamp = Stopwatch.GetTimestamp();
        }

        if (outputIdle)
        {
            outputIdle = false;
        }

        if (!cachedOutput)
        {
            // Stores the unmasked input, so once blackout is released SendLast replays real data
            // rather than the masked copy.
            var stored = UpdateOutputData(zoneId, cosmosId, priority);
            data.CopyTo(stored.SendData.Memory);
            stored.HasData = true;
            stored.Routed = routed;
        }
        
        return SendResultTypes.Sent;
    }

    public ValueTask<SendResultTypes> SendDmx(Milliseconds timestampMS, 
        int cosmosId, 
        ReadOnlyMemory<byte> data, 
        byte? priority = null, 
        Func<StreamPortTypes, int, bool>? predicate = null, 
        DmxDebugData? debugData = null, 
        int? zoneId = null,
        bool routed = false)
    {
        // Sends a normal frame; see InternalSendDmx for how the send is filtered, masked and
        // stored.
        return InternalSendDmx(timestampMS, cosmosId, data, priority, OutputFrameTypes.SendFrame, predicate, debugData, zoneId, routed);
    }


    /// <summary>
    /// Reuses the key's last priority and routed flag. A first blackout is flagged
    /// TransitionToNative, so it bypasses SkipSending. Repeats carry the same zeros and may be
    /// skipped under OptimizeSend within 1000 ms. The zeros are stored as the last frame, so a
    /// later SendLast replays the blackout.
    /// </summary>
    public async ValueTask SendBlackout(Milliseconds timestampMS, int cosmosId, bool repeat = false, int? zoneId = null)
    {
        byte? priority = null;
        var routed = false;
        if (outputDataPerCosmosId.TryGetValue((zoneId, cosmosId), out var outputData))
        {
            priority = outputData.LastPriority;
            routed = outputData.Routed;
        }

        if (!repeat)
        {
            log.LogDebug("Sending blackout on cosmos id {CosmosId}", cosmosId);
        }

        var outputFrameType = OutputFrameTypes.Blackout;
        if (!repeat)
        {
            outputFrameType |= OutputFrameTypes.TransitionToNative;
        }

        await InternalSendDmx(timestampMS, cosmosId, emptyUniverse, priority, outputFrameType, null, null, zoneId, routed);
    }

    /// <summary>
    /// Without a stored frame nothing is sent. With terminate, the frame is a cached replay: it is
    /// not stored again and not skipped. A plain Last goes through the normal path, so under
    /// OptimizeSend it is skipped when the stored frame is under 1000 ms old.
    /// </summary>
    public async ValueTask SendLast(Milliseconds timestampMS, int cosmosId, bool terminate = false, int? zoneId = null)
    {
        if (!outputDataPerCosmosId.TryGetValue((zoneId, cosmosId), out var outputData))
        {
            // No history, do nothing
            return;
        }

        var outputFrameType = terminate ? OutputFrameTypes.LastWithTerminate : OutputFrameTypes.Last;
        if (terminate)
        {
            outputFrameType |= OutputFrameTypes.TransitionToNative;
        }

        await InternalSendDmx(timestampMS, cosmosId, outputData.SendData.Memory, outputData.LastPriority, outputFrameType, null, null, zoneId, outputData.Routed);
    }

    // Universe ids which the mapping has bound to each output instance. Recomputed (cheaply) on every mapping change and
    // handed to the IOutputUniverseAware adapters.
    private void PublishOutputUniverses()
    {
        var universesPerOutput = new Dictionary<int, HashSet<int>>();
        foreach (var mappings in outputMapPerCosmosId.Values)
        {
            foreach (var mapping in mappings)
            {
                if (!universesPerOutput.TryGetValue(mapping.OutputInstanceId, out var universes))
                {
                    universes = new HashSet<int>();
                    universesPerOutput[mapping.OutputInstanceId] = universes;
                }
                universes.Add(mapping.UniverseId);
            }
        }

        foreach (var (outputInstanceId, output) in outputs)
        {
            if (output is IOutputUniverseAware aware)
            {
                aware.SetOutputUniverseIds(universesPerOutput.TryGetValue(outputInstanceId, out var universes) ? universes : new HashSet<int>());
            }
        }
    }

    // Precomputed on every mapping change so SendSync iterates a flat plan of (output instance, destination) groups.
    private void RebuildSyncDispatchPlan()
    {
        var working = new Dictionary<(int, IPAddress), (HashSet<int> syncAddresses, bool anySendSync)>();
        foreach (var bindings in outputMapPerCosmosId.Values)
        {
            foreach (var binding in bindings)
            {
                var key = (binding.OutputInstanceId, binding.Destination);
                if (!working.TryGetValue(key, out var acc))
                {
                    acc = (new HashSet<int>(), false);
                }
                acc.syncAddresses.Add(binding.SyncAddress);
                acc.anySendSync |= binding.SendSync;
                working[key] = acc;
            }
        }

        var plan = new SyncGroup[working.Count];
        var i = 0;
        foreach (var kvp in working)
        {
            plan[i++] = new SyncGroup
            {
                OutputInstanceId = kvp.Key.Item1,
                Destination = kvp.Key.Item2,
                SyncAddresses = kvp.Value.syncAddresses.ToArray(),
                AnySendSync = kvp.Value.anySendSync
            };
        }
        syncDispatchPlan = plan;
    }

    public async ValueTask SendSync(Milliseconds timestampMS, Func<StreamPortTypes, bool>? predicate = null)
    {
        // Pre-built at mapping time, grouped by (OutputInstance @ Destination).
        var plan = syncDispatchPlan;
        foreach (var group in plan)
        {
            if (!outputs.TryGetValue(group.OutputInstanceId, out var output))
            {
                continue;
            }
            if (predicate != null && !predicate(output.PortType))
            {
                continue;
            }
            if (output is not IDmxCommunicationSync outputSync)
            {
                continue;
            }
            // Sync is sent when the output always sends sync or any binding of the group asked for it.
            if (!outputSync.AlwaysSendSync && !group.AnySendSync)
            {
                continue;
            }

            foreach (var syncAddr in group.SyncAddresses)
            {
                // OptimizeSend gating: only forward when the queue flag was flipped by a recent SendDmx
                if (OptimizeSend && !syncAddressesNeedSync.ContainsKey(syncAddr))
                {
                    continue;
                }
                if (OptimizeSend)
                {
                    syncAddressesNeedSync.TryRemove(syncAddr, out _);
                }

                // Dispatch to the adapter, like SendDmx
                await outputSync.SendSync(timestampMS, group.Destination, syncAddr, null);
            }
        }
    }

    /// <summary>
    /// Registers an adapter under a new instance id. Re-registering the same instance gives it a
    /// fresh id, so existing bindings holding the old id no longer resolve. The adapter then gets
    /// the current passthru function and input universes, and its digital inputs are logged.
    /// Histograms for its port type restart, and routing conflicts are recomputed.
    /// </summary>
    public void SetOutput(IDmxCommunication output)
    {
        // Registering an instance again removes its old entry before it gets a new instance id; the
        // instance itself stays open, as it is stored again below.
        foreach (var o in outputs.ToList())
        {
            if (o.Value == output)
            {
                outputs.TryRemove(o.Key, out _);
            }
        }

        outputs[++outputInstanceId] = output;

        if (output is IHasPassthru h)
        {
            h.SerialPassthruFunction = SerialPassthruFunction;
        }

        if (output is IDmxRecorder recorder)
        {
            ApplyInputUniverses(recorder);
        }

        if (output is IHasDigitalInput hasDI)
        {
            hasDI.DigitalInput1.Subscribe(v => log.LogDebug("Digital input changed on {OutputName} port {Port}: {InternalValue}", output.Name, 1, v));
            hasDI.DigitalInput2.Subscribe(v => log.LogDebug("Digital input changed on {OutputName} port {Port}: {InternalValue}", output.Name, 2, v));
            hasDI.DigitalInput3.Subscribe(v => log.LogDebug("Digital input changed on {OutputName} port {Port}: {InternalValue}", output.Name, 3, v));
            hasDI.DigitalInput4.Subscribe(v => log.LogDebug("Digital input changed on {OutputName} port {Port}: {InternalValue}", output.Name, 4, v));
        }

        sendStatistics.Remove(output.PortType);
        ageStatistics.Remove(output.PortType);
        RecomputeRoutingConflicts();
    }

    /// <summary>
    /// Disposes and removes the adapter. Bindings that refer to it stay mapped and are skipped on
    /// send.
    /// </summary>
    public bool RemoveOutput(int outputInstanceId)
    {
        if (outputs.TryRemove(outputInstanceId, out var output))
        {
            output.Dispose();
            return true;
        }
        return false;
    }

    /// <summary>
    /// Marks output idle and publishes an inactive snapshot at once. That publish also consumes a
    /// snapshot window: binding baselines and lastSnapshotTimestamp move forward.
    /// </summary>
    public void OutputStopped()
    {
        foreach (var output in outputs.Values)
        {
            output.OutputStopped();
        }
        outputIdle = true;
        // Publish an empty frame so downstream sees OutputActive=false immediately rather than at the next statistics window
        using (lockObject.EnterScope())
        {
            PublishSnapshot(false, null, null);
        }
    }

    public bool IsOutputTypeOperational(StreamPortTypes outputType)
    {
        if (outputs.Values.Where(x => x.PortType == outputType).Any(x => x.Operational))
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Keeps the more severe status. Equal severity keeps the existing one, so NotMatched followed
    /// by OK stays NotMatched.
    /// </summary>
    private void SetOutputStatus(int outputId, OutputStatuses status)
    {
        if (outputStatuses.TryGetValue(outputId, out var existingStatus))
        {
            if (GetStatusSeverity(existingStatus) >= GetStatusSeverity(status))
            {
                return; // do not overwrite a more severe status
            }
        }
        outputStatuses[outputId] = status;
    }

    private static int GetStatusSeverity(OutputStatuses status) => status switch
    {
        OutputStatuses.NotMatched => 3,
        OutputStatuses.Duplicate => 2,
        OutputStatuses.OK => 1,
        _ => 0
    };

    /// <summary>
    /// Checks in order: no binding or no registered output gives the stored status, a
    /// non-operational output gives NoInput, an output id that holds no output key gives
    /// NotMatched, and a stored OK with routing enabled and a blocked binding gives Laps.
    /// </summary>
    public OutputStatuses GetOutputStatus(int outputId)
    {
        outputStatuses.TryGetValue(outputId, out var state);

        // When no binding has this output id, the result is the default value, which is not a
        // valid instance id because ids start at 1.
        int? outputInstanceId = outputMapPerCosmosId.Values.SelectMany(x => x).Where(x => x.OutputId == outputId).Select(x => x.OutputInstanceId).FirstOrDefault();
        if (outputInstanceId == null || outputInstanceId == 0)
        {
            return state;
        }

        if (!outputs.TryGetValue(outputInstanceId.Value, out var output))
        {
            return state;
        }

        if (!output.Operational)
        {
            return OutputStatuses.NoInput;
        }

        if (!usedOutputKeys.Values.Any(x => x == outputId))
        {
            return OutputStatuses.NotMatched;
        }

        if (state == OutputStatuses.OK && RoutingEnabled && outputMapPerCosmosId.Values.SelectMany(x => x).Any(x => x.OutputId == outputId && x.RoutingBlocked))
        {
            return OutputStatuses.Laps;
        }

        return state;
    }

    public System.Collections.Generic.IList<JalneTec.WelvaLio.Contract.IDmxCommunication> GetOutputs(JalneTec.WelvaLio.Contract.StreamPortTypes outputType)
    {
        return outputs.Values.Where(x=>x.PortType == outputType).ToList();
    }
    
    public IList<StreamPortInfo> ListOutputs()
    {
        var outputPortInfos = new List<StreamPortInfo>();

        foreach (var (instanceId, output) in outputs)
        {
            outputPortInfos.Add(new StreamPortInfo
            {
                OutputInstanceId = instanceId,
                PortType = output.PortType,
                PortId = output.PortId,
                DeviceId = output.DeviceId,
                FixedOutputCount = output.SubPortCount
            });
        }

        return outputPortInfos;
    }

    public IDictionary<StreamPortTypes, (bool, int)> ListPortTypes()
    {
        var streamPorts = new Dictionary<StreamPortTypes, (bool UniverseIdMapping, int MaxUniverseId)>();

        foreach (var portType in Enum.GetValues<StreamPortTypes>())
        {
            // Uses the first registered instance of each port type that appears in the
            // dictionary's enumeration; port types with no instance are left out.
            var instance = outputs.Values.FirstOrDefault(x => x.PortType == portType);
            if (instance != null)
            {
                streamPorts.Add(portType, (instance.SupportsUniverseId, StreamPortOutput.GetMaxUniverseId(portType)));
            }
        }
        return streamPorts;
    }

    // Device ids of the configured serial devices, used when matching serial mappings.
    public void SetConfiguredSerialDevices(IEnumerable<string?> deviceIds)
    {
        // Null and empty ids are dropped, and the remaining ids are compared ordinally.
        configuredSerialDeviceIds = deviceIds.Where(x => !string.IsNullOrEmpty(x)).Select(x => x!).ToHashSet(StringComparer.Ordinal);
    }

    /// <summary>
    /// Non-serial matching tries the port id first, then the device id, then falls back to any
    /// output of the type. With no port or device match, the first output of the type in
    /// enumeration order is returned, and (null, null) if there is none.
    /// </summary>
    public (int?, IDmxCommunication?) FindOutputMatch(StreamPortTypes outputType, string portId, string deviceId)
    {
        if (outputType == StreamPortTypes.DmxSerial)
        {
            return FindSerialOutputMatch(portId, deviceId);
        }
        
        var filteredOutputs = outputs.Where(x => x.Value.PortType == outputType).ToList();
        var output = filteredOutputs.FirstOrDefault(x => x.Value.PortId == portId);
        if (output.Value != null)
        {
            return (output.Key, output.Value);
        }
        output = filteredOutputs.FirstOrDefault(x => x.Value.DeviceId == deviceId);
        if (output.Value != null)
        {
            return (output.Key, output.Value);
        }
        output = filteredOutputs.FirstOrDefault();

        return output.Value != null ? (output.Key, output.Value) : (null, null);
    }

    // Serial mappings are matched by the serial device matcher on port id, device id and model of the serial outputs.
    private (int? outputInstanceId, IDmxCommunication? output) FindSerialOutputMatch(string portId, string deviceId)
    {
        var serial = SerialDeviceMatcher.Find(outputs
            .Where(x => x.Value.PortType == StreamPortTypes.DmxSerial)
            .OrderBy(x => x.Key)
            .Select(x => new SerialDeviceMatcher.Candidate(x.Key, x.Value.PortId, x.Value.DeviceId, x.Value.Model))
            .ToList(), portId, deviceId, configuredSerialDeviceIds);
        return serial is { } matched && outputs.TryGetValue(matched, out var serialOutput) ? (matched, serialOutput) : (null, null);
    }

    public void RegisterVirtualProtocol(VirtualProtocolRegistration registration)
    {
        ArgumentNullException.ThrowIfNull(registration);
        // A registration with the same id replaces the old one. Running adapters pick it up on the
        // next SetupVirtualOutputs.
        virtualProtocols[registration.ProtocolId] = registration;
        log.LogInformation("Registered virtual protocol {ProtocolId} (port type {PortTypeName})", registration.ProtocolId, registration.PortTypeName);
    }

    public void UnregisterVirtualProtocol(string protocolId)
    {
        if (virtualProtocols.TryRemove(protocolId, out _))
        {
            log.LogInformation("Unregistered virtual protocol {ProtocolId}", protocolId);
        }
    }

    public IReadOnlyList<VirtualProtocolRegistration> ListVirtualProtocols() => virtualProtocols.Values.ToList();

    /// <summary>
    /// Clears every virtual stream and rebuilds it from the current mapping and registrations. It
    /// has to run again after either of them changes.
    /// </summary>
    public void SetupVirtualOutputs()
    {
        foreach (var virtualStream in outputs.Values.OfType<VirtualStream>())
        {
            virtualStream.ClearOutputs();
        }

        foreach (var outputMapping in outputMapPerCosmosId)
        {
            foreach (var mapping in outputMapping.Value)
            {
                if (!outputs.TryGetValue(mapping.OutputInstanceId, out var output))
                {
                    continue;
                }
                if (output is not VirtualStream virtualStream)
                {
                    continue;
                }
                SetupVirtualOutput(virtualStream, mapping);
            }
        }
    }

    private void SetupVirtualOutput(VirtualStream virtualStream, StreamPortOutput mapping)
    {
        // The protocol id is the binding's VirtualProtocol, or else the name of its OutputProtocol
        // value.
        var protocolId = mapping.VirtualProtocol ?? mapping.OutputProtocol?.ToString();
        if (string.IsNullOrEmpty(protocolId))
        {
            return;
        }

        if (!virtualProtocols.TryGetValue(protocolId, out var registration))
        {
            log.LogInformation("No virtual protocol registered for {ProtocolId}; mapping to {DestinationAddress} is inactive", protocolId, mapping.DestinationAddress);
            return;
        }

        try
        {
            // A channel count of zero or less leaves the binding without an output. Exceptions
            // from the registration are logged, and setup continues with the other bindings.
            var channelCount = registration.GetChannelCount(mapping);
            if (channelCount <= 0)
            {
                return;
            }

            var writeSink = registration.CreateOutput(mapping);
            virtualStream.AddOutput(mapping, channelCount, registration.MaxCallsPerSecond, writeSink, registration.RefreshInterval);
        }
        catch (Exception e)
        {
            log.LogWarning(e, "Failed to set up virtual protocol {ProtocolId} for {DestinationAddress}: {Message}", protocolId, mapping.DestinationAddress, e.Message);
        }
    }

    public IDmxCommunication? GetOutput(int outputInstanceId)
    {
        return outputs.TryGetValue(outputInstanceId, out var output) ? output : null;
    }

    public int? GetOutputSubPortCount(int outputInstanceId)
    {
        return outputs.TryGetValue(outputInstanceId, out var output) ? output.SubPortCount : null;
    }

    public bool HasSubPorts(int outputInstanceId)
    {
        return outputs.TryGetValue(outputInstanceId, out var output) && output.SubPortCount.HasValue;
    }

    public bool SupportsUniverseId(int outputInstanceId)
    {
        return outputs.TryGetValue(outputInstanceId, out var output) && output.SupportsUniverseId;
    }

    /// <summary>
    /// Answers from the first instance of the type found, or null when no output of that type is
    /// registered.
    /// </summary>
    public bool? SupportsUniverseId(StreamPortTypes outputType)
    {
        foreach (var output in outputs.Values)
        {
            if (output.PortType == outputType)
            {
                return output.SupportsUniverseId;
            }
        }
        return null;
    }

    public IReadOnlyDictionary<StreamPortTypes, IReadOnlyCollection<int>> InputUniverses => inputUniverses;

    /// <summary>
    /// Picks the recorder with the highest instance id, which is the most recently registered one
    /// for that port type.
    /// </summary>
    public IDmxRecorder? GetInputStream(StreamPortTypes portType)
    {
        IDmxRecorder? stream = null;
        var highestId = int.MinValue;
        foreach (var kvp in outputs)
        {
            if (kvp.Value.PortType == portType && kvp.Value is IDmxRecorder recorderInstance && kvp.Key > highestId)
            {
                highestId = kvp.Key;
                stream = recorderInstance;
            }
        }
        return stream;
    }

    /// <summary>
    /// A null argument becomes an empty dictionary, and null universe collections become empty
    /// sets. Recorders are updated before the conflict recompute.
    /// </summary>
    public void SetInputUniverses(IReadOnlyDictionary<StreamPortTypes, IReadOnlyCollection<int>> universesByPortType)
    {
        inputUniverses = universesByPortType ?? new Dictionary<StreamPortTypes, IReadOnlyCollection<int>>();
        inputUniverseSets = this.inputUniverses.ToDictionary(x => x.Key, x => new HashSet<int>(x.Value ?? Array.Empty<int>()));
        foreach (var recorder in outputs.Values.OfType<IDmxRecorder>())
        {
            ApplyInputUniverses(recorder);
        }
        RecomputeRoutingConflicts();
    }

    private void ApplyInputUniverses(IDmxRecorder recorder)
    {
        // InputActive is true whenever the port type has an entry, even an empty one.
        var receiving = inputUniverses.TryGetValue(recorder.PortType, out var universes);
        recorder.InputActive = receiving;
        recorder.SetInputUniverseIds(universes ?? Array.Empty<int>());
    }

    public void ClearTriggers()
    {
        foreach (var output in outputs.Values.OfType<IDmxInputTrigger>())
        {
            output.ClearTriggers();
        }
    }

    public void AddTrigger(StreamPortTypes portType, ITriggerInstance instance, int universeId, int channel, byte threshold, DmxTriggerModes mode)
    {
        foreach (var output in outputs.Values.OfType<IDmxInputTrigger>().Where(x => x.PortType == portType))
        {
            output.AddTrigger(instance, universeId, channel, threshold, mode);
        }
    }

    public void SetDigitalOutput(byte port, bool value)
    {
        foreach (var output in outputs.Values.OfType<IHasDigitalOutput>())
        {
            output.SetDigitalOutput(port, value);
        }
    }

    public void AddTriggerDigitalInput(ITriggerInstance instance, int subPort, byte threshold, bool applyCurrentState = false)
    {
        foreach (var output in outputs.Values.OfType<IHasDigitalInput>())
        {
            output.AddTriggerDigitalInput(instance, subPort, threshold, applyCurrentState);
        }
    }

    public IObservable<DiscoverDevice> ScanDevices(CancellationToken cancellationToken = default)
    {
        // The scanner list is taken at call time, and their scans are merged into one observable.
        return outputs.Values.OfType<IHasScanDevices>()
            .ToList()
            .Select(o => o.ScanDevices(cancellationToken))
            .Merge();
    }

    /// <summary>
    /// Polls the scanners one at a time and stops at the first that reports the device.
    /// </summary>
    public async Task<bool> PollDeviceAsync(IPAddress deviceIP, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        var snapshot = outputs.Values.OfType<IHasScanDevices>().ToList();
        foreach (var o in snapshot)
        {
            if (await o.PollDeviceAsync(deviceIP, timeout, cancellationToken))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// The first RDM-capable output serves all RDM calls. Without one, those calls complete at once
    /// with empty results, null or false.
    /// </summary>
    private IHasRdm? GetRdmController() => outputs.Values.OfType<IHasRdm>().FirstOrDefault();

    public bool SupportsRdm => GetRdmController() != null;

    public Task<IReadOnlyList<RdmUid>> DiscoverRdmAsync(IPAddress nodeIp, int universe, bool flush, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        var controller = GetRdmController();
        return controller == null ? Task.FromResult<IReadOnlyList<RdmUid>>(Array.Empty<RdmUid>()) : controller.DiscoverRdmAsync(nodeIp, universe, flush, timeout, cancellationToken);
    }

    public Task<IReadOnlyDictionary<int, IReadOnlyList<RdmUid>>> DiscoverRdmAsync(IPAddress nodeIp, IReadOnlyCollection<int> universes, bool flush, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        var controller = GetRdmController();
        return controller == null
            ? Task.FromResult<IReadOnlyDictionary<int, IReadOnlyList<RdmUid>>>(new Dictionary<int, IReadOnlyList<RdmUid>>())
            : controller.DiscoverRdmAsync(nodeIp, universes, flush, timeout, cancellationToken);
    }

    public Task<RdmDeviceInfo?> ReadRdmDeviceAsync(IPAddress nodeIp, int universe, RdmUid uid, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        var controller = GetRdmController();
        return controller == null ? Task.FromResult<RdmDeviceInfo?>(null) : controller.ReadRdmDeviceAsync(nodeIp, universe, uid, timeout, cancellationToken);
    }

    public Task<IReadOnlyList<RdmSensorReading>> ReadRdmSensorsAsync(IPAddress nodeIp, int universe, RdmUid uid, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        var controller = GetRdmController();
        return controller == null ? Task.FromResult<IReadOnlyList<RdmSensorReading>>(Array.Empty<RdmSensorReading>()) : controller.ReadRdmSensorsAsync(nodeIp, universe, uid, timeout, cancellationToken);
    }

    public Task<bool> SetRdmIdentifyAsync(IPAddress nodeIp, int universe, RdmUid uid, bool on, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        var controller = GetRdmController();
        return controller == null ? Task.FromResult(false) : controller.SetRdmIdentifyAsync(nodeIp, universe, uid, on, timeout, cancellationToken);
    }

    public Task<byte[]?> ArtNetVendorRequestAsync(IPAddress nodeIp, ushort requestOpCode, byte[] requestPayload, ushort replyOpCode, TimeSpan timeout, CancellationToken cancellationToken = default)
    {
        var controller = outputs.Values.OfType<IHasArtNetVendorQuery>().FirstOrDefault();
        return controller == null ? Task.FromResult<byte[]?>(null) : controller.ArtNetVendorRequestAsync(nodeIp, requestOpCode, requestPayload, replyOpCode, timeout, cancellationToken);
    }

    /// <summary>
    /// Defer picks up the time-code outputs at each subscription, not when the property is read.
    /// </summary>
    public IObservable<ArtTimeCodeFrame> ArtTimeCode => System.Reactive.Linq.Observable.Defer(() =>
    {
        var streams = outputs.Values.OfType<IHasArtTimeCode>().Select(s => s.ArtTimeCode).ToArray();
        return streams.Length switch
        {
            0 => System.Reactive.Linq.Observable.Empty<ArtTimeCodeFrame>(),
            1 => streams[0],
            _ => System.Reactive.Linq.Observable.Merge(streams)
        };
    });

    /// <summary>
    /// Reads only the default zone and returns a copy of the first 512 bytes of the stored frame,
    /// or null if the cosmos id has not sent.
    /// </summary>
    public byte[]? GetOutputData(int cosmosId)
    {
        if (outputDataPerCosmosId.TryGetValue((null, cosmosId), out var outputData))
        {
            var universe = new byte[512];
            outputData.SendData.Memory.Span[..512].CopyTo(universe);
            return universe;
        }
        return null;
    }

    public IList<int> GetMappedCosmosIds()
    {
        return outputMapPerCosmosId.Keys.Select(k => k.cosmosId).Distinct().OrderBy(x => x).ToList();
    }

    /// <summary>
    /// Skips only when OptimizeSend is on, a frame is stored, it is at most 1000 ms old, and the
    /// bytes over the shorter length are equal. For example, identical data 1200 ms after the last
    /// send is sent again.
    /// </summary>
    private bool SkipSending(int? zoneId, int cosmosId, ReadOnlyMemory<byte> data)
    {
        if (!OptimizeSend)
        {
            return false;
        }

        if (!outputDataPerCosmosId.TryGetValue((zoneId, cosmosId), out var outputData) || outputData is not { HasData: true })
        {
            // No send yet
            return false;
        }

        if (outputData.AgeMS > 1000)
        {
            return false;
        }

        var minimumSize = Math.Min(data.Length, outputData.SendData.Memory.Length);
        return data.Span[..minimumSize].SequenceEqual(outputData.SendData.Memory.Span[..minimumSize]);
    }

    /// <summary>
    /// Entries are created with the generation passed in, so the caller's view of blackout decides
    /// whether the first frame counts as a transition.
    /// </summary>
    private OutputData GetOrCreateOutputData(int? zoneId, int cosmosId, int blackoutGeneration)
    {
        if (!outputDataPerCosmosId.TryGetValue((zoneId, cosmosId), out var outputData))
        {
            outputData = new OutputData(memoryPool.Rent(512)) { BlackoutGeneration = blackoutGeneration };
            outputDataPerCosmosId.TryAdd((zoneId, cosmosId), outputData);
        }
        return outputData;
    }

    private OutputData UpdateOutputData(int? zoneId, int cosmosId, byte? priority)
    {
        // Restarts the age timer and stores the priority that SendBlackout and SendLast reuse.
        var outputData = GetOrCreateOutputData(zoneId, cosmosId, Volatile.Read(ref blackoutGeneration));
        outputData.LastSent.Restart();
        outputData.LastPriority = priority;
        return outputData;
    }

    /// <summary>
    /// Disposes every adapter, logging failures without stopping, then returns all per-key buffers
    /// to the pool. Mappings and statuses are left as they are.
    /// </summary>
    public void DisposeAllOutputs()
    {
        foreach (var output in outputs.Values.ToList())
        {
            try
            {
                output.Dispose();
            }
            catch (Exception e)
            {
                log.LogWarning(e, "Exception during dispose of output: {Message}", e.Message);
            }
        }
        outputs.Clear();

        foreach (var data in outputDataPerCosmosId)
        {
            data.Value.Dispose();
        }

        outputDataPerCosmosId.Clear();
    }
}
