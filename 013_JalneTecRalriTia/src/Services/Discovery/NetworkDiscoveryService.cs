/*
 * Advertises the unit on the local network through mDNS and an SSDP responder, and drives the
 * identify blink. At start a background run waits until the web server reports an HTTP port,
 * refreshes the linked-unit role, builds a DiscoveryInfo snapshot and advertises it. After that,
 * throttled config changes, network address changes and linked-unit role changes each rebuild and
 * re-advertise the snapshot. Advertise, Identify and the shutdown teardown share one lock, and
 * each advertise disposes the previous SSDP responder before it creates a new one. StopAsync
 * cancels the run, drops the subscriptions and withdraws both advertisements.
 */
using System;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.Services.LinkedUnits;

namespace JalneTec.RalriTia.Services.Discovery;

public sealed class NetworkDiscoveryService : IHostedService, IDisposable {
    /// <summary>
    /// How long an identify-on request keeps the blink running before the timer task started in
    /// Identify switches it off, unless a later Identify call cancels that timer first.
    /// </summary>
    public static readonly TimeSpan IdentifyDuration = TimeSpan.FromSeconds(30);

    /// <summary>
    /// Quiet period for network address events: Throttle drops an event when another arrives within
    /// five seconds, so a burst of address changes gives one refresh, five seconds after the last
    /// event.
    /// </summary>
    private static readonly TimeSpan NetworkSettleDelay = TimeSpan.FromSeconds(5);

    private readonly IConfigManager configManager;
    private readonly IIoManager ioManager;
    private readonly IWebServerInfo webServerInfo;
    private readonly MdnsService mdnsService;
    private readonly IHaRoleProvider? haRoleProvider;
    private readonly LinkedUnitRoleProvider linkedUnitRoleProvider;
    private readonly ILogger<NetworkDiscoveryService> log;

    /// <summary>
    /// Turns the static NetworkAddressChanged event into an observable so it can be throttled like
    /// the other change sources.
    /// </summary>
    private readonly Subject<Unit> networkChanged = new();
    /// <summary>
    /// Guards current, ssdp and identifyOffCts, which are touched from throttle callbacks, Identify
    /// calls and StopAsync on different threads.
    /// </summary>
    private readonly object lockObject = new();
    /// <summary>
    /// Cancelled by StopAsync: it ends the port wait in RunAsync and turns any later Refresh into a
    /// no-op.
    /// </summary>
    private readonly CancellationTokenSource cts = new();

    private IDisposable? configSubscription;
    private IDisposable? networkSubscription;
    private IDisposable? linkedUnitRoleSubscription;

    private SsdpResponder? ssdp;
    /// <summary>
    /// Last snapshot passed to Advertise. It is stored even when discovery is switched off.
    /// </summary>
    private DiscoveryInfo? current;
    private CancellationTokenSource? identifyOffCts;

    /// <summary>
    /// Set right after the first advertisement. Refresh returns early until then.
    /// </summary>
    private bool started;
    /// <summary>
    /// Cache for GetUnitId. It stays null after a failed or empty read, so the next BuildInfo tries
    /// again.
    /// </summary>
    private string? unitId;

    public IdentifyRateLimiter IdentifyLimiter { get; } = new();

    public NetworkDiscoveryService(IConfigManager configManager, IIoManager ioManager, IWebServerInfo webServerInfo, MdnsService mdnsService,
            LinkedUnitRoleProvider linkedUnitRoleProvider, ILogger<NetworkDiscoveryService> logger, IHaRoleProvider? haRoleProvider = null) {
        this.configManager = configManager;
        this.ioManager = ioManager;
        this.webServerInfo = webServerInfo;
        this.mdnsService = mdnsService;
        this.linkedUnitRoleProvider = linkedUnitRoleProvider;
        log = logger;
        this.haRoleProvider = haRoleProvider;
    }

    /// <summary>
    /// Read without taking the lock. It is null until RunAsync reaches its first Advertise.
    /// </summary>
    public DiscoveryInfo? Current { get { return current; } }

