using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.StreamIO;
using JalneTec.PluginSdk;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Per-process registry of output protocols contributed by plugins. Bridges the plugin contracts in
/// <c>JalneTec.PluginSdk</c> to the engine's own protocol extension point, making both sides invisible
/// to each other: the engine only ever sees a <see cref="IVirtualProtocolOutput"/> and is told a
/// callback to count its channels, while the plugin only implements
/// <see cref="IPluginOutputProtocol"/> and owns whatever transport and framing it needs.
///
/// Each output is fed from its own worker, so a slow or faulting protocol does not stall the engine's
/// render loop.
/// </summary>
public class PluginOutputRegistry
{
    /// <summary>
    /// A protocol as the registry stores it, paired with the code of the plugin that contributed it.
    /// </summary>
    public sealed record RegisteredProtocol(
        string PluginCode,
        OutputProtocolDescriptor Descriptor,
        IPluginOutputProtocol Protocol);

    private readonly ILogger<PluginOutputRegistry> log;
    private readonly IServiceProvider serviceProvider;
    private readonly Dictionary<string, RegisteredProtocol> protocols =
        new(StringComparer.OrdinalIgnoreCase);
    private readonly object lockObject = new();
    private readonly object refreshLock = new();
    private static readonly TimeSpan RefreshSettleWindow = TimeSpan.FromMilliseconds(250);
    private string? pendingRefreshReason;
    private int pendingRefreshCount;
    private bool refreshPending;
    private bool refreshSuspended;

    public PluginOutputRegistry(ILogger<PluginOutputRegistry> log, IServiceProvider serviceProvider)
    {
        this.log = log;
        this.serviceProvider = serviceProvider;
    }

    /// <summary>
    /// The output manager is resolved on every access rather than held in a field.
    /// </summary>
    private IOutputManager OutputManager =>
        serviceProvider.GetRequiredService<IOutputManager>();

    /// <summary>All currently registered protocols, ordered by protocol id.</summary>
    public IReadOnlyList<RegisteredProtocol> ListProtocols()
    {
        lock (lockObject)
        {
            // The list is built under the lock, so callers get a snapshot that later registrations
            // do not change.
            return protocols.Values.OrderBy(x => x.Descriptor.Id).ToList();
        }
    }

    /// <summary>
    /// Asks the protocol contributed by <paramref name="protocolId"/> for its destination options.
    /// Returns <c>null</c> when no registered protocol of that id advertises discovery, so the UI can
    /// fall back to a plain text box instead of treating the absence as selectable options. A
    /// discovery failure is logged and reported as an empty list rather than propagated.
    /// </summary>
    public async Task<IReadOnlyList<PluginOutputDestinationOption>?> GetDestinationOptionsAsync(
        string protocolId,
        bool refresh,
        CancellationToken cancellationToken)
    {
        RegisteredProtocol? entry;
        lock (lockObject)
        {
            protocols.TryGetValue(protocolId, out entry);
        }

        // Null tells the caller that discovery is not available. It is kept distinct from an empty
        // list.
        if (entry is null || !entry.Descriptor.SupportsDestinationDiscovery)
        {
            return null;
        }

        try
        {
            return await entry.Protocol
                .GetDestinationOptionsAsync(refresh, cancellationToken)
                .ConfigureAwait(false);
        }
        catch (Exception exception)
        {
            log.LogWarning(exception,
                "Destination discovery failed for output protocol {ProtocolId}: {Message}",
                protocolId, exception.Message);
            // An empty list means discovery exists but produced nothing usable.
            return [];
        }
    }

