/*
 * Manages a device run by the balena supervisor. It talks to the local supervisor HTTP API and the
 * balena cloud API for identity, releases, updates, power actions and host configuration, and to
 * NetworkManager over the system D-Bus for wired and Wi-Fi adapters, IPv4 settings and connection
 * profiles. Release lists come from the portal release service when one is supplied and reports
 * the device as managed, otherwise from a cloud device query; both paths set UpdateAvailable.
 * Internet passthrough adds a static marker profile plus a SOCKS5 host-config proxy, records a
 * JSON state file first, and is undone by a retrying revert that the watchdog, the startup resume
 * or a manual deactivation can start. Two locks guard the shared state: one for supervisor
 * logging, the health snapshot and the configuration key, one for the synthetic release id map.
 */
using Microsoft.Extensions.Logging;

using System.Net.Http.Json;

using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using Tmds.DBus;
using NetworkManager.DBus;
using IConnection = NetworkManager.DBus.IConnection;
using JalneTec.RalriTia.Models;
using JalneTec.CloudApi;

namespace JalneTec.RalriTia
{
    /// <summary>
    /// Most methods read the supervisor address, API keys and UUID from environment variables on
    /// each call instead of caching them. The D-Bus connections and the HttpClient are created once
    /// and shared by every method of the instance.
    /// </summary>
    public class BalenaManager : BaseIoManager
    {
        /// <summary>
        /// High-level Tmds.DBus connection used to create the typed NetworkManager proxies. It
        /// stays null when its constructor throws, and the network methods test for that.
        /// </summary>
        private readonly Connection dbusSystemConnection;
        /// <summary>
        /// Protocol-level connection to the same system bus socket, used only for the NTP query
        /// through BalenaDBus.TimedateClient.
        /// </summary>
        private readonly Tmds.DBus.Protocol.DBusConnection dbusProtocolConnection;
        /// <summary>
        /// Root NetworkManager proxy. Several network methods return null or throw
        /// ArgumentNullException when it is null, which is the case when D-Bus setup failed in the
        /// constructor.
        /// </summary>
        private readonly INetworkManager dbusNetworkManager;
        /// <summary>
        /// Set once in the constructor when the board, licence or environment came from environment
        /// variables. GetHostInfo then leaves those values alone instead of taking them from device
        /// tags.
        /// </summary>
        private readonly bool hasEnvironmentVariables;
        /// <summary>
        /// Token source of the running passthrough watchdog. StartPassthroughWatchdog replaces it
        /// on each start, and DeactivatePassthroughCore cancels it and sets it to null.
        /// </summary>
        private CancellationTokenSource? passthroughWatchdogCts;
        /// <summary>
        /// Optional. When null, GetReleases skips the portal path and goes straight to the cloud
        /// fleet listing.
        /// </summary>
        private readonly PortalReleaseInfoService? portalReleaseInfo;
        /// <summary>
        /// Optional. When null, UpgradeToRelease never pins through the portal and only uses the
        /// balena cloud path.
        /// </summary>
        private readonly WebServiceClient? webServiceClient;
        // DNS resolver handed to the supervisor's SOCKS5 proxy configuration
        private const string PassthroughDnsResolver = "8.8.8.8:53";
        /// <summary>
        /// The watchdog reverts after this many consecutive failed helper probes. A single
        /// successful probe resets the count to zero.
        /// </summary>
        private const int PassthroughWatchdogMaxFailures = 3;
        /// <summary>
        /// Number of attempts RevertPassthroughWithRetry makes before it gives up and keeps the
        /// state file for the next start.
        /// </summary>
        private const int PassthroughRevertMaxAttempts = 5;
        // NetworkManager's "ipv4.link-local" value for the "fallback" setting:
        // assign an address in 169.254.0.0/16 only when no other usable IPv4
        // address can be assigned dynamically (added in NetworkManager 1.52)
        private const int LinkLocalFallback = 4;
        /// <summary>
        /// The last environment|licence|board key that was logged, compared and replaced under
        /// supervisorLock so each distinct configuration is logged once.
        /// </summary>
        private string loggedDeviceConfiguration = string.Empty;
        /// <summary>
        /// Managed Wi-Fi profiles are recognised only by this id prefix, and the SSID is the rest
        /// of the id.
        /// </summary>
        private const string WifiProfilePrefix = "jalnetec-wifi-";
        private const string NetworkManagerService = "org.freedesktop.NetworkManager";
        private const string SettingsPath = "/org/freedesktop/NetworkManager/Settings";
        /// <summary>
        /// Id of the marker profile. The code uses it to find the profile, to tell whether the
        /// passthrough carries the wired adapter, and to exclude it when looking for the original
        /// profile.
        /// </summary>
        private const string PassthroughProfileId = "jalnetec-passthrough";

        /// <summary>
        /// One client shared by all instance requests. The static GetReleaseInfo builds its own
        /// client instead.
        /// </summary>
        private readonly HttpClient httpClient = HttpClientHelper.CreateClient();
        /// <summary>
        /// Health-log view merged from two supervisor endpoints. The device-info read fills the
        /// status and update fields and ReadAtUtc; the VPN read fills only VpnConnected.
        /// </summary>
        protected sealed class SupervisorSnapshot
        {
            public DateTime ReadAtUtc { get; set; }
            public string? Status { get; set; }
            public int? DownloadProgress { get; set; }
            public bool UpdatePending { get; set; }
            public bool UpdateDownloaded { get; set; }
            public bool UpdateFailed { get; set; }
            public bool? VpnConnected { get; set; }
        }
        /// <summary>
        /// Created on the first supervisor read and then changed in place, always under
        /// supervisorLock.
        /// </summary>
        private SupervisorSnapshot? supervisorSnapshot;

        /// <summary>
        /// Maps each synthetic UI release id to its portal release Guid. It is rebuilt on each
        /// portal-managed listing and read by TryGetPortalReleaseId when a pin is requested.
        /// </summary>
        private readonly Dictionary<long, Guid> portalReleaseIds = new();
        private readonly object portalReleaseIdsLock = new();


        /// <summary>
        /// Filled from the env variable in the constructor. GetHostInfo may later fill it from the
        /// env tag.
        /// </summary>
        public string OperatingEnvironment { get; private set; } = string.Empty;
        /// <summary>
        /// Filled from the lic variable in the constructor. GetHostInfo may later fill it from the
        /// lic tag.
        /// </summary>
        public string LicenseString { get; private set; } = string.Empty;
        public HardwareBoardTypes HardwareBoard { get; private set; } = HardwareBoardTypes.UnknownBoard;

        /// <summary>
        /// Last response body per endpoint label, so unchanged supervisor responses are not logged
        /// again.
        /// </summary>
        private readonly Dictionary<string, string> lastSupervisorResponses = new();
        private readonly object supervisorLock = new();

        /// <summary>
        /// Both service arguments are optional. Leaving them out makes this manager use only the
        /// balena supervisor and cloud for releases and pinning.
        /// </summary>
        public BalenaManager(ILogger logger, PortalReleaseInfoService? portalReleaseInfo = null, WebServiceClient? webServiceClient = null) : base(logger)
        {
            this.portalReleaseInfo = portalReleaseInfo;
            this.webServiceClient = webServiceClient;
            // The device name is read only for the start-up log line below.
            var deviceName = Environment.GetEnvironmentVariable("BALENA_DEVICE_NAME_AT_INIT");

            log.LogInformation("Initializing BalenaManager on {DeviceNickName} / {DeviceHostname}", deviceName, Environment.MachineName);

            try
            {
                log.LogInformation("Initializing DBus");

                // Both connections use the same host system bus socket path, one through each
                // D-Bus API level.
                dbusSystemConnection = new Connection("unix:path=/host/run/dbus/system_bus_socket");
                dbusProtocolConnection = new Tmds.DBus.Protocol.DBusConnection("unix:path=/host/run/dbus/system_bus_socket");
                // The proxy is created before connecting. Its calls only work once the
                // ConnectAsync below has succeeded.
                dbusNetworkManager = dbusSystemConnection.CreateProxy<INetworkManager>("org.freedesktop.NetworkManager", "/org/freedesktop/NetworkManager");

                // A constructor cannot await, so JoinableTaskFactory.Run drives both ConnectAsync
                // calls to completion before construction continues. A failure arrives here as an
                // exception and is caught below.
                new Microsoft.VisualStudio.Threading.JoinableTaskFactory(new Microsoft.VisualStudio.Threading.JoinableTaskContext()).Run(async () => {
                    await dbusSystemConnection.ConnectAsync();
                    await dbusProtocolConnection.ConnectAsync();
                });
            }
            catch( Exception ex )
            {
                // The instance is still built when D-Bus fails. Fields assigned before the
                // exception keep their objects, even if not connected, and fields after it stay
                // null, which is what the null checks in the network methods rely on.
                log.LogWarning(ex, "Failed to initialize DBus: {Message}", ex.Message);
            }

            LicenseString = Environment.GetEnvironmentVariable("lic") ?? string.Empty;
            OperatingEnvironment = Environment.GetEnvironmentVariable("env") ?? string.Empty;
            // The board is parsed case-insensitively. A missing or unknown name leaves
            // HardwareBoard at UnknownBoard.
            if( Enum.TryParse<HardwareBoardTypes>(Environment.GetEnvironmentVariable("hwboard"), ignoreCase: true, out var board) )
            {
                HardwareBoard = board;
            }

            //
            // We should not log this configuration until we have checked to see
            // if we got both the env and license from the host-config API call.
            //
            // However, if we did already get them from the environment then we can
            // log the configuration immediately
            //
            if (HardwareBoard != default(HardwareBoardTypes) || ! String.IsNullOrEmpty(LicenseString) || ! String.IsNullOrEmpty(OperatingEnvironment) )
            {
                // Any one of a non-default board, a licence or an environment from the environment
                // is enough to set the flag and log the configuration now, with "environment
                // variables" as the source.
                hasEnvironmentVariables = true;
                LogDeviceConfigurationIfChanged("environment variables");
            }

            // A state file at start-up means a passthrough was in force, or not fully reverted,
            // when the process stopped.
            var passthroughState = ReadPassthroughState();
            if (passthroughState != null)
            {
                log.LogInformation("Internet Passthrough was active (helper {HelperAddress}:{HelperPort}), resuming watchdog",
                    passthroughState.HelperAddress, passthroughState.HelperPort);
                // The resume runs detached so the constructor does not wait for D-Bus or the
                // network. The watchdog starts right away but waits its 30-second grace before the
                // first probe.
                _ = Task.Run(() => ResumePassthroughSession(passthroughState));
                StartPassthroughWatchdog(passthroughState);
            }
            else
            {
                // Leftover of an in-place passthrough from an earlier build
                // (profile mode, or the helper was gone when we shut down): we
                // are about to take over the wired connection, so nothing must
                // be left on top of the restored profile
                _ = Task.Run(async () =>
                {
                    try
                    {
                        // Runs in the background. It returns true only when a marker profile was
                        // found and deleted, and any D-Bus error is logged at debug level.
                        if (await RemovePassthroughProfile())
                        {
                            log.LogWarning("Removed a leftover Internet Passthrough profile");
                        }
                    }
                    catch (Exception ex)
                    {
                        log.LogDebug(ex, "Unable to check for a leftover passthrough profile: {Message}", ex.Message);
                    }
                });
            }
        }

        /// <summary>
        /// Set as a side effect of GetReleases, through the fleet logic or BuildPortalReleaseInfo.
        /// It is false until the first successful listing.
        /// </summary>
        public bool UpdateAvailable { get; private set; }
        /// <summary>
        /// This platform always reports that upgrades are possible.
        /// </summary>
        public bool SupportsUpgrade => true;

        /// <summary>
        /// Read from the environment on each access. It is null when the variable is not set.
        /// </summary>
        public string DeviceUUID => Environment.GetEnvironmentVariable("BALENA_DEVICE_UUID");

        public static string GetDeviceUUID()
        {
            return Environment.GetEnvironmentVariable("BALENA_DEVICE_UUID");
        }

        /// <summary>
        /// A trailing slash is trimmed so that paths like /v6/device join with one slash. Without
        /// the variable, the public balena cloud API is used.
        /// </summary>
        private static string ApiUrl => Environment.GetEnvironmentVariable("BALENA_API_URL")?.TrimEnd('/') ?? "https://api.balena-cloud.com";

        /// <summary>
        /// Returns what BalenaDBus.TimedateClient reports, or null when the protocol connection was
        /// never created or the query throws. Callers should treat null as unknown, not as off.
        /// </summary>
        public async Task<bool?> GetNtpStatus()
        {
            try
            {
                if( dbusProtocolConnection == null )
                {
                    return null;
                }

                log.LogDebug("Getting NTP status");
                bool? ntpActive = await BalenaDBus.TimedateClient.GetNTPStatus(dbusProtocolConnection);

                log.LogDebug("NTP Status: {Status}", ntpActive);
                return ntpActive;
            }
            catch( Exception ex )
            {
                log.LogError(ex, "Failed to get NTP status: {Message}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Reports IPv4 details of one adapter plus the supervisor's hostname override. It returns
        /// null without NetworkManager or without any device. D-Bus read errors in the IPv4 block
        /// fall back to DHCP, while a failing host-config request throws to the caller.
        /// </summary>
        public async Task<NetworkInterfaceSettings> GetNetworkSettings()
        {
            string? supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            string? supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");

            if (dbusNetworkManager == null)
            {
                return null;
            }

            // The wired port is preferred while it is in the Activated state; otherwise the first
            // activated adapter of any supported kind is reported.
            var device = await GetPrimaryEthernetDevice();
            if (device == null || !await IsDeviceActivated(device))
            {
                var fallback = await GetFirstActivatedAdapterDevice();
                if (fallback != null)
                {
                    log.LogDebug("The wired adapter is not active, reporting {Interface} instead", fallback.InterfaceName);
                }

                // When no adapter is activated, the fallback is null and the original wired device
                // is kept, so a disconnected eth0 is still reported by its interface name.
                device = fallback?.Device ?? device;
            }

            if (device == null)
            {
                return null;
            }

            log.LogTrace("Device id for the reported adapter: {DeviceId}", device.ObjectPath);

            var settings = new NetworkInterfaceSettings()
            {
                InterfaceName = await device.GetInterfaceAsync()
            };

            try
            {
                string? ipv4Method = null;
                // GetAppliedConnection with flags 0 returns the settings NetworkManager is using
                // now on the device; Item1 is the settings dictionary.
                var settingsData = await device.GetAppliedConnectionAsync(0);
                if (settingsData.Item1.TryGetValue("ipv4", out var ipv4Data) && ipv4Data.TryGetValue("method", out var techValue))
                {
                    ipv4Method = techValue.ToString();
                }

                // A missing ipv4 method counts as DHCP, as does "auto". Any other method, for
                // example "manual", reports static addressing.
                settings.UseDHCP = (ipv4Method == null) || ipv4Method == "auto";
                var ipv4Config = await device.GetIp4ConfigAsync();

                if (ipv4Config != null)
                {
                    // An object path of "/" means the device has no IPv4 configuration, so the
                    // address fields stay unset.
                    if (ipv4Config.ObjectPath.ToString() != "/")
                    {
                        settings.Gateway = await ipv4Config.GetGatewayAsync();
                        // Only the first address is reported. Any further addresses on the adapter
                        // are ignored.
                        var ipv4Settings = (await ipv4Config.GetAddressDataAsync()).FirstOrDefault();
                        if ( ipv4Settings?.TryGetValue("address", out var valueAddress) == true)
                        {
                            settings.Address = (string)valueAddress;
                        }

                        if (ipv4Settings?.TryGetValue("prefix", out var valuePrefix) == true)
                        {
                            // The prefix arrives as a D-Bus uint32 and is unboxed as uint before
                            // narrowing, for example 24 stays 24.
                            settings.NetmaskLength = (int)((uint)valuePrefix);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // On any read failure the adapter is reported as DHCP with whatever fields were
                // set before the exception.
                settings.UseDHCP = true;
                log.LogDebug(ex, "Unable to read the IPv4 configuration of {Interface}: {Message}",
                    settings.InterfaceName, ex.Message);
            }

            // The response body is read and logged at trace level before EnsureSuccessStatusCode,
            // so the text of an error response is still visible in the log.
            var response = await httpClient.GetAsync(supervisorAddress + "/v1/device/host-config?apikey=" + supervisorApiKey);
            var result = await response.Content.ReadAsStringAsync();
            log.LogTrace("Host config data: {HostConfigData}", result);
            response.EnsureSuccessStatusCode();
            var balenaHostConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaHostConfig>(result);
            // Only the hostname is taken from the host config; the rest of it is discarded here.
            settings.OverrideHostName = balenaHostConfig.Network.Hostname;
            return settings;
        }

        public async Task<string> GetDeviceName()
        {
            var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            var supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
			// Either value missing throws ArgumentNullException with no parameter name, before any
			// request is made.
			if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey))
			{
				throw new ArgumentNullException();
			}
			
            var response = await httpClient.GetAsync(supervisorAddress + "/v2/device/name?apikey=" + supervisorApiKey);
            var result = await response.Content.ReadAsStringAsync();
            // Logged under the label "name", which GetHostInfo shares, so the same body is logged
            // once whichever method sees it first.
            LogSupervisorResponseIfChanged("name", result);
            response.EnsureSuccessStatusCode();
            BalenaDeviceName balenaDeviceName = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaDeviceName>(result);
            return balenaDeviceName.DeviceName;
        }

        /// <summary>
        /// Collects supervisor, OS, name, VPN, tags and app commit in sequence. Only the tags
        /// request is guarded; any other failure throws and no HostInfo is returned. The
        /// device-info and VPN readers also refresh the shared health snapshot.
        /// </summary>
        public async Task<HostInfo> GetHostInfo()
        {
            var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            var supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            var balenaAppId = Environment.GetEnvironmentVariable("BALENA_APP_ID");
            if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey) || String.IsNullOrEmpty(balenaAppId))
            {
                throw new ArgumentNullException();
            }

            var hostInfo = new HostInfo();

            // The shared reader also updates the health snapshot, so this call counts as a fresh
            // device-info read for CollectHealthData.
            var deviceInfo = await ReadSupervisorDeviceInfo(supervisorAddress, supervisorApiKey);
            hostInfo.SupervisorVersion = deviceInfo.SupervisorVersion;
            hostInfo.OSVersion = deviceInfo.OsVersion;

            var response = await httpClient.GetAsync(supervisorAddress + "/v2/device/name?apikey=" + supervisorApiKey);
            var result = await response.Content.ReadAsStringAsync();
            LogSupervisorResponseIfChanged("name", result);
            response.EnsureSuccessStatusCode();
            var deviceName = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaDeviceName>(result);
            hostInfo.DeviceName = deviceName.DeviceName;

            // Also stores VpnConnected in the snapshot as a side effect.
            var vpnStatus = await ReadSupervisorVpnStatus(supervisorAddress, supervisorApiKey);
            hostInfo.VpnEnabled = vpnStatus.Vpn.Enabled;
            hostInfo.VpnConnected = vpnStatus.Vpn.Connected;

            // Tags defines device category (prod, staging, dev) and License string
            try
            {
                // Only HttpRequestException is caught, which includes the EnsureSuccessStatusCode
                // failure. On that path Tags stays null and the env and licence update below is
                // skipped.
                response = await httpClient.GetAsync(supervisorAddress + "/v2/device/tags?apikey=" + supervisorApiKey);
                result = await response.Content.ReadAsStringAsync();
                LogSupervisorResponseIfChanged("tags", result);
                response.EnsureSuccessStatusCode();
                var tags = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaTags>(result);
                // A tag name that appears twice makes ToDictionary throw ArgumentException, which
                // this catch does not handle.
                hostInfo.Tags = tags.Tags.ToDictionary(x => x.Name, x => x.Value);
            }
            catch (HttpRequestException ex)
            {
                log.LogWarning(ex, "Failed to get tags: {Message}", ex.Message);
            }

            // Now, why are we getting the app state? For the app commit data, which is necessary
            // to build the release history view
            response = await httpClient.GetAsync($"{supervisorAddress}/v2/applications/{balenaAppId}/state?apikey={supervisorApiKey}");
            // The app state request uses BALENA_APP_ID in the path; the returned commit is the
            // running application commit.
            result = await response.Content.ReadAsStringAsync();
            LogSupervisorResponseIfChanged("app state", result);
            response.EnsureSuccessStatusCode();
            var balenaAppState = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaAppState>(result);
            hostInfo.AppCommitId = balenaAppState.Commit;

            // If we have already set the environment from an environment variable, then we should
            // not replace that value with the tag
            // However, if we already gotten the value we should not keep fetching it
            if (! hasEnvironmentVariables && hostInfo.Tags != null)
            {
                // Tags only fill in values when neither came from environment variables, and an
                // empty tag value never replaces an existing one.
                if( hostInfo.Tags.TryGetValue("env", out var envTag) && ! String.IsNullOrEmpty(envTag) )
                {
                    OperatingEnvironment = envTag;
                }

                if (hostInfo.Tags.TryGetValue("lic", out var licTag) && !String.IsNullOrEmpty(licTag))
                {
                    LicenseString = licTag;
                }
            }

			// Logs with the source "supervisor" only when the environment, licence or board key
			// differs from the last one logged.
			LogDeviceConfigurationIfChanged("supervisor");

            return hostInfo;
        }

        /// <summary>
        /// Check Balena for the releases available to the device
        /// this method sets the UpdateAvailable flag
        /// </summary>
        /// <returns></returns>
        public async Task<ReleaseInfo> GetReleases()
        {
            // All five values are required even though the portal path only needs the supervisor
            // ones. A missing one throws before any request.
            string? supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            string? supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            string? balenaAppId = Environment.GetEnvironmentVariable("BALENA_APP_ID");
            string? balenaApiKey = Environment.GetEnvironmentVariable("BALENA_API_KEY");
            string? balenaDeviceUuid = Environment.GetEnvironmentVariable("BALENA_DEVICE_UUID");
            if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey) || String.IsNullOrEmpty(balenaAppId) || String.IsNullOrEmpty(balenaApiKey) || String.IsNullOrEmpty(balenaDeviceUuid))
            {
                throw new ArgumentNullException();
            }

            var totalStopwatch = System.Diagnostics.Stopwatch.StartNew();
            var stopwatch = System.Diagnostics.Stopwatch.StartNew();

            // The supervisor's running commit is what both the portal mapping and the fleet
            // listing compare against to mark the current release.
            var response = await httpClient.GetAsync($"{supervisorAddress}/v2/applications/{balenaAppId}/state?apikey={supervisorApiKey}");
            string result = await response.Content.ReadAsStringAsync();
            log.LogInformation("GetReleases: supervisor app state request took {ElapsedMs} ms (status {StatusCode})",
                stopwatch.ElapsedMilliseconds, (int)response.StatusCode);
            response.EnsureSuccessStatusCode();
            var balenaAppState = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaAppState>(result);

            // When the Pro portal manages this device, its release info is
            // the only source for the release list the update dialog shows.
            // Any failure falls through to the fleet listing below.
            if (portalReleaseInfo is not null)
            {
                try
                {
                    // A null snapshot, null Info, or Managed false all fall through to the cloud
                    // query, just like an exception does.
                    var portalSnapshot = await portalReleaseInfo.GetAsync();
                    var portalInfo = portalSnapshot?.Info;
                    if (portalInfo is not null && portalInfo.Managed)
                    {
                        log.LogInformation("GetReleases: portal-managed view ({Channel}, source {Source}), total took {ElapsedMs} ms",
                            portalInfo.ChannelName, portalInfo.Source, totalStopwatch.ElapsedMilliseconds);
                        // Returns early, so the fleet-based UpdateAvailable logic and the
                        // StartupService date update below do not run for managed devices.
                        return BuildPortalReleaseInfo(portalInfo, portalSnapshot.FetchedAt, balenaAppState.Commit);
                    }
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "Portal release info unavailable, falling back to fleet listing: {Message}", ex.Message);
                }
            }