    /// <summary>
    /// Returns at once, so the host never waits on discovery. Failures inside RunAsync are only
    /// logged and never reach the host.
    /// </summary>
    public Task StartAsync(CancellationToken cancellationToken) {
        // Runs in the background so the host start is not held up while
        // waiting for the web server.
        _ = Task.Run(RunAsync);
        return Task.CompletedTask;
    }

    private async Task RunAsync() {
        try {
            // The web server binds serverOptions.Endpoints asynchronously, after
            // every hosted service has already started. Advertising is a no-op
            // until then.
            while (!webServerInfo.HttpPort.HasValue && !cts.IsCancellationRequested)
                await Task.Delay(1000, cts.Token);
            // Reached either once the port is known or on shutdown. A cancellation during the
            // delay throws instead and lands in the OperationCanceledException handler below.
            if (cts.IsCancellationRequested) return;

            // Refreshed before BuildInfo so the first snapshot already carries the linked-unit
            // role rather than waiting for the first Changed notification.
            await linkedUnitRoleProvider.RefreshAsync();

            var info = BuildInfo();

            try {
                // A failure here is only logged, and the unit is still advertised with the same
                // snapshot.
                await ioManager.ApplyNetworkDiscoveryDefaults(info.HostLabel,
                    DiscoveryHostName.FormerSerialLabel(ioManager.HardwareSerialNumber));
            } catch (Exception ex) {
                log.LogWarning(ex, "Failed to apply the network discovery defaults: {Message}",
                    ex.Message);
            }

            // The first advertisement happens before any subscription exists, so it cannot race
            // with a Refresh.
            Advertise(info);
            started = true;

            // A burst of config updates less than a second apart yields one refresh. The callbacks
            // run on scheduler threads, which is why Advertise locks.
            configSubscription = configManager.ConfigUpdated
                .Throttle(TimeSpan.FromSeconds(1))
                .Subscribe(_ => Refresh("config change"));

            networkSubscription = networkChanged
                .Throttle(NetworkSettleDelay)
                .Subscribe(_ => Refresh("network change"));

            linkedUnitRoleSubscription = linkedUnitRoleProvider.Changed
                .Throttle(TimeSpan.FromSeconds(1))
                .Subscribe(_ => Refresh("Linked Units role change"));

            // Hooked last. Each event only feeds networkChanged, whose throttled subscription
            // already exists at this point.
            NetworkChange.NetworkAddressChanged += OnNetworkAddressChanged;
        } catch (OperationCanceledException) {
            // shutting down
        } catch (Exception ex) {
            log.LogError(ex, "Network discovery failed to start: {Message}", ex.Message);
        }
    }

    private void OnNetworkAddressChanged(object? sender, EventArgs e) {
        networkChanged.OnNext(Unit.Default);
    }

    private void Refresh(string reason) {
        // Ignores callbacks that arrive before the first advertisement or after shutdown has
        // begun.
        if (!started || cts.IsCancellationRequested) return;

        try {
            // Any failure while building or advertising is caught, so it is only logged and later
            // changes still trigger refreshes.
            var info = BuildInfo();
            log.LogDebug("Refreshing network discovery after {Reason}", reason);
            Advertise(info);
        } catch (Exception ex) {
            log.LogWarning(ex, "Failed to refresh network discovery: {Message}", ex.Message);
        }
    }