    /// <summary>
    /// Registers a plugin's output protocol. The returned registration is owned by the plugin host and
    /// disposed with it, so a stopped plugin's destinations can no longer be routed to.
    /// </summary>
    public IDisposable Register(
        string pluginCode,
        OutputProtocolDescriptor descriptor,
        IPluginOutputProtocol protocol,
        PluginHost host)
    {
        ArgumentNullException.ThrowIfNull(descriptor);
        ArgumentNullException.ThrowIfNull(protocol);
        if (string.IsNullOrWhiteSpace(descriptor.Id))
        {
            throw new ArgumentException("Protocol id is required", nameof(descriptor));
        }
        if (string.IsNullOrWhiteSpace(descriptor.PortType))
        {
            throw new ArgumentException("Port type is required", nameof(descriptor));
        }

        var entry = new RegisteredProtocol(pluginCode, descriptor, protocol);

        lock (lockObject)
        {
            // Ids are compared case-insensitively, so "abc" and "ABC" count as the same id and the
            // second registration throws.
            if (protocols.ContainsKey(descriptor.Id))
            {
                throw new InvalidOperationException(
                    $"An output protocol with id '{descriptor.Id}' is already registered");
            }
            protocols[descriptor.Id] = entry;
        }

        // The engine is registered after the id is claimed under the lock. A duplicate therefore
        // throws before the engine hears of it.
        OutputManager.RegisterVirtualProtocol(new VirtualProtocolRegistration
        {
            ProtocolId = descriptor.Id,
            PortTypeName = descriptor.PortType.ToUpperInvariant(),
            DisplayName = descriptor.DisplayName,
            MaxCallsPerSecond = descriptor.MaxUpdatesPerSecond,
            RefreshInterval = RefreshIntervalOf(descriptor),
            GetChannelCount = mapping => protocol.GetChannelCount(ToConfig(mapping)),
            CreateOutput = mapping =>
                new PluginOutputWorker(log, host, descriptor, protocol, ToConfig(mapping)),
        });

        // Stream names use the upper-invariant port type, the same form that Unregister passes to
        // RemoveVirtualStream.
        EnsureVirtualStream(descriptor.PortType.ToUpperInvariant());
        RefreshMappings($"plugin output protocol {descriptor.Id} registered");

        log.LogInformation(
            "Plugin {PluginCode} registered output protocol {ProtocolId} under port type {PortType}",
            pluginCode, descriptor.Id, descriptor.PortType);

        return new RegistrationHandle(this, descriptor.Id, entry);
    }

    /// <summary>
    /// Registers a plugin-contributed fixture profile under a plugin-scoped identity and returns a
    /// disposable token that unregisters it.
    /// </summary>
    public IDisposable RegisterProfile(
        string pluginCode,
        PluginFixtureProfileDescriptor descriptor,
        string pluginDisplayName)
    {
        ArgumentNullException.ThrowIfNull(descriptor);
        if (string.IsNullOrWhiteSpace(descriptor.Code))
        {
            throw new ArgumentException("Profile code is required", nameof(descriptor));
        }
        // A profile without personalities is rejected before anything is built or registered.
        if (descriptor.Personalities.Count == 0)
        {
            throw new ArgumentException("At least one personality is required", nameof(descriptor));
        }

        // The plugin-scoped code keeps profiles of different plugins from colliding in the
        // catalog.
        var fullCode = ScopedProfileCode(pluginCode, descriptor.Code);
        var profile = new FixtureProfile
        {
            Manufacturer = descriptor.Manufacturer ?? pluginDisplayName,
            Name = descriptor.Name,
            Personalities = descriptor.Personalities.Select(p => new Personality
            {
                Name = p.Name,
                Channels = p.Channels.Select((function, index) => new FixtureChannel
                {
                    Channel = index,
                    Ranges = [ToChannelRange(function)],
                }).ToList(),
            }).ToList(),
        };
        foreach (var personality in profile.Personalities)
        {
            // Functions are populated only after the channels are built, because they are derived
            // from those channels.
            personality.PopulateFunctions();
        }

        PluginProfileCatalog.Register(fullCode, profile);
        // The fixture manager is updated in the background. Registration returns without waiting,
        // and failures are only logged.
        NotifyFixtureManager(profile);

        log.LogInformation(
            "Plugin {PluginCode} registered fixture profile {ProfileCode} ({ProfileName})",
            pluginCode, fullCode, descriptor.Name);

        return new ActionDisposable(() => PluginProfileCatalog.Unregister(fullCode));
    }

    /// <summary>
    /// Gives a plugin profile a code prefixed with the plugin's code, so profiles of different plugins
    /// cannot collide.
    /// </summary>
    public static string ScopedProfileCode(string pluginCode, string profileCode) =>
        $"plugin:{pluginCode}:{profileCode}";

    /// <summary>
    /// A null, zero or negative interval becomes null. For example, TimeSpan.Zero yields null.
    /// </summary>
    internal static TimeSpan? RefreshIntervalOf(OutputProtocolDescriptor descriptor) =>
        descriptor.RefreshInterval is { } interval && interval > TimeSpan.Zero ? descriptor.RefreshInterval : null;