            // An empty environment is treated as prod. Example: env "staging" lists every valid
            // successful release, while prod also requires the env=prod release tag.
            string env = string.IsNullOrEmpty(this.OperatingEnvironment) ? "prod" : this.OperatingEnvironment;

            // The base filter excludes invalidated releases and keeps only those with status
            // success.
            string releaseFilter = "(is_invalidated eq false) and (status eq 'success')";
            if (env == "prod")
                releaseFilter = releaseFilter + " and (release_tag/any(rt:(tag_key eq 'env') and (value eq 'prod')))";
            // Escape any single quotes as is required by the OData spec
            releaseFilter = releaseFilter.Replace("'", "%27");

            // Get this device data with the releases it should running / is running and the available releases for the device fleet
            stopwatch.Restart();
            // A single OData query returns the device's running release plus, through its
            // application, at most seven of the newest matching releases by created_at. The
            // pinned-release logic below depends on that cap of seven.
            var requestMessage = new HttpRequestMessage(HttpMethod.Get,
                $"{ApiUrl}/v6/device?$filter=uuid eq %27{balenaDeviceUuid}%27" +
                    $"&$select=id,should_be_running__release" +
                    $"&$expand=is_running__release($select=id,commit,is_finalized_at__date,known_issue_list,note,semver,revision)," +
                    $"belongs_to__application($select=id;$expand=owns__release(" +
                        $"$select=id,commit,is_finalized_at__date,known_issue_list,note,semver,revision;" +
                        $"$filter={releaseFilter};" +
                        $"$top=7;" +
                        $"$orderby=created_at desc))");

            // The cloud API key goes in a Bearer header. Supervisor requests pass their key as a
            // query parameter instead.
            requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", balenaApiKey);
            response = await httpClient.SendAsync(requestMessage);
            result = await response.Content.ReadAsStringAsync();
            log.LogInformation("GetReleases: cloud device+releases query took {ElapsedMs} ms (status {StatusCode})",
                stopwatch.ElapsedMilliseconds, (int)response.StatusCode);
            response.EnsureSuccessStatusCode();
            // Devices is taken as a list and only the first entry is used, because the UUID filter
            // matches at most one device.
            var balenaDevice = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaDeviceResponse>(result).Devices.FirstOrDefault();

            // An empty device list means the device is not visible in the balena cloud
            // (detached project, legacy state): report no updates instead of failing the whole request
            if (balenaDevice == null)
            {
                log.LogWarning("Device {DeviceUuid} not visible in balena cloud, no releases available", balenaDeviceUuid);
                UpdateAvailable = false;
                return new ReleaseInfo();
            }

            // The running release's date is copied into the process-wide
            // StartupService.ReleaseData, so other code sees the date the cloud reports.
            var runningRelease = balenaDevice.IsRunningRelease?.FirstOrDefault();
			if (runningRelease != null)
			{
                var currentRelease = runningRelease.GetRelease(true);
				StartupService.ReleaseData.Date = currentRelease.ReleaseDate;
			}

            // A missing application or release list becomes an empty list, which leads to
            // UpdateAvailable false.
            var availableReleases = balenaDevice.BelongsToApplication?.FirstOrDefault()?.OwnsRelease
                ?? new List<BalenaRelease>();

            var releaseInfoList = new List<Release>();
            foreach (var rel in availableReleases)
            {
                // A release is current only when its commit equals the supervisor's running commit
                // from the app state above.
                releaseInfoList.Add(rel.GetRelease(rel.Commit == balenaAppState.Commit));
            }

            // Note: Checking for "UpdateAvailable" will trigger an OTA upgrade when the user disables/enables the automatic update feature
            //
            if (!releaseInfoList.Any())
            {
                UpdateAvailable = false;
            }
            // If no "IsCurrent" then we have pinned to a previous version of the device release
            else if( releaseInfoList.Any( x => x.IsCurrent ) )
            {
                var currentRelease = releaseInfoList.FirstOrDefault(x => x.IsCurrent);
                if( currentRelease != null )
                {
                    // An update is offered when some non-current release has a higher id than the
                    // current one. Example: ids 110, 107, 105 with 105 current gives true; with
                    // 110 current it gives false.
                    UpdateAvailable = releaseInfoList.Any(x => !x.IsCurrent && x.Id > currentRelease.Id);
                }
                else
                {
                    UpdateAvailable = false;
                }
            }
            else
            {
                UpdateAvailable = false;
            }

            // Reached when none of the listed releases matched the running commit, for example
            // when the device is pinned to a release older than the seven returned.
            if( ! releaseInfoList.Any( x => x.IsCurrent) && balenaDevice.IsRunningRelease.Any())
            {
                // Device is pinned to old release, and we have not fetched its data yet so
                // add it to the end of this list if it has not already been added
                var pinnedRelease = balenaDevice.IsRunningRelease.First();

                // Push down the oldest release from the available releases as this is no longer available
                releaseInfoList = releaseInfoList.Take(6).ToList();
                // Take(6) plus the pinned release keeps the list at seven entries or fewer.
                // Example: seven fleet releases with none current become the six newest plus the
                // pinned one, flagged current.
                releaseInfoList.Add(pinnedRelease.GetRelease(true));
            }

            log.LogInformation("GetReleases: total took {ElapsedMs} ms", totalStopwatch.ElapsedMilliseconds);

            // Sorting by id descending puts the appended pinned release in age order.
            // CurrentVersion comes from the cloud's running release, not from the IsCurrent match.
            return new ReleaseInfo(){ 
                Releases = releaseInfoList.OrderByDescending(x => x.Id).ToList(),
                CurrentVersion = balenaDevice.IsRunningRelease?.FirstOrDefault()?.Version
            };
        }