    private void Advertise(DiscoveryInfo info) {
        lock (lockObject) {
            // Stored before the enabled check, so Current reflects the latest settings even while
            // discovery is off.
            current = info;

            // Only a value equal to false turns discovery off. Then both the mDNS record and the
            // SSDP responder are withdrawn, and nothing else is started.
            if (configManager.CurrentHostConfig.NetworkDiscoveryEnabled == false) {
                mdnsService.UnadvertiseWeb();
                StopSsdp();
                log.LogInformation("Network discovery is off (Advertise on the network setting)");
                return;
            }

            // The HTTPS port is optional and passes as null when the web server has none.
            mdnsService.AdvertiseWeb(info.FriendlyName, info.HostLabel, (ushort)info.HttpPort,
                info.HttpsPort.HasValue ? (ushort)info.HttpsPort.Value : null,
                DiscoveryTxtRecord.Build(info));

            // The old responder is disposed first. This sends its byebye messages and closes its
            // sockets, so only one responder, holding the current info, keeps answering.
            StopSsdp();

            // Unicast replies and announcements go out through these; the
            // receive socket is not used for either (see SsdpResponder).
            var localAddresses = Haukcode.Network.Utils.GetCommonInterfaces(ipv4: true)
                .Where(x => x.ipv4Node != null)
                .Select(x => (ipv4Node: x.ipv4Node!, x.ipv4Mask))
                .ToList();

            // Without a local IPv4 address mDNS stays advertised but SSDP is skipped. The
            // SsdpResponder constructor would throw on an empty list anyway.
            if (localAddresses.Count == 0) {
                log.LogInformation("SSDP not started, no local IPv4 address");
            } else {
                // A socket failure while binding or creating senders is logged, and ssdp is left
                // null so a later StopSsdp has nothing to dispose.
                try {
                    ssdp = new SsdpResponder(info, localAddresses, log);
                    ssdp.Start();
                } catch (Exception ex) {
                    ssdp = null;
                    log.LogWarning(ex, "SSDP announcement failed to start: {Message}", ex.Message);
                }
            }

            log.LogInformation("Network discovery: {FriendlyName} as {HostLabel}.local, serial {Serial}, model {Model}, http {HttpPort}, https {HttpsPort}, addresses {Addresses}",
                info.FriendlyName, info.HostLabel, info.Serial ?? "n/a", info.Model, info.HttpPort,
                info.HttpsPort.HasValue ? info.HttpsPort.Value.ToString() : "n/a",
                string.Join(", ", localAddresses.Select(x => x.ipv4Node)));
        }
    }

    /// <summary>
    /// Callers hold lockObject. The field is cleared before Dispose, so even a failing teardown
    /// leaves no responder behind.
    /// </summary>
    private void StopSsdp() {
        var responder = ssdp;
        ssdp = null;
        if (responder == null) return;

        try {
            responder.Dispose();
        } catch (Exception ex) {
            log.LogDebug(ex, "SSDP responder teardown failed: {Message}", ex.Message);
        }
    }

    /// <summary>
    /// Reads the configuration anew on every call, so each refresh picks up the settings in force
    /// at that moment.
    /// </summary>
    private DiscoveryInfo BuildInfo() {
        var hostConfig = configManager.CurrentHostConfig;
        var machineName = ApplicationPaths.MachineName;

        // A key the unit never read off a dongle has no Serial to publish.
        var hardwareId = ioManager.HardwareSerialNumber == null ? null : GetUnitId();

        // The label never changes with the nickname: changing it would strand
        // every link to the unit.
        var hostLabel = DiscoveryHostName.Label(hostConfig.OverrideHostName, hardwareId, machineName);

        // The trimmed DeviceNickname wins. Otherwise DeviceName is used, and the machine name when
        // both are blank; for example, "  Stage Left " becomes "Stage Left". DeviceName is used
        // as-is, without trimming.
        var nickname = string.IsNullOrWhiteSpace(hostConfig.DeviceNickname)
            ? string.IsNullOrWhiteSpace(configManager.DeviceName)
                ? machineName
                : configManager.DeviceName
            : hostConfig.DeviceNickname.Trim();

        string? role = null;
        // The HA role provider is optional. A missing provider or one that throws leaves the role
        // null instead of failing the snapshot.
        try { role = haRoleProvider?.CurrentRole; } catch (Exception ex) {
            log.LogDebug(ex, "HA role provider failed: {Message}", ex.Message);
        }

        var linkedUnits = linkedUnitRoleProvider.Current;

        // HttpPort falls back to 8000 only when no port is known. RunAsync waits for the port
        // first, so the fallback applies only if the port disappears later.
        return new DiscoveryInfo(
            ProductName: configManager.ProductName,
            FriendlyName: nickname,
            Serial: hardwareId,
            HostLabel: hostLabel,
            Model: HostKind.Model,
            FirmwareVersion: configManager.GetCurrentVersion(false),
            HaRole: role,
            Uuid: StableUuid(PlatformEnvironment.GetDeviceUUID(), configManager.CurrentHardwareId),
            HttpPort: webServerInfo.HttpPort.GetValueOrDefault(8000),
            HttpsPort: webServerInfo.HttpsPort,
            LinkedUnitRole: linkedUnits.Role,
            MainUnitUuid: linkedUnits.MainUnitUuid,
            MainUnitName: linkedUnits.MainUnitName);
    }

