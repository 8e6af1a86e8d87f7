/*
 * Publishes this host's OSC, Apple MIDI, Network MIDI 2 and web services over mDNS and browses for
 * services of a given type. Each protocol keeps its running advertiser next to the (name, port) it
 * was last asked for. When a start fails, the advertiser stays null but that target is kept, so
 * RetryPendingAdvertisements can start it again later. Browsers are created on first request,
 * shared per service type and stamped with a start time, so async queries wait out a warmup only
 * while a browser is new. A failed start is recorded as a config issue, and a later successful
 * start with the same code clears it.
 */
using Microsoft.Extensions.Logging;
using Haukcode.Mdns;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;

namespace JalneTec.RalriTia.Services;

public class MdnsService : IDisposable
{
    /// <summary>
    /// The warmup is counted from when the browser started, not from each query, so only early
    /// queries pay for it.
    /// </summary>
    public static readonly TimeSpan DefaultDiscoveryWarmup = TimeSpan.FromSeconds(2);

    private readonly IConfigManager configManager;
    private readonly ILogger<MdnsService> log;

    // one advertisement per protocol, restarted when the target changes
    private MdnsAdvertiser? oscAdvertiser;
    /// <summary>
    /// A value here with a null advertiser means the advertisement is pending, because
    /// StartAdvertiser returned null for it.
    /// </summary>
    private (string name, ushort port)? oscAdvertisement;

    private MdnsAdvertiser? midiAdvertiser;
    private (string name, ushort port)? midiAdvertisement;

    private MdnsAdvertiser? networkMidi2Advertiser;
    private (string name, ushort port)? networkMidi2Advertisement;

    /// <summary>
    /// Keys ignore case, so "_HTTP._tcp" and "_http._tcp" share one browser. browserStartTimesUtc
    /// holds the same keys, and browserLock guards both dictionaries together.
    /// </summary>
    private readonly Dictionary<string, MdnsBrowser> browsers = new(StringComparer.OrdinalIgnoreCase);
    private readonly Dictionary<string, DateTime> browserStartTimesUtc = new(StringComparer.OrdinalIgnoreCase);
    private readonly object browserLock = new();

    /// <summary>
    /// No target is remembered for the web advertisers, so RetryPendingAdvertisements never
    /// restarts them.
    /// </summary>
    private MdnsAdvertiser? httpAdvertiser;
    private MdnsAdvertiser? httpsAdvertiser;

    public MdnsService(IConfigManager configManager, ILogger<MdnsService> logger)
    {
        this.configManager = configManager;
        log = logger;
    }

    /// <summary>
    /// Returns null on any failure rather than throwing. issueCode names the config issue that a
    /// failure adds and a success removes.
    /// </summary>
    private MdnsAdvertiser? StartAdvertiser(string instanceName, string serviceType, ushort port, string issueCode, string issueName, IReadOnlyDictionary<string, string>? properties = null, string? hostname = null)
    {
        try
        {
            var profile = new ServiceProfile(instanceName, serviceType, port, properties, hostname);
            var advertiser = new MdnsAdvertiser(profile);
            advertiser.Start();
            log.LogInformation(
                "Advertising {ServiceType} as {InstanceName} on port {Port} ({Hostname}); host addresses {Addresses}",
                serviceType,
                instanceName,
                port,
                profile.Hostname,
                string.Join(", ", Haukcode.Network.Utils.GetCommonInterfaces(filterLoopbackLinkLocal: true).Select(x => x.Item3)));

            // Clearing on success means the issue list reflects the latest attempt for this code.
            if (configManager.ConfigIssues.Any(x => x.Code == issueCode))
            {
                configManager.RemoveConfigIssue(issueCode);
            }

            return advertiser;
        }
        catch (Exception ex)
        {
            // expected on a completely offline host (no usable NIC/address yet):
            // not an error worth showing, and worth retrying once an address
            // appears - the caller remembers the advertisement pending.
            if (Haukcode.Network.Utils.GetFirstBindAddress().Item1 == null)
            {
                log.LogInformation("Not advertising {ServiceType} as {InstanceName} on port {Port}: no network address yet", serviceType, instanceName, port);
                return null;
            }

            // Any other failure is logged as a warning and shown as an Error-severity config
            // issue. Null is still returned, so the caller keeps the target pending.
            log.LogWarning(ex, "Failed to advertise {ServiceType} as {InstanceName} on port {Port}: {Message}", serviceType, instanceName, port, ex.Message);
            configManager.AddConfigIssue(new ConfigIssue(issueCode, issueName, $"Failed to start {issueName}: {ex.Message}", IssueSeverities.Error));
            return null;
        }
    }