        /// <summary>
        /// Ask the supervisor for the running application commit
        /// </summary>
        /// <returns>The application commit</returns>
        public async Task<string?> GetAppCommitId()
        {
            // Same environment check as the other supervisor calls: a missing value throws
            // ArgumentNullException before the request.
            string? supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            string? supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            string? balenaAppId = Environment.GetEnvironmentVariable("BALENA_APP_ID");
            if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey) || String.IsNullOrEmpty(balenaAppId))
            {
                throw new ArgumentNullException();
            }

            var response = await httpClient.GetAsync($"{supervisorAddress}/v2/applications/{balenaAppId}/state?apikey={supervisorApiKey}");
            var result = await response.Content.ReadAsStringAsync();
            // Logged under "app state", the same label GetHostInfo uses, so only a changed body is
            // logged.
            LogSupervisorResponseIfChanged("app state", result);
            response.EnsureSuccessStatusCode();
            var balenaAppState = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaAppState>(result);

            return balenaAppState.Commit;
        }

        /// <summary>
        /// Get the details of the release for this application via the Balena cloud
        /// </summary>
        /// <param name="appCommitId">The commit id of the application</param>
        /// <returns>Information about the release or NULL if the release is not found</returns>
        /// <exception cref="ArgumentNullException"></exception>
        public static async Task<Release?> GetReleaseInfo(string appCommitId)
        {
            string? balenaApiKey = Environment.GetEnvironmentVariable("BALENA_API_KEY");
            if (String.IsNullOrEmpty(balenaApiKey))
            {
                throw new ArgumentNullException();
            }

            // Looks up releases by exact commit. The first match is returned, marked current
            // because its commit equals appCommitId, or null when the cloud lists none.
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, ApiUrl + $"/v6/release?$select=id,commit,is_finalized_at__date,known_issue_list,note,semver,revision&$filter=commit eq %27{appCommitId}%27");
            requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", balenaApiKey);

            // A short-lived client is created and disposed because this static method cannot reach
            // the instance client.
            using var httpClient = HttpClientHelper.CreateClient();
            var responseRelease = await httpClient.SendAsync(requestMessage);
            string resultRelease = await responseRelease.Content.ReadAsStringAsync();
            responseRelease.EnsureSuccessStatusCode();

            var balenaReleaseResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaReleaseResponse>(resultRelease);
            var release = new List<Release>();
            foreach (var rel in balenaReleaseResponse.Releases)
            {
                release.Add(rel.GetRelease(rel.Commit == appCommitId));
            }

            return release.FirstOrDefault();
        }


        /// <summary>
        /// Map the portal's device release info to the UI's release info.
        /// Portal-built releases carry a synthetic id (a stable identity
        /// derived from the release id), so the Balena release factory is
        /// not used, and no known issue list exists for them.
        /// </summary>
        private ReleaseInfo BuildPortalReleaseInfo(DeviceReleaseInfoResponse portalInfo, DateTimeOffset fetchedAt, string? runningCommit)
        {
            // The method is only called after the portal reported the device as managed. It fills
            // the release list, sets UpdateAvailable, and returns the portal's channel, target and
            // fetch time alongside.
            var releaseInfoList = new List<Release>();

            lock (portalReleaseIdsLock)
            {
                // The map is cleared and rebuilt on each portal listing, so only ids from the
                // latest listing can be pinned. ToRelease writes to it and must only be called
                // inside this lock.
                portalReleaseIds.Clear();
                // A null release list from the portal is treated as an empty one.
                foreach (var snippet in portalInfo.AvailableReleases ?? new List<DeviceReleaseSnippet>())
                {
                    releaseInfoList.Add(ToRelease(snippet, runningCommit));
                }

                // A release we run that has since left the published window
                // still shows, marked as current, so its notes stay visible.
                if (!releaseInfoList.Any(x => x.IsCurrent) && portalInfo.Running is not null)
                {
                    // The running release is only appended when no listed snippet matched. Its
                    // IsCurrent still comes from ToRelease's commit or version comparison.
                    releaseInfoList.Add(ToRelease(portalInfo.Running, runningCommit));
                }
            }

            // A deliberate downgrade publishes an older target (RC -> Prod):
            // offer it even though its version sorts before what we run, while
            // the portal keeps the floor and blocks a re-upgrade. The same
            // device never offers an upgrade to a version it already runs.
            var targetRef = portalInfo.Target?.BalenaRef ?? portalInfo.Target?.CommitSha;
            // A target whose version equals the running balena version never counts as an update.
            // Otherwise, when both a target ref and the running commit are known, the commits
            // decide (ref abc against running abc gives false, against def gives true). When
            // either is missing, the portal's own UpdateAvailable flag is used.
            if (portalInfo.Target is not null && IsRunningVersion(portalInfo.Target.SemVer))
            {
                UpdateAvailable = false;
            }
            else
            {
                UpdateAvailable = !string.IsNullOrEmpty(targetRef) && !string.IsNullOrEmpty(runningCommit)
                    ? targetRef != runningCommit
                    : portalInfo.UpdateAvailable;
            }

            // CurrentVersion falls back in order: the version of the release flagged current, then
            // the portal's running version, then the version recorded at start-up.
            return new ReleaseInfo()
            {
                Releases = releaseInfoList,
                CurrentVersion = releaseInfoList.FirstOrDefault(x => x.IsCurrent)?.Version
                                 ?? portalInfo.Running?.SemVer
                                 ?? StartupService.ReleaseData?.Version,
                CurrentChannel = portalInfo.ChannelName,
                Managed = true,
                AutoUpgrade = portalInfo.AutoUpgrade,
                Source = portalInfo.Source,
                TargetVersion = portalInfo.Target?.SemVer,
                PortalFetchedAt = fetchedAt
            };
        }

        private Release ToRelease(DeviceReleaseSnippet snippet, string? runningCommit)
        {
            // BalenaRef wins over CommitSha, so the comparison uses the ref the supervisor
            // reports. With neither set the commit is empty, and only a version match can make the
            // release current.
            var commit = !string.IsNullOrEmpty(snippet.BalenaRef)
                ? snippet.BalenaRef!
                : snippet.CommitSha ?? string.Empty;

            // The synthetic id is what the UI shows and later hands to UpgradeToRelease. Recording
            // it here lets TryGetPortalReleaseId recover the portal Guid; a second snippet with
            // the same portal id overwrites the same entry.
            var id = SyntheticReleaseId(snippet.Id);
            portalReleaseIds[id] = snippet.Id;

            // The release carries no known issues, and its date is the portal publish time
            // converted to local time.
            return new Release
            {
                Id = id,
                Commit = commit,
                ReleaseDate = snippet.PublishedAt.LocalDateTime,
                KnownIssues = string.Empty,
                ReleaseNotes = snippet.Notes ?? string.Empty,
                Channel = snippet.MaxChannel ?? string.Empty,
                Version = snippet.SemVer,
                IsCurrent = (!string.IsNullOrEmpty(commit) && commit == runningCommit) || IsRunningVersion(snippet.SemVer),
            };
        }

        /// <summary>
        /// True when semVer is the version this device runs as a balena release
        /// </summary>
        private static bool IsRunningVersion(string? semVer)
        {
            // The start-up version only counts when its prefix is "balena."; with any other prefix
            // runningVersion is null, so no version matches and only commit comparisons remain.
            var runningVersion = StartupService.ReleaseData?.VersionPrefix == "balena."
                ? StartupService.ReleaseData.Version
                : null;

            // The comparison ignores case, so 1.4.0-RC and 1.4.0-rc match. An empty value on
            // either side gives false.
            return !string.IsNullOrEmpty(semVer)
                   && !string.IsNullOrEmpty(runningVersion)
                   && string.Equals(semVer, runningVersion, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Derive a stable positive id from the portal release id, within the
        /// JSON-safe integer range, so the UI's pinning convention still
        /// holds. The same id maps back to the portal release id (see
        /// TryGetPortalReleaseId), so a pin uses the portal path, not this
        /// number.
        /// </summary>
        private static long SyntheticReleaseId(Guid releaseId)
        {
            // Hashing the Guid bytes with SHA-256 gives the same id for the same portal release in
            // every listing and every process run.
            var bytes = System.Security.Cryptography.SHA256.HashData(releaseId.ToByteArray());
            // The mask keeps the low 53 bits of the first eight hash bytes, read in machine byte
            // order. The result lies in 0 to 2^53-1, so it survives a JavaScript number round trip
            // unchanged, and the cleared top bits also make it non-negative.
            var value = BitConverter.ToInt64(bytes, 0) & 0x1FFFFFFFFFFFFFL;
            // Zero is moved to 1 to keep the id positive. Two Guids that share 53 bits would map
            // to one id, and the later one would win in portalReleaseIds.
            return value == 0 ? 1 : value;
        }

        private bool TryGetPortalReleaseId(long syntheticId, out Guid portalReleaseId)
        {
            // Takes the same lock as the rebuild, so a lookup never sees a half-cleared map.
            lock (portalReleaseIdsLock)
            {
                return portalReleaseIds.TryGetValue(syntheticId, out portalReleaseId);
            }
        }

        /// <summary>
        /// Pin/upgrade to the given release
        /// </summary>
        /// <param name="releaseId">The ID for the release to upgrade to or NULL to track latest release. When the Pro
        /// portal manages this device, this is a portal release id.</param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        /// <exception cref="InvalidOperationException"></exception>
        public async Task UpgradeToRelease(long? releaseId)
        {
            // Managed devices pin through the portal. The UI id is a
            // synthetic value derived from the portal release id (see
            // ToRelease), so it is mapped back; a cold cache is refilled
            // with one discovery query.
            if (releaseId is { } uiReleaseId && webServiceClient is not null)
            {
                // A miss, for example right after a restart when the map is empty, triggers one
                // GetReleases. That call rebuilds the map if the portal still manages the device,
                // and the second lookup's result is used as is.
                if (!TryGetPortalReleaseId(uiReleaseId, out var portalReleaseId))
                {
                    await GetReleases();
                    TryGetPortalReleaseId(uiReleaseId, out portalReleaseId);
                }

                // TryGetValue leaves Guid.Empty on a miss, so this test covers both lookups
                // failing. In that case execution continues to the balena cloud path with the same
                // id.
                if (portalReleaseId != Guid.Empty)
                {
                    log.LogWarning("Requesting portal pin to release {PortalReleaseId} (ui id {ReleaseId})",
                        portalReleaseId, uiReleaseId);

                    // The pin goes to the portal first. ForceUpdate then asks the supervisor to
                    // apply the new target and refreshes the release list.
                    await webServiceClient.PinRelease(portalReleaseId);
                    await ForceUpdate();
                    return;
                }
            }

            // Reached when there is no portal client, no release id (track latest), or no portal
            // mapping. All five environment values are required here.
            string? supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            string? supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            string? balenaAppId = Environment.GetEnvironmentVariable("BALENA_APP_ID");
            string? balenaApiKey = Environment.GetEnvironmentVariable("BALENA_API_KEY");
            string? balenaDeviceUuid = Environment.GetEnvironmentVariable("BALENA_DEVICE_UUID");
            if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey) || String.IsNullOrEmpty(balenaAppId) || String.IsNullOrEmpty(balenaApiKey) || String.IsNullOrEmpty(balenaDeviceUuid))
            {
                throw new ArgumentNullException();
            }

            // Get this device data
            var requestMessage = new HttpRequestMessage(HttpMethod.Get, ApiUrl + $"/v6/device?$filter=uuid eq %27{balenaDeviceUuid}%27&$select=id,should_be_running__release");
            // The first request only fetches the numeric cloud device id, which the PATCH below
            // needs in place of the UUID.
            requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", balenaApiKey);
            var response = await httpClient.SendAsync(requestMessage);
            string result = await response.Content.ReadAsStringAsync();
            log.LogTrace("Device release data: {DeviceReleaseData}", result);
            response.EnsureSuccessStatusCode();
            // An empty device list throws here, unlike in GetReleases, because no PATCH is
            // possible without the device id.
            var device = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaDeviceResponse>(result).Devices.FirstOrDefault()
                ?? throw new InvalidOperationException($"Device {balenaDeviceUuid} not visible in balena cloud, unable to upgrade");

            // Upgrade to this release
            var updatedData = new BalenaDeviceUpdate { ShouldBeRunningRelease = releaseId };
            // ShouldBeRunningRelease carries releaseId unchanged, null included.
            log.LogWarning("Will upgrade device id {DeviceId} to release {ReleaseId}", device.Id, releaseId);
            // The PATCH addresses the device by its numeric id, in the form device(id).
            requestMessage = new HttpRequestMessage(HttpMethod.Patch, $"{ApiUrl}/v6/device({device.Id})");
            requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", balenaApiKey);
            requestMessage.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(updatedData), System.Text.Encoding.UTF8, "application/json");
            response = await httpClient.SendAsync(requestMessage);
            result = await response.Content.ReadAsStringAsync();
            log.LogInformation("Device update data: {DeviceUpdateData}", result);
            response.EnsureSuccessStatusCode();

            // Trigger the supervisor to update the device
            await ForceUpdate();
        }

        /// <summary>
        /// Asks the supervisor to check for updates now, then refreshes the release list. A missing
        /// supervisor value throws before the request.
        /// </summary>
        public async Task ForceUpdate()
        {
            log.LogDebug("Force update");

            var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            string? supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
			if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey))
			{
				throw new ArgumentNullException();
			}

			// Sent with an empty body. A non-success status throws before the release check, so
			// UpdateAvailable is only refreshed after an accepted request.
			var response = await httpClient.PostAsync(supervisorAddress + "/v1/update?apikey=" + supervisorApiKey, new StringContent(string.Empty));
            response.EnsureSuccessStatusCode();

            // Check for updates now if we should
            try
            {
                // Failures of the refresh are logged and swallowed, so an accepted update request
                // is not reported as failed.
                await GetReleases();
            }
            catch( Exception ex )
            {
                log.LogError(ex, "Failed to get updates: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Input for ApplyProposedNetworkSettings; callers set it first, and that method throws
        /// when it is null.
        /// </summary>
        public NetworkInterfaceSettings? ProposedNetworkSettings { get; set; } = null;

        /// <summary>
        /// Cancels the watchdog, whose loop ends at its next delay, and disposes both D-Bus
        /// connections. Background tasks already past their delay keep running.
        /// </summary>
        public virtual void Dispose()
        {
            passthroughWatchdogCts?.Cancel();
            dbusSystemConnection?.Dispose();
            dbusProtocolConnection?.Dispose();
        }

        /// <summary>
        /// Shut down the device through the supervisor
        /// </summary>
        /// <param name="force">Override the update lock</param>
        public async Task Shutdown(bool force = false)
        {
            // Missing supervisor values throw ArgumentNullException before anything is sent.
            var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            var supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey))
            {
                throw new ArgumentNullException();
            }

            if (force)
            {
                log.LogWarning("Forcing shutdown, overriding the update lock");
            }

            // Without force the body is empty; with force it is the JSON object force true, which
            // the supervisor receives as the request to override the update lock.
            var response = await httpClient.PostAsync(supervisorAddress + "/v1/shutdown?apikey=" + supervisorApiKey, CreateForceContent(force));
            var result = await response.Content.ReadAsStringAsync();
            log.LogInformation("Shutdown result: {ShutdownResponse}", result);
            // A 423 Locked response becomes UpdateLockedException before EnsureSuccessStatusCode.
            // This lets callers tell a held update lock from other failures and retry with force.
            ThrowIfUpdateLocked(response, "shut down");
            response.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Reboot the device through the supervisor
        /// </summary>
        /// <param name="force">Override the update lock</param>
        public async Task Reboot(bool force = false)
        {
            var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            var supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey))
            {
                throw new ArgumentNullException();
            }

            if (force)
            {
                log.LogWarning("Forcing reboot, overriding the update lock");
            }

            // Same body rules as Shutdown: empty without force, the force JSON object with it.
            var response = await httpClient.PostAsync(supervisorAddress + "/v1/reboot?apikey=" + supervisorApiKey, CreateForceContent(force));
            var result = await response.Content.ReadAsStringAsync();
            log.LogInformation("Reboot result: {RebootResponse}", result);
            // Same 423 handling as Shutdown, with the action name "reboot" in the exception.
            ThrowIfUpdateLocked(response, "reboot");
            response.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Only status 423 is mapped here; any other error status is left to
        /// EnsureSuccessStatusCode.
        /// </summary>
        private static void ThrowIfUpdateLocked(HttpResponseMessage response, string action)
        {
            if (response.StatusCode == System.Net.HttpStatusCode.Locked)
            {
                throw new UpdateLockedException(action);
            }
        }

        /// <summary>
        /// Returns a fresh content object for each call because HttpClient disposes the content it
        /// sends.
        /// </summary>
        private static HttpContent CreateForceContent(bool force)
        {
            if (!force)
            {
                return new StringContent(string.Empty);
            }

            // Only the force field is sent, with a JSON content type.
            return new StringContent("{\"force\":true}", System.Text.Encoding.UTF8, "application/json");
        }

        /// <summary>
        /// Restart the main service a few seconds from now, so the caller gets its response first
        /// </summary>
        /// <param name="force">Override the update lock</param>
        public Task RestartService(bool force = false)
        {
            // Missing environment values throw synchronously. A held lock gives a faulted task
            // instead, and everything else returns a completed task at once.
            var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            var supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            var balenaAppId = Environment.GetEnvironmentVariable("BALENA_APP_ID");
            if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey) || String.IsNullOrEmpty(balenaAppId))
            {
                throw new ArgumentNullException();
            }

            // Unlike Shutdown and Reboot, which rely on the supervisor's 423, this method checks
            // the update lock locally through BalenaUpdateLockService.
            if (!force && BalenaUpdateLockService.IsLockPresent)
            {
                return Task.FromException(new UpdateLockedException("restart"));
            }

            // Force is only true or null, never false. The service name "main" is the one the
            // supervisor is asked to restart.
            var serviceNameData = new BalenaServiceName
            {
                ServiceName = "main",
                Force = force ? true : null,
            };

            // Detached task. Its errors, including a failed status from EnsureSuccessStatusCode,
            // never reach the caller of this method.
            _ = Task.Run(async () =>
            {
                // The five-second delay lets the HTTP response of this call reach the client
                // before the service restarts.
                await Task.Delay(TimeSpan.FromSeconds(5));
                log.LogWarning(force ? "Restarting service, overriding the update lock" : "Restarting service");
                var response = await httpClient.PostAsync($"{supervisorAddress}/v2/applications/{balenaAppId}/restart-service?apikey={supervisorApiKey}",
                    new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(serviceNameData), System.Text.Encoding.UTF8, "application/json"));
                var result = await response.Content.ReadAsStringAsync();
                log.LogInformation("Restart result: {RestartResponse}", result);
                response.EnsureSuccessStatusCode();
            });

            return Task.CompletedTask;
        }

        /// <summary>
        /// Update the network settings of the device
        /// </summary>
        /// <returns>True if the settings were applied ok and a reboot is required, else false</returns>
        public async Task<bool> ApplyProposedNetworkSettings()
        {
            // Both null checks throw ArgumentNullException with no parameter name, so the message
            // does not say which of the two was missing.
            if (dbusNetworkManager == null)
            {
                throw new ArgumentNullException();
            }

            if (ProposedNetworkSettings == null)
            {
                throw new ArgumentNullException();
            }

            string? supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            string? supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");

            log.LogWarning("Applying proposed network settings {@Proposed}", ProposedNetworkSettings);

            // The current host config is read first because the hostname decision and the later
            // PATCH both build on it.
            var response = await httpClient.GetAsync(supervisorAddress + "/v1/device/host-config?apikey=" + supervisorApiKey);
            var result = await response.Content.ReadAsStringAsync();
            log.LogTrace("Host config data: {HostConfigData}", result);
            response.EnsureSuccessStatusCode();
            var balenaHostConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaHostConfig>(result);

            var rebootNeeded = true;
            var deviceUuid = Environment.GetEnvironmentVariable("BALENA_DEVICE_UUID");
            // A reboot is only avoided when no hostname override is proposed and the current
            // hostname is still the first seven characters of the device UUID. Any other
            // combination rewrites the hostname; for example, an empty override with a custom
            // hostname resets it to empty.
            if( string.IsNullOrEmpty(ProposedNetworkSettings.OverrideHostName) && balenaHostConfig.Network.Hostname == deviceUuid.Substring(0, 7) )
            {
                rebootNeeded = false;
            }

            if( rebootNeeded )
            {
                // A null override is written as an empty string.
                balenaHostConfig.Network.Hostname = ProposedNetworkSettings.OverrideHostName ?? string.Empty;
                log.LogDebug("Updating host config to {HostConfig} in 15 seconds", Newtonsoft.Json.JsonConvert.SerializeObject(balenaHostConfig));
                // The PATCH runs on a background task after 15 seconds so this call can return
                // first. Its response is only logged, and the method returns true without waiting
                // for it.
                _ = Task.Run(async () =>
                {
                    await Task.Delay(TimeSpan.FromSeconds(15));
                    log.LogDebug("Updating host config");
                    response = await httpClient.PatchAsync(supervisorAddress + "/v1/device/host-config?apikey=" + supervisorApiKey, new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(balenaHostConfig), System.Text.Encoding.UTF8, "application/json"));
                    result = await response.Content.ReadAsStringAsync();
                    log.LogDebug("HostConfig update response = {HostConfigResponse}, status code {StatusCode}", result, response.StatusCode);
                });
            }