    /// <summary>
    /// Converts an SDK fixture function (fine variants carry a "Fine" suffix) into the channel
    /// function/range shape the mapping UI expects.
    /// </summary>
    internal static FixtureChannelRangeInt ToChannelRange(PluginFixtureFunction function)
    {
        // The enum name is used as text. A name such as "XFine" becomes "X" with the fine flag
        // set. Enum.Parse throws when no FixtureFunctions member has the remaining name.
        var functionName = function.ToString();
        var fine = functionName.EndsWith("Fine", StringComparison.Ordinal);
        if (fine)
        {
            functionName = functionName[..^"Fine".Length];
        }
        return new FixtureChannelRangeInt(
            Enum.Parse<FixtureFunctions>(functionName),
            new FixtureRange { Start = 0, End = 255 },
            fine);
    }

    /// <summary>
    /// This is fire-and-forget on the thread pool, so callers never observe its exceptions.
    /// </summary>
    private void NotifyFixtureManager(FixtureProfile profile) =>
        Task.Run(async () =>
        {
            try
            {
                var fixtureManager = serviceProvider.GetRequiredService<IFixtureManager>();
                fixtureManager.UpdateFixtureProfile(profile);
                await fixtureManager.UpdateFixtures().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                log.LogWarning(exception,
                    "Failed to refresh fixtures after plugin profile registration: {Message}",
                    exception.Message);
            }
        });

    private void Unregister(string protocolId, RegisteredProtocol entry)
    {
        var hadAny = false;
        var hasReplacement = false;
        lock (lockObject)
        {
            // The reference check means a handle only removes the entry it registered. It cannot
            // remove a later registration under the same id.
            if (protocols.TryGetValue(protocolId, out var current) && ReferenceEquals(current, entry))
            {
                hadAny = protocols.Remove(protocolId);
            }
            if (hadAny)
            {
                // The virtual stream is shared per port type, matched case-insensitively, so it
                // stays while any other protocol still uses that port type.
                hasReplacement = protocols.Values.Any(x =>
                    string.Equals(x.Descriptor.PortType, entry.Descriptor.PortType, StringComparison.OrdinalIgnoreCase));
            }
        }
        if (!hadAny)
        {
            return;
        }

        // The unregister happens outside the lock, so engine callbacks never run while lockObject
        // is held.
        OutputManager.UnregisterVirtualProtocol(protocolId);
        if (!hasReplacement)
        {
            // No registered protocol owns this port type any more, so its virtual stream goes too.
            RemoveVirtualStream(entry.Descriptor.PortType.ToUpperInvariant());
        }
        RefreshMappings($"plugin output protocol {protocolId} unregistered");
    }

    private void RemoveVirtualStream(string portTypeName)
    {
        var outputManager = OutputManager;
        var stream = outputManager.ListOutputs().FirstOrDefault(x =>
            x.PortType == StreamPortTypes.Plugin &&
            string.Equals(x.PortId, portTypeName, StringComparison.OrdinalIgnoreCase));
        if (stream is null)
        {
            return;
        }

        outputManager.RemoveOutput(stream.OutputInstanceId);
        log.LogInformation("Removed virtual output stream for port type {PortTypeName}", portTypeName);
    }

    /// <summary>
    /// Ensures a virtual output stream exists for the port type. Nothing is created while the engine
    /// has no outputs at all.
    /// </summary>
    private void EnsureVirtualStream(string portTypeName)
    {
        var outputManager = OutputManager;
        var outputs = outputManager.ListOutputs();
        // With no outputs at all, nothing is created. A later registration calls this again.
        if (outputs.Count == 0)
        {
            return;
        }
        if (outputs.Any(x => x.PortType == StreamPortTypes.Plugin &&
                             string.Equals(x.PortId, portTypeName, StringComparison.OrdinalIgnoreCase)))
        {
            return;
        }

        var loggerFactory = serviceProvider.GetRequiredService<ILoggerFactory>();
        outputManager.SetOutput(new VirtualStream(loggerFactory, StreamPortTypes.Plugin, portTypeName));
    }

    /// <summary>
    /// Stops this registry from requesting any further output mapping refreshes, including one that
    /// is already waiting out its settling window.
    /// </summary>
    public void SuspendMappingRefresh()
    {
        lock (refreshLock)
        {
            refreshSuspended = true;
        }
    }