    /// <summary>
    /// The first call for a service type starts a browser and stamps its start time, and later
    /// calls reuse it. C# locks are re-entrant, so GetDiscoveredServicesAsync can call this while
    /// it already holds browserLock.
    /// </summary>
    private MdnsBrowser EnsureBrowser(string serviceType)
    {
        lock (browserLock)
        {
            if (!browsers.TryGetValue(serviceType, out var browser))
            {
                // QU flag is needed for reliable browser operation since
                // it asks responding clients for unicast replies
                browser = new MdnsBrowser(serviceType, true);
                browser.Start();
                browsers[serviceType] = browser;
                browserStartTimesUtc[serviceType] = DateTime.UtcNow;
            }

            return browser;
        }
    }

    /// <summary>
    /// Lists the services currently known for a service type. Discovery ends
    /// when the browser is disposed, so call this on a long-lived browser.
    /// </summary>
    public IReadOnlyList<ServiceProfile> GetDiscoveredServices(string serviceType) =>
        EnsureBrowser(serviceType).CurrentServices();

    /// <summary>
    /// Like <see cref="GetDiscoveredServices"/> but gives a freshly started
    /// browser time for its first query/response exchange before reporting.
    /// </summary>
    public async Task<IReadOnlyList<ServiceProfile>> GetDiscoveredServicesAsync(string serviceType, TimeSpan? warmup = null)
    {
        MdnsBrowser browser;
        DateTime startUtc;
        // Getting the browser and reading its start time under one lock keeps a concurrent refresh
        // from removing the entry in between, which would make the dictionary lookup throw.
        lock (browserLock)
        {
            browser = EnsureBrowser(serviceType);
            startUtc = browserStartTimesUtc[serviceType];
        }

        // With the 2 s default, a browser started 0.5 s ago waits 1.5 s. A browser started 3 s ago
        // gives a negative value and does not wait at all.
        var remainingWarmup = (warmup ?? DefaultDiscoveryWarmup) - (DateTime.UtcNow - startUtc);
        if (remainingWarmup > TimeSpan.Zero)
        {
            await Task.Delay(remainingWarmup);
        }

        return browser.CurrentServices();
    }

    /// <summary>
    /// Rebuilds the shared browser for a service type after a user-initiated
    /// refresh. This invalidates old answers instead of repeating runtime
    /// discovery-scope changes on the same browser.
    /// </summary>
    public async Task<IReadOnlyList<ServiceProfile>> RefreshDiscoveredServicesAsync(string serviceType, TimeSpan? warmup = null)
    {
        MdnsBrowser? oldBrowser = null;
        lock (browserLock)
        {
            // Removing the entry under the lock makes the next call build a fresh browser. The old
            // one is disposed after the lock is released, because await is not allowed inside a
            // lock statement.
            browsers.Remove(serviceType, out oldBrowser);
            browserStartTimesUtc.Remove(serviceType);
        }

        if (oldBrowser != null)
        {
            try
            {
                // Disposal errors are swallowed so the refresh still returns results.
                await oldBrowser.DisposeAsync();
            }
            catch
            {
            }
        }

        // The browser is new, so this call waits the full warmup.
        return await GetDiscoveredServicesAsync(serviceType, warmup);
    }

    // Disposing an advertiser sends goodbye records and briefly waits for the
    // network stack. Web publication shouldn't pause for that on every
    // state/address transition, so just dispose it off the caller thread.
    private static void DisposeInBackground(MdnsAdvertiser? advertiser)
    {
        if (advertiser == null)
        {
            return;
        }

        // The dispose runs fire-and-forget. Its exceptions are swallowed so they cannot surface
        // from the background task.
        _ = Task.Run(() =>
        {
            try
            {
                advertiser.Dispose();
            }
            catch
            {
            }
        });
    }

    public void AdvertiseOsc(string instanceName, ushort port)
    {
        // The call does nothing only when an advertiser is running with the same name and port,
        // compared case-sensitively. A pending target with a null advertiser falls through and is
        // started again.
        if (oscAdvertiser != null && oscAdvertisement is { } advertised && advertised.name == instanceName && advertised.port == port)
        {
            return;
        }

        DisposeInBackground(oscAdvertiser);
        oscAdvertiser = null;
        oscAdvertisement = null;

        var advertiser = StartAdvertiser(instanceName, "_osc._udp", port, "MDNS_OSC_FAILED", "mDNS OSC advertiser");

        oscAdvertiser = advertiser;
        // The target is stored even when the advertiser is null, which marks the advertisement as
        // pending for a retry.
        oscAdvertisement = (instanceName, port);
    }

