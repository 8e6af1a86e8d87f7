/*
 * Website API endpoints for saving device settings, reporting product, dashboard and operations
 * information, dismissing onboarding, and checking or onboarding Sig-Net. SaveSettings writes
 * posted values into the existing setting objects and checks any port changes against a snapshot
 * taken beforehand. It then saves the host and output configs and applies each changed area in a
 * fixed order, each step gated by a change flag. The read endpoints assemble their responses from
 * configManager, storageManager, ioManager and audioManager. SaveSettings and DismissOnboarding
 * change the shared host config in place and then persist it.
 */
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using JalneTec.WelvaLio.Contract;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.UserActivities;
using JalneTec.RalriTia.WebModel;
using System.Net.Sockets;
using System.Text.Json;

namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// Applies a batch of setting changes and returns an info message plus whether the unit
        /// will restart. Validation failures and failed follow-up steps throw, so the caller sees
        /// either an exception or a response. Config saved before the failure stays saved.
        /// </summary>
        [Microsoft.AspNetCore.Mvc.HttpPost("/api/[controller]/settings")]
        [AnyAuthenticatedUser]
        public async Task<SaveSettingsResponse> SaveSettings([FromBody] SaveSettingsModel model)
        {
            var user = await ValidateUser(false);
            // The second item is a list of groups, each holding settings. The first item carries
            // the per-area change flags used further down.
            var mainList = await GetSettingsList(user, true);

            // Indexes every setting by id so each posted value can be matched in one lookup.
            // ToDictionary throws if two settings share an id.
            var settingsDictionary = mainList.Item2
                .SelectMany(x => x.Settings)
                .ToDictionary(x => x.Id);

            // Set when at least one setting reports a real change. Every port check and every
            // apply step below is skipped while this stays false.
            var dirty = false;

            // Snapshot the current persisted ports so a failed validation can be
            // rolled back without leaving the in-memory config in an invalid state.
            var previousHostName = configManager!.CurrentHostConfig.OverrideHostName;
            var previousOscPort = configManager!.CurrentHostConfig.OscPort;
            var previousHttpPort = configManager!.CurrentHostConfig.LocalHttpPort;
            var previousHttpsPort = configManager!.CurrentHostConfig.LocalHttpsPort;
            var previousRemoteServer = configManager!.CurrentHostConfig.MainUnitAddress;
            var previousIsSatellite = configManager!.CurrentHostConfig.IsSatellite;

            // Entries are handled in request order, so an id posted twice is applied once per
            // occurrence.
            foreach (var s in model.Settings)
            {
                if (settingsDictionary.TryGetValue(s.Id, out var current))
                {
                    // A posted value that was not deserialized as a JsonElement, such as a JSON
                    // null, is skipped without a warning.
                    if (s.Value is not JsonElement element) { continue; }

                    // PopulateFromJsonElement returns true only when the value actually changed,
                    // so re-posting unchanged values does not trigger a save.
                    if (current.PopulateFromJsonElement(element))
                    {
                        dirty = true;
                        log.LogDebug("Setting with id {SettingId} has been changed", s.Id);
                    }
                }
                else
                {
                    // Unknown ids are logged and ignored rather than failing the whole request.
                    log.LogWarning("Unknown setting id {SettingId}", s.Id);
                }
            }

            // Validate port changes against ports that are already taken by other
            // services (currently the physical control surface listeners).
            var newOscPort = configManager!.CurrentHostConfig.OscPort;
            // The port is read again after the loop, so a change made through a setting shows up
            // here. It is compared only when something changed.
            var oscPortChanged = dirty && newOscPort != previousOscPort;
            if (oscPortChanged)
            {
                // The surface list is fetched only when the OSC port actually changed.
                var existingSurfaces = await storageManager!.ListControlSurfaces();
                try
                {
                    // If validation throws, the catch below puts the old port back and rethrows
                    // the same exception.
                    UdpPortReservations.ValidateOscListenerPort(newOscPort, existingSurfaces);
                }
                catch
                {
                    // Restore persisted/in-memory config so the user can re-edit without a stale bad value.
                    configManager!.CurrentHostConfig.OscPort = previousOscPort;
                    // Only the OSC port is restored. Other values populated in the loop stay in
                    // the in-memory config, which has not been saved yet.
                    throw;
                }
            }

            // The HTTP and HTTPS listeners must not share a TCP port.
            var incomingHttpPort = configManager!.CurrentHostConfig.LocalHttpPort;
            var incomingHttpsPort = configManager!.CurrentHostConfig.LocalHttpsPort;
            // True when either web port moved. For example, HTTP going from 80 to 8080 with HTTPS
            // left at 443 counts as a change.
            var webPortChanged = dirty && (incomingHttpPort != previousHttpPort || incomingHttpsPort != previousHttpsPort);
            // Both ports are restored before throwing. For example, HTTP 8443 and HTTPS 8443 is
            // rejected, but two equal ports that were already stored that way pass because neither
            // changed.
            if (webPortChanged && incomingHttpPort == incomingHttpsPort)
            {
                configManager!.CurrentHostConfig.LocalHttpPort = previousHttpPort;
                configManager!.CurrentHostConfig.LocalHttpsPort = previousHttpsPort;
                throw new ArgumentException("Local HTTP and HTTPS ports must be different");
            }

            // Later steps overwrite this, so the message from the last step that sets it is the
            // one returned.
            string? infoMessage = null;
            var willRestart = false;
            if (dirty)
            {
                var hostConfig= configManager!.CurrentHostConfig;
                // When the host field has been parsed and yields a port, that port replaces the
                // separate port setting; otherwise the existing port stays.
                if (mainList.Item1.MqttChanged && !string.IsNullOrWhiteSpace(hostConfig.ExternalMqttServer))
                {
                    //check if user put in host name and port in the Host field for external MQTT server
                    var address = MqttServerAddress.Parse(hostConfig.ExternalMqttServer);
                    hostConfig.ExternalMqttServer = address.Host;
                    if (address.Port.HasValue) { hostConfig.ExternalMqttPort = address.Port.Value; }
                }
                // Host and output configs are saved before any area is applied. A failure further
                // on therefore leaves the new values persisted.
                configManager!.UpdateHostConfig(hostConfig);
                configManager!.SaveHostConfig();

                var outCfg = configManager!.CurrentOutputConfig;
                configManager!.UpdateOutputConfig(outCfg);
                configManager!.SaveOutputConfig();
                // The VNC password and NTP server are pushed on every dirty save, whatever
                // changed.
                storageManager!.SetVncPassword();
                storageManager!.SetNtpServer();

                if (mainList.Item1.AudioChanged)
                {
                    storageManager!.UpdateAudioManager();
                }

                if (mainList.Item1.RoutingChanged)
                {
                    await storageManager!.ApplyRoutingConfig();
                }

                if (mainList.Item1.NetworkChanged)
                {
                    try
                    {
                        // The proposed settings are handed to ioManager before the host name is
                        // copied into the same settings object. The apply call that follows reads
                        // them.
                        ioManager!.ProposedNetworkSettings = mainList.Item1.NetworkSettings;

                        mainList.Item1.NetworkSettings.OverrideHostName = hostConfig.OverrideHostName;

                        // When no restart is coming, the code waits five seconds before releasing
                        // the web recorder and re-initializing outputs.
                        willRestart = await ioManager!.ApplyProposedNetworkSettings();
                        if (!willRestart)
                        {
                            await Task.Delay(5000);
                            storageManager!.ReleaseWebRecorder(null);
                            configManager!.InitializeOutputs(); // the network settings can affect the IO card streams included as outputs
                        }
                        infoMessage = willRestart ? "Will restart for new settings to be applied" : "Network settings applied";
                    }
                    catch (Exception ex)
                    {
                        log.LogWarning(ex, "Failed to apply network settings: {Message}", ex.Message);
                        // On failure only the host name is rolled back and saved again. Rethrowing
                        // skips the link, output and MQTT steps below.
                        configManager!.CurrentHostConfig.OverrideHostName = previousHostName;
                        configManager!.SaveHostConfig();
                        throw;
                    }
                }

                // Linking is attempted only when the unit is now marked as a satellite. The
                // opposite transition is handled in the else branch.
                if ((mainList.Item1.LinkedUnitsChanged) && hostConfig.IsSatellite)
                {
                    try
                    {
                        // The previous address is passed along with the commit. The returned
                        // status picks the message or the exception.
                        var status = await configManager!.CommitMainUnitAddress(previousRemoteServer);
                        switch(status)
                        {
                            case AuthenticationStatuses.Authenticated:
                                // Authenticated with a Rescan pending means the unit still needs a
                                // restart; any other pending state counts as linked.
                                infoMessage = configManager!.LinkedUnitsRestartPending == LinkedUnitsRestartPending.Rescan
                                    ? "The Main Unit answered and has approved this unit. Restart this unit to switch it to Satellite mode; until then it runs on its own cues, presets and settings."
                                    : "Linked to the Main Unit.";
                                break;
                            case AuthenticationStatuses.Pending:
                                // The message depends on whether the process already runs in
                                // satellite mode.
                                infoMessage = configManager!.RunsAsSatellite
                                    ? "Approve this Satellite Unit on the Main Unit. It links within about ten seconds of the approval."
                                    : "Approve this Satellite Unit on the Main Unit, then restart this unit to switch it to Satellite mode.";
                                break;
                            case AuthenticationStatuses.TimedOut:
                                // This throw and the others in the switch land in the catch below,
                                // which wraps them into a UserFacingException.
                                throw new TimeoutException(configManager!.MainUnitCommitError ?? "the Main Unit did not answer in time");
                            case AuthenticationStatuses.Blocked:
                                throw new Exception(configManager!.MainUnitCommitError ?? "the Main Unit declined this unit (its approval was removed); approve it again on the Main Unit");
                            default:
                                throw new Exception($"Authentication status: {status}");
                        }
                    }
                    catch (Exception ex)
                    {
                        if (ex is AggregateException aggregateEx)
                        {
                            // Unwraps one level so the user sees the detailed inner message
                            // instead of the aggregate summary.
                            ex = aggregateEx.InnerException; // uncover inner exception loaded with detail
                        }

                        log.LogWarning(ex, "Failed to connect to the Main Unit, setting not changed: {Message}", ex.Message);
                        // TrimEnd removes trailing dots so the message does not show "..".
                        throw new UserFacingException($"Failed to connect to the Main Unit: {ex.Message.TrimEnd('.')}. The Main Unit setting was not changed.", ex);
                    }
                }
                else if (mainList.Item1.LinkedUnitsChanged && !hostConfig.IsSatellite && previousIsSatellite)
                {
                    // Clearing the address takes effect now: disconnect from the Main Unit so the
                    // device stops presenting as a Satellite Unit.
                    await configManager!.DisconnectFromMainUnit();
                    // Applies only when the unit was a satellite before this save and no longer
                    // is.
                    infoMessage = "Satellite mode is off. Restart this unit to return it to standalone with its own cues, presets and settings.";
                }

                if (mainList.Item1.OutputsChanged)
                {
                    // Outputs are re-initialized after network and link changes, so this step runs
                    // with those already applied.
                    configManager!.InitializeOutputs();
                }

                if (mainList.Item1.MqttChanged)
                {
                    // Apply the external broker the moment the user saves it.
                    try
                    {
                        // A connection is made only when external MQTT is enabled and a server is
                        // set. Otherwise the client disconnects.
                        if (hostConfig.ExternalMqttEnabled && !string.IsNullOrWhiteSpace(hostConfig.ExternalMqttServer))
                        {
                            // Passes the device-availability topic along with the connection.
                            await mqttManager!.Connect(
                                hostConfig.ExternalMqttUsername,
                                hostConfig.ExternalMqttPassword,
                                hostConfig.ExternalMqttServer,
                                hostConfig.ExternalMqttPort,
                                MqttDeviceTopics.DeviceAvailability(configManager!.CurrentHardwareId));
                            infoMessage = "Connected to external MQTT server";
                        }
                        else
                        {
                            await mqttManager!.Disconnect();
                            // On Balena the message adds a note that a restart brings back the
                            // built-in broker.
                            infoMessage = PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Balena
                                ? "External MQTT disabled; restart to restore the built-in broker"
                                : "External MQTT disabled";
                        }
                    }
                    catch (Exception ex)
                    {
                        // Logged at debug level because the failure is reported to the user
                        // through the exception.
                        log.LogDebug(ex, "Failed to connect to external MQTT server: {Message}", ex.Message);
                        // The text says settings were saved, because both configs were written
                        // earlier in this method.
                        throw new UserFacingException(
                            $"Settings saved, but could not connect to the MQTT server at {hostConfig.ExternalMqttServer}:{hostConfig.ExternalMqttPort} " +
                            $"({DescribeMqttConnectFailure(ex)}). It will keep retrying in the background.", ex);
                    }
                }
            }

            // A restart is needed for the new HTTP/HTTPS or OSC-input port to take effect.
            if ((webPortChanged || oscPortChanged) && infoMessage == null)
            {
                // This fallback message appears only when no earlier step produced one, so a
                // network or MQTT message takes precedence.
                infoMessage = "Restart required for the new port to take effect";
            }

            // Without a message the response carries an empty string, not null.
            return new SaveSettingsResponse { Info = infoMessage ?? string.Empty, WillRestart = willRestart };
        }

        /// <summary>
        /// Names the underlying cause of an MQTT connect failure.
        /// </summary>
        private static string DescribeMqttConnectFailure(Exception ex)
        {
            // Walks the inner-exception chain and returns a text for the first SocketException
            // found. For example, ConnectionRefused anywhere in the chain gives the "connection
            // refused" hint.
            for (var current = ex; current != null; current = current.InnerException)
            {
                if (current is SocketException socketEx)
                {
                    return socketEx.SocketErrorCode switch
                    {
                        SocketError.ConnectionRefused => "connection refused; is the broker running and listening on that port?",
                        SocketError.HostNotFound or SocketError.TryAgain or SocketError.NoData => "host name not found",
                        SocketError.TimedOut => "timed out",
                        SocketError.NetworkUnreachable or SocketError.HostUnreachable => "host unreachable",
                        _ => socketEx.Message
                    };
                }
            }
            // With no socket error in the chain, the outer message is used with trailing dots
            // removed. For example, "Connection failed." becomes "Connection failed".
            return ex.Message.TrimEnd('.');
        }

        /// <summary>
        /// Anonymous endpoint giving branding, feature visibility, theme and satellite status for
        /// the main page.
        /// </summary>
        [HttpGet("/api/[controller]/main-info")]
        [NoUserActivity]
        [AllowAnonymous]
        public async Task<ItemResponse> GetMainInfo()
        {
            var hc = configManager!.CurrentHostConfig;
            hc.UnoSettings.TryGetValue("CurrentTheme", out var currentTheme);
            // A missing theme, or any value other than Dark or Light, falls back to Dark.
            if (currentTheme is not ("Dark" or "Light")) { currentTheme = "Dark"; }
            var hasCustomMenu = false;
            var hasAmbientPresets = false;
            var hasFavorites = false;
            var hasControlSurfaces = false;

            // On a Satellite Unit the content comes from the Main Unit; when it is unreachable
            // these queries degrade to their empty state rather than failing the whole request.
            var satellite = configManager!.RunsAsSatellite;
            // MainUnitConnected is nullable. Null before the first link attempt is treated as not
            // connected, so the content queries are skipped and all four flags stay false.
            if (!satellite || configManager!.MainUnitConnected == true)
            {
                try
                {
                    // The queries run in sequence. If one fails on a satellite, the flags set
                    // before it keep their values and the rest stay false.
                    hasCustomMenu = await storageManager!.HasAnyCustomMenus();
                    var presets = await storageManager!.ListPresets(false, null);
                    hasAmbientPresets = presets.Any(x => x.IsAmbient);
                    hasFavorites = await storageManager!.HasAnyFavorites();
                    var controlSurfaces = await storageManager!.ListControlSurfaces();
                    hasControlSurfaces = controlSurfaces.Any(s => s.Enabled);
                }
                catch (Exception ex) when (satellite && ex is CommunicationException or ServerException)
                {
                    log.LogDebug("Main info served without the Main Unit's content: {Message}", ex.Message);
                }
            }

            // Default branding is filled in here and replaced below when white labelling is
            // active.
            var result = new MainInfoModel()
            {
                HasLighting = configManager!.ShowsLighting,
                HideFixtureFeature = hc.HideFixtureFeature,
                HideMusicFeature = HttpContext.RequestServices.GetService<IMusicFeatureVisibility>()?.Hidden ?? false,
                HideLinkedUnits = hc.HideLinkedUnits,
                HidePanelFunctionality = hc.HidePanelFunctionality,

                MachineName = ApplicationPaths.MachineName,
                ProductName = "DMX Core 100",
                IsSatellite = satellite,
                MainUnitAddress = satellite ? hc.MainUnitAddress : null,
                MainUnitWebUrl = satellite ? configManager!.MainUnitWebUrl : null,
                // Null when not a satellite, or before the first link attempt.
                MainUnitConnected = satellite ? configManager!.MainUnitConnected : null,
                MainUnitLastError = satellite ? configManager!.MainUnitLastError : null,
                MainUnitVersionWarning = satellite ? configManager!.MainUnitVersionWarning : null,
                LinkedUnitsRestartPending = configManager.LinkedUnitsRestartPending != LinkedUnitsRestartPending.None
                    ? configManager.LinkedUnitsRestartPending.ToString().ToUpperInvariant()
                    : null,

                // The address that will be used after a restart; only present while such a restart is pending.
                PendingMainUnitAddress = configManager.LinkedUnitsRestartPending == LinkedUnitsRestartPending.Rescan
                    ? hc.MainUnitAddress : null,

                EnableMultiZonePlayback = hc.EnableMultiZonePlayback,
                InternetPassthroughEnabled = hc.InternetPassthroughEnabled,
                ShowName = hc.ShowName,
                Theme = currentTheme,
                Copyright = $"© {DateTime.Now.Year} Northlight Stageworks",
                ManufacturerName = "Northlight Stageworks",
                ProductUrl = ShortlinkUrlHelper.WwwUrl,
                ManufacturerUrl = "https://northlight.example/collections/controllers",
                SupportUrl = ShortlinkUrlHelper.HelpUrl,
                ShowCustomSampleLinks = true,
                HasCustomMenu = hasCustomMenu,
                HasAmbientPresets = hasAmbientPresets,
                HasFavorites = hasFavorites,
                HasControlSurfaces = hasControlSurfaces,
                IsBalena = PlatformEnvironment.Current.IsBalena,
                EmptyDatabase = storageManager!.EmptyDatabase,
                OnboardingDismissed = hc.OnboardingDismissed,
                HasReleasesPage = PlatformEnvironment.Current.HasAvailableReleases,
                ScenePanelAvailableToGuests = hc.ScenePanelAvailableToGuests
            };

            // The license flags are always reported, whether or not white labelling is active.
            result.HasWhiteLabelLicense = configManager!.HasWhiteLabelLicense;
            result.IsBasicLicense = configManager!.IsBasicLicense;
            if (configManager!.IsWhiteLabelActive)
            {
                result.HasWhiteLabel = true;
                result.ProductName = configManager!.ProductName;
                result.ProductUrl = hc.ProductUrl;
                // The year comes from the local clock on each request.
                result.Copyright = $"© {DateTime.Now.Year} {hc.Copyright}";
                result.ManufacturerName = hc.ManufacturerName;
                result.ManufacturerUrl = hc.ManufacturerUrl;
                result.ShowCustomSampleLinks = hc.ShowCustomSampleLinks;
                result.SupportUrl = hc.SupportUrl;
            }

            return new() { Data = result };
        }

        /// <summary>
        /// Records that onboarding was dismissed and persists it at once, without any other
        /// settings save.
        /// </summary>
        [HttpPost("/api/[controller]/onboarding/dismiss")]
        [AnyAuthenticatedUser]
        public ItemResponse DismissOnboarding()
        {
            configManager!.CurrentHostConfig.OnboardingDismissed = true;
            configManager!.SaveHostConfig();
            return new ItemResponse();
        }

        /// <summary>
        /// Public dashboard data: the show name when set, plus the status model and whether the
        /// caller is logged in.
        /// </summary>
        [AllowAnonymous]
        [HttpGet("/api/[controller]/dashboard-info")]
        [NoUserActivity]
        public async Task<GetInfoResponse> GetDashboardInfo()
        {
            // A null result marks an anonymous caller and is reported as UserLoggedIn false.
            var authenticatedUser = await ValidateUser(true); //will not throw error even if not authenticated because dashboard is public

            var list = new List<ListItem>();
            var hc = configManager!.CurrentHostConfig;

            // An empty show name adds no entry, so the list and its count can be zero.
            if (!string.IsNullOrEmpty(hc.ShowName)) { list.Add(new ListItem("SHOWNAME", "Show Name", hc.ShowName)); }

            var webStatusModel = await GetStatusModel();
            var settings = new GetInfoResponse(list, list.Count, webStatusModel);
            settings.UserLoggedIn = authenticatedUser != null;

            return settings;
        }

        /// <summary>
        /// Operations summary for signed-in users: device identity, version, update, license,
        /// audio, time sync and content counts.
        /// </summary>
        [HttpGet("/api/[controller]/info/util-info")]
        [AnyAuthenticatedUser]
        public async Task<GetInfoResponse> GetOperationsInfo()
        {
            var authenticatedUser = await ValidateUser(false);

            var list = new List<ListItem>();
            var hc = configManager!.CurrentHostConfig;

            // Awaited before HardwareModel is read in the device-name entry, so that entry uses
            // fresh data.
            await ioManager!.GetDeviceStatus(); //needed to ensure hardware model is relatively up-to-date
            var ntpStatus = await ioManager!.GetNtpStatus();
            // Null status shows "N/A", true shows "Synchronized" and false shows "Not
            // synchronized".
            var ntpStatusText = ntpStatus == null ? "N/A" :
                ntpStatus.Value ? "Synchronized" : "Not synchronized";

            list.Add(new ListItem("DEVICENAME", "Device/Machine Name",
                $"{configManager!.DeviceName} / {ApplicationPaths.MachineName} on {ioManager!.HardwareModel}"));
            list.Add(new ListItem("HARDWAREID", "Hardware ID", configManager!.CurrentHardwareId));
            list.Add(new ListItem("APPVERSION", "App Version",
                configManager!.GetCurrentVersion(includeReleaseDate: true, cultureInfo: configManager!.CurrentHostConfig.CultureInfo)));
            // Snap installs show a fixed text. Other installs show the update flag, except that
            // Balena requires the UpgradeSoftware permission.
            if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Snap)
            {
                // Snap installs are kept up to date by the Snap Store.
                list.Add(new ListItem("UPDATES", "Updates", "Managed automatically by the Snap Store"));
            }
            // On Balena the update is only offered to users with the required permission.
            else if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.Balena || authenticatedUser.HasPermission(UserPermissions.UpgradeSoftware))
            {
                // Entries with an underscore key and empty label carry raw values as strings, such
                // as "True" or "False" here.
                list.Add(new ListItem("_UPGRADEAVAILABLE", "", ioManager!.UpdateAvailable.ToString()));
            }

            // A demo license shows "DEMO". Otherwise the feature names are sorted and joined with
            // commas, giving an empty string when there are none.
            var licenseText = configManager!.HasDemoLicense ? "DEMO" : string.Join(", ", configManager!.LicenseFeatures.OrderBy(x => x));
            list.Add(new ListItem("LICENSE", "License", licenseText));

            var audioSystem = audioManager.DeviceDetails;
            if (audioManager.Available && audioManager.SpeakerCount > 0)
            {
                // For example, two speakers append ", 2 outputs" and one appends ", 1 output".
                // Nothing is added when the system is unavailable or has no speakers.
                audioSystem += $", {audioManager.SpeakerCount} {(audioManager.SpeakerCount == 1 ? "output" : "outputs")}";
            }
            list.Add(new ListItem("AUDIOSYSTEM", "Audio System", audioSystem));
            if (PlatformEnvironment.Current.IsBalena)
            {
                // When the clock is not synchronized, the entry appends today's date in the
                // configured culture's short date format.
                list.Add(new ListItem("NTPSTATUS", "Time Sync Status", ntpStatus == true ? ntpStatusText : $"{ntpStatusText} - Current Date {DateTime.Today.ToString("d", configManager!.CurrentHostConfig.CultureInfo)}"));
                // A null status gives a null value here.
                list.Add(new ListItem("_NTPSTATUS", "", ntpStatus?.ToString()));
            }
            list.Add(new ListItem("_PresetCount", "", (await storageManager!.GetPresetCount()).ToString()));
            list.Add(new ListItem("_CueCount", "", (await storageManager!.GetCueCount()).ToString()));
            list.Add(new ListItem("_SoundCount", "", (await storageManager!.GetSoundCount()).ToString()));
            list.Add(new ListItem("_TimelineCount", "", (await storageManager!.GetTimelineCount()).ToString()));
            list.Add(new ListItem("_FixtureCount", "", (await storageManager!.GetFixtureCount()).ToString()));

            var webStatusModel = await GetStatusModel();
            list.Add(new ListItem("_ISBALENA", "", PlatformEnvironment.Current.IsBalena.ToString()));
            // The claim link is added only on Balena and only while the device is not yet
            // associated with an account.
            if (PlatformEnvironment.Current.IsBalena && !configManager!.IsApplianceAssociated)
            {
                var claimUrl = ShortlinkUrlHelper.BuildShortlinkUrl("r/claim", configManager!.CurrentHardwareId, "web");
                list.Add(new ListItem("ASSOCIATE", "Associate with Account", claimUrl));
            }

            var settings = new GetInfoResponse(list, list.Count, webStatusModel);
            settings.UserLoggedIn = authenticatedUser != null;

            return settings;
        }

        /// <summary>
        /// Reports Sig-Net onboarding state, or 404 when Sig-Net is not available on this unit.
        /// </summary>
        [HttpGet("/api/[controller]/signet/status")]
        [RequiresPermission(UserPermissions.ChangeOutputSettings)]
        [NoUserActivity]
        public async Task<ActionResult<ItemResponse>> GetSigNetStatus()
        {
            await ValidateUser(false);

            var status = configManager!.GetSigNetStatus();
            if (!status.Available) { return NotFound(); }

            // Visible is always true here, because an unavailable status already returned
            // NotFound.
            return new ItemResponse(new SigNetStatusModel
            {
                Visible = true,
                Onboarded = status.Onboarded,
                Tuid = status.Tuid,
                SessionId = status.SessionId,
                Scope = status.Scope
            });
        }

        /// <summary>
        /// Onboards Sig-Net with the posted passphrase: 404 when unavailable, 400 with the returned
        /// error text, otherwise an info message.
        /// </summary>
        [HttpPost("/api/[controller]/signet/onboard")]
        [RequiresPermission(UserPermissions.ChangeOutputSettings)]
        [UserActivity("Sig-Net", "Onboard")]
        public async Task<ActionResult<EmptyResponse>> OnboardSigNet([FromBody] SigNetOnboardModel model)
        {
            await ValidateUser(false);

            if (!configManager!.GetSigNetStatus().Available) { return NotFound(); }

            // A missing body or passphrase is passed on as an empty string. A non-null return
            // value is the error text sent back as a bad request.
            var error = configManager!.OnboardSigNet(model?.Passphrase ?? string.Empty);
            if (error != null) { return BadRequest(error); }

            return new EmptyResponse { Info = "Sig-Net onboarded" };
        }
    }
}
