using System.Buffers;
using System.Net;
using JalneTec.WelvaLio.Contract.Rdm;
using Haukcode.Reactive.Linq;

namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Owns every output, the mapping from cosmos ids to ports, routing, triggers, RDM and
    /// statistics.
    /// </summary>
    public interface IOutputManager : ISchedulerOutputManager
    {
        /// <summary>
        /// Disposes all outputs the manager holds.
        /// </summary>
        void DisposeAllOutputs();

        /// <summary>
        /// Adds or replaces an output instance.
        /// </summary>
        void SetOutput(IDmxCommunication output);

        /// <summary>
        /// Returns false when no output has the given instance id.
        /// </summary>
        bool RemoveOutput(int outputInstanceId);

        void ClearMapping();

        /// <summary>
        /// Groups many AddMapping calls; disposing the returned handle ends the batch.
        /// </summary>
        IDisposable BeginMappingBatch();

        /// <summary>
        /// Returns whether the mapping was added. Sub port and channel offset select where within
        /// the output the universe lands.
        /// </summary>
        bool AddMapping(int cosmosId, StreamPortTypes outputType, string portId, string deviceId, IPAddress? destination, int universeId, int subPort, OutputProtocols? outputProtocol, int channelOffset, string destinationAddress, int? outputId = null, int? zoneId = null, bool sendSync = false, byte? sendPriority = null, string virtualProtocol = null, IReadOnlyDictionary<string, string> options = null);

        /// <summary>
        /// Register a named callback backing one custom virtual protocol. Like
        /// <see cref="SetOutput"/>, safe to call again later to replace the registration
        /// (e.g. from a file-watcher reload).
        /// </summary>
        void RegisterVirtualProtocol(VirtualProtocolRegistration registration);

        /// <summary>
        /// Unregister a virtual protocol (and dispose it if its onDispose hasn't been disposed yet).
        /// </summary>
        void UnregisterVirtualProtocol(string protocolId);

        /// <summary>
        /// Get a read-only summary of all currently-registered virtual protocols (id, name,
        /// description, optional parameter schema) for introspection/discovery.
        /// </summary>
        IReadOnlyList<VirtualProtocolRegistration> ListVirtualProtocols();

        /// <summary>
        /// True only when every configured output reports an operational status.
        /// </summary>
        bool AllOutputsOperational { get; }

        bool AnyOutputReceivingSignal { get; }

        /// <summary>
        /// Licence mode flag; IsInDemoBlackoutPeriod reports whether output is currently blacked
        /// out under it.
        /// </summary>
        bool DemoLicense { get; set; }

        bool IsInDemoBlackoutPeriod { get; }

        bool HasAnyOutput { get; }

        IObservableWithValue<NetworkHealth> NetworkHealth { get; }

        IObservableWithValue<OutputStatisticsSnapshot> OutputStatistics { get; }

        bool IsOutputTypeOperational(StreamPortTypes outputType);

        OutputStatuses GetOutputStatus(int outputId);

        /// <summary>
        /// Null when the instance is unknown or has no sub ports.
        /// </summary>
        int? GetOutputSubPortCount(int outputInstanceId);

        /// <summary>
        /// Indication that the output allow setting subPorts (for sending to each subPort). Used for streaming endpoint to configure send and also by the scheduler check whether it needs to send to a mapped subPort (and only do that subPort instead of attempting to send to subPort parent).
        /// </summary>
        /// <param name="outputInstanceId">The streaming endpoint.</param>
        /// <returns>true/false if it supports sending to subPorts</returns>
        bool HasSubPorts(int outputInstanceId);

        /// <summary>
        /// One overload checks a single instance, the other a whole port type; the latter returns
        /// null when the type is unknown.
        /// </summary>
        bool SupportsUniverseId(int outputInstanceId);

        bool? SupportsUniverseId(StreamPortTypes outputType);

        IList<IDmxCommunication> GetOutputs(StreamPortTypes outputType);

        /// <summary>
        /// Lists every output the manager currently holds.
        /// </summary>
        IList<StreamPortInfo> ListOutputs();

        (int? outputInstanceId, IDmxCommunication?) FindOutputMatch(StreamPortTypes outputType, string portId, string deviceId);

        void SetConfiguredSerialDevices(IEnumerable<string> deviceIds);

        IDmxCommunication? GetOutput(int outputInstanceId);

        void SetupVirtualOutputs();

        /// <summary>
        /// Sets which universes are received per port type for recording and routing.
        /// </summary>
        void SetInputUniverses(IReadOnlyDictionary<StreamPortTypes, IReadOnlyCollection<int>> universesByPortType);

        IReadOnlyDictionary<StreamPortTypes, IReadOnlyCollection<int>> InputUniverses { get; }

        IDmxRecorder GetInputStream(StreamPortTypes portType);

        /// <summary>
        /// While enabled, input data is forwarded straight to outputs, as in the Routing operation
        /// status.
        /// </summary>
        bool RoutingEnabled { get; set; }

        IReadOnlyCollection<IPAddress> LocalAddresses { get; set; }

        /// <summary>
        /// Recomputes which mappings clash with inputs when routing; call it after LocalAddresses
        /// or mappings change.
        /// </summary>
        void RecomputeRoutingConflicts();

        /// <summary>
        /// Own addresses are listed so that routing does not loop the engine's own packets back.
        /// </summary>
        IReadOnlyCollection<IPAddress> ListOwnAddresses();

        /// <summary>
        /// True when routing for this cosmos id and output, optionally within a zone, is held back
        /// by a conflict.
        /// </summary>
        bool IsRoutingBlocked(int cosmosId, int outputId, int? zoneId = null);

        /// <summary>
        /// Removes all DMX triggers; triggers are then added again with AddTrigger.
        /// </summary>
        void ClearTriggers();

        /// <summary>
        /// Fires the trigger when the channel of the universe crosses the threshold according to
        /// the mode.
        /// </summary>
        void AddTrigger(StreamPortTypes portType, ITriggerInstance instance, int universeId, int channel, byte threshold, DmxTriggerModes mode);

        void AddTriggerDigitalInput(ITriggerInstance instance, int subPort, byte threshold, bool applyCurrentState = false);

        /// <summary>
        /// Reports, per port type, whether it is supported and the maximum number of universes it
        /// allows.
        /// </summary>
        IDictionary<StreamPortTypes, (bool isSupported, int maximumUniverseCount)> ListPortTypes();

        IObservable<DiscoverDevice> ScanDevices(CancellationToken cancellationToken = default);

        Task<bool> PollDeviceAsync(IPAddress deviceIP, TimeSpan timeout, CancellationToken cancellationToken = default);

        /// <summary>
        /// Whether any currently mapped output supports Remote Device Management (RDM) — gates
        /// the RDM features in the web UI. Not all outputs support RDM.
        /// </summary>
        bool SupportsRdm { get; }

        /// <summary>
        /// Device management: Runs full async RDM device discovery for one universe on the node
        /// at <paramref name="nodeIp"/>. See
        /// <see cref="IHasRdm.DiscoverRdmAsync(IPAddress, int, bool, TimeSpan, CancellationToken)"/>.
        /// </summary>
        Task<IReadOnlyList<RdmUid>> DiscoverRdmAsync(IPAddress nodeIp, int universe, bool flush, TimeSpan timeout, CancellationToken cancellationToken = default);

        /// <summary>
        /// Device management: Runs async RDM device discovery for multiple universes on the node
        /// at <paramref name="nodeIp"/>. See
        /// <see cref="IHasRdm.DiscoverRdmAsync(IPAddress, IReadOnlyCollection{int}, bool, TimeSpan, CancellationToken)"/>.
        /// </summary>
        Task<IReadOnlyDictionary<int, IReadOnlyList<RdmUid>>> DiscoverRdmAsync(IPAddress nodeIp, IReadOnlyCollection<int> universes, bool flush, TimeSpan timeout, CancellationToken cancellationToken = default);

        /// <summary>
        /// Read RDM device information. See
        /// <see cref="IHasRdm.ReadRdmDeviceAsync(IPAddress, int, RdmUid, TimeSpan, CancellationToken)"/>.
        /// </summary>
        Task<RdmDeviceInfo> ReadRdmDeviceAsync(IPAddress nodeIp, int universe, RdmUid uid, TimeSpan timeout, CancellationToken cancellationToken = default);

        /// <summary>
        /// Read RDM device sensor data. See
        /// <see cref="IHasRdm.ReadRdmSensorsAsync(IPAddress, int, RdmUid, TimeSpan, CancellationToken)"/>.
        /// </summary>
        Task<IReadOnlyList<RdmSensorReading>> ReadRdmSensorsAsync(IPAddress nodeIp, int universe, RdmUid uid, TimeSpan timeout, CancellationToken cancellationToken = default);

        /// <summary>
        /// Set RDM device identify/unidentify state. See
        /// <see cref="IHasRdm.SetRdmIdentifyAsync(IPAddress, int, RdmUid, bool, TimeSpan, CancellationToken)"/>.
        /// </summary>
        Task<bool> SetRdmIdentifyAsync(IPAddress nodeIp, int universe, RdmUid uid, bool on, TimeSpan timeout, CancellationToken cancellationToken = default);

        /// <summary>
        /// Sends a directed Art-Net vendor-OpCode request to the node at
        /// <paramref name="nodeIp"/> and waits for a reply with <paramref name="replyOpCode"/> from
        /// that node — routed through any mapped output that supports <see cref="IHasArtNetVendorQuery"/>.
        /// </summary>
        Task<byte[]> ArtNetVendorRequestAsync(IPAddress nodeIp, ushort requestOpCode, byte[] requestPayload, ushort replyOpCode, TimeSpan timeout, CancellationToken cancellationToken = default);

        /// <summary>
        /// Art-TimeCode frames received from the network (through any mapped output supporting
        /// <see cref="IHasArtTimeCode"/>) rather than sent from this engine.
        /// </summary>
        IObservable<ArtTimeCodeFrame> ArtTimeCode { get; }

        /// <summary>
        /// Default priority when a send gives none.
        /// </summary>
        byte SendPriority { get; set; }

        /// <summary>
        /// When enabled, unchanged frames may be skipped and are reported as NotSentOptimized.
        /// </summary>
        bool OptimizeSend { get; set; }

        SerialPassthruFunctions SerialPassthruFunction { get; set; }

        /// <summary>
        /// Returns the last data sent for the cosmos id.
        /// </summary>
        byte[] GetOutputData(int cosmosId);

        IList<int> GetMappedCosmosIds();
    }
}