    public void AdvertiseMidi(string instanceName, ushort port)
    {
        if (midiAdvertiser != null && midiAdvertisement is { } advertised && advertised.name == instanceName && advertised.port == port)
        {
            return;
        }

        DisposeInBackground(midiAdvertiser);
        midiAdvertiser = null;
        midiAdvertisement = null;

        var advertiser = StartAdvertiser(instanceName, "_apple-midi._udp", port, "MDNS_MIDI_FAILED", "mDNS MIDI advertiser");

        midiAdvertiser = advertiser;
        midiAdvertisement = (instanceName, port);
    }

    /// <summary>
    /// Clearing the target as well means RetryPendingAdvertisements will not bring MIDI back.
    /// </summary>
    public void UnadvertiseMidi()
    {
        DisposeInBackground(midiAdvertiser);
        midiAdvertiser = null;
        midiAdvertisement = null;
    }

    public void AdvertiseNetworkMidi2(string instanceName, ushort port)
    {
        if (networkMidi2Advertiser != null && networkMidi2Advertisement is { } advertised && advertised.name == instanceName && advertised.port == port)
        {
            return;
        }

        DisposeInBackground(networkMidi2Advertiser);
        networkMidi2Advertiser = null;
        networkMidi2Advertisement = null;

        var advertiser = StartAdvertiser(instanceName, "_midi2._udp", port, "MDNS_NM2_FAILED", "mDNS Network MIDI 2 advertiser");

        networkMidi2Advertiser = advertiser;
        networkMidi2Advertisement = (instanceName, port);
    }

    public void UnadvertiseNetworkMidi2()
    {
        DisposeInBackground(networkMidi2Advertiser);
        networkMidi2Advertiser = null;
        networkMidi2Advertisement = null;
    }

    public void AdvertiseWeb(string instanceName, string hostLabel, ushort httpPort, ushort? httpsPort, IReadOnlyDictionary<string, string>? properties)
    {
        // Unlike the other protocols there is no same-target check, so every call restarts the web
        // advertisements. An HTTPS advertiser from an earlier call is dropped when httpsPort is
        // null.
        UnadvertiseWeb();

        httpAdvertiser = StartAdvertiser(instanceName, "_http._tcp", httpPort, "MDNS_HTTP_FAILED", "mDNS web UI advertiser", properties, hostLabel);
        if (httpsPort is { } port)
        {
            // HTTPS uses the same instance name, properties and host label as HTTP, only its port
            // and service type differ.
            httpsAdvertiser = StartAdvertiser(instanceName, "_https._tcp", port, "MDNS_HTTPS_FAILED", "mDNS web UI (HTTPS) advertiser", properties, hostLabel);
        }
    }

    public void UnadvertiseWeb()
    {
        DisposeInBackground(httpAdvertiser);
        httpAdvertiser = null;
        DisposeInBackground(httpsAdvertiser);
        httpsAdvertiser = null;
    }

    /// <summary>
    /// Called when an interface with a real address appears (or on a timer
    /// while offline): restarts any advertisement that failed earlier.
    /// </summary>
    public void RetryPendingAdvertisements()
    {
        // For example, a target ("Desk", 8000) with a null advertiser calls AdvertiseOsc. Its
        // guard fails because the advertiser is null, so the advertiser starts fresh.
        if (oscAdvertiser == null && oscAdvertisement is { } osc)
        {
            AdvertiseOsc(osc.name, osc.port);
        }

        if (midiAdvertiser == null && midiAdvertisement is { } midi)
        {
            AdvertiseMidi(midi.name, midi.port);
        }

        if (networkMidi2Advertiser == null && networkMidi2Advertisement is { } nm2)
        {
            AdvertiseNetworkMidi2(nm2.name, nm2.port);
        }
    }

    /// <summary>
    /// Advertisers are disposed in the background, so their goodbyes may still be in progress after
    /// this returns. Browsers are disposed synchronously under the lock, and any errors from them
    /// are ignored.
    /// </summary>
    public void Dispose()
    {
        UnadvertiseWeb();
        DisposeInBackground(oscAdvertiser);
        oscAdvertiser = null;
        oscAdvertisement = null;
        DisposeInBackground(midiAdvertiser);
        midiAdvertiser = null;
        midiAdvertisement = null;
        DisposeInBackground(networkMidi2Advertiser);
        networkMidi2Advertiser = null;
        networkMidi2Advertisement = null;

        lock (browserLock)
        {
            foreach (var browser in browsers.Values)
            {
                try
                {
                    browser.Dispose();
                }
                catch
                {
                }
            }

            browsers.Clear();
            browserStartTimesUtc.Clear();
        }
    }
}
