/*
 * Gives one plugin its own host object, whose sub-APIs (MQTT, OSC, settings, playback, entities,
 * outputs and others) forward to application services resolved from the service provider. Events
 * from those services are not handed to the plugin directly: each is wrapped and written to an
 * unbounded single-reader channel, which one background loop drains, so the plugin's handlers run
 * one at a time in arrival order with the host's lifetime token. Each subscription or registration
 * the sub-APIs and SchedulePeriodic hand out is also recorded, so Dispose can tear all of them
 * down. Callback exceptions are counted, and reaching the fault budget disposes the host. Settings
 * are read from a cached snapshot that InitializeSettings and NotifySettingsChanged reload from
 * storage, and each reload reapplies the plugin's log level.
 */
using System.Threading.Channels;
using JalneTec.PluginSdk;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using MdnsServiceProfile = Haukcode.Mdns.ServiceProfile;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// The per-plugin <see cref="IPluginHost"/> implementation: logger, MQTT helpers,
    /// and synchronous observer callbacks funneled into one ordered dispatch queue.
    /// </summary>
    public sealed class PluginHost : IPluginHost, IDisposable
    {
        /// <summary>
        /// Total callback faults tolerated per plugin host. Exceeding it disables the plugin for
        /// the rest of the session.
        /// </summary>
        private const int FaultBudget = 20;

        /// <summary>Well-known setting key: the minimum level the plugin's log writes.</summary>
        public const string LogLevelSettingKey = "host.log-level";

        /// <summary>
        /// Starting log level for the plugin's filtered logger, and the fallback whenever the
        /// log-level setting is missing or unusable; its upper-cased name ("DEBUG") is also the
        /// default value of the log-level descriptor.
        /// </summary>
        private const LogLevel DefaultPluginLogLevel = LogLevel.Debug;

        /// <summary>
        /// Unfiltered logger. The host's own messages (connection state, faults, level changes) go
        /// through it, so the plugin's chosen log level never hides them.
        /// </summary>
        private readonly ILogger log;
        /// <summary>
        /// Wraps the same logger with a minimum level; it is what plugins receive as Logger, and
        /// ApplyLogLevel is what changes its level.
        /// </summary>
        private readonly PluginLogFilter pluginLog;
        private readonly IServiceProvider serviceProvider;
        private readonly string pluginCode;
        /// <summary>
        /// Lifetime of the host. Periodic schedules link to it and the dispatch loop reads with it;
        /// only Dispose cancels it.
        /// </summary>
        private readonly CancellationTokenSource cts = new CancellationTokenSource();
        /// <summary>
        /// Unbounded, so a write succeeds until the writer is completed. SingleReader holds because
        /// RunDispatchLoop is the only reader, which is what keeps callbacks in order.
        /// </summary>
        private readonly Channel<(string Name, Func<CancellationToken, Task> Callback)> dispatchQueue =
            Channel.CreateUnbounded<(string Name, Func<CancellationToken, Task> Callback)>(
                new UnboundedChannelOptions { SingleReader = true });
        private readonly Task dispatchLoop;
        /// <summary>
        /// Everything the host tears down in Dispose. It is guarded by handlerLock, and entries
        /// stay here even after the plugin disposes them itself, so they may be disposed a second
        /// time.
        /// </summary>
        private readonly List<IDisposable> ownedSubscriptions = new List<IDisposable>();
        /// <summary>
        /// Cue handler lists, read only as copies taken under handlerLock, so a handler can
        /// subscribe or unsubscribe while an event is being routed.
        /// </summary>
        private readonly List<Func<CuePlaybackEvent, CancellationToken, Task>> cueStartedHandlers = new List<Func<CuePlaybackEvent, CancellationToken, Task>>();
        private readonly List<Func<CuePlaybackEvent, CancellationToken, Task>> cueEndedHandlers = new List<Func<CuePlaybackEvent, CancellationToken, Task>>();
        private readonly List<Func<CancellationToken, Task>> settingsChangedHandlers = new List<Func<CancellationToken, Task>>();
        /// <summary>
        /// Guards the three handler lists and ownedSubscriptions; the sub-API classes lock it too.
        /// </summary>
        private readonly object handlerLock = new object();
        /// <summary>
        /// Incremented only through Interlocked, because faults arrive from periodic tasks, the
        /// dispatch loop and backend threads at the same time.
        /// </summary>
        private int faultCount;
        private bool faulted;
        /// <summary>
        /// Stays empty until InitializeSettings runs, so until then every typed setting read
        /// returns null.
        /// </summary>
        private IReadOnlyList<PluginSettingDescriptor> settingDescriptors = Array.Empty<PluginSettingDescriptor>();
        /// <summary>
        /// Replaced by a new dictionary on each reload rather than mutated, so a reader sees either
        /// the old snapshot or the new one. The comparer makes keys case-insensitive.
        /// </summary>
        private Dictionary<string, string> settingValues = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        /// <summary>
        /// Null until the plugin first reports a state, so that first report always counts as a
        /// change.
        /// </summary>
        private bool? connectionState;
        private string? connectionDetail;
        /// <summary>
        /// Volatile because MQTT calls on plugin threads set it while other code reads it.
        /// </summary>
        private volatile bool usesMqtt;
        /// <summary>
        /// Lazily built by DeviceInfo on first access and cached from then on.
        /// </summary>
        private PluginDeviceInfo? deviceInfo;
        /// <summary>
        /// Makes the stop notification and OnStopped in Dispose run only once, even if Dispose is
        /// called again, for example from RegisterFault.
        /// </summary>
        private bool stopped;

        /// <summary>
        /// Every sub-API is created before the dispatch loop starts. The channel is a field
        /// initializer, so anything enqueued before the loop runs is buffered rather than lost.
        /// </summary>
        public PluginHost(ILogger pluginLogger, IServiceProvider serviceProvider, string pluginCode)
        {
            log = pluginLogger;
            pluginLog = new PluginLogFilter(pluginLogger, DefaultPluginLogLevel);
            this.serviceProvider = serviceProvider;
            this.pluginCode = pluginCode;
            Mqtt = new MqttApi(this);
            Triggers = new TriggerApi(this);
            Playback = new PlaybackApi(this);
            Settings = new SettingsApi(this);
            ControlValues = new ControlValueApi(this);
            Entities = new EntityApi(this);
            Mdns = new MdnsApi(this);
            Outputs = new OutputApi(this);
            Actions = new ActionApi(this);
            Imports = new ImportApi(this);
            Osc = new OscApi(this);
            dispatchLoop = Task.Run(RunDispatchLoop);
        }

        // Resolved from the service provider on each use.
        private IStorageManager StorageManager => serviceProvider.GetRequiredService<IStorageManager>();
        private IMqttManager MqttManager => serviceProvider.GetRequiredService<IMqttManager>();
        private IExtConnManager ExtConnManager => serviceProvider.GetRequiredService<IExtConnManager>();
        private IEntityCatalogManager EntityCatalogManager => serviceProvider.GetRequiredService<IEntityCatalogManager>();
        private MdnsService MdnsService => serviceProvider.GetRequiredService<MdnsService>();

        /// <summary>
        /// Plugins get the filtered logger, whose minimum level follows the host.log-level setting.
        /// </summary>
        public ILogger Logger => pluginLog;

        public PluginDeviceInfo DeviceInfo
        {
            get
            {
                // Built from the config manager on first access and never rebuilt, so a later
                // nickname change is not reflected. An empty or null nickname falls back to the
                // machine name.
                if (deviceInfo == null)
                {
                    IConfigManager configManager = serviceProvider.GetRequiredService<IConfigManager>();
                    HostConfig hostConfig = configManager.CurrentHostConfig;
                    deviceInfo = new PluginDeviceInfo
                    {
                        Serial = configManager.CurrentHardwareId,
                        ProductName = configManager.ProductName,
                        DeviceName = string.IsNullOrEmpty(hostConfig.DeviceNickname) ? ApplicationPaths.MachineName : hostConfig.DeviceNickname,
                        SoftwareVersion = configManager.GetCurrentVersion(false, null)
                    };
                }
                return deviceInfo;
            }
        }

        /// <summary>
        /// This and the sub-API properties below each return the single instance the constructor
        /// created.
        /// </summary>
        public IMqttPluginApi Mqtt { get; }

        public ITriggerPluginApi Triggers { get; }

        public IPlaybackPluginApi Playback { get; }

        public IPluginSettingsApi Settings { get; }

        public IControlValuePluginApi ControlValues { get; }

        public IEntityPluginApi Entities { get; }

        public IMdnsPluginApi Mdns { get; }

        public IOutputPluginApi Outputs { get; }

        public IActionPluginApi Actions { get; }

        public IImportPluginApi Imports { get; }

        public IOscPluginApi Osc { get; }

        /// <summary>
        /// Always stores the latest values, but logs and notifies the session manager only when the
        /// flag or the detail differs. For example, (true, "a") followed by (true, "b") counts as a
        /// change and pushes true again, while a repeated (true, "b") does nothing.
        /// </summary>
        public void SetConnectionState(bool connected, string? detail = null)
        {
            bool changed = connectionState != connected || connectionDetail != detail;
            connectionState = connected;
            connectionDetail = detail;
            if (changed)
            {
                log.LogInformation("Plugin {PluginCode} connection state: {State}{Detail}",
                    pluginCode, connected ? "connected" : "disconnected",
                    string.IsNullOrEmpty(detail) ? string.Empty : " (" + detail + ")");
                // The session manager is optional here: GetService yields null when it is not
                // registered, and the notification is then skipped.
                serviceProvider.GetService<ISessionManager>()?.PluginConnected.OnNext(connected);
            }
        }

        /// <summary>
        /// State is an opaque JSON string stored per plugin code; Set and Get pass it through
        /// unchanged.
        /// </summary>
        public Task<string?> GetStateJsonAsync(CancellationToken cancellationToken = default)
            => StorageManager.GetInstalledPluginStateJson(pluginCode);

        public Task SetStateJsonAsync(string? stateJson, CancellationToken cancellationToken = default)
            => StorageManager.SaveInstalledPluginStateJson(pluginCode, stateJson);

        /// <summary>
        /// Runs the callback right away, then waits the interval after each run ends, so runs are
        /// spaced by the callback's duration plus the interval (a 2 s callback with a 5 s interval
        /// starts every 7 s). It runs on its own task, not through the dispatch queue, so it can
        /// overlap queued handlers. A failing run counts as a fault and the loop continues.
        /// </summary>
        public IDisposable SchedulePeriodic(TimeSpan interval, Func<CancellationToken, Task> callback)
        {
            ArgumentNullException.ThrowIfNull(callback);
            if (interval <= TimeSpan.Zero)
            {
                throw new ArgumentOutOfRangeException(nameof(interval));
            }

            // Linked to the host token, so disposing the host stops every schedule as well as the
            // one this subscription cancels.
            CancellationTokenSource scheduleCts = CancellationTokenSource.CreateLinkedTokenSource(cts.Token);
            _ = Task.Run(async () =>
            {
                try
                {
                    while (!scheduleCts.Token.IsCancellationRequested)
                    {
                        try
                        {
                            // JalneTec plugin contract: invoke the callback directly on this
                            // cadence task. Never Task.Run it and never use an async void tick.
                            await callback(scheduleCts.Token);
                        }
                        catch (OperationCanceledException) when (scheduleCts.Token.IsCancellationRequested)
                        {
                            // A cancellation only ends the loop when this schedule's token is
                            // cancelled; an OperationCanceledException raised for any other reason
                            // falls to the next catch and counts as a fault.
                            return;
                        }
                        catch (Exception ex)
                        {
                            RegisterFault(ex, "periodic callback");
                        }
                        // Throws once the token is cancelled; the outer catch absorbs that and the
                        // task ends quietly.
                        await Task.Delay(interval, scheduleCts.Token);
                    }
                }
                catch (OperationCanceledException)
                {
                }
            });

            // Disposing the returned handle cancels only this schedule's linked source; the host
            // token is unaffected.
            ActionDisposable subscription = new ActionDisposable(scheduleCts.Cancel);
            lock (handlerLock)
            {
                ownedSubscriptions.Add(subscription);
            }
            return subscription;
        }

        /// <summary>First settings snapshot, once the manifest has been parsed.</summary>
        internal async Task InitializeSettings(IReadOnlyList<PluginSettingDescriptor> descriptors)
        {
            // Descriptors have to be set before the reload, because ApplyLogLevel and later typed
            // reads use the new snapshot together with them.
            settingDescriptors = descriptors;
            await ReloadSettingValues();
        }

        /// <summary>Refreshes the snapshot and notifies the plugin's settings OnChanged handlers.</summary>
        internal async Task NotifySettingsChanged()
        {
            // Values are reloaded before any handler is queued, so each handler reads the new
            // settings when it runs.
            await ReloadSettingValues();
            List<Func<CancellationToken, Task>> handlers;
            lock (handlerLock)
            {
                // Handlers are copied under the lock so that a handler that unsubscribes cannot
                // change the list while it is being walked.
                handlers = settingsChangedHandlers.ToList();
            }
            foreach (var handler in handlers)
            {
                // Routed through the ordered dispatch queue like every other host event.
                EnqueueCallback("settings OnChanged handler", handler);
            }
        }

        /// <summary>
        /// Null or empty stored JSON gives an empty snapshot. A load or parse failure is logged and
        /// also gives an empty snapshot, so earlier values are dropped rather than kept.
        /// </summary>
        private async Task ReloadSettingValues()
        {
            Dictionary<string, string>? values = null;
            try
            {
                string? json = await StorageManager.GetInstalledPluginSettingsJson(pluginCode);
                if (!string.IsNullOrEmpty(json))
                {
                    values = JsonConvert.DeserializeObject<Dictionary<string, string>>(json);
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to load settings for plugin {PluginCode}: {Message}", pluginCode, ex.Message);
            }
            // Copied into a case-insensitive dictionary because the deserialized one compares keys
            // ordinally; a stored "Host.Log-Level" then matches LogLevelSettingKey.
            settingValues = values != null
                ? new Dictionary<string, string>(values, StringComparer.OrdinalIgnoreCase)
                : new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
            // Run on every reload, so removing the saved level returns the plugin to the default
            // level.
            ApplyLogLevel();
        }

        /// <summary>
        /// Point-at-a-time setting reads with the declared-type-wins contract:
        /// an unknown key or a type mismatch yields null; the default's raw form fills in
        /// when no value has been saved.
        /// </summary>
        private string? GetRawSetting(string key, PluginSettingType expectedType)
        {
            // Matches the descriptor case-insensitively, the same way the values dictionary does,
            // so a key's case never affects the lookup.
            PluginSettingDescriptor? descriptor = settingDescriptors.FirstOrDefault(
                x => string.Equals(x.Key, key, StringComparison.OrdinalIgnoreCase));
            if (descriptor == null || !SettingTypeMatches(descriptor.Type, expectedType))
            {
                return null;
            }

            // An empty saved string is treated as unset. If "port" is saved as "" and its
            // descriptor default is "8000", the read returns "8000".
            if (settingValues.TryGetValue(key, out string? value) && !string.IsNullOrEmpty(value))
            {
                return value;
            }
            return descriptor.DefaultValue;
        }

        // A choice setting holds its selected value as a string, so it can be read as one.
        private static bool SettingTypeMatches(PluginSettingType declared, PluginSettingType expected)
            => declared == expected ||
               (declared == PluginSettingType.Choice && expected == PluginSettingType.String);

        /// <summary>
        /// Applies the well-known <c>host.log-level</c> setting. When the setting is absent or holds
        /// a value that no longer parses (its choice was removed between versions), the plugin
        /// returns to the safe default level rather than keeping the last value for the process
        /// session, which would leave it silently hidden after the user reopens the settings page.
        /// </summary>
        private void ApplyLogLevel()
        {
            // Reads the snapshot directly rather than through GetRawSetting, so it needs no
            // registered descriptor and uses the constant default, not the descriptor's.
            const LogLevel Default = DefaultPluginLogLevel;
            LogLevel level = Default;
            // Enum.TryParse also accepts numeric text: "3" parses as Warning. The range check
            // rejects None and out-of-range numbers such as "9", and those fall back to the
            // default.
            if (settingValues.TryGetValue(LogLevelSettingKey, out string? raw)
                && Enum.TryParse(raw, ignoreCase: true, out LogLevel parsed)
                && parsed >= LogLevel.Trace
                && parsed < LogLevel.None)
            {
                level = parsed;
            }
            // Returning early keeps a reload that leaves the level unchanged from writing a log
            // line.
            if (level == pluginLog.MinimumLevel)
            {
                return;
            }
            pluginLog.MinimumLevel = level;
            log.LogInformation("Plugin {PluginCode} log level set to {LogLevel}", pluginCode, level);
        }

        /// <summary>
        /// The "Log Level" setting, declared by the host: plugins never have to redefine
        /// it, and its <see cref="LogLevelSettingKey"/> value drives the plugin log filter.
        /// </summary>
        public static readonly PluginSettingDescriptor LogLevelSettingDescriptor = new PluginSettingDescriptor
        {
            Key = LogLevelSettingKey,
            Label = "Log Level",
            Type = PluginSettingType.Choice,
            Description = "How much this plugin writes to the device logs. Use Verbose while "
                + "troubleshooting (logs every command); Debug or lower once the installation is live.",
            DefaultValue = DefaultPluginLogLevel.ToString().ToUpperInvariant(),
            Choices = new[]
            {
                new PluginSettingChoice("TRACE", "Verbose (every command)"),
                new PluginSettingChoice("DEBUG", "Debug"),
                new PluginSettingChoice("INFORMATION", "Information"),
                new PluginSettingChoice("WARNING", "Warnings and errors"),
                new PluginSettingChoice("ERROR", "Errors only")
            }
        };

        /// <summary>
        /// Routes a cue play-state event to this host's cue handlers. Called by
        /// <see cref="PluginManager"/> on its periodic running-cue diff; each handler runs through
        /// the ordered dispatch queue like every other host event.
        /// </summary>
        internal void DispatchCueEvent(bool started, string? cueCode)
        {
            // A null or empty cue code is ignored. Otherwise the handler list for that direction
            // is copied under the lock, and each handler gets its own queue entry sharing one
            // event object.
            if (string.IsNullOrEmpty(cueCode))
            {
                return;
            }
            List<Func<CuePlaybackEvent, CancellationToken, Task>> handlers;
            lock (handlerLock)
            {
                handlers = (started ? cueStartedHandlers : cueEndedHandlers).ToList();
            }
            if (handlers.Count == 0)
            {
                return;
            }
            CuePlaybackEvent playbackEvent = new CuePlaybackEvent(cueCode);
            foreach (Func<CuePlaybackEvent, CancellationToken, Task> handler in handlers)
            {
                EnqueueCallback(started ? "cue started handler" : "cue ended handler", ct => handler(playbackEvent, ct));
            }
        }

        /// <summary>
        /// Cancelled by Dispose; sub-API helpers can use it to stop work when the host shuts down.
        /// </summary>
        internal CancellationToken LifetimeToken => cts.Token;

        /// <summary>
        /// The catalog <c>plugins.name</c> to stamp onto persisted presets' <c>PluginDisplayName</c>
        /// display anchor. Set by <see cref="PluginManager"/> right after construction; the plugin
        /// code is the fallback.
        /// </summary>
        internal string? PluginDisplayName { get; init; }

        /// <summary>Called once when the host shuts down for any reason (PluginManager uses it for crash detection).</summary>
        internal Action? OnStopped { get; set; }

        /// <summary>
        /// These read-only views let the manager show fault and connection status without touching
        /// the fields.
        /// </summary>
        internal int FaultCount => faultCount;
        internal bool Faulted => faulted;
        internal bool? ConnectionState => connectionState;
        internal string? ConnectionDetail => connectionDetail;

        /// <summary>True once the plugin's proxy has called <see cref="MqttApi"/>.</summary>
        internal bool UsesMqtt => usesMqtt;

        /// <summary>
        /// Surfaces an exception from non-plugin backend code driven by this host — e.g. an
        /// MQTT dispatch handler invoked straight off the shared MQTT client's receive thread
        /// — through the host's normal fault accounting.
        /// </summary>
        internal void RegisterBackendFault(Exception ex, string what) => RegisterFault(ex, what);

        /// <summary>
        /// Order matters here. Cancelling first lets running callbacks and periodic loops see
        /// cancellation; completing the writer then makes later enqueues fail; subscriptions are
        /// then disposed one by one with exceptions swallowed, so one failure cannot stop the rest.
        /// It is safe to call again: the stopped flag keeps the notification and OnStopped to one
        /// call.
        /// </summary>
        public void Dispose()
        {
            cts.Cancel();
            dispatchQueue.Writer.TryComplete();

            lock (handlerLock)
            {
                foreach (IDisposable subscription in ownedSubscriptions)
                {
                    try { subscription.Dispose(); } catch { }
                }
                ownedSubscriptions.Clear();
            }

            if (!stopped)
            {
                stopped = true;
                // A disconnect is reported only if the plugin was last known to be connected,
                // which keeps the session manager's view consistent.
                if (connectionState == true)
                {
                    try { serviceProvider.GetService<ISessionManager>()?.PluginConnected.OnNext(false); } catch { }
                }
                try { OnStopped?.Invoke(); } catch { }
            }
        }

        /// <summary>
        /// Called from any thread (MQTT receive, OSC listener, entity events, cue diffs). TryWrite
        /// returns false once Dispose has completed the writer, and the callback is then dropped
        /// without notice.
        /// </summary>
        internal void EnqueueCallback(string name, Func<CancellationToken, Task> callback)
        {
            dispatchQueue.Writer.TryWrite((name, callback));
        }

        /// <summary>
        /// Each callback is awaited before the next is read, so a slow handler delays every later
        /// event for this plugin. When the token is cancelled, ReadAllAsync throws and any entries
        /// still queued are abandoned.
        /// </summary>
        private async Task RunDispatchLoop()
        {
            try
            {
                await foreach ((string name, Func<CancellationToken, Task> callback) in dispatchQueue.Reader.ReadAllAsync(cts.Token))
                {
                    try
                    {
                        await callback(cts.Token);
                    }
                    catch (OperationCanceledException) when (cts.IsCancellationRequested)
                    {
                        // Leaves the loop only when the host itself is shutting down; a
                        // cancellation a handler raises on its own is counted as a fault.
                        return;
                    }
                    catch (Exception ex)
                    {
                        RegisterFault(ex, name);
                    }
                }
            }
            catch (OperationCanceledException)
            {
            }
        }

        /// <summary>
        /// The budget counts faults over the whole session, not within a time window. With a budget
        /// of 20, the twentieth fault logs an error, marks the host faulted and disposes it; the
        /// faulted flag keeps later faults from starting another disposal.
        /// </summary>
        private void RegisterFault(Exception ex, string what)
        {
            int count = Interlocked.Increment(ref faultCount);
            log.LogWarning(ex, "Plugin {PluginCode} fault #{Count} in {What}: {Message}", pluginCode, count, what, ex.Message);

            if (count >= FaultBudget && !faulted)
            {
                faulted = true;
                log.LogError("Plugin {PluginCode} exceeded its fault budget ({Budget}) and is disabled for this session", pluginCode, FaultBudget);
                // Can run on the dispatch loop or a periodic task; cancelling the lifetime token
                // there is what ends those loops once the current callback returns.
                Dispose();
            }
        }

        /// <summary>
        /// Runs its action once; later Dispose calls are no-ops and exceptions from the action are
        /// swallowed, which makes the host's second dispose of an owned entry harmless.
        /// </summary>
        private sealed class ActionDisposable : IDisposable
        {
            private Action? action;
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
                try { action!(); } catch { }
            }
        }

        /// <summary>
        /// The adapter is registered with the shared registry and also owned by the host, so host
        /// disposal removes it even if the plugin never disposes the handle. A blank or
        /// whitespace-only name throws ArgumentNullException.
        /// </summary>
        private sealed class ControlValueApi : IControlValuePluginApi
        {
            private readonly PluginHost host;

            public ControlValueApi(PluginHost host)
            {
                this.host = host;
            }

            public IPluginControlValueBackendHandle RegisterBackend(string backendName, IPluginControlValueBackend backend)
            {
                if (string.IsNullOrWhiteSpace(backendName))
                {
                    throw new ArgumentNullException(nameof(backendName));
                }
                ArgumentNullException.ThrowIfNull(backend);

                PluginControlValueRegistry registry = host.serviceProvider.GetRequiredService<PluginControlValueRegistry>();
                PluginExtCtrlAdapter adapter = new PluginExtCtrlAdapter(backendName, backend, host, registry);
                registry.Register(backendName, adapter);
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(adapter);
                }
                host.log.LogInformation("Plugin {PluginCode} registered Control Value backend {BackendName}", host.pluginCode, backendName);
                return adapter;
            }
        }

        private sealed class OutputApi : IOutputPluginApi
        {
            private readonly PluginHost host;

            public OutputApi(PluginHost host)
            {
                this.host = host;
            }

            /// <summary>
            /// The registry receives the host itself along with the protocol; the returned
            /// subscription is owned so the protocol goes away with the host.
            /// </summary>
            public IDisposable RegisterOutputProtocol(OutputProtocolDescriptor descriptor, IPluginOutputProtocol protocol)
            {
                ArgumentNullException.ThrowIfNull(descriptor);
                ArgumentNullException.ThrowIfNull(protocol);
                IDisposable subscription = host.serviceProvider.GetRequiredService<PluginOutputRegistry>()
                    .Register(host.pluginCode, descriptor, protocol, host);
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                host.log.LogInformation("Plugin {PluginCode} registered output protocol {ProtocolId}", host.pluginCode, descriptor.Id);
                return subscription;
            }

            /// <summary>
            /// Profiles are labelled with the display name, or with the plugin code when
            /// PluginManager has not set one.
            /// </summary>
            public IDisposable RegisterFixtureProfile(PluginFixtureProfileDescriptor profile)
            {
                ArgumentNullException.ThrowIfNull(profile);
                IDisposable subscription = host.serviceProvider
                    .GetRequiredService<PluginOutputRegistry>()
                    .RegisterProfile(host.pluginCode, profile, host.PluginDisplayName ?? host.pluginCode);
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                return subscription;
            }
        }

        private sealed class ActionApi : IActionPluginApi
        {
            private readonly PluginHost host;

            public ActionApi(PluginHost host)
            {
                this.host = host;
            }

            /// <summary>
            /// Uses the same display-name fallback as fixture profiles; the adapter the registry
            /// returns doubles as the subscription.
            /// </summary>
            public IDisposable RegisterProvider(IPluginActionProvider provider)
            {
                ArgumentNullException.ThrowIfNull(provider);
                PluginActionProviderAdapter subscription = host.serviceProvider.GetRequiredService<PluginActionRegistry>()
                    .Register(host.pluginCode, host.PluginDisplayName ?? host.pluginCode, provider, host);
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                host.log.LogInformation("Plugin {PluginCode} registered an output action provider", host.pluginCode);
                return subscription;
            }
        }

        private sealed class ImportApi : IImportPluginApi
        {
            private readonly PluginHost host;

            public ImportApi(PluginHost host)
            {
                this.host = host;
            }

            /// <summary>
            /// The log line lists the descriptor's file extensions comma-separated, after the
            /// registry has accepted the importer.
            /// </summary>
            public IDisposable RegisterImporter(PluginImporterDescriptor descriptor, IPluginCueImporter importer)
            {
                IDisposable subscription = host.serviceProvider.GetRequiredService<PluginImportRegistry>()
                    .Register(host.pluginCode, descriptor, importer);
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                host.log.LogInformation("Plugin {PluginCode} registered a cue importer for {Extensions}",
                    host.pluginCode, string.Join(", ", descriptor.FileExtensions));
                return subscription;
            }
        }

        /// <summary>
        /// Inbound OSC command surface. Messages decode on the listener's task; each
        /// matching handler is dispatched through the host's ordered dispatch queue.
        /// </summary>
        private sealed class OscApi : IOscPluginApi
        {
            private readonly PluginHost host;

            public OscApi(PluginHost host)
            {
                this.host = host;
            }

            public bool IsRunning => host.serviceProvider.GetRequiredService<OscServer>().IsRunning;

            /// <summary>
            /// The registry callback runs on the listener's task and only builds the message info
            /// and queues the handler, so plugin code never runs on the listener. Null arguments
            /// become an empty array.
            /// </summary>
            public IDisposable Subscribe(string addressPattern, Func<OscMessageInfo, CancellationToken, Task> handler)
            {
                ArgumentNullException.ThrowIfNull(handler);
                IDisposable subscription = host.serviceProvider.GetRequiredService<OscSubscriptionRegistry>()
                    .Subscribe(host.pluginCode, addressPattern, (source, message) =>
                    {
                        OscMessageInfo info = new OscMessageInfo(message.Address, (object[]?)message.Arguments ?? Array.Empty<object>(), source);
                        host.EnqueueCallback("OSC handler", ct => handler(info, ct));
                    });
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                return subscription;
            }

            /// <summary>
            /// Null arguments are sent as an empty array; a null destination or a null or empty
            /// address throws before the server is resolved.
            /// </summary>
            public Task SendAsync(System.Net.IPEndPoint destination, string address, object?[]? arguments, CancellationToken cancellationToken = default)
            {
                ArgumentNullException.ThrowIfNull(destination);
                ArgumentException.ThrowIfNullOrEmpty(address);
                return host.serviceProvider.GetRequiredService<OscServer>()
                    .SendAsync(destination, address, arguments ?? Array.Empty<object?>());
            }

            /// <summary>
            /// The params overload forwards with CancellationToken.None to the overload above.
            /// </summary>
            public Task SendAsync(System.Net.IPEndPoint destination, string address, params object?[] arguments)
                => SendAsync(destination, address, arguments, CancellationToken.None);
        }

        private sealed class MqttApi : IMqttPluginApi
        {
            private readonly PluginHost host;

            public MqttApi(PluginHost host)
            {
                this.host = host;
            }

            /// <summary>
            /// Only publishing and subscribing mark the plugin as an MQTT user; reading connection
            /// state or topic names does not.
            /// </summary>
            public bool IsConnected => host.MqttManager.IsConnected;

            /// <summary>
            /// Both topic names are built from the device serial, so they first trigger the lazy
            /// DeviceInfo build.
            /// </summary>
            public string DeviceAvailabilityTopic => MqttDeviceTopics.DeviceAvailability(host.DeviceInfo.Serial);

            public string PluginAvailabilityTopic => MqttDeviceTopics.PluginAvailability(host.DeviceInfo.Serial, host.pluginCode);

            public Task PublishAsync(string topic, string payload, bool retain = false, CancellationToken cancellationToken = default)
            {
                host.usesMqtt = true;
                return host.MqttManager.Publish(topic, payload, retain);
            }

            public Task PublishAsync(string topic, string payload, bool retain, MqttQos qos, CancellationToken cancellationToken = default)
            {
                host.usesMqtt = true;
                // The SDK's QoS value is converted to MQTTnet's level by numeric cast, so the two
                // enums' underlying numbers are taken as matching.
                return host.MqttManager.Publish(topic, payload, retain, (MQTTnet.Protocol.MqttQualityOfServiceLevel)qos);
            }

            public IDisposable Subscribe(string topicFilter, Func<MqttMessage, CancellationToken, Task> handler)
            {
                ArgumentNullException.ThrowIfNull(handler);
                host.usesMqtt = true;
                // The MQTT-side handler only enqueues and returns a completed task, so the
                // client's receive thread is never held by plugin code.
                IDisposable subscription = host.MqttManager.SubscribeTopic(topicFilter, (topic, payload, retained) =>
                {
                    host.EnqueueCallback("MQTT handler", ct => handler(new MqttMessage(topic, payload, retained), ct));
                    return Task.CompletedTask;
                });
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                return subscription;
            }

            /// <summary>
            /// Each subscription keeps its own last dispatched value under a private gate, so
            /// consecutive identical states are dropped. If the current state is true, true is
            /// queued at once; a replayed true is ignored; a later false is queued.
            /// </summary>
            public IDisposable OnConnectionChanged(Func<bool, CancellationToken, Task> handler)
            {
                ArgumentNullException.ThrowIfNull(handler);
                host.usesMqtt = true;
                object gate = new object();
                bool? lastDispatched = null;
                void OnChanged(bool connected)
                {
                    lock (gate)
                    {
                        if (lastDispatched == connected)
                        {
                            return;
                        }
                        lastDispatched = connected;
                    }
                    host.EnqueueCallback("MQTT connection handler", ct => handler(connected, ct));
                }

                IDisposable subscription = host.MqttManager.ConnectionChanged.Subscribe(OnChanged);
                // Delivers the current state right after subscribing, so the handler learns it
                // without waiting for a change; if the subscription already delivered that value,
                // the gate drops the repeat.
                OnChanged(host.MqttManager.ConnectionChanged.Value);
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                return subscription;
            }
        }

        private sealed class EntityApi : IEntityPluginApi
        {
            private readonly PluginHost host;

            public EntityApi(PluginHost host)
            {
                this.host = host;
            }

            /// <summary>
            /// Catalog reads and commands go straight to the catalog manager; only the change
            /// notifications are routed through the dispatch queue.
            /// </summary>
            public Task<IReadOnlyList<PluginEntity>> GetCatalogAsync(CancellationToken cancellationToken = default)
                => host.EntityCatalogManager.GetCatalog();

            public IDisposable OnCatalogChanged(Func<CancellationToken, Task> handler)
            {
                ArgumentNullException.ThrowIfNull(handler);
                IDisposable subscription = host.EntityCatalogManager.SubscribeCatalogChanged(
                    () => host.EnqueueCallback("entity catalog handler", handler));
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                return subscription;
            }

            public IDisposable OnStateChanged(Func<PluginEntityState, CancellationToken, Task> handler)
            {
                ArgumentNullException.ThrowIfNull(handler);
                IDisposable subscription = host.EntityCatalogManager.SubscribeStateChanged(
                    state => host.EnqueueCallback("entity state handler", ct => handler(state, ct)));
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                return subscription;
            }

            /// <summary>
            /// The state lookup is synchronous and is wrapped in a completed task to match the
            /// async interface.
            /// </summary>
            public Task<PluginEntityState> GetStateAsync(string entityCode, CancellationToken cancellationToken = default)
                => Task.FromResult(host.EntityCatalogManager.GetState(entityCode));

            public Task ExecuteAsync(string entityCode, PluginEntityCommand command, CancellationToken cancellationToken = default)
                => host.EntityCatalogManager.Execute(entityCode, command, null);
        }

        /// <summary>
        /// Per-device mDNS/DNS-SD service browsing (V3.1-g97t.33). The host's shared browser owns
        /// the mDNS socket; this exposes cached snapshots plus a live refresh for callers that
        /// cannot tolerate stale results.
        /// </summary>
        private sealed class MdnsApi : IMdnsPluginApi
        {
            private readonly PluginHost host;

            public MdnsApi(PluginHost host)
            {
                this.host = host;
            }

            public async Task<IReadOnlyList<MdnsServiceInfo>> GetServicesAsync(string serviceType, CancellationToken cancellationToken = default)
            {
                if (string.IsNullOrWhiteSpace(serviceType))
                {
                    throw new ArgumentNullException(nameof(serviceType));
                }
                // A blank service type throws ArgumentNullException before the browser is asked;
                // otherwise the cached snapshot is mapped to SDK records.
                return Map(await host.MdnsService.GetDiscoveredServicesAsync(serviceType));
            }

            public async Task<IReadOnlyList<MdnsServiceInfo>> RefreshServicesAsync(string serviceType, CancellationToken cancellationToken = default)
            {
                if (string.IsNullOrWhiteSpace(serviceType))
                {
                    throw new ArgumentNullException(nameof(serviceType));
                }
                return Map(await host.MdnsService.RefreshDiscoveredServicesAsync(serviceType));
            }

            /// <summary>
            /// Each profile becomes an SDK record; the address is converted to text, or null when
            /// the profile has none.
            /// </summary>
            private static IReadOnlyList<MdnsServiceInfo> Map(IReadOnlyList<MdnsServiceProfile> services)
                => services.Select(p => new MdnsServiceInfo
                {
                    InstanceName = p.InstanceName,
                    Hostname = p.Hostname,
                    Address = p.Address?.ToString(),
                    Port = p.Port,
                    Properties = p.Properties
                }).ToList();
        }

        private sealed class TriggerApi : ITriggerPluginApi
        {
            private readonly PluginHost host;

            public TriggerApi(PluginHost host)
            {
                this.host = host;
            }

            public async Task FireAsync(string triggerCode, CancellationToken cancellationToken = default)
            {
                // A false result means no enabled Plugin-type input trigger has that code; it is
                // logged at information level and not counted as a fault.
                bool fired = await host.ExtConnManager.FirePluginTrigger(host.pluginCode, triggerCode);
                if (!fired)
                {
                    host.log.LogInformation("Plugin {PluginCode} fired trigger {TriggerCode}, but no enabled Plugin-type input trigger with that code exists", host.pluginCode, triggerCode);
                }
            }
        }

        private sealed class PlaybackApi : IPlaybackPluginApi
        {
            private readonly PluginHost host;

            public PlaybackApi(PluginHost host)
            {
                this.host = host;
            }

            /// <summary>
            /// Each playback call builds a trigger action tagged with the Integration origin and
            /// hands it to the storage manager, the same path triggers use; StopAsync carries no
            /// play code.
            /// </summary>
            public Task PlayPresetAsync(string presetCode, CancellationToken cancellationToken = default)
                => host.StorageManager.ProcessTriggerAction(new TriggerActionBase
                {
                    Type = TriggerActionTypes.Preset,
                    PlayCode = presetCode
                }, Models.ControlValueOrigins.Integration, null, null);

            public Task PlayCueAsync(string cueCode, CancellationToken cancellationToken = default)
                => host.StorageManager.ProcessTriggerAction(new TriggerActionBase
                {
                    Type = TriggerActionTypes.Cue,
                    PlayCode = cueCode
                }, Models.ControlValueOrigins.Integration, null, null);

            public Task StopAsync(CancellationToken cancellationToken = default)
                => host.StorageManager.ProcessTriggerAction(new TriggerActionBase
                {
                    Type = TriggerActionTypes.StopPlayback
                }, Models.ControlValueOrigins.Integration, null, null);

            public IDisposable OnCueStarted(Func<CuePlaybackEvent, CancellationToken, Task> handler)
                => AddHandler(host.cueStartedHandlers, handler);

            public IDisposable OnCueEnded(Func<CuePlaybackEvent, CancellationToken, Task> handler)
                => AddHandler(host.cueEndedHandlers, handler);

            /// <summary>
            /// Unsubscribing removes the first equal delegate, so a delegate added twice needs two
            /// disposals to remove both entries.
            /// </summary>
            private IDisposable AddHandler(List<Func<CuePlaybackEvent, CancellationToken, Task>> list, Func<CuePlaybackEvent, CancellationToken, Task> handler)
            {
                ArgumentNullException.ThrowIfNull(handler);
                lock (host.handlerLock)
                {
                    list.Add(handler);
                }
                ActionDisposable subscription = new ActionDisposable(() =>
                {
                    lock (host.handlerLock)
                    {
                        list.Remove(handler);
                    }
                });
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                return subscription;
            }
        }

        private sealed class SettingsApi : IPluginSettingsApi
        {
            private readonly PluginHost host;

            public SettingsApi(PluginHost host)
            {
                this.host = host;
            }

            public string? GetString(string key)
                => host.GetRawSetting(key, PluginSettingType.String);

            /// <summary>
            /// A value that does not parse as an int gives null: "42" returns 42, while "4.2" or
            /// "abc" return null.
            /// </summary>
            public int? GetInteger(string key)
                => int.TryParse(host.GetRawSetting(key, PluginSettingType.Integer), out int value) ? value : null;

            public bool? GetBoolean(string key)
            {
                // bool.TryParse accepts "true" or "False" in any case; "1" and "0" are also
                // accepted; anything else, including null, gives null.
                string? raw = host.GetRawSetting(key, PluginSettingType.Boolean);
                return raw switch
                {
                    _ when bool.TryParse(raw, out bool value) => value,
                    "1" => true,
                    "0" => false,
                    _ => null
                };
            }

            /// <summary>
            /// Registered handlers run only when NotifySettingsChanged fires, each one queued
            /// through the dispatch loop after the snapshot has been reloaded.
            /// </summary>
            public IDisposable OnChanged(Func<CancellationToken, Task> handler)
            {
                ArgumentNullException.ThrowIfNull(handler);
                lock (host.handlerLock)
                {
                    host.settingsChangedHandlers.Add(handler);
                }
                ActionDisposable subscription = new ActionDisposable(() =>
                {
                    lock (host.handlerLock)
                    {
                        host.settingsChangedHandlers.Remove(handler);
                    }
                });
                lock (host.handlerLock)
                {
                    host.ownedSubscriptions.Add(subscription);
                }
                return subscription;
            }
        }
    }
}