    /// <summary>
    /// Returns the cached id once a read has succeeded. Otherwise it reads the Hardware ID table
    /// again.
    /// </summary>
    private string? GetUnitId() {
        if (unitId != null) return unitId;

        // Read once from the Hardware ID of device 1 and kept for the
        // lifetime of the service.
        try {
            // The status is ignored and only the entry keyed 1 is used. If that entry is missing,
            // unitId stays null and no Serial is published.
            var (status, key, _) = ConfigManager.GetHardwareId();
            if (key.TryGetValue(1, out var deviceId))
                unitId = DiscoveryHostName.UnitId(deviceId.HardwareId);
        } catch (Exception ex) {
            log.LogWarning(ex, "Failed to read the Hardware ID for the host name: {Message}", ex.Message);
        }
        return unitId;
    }

    /// <summary>
    /// The platform device uuid when it parses; otherwise a uuid derived from
    /// the hardware id, or the machine name when there is none.
    /// </summary>
    public static Guid StableUuid(string balenaUuid, string? hardwareId) {
        // Format "N" accepts only 32 hex digits without hyphens, so a hyphenated or empty value
        // falls through to the hash.
        if (!string.IsNullOrEmpty(balenaUuid) && Guid.TryParseExact(balenaUuid, "N", out var parsed))
            return parsed;
        // The prefix plus the hardware id is hashed with SHA-256, and its first 16 of 32 bytes
        // become the Guid. The same hardware id therefore gives the same uuid on every start.
        var hash = SHA256.HashData(Encoding.UTF8.GetBytes("jalnetec-discovery:" + (hardwareId ?? Environment.MachineName)));
        return new Guid(hash.AsSpan(0, 16));
    }

    /// <summary>
    /// Every call cancels a pending auto-off. "Off" stops the blink at once, and "on" restarts the
    /// full IdentifyDuration; for example, on at 0 s and again at 20 s blinks until 50 s.
    /// </summary>
    public void Identify(bool on, string source) {
        lock (lockObject) {
            identifyOffCts?.Cancel();
            identifyOffCts = null;

            log.LogInformation("Identify {State} requested by {Source}", on ? "on" : "off", source);
            ioManager.SetBlink(on);

            if (!on) return;

            var offCts = new CancellationTokenSource();
            identifyOffCts = offCts;

            // The timer task switches the blink off after IdentifyDuration. A later Identify call
            // cancels offCts, and the delay then throws, so this call never runs.
            _ = Task.Run(async () => {
                try {
                    await Task.Delay(IdentifyDuration, offCts.Token);
                    ioManager.SetBlink(false);
                } catch (OperationCanceledException) {
                }
            });
        }
    }

    /// <summary>
    /// The event is unhooked and the run cancelled first so no new refresh starts. The
    /// subscriptions are then disposed, and the withdrawal runs under the lock so it cannot
    /// interleave with an Advertise in progress.
    /// </summary>
    public async Task StopAsync(CancellationToken cancellationToken) {
        NetworkChange.NetworkAddressChanged -= OnNetworkAddressChanged;
        await cts.CancelAsync();

        configSubscription?.Dispose();
        networkSubscription?.Dispose();
        linkedUnitRoleSubscription?.Dispose();

        lock (lockObject) {
            mdnsService.UnadvertiseWeb();
            StopSsdp();
        }
    }

    /// <summary>
    /// Frees only the token sources and the subject. Advertisements are withdrawn in StopAsync, not
    /// here.
    /// </summary>
    public void Dispose() {
        cts.Dispose();
        networkChanged.Dispose();
        identifyOffCts?.Dispose();
    }
}