    /// <summary>
    /// Plugins register their protocols during startup, possibly after configured streams have
    /// already attempted to open while their port type had no registered protocol. Refreshing the
    /// output mappings lets those streams pick up the protocol.
    ///
    /// Registrations tend to arrive in bursts, so the registry records the latest reason, waits for a
    /// short settling window so a burst collapses into a single refresh, and then requests at most
    /// one refresh.
    /// </summary>
    private void RefreshMappings(string reason)
    {
        lock (refreshLock)
        {
            if (refreshSuspended)
            {
                return;
            }

            // Only the latest reason is kept, while the count adds up every change in the burst.
            pendingRefreshReason = reason;
            pendingRefreshCount++;
            // Only the first call in a burst starts the delayed refresh. Later calls just update
            // the reason and the count.
            if (refreshPending)
            {
                return;
            }
            refreshPending = true;
        }

        _ = Task.Run(async () =>
        {
            // Every change within the 250 ms window shares one refresh. For example, five
            // registrations inside the window produce one refresh logged with a count of 5.
            await Task.Delay(RefreshSettleWindow).ConfigureAwait(false);
            string? lastReason;
            int changeCount;
            lock (refreshLock)
            {
                // The pending flag is cleared before refreshing, so a change that arrives during
                // the refresh schedules another one instead of being lost.
                refreshPending = false;
                // Suspension is checked again after the delay, so a suspend during the window
                // cancels the refresh that was waiting.
                if (refreshSuspended)
                {
                    return;
                }
                // The fallback reason is the one that started this window.
                lastReason = pendingRefreshReason ?? reason;
                changeCount = pendingRefreshCount;
                pendingRefreshCount = 0;
            }

            try
            {
                var storageManager = serviceProvider.GetRequiredService<IStorageManager>();
                await storageManager.RefreshOutputMappings().ConfigureAwait(false);

                log.LogDebug("Refreshed output mappings after {Reason} ({ChangeCount} protocol change(s) coalesced)",
                    lastReason, changeCount);
            }
            catch (Exception exception)
            {
                log.LogWarning(exception, "Failed to refresh output mappings after {Reason}: {Message}",
                    lastReason, exception.Message);
            }
        });
    }

    private static PluginOutputMappingConfig ToConfig(StreamPortOutput mapping) =>
        new()
        {
            DestinationAddress = mapping.DestinationAddress,
            ChannelOffset = mapping.ChannelOffset,
            UniverseId = mapping.UniverseId,
            Options = mapping.Options ?? new Dictionary<string, string>(),
        };

    private sealed class ActionDisposable : IDisposable
    {
        private readonly Action action;
        private bool disposed;

        public ActionDisposable(Action action)
        {
            this.action = action;
        }

        public void Dispose()
        {
            if (disposed)
            {
                return;
            }
            disposed = true;
            // Exceptions from the action are swallowed, so disposal never throws. A second Dispose
            // does nothing.
            try
            {
                action();
            }
            catch
            {
            }
        }
    }

    private sealed class RegistrationHandle : IDisposable
    {
        private readonly PluginOutputRegistry registry;
        private readonly string protocolId;
        private readonly RegisteredProtocol entry;
        private bool disposed;

        public RegistrationHandle(
            PluginOutputRegistry registry,
            string protocolId,
            RegisteredProtocol entry)
        {
            this.registry = registry;
            this.protocolId = protocolId;
            this.entry = entry;
        }

        public void Dispose()
        {
            // Repeated disposal is a no-op, so Unregister runs at most once per handle.
            if (disposed)
            {
                return;
            }
            disposed = true;
            registry.Unregister(protocolId, entry);
        }
    }

    /// <summary>
    /// One logical output's frames are delivered from the last completed engine frame, through a
    /// session the plugin owns.
    ///
    /// Exactly one delivery is ever in flight per output. The engine may call
    /// <see cref="IVirtualProtocolOutput.SendAsync"/> on every render frame; the worker waits for
    /// the session to accept a frame before copying the next latest one, so a slow receiver slows
    /// its own mapping down, and at most the newest complete frame is ever kept rather than a queue
    /// of superseded ones.
    ///
    /// When delivery fails the worker drops the session and, after a backoff, sends the newest frame
    /// again over a new session, so a destination that comes back is fed the current state.
    /// </summary>
    private sealed class PluginOutputWorker : IVirtualProtocolOutput
    {
        private static readonly TimeSpan FailureBackoff = TimeSpan.FromSeconds(2);

        private readonly ILogger log;
        private readonly PluginHost host;
        private readonly OutputProtocolDescriptor descriptor;
        private readonly IPluginOutputProtocol protocol;
        private readonly PluginOutputMappingConfig config;
        private readonly CancellationTokenSource cts;
        private readonly Task worker;

        private readonly object gate = new();
        private byte[]? latest;
        private bool dirty;
        private bool signalPending;
        private readonly SemaphoreSlim signal = new(0, 1);