#pragma warning disable
            // Static values are validated before the adapter is touched. In DHCP mode the address,
            // prefix and gateway pass through but ApplyIpv4ToProfile ignores them.
            if (!ProposedNetworkSettings.UseDHCP)
            {
                ValidateIpv4Settings(ProposedNetworkSettings.Address, ProposedNetworkSettings.NetmaskLength, ProposedNetworkSettings.Gateway);
            }

            // The proposed settings always go to the wired port, never to a Wi-Fi fallback.
            var device = await GetPrimaryEthernetDevice();
            if (device == null)
            {
                throw new ArgumentException("Device not found");
            }

            // The route metric is not touched because updateRouteMetric stays false.
            await SetIpv4OnDevice(device, ProposedNetworkSettings.UseDHCP, ProposedNetworkSettings.Address, ProposedNetworkSettings.NetmaskLength, ProposedNetworkSettings.Gateway, null);

            // The result only reflects the hostname decision. The IPv4 change is applied right
            // away by reactivating the profile.
            return rebootNeeded;
        }

        private static void ValidateIpv4Settings(string address, int netmaskLength, string? gateway)
        {
            if (System.Net.IPAddress.Parse(address).Equals(System.Net.IPAddress.Loopback))
            {
                throw new ArgumentOutOfRangeException(nameof(address));
            }

            if (netmaskLength < 8 || netmaskLength > 30)
            {
                throw new ArgumentOutOfRangeException(nameof(netmaskLength));
            }

            if (!string.IsNullOrEmpty(gateway) && System.Net.IPAddress.Parse(gateway).Equals(System.Net.IPAddress.Loopback))
            {
                throw new ArgumentOutOfRangeException(nameof(gateway));
            }
        }

        /// <summary>
        /// Apply the IPv4 fields of a connection profile. Every field a mode
        /// does not use is removed.
        /// </summary>
        private static void ApplyIpv4ToProfile(IDictionary<string, object> ipv4, bool useDhcp, string address, int netmaskLength, string? gateway)
        {
            // Fields of the other modes must not survive the switch
            ipv4.Remove("address-data");
            // Removing all three address keys first means a switch to DHCP leaves no stale static
            // address, and a new static address replaces every earlier one.
            ipv4.Remove("gateway");
            ipv4.Remove("addresses");

            // DHCP keeps the profile's other ipv4 keys, such as DNS or route metric, and only sets
            // the method.
            if (useDhcp)
            {
                ipv4["method"] = "auto";
                return;
            }

            // Parsing again here means a malformed address throws FormatException even when no
            // validation ran before.
            var ipAddress = System.Net.IPAddress.Parse(address);
            ipv4["method"] = "manual";
            // address-data is the keyed form NetworkManager reads. The same address is also
            // written below in the older addresses array form.
            ipv4["address-data"] = new[]
            {
                new Dictionary<string, object>()
                {
                    { "address", Convert.ToString(ipAddress) },
                    { "prefix", netmaskLength },
                },
            };

            var addresses = new List<uint>{ BitConverter.ToUInt32(ipAddress.GetAddressBytes(), 0), (uint)netmaskLength };
            if (!string.IsNullOrEmpty(gateway))
            {
                var gatewayAddress = System.Net.IPAddress.Parse(gateway);
                ipv4["gateway"] = Convert.ToString(gatewayAddress);
                addresses.Add(BitConverter.ToUInt32(gatewayAddress.GetAddressBytes(), 0));
            }
            else
            {
                // Zero fills the gateway slot of the triple when no gateway is given.
                addresses.Add(0);
            }
            // Written as an array holding a single address triple.
            ipv4["addresses"] = new[] { addresses.ToArray() };
        }

        /// <summary>
        /// Rewrites the IPv4 section of the stored profile active on the device, then reactivates
        /// it. A running passthrough is ended first, and a device with no active connection throws
        /// ArgumentException.
        /// </summary>
        private async Task SetIpv4OnDevice(IDevice device, bool useDhcp, string address, int netmaskLength, string? gateway, int? routeMetric = null, bool updateRouteMetric = false)
        {
            // A NetworkManager update rewrites every profile in place,
            // including a passthrough profile that is currently active, and
            // the rewrite's own reactivation brings it back online on the
            // restored link. End the passthrough properly first, or the
            // marker profile and the stale SOCKS5 config survive the update.
            if (await IsPassthroughActiveOnDevice(device))
            {
                log.LogWarning("IPv4 settings changed while Internet Passthrough was active; ending the passthrough first");
                await DeactivatePassthroughCore();
                await WaitForNonPassthroughProfile(device);
            }

            // Read after any passthrough teardown, so the profile found is the restored one, not
            // the marker.
            var activeConnectionPath = await device.GetActiveConnectionAsync();
            if ((activeConnectionPath == null) || (activeConnectionPath.ObjectPath.ToString() == "/"))
            {
                throw new ArgumentException("Adapter has no active connection to update");
            }

            // The active connection's Uuid property identifies which stored profile to edit.
            var activeConnectionProxy = dbusSystemConnection.CreateProxy<IActive>("org.freedesktop.NetworkManager", activeConnectionPath.ObjectPath);
            string activeConnectionUuid = await activeConnectionProxy.GetAsync<string>("Uuid");

            foreach (var networkPath in await dbusSystemConnection.CreateProxy<ISettings>("org.freedesktop.NetworkManager", "/org/freedesktop/NetworkManager/Settings").ListConnectionsAsync())
            {
                var connectionProxy = dbusSystemConnection.CreateProxy<IConnection>("org.freedesktop.NetworkManager", networkPath.ObjectPath);
                var settings = await connectionProxy.GetSettingsAsync();
                // Profiles with another uuid are skipped. Because a uuid identifies one profile,
                // at most one profile is updated even without a break.
                if ((string)settings["connection"]["uuid"] != activeConnectionUuid)
                {
                    continue;
                }

                log.LogTrace("Connection settings: {Settings}", Newtonsoft.Json.JsonConvert.SerializeObject(settings));
                var ipv4Data = settings["ipv4"];
                log.LogInformation("Existing data {ipv4}", Newtonsoft.Json.JsonConvert.SerializeObject(ipv4Data));

                // The route metric is only written when updateRouteMetric is set, so callers that
                // leave it false keep the profile's metric.
                ApplyIpv4ToProfile(ipv4Data, useDhcp, address, netmaskLength, gateway);
                if (updateRouteMetric)
                {
                    ApplyRouteMetricToProfile(ipv4Data, routeMetric);
                }
                
                log.LogInformation("New data {ipv4}", Newtonsoft.Json.JsonConvert.SerializeObject(ipv4Data));

                log.LogInformation("Update network settings");
                // UpdateAsync saves the changed settings; the activation call that follows is what
                // puts them on the link.
                await connectionProxy.UpdateAsync(settings);

                log.LogInformation("Activating");
                await dbusNetworkManager.ActivateConnectionAsync(new RootDevice(), device, new RootDevice());
                log.LogInformation("Update network settings...Done");
            }            
        }

        /// <summary>
        /// Helper to execute a command that reads its input from standard input
        /// </summary>
        /// <param name="fileName">The command to execute</param>
        /// <param name="standardInput">The text written to the standard input of the command</param>
        private static void ExecuteCommand(string fileName, string standardInput)
        {
            // Runs the program directly without a shell, so the input cannot be read as shell
            // syntax.
            var processInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = fileName,
                RedirectStandardInput = true,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
            };

            var process = new System.Diagnostics.Process
            {
                StartInfo = processInfo
            };

            process.Start();

            // The input is written as one line, and closing the stream signals end of input.
            process.StandardInput.WriteLine(standardInput);
            process.StandardInput.Close();
            // Both streams are read to the end before WaitForExit. The output and the exit code
            // are not used.
            process.StandardOutput.ReadToEnd();
            process.StandardError.ReadToEnd();
            process.WaitForExit();
        }

        /// <summary>
        /// Set the VNC password
        /// </summary>
        /// <param name="password">The new password</param>
        public void SetVncPassword(string password)
        {
            log.LogInformation("Setting VNC password");
            // chpasswd reads one user:password pair per line
            var singleLinePassword = (password ?? string.Empty).Replace("\r", string.Empty).Replace("\n", string.Empty);
            // Removing CR and LF keeps the input a single user:password line, and a null password
            // is sent as empty. A password with an embedded line break has its two parts joined.
            ExecuteCommand("chpasswd", $"vncuser:{singleLinePassword}");
        }

        /// <summary>
        /// Set the hardware tags of this device via the Balena API
        /// </summary>
        /// <param name="serialNumber">The serial number of this device</param>
        /// <param name="outputs">The output information to set in the hw tag</param>
        /// <returns>Nothing</returns>
        protected async Task SetHardwareTags(string serialNumber, IEnumerable<(string, string, string)> outputs)
        {
            try
            {
                // These three values are not checked. Any failure in the requests below, including
                // a missing device, ends in the catch and is only logged.
                var balenaAppId = Environment.GetEnvironmentVariable("BALENA_APP_ID");
                var balenaApiKey = Environment.GetEnvironmentVariable("BALENA_API_KEY");
                var balenaDeviceUuid = Environment.GetEnvironmentVariable("BALENA_DEVICE_UUID");

                // Get the ID of this device from its UUID
                var requestMessage = new HttpRequestMessage(HttpMethod.Get, ApiUrl + $"/v6/device(uuid='{balenaDeviceUuid}')?$select=id");
                requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", balenaApiKey);
                var response = await httpClient.SendAsync(requestMessage);
                var result = await response.Content.ReadAsStringAsync();
                log.LogTrace("Device id data: {DeviceIdData}", result);
                response.EnsureSuccessStatusCode();
                var balenaDevice = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaDeviceResponse>(result);
                // First throws when the cloud lists no device with this UUID; the catch below
                // handles that.
                var balenaDeviceId = balenaDevice.Devices.First().Id;
                
                // Get the hw tag for this device
                requestMessage = new HttpRequestMessage(HttpMethod.Get, $"{ApiUrl}/v6/device_tag?$filter=(tag_key%20eq%20'{"hw"}')%20and%20(device%20eq%20{balenaDeviceId})");
                // The tag is looked up by key hw and by device id.
                requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", balenaApiKey);
                response = await httpClient.SendAsync(requestMessage);
                result = await response.Content.ReadAsStringAsync();
                log.LogTrace("Device tag data: {DeviceTagData}", result);
                response.EnsureSuccessStatusCode();
                var deviceTagResponse = Newtonsoft.Json.JsonConvert.DeserializeObject<DeviceTagResponse>(result);

                // Each output becomes Item3@Item1, joined with slashes; Item2 is not used.
                // Example: serial S1 with outputs (HDMI-1, _, 1920x1080) and (HDMI-2, _, 1280x720)
                // gives s=S1, out=1920x1080@HDMI-1/1280x720@HDMI-2; with no outputs the tag is
                // just s=S1.
                var tagVal = string.Join("/", outputs.Select(x => $"{x.Item3}@{x.Item1}"));
                var newTagValue = $"s={serialNumber}";
                if( ! string.IsNullOrEmpty(tagVal))
                {
                    newTagValue += ", out=" + tagVal;
                }
                
                if (deviceTagResponse.DeviceTags.Any())
                {
                    var oldValue = deviceTagResponse.DeviceTags.First().Value;
                    // The PATCH is skipped when the stored value already matches, so a call with
                    // unchanged hardware makes only the two reads.
                    if( oldValue != newTagValue)
                    {
                        // The hw tag already exists, update it with a PATCH
                        var values = new BalenaDeviceTagUpdate { Value = newTagValue };
                        // The PATCH addresses the tag with the same key-and-device filter as the
                        // read, not with a tag id.
                        requestMessage = new HttpRequestMessage(HttpMethod.Patch, $"{ApiUrl}/v6/device_tag?$filter=(tag_key%20eq%20'{"hw"}')%20and%20(device%20eq%20{balenaDeviceId})");
                        requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", balenaApiKey);
                        requestMessage.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(values), System.Text.Encoding.UTF8, "application/json");
                        response = await httpClient.SendAsync(requestMessage);
                        result = await response.Content.ReadAsStringAsync();
                        log.LogInformation("Device tag update data: {DeviceTagUpdateData}", result);
                        response.EnsureSuccessStatusCode();
                    }
                }
                else
                {
                    // The hw tag did not already exist, create it with a POST
                    var createValues = new BalenaDeviceTagUpdate { DeviceId = balenaDeviceId, Key = "hw", Value = newTagValue };
                    // The POST creates the tag with the device id, the key hw and the value built
                    // above.
                    requestMessage = new HttpRequestMessage(HttpMethod.Post, ApiUrl + $"/v6/device_tag");
                    requestMessage.Headers.Authorization = new System.Net.Http.Headers.AuthenticationHeaderValue("Bearer", balenaApiKey);
                    requestMessage.Content = new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(createValues), System.Text.Encoding.UTF8, "application/json");
                    response = await httpClient.SendAsync(requestMessage);
                    result = await response.Content.ReadAsStringAsync();
                    log.LogInformation("Device tag update data: {DeviceTagUpdateData}", result);
                    response.EnsureSuccessStatusCode();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and not rethrown, so a failed tag update never fails the
                // caller.
                log.LogError(ex, "Failed to set hardware tags: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Check if a device is mounted
        /// </summary>
        /// <param name="deviceName">The name of the device to check</param>
        /// <returns>True if the device is mounted, else false.</returns>
        public override bool IsMounted(string deviceName)
        {
            // findmnt with raw, no-header output of SOURCE and TARGET for /dev/<name> exits 0 only
            // when that source is mounted. The exit code alone decides, and the output is not
            // read.
            var proc = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = "/bin/findmnt",
                ArgumentList = { "-rno", "SOURCE,TARGET", $"/dev/{deviceName}" },
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            proc.WaitForExit();
            return proc.ExitCode == 0;
        }

        /// <summary>
        /// Mount a device
        /// </summary>
        /// <param name="deviceName">The name of the device to mount</param>
        /// <param name="fileSystem">The file type</param>
        /// <returns>True if the device was mounted, else false. Errors are logged to the logging system</returns>
        public override bool MountDevice(string deviceName, string fileSystem)
        {
            log.LogInformation("Mounting device {DeviceName} with file system {FileSystem}", deviceName, fileSystem);

            // Mounts /dev/<name> read-write at /mnt/storage-<name>. The mount point must already
            // exist, because this code does not create it.
            var proc = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = "/bin/mount",
                ArgumentList = { "-t", fileSystem, "-o", "rw", $"/dev/{deviceName}", $"/mnt/storage-{deviceName}" },
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            proc.WaitForExit();
            var outputMessage = proc.StandardOutput.ReadToEnd();
            var errorMessage = proc.StandardError.ReadToEnd();
            // Output and error text are only logged when mount fails; success returns true
            // quietly.
            if (proc.ExitCode != 0)
            {
                log.LogDebug("Mounting result {ExitCode}   Output {Output}   Error {ErrorText}", proc.ExitCode, outputMessage, errorMessage);
            }
            return proc.ExitCode == 0;
        }

        /// <summary>
        /// Unmount a device
        /// </summary>
        /// <param name="mountPoint">The path to the mountpoint of the device</param>
        /// <returns>True if the device was unmounted, else false. Errors are logged to the logging system</returns>
        public override bool UnmountDevice(string mountPoint)
        {
            log.LogInformation("Unmounting device at {MountPoint}", mountPoint);

            // -f forces the unmount. A zero exit code counts as success.
            var proc = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo
            {
                FileName = "/bin/umount",
                ArgumentList = { "-f", mountPoint },
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });
            proc.WaitForExit();
            var outputMessage = proc.StandardOutput.ReadToEnd();
            var errorMessage = proc.StandardError.ReadToEnd();
            if (proc.ExitCode != 0)
            {
                log.LogDebug("Unmounting result {ExitCode}   Output {Output}   Error {ErrorText}", proc.ExitCode, outputMessage, errorMessage);
            }
            return proc.ExitCode == 0;
        }

        /// <summary>
        /// This platform does not support the call, and any caller gets NotSupportedException.
        /// </summary>
        public override void UserActivity()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Point the discovery identity of this device at its hostname label:
        /// adopt it as the host name while the host name is still a default the
        /// device gave itself (the Balena UUID prefix, or a former derived
        /// default), and set dhcp-hostname on the wired connection profile.
        ///
        /// Safeguards: never overrides an explicit operator hostname, never
        /// writes the host name when it already carries the label, and changes
        /// the profile only when a later NetworkManager update has rewritten it
        /// without dhcp-hostname present.
        /// </summary>
        public async Task ApplyNetworkDiscoveryDefaults(string hostLabel, string? formerHostLabel)
        {
            // A blank label makes no requests and changes nothing.
            if (string.IsNullOrWhiteSpace(hostLabel))
            {
                return;
            }

            // The two steps are independent. A failed hostname adoption still lets the profile
            // update run, and each failure is only logged as a warning.
            try
            {
                await AdoptDefaultHostName(hostLabel, formerHostLabel);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to adopt {HostLabel} as the host name: {Message}", hostLabel, ex.Message);
            }

            try
            {
                await UpdateWiredProfileForDiscovery(hostLabel);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to update the wired connection profile for discovery: {Message}", ex.Message);
            }
        }

        private async Task AdoptDefaultHostName(string hostLabel, string? formerHostLabel)
        {
            var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            var supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            var deviceUuid = Environment.GetEnvironmentVariable("BALENA_DEVICE_UUID");
            // Any missing supervisor value skips the hostname step without a log entry.
            if (string.IsNullOrEmpty(supervisorAddress) || string.IsNullOrEmpty(supervisorApiKey) || string.IsNullOrEmpty(deviceUuid))
            {
                return;
            }

            var response = await httpClient.GetAsync(supervisorAddress + "/v1/device/host-config?apikey=" + supervisorApiKey);
            var result = await response.Content.ReadAsStringAsync();
            // A non-success host-config read throws, and ApplyNetworkDiscoveryDefaults logs that
            // as a warning.
            response.EnsureSuccessStatusCode();
            var hostConfig = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaHostConfig>(result);

            var currentHostName = hostConfig?.Network?.Hostname ?? string.Empty;
            // The supervisor's default hostname is the first seven characters of the UUID; a
            // shorter UUID is used whole.
            var supervisorDefault = deviceUuid.Length >= 7 ? deviceUuid.Substring(0, 7) : deviceUuid;
            // The current name counts as a default when it is empty, equals that prefix, or equals
            // formerHostLabel, all compared without regard to case. Any other name is treated as
            // the operator's choice and kept.
            var isDefaultName = string.IsNullOrEmpty(currentHostName)
                                || string.Equals(currentHostName, supervisorDefault, StringComparison.OrdinalIgnoreCase)
                                || (!string.IsNullOrEmpty(formerHostLabel) && string.Equals(currentHostName, formerHostLabel, StringComparison.OrdinalIgnoreCase));
            if (!isDefaultName)
            {
                log.LogDebug("Host name is {HostName}, not the Balena default or a former default; leaving it", currentHostName);
                return;
            }

            // A name that already equals the label, ignoring case, needs no write. Example: HOST-A
            // against host-a returns here.
            if (string.Equals(currentHostName, hostLabel, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            // The supervisor restarts the host services to apply a new name, so
            // the change is only made when it is actually needed
            log.LogInformation("Adopting {HostLabel} as the host name (was {HostName}); the supervisor restarts the services to apply it", hostLabel, currentHostName);
            // The host config read above is sent back with only the hostname replaced, so its
            // other network settings are not lost. A null config or a null network section is
            // created empty.
            hostConfig ??= new BalenaHostConfig();
            (hostConfig.Network ??= new BalenaNetworkConfig()).Hostname = hostLabel;
            // The PATCH status is logged but not checked.
            var patchResponse = await httpClient.PatchAsync(supervisorAddress + "/v1/device/host-config?apikey=" + supervisorApiKey,
                new StringContent(Newtonsoft.Json.JsonConvert.SerializeObject(hostConfig), System.Text.Encoding.UTF8, "application/json"));
            var patchResult = await patchResponse.Content.ReadAsStringAsync();
            log.LogInformation("Host name update response: {Response}, status {StatusCode}", patchResult, patchResponse.StatusCode);
        }

        private async Task UpdateWiredProfileForDiscovery(string hostLabel)
        {
            // Without D-Bus there is nothing to update, and the method returns quietly.
            if (dbusNetworkManager == null || dbusSystemConnection == null)
            {
                return;
            }

            // "fallback" needs NetworkManager 1.52 or newer; with DHCP answering
            // this changes nothing, it only decides what a DHCP-less link gets
            var fallbackSupported = false;
            try
            {
                // The version goes through Version.TryParse. Example: 1.46.0 gives false and
                // 1.52.0 gives true, while an unreadable or unparsable version also leaves
                // fallback off.
                var nmVersion = await dbusNetworkManager.GetVersionAsync();
                if (Version.TryParse(nmVersion, out var parsed))
                {
                    fallbackSupported = parsed >= LinkLocalFallbackSince;
                }
                if (!fallbackSupported)
                {
                    log.LogInformation("NetworkManager {Version} has no ipv4.link-local=fallback (needs 1.52); no 169.254 address without DHCP", nmVersion);
                }
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Could not read the NetworkManager version: {Message}", ex.Message);
            }

            // Only the wired port is considered; Wi-Fi profiles are not changed here.
            var device = await GetPrimaryEthernetDevice();
            if (device == null)
            {
                return;
            }

            // Only the profile active now is updated. With none active, nothing is written and a
            // later call gets another chance.
            var activeConnectionPath = await device.GetActiveConnectionAsync();
            if (activeConnectionPath == null || activeConnectionPath.ObjectPath.ToString() == "/")
            {
                log.LogDebug("The wired adapter has no active connection; discovery profile settings wait for the next start");
                return;
            }

            var activeConnectionProxy = dbusSystemConnection.CreateProxy<IActive>("org.freedesktop.NetworkManager", activeConnectionPath.ObjectPath);
            string activeConnectionUuid = await activeConnectionProxy.GetAsync<string>("Uuid");

            foreach (var networkPath in await dbusSystemConnection.CreateProxy<ISettings>("org.freedesktop.NetworkManager", "/org/freedesktop/NetworkManager/Settings").ListConnectionsAsync())
            {
                var connectionProxy = dbusSystemConnection.CreateProxy<IConnection>("org.freedesktop.NetworkManager", networkPath.ObjectPath);
                var settings = await connectionProxy.GetSettingsAsync();
                // The stored profile is matched by the uuid of the active connection, as in
                // SetIpv4OnDevice.
                if ((string)settings["connection"]["uuid"] != activeConnectionUuid)
                {
                    continue;
                }

                // A matching profile without an ipv4 section ends the method without changes.
                if (!settings.TryGetValue("ipv4", out var ipv4Data))
                {
                    return;
                }

                bool changed = false;

                // dhcp-hostname is what NetworkManager sends as DHCP client-id,
                // so every server logs the device by its label
                if (!ipv4Data.TryGetValue("dhcp-hostname", out var carriedLabel) || carriedLabel as string != hostLabel)
                {
                    // A missing entry, or a value that is not the same string, is replaced with
                    // the label.
                    ipv4Data["dhcp-hostname"] = hostLabel;
                    changed = true;
                }

                if (fallbackSupported)
                {
                    // Any stored value other than LinkLocalFallback is replaced, including the
                    // absent case.
                    var carriedFallback = ipv4Data.TryGetValue("link-local", out var carriedLinkLocal) ? Convert.ToInt32(carriedLinkLocal) : 0; // default: disabled
                    if (carriedFallback != LinkLocalFallback)
                    {
                        ipv4Data["link-local"] = LinkLocalFallback;
                        changed = true;
                    }
                }

                // When nothing differs the profile is not rewritten, so repeated calls do not
                // touch NetworkManager.
                if (!changed)
                {
                    return;
                }

                log.LogInformation("Updating the wired profile for discovery: dhcp-hostname {HostLabel}, link-local fallback {Fallback}", hostLabel, fallbackSupported);
                // No ActivateConnection follows the update here, unlike in SetIpv4OnDevice; the
                // method returns after the first matching profile.
                await connectionProxy.UpdateAsync(settings);
                return;
            }
        }

        /// <summary>
        /// The label, not the URL, is the key, so GetDeviceName and GetHostInfo share "name" and a
        /// body logged by one is not logged again by the other. The first body for a label is
        /// always logged.
        /// </summary>
        private void LogSupervisorResponseIfChanged(string endpoint, string responseBody)
        {
            lock (supervisorLock)
            {
                // The comparison is exact, so any change in the body, even whitespace, is logged
                // again.
                if (lastSupervisorResponses.TryGetValue(endpoint, out var previousResponse) && previousResponse == responseBody)
                {
                    return;
                }

                lastSupervisorResponses[endpoint] = responseBody;
            }

            // Logging happens outside the lock. The stored body is updated first, so two
            // concurrent changed bodies are each logged once.
            log.LogDebug("Supervisor {SupervisorEndpoint} response: {SupervisorResponse}", endpoint, responseBody);
        }

        /// <summary>
        /// Returns the live shared object, which later supervisor reads keep updating in place.
        /// </summary>
        protected SupervisorSnapshot? LatestSupervisorSnapshot
        {
            get
            {
                lock (supervisorLock)
                {
                    return supervisorSnapshot;
                }
            }
        }

        /// <summary>
        /// A health collection within 50 seconds of the last device-info read makes no requests.
        /// </summary>
        private static readonly TimeSpan SupervisorSnapshotMaxAge = TimeSpan.FromSeconds(50);

        /// <summary>
        /// Reads the supervisor endpoints behind the health-log snapshot,
        /// unless the cached snapshot is younger than SupervisorSnapshotMaxAge
        /// </summary>
        protected override async Task CollectHealthData()
        {
            // Freshness is judged by ReadAtUtc, which GetHostInfo's device-info read also sets, so
            // a recent GetHostInfo also skips this collection.
            var cached = LatestSupervisorSnapshot;
            if (cached != null && DateTime.UtcNow - cached.ReadAtUtc < SupervisorSnapshotMaxAge)
            {
                return;
            }

            var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            var supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            // Without supervisor settings the snapshot stays as it is; this is not treated as an
            // error.
            if (string.IsNullOrEmpty(supervisorAddress) || string.IsNullOrEmpty(supervisorApiKey))
            {
                return;
            }

            try
            {
                // Device info is read first. When it throws, the VPN read is skipped and the
                // snapshot keeps its previous VPN state.
                await ReadSupervisorDeviceInfo(supervisorAddress, supervisorApiKey);
                await ReadSupervisorVpnStatus(supervisorAddress, supervisorApiKey);
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to read the supervisor state for the health log: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Reads the v1 device endpoint, logs the body when it changed, and throws on a non-success
        /// status. It then copies the status and update fields into the shared snapshot, creating
        /// the snapshot on first use.
        /// </summary>
        private async Task<BalenaDeviceInfo> ReadSupervisorDeviceInfo(string supervisorAddress, string supervisorApiKey)
        {
            var response = await httpClient.GetAsync(supervisorAddress + "/v1/device?apikey=" + supervisorApiKey);
            var result = await response.Content.ReadAsStringAsync();
            LogSupervisorResponseIfChanged("device", result);
            response.EnsureSuccessStatusCode();
            var deviceInfo = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaDeviceInfo>(result!)!;

            lock (supervisorLock)
            {
                // The same snapshot object is updated in place, so fields owned by the VPN reader
                // survive.
                var snapshot = supervisorSnapshot ?? new SupervisorSnapshot();
                snapshot.Status = deviceInfo.Status;
                snapshot.DownloadProgress = deviceInfo.DownloadProgress;
                snapshot.UpdatePending = deviceInfo.UpdatePending;
                snapshot.UpdateDownloaded = deviceInfo.UpdateDownloaded;
                snapshot.UpdateFailed = deviceInfo.UpdateFailed;
                // Only this reader sets ReadAtUtc, so the cache in CollectHealthData follows
                // device-info reads.
                snapshot.ReadAtUtc = DateTime.UtcNow;
                supervisorSnapshot = snapshot;
            }

            return deviceInfo;
        }

        /// <summary>
        /// Reads the v2 VPN endpoint, logs the body when it changed, throws on a non-success
        /// status, and stores only the connected flag in the snapshot.
        /// </summary>
        private async Task<BalenaVpnStatus> ReadSupervisorVpnStatus(string supervisorAddress, string supervisorApiKey)
        {
            var response = await httpClient.GetAsync(supervisorAddress + "/v2/device/vpn?apikey=" + supervisorApiKey);
            var result = await response.Content.ReadAsStringAsync();
            LogSupervisorResponseIfChanged("vpn", result);
            response.EnsureSuccessStatusCode();
            var vpnStatus = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaVpnStatus>(result!)!;

            lock (supervisorLock)
            {
                var snapshot = supervisorSnapshot ?? new SupervisorSnapshot();
                // ReadAtUtc is not changed. A snapshot created here, before any device-info read,
                // keeps the default time and therefore counts as stale.
                snapshot.VpnConnected = vpnStatus.Vpn.Connected;
                supervisorSnapshot = snapshot;
            }

            return vpnStatus;
        }

        /// <summary>
        /// Checks run in order: failed, downloading, downloaded, pending, otherwise null. Example:
        /// progress 60 with UpdateFailed gives failed, progress 60 without a download gives
        /// downloading 60%, and progress 100 with UpdateDownloaded gives downloaded.
        /// </summary>
        protected static string? FormatUpdateState(SupervisorSnapshot snapshot)
        {
            if (snapshot.UpdateFailed)
            {
                return "failed";
            }

            // Progress is only shown while the download is unfinished; once UpdateDownloaded is
            // set, the next check wins.
            if (snapshot.DownloadProgress is { } percent && !snapshot.UpdateDownloaded)
            {
                return $"downloading {percent}%";
            }

            if (snapshot.UpdateDownloaded)
            {
                return "downloaded";
            }

            if (snapshot.UpdatePending)
            {
                return "pending";
            }

            return null;
        }

        /// <summary>
        /// Logs environment, licence and board once per distinct combination. It is called from the
        /// constructor and from GetHostInfo, with the source named in the message.
        /// </summary>
        private void LogDeviceConfigurationIfChanged(string source)
        {
			// The key joins the three values with |. Example: environment prod, empty licence and
			// board X give prod||X, and any change to one part logs again.
			var configurationKey = $"{OperatingEnvironment}|{LicenseString}|{HardwareBoard}";
            lock (supervisorLock)
			{
				if (loggedDeviceConfiguration == configurationKey)
				{
					return;
				}

                loggedDeviceConfiguration = configurationKey;
            }

			// The message is chosen by which of environment and licence are set, and the board is
			// always included.
			bool hasEnvironment = !String.IsNullOrEmpty(OperatingEnvironment);
			bool hasLicense = !String.IsNullOrEmpty(LicenseString);

			if (hasEnvironment && hasLicense)
			{
				log.LogInformation("Device configuration ({ConfigSource}): Operating environment {OperatingEnvironment}, License {License}, HwBoard {HwBoard}", source, OperatingEnvironment, LicenseString, HardwareBoard);
			}
			else if (hasEnvironment)
			{
				log.LogInformation("Device configuration ({ConfigSource}): Operating environment {OperatingEnvironment}, HwBoard {HwBoard}", source, OperatingEnvironment, HardwareBoard);
			}
			else if (hasLicense)
			{
				log.LogInformation("Device configuration ({ConfigSource}): License {License}, HwBoard {HwBoard}", source, LicenseString, HardwareBoard);
			}
			else
			{
				log.LogInformation("Device configuration ({ConfigSource}): HwBoard {HwBoard}", source, HardwareBoard);
			}
		}

        /// <summary>
        /// The device's wired ethernet port: eth0 by the platform's own
        /// naming, otherwise the first wired device, onboard before USB, in
        /// interface name order
        /// </summary>
        private async Task<IDevice?> GetPrimaryEthernetDevice()
        {
            if (dbusNetworkManager == null)
            {
                return null;
            }

            try
            {
                // A missing eth0 shows up as an exception or a null result; both continue with
                // enumeration.
                var device = await dbusNetworkManager.GetDeviceByIpIfaceAsync("eth0");
                if (device != null)
                {
                    return device;
                }
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "No eth0 device, falling back to adapter enumeration");
            }

            // Among wired adapters, onboard ones come first because false sorts before true, then
            // by ordinal interface name. Example: enx001122 on USB and enp1s0 onboard give enp1s0.
            var adapters = (await EnumerateAdapterDevices())
                .Where(x => x.Kind == NetworkAdapterKind.Ethernet)
                .OrderBy(x => x.IsUsb)
                .ThenBy(x => x.InterfaceName, StringComparer.Ordinal);
            return adapters.Select(x => x.Device).FirstOrDefault();
        }

        private async Task<bool> IsDeviceActivated(IDevice device)
        {
            try
            {
                // The raw state number is compared with DeviceState.Activated. An unreadable state
                // counts as not activated.
                return await device.GetStateAsync() == (uint)DeviceState.Activated;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to read the state of {DevicePath}", device.ObjectPath);
                return false;
            }
        }

        /// <summary>
        /// The first activated Ethernet or Wi-Fi device of the current device
        /// list, for when the wired adapter is not active
        /// </summary>
        private async Task<AdapterDevice?> GetFirstActivatedAdapterDevice()
        {
            var adapters = await EnumerateAdapterDevices();
            // Adapters are tried in NetworkAdapterKind order, onboard before USB within a kind,
            // and the first activated one wins. Ties keep the enumeration order because OrderBy is
            // stable.
            foreach (var adapter in adapters
                         .OrderBy(x => x.Kind)
                         .ThenBy(x => x.IsUsb))
            {
                if (await IsDeviceActivated(adapter.Device))
                {
                    return adapter;
                }
            }

            return null;
        }

        /// <summary>
        /// All Ethernet and Wi-Fi network devices NetworkManager reports for
        /// the device (GetDevices still lists the unmanaged loopback and veth
        /// pairs, so the list is filtered here)
        /// </summary>
        private async Task<IList<AdapterDevice>> EnumerateAdapterDevices()
        {
            var result = new List<AdapterDevice>();
            if (dbusNetworkManager == null)
            {
                return result;
            }

            // NetworkManager lists every device; the switch below keeps only Ethernet and Wi-Fi.
            foreach (var device in await dbusNetworkManager.GetAllDevicesAsync())
            {
                try
                {
                    var deviceType = (NmDeviceType)await device.GetDeviceTypeAsync();
                    NetworkAdapterKind kind;
                    switch (deviceType)
                    {
                        case NmDeviceType.Ethernet:
                            kind = NetworkAdapterKind.Ethernet;
                            break;
                        case NmDeviceType.Wifi:
                            kind = NetworkAdapterKind.Wifi;
                            break;
                        default:
                            // Here continue applies to the foreach, so any other device type, such
                            // as loopback or veth, is skipped.
                            continue;
                    }

                    var interfaceName = await device.GetInterfaceAsync();
                    var driver = await device.GetDriverAsync() ?? string.Empty;
                    // An unreadable MAC comes back empty. Such an adapter is still listed, but no
                    // adapterId can select it.
                    var permanentMac = await GetPermanentMac(device, kind);

                    result.Add(new AdapterDevice(device, kind, interfaceName, driver, permanentMac, IsUsbInterface(interfaceName)));
                }
                catch (Exception ex)
                {
                    // A device whose properties cannot be read is left out instead of failing the
                    // whole list.
                    log.LogDebug(ex, "Skipping device {DevicePath}: {Message}", device.ObjectPath, ex.Message);
                }
            }

            return result;
        }

        /// <summary>
        /// The permanent hardware address is read through the Wireless or Wired interface,
        /// depending on the kind; any D-Bus error gives an empty string.
        /// </summary>
        private async Task<string> GetPermanentMac(IDevice device, NetworkAdapterKind kind)
        {
            try
            {
                if (kind == NetworkAdapterKind.Wifi)
                {
                    var wireless = dbusSystemConnection.CreateProxy<IWireless>("org.freedesktop.NetworkManager", device.ObjectPath);
                    return await wireless.GetPermHwAddressAsync() ?? string.Empty;
                }

                var wired = dbusSystemConnection.CreateProxy<IWired>("org.freedesktop.NetworkManager", device.ObjectPath);
                return await wired.GetPermHwAddressAsync() ?? string.Empty;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to read the permanent MAC for {DevicePath}", device.ObjectPath);
                return string.Empty;
            }
        }

        private static bool IsUsbInterface(string interfaceName)
        {
            try
            {
                // /sys/class/net/<name> is a symbolic link into the sysfs device tree. Following
                // it to the end and finding /usb in the path marks a USB adapter; virtual
                // interfaces and resolve errors give false.
                var target = Directory.ResolveLinkTarget($"/sys/class/net/{interfaceName}", returnFinalTarget: true);
                return target?.FullName.Contains("/usb", StringComparison.OrdinalIgnoreCase) ?? false;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Example: Ethernet on USB gives "Ethernet (USB)", and onboard Wi-Fi gives "Wi-Fi".
        /// </summary>
        private static string BuildAdapterLabel(NetworkAdapterKind kind, bool isUsb)
        {
            var baseLabel = kind == NetworkAdapterKind.Wifi ? "Wi-Fi" : "Ethernet";
            return isUsb ? $"{baseLabel} (USB)" : baseLabel;
        }

        /// <summary>
        /// Id is the permanent MAC, which SetAdapterIpv4, ScanWifiNetworks and ConnectWifi accept
        /// back as adapterId. Each reader below absorbs its own errors, so a partly filled entry is
        /// still returned.
        /// </summary>
        public override async Task<IList<NetworkAdapterInfo>> GetNetworkAdapters()
        {
            var result = new List<NetworkAdapterInfo>();
            var adapters = await EnumerateAdapterDevices();
            foreach (var adapter in adapters)
            {
                var info = new NetworkAdapterInfo
                {
                    Id = adapter.PermanentMac,
                    Label = BuildAdapterLabel(adapter.Kind, adapter.IsUsb),
                    InterfaceName = adapter.InterfaceName,
                    Driver = adapter.Driver,
                    Kind = adapter.Kind,
                    IsUsb = adapter.IsUsb,
                };

                // IPv4 details are read for every adapter, Wi-Fi state only for Wi-Fi adapters.
                await PopulateAdapterIpv4(info, adapter.Device);

                if (adapter.Kind == NetworkAdapterKind.Wifi)
                {
                    await PopulateAdapterWifi(info, adapter.Device);
                }

                result.Add(info);
            }

            // Sorted by kind, onboard first, then interface name, the same kind and bus order as
            // GetFirstActivatedAdapterDevice.
            return result
                .OrderBy(x => x.Kind)
                .ThenBy(x => x.IsUsb)
                .ThenBy(x => x.InterfaceName, StringComparer.Ordinal)
                .ToList();
        }

        /// <summary>
        /// Fills connection state, addressing mode, configured and effective route metric, gateway
        /// and the first address. Errors only leave fields unset.
        /// </summary>
        private async Task PopulateAdapterIpv4(NetworkAdapterInfo info, IDevice device)
        {
            try
            {
                var state = (DeviceState)await device.GetStateAsync();
                // Only an activated device gets further details; the others report Connected false
                // and nothing else.
                info.Connected = state == DeviceState.Activated;

                if (!info.Connected)
                {
                    return;
                }

                // The applied settings are the ones in use on the device now, not a saved profile
                // that has not been activated yet.
                var (settings, _) = await device.GetAppliedConnectionAsync(0);
                if (settings.TryGetValue("ipv4", out var ipv4) && ipv4.TryGetValue("method", out var method) && method != null)
                {
                    // UseDHCP is only set when a method is present; a missing method leaves the
                    // property's default value.
                    info.UseDHCP = method.ToString() == "auto";
                }

                if (settings.TryGetValue("ipv4", out var appliedIpv4))
                {
                    // RouteMetric is the profile's configured value, null for automatic.
                    // DefaultRouteMetric below is what the active default route carries.
                    info.RouteMetric = ReadRouteMetric(appliedIpv4);
                }

                var ipv4Config = await device.GetIp4ConfigAsync();
                if (ipv4Config == null || ipv4Config.ObjectPath.ToString() == "/")
                {
                    return;
                }

                info.Gateway = await ipv4Config.GetGatewayAsync();
                // Read from the live route table, so it reflects automatic metrics as well as
                // configured ones.
                info.DefaultRouteMetric = await ReadDefaultRouteMetric(ipv4Config);

                var ipv4Settings = (await ipv4Config.GetAddressDataAsync()).FirstOrDefault();
                if (ipv4Settings?.TryGetValue("address", out var address) == true)
                {
                    info.Address = (string)address;
                }

                if (ipv4Settings?.TryGetValue("prefix", out var prefix) == true)
                {
                    // Same uint prefix handling as in GetNetworkSettings.
                    info.NetmaskLength = (int)((uint)prefix);
                }
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to read IPv4 config for {Interface}", info.InterfaceName);
            }
        }

        /// <summary>
        /// The configured "ipv4.route-metric" of a connection profile, or
        /// NULL for -1 = automatic, or whatever the profile holds out of
        /// range
        /// </summary>
        private static int? ReadRouteMetric(IDictionary<string, object> ipv4)
        {
            if (!ipv4.TryGetValue("route-metric", out var value) || value == null)
            {
                return null;
            }

            // Convert.ToInt64 accepts the integer types D-Bus may deliver.
            var metric = Convert.ToInt64(value);
            // Example: -1 gives null (automatic), 600 gives 600, and 5000000000 is clamped to
            // 2147483647.
            return metric >= 0 ? (int)Math.Min(metric, int.MaxValue) : (int?)null;
        }

        private static void ApplyRouteMetricToProfile(IDictionary<string, object> ipv4, int? routeMetric)
        {
            // Null is written as -1, the automatic metric, and the value is boxed as long so D-Bus
            // carries a 64-bit integer.
            ipv4["route-metric"] = (long)(routeMetric ?? -1);
        }

        private static void ValidateRouteMetric(int? routeMetric)
        {
            // Null passes as automatic, and 0 and 65535 pass. -1 or 70000 throw, with a message
            // that states the same upper bound as ushort.MaxValue.
            if (routeMetric is < 0 or > 65535)
            {
                throw new ArgumentOutOfRangeException(nameof(routeMetric), $"Route priority must be between 0 and {ushort.MaxValue}, or empty for automatic");
            }
        }

        /// <summary>
        /// The best (lowest) metric of the default routes (destination
        /// 0.0.0.0/0) in the applied IPv4 config
        /// </summary>
        private async Task<int?> ReadDefaultRouteMetric(IIP4Config ipv4Config)
        {
            try
            {
                // A null route list counts as empty and gives null.
                var routeData = await ipv4Config.GetRouteDataAsync() ?? Array.Empty<IDictionary<string, object>>();
                int? defaultRouteMetric = null;
                foreach (var route in routeData)
                {
                    if (!route.TryGetValue("dest", out var destination) || destination?.ToString() != "0.0.0.0")
                    {
                        continue;
                    }

                    if (!route.TryGetValue("prefix", out var prefix) || Convert.ToUInt32(prefix) != 0)
                    {
                        continue;
                    }

                    if (route.TryGetValue("metric", out var metric) && metric != null)
                    {
                        // The lowest metric wins and large values are clamped to int. Example:
                        // default routes with metrics 600 and 100 give 100.
                        var metricValue = (int)Math.Min(Convert.ToInt64(metric), int.MaxValue);
                        if (!defaultRouteMetric.HasValue || metricValue < defaultRouteMetric.Value)
                        {
                            defaultRouteMetric = metricValue;
                        }
                    }
                }

                return defaultRouteMetric;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to read the route table of {ConfigPath}", ipv4Config.ObjectPath);
                return null;
            }
        }

        /// <summary>
        /// Fills the active SSID and signal strength of a Wi-Fi adapter; errors leave both unset.
        /// </summary>
        private async Task PopulateAdapterWifi(NetworkAdapterInfo info, IDevice device)
        {
            try
            {
                var wireless = dbusSystemConnection.CreateProxy<IWireless>("org.freedesktop.NetworkManager", device.ObjectPath);
                var activeAccessPointPath = await wireless.GetActiveAccessPointAsync();
                // A path of "/" means no access point is associated, so SSID and strength stay
                // empty.
                if (activeAccessPointPath == null || activeAccessPointPath.ObjectPath.ToString() == "/")
                {
                    return;
                }

                var activeAccessPoint = dbusSystemConnection.CreateProxy<IAccessPoint>("org.freedesktop.NetworkManager", activeAccessPointPath.ObjectPath);
                info.ActiveSsid = DecodeSsid(await activeAccessPoint.GetSsidAsync());
                info.Strength = await activeAccessPoint.GetStrengthAsync();
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to read Wi-Fi state for {Interface}", info.InterfaceName);
            }
        }

        /// <summary>
        /// The adapter a Wi-Fi operation acts on: the matching permanent MAC,
        /// otherwise the first attached adapter, preferring a USB stick for a
        /// manual connect (the onboard chip is often rfkill-soft-blocked on
        /// boards with a USB option)
        /// </summary>
        private async Task<AdapterDevice?> ResolveWifiAdapter(string? adapterId)
        {
            var wifiAdapters = (await EnumerateAdapterDevices())
                .Where(x => x.Kind == NetworkAdapterKind.Wifi)
                .ToList();

            if (!string.IsNullOrEmpty(adapterId))
            {
                // An explicit id with no matching MAC gives null; there is no fallback to another
                // adapter.
                return wifiAdapters.FirstOrDefault(x => string.Equals(x.PermanentMac, adapterId, StringComparison.OrdinalIgnoreCase));
            }

            // Without an id, USB adapters come first because true sorts first in descending order,
            // then ordinal interface name.
            return wifiAdapters.OrderByDescending(x => x.IsUsb).ThenBy(x => x.InterfaceName, StringComparer.Ordinal).FirstOrDefault();
        }

        /// <summary>
        /// Null or empty bytes give an empty string, which callers treat as a hidden or unknown
        /// SSID.
        /// </summary>
        private static string DecodeSsid(byte[]? ssid)
        {
            if (ssid == null || ssid.Length == 0)
            {
                return string.Empty;
            }

            // SSIDs are raw bytes; they are read as UTF-8 with trailing NUL padding trimmed, so
            // bytes that are not valid UTF-8 come out as replacement characters.
            return System.Text.Encoding.UTF8.GetString(ssid).TrimEnd('\0');
        }

        private static WifiSecurity ClassifySecurity(NmApFlags flags, NmApSecurityFlags wpaFlags, NmApSecurityFlags rsnFlags)
        {
            // The WPA and RSN key-management bits are merged, so a flag in either element counts.
            var combined = wpaFlags | rsnFlags;

            // 802.1X or Suite-B 192 key management marks an enterprise network, whatever else is
            // advertised.
            if (combined.HasFlag(NmApSecurityFlags.KeyMgmt8021X) || combined.HasFlag(NmApSecurityFlags.KeyMgmtEapSuiteB192))
            {
                return WifiSecurity.Enterprise;
            }

            // SAE counts as WPA3-only only without PSK. A transition network that advertises both
            // is classed WpaPsk by the next check.
            if (combined.HasFlag(NmApSecurityFlags.KeyMgmtSae) && !combined.HasFlag(NmApSecurityFlags.KeyMgmtPsk))
            {
                return WifiSecurity.Wpa3Sae;
            }

            if (combined.HasFlag(NmApSecurityFlags.KeyMgmtPsk))
            {
                return WifiSecurity.WpaPsk;
            }

            // Open needs no key-management bits and no Privacy flag. Privacy alone falls to the
            // final return.
            if (combined == 0 && !flags.HasFlag(NmApFlags.Privacy))
            {
                return WifiSecurity.Open;
            }

            // Protected network NetworkManager reports no cipher detail for:
            // treated as a passphrase network
            return WifiSecurity.WpaPsk;
        }

        /// <summary>
        /// Lists visible networks for one adapter, with one entry per SSID marked active and saved.
        /// An unknown adapter gives an empty list.
        /// </summary>
        public override async Task<IList<WifiNetworkInfo>> ScanWifiNetworks(string? adapterId, bool forceRescan)
        {
            var result = new List<WifiNetworkInfo>();
            var adapter = await ResolveWifiAdapter(adapterId);
            if (adapter == null)
            {
                return result;
            }

            var wireless = dbusSystemConnection.CreateProxy<IWireless>("org.freedesktop.NetworkManager", adapter.Device.ObjectPath);

            // A rescan waits up to six seconds for fresh results. Without it, the cached access
            // point list is read as is.
            if (forceRescan)
            {
                await RequestScanAndWait(wireless);
            }

            // Saved means a managed profile exists for the SSID; profiles created by other tools
            // do not count.
            var savedSsids = await GetSavedWifiSsids();

            // When the active access point cannot be read, it stays null and no entry is marked
            // active.
            string? activeSsid = null;
            try
            {
                var activeAccessPointPath = await wireless.GetActiveAccessPointAsync();
                if (activeAccessPointPath != null && activeAccessPointPath.ObjectPath.ToString() != "/")
                {
                    var activeAccessPoint = dbusSystemConnection.CreateProxy<IAccessPoint>("org.freedesktop.NetworkManager", activeAccessPointPath.ObjectPath);
                    activeSsid = DecodeSsid(await activeAccessPoint.GetSsidAsync());
                }
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to read the active access point");
            }

            var accessPoints = await wireless.GetAllAccessPointsAsync();
            // Keys are exact SSIDs, so names that differ only in case stay separate entries.
            var bySsid = new Dictionary<string, WifiNetworkInfo>(StringComparer.Ordinal);
            foreach (var accessPointPath in accessPoints)
            {
                try
                {
                    var accessPoint = dbusSystemConnection.CreateProxy<IAccessPoint>("org.freedesktop.NetworkManager", accessPointPath.ObjectPath);
                    var ssid = DecodeSsid(await accessPoint.GetSsidAsync());
                    // Access points with an empty decoded SSID are skipped, so hidden networks are
                    // not listed.
                    if (string.IsNullOrEmpty(ssid))
                    {
                        continue;
                    }

                    var info = new WifiNetworkInfo
                    {
                        Ssid = ssid,
                        Strength = await accessPoint.GetStrengthAsync(),
                        Security = ClassifySecurity(
                            (NmApFlags)await accessPoint.GetFlagsAsync(),
                            (NmApSecurityFlags)await accessPoint.GetWpaFlagsAsync(),
                            (NmApSecurityFlags)await accessPoint.GetRsnFlagsAsync()),
                        Active = string.Equals(ssid, activeSsid, StringComparison.Ordinal),
                        Saved = savedSsids.Contains(ssid),
                    };

                    // Repeaters announce the same SSID per band: keep the strongest only
                    if (bySsid.TryGetValue(ssid, out var existing) && existing.Strength >= info.Strength)
                    {
                        continue;
                    }

                    // At equal strength the first access point seen is kept. Example: MyNet at 40
                    // and then 70 ends with 70.
                    bySsid[ssid] = info;
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Skipping access point {AccessPointPath}", accessPointPath.ObjectPath);
                }
            }

            // The active network comes first, then stronger signal, then name ignoring case.
            return bySsid.Values
                .OrderByDescending(x => x.Active)
                .ThenByDescending(x => x.Strength)
                .ThenBy(x => x.Ssid, StringComparer.OrdinalIgnoreCase)
                .ToList();
        }

        /// <summary>
        /// Trigger a scan and wait for its result before the cached list is read
        /// </summary>
        private async Task RequestScanAndWait(IWireless wireless)
        {
            // LastScan changes when NetworkManager finishes a scan. The value before the request
            // is the baseline.
            long previousScan;
            try
            {
                previousScan = await wireless.GetLastScanAsync();
            }
            catch
            {
                // When LastScan cannot be read the baseline is -1, so any later successful read
                // differs and the wait ends after the first 500 ms poll.
                previousScan = -1;
            }

            try
            {
                await wireless.RequestScanAsync(new Dictionary<string, object>());
            }
            catch (Exception ex)
            {
                // Some drivers reject user scans; the cached results are used instead
                log.LogDebug(ex, "Scan request rejected, using the cached access point list");
                return;
            }

            // Polls every 500 ms for up to six seconds, about twelve polls. The loop ends early
            // when LastScan changes or cannot be read.
            var deadline = DateTime.UtcNow + WifiScanTimeout;
            while (DateTime.UtcNow < deadline)
            {
                await Task.Delay(500);
                try
                {
                    if (await wireless.GetLastScanAsync() != previousScan)
                    {
                        return;
                    }
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Unable to read LastScan while waiting for scan results");
                    return;
                }
            }

            log.LogDebug("Timed out waiting for scan results, using whatever is cached");
        }

        /// <summary>
        /// The id is the prefix followed by the SSID as typed, with no escaping.
        /// </summary>
        private static string BuildWifiProfileId(string ssid)
        {
            return WifiProfilePrefix + ssid;
        }

        /// <summary>
        /// SSIDs with a JalneTec-managed connection profile
        /// </summary>
        private async Task<HashSet<string>> GetSavedWifiSsids()
        {
            var result = new HashSet<string>(StringComparer.Ordinal);
            // The handler returns false, so every managed profile is visited.
            await ForEachWifiProfile((_, ssid) =>
            {
                result.Add(ssid);
                return Task.FromResult(false);
            });

            return result;
        }

        /// <summary>
        /// Enumerate the JalneTec-managed Wi-Fi profiles (id = jalnetec-wifi-{SSID}).
        /// The handler returns TRUE to stop enumeration.
        /// </summary>
        private async Task ForEachWifiProfile(Func<IConnection, string, Task<bool>> handler)
        {
            // Reads the settings of every stored profile and calls the handler only for ids that
            // start with the prefix.
            foreach (var networkPath in await dbusSystemConnection.CreateProxy<ISettings>("org.freedesktop.NetworkManager", "/org/freedesktop/NetworkManager/Settings").ListConnectionsAsync())
            {
                try
                {
                    var connectionProxy = dbusSystemConnection.CreateProxy<IConnection>("org.freedesktop.NetworkManager", networkPath.ObjectPath);
                    var settings = await connectionProxy.GetSettingsAsync();
                    if (!settings.TryGetValue("connection", out var connectionData))
                    {
                        continue;
                    }

                    // A missing or null id becomes empty, which fails the prefix test.
                    var id = connectionData.TryGetValue("id", out var idValue) ? (idValue?.ToString() ?? string.Empty) : string.Empty;
                    if (!id.StartsWith(WifiProfilePrefix, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    // The SSID comes from the profile id, not from the ssid bytes, so a profile
                    // renamed elsewhere is no longer seen.
                    var ssid = id.Substring(WifiProfilePrefix.Length);
                    // A true result stops enumeration, so the handler decides whether only the
                    // first match is used.
                    if (await handler(connectionProxy, ssid))
                    {
                        break;
                    }
                }
                catch (Exception ex)
                {
                    // A profile that cannot be read, or a handler that throws, is logged and
                    // skipped, and enumeration continues.
                    log.LogDebug(ex, "Skipping connection profile {ConnectionPath}", networkPath.ObjectPath);
                }
            }
        }

        /// <summary>
        /// Reuses or creates the managed profile for the SSID, activates it on the chosen adapter,
        /// and waits for association. A profile that failed is removed so it is not retried. The
        /// result is true only when the adapter ends up on the requested SSID.
        /// </summary>
        public override async Task<bool> ConnectWifi(WifiConnectRequest request)
        {
            if (dbusNetworkManager == null)
            {
                throw new ArgumentNullException();
            }

            // A blank SSID throws ArgumentException before any D-Bus work.
            if (string.IsNullOrWhiteSpace(request.Ssid))
            {
                throw new ArgumentException("An SSID is required", nameof(request));
            }

            // With an adapter id the matching MAC is required; otherwise the USB-first choice of
            // ResolveWifiAdapter applies.
            var adapter = await ResolveWifiAdapter(request.AdapterId);
            if (adapter == null)
            {
                throw new ArgumentException("No Wi-Fi adapter available");
            }

            log.LogInformation("Connecting {Interface} to {Ssid}", adapter.InterfaceName, request.Ssid);

            // An existing profile for the same SSID is reused, so the matching
            // dongle always gets the stored profile instead of a duplicate
            IConnection? existingProfile = null;
            // The first managed profile whose SSID matches exactly, with case counted, is reused,
            // and enumeration stops there.
            await ForEachWifiProfile((connection, ssid) =>
            {
                if (string.Equals(ssid, request.Ssid, StringComparison.Ordinal))
                {
                    existingProfile = connection;
                    return Task.FromResult(true);
                }

                return Task.FromResult(false);
            });

            // These flags decide the cleanup. A profile created in this call is removed on any
            // failure; an existing profile is removed only when its passphrase was replaced and
            // association failed.
            bool createdProfile = false;
            bool replacedPassphrase = false;
            IConnection? createdProfilePath = null;
            try
            {
                if (existingProfile != null)
                {
                    // Without a typed password, the existing profile keeps its stored passphrase.
                    var settings = await existingProfile.GetSettingsAsync();
                    bool changed = false;

                    // A passphrase typed for this SSID replaces the stored one
                    // (password correction, key management change)
                    if (!string.IsNullOrEmpty(request.Password))
                    {
                        // The whole security section is replaced, so key management is chosen
                        // again from the current scan.
                        settings["802-11-wireless-security"] = BuildWifiSecuritySettings(
                            await ResolveKeyManagement(adapter, request.Ssid), request.Password!);
                        changed = true;
                        replacedPassphrase = true;
                    }

                    // A NetworkManager rewrite may have added an interface
                    // binding to the profile; a binding to another adapter's
                    // name would keep the new dongle from matching it, so it
                    // is removed
                    changed |= RemoveInterfaceBinding(settings);
                    if (changed)
                    {
                        await existingProfile.UpdateAsync(settings);
                    }

                    var existingConnectionProxy = dbusSystemConnection.CreateProxy<IDevice>("org.freedesktop.NetworkManager", existingProfile.ObjectPath);
                    await dbusNetworkManager.ActivateConnectionAsync(existingConnectionProxy, adapter.Device, new RootDevice());
                }
                else
                {
                    var settings = await BuildWifiProfile(adapter, request);
                    var settingsProxy = dbusSystemConnection.CreateProxy<ISettings>("org.freedesktop.NetworkManager", "/org/freedesktop/NetworkManager/Settings");
                    // AddConnection saves the profile. From here on a failure must delete it,
                    // which the flags arrange.
                    var profilePath = await settingsProxy.AddConnectionAsync(settings);
                    createdProfile = true;
                    createdProfilePath = profilePath;

                    // Runs before activation, so the saved profile is not tied to this adapter's
                    // name.
                    await StripInterfaceBindingIfPresent(profilePath.ObjectPath);

                    var connectionProxy = dbusSystemConnection.CreateProxy<IDevice>("org.freedesktop.NetworkManager", profilePath.ObjectPath);
                    await dbusNetworkManager.ActivateConnectionAsync(connectionProxy, adapter.Device, new RootDevice());
                }

                // Waits up to 30 seconds for the adapter to be activated on this SSID.
                bool connected = await WaitForWifiAssociation(adapter.Device, request.Ssid);

                // A profile that cannot associate (wrong passphrase, network
                // gone before activation) is removed: otherwise the ranked
                // activation would keep trying it after every reboot
                if (!connected)
                {
                    if (createdProfile && createdProfilePath != null)
                    {
                        // Only a profile created in this call is deleted; an existing profile with
                        // an unchanged passphrase is kept.
                        await DeleteProfileQuietly(createdProfilePath.ObjectPath);
                    }
                    else if (replacedPassphrase && existingProfile != null)
                    {
                        // A changed passphrase is on disk but unproven, and
                        // the previous one is gone with it: the known network
                        // entry goes too, so the next activation cannot keep
                        // rejecting itself against the same wrong credentials
                        log.LogWarning("Removing {Ssid}: the new passphrase failed and the previous one cannot be restored", request.Ssid);
                        await DeleteProfileQuietly(existingProfile.ObjectPath);
                    }
                }

                log.LogInformation("Connection to {Ssid} {Result}", request.Ssid, connected ? "succeeded" : "failed");
                return connected;
            }
            catch (Exception)
            {
                // A profile added ahead of a DBus failure must not linger
                if (createdProfile && createdProfilePath != null)
                {
                    await DeleteProfileQuietly(createdProfilePath.ObjectPath);
                }
                // The original exception is rethrown after cleanup, so callers see the D-Bus
                // error.
                throw;
            }
        }

        /// <summary>
        /// Deletes a profile and logs any error at debug level instead of throwing. It is used on
        /// cleanup paths that must not hide the main result.
        /// </summary>
        private async Task DeleteProfileQuietly(ObjectPath path)
        {
            try
            {
                await dbusSystemConnection.CreateProxy<IConnection>("org.freedesktop.NetworkManager", path).DeleteAsync();
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to remove the connection profile at {ConnectionPath}", path);
            }
        }

        /// <summary>
        /// WPA3-only networks need SAE key management; any other security,
        /// or an unknown network, keeps WPA-PSK
        /// </summary>
        private async Task<string> ResolveKeyManagement(AdapterDevice adapter, string ssid)
        {
            try
            {
                var wireless = dbusSystemConnection.CreateProxy<IWireless>("org.freedesktop.NetworkManager", adapter.Device.ObjectPath);
                // Only the first visible access point with the SSID is classified; the break after
                // it skips the rest.
                foreach (var accessPointPath in await wireless.GetAllAccessPointsAsync())
                {
                    var accessPoint = dbusSystemConnection.CreateProxy<IAccessPoint>("org.freedesktop.NetworkManager", accessPointPath.ObjectPath);
                    if (!string.Equals(DecodeSsid(await accessPoint.GetSsidAsync()), ssid, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    var security = ClassifySecurity(
                        (NmApFlags)await accessPoint.GetFlagsAsync(),
                        (NmApSecurityFlags)await accessPoint.GetWpaFlagsAsync(),
                        (NmApSecurityFlags)await accessPoint.GetRsnFlagsAsync());
                    if (security == WifiSecurity.Wpa3Sae)
                    {
                        return wpa3KeyManagement;
                    }

                    // Open, PSK and enterprise all end here and give wpa-psk, as does an SSID that
                    // is not visible.
                    break;
                }
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to determine the security type for {Ssid}, assuming WPA-PSK", ssid);
            }

            return wpa2KeyManagement;
        }

        /// <summary>
        /// Values written as key-mgmt: wpa-psk for WPA and WPA2 passphrases, sae for WPA3-only
        /// networks.
        /// </summary>
        private const string wpa2KeyManagement = "wpa-psk";
        private const string wpa3KeyManagement = "sae";

        /// <summary>
        /// Removes the interface binding (interface-name binds a profile to
        /// one adapter) from the settings. Returns TRUE when a binding was
        /// present.
        /// </summary>
        private static bool RemoveInterfaceBinding(IDictionary<string, IDictionary<string, object>> settings)
        {
            if (!settings.TryGetValue("connection", out var connectionData))
            {
                return false;
            }

            // A binding with an empty or null value counts as absent and is left alone.
            if (!connectionData.TryGetValue("interface-name", out var value) || string.IsNullOrEmpty(value?.ToString()))
            {
                return false;
            }

            connectionData.Remove("interface-name");
            return true;
        }

        /// <summary>
        /// Re-reads a just-added profile and saves it again only when a binding is present. Errors
        /// are logged and the connect continues.
        /// </summary>
        private async Task StripInterfaceBindingIfPresent(ObjectPath path)
        {
            try
            {
                var connectionProxy = dbusSystemConnection.CreateProxy<IConnection>("org.freedesktop.NetworkManager", path);
                var settings = await connectionProxy.GetSettingsAsync();
                if (RemoveInterfaceBinding(settings))
                {
                    log.LogDebug("Removing the interface binding NetworkManager added to {ConnectionPath}", path);
                    await connectionProxy.UpdateAsync(settings);
                }
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to check the interface binding on {ConnectionPath}", path);
            }
        }

        /// <summary>
        /// The passphrase is stored in the profile as psk; no other security fields are set.
        /// </summary>
        private static IDictionary<string, object> BuildWifiSecuritySettings(string keyManagement, string password)
        {
            return new Dictionary<string, object>
            {
                { "key-mgmt", keyManagement },
                { "psk", password },
            };
        }

        private async Task<IDictionary<string, IDictionary<string, object>>> BuildWifiProfile(AdapterDevice adapter, WifiConnectRequest request)
        {
            // The ssid key takes raw bytes, so the text is UTF-8 encoded; DecodeSsid reverses this
            // for scans.
            var ssidSettings = new Dictionary<string, object>
            {
                { "ssid", System.Text.Encoding.UTF8.GetBytes(request.Ssid) },
                { "mode", "infrastructure" },
            };
            // The hidden flag is only added when the request asks for it.
            if (request.Hidden)
            {
                ssidSettings["hidden"] = true;
            }

            // No interface-name is set, so the profile is not tied to the adapter it was created
            // on. With autoconnect, NetworkManager may bring it up on its own later.
            var settings = new Dictionary<string, IDictionary<string, object>>
            {
                {
                    "connection", new Dictionary<string, object>
                    {
                        { "id", BuildWifiProfileId(request.Ssid) },
                        { "type", "802-11-wireless" },
                        { "autoconnect", true },
                    }
                },
                { "802-11-wireless", ssidSettings },
                {
                    "ipv4", new Dictionary<string, object>
                    {
                        { "method", "auto" },
                    }
                },
                {
                    "ipv6", new Dictionary<string, object>
                    {
                        { "method", "auto" },
                    }
                },
            };

            // Without a password no security section is added, which gives an open-network
            // profile.
            if (!string.IsNullOrEmpty(request.Password))
            {
                settings["802-11-wireless-security"] = BuildWifiSecuritySettings(
                    await ResolveKeyManagement(adapter, request.Ssid), request.Password!);
            }

            return settings;
        }

        private async Task<bool> WaitForWifiAssociation(IDevice device, string ssid)
        {
            var wireless = dbusSystemConnection.CreateProxy<IWireless>("org.freedesktop.NetworkManager", device.ObjectPath);
            // Polls every 500 ms for up to 30 seconds, about sixty polls.
            var deadline = DateTime.UtcNow + WifiConnectTimeout;
            while (DateTime.UtcNow < deadline)
            {
                await Task.Delay(500);

                DeviceState state;
                try
                {
                    state = (DeviceState)await device.GetStateAsync();
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Unable to read the device state while connecting");
                    // An unreadable state keeps polling until the deadline.
                    continue;
                }

                // Activated on another SSID is not success. The loop keeps waiting, and the
                // deadline may end it as false.
                if (state == DeviceState.Activated)
                {
                    // Back on the previous network after a failed activation:
                    // the active access point has to be the requested SSID
                    try
                    {
                        var activeAccessPointPath = await wireless.GetActiveAccessPointAsync();
                        if (activeAccessPointPath != null && activeAccessPointPath.ObjectPath.ToString() != "/")
                        {
                            var activeAccessPoint = dbusSystemConnection.CreateProxy<IAccessPoint>("org.freedesktop.NetworkManager", activeAccessPointPath.ObjectPath);
                            if (string.Equals(DecodeSsid(await activeAccessPoint.GetSsidAsync()), ssid, StringComparison.Ordinal))
                            {
                                return true;
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        log.LogDebug(ex, "Unable to confirm the associated SSID");
                    }
                }

                // Failed ends the wait at once, without using the rest of the timeout.
                if (state == DeviceState.Failed)
                {
                    log.LogWarning("Association with {Ssid} failed", ssid);
                    return false;
                }
            }

            log.LogWarning("Timed out associating with {Ssid}", ssid);
            return false;
        }

        /// <summary>
        /// Deletes the managed profile for the SSID. It returns true when one was deleted and false
        /// for an unknown SSID.
        /// </summary>
        public override async Task<bool> ForgetWifiNetwork(string ssid)
        {
            if (string.IsNullOrWhiteSpace(ssid))
            {
                throw new ArgumentException("An SSID is required", nameof(ssid));
            }

            bool removed = false;
            // The match is exact and counts case, like ConnectWifi.
            await ForEachWifiProfile(async (connection, profileSsid) =>
            {
                if (!string.Equals(profileSsid, ssid, StringComparison.Ordinal))
                {
                    return false;
                }

                log.LogInformation("Forgetting Wi-Fi network {Ssid}", ssid);
                // A DeleteAsync error is caught by ForEachWifiProfile and logged. removed then
                // stays false and enumeration continues with later profiles.
                await connection.DeleteAsync();
                removed = true;
                return true; // Only for the named connection
            });

            return removed;
        }

        /// <summary>
        /// Applies IPv4 settings and the route metric to the adapter whose permanent MAC matches,
        /// ignoring case. Validation runs before any lookup, so bad input throws without touching
        /// NetworkManager.
        /// </summary>
        public override async Task SetAdapterIpv4(string adapterId, bool useDhcp, string address, int netmaskLength, string? gateway, int? routeMetric)
        {
            if (dbusNetworkManager == null)
            {
                throw new ArgumentNullException();
            }

            if (!useDhcp)
            {
                ValidateIpv4Settings(address, netmaskLength, gateway);
            }

            // The route metric is checked in both modes, since it is written either way.
            ValidateRouteMetric(routeMetric);

            var adapters = await EnumerateAdapterDevices();
            var adapter = adapters.FirstOrDefault(x => string.Equals(x.PermanentMac, adapterId, StringComparison.OrdinalIgnoreCase));
            if (adapter == null)
            {
                throw new ArgumentException("Adapter not found", nameof(adapterId));
            }

            log.LogWarning("Applying IPv4 settings to {Interface}: DHCP {UseDhcp} {Address}/{Prefix} gw {Gateway} route metric {RouteMetric}",
                adapter.InterfaceName, useDhcp, address, netmaskLength, gateway, routeMetric?.ToString() ?? "auto");
            // Unlike ApplyProposedNetworkSettings, the route metric is always written here; null
            // becomes -1, automatic.
            await SetIpv4OnDevice(adapter.Device, useDhcp, address, netmaskLength, gateway, routeMetric, updateRouteMetric: true);
        }

        /// <summary>
        /// Find a JalneTec-managed connection profile by its id
        /// </summary>
        private async Task<IConnection?> FindProfileById(string profileId)
        {
            // Returns the first stored profile whose id matches exactly. Profile ids are not
            // unique, so any later profile with the same id is not returned.
            foreach (var networkPath in await dbusSystemConnection.CreateProxy<ISettings>("org.freedesktop.NetworkManager", "/org/freedesktop/NetworkManager/Settings").ListConnectionsAsync())
            {
                try
                {
                    var connectionProxy = dbusSystemConnection.CreateProxy<IConnection>("org.freedesktop.NetworkManager", networkPath.ObjectPath);
                    var settings = await connectionProxy.GetSettingsAsync();
                    if (settings.TryGetValue("connection", out var connectionData)
                        && connectionData.TryGetValue("id", out var idValue)
                        && string.Equals(idValue?.ToString(), profileId, StringComparison.Ordinal))
                    {
                        return connectionProxy;
                    }
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Skipping connection profile {ConnectionPath}", networkPath.ObjectPath);
                }
            }

            return null;
        }

        /// <summary>
        /// The id and uuid of the profile active on a device
        /// </summary>
        private async Task<(string Id, string Uuid)?> GetActiveProfileIdentity(IDevice device)
        {
            // Returns null when nothing is active or reading fails, and callers treat both cases
            // as no profile.
            try
            {
                var activeConnectionPath = await device.GetActiveConnectionAsync();
                if (activeConnectionPath == null || activeConnectionPath.ObjectPath.ToString() == "/")
                {
                    return null;
                }

                var activeProxy = dbusSystemConnection.CreateProxy<IActive>("org.freedesktop.NetworkManager", activeConnectionPath.ObjectPath);
                // A null id or uuid becomes an empty string.
                var id = await activeProxy.GetIdAsync() ?? string.Empty;
                var uuid = await activeProxy.GetUuidAsync() ?? string.Empty;
                return (id, uuid);
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to read the active profile of {DevicePath}", device.ObjectPath);
                return null;
            }
        }

        /// <summary>
        /// The passthrough is recognised by profile id only.
        /// </summary>
        private async Task<bool> IsPassthroughActiveOnDevice(IDevice device)
        {
            var identity = await GetActiveProfileIdentity(device);
            return identity.HasValue && string.Equals(identity.Value.Id, PassthroughProfileId, StringComparison.Ordinal);
        }

        /// <summary>
        /// The address the device currently holds; the passthrough profile is
        /// addressed inside the same subnet, so the profile is never built
        /// without one
        /// </summary>
        private async Task<(string Address, int NetmaskLength)> GetDeviceIpv4Lease(IDevice device)
        {
            var config = await device.GetIp4ConfigAsync();
            if (config != null && config.ObjectPath.ToString() != "/")
            {
                // Only the first address is used, the same one GetNetworkSettings reports.
                var addressData = (await config.GetAddressDataAsync()).FirstOrDefault();
                if (addressData != null
                    && addressData.TryGetValue("address", out var address)
                    && addressData.TryGetValue("prefix", out var prefix))
                {
                    var addressText = (string)address;
                    var netmaskLength = (int)(uint)prefix;
                    // An empty address or a prefix of 0 counts as no lease.
                    if (!string.IsNullOrEmpty(addressText) && netmaskLength > 0)
                    {
                        return (addressText, netmaskLength);
                    }
                }
            }

            // Throwing here stops activation or resume before any profile is added.
            throw new InvalidOperationException("The wired adapter has no IP address, so there is nothing for the passthrough to build on");
        }

        /// <summary>
        /// A static profile for the wired adapter that holds the device's
        /// current address and points the default route at the helper
        /// </summary>
        private static IDictionary<string, IDictionary<string, object>> BuildPassthroughProfile(string interfaceName, string address, int netmaskLength, string helperAddress)
        {
            var ipv4 = new Dictionary<string, object>();
            ApplyIpv4ToProfile(ipv4, false, address, netmaskLength, helperAddress);

            // interface-name ties the marker to the wired adapter. With autoconnect false,
            // NetworkManager never picks it by itself, so after a reboot it only comes back
            // through ResumePassthroughSession.
            return new Dictionary<string, IDictionary<string, object>>
            {
                {
                    "connection", new Dictionary<string, object>
                    {
                        { "id", PassthroughProfileId },
                        { "type", "802-3-ethernet" },
                        { "interface-name", interfaceName },
                        { "autoconnect", false },
                    }
                },
                { "ipv4", ipv4 },
                {
                    "ipv6", new Dictionary<string, object>
                    {
                        { "method", "auto" },
                    }
                },
            };
        }

        /// <summary>
        /// Remove any earlier passthrough profile and activate a fresh static
        /// profile on the given device
        /// </summary>
        private async Task ActivatePassthroughProfile(IDevice device, string address, int netmaskLength, string helperAddress)
        {
            if (dbusNetworkManager == null)
            {
                throw new ArgumentNullException();
            }

            var interfaceName = await device.GetInterfaceAsync();
            // Deleting first stops a new marker from sitting next to an older one with the same
            // id.
            await RemovePassthroughProfile();

            var settings = BuildPassthroughProfile(interfaceName, address, netmaskLength, helperAddress);
            log.LogInformation("Adding the {ProfileId} profile for {Interface}: {Address}/{Prefix} via {Helper}",
                PassthroughProfileId, interfaceName, address, netmaskLength, helperAddress);
            var settingsProxy = dbusSystemConnection.CreateProxy<ISettings>("org.freedesktop.NetworkManager", "/org/freedesktop/NetworkManager/Settings");
            // The profile is saved and then activated on the given device, which replaces the
            // profile the device carried.
            var profilePath = await settingsProxy.AddConnectionAsync(settings);
            var connectionProxy = dbusSystemConnection.CreateProxy<IDevice>("org.freedesktop.NetworkManager", profilePath.ObjectPath);
            await dbusNetworkManager.ActivateConnectionAsync(connectionProxy, device, new RootDevice());
        }

        /// <summary>
        /// Delete the passthrough profile if it is present; returns TRUE when
        /// a leftover was removed
        /// </summary>
        private async Task<bool> RemovePassthroughProfile()
        {
            // Only the first profile with the marker id is deleted.
            var profile = await FindProfileById(PassthroughProfileId);
            if (profile == null)
            {
                return false;
            }

            log.LogInformation("Removing the {ProfileId} profile", PassthroughProfileId);
            await profile.DeleteAsync();
            return true;
        }

        /// <summary>
        /// Switch off a passthrough that runs as a NetworkManager profile:
        /// when the passthrough profile is the one carrying the device, the
        /// original profile is re-activated on the same adapter (when it can
        /// be found), then the marker profile is deleted
        /// </summary>
        private async Task DeactivatePassthroughProfile(string? originalProfileUuid)
        {
            var profile = await FindProfileById(PassthroughProfileId);
            if (profile == null)
            {
                return;
            }

            // The original profile is only reactivated while the marker carries the wired adapter;
            // otherwise the marker is just deleted.
            var device = await GetPrimaryEthernetDevice();
            if (device != null
                && dbusNetworkManager != null
                && await IsPassthroughActiveOnDevice(device))
            {
                try
                {
                    // The recorded uuid comes first, then the first other available profile.
                    var original = await FindOriginalProfile(device, originalProfileUuid);
                    if (original != null)
                    {
                        log.LogInformation("Re-activating the original profile at {ConnectionPath}", original.ObjectPath);
                        var originalConnectionProxy = dbusSystemConnection.CreateProxy<IDevice>("org.freedesktop.NetworkManager", original.ObjectPath);
                        await dbusNetworkManager.ActivateConnectionAsync(originalConnectionProxy, device, new RootDevice());
                    }
                    else
                    {
                        log.LogWarning("No original wired profile found to re-activate; relying on autoconnect once {ProfileId} is gone", PassthroughProfileId);
                    }
                }
                catch (Exception ex)
                {
                    // A failed reactivation does not stop the delete. If the delete itself throws,
                    // the revert loop counts that as a failed network restore.
                    log.LogWarning(ex, "Unable to re-activate the original profile ({Message}); deleting {ProfileId} anyway", ex.Message, PassthroughProfileId);
                }
            }

            log.LogInformation("Removing the {ProfileId} profile", PassthroughProfileId);
            // With the marker gone, NetworkManager's autoconnect can bring up a normal profile
            // when no original was activated.
            await profile.DeleteAsync();
        }

        /// <summary>
        /// The system-owned wired profile to fall back to: the recorded uuid
        /// when it still exists, otherwise the first available profile of the
        /// device other than the marker
        /// </summary>
        private async Task<IConnection?> FindOriginalProfile(IDevice device, string? originalProfileUuid)
        {
            var settingsProxy = dbusSystemConnection.CreateProxy<ISettings>("org.freedesktop.NetworkManager", "/org/freedesktop/NetworkManager/Settings");

            // The recorded uuid is tried first. A path of "/" or an exception means that profile
            // is gone.
            if (!string.IsNullOrEmpty(originalProfileUuid))
            {
                try
                {
                    var byUuid = await settingsProxy.GetConnectionByUuidAsync(originalProfileUuid);
                    if (byUuid != null && byUuid.ObjectPath.ToString() != "/")
                    {
                        return dbusSystemConnection.CreateProxy<IConnection>("org.freedesktop.NetworkManager", byUuid.ObjectPath);
                    }
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "The recorded original profile {Uuid} no longer exists", originalProfileUuid);
                }
            }

            // Fallback: the profile the adapter would use on its own
            try
            {
                // The fallback is the first profile NetworkManager lists as available for the
                // device, skipping the marker; that list's order decides when there are several.
                foreach (var availablePath in await device.GetAvailableConnectionsAsync())
                {
                    var connectionProxy = dbusSystemConnection.CreateProxy<IConnection>("org.freedesktop.NetworkManager", availablePath.ObjectPath);
                    var settings = await connectionProxy.GetSettingsAsync();
                    if (settings.TryGetValue("connection", out var connectionData)
                        && connectionData.TryGetValue("id", out var idValue)
                        && string.Equals(idValue?.ToString(), PassthroughProfileId, StringComparison.Ordinal))
                    {
                        continue;
                    }

                    return connectionProxy;
                }
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Unable to list the profiles available to {DevicePath}", device.ObjectPath);
            }

            return null;
        }

        /// <summary>
        /// Wait until the wired adapter carries a profile other than the
        /// passthrough one again
        /// </summary>
        private async Task WaitForNonPassthroughProfile(IDevice device)
        {
            // Polls every 500 ms for up to 15 seconds. A moment with no active profile keeps
            // waiting, and only a different profile ends the wait.
            var deadline = DateTime.UtcNow + PassthroughProfileSettleTimeout;
            while (DateTime.UtcNow < deadline)
            {
                var identity = await GetActiveProfileIdentity(device);
                // On timeout only a warning is logged, so SetIpv4OnDevice may then find no active
                // connection and throw.
                if (identity.HasValue && !string.Equals(identity.Value.Id, PassthroughProfileId, StringComparison.Ordinal))
                {
                    return;
                }

                await Task.Delay(500);
            }

            log.LogWarning("The wired adapter has not settled onto a normal profile; continuing anyway");
        }

        /// <summary>
        /// Applies IPv4 settings to the wired port. It is only used to restore settings recorded by
        /// an in-place passthrough.
        /// </summary>
        private async Task SetEthernetIpv4(bool useDhcp, string address, int netmaskLength, string? gateway)
        {
            if (dbusNetworkManager == null)
            {
                throw new ArgumentNullException();
            }

            var device = await GetPrimaryEthernetDevice();
            if (device == null)
            {
                throw new ArgumentException("Device not found");
            }

            // The route metric is left as it was.
            await SetIpv4OnDevice(device, useDhcp, address, netmaskLength, gateway, updateRouteMetric: false);
        }

        /// <summary>
        /// The file's presence marks a passthrough in force or not yet fully reverted. It is
        /// written before the network changes and deleted only after a complete revert.
        /// </summary>
        private static string PassthroughStateFile => Path.Combine(ApplicationPaths.DataFolder, "internet-passthrough.json");

        /// <summary>
        /// A missing file gives null. Unreadable or corrupt content is logged and also gives null,
        /// so a broken file looks like no passthrough at start-up.
        /// </summary>
        private InternetPassthroughState? ReadPassthroughState()
        {
            try
            {
                if (!File.Exists(PassthroughStateFile))
                {
                    return null;
                }

                return Newtonsoft.Json.JsonConvert.DeserializeObject<InternetPassthroughState>(File.ReadAllText(PassthroughStateFile));
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to read passthrough state: {Message}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Builds the status from several sources in turn, each failure absorbed: the state file,
        /// the host-config proxy, a helper probe, an API ping, and the VPN state.
        /// </summary>
        public override async Task<InternetPassthroughStatus> GetInternetPassthroughStatus()
        {
            var status = new InternetPassthroughStatus { Supported = true };

            // The state file supplies helper details even when no proxy is set, for example after
            // an incomplete revert.
            var state = ReadPassthroughState();
            if (state != null)
            {
                status.HelperAddress = state.HelperAddress;
                status.HelperPort = state.HelperPort;
                status.ActivatedUtc = state.ActivatedUtc;
            }

            try
            {
                var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
                var supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
                var response = await httpClient.GetAsync(supervisorAddress + "/v1/device/host-config?apikey=" + supervisorApiKey);
                response.EnsureSuccessStatusCode();
                // Active follows the proxy actually set in host-config, not the state file.
                var proxy = Newtonsoft.Json.JsonConvert.DeserializeObject<BalenaHostConfig>(await response.Content.ReadAsStringAsync())?.Network?.Proxy;
                if (!string.IsNullOrEmpty(proxy?.Ip))
                {
                    status.Active = true;
                    status.HelperAddress = proxy.Ip;
                    // The host-config proxy overrides the helper details from the file; a missing
                    // port becomes 0.
                    status.HelperPort = (int)proxy.Port.GetValueOrDefault();
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to read host-config for passthrough status: {Message}", ex.Message);
            }

            // The helper is only probed with an address and a positive port, and the probe takes
            // up to three seconds.
            if (!string.IsNullOrEmpty(status.HelperAddress) && status.HelperPort > 0)
            {
                status.HelperReachable = await ProbePassthroughHelper(status.HelperAddress, status.HelperPort);
            }

            try
            {
                // A separate client with an 8-second timeout keeps an offline device from waiting
                // on the shared client's timeout; any error counts as unreachable.
                using var probeClient = HttpClientHelper.CreateClient(TimeSpan.FromSeconds(8));
                var pingResponse = await probeClient.GetAsync(ApiUrl + "/ping");
                status.InternetReachable = pingResponse.IsSuccessStatusCode;
            }
            catch
            {
                // Not reachable
            }

            try
            {
                // GetHostInfo makes several supervisor requests and may update the licence and
                // environment from tags as a side effect.
                var hostInfo = await GetHostInfo();
                status.VpnConnected = hostInfo.VpnConnected;
            }
            catch
            {
                // VPN state unknown
            }

            // A connected VPN means the internet is reachable
            if (status.VpnConnected)
            {
                status.InternetReachable = true;
            }

            // AlreadyOnline means the internet is reachable without a passthrough. Example: VPN
            // connected and no proxy set gives true.
            status.AlreadyOnline = !status.Active && status.InternetReachable;
            return status;
        }

        /// <summary>
        /// Checks the helper, records the state, and returns. The profile and the proxy are applied
        /// two seconds later on a background task, so success of this call only means the work was
        /// scheduled.
        /// </summary>
        public override async Task ActivateInternetPassthrough(string helperAddress, int helperPort, string? login, string? password)
        {
            // A host name or malformed text throws FormatException before anything else runs. The
            // normalized text form is what gets stored.
            var helperIp = System.Net.IPAddress.Parse(helperAddress);

            if (helperPort < 1 || helperPort > 65535)
            {
                throw new ArgumentOutOfRangeException(nameof(helperPort));
            }

            // The helper must accept a TCP connection within three seconds before anything
            // changes.
            if (!await ProbePassthroughHelper(helperAddress, helperPort))
            {
                throw new InvalidOperationException($"No Internet Passthrough helper is reachable at {helperAddress}:{helperPort}");
            }

            // A state with a ProfileName is reused, so a repeated activation keeps the earlier
            // original profile uuid.
            var state = ReadPassthroughState();

            // A state without a profile belongs to the in-place passthrough of
            // an earlier build; it is undone before the profile approach takes over
            if (state != null && string.IsNullOrEmpty(state.ProfileName))
            {
                log.LogWarning("Reverting an in-place Internet Passthrough from an earlier build before re-activating");
                await RestoreLegacyPassthroughSettings(state);
                state = null;
            }

            state ??= new InternetPassthroughState();

            var device = await GetPrimaryEthernetDevice();
            if (device == null)
            {
                throw new InvalidOperationException("No wired adapter found");
            }

            // The profile approach needs the device's own address: a statically
            // addressed wired adapter would otherwise lose it when the passthrough
            // profile is activated
            var (lease, leaseNetmask) = await GetDeviceIpv4Lease(device);
            // Read before the marker goes up, so it names the profile to return to.
            var originalProfile = await GetActiveProfileIdentity(device);

            state.HelperAddress = helperIp.ToString();
            state.HelperPort = helperPort;
            state.ActivatedUtc = DateTime.UtcNow;
            state.ProfileName = PassthroughProfileId;
            // The uuid is only recorded when the active profile is not the marker itself, so
            // activating twice keeps the first real profile's uuid.
            if (originalProfile.HasValue && originalProfile.Value.Id != PassthroughProfileId)
            {
                state.OriginalProfileUuid = originalProfile.Value.Uuid;
            }

            // The state is on disk before the network changes, so a restart in the middle of
            // activation can still resume or revert.
            await File.WriteAllTextAsync(PassthroughStateFile, Newtonsoft.Json.JsonConvert.SerializeObject(state));

            log.LogWarning("Activating Internet Passthrough via {HelperAddress}:{HelperPort}", state.HelperAddress, state.HelperPort);

            // Activation runs detached: it reconfigures this very network and
            // the supervisor disconnects API clients that still point the proxy
            // at the old helper
            _ = Task.Run(async () =>
            {
                try
                {
                    // The delay lets this call return and its response reach the client before the
                    // link is reconfigured.
                    await Task.Delay(TimeSpan.FromSeconds(2));
                    // The profile goes first and the SOCKS5 proxy second. A failure in either goes
                    // to the revert below, which undoes both.
                    await ActivatePassthroughProfile(device, lease, leaseNetmask, state.HelperAddress);
                    // An empty login or password is sent as null, so no credentials are
                    // configured.
                    await SetHostConfigProxy(new BalenaProxyConfig
                    {
                        Type = "socks5",
                        Ip = state.HelperAddress,
                        Port = helperPort,
                        Login = string.IsNullOrEmpty(login) ? null : login,
                        Password = string.IsNullOrEmpty(password) ? null : password,
                        Dns = PassthroughDnsResolver,
                    });

                    // The watchdog starts only after both steps succeed; it caps the session at
                    // eight hours and reverts after three failed probes.
                    StartPassthroughWatchdog(state);
                    log.LogInformation("Internet Passthrough activated");
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to activate Internet Passthrough: {Message} - reverting", ex.Message);
                    try
                    {
                        // The revert handles its own errors. This catch only guards against
                        // anything it rethrows.
                        await RevertPassthroughWithRetry();
                    }
                    catch
                    {
                        // State file stays for the next start / watchdog
                    }
                }
            });
        }

        /// <summary>
        /// Returns a completed task before any work is done. Failures of the delayed revert show
        /// only in the log and in the kept state file.
        /// </summary>
        public override Task DeactivateInternetPassthrough()
        {
            log.LogWarning("Deactivating Internet Passthrough");

            _ = Task.Run(async () =>
            {
                // Give the API response time to reach the client before this
                // network is torn down underneath it
                await Task.Delay(TimeSpan.FromSeconds(2));
                await DeactivatePassthroughCore();
            });

            return Task.CompletedTask;
        }

        private async Task DeactivatePassthroughCore()
        {
            // The watchdog is cancelled first so it cannot start its own revert while this one
            // runs.
            if (passthroughWatchdogCts != null)
            {
                await passthroughWatchdogCts.CancelAsync();
                passthroughWatchdogCts = null;
            }

            await RevertPassthroughWithRetry();
        }

        /// <summary>
        /// The host config and the network are cleared independently in an
        /// attempt loop that drives the state to "no proxy, no passthrough
        /// settings" and keeps the state file until exactly that is reached
        /// </summary>
        private async Task RevertPassthroughWithRetry()
        {
            // The state is read once. A missing file gives null, which still clears the proxy and
            // removes any marker profile.
            var state = ReadPassthroughState();
            // Up to five attempts, 15 seconds apart. A revert that never completes takes four
            // waits, about a minute plus request time, and both steps run in each attempt because
            // each one can safely be repeated.
            for (int attempt = 1; attempt <= PassthroughRevertMaxAttempts; attempt++)
            {
                bool proxyCleared = false;
                bool networkRestored = false;

                try
                {
                    // An empty proxy config removes the proxy from host-config.
                    await SetHostConfigProxy(new BalenaProxyConfig());
                    proxyCleared = true;
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to clear proxy config (attempt {Attempt}): {Message}", attempt, ex.Message);
                }

                try
                {
                    // A state without a ProfileName comes from an in-place passthrough and is
                    // undone by rewriting the wired IPv4 settings. Otherwise the marker is removed
                    // and the original profile reactivated.
                    if (state != null && string.IsNullOrEmpty(state.ProfileName))
                    {
                        await RestoreLegacyPassthroughSettings(state);
                    }
                    else
                    {
                        await DeactivatePassthroughProfile(state?.OriginalProfileUuid);
                    }

                    networkRestored = true;
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to restore network settings (attempt {Attempt}): {Message}", attempt, ex.Message);
                }

                // Success needs both steps in the same attempt. Only then is the state file
                // deleted, which stops start-up from resuming or reverting again.
                if (proxyCleared && networkRestored)
                {
                    try
                    {
                        File.Delete(PassthroughStateFile);
                    }
                    catch
                    {
                        // Stale state only causes an (idempotent) retry on startup
                    }

                    log.LogInformation("Internet Passthrough reverted; device back on its normal network");
                    return;
                }

                // No wait follows the last attempt.
                if (attempt < PassthroughRevertMaxAttempts)
                {
                    log.LogWarning("Internet Passthrough revert incomplete (proxy cleared={Proxy}, network restored={Network}); retrying in {Seconds}s",
                        proxyCleared, networkRestored, (int)PassthroughRevertRetryInterval.TotalSeconds);
                    try
                    {
                        await Task.Delay(PassthroughRevertRetryInterval);
                    }
                    catch
                    {
                        // Nothing to do if delayed task is cancelled
                    }
                }
            }

            log.LogError("Internet Passthrough revert did not fully complete after {Attempts} attempts; state kept so it is retried on next startup",
                PassthroughRevertMaxAttempts);
        }

        /// <summary>
        /// Replaces the proxy part of host-config through the supervisor and throws on missing
        /// settings or a non-success status.
        /// </summary>
        private async Task SetHostConfigProxy(BalenaProxyConfig proxy)
        {
            var supervisorAddress = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_ADDRESS");
            var supervisorApiKey = Environment.GetEnvironmentVariable("BALENA_SUPERVISOR_API_KEY");
            if (String.IsNullOrEmpty(supervisorAddress) || String.IsNullOrEmpty(supervisorApiKey))
            {
                throw new ArgumentNullException();
            }

            // The body holds only the network proxy and Force true. It is built fresh, not from a
            // read of the current host config.
            var balenaHostConfig = new BalenaHostConfig
            {
                Network = new BalenaNetworkConfig
                {
                    Proxy = proxy,
                    Force = true,
                },
            };

            var payload = Newtonsoft.Json.JsonConvert.SerializeObject(balenaHostConfig);
            log.LogDebug("Patching host config proxy: {ProxyType} {ProxyIp}:{ProxyPort}", proxy.Type, proxy.Ip, proxy.Port);
            var response = await httpClient.PatchAsync(supervisorAddress + "/v1/device/host-config?apikey=" + supervisorApiKey,
                new StringContent(payload, System.Text.Encoding.UTF8, "application/json"));
            var result = await response.Content.ReadAsStringAsync();
            log.LogDebug("HostConfig proxy response = {HostConfigResponse}, status code {StatusCode}", result, response.StatusCode);
            // A failure status throws, and the revert loop counts that as a failed proxy clear.
            response.EnsureSuccessStatusCode();
        }

        /// <summary>
        /// Reports whether a TCP connection to the helper opens within three seconds.
        /// </summary>
        private async Task<bool> ProbePassthroughHelper(string address, int port)
        {
            try
            {
                using var tcpClient = new System.Net.Sockets.TcpClient();
                // A timeout, a refusal or an unusable address all return false. Only the TCP
                // connect is checked, with no SOCKS5 handshake.
                await tcpClient.ConnectAsync(address, port).WaitAsync(TimeSpan.FromSeconds(3));
                return true;
            }
            catch
            {
                return false;
            }
        }

        private void StartPassthroughWatchdog(InternetPassthroughState state)
        {
            // A running watchdog is cancelled first, so at most one loop holds the current token.
            passthroughWatchdogCts?.Cancel();
            // The loop captures its own cts, so a later start that replaces the field cannot
            // redirect this loop's token.
            var cts = new CancellationTokenSource();
            passthroughWatchdogCts = cts;

            _ = Task.Run(async () =>
            {
                int consecutiveFailures = 0;
                try
                {
                    // The 30-second grace before the first probe gives a fresh activation or
                    // resume time to settle.
                    await Task.Delay(PassthroughWatchdogGrace, cts.Token);
                    while (!cts.Token.IsCancellationRequested)
                    {
                        // The activation time caps the session
                        if (DateTime.UtcNow - state.ActivatedUtc > PassthroughMaxSession)
                        {
                            // The cap is measured from ActivatedUtc in the state, so a session
                            // resumed after a restart keeps its original start.
                            log.LogWarning("Internet Passthrough max session ({Hours}h) reached; auto-reverting", PassthroughMaxSession.TotalHours);
                            await RevertPassthroughWithRetry();
                            return;
                        }

                        // Example with a dead helper: probes at about 30, 40 and 50 seconds, each
                        // up to three seconds, fail, and the third triggers the revert. A single
                        // success resets the count.
                        bool reachable = await ProbePassthroughHelper(state.HelperAddress, state.HelperPort);
                        if (reachable)
                        {
                            consecutiveFailures = 0;
                        }
                        else
                        {
                            consecutiveFailures++;
                            log.LogWarning("Internet Passthrough helper {HelperAddress}:{HelperPort} unreachable ({Count}/{Max})",
                                state.HelperAddress, state.HelperPort, consecutiveFailures, PassthroughWatchdogMaxFailures);
                        }

                        if (consecutiveFailures >= PassthroughWatchdogMaxFailures)
                        {
                            log.LogWarning("Internet Passthrough helper gone; auto-reverting so the device returns to its normal network");
                            await RevertPassthroughWithRetry();
                            return;
                        }

                        // Cancellation during either delay throws OperationCanceledException,
                        // which ends the loop without a revert.
                        await Task.Delay(PassthroughWatchdogInterval, cts.Token);
                    }
                }
                catch (OperationCanceledException)
                {
                    // Normal on manual deactivation
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Internet Passthrough watchdog failed: {Message}", ex.Message);
                    try
                    {
                        await RevertPassthroughWithRetry();
                    }
                    catch
                    {
                        // State file stays for the next start / watchdog
                    }
                }
            });
        }

        /// <summary>
        /// Re-activate the passthrough profile after an application restart
        /// when it is not active and the helper is still reachable
        /// </summary>
        private async Task ResumePassthroughSession(InternetPassthroughState state)
        {
            try
            {
                // Resumes the marker profile after a restart only when a profile-based state
                // exists, the marker is not active, and the helper answers. Any failure reverts.
                if (string.IsNullOrEmpty(state.ProfileName))
                {
                    // A state from an earlier build: let the watchdog measure
                    // whether the helper still forwards and revert if not
                    return;
                }

                var device = await GetPrimaryEthernetDevice();
                // With no wired adapter, or with the marker already active, nothing is changed.
                if (device == null || await IsPassthroughActiveOnDevice(device))
                {
                    return;
                }

                // An unreachable helper leaves the passthrough down; the watchdog started
                // alongside then counts failed probes and reverts.
                if (!await ProbePassthroughHelper(state.HelperAddress, state.HelperPort))
                {
                    log.LogWarning("Internet Passthrough helper {HelperAddress}:{HelperPort} is not reachable at startup; leaving the passthrough down",
                        state.HelperAddress, state.HelperPort);
                    return;
                }

                // The lease is whatever the adapter holds now, so the marker is rebuilt around the
                // current address.
                var (lease, leaseNetmask) = await GetDeviceIpv4Lease(device);
                log.LogWarning("Re-establishing the Internet Passthrough profile via {HelperAddress} after a restart", state.HelperAddress);
                await ActivatePassthroughProfile(device, lease, leaseNetmask, state.HelperAddress);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to resume Internet Passthrough: {Message} - reverting", ex.Message);
                try
                {
                    await RevertPassthroughWithRetry();
                }
                catch
                {
                    // State file stays for the next start / watchdog
                }
            }
        }

        /// <summary>
        /// Undo an in-place passthrough from an earlier build: put the
        /// recorded wired settings back
        /// </summary>
        private async Task RestoreLegacyPassthroughSettings(InternetPassthroughState state)
        {
            log.LogInformation("Restoring the network settings recorded by an in-place Internet Passthrough: DHCP {UseDhcp} {Address}/{Prefix} gw {Gateway}",
                state.OriginalUseDHCP, state.OriginalAddress, state.OriginalNetmaskLength, state.OriginalGateway);
            // This goes through SetIpv4OnDevice, which throws when the wired adapter has no active
            // connection; the revert loop then tries again.
            await SetEthernetIpv4(state.OriginalUseDHCP, state.OriginalAddress, state.OriginalNetmaskLength, state.OriginalGateway);
        }

        /// <summary>
        /// The watchdog's first probe comes this long after it starts.
        /// </summary>
        private static readonly TimeSpan PassthroughWatchdogGrace = TimeSpan.FromSeconds(30);
        /// <summary>
        /// Pause between watchdog probes; together with three failures, this sets how long a dead
        /// helper takes to trigger a revert.
        /// </summary>
        private static readonly TimeSpan PassthroughWatchdogInterval = TimeSpan.FromSeconds(10);
        /// <summary>
        /// A passthrough is reverted this long after ActivatedUtc, whatever the helper state.
        /// </summary>
        private static readonly TimeSpan PassthroughMaxSession = TimeSpan.FromHours(8);
        /// <summary>
        /// Wait between revert attempts in RevertPassthroughWithRetry.
        /// </summary>
        private static readonly TimeSpan PassthroughRevertRetryInterval = TimeSpan.FromSeconds(15);
        /// <summary>
        /// Upper bound on WaitForWifiAssociation, polled every 500 ms.
        /// </summary>
        private static readonly TimeSpan WifiConnectTimeout = TimeSpan.FromSeconds(30);
		
        // The fallback setting needs NetworkManager 1.52
        private static readonly Version LinkLocalFallbackSince = new(1, 52);
        /// <summary>
        /// Upper bound on RequestScanAndWait, polled every 500 ms.
        /// </summary>
        private static readonly TimeSpan WifiScanTimeout = TimeSpan.FromSeconds(6);

        /// <summary>
        /// How long to wait for the wired adapter to leave the passthrough profile
        /// </summary>
        private static readonly TimeSpan PassthroughProfileSettleTimeout = TimeSpan.FromSeconds(15);

        /// <summary>
        /// One adapter as EnumerateAdapterDevices saw it. PermanentMac is empty when unreadable,
        /// and IsUsb comes from the sysfs link path.
        /// </summary>
        private sealed record AdapterDevice(IDevice Device, NetworkAdapterKind Kind, string InterfaceName, string Driver, string PermanentMac, bool IsUsb);
    }
}
