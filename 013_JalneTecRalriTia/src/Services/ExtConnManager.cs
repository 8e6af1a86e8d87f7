/*
 * Connects configured input triggers to their transports, carries out output events, and keeps the
 * live state of digital outputs and DMX channel overrides. UpdateInputTriggerManagers clears every
 * registry and rebuilds it from the trigger list. Each trigger becomes a TriggerInstance whose
 * Action runs the configured action and whose received data feeds a per-trigger state subject.
 * UpdateOutputEventManagers rebuilds the TCP send clients and reconciles the active DMX overrides.
 * ActivateOutputEvent then sends one event by type and returns an error text or null.
 * lockSemaphore serialises the rebuilds and TCP client lookups, and separate locks guard the
 * trigger state, Control Value, plugin and DMX maps.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Services.LinkedUnits;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Subjects;
using Humanizer;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using System.Threading;
using System.Net;
using IDisposable = System.IDisposable;
using System.Net.Http;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Threading.Tasks;
using ActualModels = JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Shared by both rebuild paths and the output send path. It owns the UDP/TCP listeners and TCP
    /// client connectors it creates, and disposes them when they fall out of use or in
    /// DisposeAsync. It publishes digital output and DMX channel changes through two observables.
    /// </summary>
    public class ExtConnManager : IExtConnManager, IAsyncDisposable
    {
        private readonly ILogger log;
        /// <summary>
        /// A Semaphore with a count of one, not a lock statement, because the input trigger rebuild
        /// awaits while holding it. A Monitor cannot be held across an await, while a Semaphore may
        /// be released on whatever thread resumes. It guards udpListeners, tcpListeners and
        /// tcpClients.
        /// </summary>
        private readonly System.Threading.Semaphore lockSemaphore = new Semaphore(1, 1);
        private readonly ILoggerFactory loggerFactory;
        private readonly IMqttManager mqttManager;
        /// <summary>
        /// The Lazy wrappers resolve each service from the provider on the first .Value rather than
        /// in the constructor. The ones built with GetService yield null when the service is not
        /// registered, so their readers null-check the value.
        /// </summary>
        private readonly Lazy<IStorageManager> storageManager;
        private readonly PortOperationManager portOperationManager;
        private readonly IOutputManager outputManager;
        private readonly IRecordManager recordManager;
        // UDP output events (type UdpSend) send datagrams through this shared sender: it owns its
        // connectionless socket, so sending through an existing UDP *input* listener's port would
        // also receive the datagram back.
        private readonly UdpSender udpSender;
        /// <summary>
        /// GetService returns null when no config manager is registered, which is why the
        /// RunsAsSatellite reads go through ?. and compare with true.
        /// </summary>
        private readonly Lazy<IConfigManager> configManager;
        private readonly Lazy<ILinkedUnitClientTransport> linkedUnitTransport;
        private readonly Lazy<ILinkedUnitServerHost> linkedUnitServerHost;
        private readonly Lazy<IControlSurfaceManager> controlSurfaceManager;
        private readonly Lazy<IScriptManager> scriptManager;

        /// <summary>
        /// Static, so every instance and every HTTP output event reuses one client. A request that
        /// takes longer than 10 seconds ends in an exception, which ActivateOutputEvent catches and
        /// reports as "HTTP GET failed".
        /// </summary>
        private static readonly HttpClient outputEventHttpClient = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        /// <summary>
        /// Any of these characters separates DMX levels in a payload, and runs of them collapse.
        /// For example "10, 20;;30" splits into three levels 10, 20, 30.
        /// </summary>
        private static readonly char[] DmxLevelSeparators = { ',', ';', ' ', '\t' };

        /// <summary>
        /// One listener per port, shared by every UDP (or, below, TCP) input trigger on that port.
        /// Listeners whose port no enabled trigger uses after a rebuild are disposed and removed.
        /// </summary>
        private readonly Dictionary<int, UdpListener> udpListeners = new();
        private readonly Dictionary<int, TcpListener> tcpListeners = new();
        /// <summary>
        /// Keyed by lower-cased, trimmed address plus port, so " Host " and "host" on the same port
        /// share one connector.
        /// </summary>
        private readonly Dictionary<TcpEndpoint, TcpClientInfo> tcpClients = new();
        /// <summary>
        /// Per input trigger id, the latest (triggered, value, time) reported by its instance,
        /// starting as (false, null, null). Cleared and refilled on every rebuild.
        /// lock(triggerData) also guards triggerEntities and triggerFireCounts.
        /// </summary>
        private readonly Dictionary<int, ISubjectWithValue<(bool triggered, object value, DateTime? lastTriggered)>> triggerData = new();
        // Live input trigger entities by id, so GetInputTriggerStates can render a received value the way the input configuration does.
        private readonly Dictionary<int, InputTrigger> triggerEntities = new();
        // Trigger fires per input trigger - the heartbeat's live firing display.
        private readonly Dictionary<int, long> triggerFireCounts = new();
        /// <summary>
        /// Logical level (before inversion) of every digital output this unit has driven, keyed by
        /// (unit, port). Unit 0 means this unit's own ports. Used to raise digitalOutputChanged
        /// only on a change.
        /// </summary>
        private readonly ConcurrentDictionary<(int unit, int port), bool> digitalOutputLevels = new();
        // The last pin level sent to each Satellite Unit's digital output ports.
        private readonly ConcurrentDictionary<(int unit, int port), bool> satelliteDigitalOutputPins = new();
        /// <summary>
        /// Raised by SetDigitalOutputLevel with the logical level whenever a (unit, port) level
        /// differs from the recorded one or is recorded for the first time.
        /// </summary>
        private readonly Subject<(int unit, int port, bool on)> digitalOutputChanged = new();
        // Active DMX Channel output events, keyed by output event id, each holding its channel override.
        private readonly Dictionary<int, (int universeId, int channel, byte[] values, bool ignoreBlackout, long generation)> dmxChannelLevels = new();
        /// <summary>
        /// Raised with true when an output event first takes a channel override and with false when
        /// it gives it up (release, timed off or reconciliation).
        /// </summary>
        private readonly Subject<(int outputEventId, bool on)> dmxChannelOutputChanged = new();
        // Input triggers bound to plugin triggers: plugin trigger code -> the plugin code and instance.
        private readonly Dictionary<string, List<(string pluginCode, TriggerInstance instance)>> pluginTriggers = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Control Value input triggers keyed by the control code they watch (case-insensitive).
        /// Each entry keeps the edge detector that turns value updates into start and stop edges.
        /// The rebuild inspects these detectors to find triggers still holding their action.
        /// </summary>
        private readonly Dictionary<string, List<(InputTrigger trigger, TriggerInstance instance, ActualModels.ControlValueEdgeDetector detector)>> controlValueTriggers = new(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Created once by EnsureControlValueSubscription and kept across rebuilds, since it reads
        /// controlValueTriggers at each update. Disposed in DisposeAsync.
        /// </summary>
        private IDisposable controlValueSubscription;
        private readonly Lazy<IControlValueManager> controlValueManager;
        private readonly Lazy<ITimelineHoldCoordinator> timelineHoldCoordinator;
        private readonly Lazy<OscServer> oscServer;
        private readonly Lazy<PluginActionRegistry> pluginActionRegistry;
        private readonly Lazy<MusicTriggerDispatcher> musicTriggers;
        private readonly Lazy<IBoardDigitalIo> boardDigitalIo;   // null on systems with no board digital io
        private readonly Lazy<BoardDigitalInputTriggers> boardInputTriggers;
        private IDisposable mainUnitDigitalOutputs;              // the Main Unit's digital outputs directed to this Satellite Unit
        /// <summary>
        /// Incremented under lock(dmxChannelLevels) for every DMX channel "on", giving each press a
        /// unique number that its delayed off must match.
        /// </summary>
        private long dmxChannelGeneration;

        /// <summary>
        /// Stores the directly injected services and wraps the rest in Lazy so nothing but the
        /// constructor arguments is resolved up front.
        /// </summary>
        public ExtConnManager(
            ILogger<ExtConnManager> logger,
            ILoggerFactory loggerFactory,
            PortOperationManager portOperationManager,
            IMqttManager mqttManager,
            IOutputManager outputManager,
            IRecordManager recordManager,
            UdpSender udpSender,
            IServiceProvider serviceProvider)
        {
            this.log = logger;
            this.loggerFactory = loggerFactory;
            this.mqttManager = mqttManager;
            this.outputManager = outputManager;
            this.portOperationManager = portOperationManager;
            this.recordManager = recordManager;
            this.udpSender = udpSender;
            storageManager = new Lazy<IStorageManager>(() => serviceProvider.GetRequiredService<IStorageManager>());
            this.configManager = new Lazy<IConfigManager>(() => serviceProvider.GetService<IConfigManager>());
            this.linkedUnitTransport = new Lazy<ILinkedUnitClientTransport>(() => serviceProvider.GetService<ILinkedUnitClientTransport>());
            this.linkedUnitServerHost = new Lazy<ILinkedUnitServerHost>(() => serviceProvider.GetService<ILinkedUnitServerHost>());
            this.controlSurfaceManager = new Lazy<IControlSurfaceManager>(() => serviceProvider.GetRequiredService<IControlSurfaceManager>());
            this.scriptManager = new Lazy<IScriptManager>(() => serviceProvider.GetRequiredService<IScriptManager>());
            this.oscServer = new Lazy<OscServer>(() => serviceProvider.GetRequiredService<OscServer>());
            this.controlValueManager = new Lazy<IControlValueManager>(() => serviceProvider.GetRequiredService<IControlValueManager>());
            this.timelineHoldCoordinator = new Lazy<ITimelineHoldCoordinator>(() => serviceProvider.GetRequiredService<ITimelineHoldCoordinator>());
            this.pluginActionRegistry = new Lazy<PluginActionRegistry>(() => serviceProvider.GetRequiredService<PluginActionRegistry>());
            // Unlike the other Lazy values this dispatcher is constructed here, not resolved, so
            // this class disposes it in DisposeAsync.
            this.musicTriggers = new Lazy<MusicTriggerDispatcher>(() => new MusicTriggerDispatcher(
                loggerFactory.CreateLogger<MusicTriggerDispatcher>(),
                serviceProvider.GetRequiredService<IMusicSignalManager>(),
                serviceProvider.GetRequiredService<IAudioTriggerManager>()));
            // Null both when no IIoManager is registered and when the one found reports no board
            // digital I/O.
            this.boardDigitalIo = new Lazy<IBoardDigitalIo>(() => serviceProvider.GetService<IIoManager>()?.BoardDigitalIo);
            // Built only when board digital I/O exists, otherwise null. Callers therefore use ?.
            // or an "is { }" pattern.
            this.boardInputTriggers = new Lazy<BoardDigitalInputTriggers>(() => boardDigitalIo.Value is { } io ? new BoardDigitalInputTriggers(io, loggerFactory.CreateLogger<BoardDigitalInputTriggers>()) : null);
        }

        /// <summary>
        /// Null becomes an empty string. " Host.Local " becomes "host.local". Used only for the TCP
        /// client map key.
        /// </summary>
        static string NormalizeAddress(string address) => (address ?? string.Empty).ToLowerInvariant().Trim();

        /// <summary>
        /// Extracts a number from a value payload. Null or blank payloads, a JSON path that matches
        /// nothing, unparsable JSON and non-numeric text all return null. Without a path "  42.5 "
        /// gives 42.5. With path "$.v" and payload {"v":0.3} the selected token's text is parsed.
        /// </summary>
        static double? ParseNumericPayload(string payload, string jsonPath)
        {
            if (string.IsNullOrWhiteSpace(payload)) return null;

            string text = payload.Trim();
            // A JSON path switches the payload from plain text to JSON. Any parse or path error is
            // swallowed and reported as "no value" rather than thrown into the trigger's Action.
            if (!string.IsNullOrWhiteSpace(jsonPath))
            {
                try
                {
                    var token = JToken.Parse(payload).SelectToken(jsonPath);
                    if (token is null) return null;
                    text = token.ToString();
                }
                catch
                {
                    return null;
                }
            }

            // NumberStyles.Any with the invariant culture accepts forms such as "1,000" (1000),
            // "-2.5" and "1e3", with '.' as the decimal point whatever the machine's culture.
            return double.TryParse(text, System.Globalization.NumberStyles.Any,
                System.Globalization.CultureInfo.InvariantCulture, out var raw) ? raw : null;
        }

        /// <summary>
        /// Maps raw into 0..1 across the configured range and clamps. With min 50 and max 100, raw
        /// 75 gives 0.5 and raw 120 gives 1. A reversed range (min 100, max 0) inverts, so raw 25
        /// gives 0.75. An empty range (min == max) clamps the raw value itself, so 0.4 stays 0.4
        /// and 7 becomes 1.
        /// </summary>
        static double NormalizeInput(double raw, double inputMin, double inputMax)
        {
            if (inputMax == inputMin) return Math.Clamp(raw, 0.0, 1.0);
            return Math.Clamp((raw - inputMin) / (inputMax - inputMin), 0.0, 1.0);
        }

        // A TCP client can be used by triggers and output events at once; it stays open while either holds it.
        enum TcpClientOwner
        {
            Trigger,
            OutputEvent
        }

        readonly record struct TcpEndpoint(string Address, int Port);

        /// <summary>
        /// Wraps one connector with separate reference counts for trigger and output event use. The
        /// connector is disposed only when both counts are zero.
        /// </summary>
        sealed class TcpClientInfo(TcpConnector instance)
        {
            int triggerRefs;
            int outputRefs;

            public TcpConnector Instance { get; } = instance;
            public bool InUse => triggerRefs > 0 || outputRefs > 0;
            public void AddReference(TcpClientOwner owner)
            {
                if (owner == TcpClientOwner.Trigger) triggerRefs++;
                else outputRefs++;
            }

            /// <summary>
            /// Sets the owner's count to zero rather than decrementing it, so one release drops
            /// every reference that owner added since its last release. This matches
            /// ReleaseClients, which releases a whole owner during a rebuild.
            /// </summary>
            public void ReleaseOwner(TcpClientOwner owner)
            {
                if (owner == TcpClientOwner.Trigger) triggerRefs = 0;
                else outputRefs = 0;
            }
        }

        // Each call adds a reference for its owner; ReleaseClients drops all of an owner's references.
        TcpConnector GetOrCreateTcpClient(string address, int port, TcpClientOwner owner)
        {
            // An empty address or a port of zero or less throws. The output paths check the port
            // before calling. A TCP client input trigger with a bad port ends in
            // AddTriggerInstance's catch and is logged as a failed trigger.
            ArgumentException.ThrowIfNullOrWhiteSpace(address);
            ArgumentOutOfRangeException.ThrowIfNegativeOrZero(port);
            var key = new TcpEndpoint(NormalizeAddress(address), port);
            if (!tcpClients.TryGetValue(key, out var client))
            {
                // The connector gets the address as configured, while the map key uses the
                // normalised form. Data it receives is reported as TCP client trigger debug data.
                client = new(new TcpConnector(loggerFactory.CreateLogger<TcpConnector>(), address, port, 3, v => storageManager.Value.ReportInputTriggerDebugData(TriggerTypes.TcpClient, v)));
                tcpClients[key] = client;
            }
            // Counted even when the connector already existed, so both owners can hold the same
            // connector at once.
            client.AddReference(owner);
            return client.Instance;
        }

        /// <summary>
        /// Drops all of one owner's references. Connectors no longer used by either owner are
        /// disposed and removed. Dispose and clear errors are only logged, so one bad connector
        /// does not stop the rest.
        /// </summary>
        void ReleaseClients(TcpClientOwner owner)
        {
            // ToList takes a snapshot because entries are removed from the dictionary inside the
            // loop.
            foreach (var kvp in tcpClients.ToList())
            {
                var info = kvp.Value;
                info.ReleaseOwner(owner);
                // When triggers let go, the connector's trigger registrations are cleared too,
                // since the rebuild re-adds every current trigger from scratch.
                if (owner == TcpClientOwner.Trigger)
                {
                    try { info.Instance.ClearTriggers(); }
                    catch (Exception ex) { log.LogDebug(ex, "Error clearing triggers on TcpConnector {Address}:{Port}", kvp.Key.Address, kvp.Key.Port); }
                }
                if (!info.InUse)
                {
                    try { info.Instance.Dispose(); }
                    catch (Exception ex) { log.LogDebug(ex, "Error disposing TcpConnector {Address}:{Port}", kvp.Key.Address, kvp.Key.Port); }
                    tcpClients.Remove(kvp.Key);
                }
            }
        }

        /// <summary>
        /// Rebuilds TCP send clients and re-checks active DMX overrides against the new event list.
        /// A Satellite Unit treats the list as empty, so it keeps no TCP send clients and withdraws
        /// every DMX channel override. Connectors held only by output events are disposed before
        /// re-acquisition, so an unchanged TcpSend event gets a new connector, while one also held
        /// by a trigger survives.
        /// </summary>
        public async Task UpdateOutputEventManagers(IList<OutputEvent> outputEvents)
        {
            var satellite = configManager.Value?.RunsAsSatellite == true;
            if (satellite) outputEvents = new List<OutputEvent>();
            lockSemaphore.WaitOne();
            try
            {
                // Released before re-adding, so a TcpSend event that was deleted, disabled or
                // changed no longer keeps its old connector open.
                ReleaseClients(TcpClientOwner.OutputEvent);
                ReconcileDmxChannelLevels(outputEvents);
                foreach (var outputEvent in outputEvents)
                {
                    if (outputEvent.Enabled && outputEvent.Type == OutputEventTypes.TcpSend)
                    {
                        // A destination that does not yield an IP, or a port of zero or less,
                        // simply gets no pre-opened client. ActivateOutputEvent reports the
                        // problem when the event fires.
                        var ip = outputEvent.GetDestinationAsIP();
                        if (ip is not null && outputEvent.Port > 0)
                            GetOrCreateTcpClient(ip.ToString(), outputEvent.Port, TcpClientOwner.OutputEvent);
                    }
                }
            }
            finally
            {
                lockSemaphore.Release();
            }
        }

        /// <summary>
        /// Rebuilds every input trigger. Under lockSemaphore it records which Control Value
        /// triggers hold their action, clears all transport registrations, then adds each enabled,
        /// licensed trigger anew. Afterwards it disposes listeners on ports no longer used. Outside
        /// the semaphore it releases held actions that the new set did not carry over. The same
        /// InputTrigger id always gets a fresh TriggerInstance.
        /// </summary>
        public async Task UpdateInputTriggerManagers(IList<InputTrigger> inputTriggers)
        {
            var satellite = configManager.Value?.RunsAsSatellite == true;
            if (satellite)
            {
                // A Satellite Unit wires only its own digital input triggers from the Main Unit's list.
                var ownApiId = linkedUnitTransport.Value?.OwnApiId;
                // Without a known own id the Satellite Unit wires nothing. With one, it keeps only
                // DigitalInput triggers assigned to that id.
                inputTriggers = ownApiId is { } own ? inputTriggers.Where(x => x.Type == TriggerTypes.DigitalInput && x.SatelliteUnitApiId == own).ToList() : new List<InputTrigger>();
            }

            // Collected inside the semaphore and acted on after it is released, so the release
            // actions do not run while the rebuild holds the lock.
            var toRelease = new List<TriggerInstance>();
            var retainedTriggerIds = new HashSet<int>();
            // Filled by the clear step before any AddTriggerInstance call, which reads it for
            // Control Value triggers, so that order must be kept.
            List<(string code, InputTrigger trigger, TriggerInstance instance)> heldControlValues = null;
            // Ports used by at least one trigger in this rebuild. Listeners on other ports are
            // disposed at the end.
            var activeUdp = new HashSet<int>();
            var activeTcp = new HashSet<int>();
            // Builds one trigger's instance and registers it with its transport. Any exception is
            // caught and logged, so one bad trigger does not stop the rest of the rebuild.
            async Task AddTriggerInstance(InputTrigger trigger)
            {
                try
                {
                    // The Action receives either a bool edge (true start, false stop) or, for
                    // value-mode triggers, a string payload. Its behaviour is fixed by the trigger
                    // captured here, which is what lets a later release still act on the old
                    // configuration.
                    var instance = new TriggerInstance()
                    {
                        Id = trigger.InputTriggerId,
                        Action = async (id, v) =>
                        {
                            log.LogDebug("Input trigger id {Id} of type {TriggerType} triggered with value {TriggerValue}", id, trigger.Type, v);
                            // Count this firing toward the heartbeat's live per-input firing display. Value triggers
                            // count every delivery; the others count their activations.
                            if (trigger.Mode == TriggerModes.Value || (v is bool on && on))
                                CountTriggerFire(id);
                            // Value-mode triggers only drive a continuous action. For example
                            // payload "75" with range 50..100 becomes 0.5 before any transform
                            // script. Payloads that do not parse to a number are dropped.
                            if (trigger.Mode == TriggerModes.Value)
                            {
                                if (trigger.ContinuousAction is not null &&
                                    v is string payload &&
                                    ParseNumericPayload(payload, trigger.InputJsonPath) is { } textRaw)
                                {
                                    var normalized = NormalizeInput(textRaw, trigger.InputMin, trigger.InputMax);
                                    if (!string.IsNullOrEmpty(trigger.ValueTransformScriptCode))
                                    {
                                        // A transform script that returns no value drops this
                                        // delivery entirely. Otherwise its result replaces the
                                        // normalised value.
                                        var transformed = scriptManager.Value.TransformValue(trigger.ValueTransformScriptCode, normalized, payload);
                                        if (!transformed.HasValue)
                                            return;
                                        normalized = transformed.Value;
                                    }

                                    log.LogDebug("Input trigger {Id} value payload '{Payload}' -> raw {Raw} -> normalized {Norm:F3}",
                                        id, payload, textRaw, normalized);

                                    // The origin tags the value as written by this trigger.
                                    // OnControlValueStatus uses the tag to skip a trigger's own
                                    // writes.
                                    controlSurfaceManager.Value.ApplyContinuousActionValue(trigger.ContinuousAction, normalized,
                                        ActualModels.ControlValueOrigins.Trigger(trigger.InputTriggerId));
                                }
                                // Value-mode triggers stop here, so they never reach timeline
                                // edges, the recorder or the start/release actions below.
                                return;
                            }

                            if (v is bool edge)
                            {
                                // Timeline Marks wait on these edges regardless of which other action the trigger runs.
                                timelineHoldCoordinator.Value.OnTriggerEdge(trigger.Code, edge);
                            }

                            // The configured record trigger toggles the recorder with its edge, on
                            // top of any action it also runs.
                            if (id == storageManager.Value.RecordInputTriggerId && v is bool record)
                                portOperationManager.TriggerRecorder(record);
                            // While the recorder is active, trigger actions are suppressed. The
                            // timeline edge and the recorder toggle above still happen.
                            if (!recordManager.IsRecorderActive)
                            {
                                // On release a held action (lights) must end; everything else just ignores falses.
                                if (v is bool edge2 && edge2)
                                    await storageManager.Value.ProcessTriggerAction(trigger.Action, ActualModels.ControlValueOrigins.Trigger(trigger.InputTriggerId), scriptContext: new ScriptInvocation { Source = trigger.Type.ToString().ToUpper(), TriggerCode = trigger.Code, Payload = v as string });
                                else if (v is bool)
                                    await storageManager.Value.ProcessTriggerRelease(trigger.Action, ActualModels.ControlValueOrigins.Trigger(trigger.InputTriggerId));
                            }
                        }
                    };

                    // Starts as "not triggered, no value, never fired" until the transport reports
                    // data.
                    var triggerSubject = new SubjectWithValue<(bool triggered, object value, DateTime? lastTriggered)>((false, null, null), false);
                    lock (triggerData)
                    {
                        // Add throws on a repeated id. That is caught below, so a second trigger
                        // with the same id in one list is logged and skipped. Clearing both maps
                        // at the start of each rebuild keeps ids from the previous build from
                        // colliding.
                        triggerData.Add(trigger.InputTriggerId, triggerSubject);
                        triggerEntities[trigger.InputTriggerId] = trigger;
                    }

                    // Every report from the instance, from its transport or injected, updates the
                    // live state with the current UTC time.
                    instance.ReceivedData.Subscribe(v =>
                    {
                        triggerSubject.OnNext((v.Item1, v.Item2, DateTime.UtcNow));
                    });

                    switch (trigger.Type)
                    {
                        case TriggerTypes.UDP:
                            // A missing listener with a port of zero or less leaves udpListener
                            // null (TryGetValue's default), and the trigger is skipped at the null
                            // check.
                            if (!udpListeners.TryGetValue(trigger.Port, out var udpListener) && trigger.Port > 0)
                            {
                                udpListener = new UdpListener(loggerFactory.CreateLogger<UdpListener>(), trigger.Port);
                                // A failed bind is raised as a config issue and the listener is
                                // not stored, so the next rebuild tries to bind the port again.
                                if (!udpListener.Start())
                                {
                                    configManager.Value.AddConfigIssue(new ConfigIssue(
                                        $"UDP_TRIGGER_PORT_{trigger.Port}_IN_USE",
                                        $"UDP input trigger port {trigger.Port}",
                                        $"Unable to bind UDP port {trigger.Port} for input triggers. The port may already be in use by another application.",
                                        IssueSeverities.Error
                                    ));
                                    udpListener.Dispose();
                                    udpListener = null;
                                }
                                else
                                {
                                    udpListeners[trigger.Port] = udpListener;
                                }
                            }
                            if (udpListener is null) break;
                            // Marks the port as in use so the listener survives the cleanup after
                            // the rebuild.
                            activeUdp.Add(trigger.Port);
                            if (!string.IsNullOrWhiteSpace(trigger.StartPayload))
                                udpListener.AddTrigger(trigger.StartPayload, instance, true);
                            if (!string.IsNullOrWhiteSpace(trigger.StopPayload))
                                udpListener.AddTrigger(trigger.StopPayload, instance, false);
                            break;

                        case TriggerTypes.TCP:
                            if (!tcpListeners.TryGetValue(trigger.Port, out var tcpListener) && trigger.Port > 0)
                            {
                                tcpListener = new(loggerFactory.CreateLogger<TcpListener>(), trigger.Port, payloadDebugLogger: v =>
                                {
                                    storageManager.Value.ReportInputTriggerDebugData(TriggerTypes.TCP, v);
                                });
                                if (!tcpListener.Start())
                                {
                                    configManager.Value.AddConfigIssue(new ConfigIssue(
                                        $"TCP_TRIGGER_PORT_{trigger.Port}_IN_USE",
                                        $"TCP input trigger port {trigger.Port}",
                                        $"Unable to bind TCP port {trigger.Port} for input triggers. The port may already be in use by another application.",
                                        IssueSeverities.Error
                                    ));
                                    tcpListener.Dispose();
                                    tcpListener = null;
                                }
                                else
                                {
                                    tcpListeners[trigger.Port] = tcpListener;
                                }
                            }
                            if (tcpListener is null) break;
                            activeTcp.Add(trigger.Port);
                            if (!string.IsNullOrWhiteSpace(trigger.StartPayload))
                                tcpListener.AddTrigger(trigger.StartPayload, instance, true);
                            if (!string.IsNullOrWhiteSpace(trigger.StopPayload))
                                tcpListener.AddTrigger(trigger.StopPayload, instance, false);
                            break;

                        case TriggerTypes.TcpClient:
                            // Unlike the listener cases the address is required, because this unit
                            // connects out to the host rather than listening.
                            if (string.IsNullOrWhiteSpace(trigger.Address))
                            {
                                log.LogWarning("Input trigger '{Name}' ({Id}) is a TCP client but has no host address; not started.", trigger.Name, trigger.InputTriggerId);
                                break;
                            }
                            var tcpClient = GetOrCreateTcpClient(trigger.Address, trigger.Port, TcpClientOwner.Trigger);

                            if (!string.IsNullOrWhiteSpace(trigger.StartPayload))
                                tcpClient.AddTrigger(trigger.StartPayload, instance, true);
                            if (!string.IsNullOrWhiteSpace(trigger.StopPayload))
                                tcpClient.AddTrigger(trigger.StopPayload, instance, false);
                            break;

                        case TriggerTypes.ArtNet:
                            // The three DMX input types share one registration on the output
                            // manager and differ only in the stream port type.
                            outputManager.AddTrigger(StreamPortTypes.ArtNet, instance, trigger.UniverseId, trigger.Channel, trigger.Threshold, trigger.DmxTriggerMode);
                            break;
                        case TriggerTypes.sACN:
                            outputManager.AddTrigger(StreamPortTypes.sACN, instance, trigger.UniverseId, trigger.Channel, trigger.Threshold, trigger.DmxTriggerMode);
                            break;
                        case TriggerTypes.DmxSerial:
                            outputManager.AddTrigger(StreamPortTypes.DmxSerial, instance, trigger.UniverseId, trigger.Channel, trigger.Threshold, trigger.DmxTriggerMode);
                            break;
                        case TriggerTypes.DigitalInput:
                            // A digital input on a Satellite Unit is wired by that unit itself, not here.
                            if (trigger.SatelliteUnitApiId is not null && configManager.Value?.RunsAsSatellite != true)
                                break;
                            // Only a Control Value action with a Momentary operation makes the
                            // digital input one-shot per edge.
                            var edgeOneShot = trigger.Action is { Type: TriggerActionTypes.ControlValue } &&
                                trigger.Action.ControlValueOperation == ControlValueOperation.Momentary;
                            outputManager.AddTriggerDigitalInput(instance, trigger.UniverseId, trigger.Threshold, edgeOneShot);
                            // A local digital input port is event-driven, not polled: register the
                            // trigger with its listener so edges arrive as they happen.
                            if (boardInputTriggers.Value is { } boardInputs && boardInputs.HasPort(trigger.UniverseId))
                                boardInputs.AddTrigger(instance, trigger.UniverseId, trigger.Threshold, edgeOneShot);
                            break;

                        case TriggerTypes.MQTT:
                            if (string.IsNullOrWhiteSpace(trigger.Address)) break;
                            // The topic is lower-cased and trimmed. Value mode delivers the raw
                            // payload. Otherwise the start and stop payloads decide the edge.
                            if (trigger.Mode == TriggerModes.Value)
                                await mqttManager.AddValueTrigger(trigger.Address.ToLower().Trim(), instance);
                            else
                                await mqttManager.AddTrigger(trigger.Address.ToLower().Trim(), trigger.StartPayload, trigger.StopPayload, instance);
                            break;

                        case TriggerTypes.ControlValue:
                            if (string.IsNullOrWhiteSpace(trigger.Address)) break;
                            var address = trigger.Address.Trim();
                            // A Control Value action addressed at its own control would make the trigger fire itself, so it does not start.
                            if (trigger.Mode == TriggerModes.Value &&
                                trigger.ContinuousAction?.Target == ContinuousActionTarget.ControlValue &&
                                string.Equals(trigger.ContinuousAction.TargetCode?.Trim(), address, StringComparison.OrdinalIgnoreCase))
                            {
                                log.LogWarning("Input trigger '{Name}' ({Id}) reads Control Value {Code} and writes it back through its value target, which would loop; not started.",
                                    trigger.Name, trigger.InputTriggerId, address);
                                break;
                            }
                            // The detector turns Control Value updates into start and stop edges
                            // from the threshold and the start and stop payloads. It ignores
                            // updates whose origin is this trigger.
                            var detector = new ActualModels.ControlValueEdgeDetector(
                                trigger.Threshold,
                                trigger.StartPayload,
                                trigger.StopPayload,
                                ActualModels.ControlValueOrigins.Trigger(trigger.InputTriggerId));
                            // With no held entry for this id the result is the default tuple,
                            // whose trigger is null, so nothing is inherited.
                            var inherited = heldControlValues.FirstOrDefault(x => x.trigger.InputTriggerId == trigger.InputTriggerId);
                            // The new trigger takes over a held action only if it is an edge
                            // trigger, watches the same control and HeldTriggerRelease allows it.
                            // Otherwise the old hold is released after the rebuild.
                            var inheritingControlValue = trigger.Mode != TriggerModes.Value &&
                                inherited.trigger is not null &&
                                string.Equals(inherited.code, address, StringComparison.OrdinalIgnoreCase) &&
                                ActualModels.HeldTriggerRelease.CanInherit(inherited.trigger, trigger);
                            if (inheritingControlValue) retainedTriggerIds.Add(trigger.InputTriggerId);
                            lock (controlValueTriggers)
                            {
                                if (!controlValueTriggers.TryGetValue(address, out var controlValueItems))
                                {
                                    controlValueItems = new();
                                    controlValueTriggers[address] = controlValueItems;
                                }
                                controlValueItems.Add((trigger, instance, detector));
                            }
                            // The subscription is created once and reused. It reads
                            // controlValueTriggers at each update, so the freshly added entry is
                            // seen.
                            EnsureControlValueSubscription();
                            // Arms the new detector from the control's present value. An inherited
                            // hold is either kept or released here.
                            await ArmControlValueTrigger(trigger, instance, detector, address, inheritingControlValue);
                            break;

                        case TriggerTypes.Plugin:
                            if (string.IsNullOrWhiteSpace(trigger.Code)) break;
                            lock (pluginTriggers)
                            {
                                // Trimmed trigger code keys the list case-insensitively, so
                                // several input triggers may answer the same plugin trigger code.
                                if (!pluginTriggers.TryGetValue(trigger.Code.Trim(), out var currentPluginTriggers))
                                {
                                    currentPluginTriggers = [];
                                    pluginTriggers[trigger.Code.Trim()] = currentPluginTriggers;
                                }
                                // The trigger's address names the plugin it accepts. A blank
                                // address is stored as null or empty and matches a firing from any
                                // plugin.
                                currentPluginTriggers.Add((trigger.Address?.Trim(), instance));
                            }
                            break;

                        case TriggerTypes.Music:
                            // The dispatcher is created on first use. After the loop,
                            // CompleteRebuild finishes the rebuild only if it was created.
                            musicTriggers.Value.Add(trigger, instance);
                            break;

                        case TriggerTypes.HTTP:
                            if (string.IsNullOrWhiteSpace(trigger.Address)) break;
                            if (trigger.Mode == TriggerModes.Value)
                                DynamicUrlTriggerMiddleware.AddValueTrigger(trigger.Address.ToLower().Trim(), instance);
                            else
                                DynamicUrlTriggerMiddleware.AddTrigger(trigger.Address.ToLower().Trim(), instance);
                            break;

                        case TriggerTypes.OSC:
                            if (string.IsNullOrWhiteSpace(trigger.Address)) break;
                            if (trigger.Mode == TriggerModes.Value)
                            {
                                OscServer.AddValueTrigger(trigger.Address.ToLower().Trim(), instance);
                            }
                            else
                            {
                                // Edge-mode OSC triggers get an action item derived from their
                                // configured action before they are registered. Value mode needs
                                // none.
                                instance.ActiveItem = OscServer.GetActionItem(trigger.Action);
                                OscServer.AddTrigger(trigger.Address.ToLower().Trim(), trigger.StartPayload, trigger.StopPayload,
                                    instance);
                            }
                            break;

                        default:
                            break;
                    }
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Failed to add input trigger for id {Id} of type {TriggerType}: {Message}",
                        trigger.InputTriggerId, trigger.Type, ex.Message);
                }
            }

            // Blocks this thread until any other rebuild or TCP client lookup has finished.
            lockSemaphore.WaitOne();
            try
            {
                // Live state is cleared under its own lock, so GetInputTriggerStates sees either
                // the old set or an empty one, never a half-cleared map.
                lock (triggerData)
                {
                    triggerData.Clear();
                    triggerEntities.Clear();
                }
                DynamicUrlTriggerMiddleware.ClearTriggers();
                OscServer.ClearTriggers();
                await mqttManager.ClearTriggers();
                // Must run before controlValueTriggers is cleared. It captures edge triggers whose
                // detector still reports triggered, so their hold can be inherited or released
                // once the new set is in place.
                lock (controlValueTriggers)
                {
                    // Control Value triggers holding their action now, so the rebuilt set can inherit or release them.
                    heldControlValues = controlValueTriggers
                        .SelectMany(kvp => kvp.Value
                            .Where(x => x.trigger.Mode != TriggerModes.Value && x.detector.IsTriggered)
                            .Select(x => (kvp.Key, x.trigger, x.instance)))
                        .ToList();
                    controlValueTriggers.Clear();
                }
                lock (pluginTriggers)
                    pluginTriggers.Clear();
                // Checked so a rebuild with no music triggers does not construct the dispatcher
                // only to clear it.
                if (musicTriggers.IsValueCreated)
                    musicTriggers.Value.Clear();
                foreach (var listener in udpListeners.Values)
                    listener.ClearTriggers();
                foreach (var listener in tcpListeners.Values)
                    listener.ClearTriggers();
                ReleaseClients(TcpClientOwner.Trigger);
                outputManager.ClearTriggers();
                // Reading Value here creates the board input listener on first rebuild. It is null
                // on systems without board digital I/O.
                boardInputTriggers.Value?.Clear();
                foreach (var trigger in inputTriggers)
                {
                    if (!trigger.Enabled) continue;
                    // When no config manager is present, no licence check is made and every
                    // enabled trigger is added.
                    var addTriggerLicense = configManager.Value;
                    if (addTriggerLicense is not null && !LicenseTiers.IsLicensed(addTriggerLicense, trigger.Type)) continue;
                    await AddTriggerInstance(trigger);
                }
                if (musicTriggers.IsValueCreated)
                    musicTriggers.Value.CompleteRebuild();
                // Every held entry whose id did not inherit its hold is released after the
                // semaphore is released, with the old instance and so the old configuration.
                foreach (var held in heldControlValues)
                {
                    if (!retainedTriggerIds.Contains(held.trigger.InputTriggerId))
                        toRelease.Add(held.instance);
                }
                // ToList snapshots the dictionary because unused listeners are removed inside the
                // loop.
                foreach (var listener in udpListeners.ToList())
                {
                    if (!activeUdp.Contains(listener.Key))
                    {
                        listener.Value.Dispose();
                        udpListeners.Remove(listener.Key);
                    }
                }
                foreach (var listener in tcpListeners.ToList())
                {
                    if (!activeTcp.Contains(listener.Key))
                    {
                        listener.Value.Dispose();
                        tcpListeners.Remove(listener.Key);
                    }
                }
            }
            finally
            {
                lockSemaphore.Release();
            }
            log.LogDebug("Input triggers rebuilt: {Count}{Scope}", inputTriggers.Count, configManager.Value?.RunsAsSatellite == true ? " (this Satellite Unit's own digital inputs)" : string.Empty);

            // Control Value triggers that were holding their action and are not carried over by the rebuilt
            // set release it, or the action would stay held with nothing left to release it.
            foreach (var left in toRelease)
            {
                log.LogDebug("Input trigger id {Id} was removed or changed while holding its action; releasing it", left.Id);
                // Calls the old instance with false, which for an edge trigger runs its release
                // action (unless the recorder is active). A failure is logged and the remaining
                // releases still run.
                try { await left.Action(left.Id, false); }
                catch (Exception ex) { log.LogWarning(ex, "Failed to release input trigger id {Id}", left.Id); }
            }
        }

        /// <summary>
        /// Fires every registered trigger for the code whose plugin matches, or that accepts any
        /// plugin. Returns false for a blank code, an unknown code or no matching plugin. Example:
        /// code "go" registered once with address "A" and once blank. Firing from plugin "B" runs
        /// only the blank one.
        /// </summary>
        public async Task<bool> FirePluginTrigger(string pluginCode, string triggerCode)
        {
            if (string.IsNullOrWhiteSpace(triggerCode)) return false;

            List<(string pluginCode, TriggerInstance instance)> currentTriggers;
            lock (pluginTriggers)
            {
                if (!pluginTriggers.TryGetValue(triggerCode.Trim(), out var found)) return false;
                // The filtered list is copied under the lock and used outside it, since each
                // Action is awaited.
                currentTriggers = found.Where(x => string.IsNullOrEmpty(x.pluginCode) || string.Equals(x.pluginCode, pluginCode, StringComparison.OrdinalIgnoreCase)).ToList();
            }
            if (currentTriggers.Count == 0) return false;

            foreach (var trigger in currentTriggers)
            {
                // A plugin fires its trigger and moves on: no release follows.
                await trigger.instance.Action(trigger.instance.Id, true);
                // Injected so the live trigger state shows the firing and which plugin caused it.
                trigger.instance.InjectReceivedData.OnNext((true, "Fired by " + pluginCode));
            }
            return true;
        }

        /// <summary>
        /// Arms every registered Control Value trigger from the current control values. The
        /// snapshot lets the awaits run outside the lock. Detectors that are already armed only
        /// have their triggered state read.
        /// </summary>
        public async Task ArmControlValueTriggers()
        {
            List<(string code, InputTrigger trigger, TriggerInstance instance, ActualModels.ControlValueEdgeDetector detector)> currentTriggers;
            lock (controlValueTriggers)
                currentTriggers = controlValueTriggers.SelectMany(x => x.Value.Select(b => (x.Key, b.trigger, b.instance, b.detector))).ToList();

            foreach (var entry in currentTriggers)
                await ArmControlValueTrigger(entry.trigger, entry.instance, entry.detector, entry.code);
        }

        /// <summary>
        /// Aligns an edge detector with the control's present value so the first later change, not
        /// the current position, produces an edge. When inheritsHold is set, this decides whether
        /// an inherited hold continues or is released now.
        /// </summary>
        async Task ArmControlValueTrigger(InputTrigger trigger, TriggerInstance instance, ActualModels.ControlValueEdgeDetector detector, string code, bool inheritsHold = false)
        {
            // Value-mode triggers have no edges to arm.
            if (trigger.Mode == TriggerModes.Value) return;

            // Start from wherever the control currently stands, so its current position
            // does not count as an edge.
            var armed = false;
            bool currentlyTriggered;
            lock (detector)
            {
                // A detector arms only once. If no status with a value is found yet, it stays
                // unarmed and ArmControlValueTriggers can try again.
                if (!detector.IsArmed)
                {
                    var status = controlValueManager.Value.GetStatuses()
                        .FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));
                    if (!detector.IsArmed && status != null && status.HasValue)
                    {
                        detector.Evaluate(status);
                        armed = true;
                    }
                }
                // Read inside the same lock: a Control Value update can land between Evaluate and a separate
                // IsTriggered read, which would drop the trigger's original start (its release then never ran).
                currentlyTriggered = detector.IsTriggered;
            }
            // An inherited hold keeps its action running with no new start. If the control already
            // dropped below the start condition, the release runs now instead of never.
            if (inheritsHold)
            {
                if (!currentlyTriggered)
                    await instance.Action(instance.Id, false);
                return;
            }
            // Only a detector armed just now, whose control already stands in the triggered state
            // and whose action is held while pressed, starts it. A detector armed earlier does not
            // start the action twice.
            if (armed && currentlyTriggered && trigger.Action?.IsHeldWhilePressed == true)
                await instance.Action(instance.Id, true);
        }

        void EnsureControlValueSubscription()
        {
            if (controlValueSubscription != null)
                return;

            controlValueSubscription = controlValueManager.Value.ControlValueUpdated.Subscribe(status =>
            {
                // Each update is handled without being awaited. Only a faulted task is logged, so
                // a failing action never reaches the Control Value stream.
                OnControlValueStatus(status).ContinueWith(t => log.LogWarning(t.Exception, "Failed to process Control Value status for input triggers"),
                    CancellationToken.None, TaskContinuationOptions.OnlyOnFaulted, TaskScheduler.Default);
            });
        }

        async Task OnControlValueStatus(ActualModels.ControlValueStatus status)
        {
            List<(InputTrigger trigger, TriggerInstance instance, ActualModels.ControlValueEdgeDetector detector)> triggers;
            lock (controlValueTriggers)
            {
                // Look-up uses the map's case-insensitive comparer. Controls with no trigger
                // return at once.
                if (!controlValueTriggers.TryGetValue(status.Code, out var found))
                    return;
                triggers = found.ToList();
            }

            // Only a display text for the live state. For example LEVEL 0.42 shows "42%", TOGGLE 0
            // shows "Off", and a SELECTOR without a choice name at 2 shows "2.000".
            var displayValue = status.Kind?.ToUpperInvariant() switch
            {
                "LEVEL" => $"{status.Value * 100:F0}%",
                "TOGGLE" => status.Value == 0 ? "Off" : "On",
                "SELECTOR" => status.ChoiceName ?? $"{status.Value:F3}",
                _ => $"{status.Value:F3}"
            };

            foreach (var item in triggers)
            {
                if (item.trigger.Mode == TriggerModes.Value)
                {
                    // Only a value set by something other than this trigger reaches the action, so the
                    // trigger's own writes cannot loop back.
                    var foreign = status.HasValue && status.HasOriginOtherThan(ActualModels.ControlValueOrigins.Trigger(item.trigger.InputTriggerId));
                    // The value is sent as invariant text, for example 0.5 as "0.5000", so the
                    // Action's ParseNumericPayload reads it back as a number.
                    if (foreign)
                        await item.instance.Action(item.instance.Id, status.Value.ToString("F4", System.Globalization.CultureInfo.InvariantCulture));
                    // The state is updated even for the trigger's own write, with triggered false
                    // in that case.
                    item.instance.InjectReceivedData.OnNext((foreign, displayValue));
                }
                else
                {
                    ActualModels.ControlValueEdgeDetector.EdgeResults edge;
                    // Evaluated under the detector's lock, the same lock ArmControlValueTrigger
                    // uses, so arming and updates do not interleave.
                    lock (item.detector)
                        edge = item.detector.Evaluate(status);
                    if (edge == ActualModels.ControlValueEdgeDetector.EdgeResults.Start)
                        await item.instance.Action(item.instance.Id, true);
                    else if (edge == ActualModels.ControlValueEdgeDetector.EdgeResults.Stop)
                        await item.instance.Action(item.instance.Id, false);
                    // Shows the detector's triggered state after this update whether or not an
                    // edge fired.
                    item.instance.InjectReceivedData.OnNext((item.detector.IsTriggered, displayValue));
                }
            }
        }

        static string BuildHttpOutputEventUrl(OutputEvent outputEvent)
        {
            var address = outputEvent.Address?.Trim() ?? string.Empty;
            if (address.StartsWith("http://", StringComparison.OrdinalIgnoreCase) ||
                address.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                return address;
            var destination = outputEvent.Destination?.Trim() ?? string.Empty;
            if (destination.Length == 0) return null;
            if (!destination.StartsWith("http://", StringComparison.OrdinalIgnoreCase) &&
                !destination.StartsWith("https://", StringComparison.OrdinalIgnoreCase))
                destination = "http://" + destination;
            if (address.Length > 0 && !address.StartsWith('/'))
                address = "/" + address;
            return destination + address;
        }

        /// <summary>
        /// Sends one output event and returns null on success or an error text. While output is
        /// muted every operation except Release is ignored, so held outputs can still be turned off
        /// during a mute.
        /// </summary>
        public async Task<string> ActivateOutputEvent(OutputEvent outputEvent, OutputEventOperation operation = OutputEventOperation.FireAndForget)
        {
            if (storageManager.Value.CurrentServerState.OutputMute && operation != OutputEventOperation.Release)
            {
                log.LogDebug("Ignoring output event {OutputEventCode}: output is off", outputEvent.Code);
                return null;
            }
            string error = null;
            switch (outputEvent.Type)
            {
                case OutputEventTypes.MQTT:
                    await mqttManager.Publish(outputEvent.Address, outputEvent.Payload);
                    break;
                case OutputEventTypes.DmxChannel:
                    // The DMX path honours the operation (on, off or timed pulse). The other send
                    // types here ignore it, except DigitalOutput.
                    error = ActivateDmxChannel(outputEvent, operation);
                    break;
                case OutputEventTypes.ArtNetSend:
                case OutputEventTypes.SACNInput:
                case OutputEventTypes.EnttecDmxUsbPro:
                    // Universe-source event types may still be found in stored data; they are flagged, not sent.
                    error = outputEvent.Type.Humanize() + " output events are not supported: change the type to DMX Channel";
                    log.LogWarning("Output event {OutputEventName}: {Error}", outputEvent.Name, error);
                    break;
                case OutputEventTypes.UdpSend:
                    // UDP sends keep their own sender: a datagram sent through an existing UDP
                    // *input* listener's port would be received back as a trigger.
                    var udpDestination = outputEvent.GetDestinationAsIP();
                    // Both an empty payload and one that yields no bytes are reported as "no
                    // payload" rather than sending an empty datagram.
                    var udpPayload = TriggerInstance.GetPayloadBytes(outputEvent.Payload ?? string.Empty, false);
                    if (udpDestination is null || outputEvent.Port <= 0)
                        error = "UDP output event has no destination address or port";
                    else if (udpPayload.Length == 0)
                        error = "UDP output event has no payload";
                    else
                        udpSender.SendPacket(udpDestination, outputEvent.Port, udpPayload);
                    if (error is not null)
                        log.LogWarning("UDP output event {OutputEventName}: {Error}", outputEvent.Name, error);
                    break;
                case OutputEventTypes.TcpSend:
                    var destination = outputEvent.GetDestinationAsIP();
                    var payload = TriggerInstance.GetPayloadBytes(outputEvent.Payload ?? string.Empty, false);
                    if (destination is null || outputEvent.Port <= 0)
                    {
                        error = "TCP output event has no destination address or port";
                    }
                    else if (payload.Length == 0)
                    {
                        error = "TCP output event has no payload";
                    }
                    else
                    {
                        // Only the connector lookup runs under the semaphore. The send itself runs
                        // outside it so a slow socket does not block rebuilds.
                        lockSemaphore.WaitOne();
                        TcpConnector client;
                        // If the last rebuild did not open this endpoint, the send creates it
                        // here. Each send adds an output event reference, and the next
                        // UpdateOutputEventManagers drops all of them at once.
                        try { client = GetOrCreateTcpClient(destination.ToString(), outputEvent.Port, TcpClientOwner.OutputEvent); }
                        finally { lockSemaphore.Release(); }
                        // TrySend returns an error text or null, and that is passed straight back
                        // to the caller.
                        error = client.TrySend(payload);
                    }
                    if (error != null)
                        log.LogWarning("TCP output event {OutputEventName}: {Error}", outputEvent.Name, error);
                    break;
                case OutputEventTypes.OSC:
                    {
                        if (string.IsNullOrWhiteSpace(outputEvent.Address))
                        {
                            error = "OSC output event has no address";
                            log.LogWarning("OSC output event {OutputEventName} has no address", outputEvent.Name);
                            break;
                        }
                        IPEndPoint destinationEndpoint = null;
                        if (IPEndPoint.TryParse(outputEvent.Destination ?? string.Empty, out var parsed) && parsed.Port > 0)
                            destinationEndpoint = parsed;
                        else
                        {
                            var oscHost = outputEvent.GetDestinationAsIP();
                            if (oscHost is not null && outputEvent.Port > 0)
                                destinationEndpoint = new IPEndPoint(oscHost, outputEvent.Port);
                        }
                        if (destinationEndpoint is null)
                        {
                            error = "OSC output event needs a destination in ip:port form";
                            log.LogWarning("OSC output event {OutputEventName} needs a destination in ip:port form", outputEvent.Name);
                            break;
                        }
                        // The message is sent from the running OSC server, so nothing can be sent
                        // while it is stopped.
                        if (!oscServer.Value.IsRunning)
                        {
                            error = "The OSC server is not running (check the OSC Port in System settings)";
                            log.LogWarning("OSC output event {OutputEventName} not sent: the OSC server is not running (check the OSC Port in System settings)", outputEvent.Name);
                            break;
                        }
                        var rawPayload = outputEvent.Payload ?? string.Empty;
                        var oscAddress = outputEvent.Address;
                        // "[payload]" in the address is replaced by the payload and sent with an
                        // empty string argument. Address "/cue/[payload]/go" with payload "7"
                        // sends "/cue/7/go".
                        if (oscAddress.Contains("[payload]"))
                        {
                            await oscServer.Value.SendToClient(destinationEndpoint, oscAddress.Replace("[payload]", rawPayload), string.Empty);
                        }
                        else if (double.TryParse(rawPayload, System.Globalization.NumberStyles.Float,
                                     System.Globalization.CultureInfo.InvariantCulture, out var numeric))
                        {
                            await oscServer.Value.SendToClient(destinationEndpoint, oscAddress, (float)numeric);
                        }
                        else
                        {
                            await oscServer.Value.SendToClient(destinationEndpoint, oscAddress, rawPayload);
                        }
                        break;
                    }
                case OutputEventTypes.HTTP:
                    {
                        var url = BuildHttpOutputEventUrl(outputEvent);
                        if (url == null)
                        {
                            error = "HTTP output event needs a full URL in the address or a destination host";
                            log.LogWarning("HTTP output event {OutputEventName} needs a full URL in the address or a destination host", outputEvent.Name);
                            break;
                        }
                        try
                        {
                            // Any response status counts as sent and is only logged. Only an
                            // exception, including the 10-second timeout, sets the error.
                            using var httpResponse = await outputEventHttpClient.GetAsync(url);
                            log.LogDebug("HTTP output event {OutputEventName} GET {Url} -> {StatusCode}", outputEvent.Name, url, (int)httpResponse.StatusCode);
                        }
                        catch (Exception ex)
                        {
                            error = "HTTP GET failed: " + ex.Message;
                            log.LogWarning("HTTP output event {OutputEventName} GET {Url} failed: {Error}", outputEvent.Name, url, ex.Message);
                        }
                        break;
                    }
                case OutputEventTypes.Plugin:
                    if (string.IsNullOrWhiteSpace(outputEvent.PluginName) || string.IsNullOrWhiteSpace(outputEvent.Address))
                    {
                        error = "Plugin output event needs a plugin and a target";
                        log.LogWarning("Plugin output event {OutputEventName} has no plugin/target configured", outputEvent.Name);
                        break;
                    }
                    // The provider is looked up by plugin name at send time, so a plugin that
                    // stops running makes later sends fail with an error instead of throwing.
                    var pluginProvider = pluginActionRegistry.Value.Get(outputEvent.PluginName);
                    if (pluginProvider == null)
                    {
                        error = "Plugin " + outputEvent.PluginName + " is not running or has no action provider registered";
                        log.LogWarning("Plugin output event {OutputEventName} not sent: plugin {PluginName} has no action provider registered", outputEvent.Name, outputEvent.PluginName);
                        break;
                    }
                    try
                    {
                        await pluginProvider.ExecuteAsync(outputEvent.Address, outputEvent.Payload);
                        log.LogDebug("Plugin output event {OutputEventName} executed {Target} via {PluginName}", outputEvent.Name, outputEvent.Address, outputEvent.PluginName);
                    }
                    catch (Exception ex)
                    {
                        // The provider's display name prefixes the exception message so the caller
                        // can tell which plugin failed.
                        error = pluginProvider.DisplayName + ": " + ex.Message;
                        log.LogWarning("Plugin output event {OutputEventName} target {Target} via {PluginName} failed: {Error}", outputEvent.Name, outputEvent.Address, outputEvent.PluginName, ex.Message);
                    }
                    break;
                case OutputEventTypes.DigitalOutput:
                    // Digital outputs return no error text, so this case always reports success.
                    ActivateDigitalOutput(outputEvent, operation);
                    break;
                default:
                    log.LogInformation("Unhandled output event type: {OutputEventType} for {OutputEventName}", outputEvent.Type, outputEvent.Name);
                    break;
            }
            return error;
        }

        /// <summary>
        /// Release turns the pin off, TurnOn and ToggleOn turn it on, and every other operation
        /// pulses it. The port comes from the event's UniverseId. A missing SatelliteUnitApiId
        /// targets this unit (unit 0).
        /// </summary>
        void ActivateDigitalOutput(OutputEvent outputEvent, OutputEventOperation operation)
        {
            var port = (byte)outputEvent.UniverseId;
            var inverted = outputEvent.Inverted;
            var unit = outputEvent.SatelliteUnitApiId ?? 0;

            switch (operation)
            {
                case OutputEventOperation.Release:
                    SetDigitalOutputLevel(unit, port, false, inverted);
                    return;
                case OutputEventOperation.TurnOn:
                case OutputEventOperation.ToggleOn:
                    SetDigitalOutputLevel(unit, port, true, inverted);
                    return;
                default:
                    // With no pulse width set the pulse lasts 1000 ms. The off runs on a pool
                    // thread after the delay and is not awaited.
                    var pulseWidth = outputEvent.PulseWidthMS > 0 ? outputEvent.PulseWidthMS : 1000;
                    SetDigitalOutputLevel(unit, port, true, inverted);
                    _ = Task.Run(async () =>
                    {
                        await Task.Delay(pulseWidth);
                        SetDigitalOutputLevel(unit, port, false, inverted);
                    });
                    return;
            }
        }

        // Drives a pin - one of this unit's own, or a Satellite Unit's reached over its link - and
        // records its level, notifying only on a change.
        void SetDigitalOutputLevel(int unit, byte port, bool on, bool inverted)
        {
            // Inversion flips the physical pin. A logical "on" with inverted set drives the pin
            // low, while the logical level is what gets recorded and published.
            var pin = on != inverted;
            if (unit == 0)
            {
                SetOwnDigitalOutput(port, pin);
            }
            else
            {
                // The pin is recorded before the send to the Satellite Unit, and the send runs
                // unawaited on the thread pool, so a failed send leaves the recorded pin as
                // requested and only logs.
                satelliteDigitalOutputPins[(unit, port)] = pin;
                var host = linkedUnitServerHost.Value;
                if (host is not null)
                    _ = Task.Run(async () =>
                    {
                        try { await host.SendDigitalOutput(unit, port, pin); }
                        catch (Exception ex) { log.LogWarning(ex, "Failed to set digital output {Port} on Satellite Unit {ApiId}: {Message}", port, unit, ex.Message); }
                    });
            }

            bool previous;
            // A (unit, port) seen for the first time counts as changed even when it is off.
            var changed = !digitalOutputLevels.TryGetValue((unit, port), out previous) || previous != on;
            digitalOutputLevels[(unit, port)] = on;
            if (changed)
                digitalOutputChanged.OnNext((unit, port, on));
        }

        /// <summary>
        /// Sets the port through the port operation manager and also on the board's own digital I/O
        /// when this system has it.
        /// </summary>
        void SetOwnDigitalOutput(byte port, bool pin)
        {
            portOperationManager.SetDigitalOutput(port, pin);
            if (boardDigitalIo.Value is { } io)
            {
                io.SetDigitalOutput(port, pin);
            }
        }

        // A port's level for display: its own port number, or a Satellite Unit's, 0 = this unit.
        public bool GetDigitalOutputLevel(int port, int? satelliteUnitApiId = null) => digitalOutputLevels.TryGetValue((satelliteUnitApiId ?? 0, port), out var on) && on;

        public IObservable<(int unit, int port, bool on)> DigitalOutputChanged => digitalOutputChanged.AsObservable();

        // The Satellite Unit's digital output ports this unit has set, with their last levels.
        public IReadOnlyList<(int port, bool on)> GetSatelliteDigitalOutputPins(int satelliteUnitApiId)
            => satelliteDigitalOutputPins.Where(x => x.Key.unit == satelliteUnitApiId).Select(x => (x.Key.port, x.Value)).OrderBy(x => x.port).ToList();

        // Subscribes the Main Unit's Directed digital output levels to this unit's pins.
        public void FollowMainUnitDigitalOutputs()
        {
            var transport = linkedUnitTransport.Value;
            if (transport is null || mainUnitDigitalOutputs is not null) return;
            mainUnitDigitalOutputs = transport.DigitalOutputRequested.Subscribe(output =>
            {
                // Ports outside 1..255 are ignored before the byte cast, so no value can wrap into
                // a different port.
                if (output.Port is < 1 or > 255) return;
                log.LogDebug("Main Unit sets this unit's digital output {Port} {Level}", output.Port, output.On ? "on" : "off");
                try { SetOwnDigitalOutput((byte)output.Port, output.On); }
                catch (Exception ex) { log.LogWarning(ex, "Failed to set digital output {Port} for the Main Unit: {Message}", output.Port, ex.Message); }
            });
        }

        // DMX Channel output events override a channel until released; a fire-and-forget press releases
        // it again after the pulse width. Returns null on success, or the reason the event cannot
        // target a channel.
        string ActivateDmxChannel(OutputEvent outputEvent, OutputEventOperation operation)
        {
            if (operation == OutputEventOperation.Release)
            {
                SetDmxChannelOff(outputEvent.OutputEventId);
                return null;
            }
            // Validation comes before any state change, so an invalid event never takes or alters
            // a channel override.
            var error = GetDmxChannelTarget(outputEvent, out var values);
            if (error != null)
            {
                log.LogWarning("Output event {OutputEventName}: {Error}", outputEvent.Name, error);
                return error;
            }
            // Only FireAndForget schedules an off. TurnOn and the other operations hold the
            // channel until a Release or a reconciliation clears it.
            var generation = SetDmxChannelOn(outputEvent, values);
            if (operation == OutputEventOperation.FireAndForget)
            {
                var pulseWidth = outputEvent.PulseWidthMS > 0 ? outputEvent.PulseWidthMS : 1000;
                _ = Task.Run(async () =>
                {
                    await Task.Delay(pulseWidth);
                    // The generation makes this a no-op if the channel was released and pressed
                    // again within the pulse width. The newer press keeps its override.
                    SetDmxChannelOff(outputEvent.OutputEventId, generation);
                });
            }
            return null;
        }

        // Resolves and validates a DMX Channel output event's target levels (255 when the payload is empty).
        // Returns null on success, or the reason.
        static string GetDmxChannelTarget(OutputEvent outputEvent, out byte[] values)
        {
            // Defaults to one channel at full level (255) when the payload is empty. The universe
            // and channel are checked even then.
            values = [255];
            var payload = outputEvent.Payload?.Trim() ?? string.Empty;
            if (outputEvent.UniverseId < 1)
                return "DMX Channel output event needs a universe (1 or higher)";
            if (outputEvent.Channel is < 1 or > 512)
                return "DMX Channel output event needs a channel between 1 and 512";
            if (payload.Length > 0)
            {
                // "0, 128;255" becomes [0, 128, 255]. Any token that is not a plain 0..255
                // integer, such as "256", "-1" or "1.5", rejects the whole event.
                var tokens = payload.Split(DmxLevelSeparators, StringSplitOptions.RemoveEmptyEntries);
                var parsed = new byte[tokens.Length];
                for (var i = 0; i < tokens.Length; i++)
                {
                    // byte's own parser rejects signs, whitespace and out-of-range values without an exception.
                    if (!byte.TryParse(tokens[i], System.Globalization.NumberStyles.None,
                            System.Globalization.CultureInfo.InvariantCulture, out parsed[i]))
                        return "DMX Channel output event needs levels between 0 and 255 in the payload, separated by commas";
                }
                values = parsed;
            }
            // The levels fill consecutive channels from Channel. Channel 510 with four levels
            // would need 513, so it is refused.
            if (outputEvent.Channel + values.Length - 1 > 512)
                return $"DMX Channel output event has {values.Length} levels from channel {outputEvent.Channel}, past channel 512";
            return null;
        }

        long SetDmxChannelOn(OutputEvent outputEvent, byte[] values)
        {
            long generation;
            bool changed;
            lock (dmxChannelLevels)
            {
                // A fresh generation per on: an instant press and release must not let the release's
                // delayed black-out cancel the next onsetting.
                generation = ++dmxChannelGeneration;
                // Only a first press publishes a change. Pressing an already held channel replaces
                // its levels and generation quietly.
                changed = !dmxChannelLevels.ContainsKey(outputEvent.OutputEventId);
                dmxChannelLevels[outputEvent.OutputEventId] = (outputEvent.UniverseId, outputEvent.Channel, values, outputEvent.IgnoreBlackout, generation);
                // Always assign, under the level-map lock, so the override matches the level map.
                portOperationManager.SetChannelOverride(DmxChannelOverrideKey(outputEvent.OutputEventId), outputEvent.UniverseId, outputEvent.Channel, values, outputEvent.IgnoreBlackout);
            }
            if (changed)
                dmxChannelOutputChanged.OnNext((outputEvent.OutputEventId, true));
            return generation;
        }

        // The delayed off of each press carries its generation: an instant press can set a new
        // override after this press's off was scheduled, and the stale off must not cancel it.
        void SetDmxChannelOff(int outputEventId, long? generation = null)
        {
            lock (dmxChannelLevels)
            {
                if (!dmxChannelLevels.TryGetValue(outputEventId, out var info))
                    return;
                // A timed off whose generation is not the current one is ignored. Example: press 1
                // gets generation 5 and is released, then press 2 gets 6. Press 1's timed off with
                // 5 then leaves press 2's override in place. A Release passes no generation and
                // always clears.
                if (generation is { } gen && info.generation != gen)
                    return;
                dmxChannelLevels.Remove(outputEventId);
                portOperationManager.ClearChannelOverride(DmxChannelOverrideKey(outputEventId));
            }
            // Published after the lock is released, so subscribers run without holding
            // dmxChannelLevels.
            dmxChannelOutputChanged.OnNext((outputEventId, false));
        }

        /// <summary>
        /// The same key is used to set and clear an event's override, so each output event owns
        /// exactly one override slot, for example "OutputEvent:12".
        /// </summary>
        static string DmxChannelOverrideKey(int outputEventId) => $"OutputEvent:{outputEventId}";

        // An active output event that is now missing, disabled, of another type or can't target a channel
        // is withdrawn from the overrides; one that still qualifies takes its updated target. Re-validates
        // with the same rules ActivateDmxChannel uses. Runs under lockSemaphore.
        void ReconcileDmxChannelLevels(IList<OutputEvent> outputEvents)
        {
            var changed = new List<int>();
            lock (dmxChannelLevels)
            {
                // ToList snapshots the entries because some are removed or replaced inside the
                // loop.
                foreach (var (outputEventId, info) in dmxChannelLevels.ToList())
                {
                    var outputEvent = outputEvents.FirstOrDefault(x => x.OutputEventId == outputEventId);
                    byte[] outputValues = [];
                    // An event that vanished, was disabled, changed type or now fails validation
                    // loses its override. Its off is published after the lock is released.
                    if (outputEvent is not { Enabled: true, Type: OutputEventTypes.DmxChannel } || GetDmxChannelTarget(outputEvent, out outputValues) != null)
                    {
                        dmxChannelLevels.Remove(outputEventId);
                        portOperationManager.ClearChannelOverride(DmxChannelOverrideKey(outputEventId));
                        changed.Add(outputEventId);
                    }
                    // A re-saved event that still qualifies updates the held levels without resetting the
                    // active press. The generation is preserved, so the press's running timeout still fires.
                    else if (info.universeId != outputEvent.UniverseId || info.channel != outputEvent.Channel
                             || info.ignoreBlackout != outputEvent.IgnoreBlackout || !info.values.AsSpan().SequenceEqual(outputValues))
                    {
                        dmxChannelLevels[outputEventId] = (outputEvent.UniverseId, outputEvent.Channel, outputValues, outputEvent.IgnoreBlackout, info.generation);
                        portOperationManager.SetChannelOverride(DmxChannelOverrideKey(outputEventId), outputEvent.UniverseId, outputEvent.Channel, outputValues, outputEvent.IgnoreBlackout);
                    }
                }
            }
            // Each withdrawn override is reported as off, the same as a release.
            foreach (var id in changed)
                dmxChannelOutputChanged.OnNext((id, false));
        }

        // True while an output event's DMX Channel operation presses the channel.
        public bool GetDmxChannelLevel(int outputEventId)
        {
            // A channel counts as pressed for exactly as long as the event holds an entry in the
            // level map.
            lock (dmxChannelLevels)
                return dmxChannelLevels.ContainsKey(outputEventId);
        }

        public IObservable<(int outputEventId, bool on)> DmxChannelOutputChanged => dmxChannelOutputChanged.AsObservable();

        /// <summary>
        /// Disposes the subscription and everything this class created: the board input listener,
        /// the music dispatcher, listeners and TCP connectors. Lazy services that were never
        /// created are not built just to be disposed. Connector dispose errors are logged, not
        /// thrown.
        /// </summary>
        public async ValueTask DisposeAsync()
        {
            controlValueSubscription?.Dispose();
            controlValueSubscription = null;
            if (boardInputTriggers.IsValueCreated) boardInputTriggers.Value?.Dispose();
            if (musicTriggers.IsValueCreated) musicTriggers.Value.Dispose();
            foreach (var listener in udpListeners.Values)
                listener.Dispose();
            foreach (var listener in tcpListeners.Values)
                listener.Dispose();
            foreach (var kvp in tcpClients.ToList())
            {
                try { kvp.Value.Instance.Dispose(); }
                catch (Exception ex) { log.LogDebug(ex, "Error disposing TcpConnector {Address}:{Port}", kvp.Key.Address, kvp.Key.Port); }
                tcpClients.Remove(kvp.Key);
            }
        }

        /// <summary>
        /// An id with no live entry, unknown or not added in the last rebuild, reads as (false,
        /// null, null).
        /// </summary>
        public (bool triggered, object data, DateTime? lastTriggered) GetInputTriggerState(int inputTriggerId)
        {
            lock (triggerData)
            {
                return triggerData.TryGetValue(inputTriggerId, out var data) ? data.Value : (false, null, null);
            }
        }

        /// <summary>
        /// Snapshot of every live trigger, taken under the trigger state lock so the state, text
        /// and fire count belong together. The value is rendered through its trigger's GetValueText
        /// when the trigger is known, else by ToString.
        /// </summary>
        public IList<InputTriggerLiveState> GetInputTriggerStates()
        {
            lock (triggerData)
            {
                return triggerData.Select(kvp =>
                {
                    var (triggered, value, lastTriggered) = kvp.Value.Value;
                    var text = triggerEntities.TryGetValue(kvp.Key, out var trigger)
                        ? trigger.GetValueText(value)
                        : value?.ToString();
                    // TryGetValue leaves the count at 0 for a trigger that has not fired. Counts
                    // survive rebuilds because only triggerData and triggerEntities are cleared.
                    triggerFireCounts.TryGetValue(kvp.Key, out var fireCount);
                    return new InputTriggerLiveState(kvp.Key, triggered, text, lastTriggered, fireCount);
                }).ToList();
            }
        }


        // Counts this firing toward the heartbeat's per-input display.
        void CountTriggerFire(int inputTriggerId)
        {
            lock (triggerData)
            {
                // Incremented under the same lock GetInputTriggerStates reads, so a snapshot never
                // sees a partial update.
                triggerFireCounts[inputTriggerId] = triggerFireCounts.GetValueOrDefault(inputTriggerId) + 1;
            }
        }
    }
}