        public PluginOutputWorker(
            ILogger log,
            PluginHost host,
            OutputProtocolDescriptor descriptor,
            IPluginOutputProtocol protocol,
            PluginOutputMappingConfig config)
        {
            this.log = log;
            this.host = host;
            this.descriptor = descriptor;
            this.protocol = protocol;
            this.config = config;
            // The token is linked to the host's lifetime, so stopping the plugin also ends this
            // worker.
            cts = CancellationTokenSource.CreateLinkedTokenSource(host.LifetimeToken);
            worker = Task.Run(RunWorker);
        }

        public Task<bool> SendAsync(ReadOnlyMemory<byte> channelData)
        {
            var wake = false;
            lock (gate)
            {
                // The buffer is reused while the frame length stays the same. A length change,
                // such as 512 to 510 bytes, allocates a new buffer of the new size.
                if (latest is null || latest.Length != channelData.Length)
                {
                    latest = new byte[channelData.Length];
                }
                channelData.CopyTo(latest);
                dirty = true;
                // The semaphore has a maximum count of 1. signalPending ensures at most one
                // Release is outstanding, because a second Release would throw
                // SemaphoreFullException.
                if (!signalPending)
                {
                    signalPending = true;
                    wake = true;
                }
            }
            if (wake)
            {
                signal.Release();
            }
            // This always reports acceptance at once. Delivery results stay inside the worker and
            // never reach the engine.
            return Task.FromResult(true);
        }

        /// <summary>
        /// Cancelling ends RunWorker, whose finally block disposes the session.
        /// </summary>
        public void Dispose() => cts.Cancel();

        private async Task RunWorker()
        {
            IPluginOutputSession? session = null;
            try
            {
                var token = cts.Token;
                while (!token.IsCancellationRequested)
                {
                    await signal.WaitAsync(token).ConfigureAwait(false);
                    lock (gate)
                    {
                        // This is cleared before draining, not after. A frame that arrives while a
                        // delivery is in flight then releases the signal again, so it is never
                        // left unsent.
                        signalPending = false;
                    }

                    // Frames are drained until none is dirty, and only then does the worker wait
                    // on the signal again.
                    while (!token.IsCancellationRequested)
                    {
                        byte[]? frame = null;
                        lock (gate)
                        {
                            if (dirty && latest is not null)
                            {
                                // The frame is cloned under the lock so the session can hold it
                                // while SendAsync keeps overwriting the shared buffer in place.
                                frame = (byte[])latest.Clone();
                                dirty = false;
                            }
                        }
                        if (frame is null)
                        {
                            break;
                        }

                        // Any failure, including a send that is not accepted, drops the session,
                        // so the next attempt opens a new one.
                        try
                        {
                            // The session is opened lazily, on the first frame and again after
                            // each failure.
                            session ??= await protocol.OpenSessionAsync(config, token).ConfigureAwait(false);
                            if (!await session.SendAsync(frame, token).ConfigureAwait(false))
                            {
                                throw new InvalidOperationException("Send was not accepted");
                            }
                        }
                        catch (OperationCanceledException) when (token.IsCancellationRequested)
                        {
                            throw;
                        }
                        catch (Exception exception)
                        {
                            log.LogDebug(exception,
                                "Output protocol {ProtocolId} failed to deliver to {Destination}: {Message}",
                                descriptor.Id, config.DestinationAddress, exception.Message);

                            if (session is not null)
                            {
                                await DisposeSession(session).ConfigureAwait(false);
                                session = null;
                            }

                            // Let source frames coalesce while the destination is unavailable; the
                            // newest frame is retried after the backoff.
                            lock (gate)
                            {
                                // Marking the frame dirty again makes the inner loop retry after
                                // the backoff, using whatever frame is newest by then. Without
                                // this, the loop would break and stall until the engine sends
                                // another frame.
                                dirty = true;
                            }
                            await Task.Delay(FailureBackoff, token).ConfigureAwait(false);
                        }
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception exception)
            {
                log.LogWarning(exception,
                    "Output protocol {ProtocolId} worker for {Destination} stopped unexpectedly: {Message}",
                    descriptor.Id, config.DestinationAddress, exception.Message);
            }
            finally
            {
                if (session is not null)
                {
                    await DisposeSession(session).ConfigureAwait(false);
                }
            }
        }

        private async Task DisposeSession(IPluginOutputSession session)
        {
            try
            {
                // Dispose errors are logged and swallowed, so a failing session cannot stop the
                // worker's retry or shutdown.
                await session.DisposeAsync().ConfigureAwait(false);
            }
            catch (Exception exception)
            {
                log.LogDebug(exception, "Failed to dispose output session for {Destination}: {Message}",
                    config.DestinationAddress, exception.Message);
            }
        }
    }
}
