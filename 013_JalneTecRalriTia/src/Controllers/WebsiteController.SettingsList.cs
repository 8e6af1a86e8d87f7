/*
 * Builds the settings page model for one user. Each permission, license and deployment check adds
 * a titled section of SettingModel entries, and each entry is bound to a property of the current
 * host or output configuration. Sections appear in the order they are added. A SettingsHandler is
 * built from the network settings read at the start, and the change callbacks attached to some
 * entries set its flags (network, linked units, outputs, routing, MQTT, audio). The method returns
 * that handler with the section list, so a caller can see which areas were touched. The isSave
 * flag only affects the White Label section, where a locked configuration leaves out everything
 * but the lock toggle.
 */
using Common;
using Consts = JalneTec.RalriTia.Common.Consts;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.WebModel;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.Authorization;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Logging;
using Microsoft.VisualStudio.Threading;
using ModelContextProtocol.Protocol;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading.Tasks;
using UnitsNet;
using Velopack;


namespace JalneTec.RalriTia.Controllers
{
    public partial class WebsiteController : ControllerBase
    {
        /// <summary>
        /// Gets the list of settings
        /// </summary>
        /// <param name="user">User opening the page</param>
        /// <param name="isSave">That this method is called for a save and not for pageload</param>
        /// <returns>List of settings on the webpage</returns>
        private async Task<(SettingsHandler handler, List<SettingHeaderModel> settingModels)> GetSettingsList(User user, bool isSave = false)
        {
            // Sections in display order. Every header below is appended here, so moving an
            // if-block moves its section on the page.
            var mainList = new List<SettingHeaderModel>();
            // Read first because the SettingsHandler is built from it. ConfigureAwait(false) lets
            // the rest run without the captured context, and this is the only await, so everything
            // after it runs synchronously.
            NetworkInterfaceSettings netSettings = await ioManager.GetNetworkSettings().ConfigureAwait(false);
            // Both configs are read once and shared by every entry; each x => x.Property lambda
            // picks the property of this instance that the entry is bound to.
            OutputConfig outputConfig = configManager.CurrentOutputConfig;
            HostConfig hostConfig = configManager.CurrentHostConfig;
            // Created before any entry so the callbacks below can capture it. They only set flags
            // on it, and this same instance is returned to the caller.
            var handler = new SettingsHandler(netSettings);
            // Holds the Network entries. The variable is reused later for the White Label section,
            // where it gets a new list rather than being cleared.
            var settingsList = new List<SettingModel>();

            // The Network section is built only for users allowed to change network settings.
            if (user.HasPermission(UserPermissions.ChangeNetworkSettings))
            {
                // Host name, NTP and passthrough entries are offered only on the Property
                // deployment; other deployments get just the discovery entry in this section.
                if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Property)
                {
                    // Unlike most entries, this one passes an extra leading string ahead of its
                    // label. Its callback is the only place in the method that sets
                    // NetworkChanged.
                    settingsList.Add(SettingModel.Create(
                        "overridehostname", "Override Host Name (will restart)", hostConfig, x => x.OverrideHostName, null, null, 0, null, null, null, () =>
                        {
                            handler.NetworkChanged = true;
                        }));
                    // No callback is given, so editing the NTP server leaves every handler flag as
                    // it was.
                    settingsList.Add(SettingModel.Create(
                        "Custom NTP Server", hostConfig, x => x.CustomNtpServer));
					settingsList.Add(SettingModel.Create(
						"Enable Internet Passthrough", hostConfig, x => x.InternetPassthroughEnabled,
						null,
						null,
						null,
						null,
						null,
						"Show the Internet Passthrough card on the Utilities page, which temporarily routes all device internet traffic through a computer running the DMX Core Connect app. Most installations don't need this."));
				}
                // Added in every deployment once the permission check passes, and sets no handler
                // flag.
                settingsList.Add(SettingModel.Create(
                    "Advertise on the Network", hostConfig, x => x.NetworkDiscoveryEnabled, null, null, null, null, null,
                    "Announce the web UI on the local network (mDNS and SSDP) so this unit shows up in the DMX Core Connect app, in Bonjour browsers and under Network on Windows. Turn off on networks where the unit must stay quiet; OSC and MIDI discovery are not affected."));
                // The count is checked after the list is filled, so the Network header goes in
                // only when it has at least one entry.
                if (settingsList.Count > 0)
                    mainList.Add(new SettingHeaderModel() { Header = "Network", Section = SettingHeaderModel.Sections.Network, Settings = settingsList });
            }
            // Linked Units needs the edit permission and is also left out while HideLinkedUnits is
            // on; that toggle lives in the System section further down.
            if (user.HasPermission(UserPermissions.EditLinkedUnits) && !hostConfig.HideLinkedUnits)
            {
                var settingModels = new List<SettingModel>();
                // The header is added before its entries. It holds a reference to this same list,
                // so the Adds that follow still appear in it; later sections use the same pattern.
                mainList.Add(new SettingHeaderModel() { Header = "Linked Units", Section = SettingHeaderModel.Sections.LinkedUnits, Settings = settingModels});
                // Both linked-unit entries set LinkedUnitsChanged in their callbacks, so an edit
                // to either one flags the handler.
                settingModels.Add(SettingModel.Create(
                    "Disable Satellite Mode", hostConfig, x => x.SatelliteModeDisabled,
                    null,
                    null,
                    null,
                    null,
                    null,
                    "Keep this unit from acting as a Satellite Unit even when a Main Unit is set.",
                    () =>
                    {
                        handler.LinkedUnitsChanged = true;
                    }));
                settingModels.Add(SettingModel.Create(
                    "Main Unit", hostConfig, x => x.MainUnitAddress, null, null, null, null, null,
                    "<b>Advanced - leave empty for normal use.</b> Makes this unit a Satellite Unit of another DMX Core 100, its Main Unit: enter the Main Unit's IP address or host name (add :port when its web server is not on the default port) and, after a restart, this unit's touchscreen and web UI show and control the Main Unit's cues and presets while its own outputs are off. The Main Unit must answer before the setting is saved; one that cannot be reached is not kept.",
                    () =>
                    {
                        handler.LinkedUnitsChanged = true;
                    }));
            }
            // Protocol settings need three things at once: the unit is not running as a satellite,
            // a lighting license is present, and the user may change outputs. If any one is
            // missing, the whole section is dropped, including the input-merge entries.
            if (!configManager.RunsAsSatellite && configManager.HasLightingLicense && user.HasPermission(UserPermissions.ChangeOutputSettings))
            {
                var settingModels = new List<SettingModel>();
                mainList.Add(new SettingHeaderModel() { Header = "Protocol", Section = SettingHeaderModel.Sections.Protocol, Settings = settingModels });
                // The two numbers after the selector (10 and 60) are positional arguments to
                // Create. Fixture Control Priority and Input Priority pass 1 and 200 the same way.
                settingModels.Add(SettingModel.Create(
                    "Output Frequency", outputConfig, x => x.OutputFrequencyInt, 10, 60));
                settingModels.Add(SettingModel.Create(
                    "Optimize Send", outputConfig, x => x.OptimizeSend));

                // OfType drops serial outputs that do not implement IHasPassthru, and Any stops at
                // the first one reporting SupportsPassthru. With no such output, or no serial
                // outputs at all, the entry is left out.
                if (outputManager.GetOutputs(StreamPortTypes.DmxSerial).OfType<IHasPassthru>().Any(x => x.SupportsPassthru))
                {
                    settingModels.Add(SettingModel.Create(
                        "Passthru Function", outputConfig, x => x.SerialPassthruFunction,
                        help: "Put the DMX Core 100 in line between a console and the fixtures: the 2-port DMX-512 board forwards DMX from one port to the other in its firmware, so the console keeps full control of the lights while the DMX Core 100 records the stream. Port to port only, no merge with playback; the destination port is left out of stream routing while it is on."));
                }

                // Shown only when SigNetFeature.IsEnabled accepts the current host config. Its
                // callback sets OutputsChanged, the same flag Experimental Features sets in the
                // Advanced section.
                if (SigNetFeature.IsEnabled(hostConfig))
                {
                    settingModels.Add(SettingModel.Create(
                        "Sig-Net Scope", hostConfig, x => x.SigNetScope,
                        help: "The Sig-Net network this unit belongs to (1 to 32 of A-Z, a-z, 0-9, -, ., _ and ~). Devices only talk to others on the same scope; the default is local.",
                        onChange: () => { handler.OutputsChanged = true; }));
                }

                // These four entries carry no callback, so changing them sets no handler flag.
                settingModels.Add(SettingModel.Create(
                    "Master Dimmer Cue Control", outputConfig, x => x.MasterDimmerAppliedToCues));
                settingModels.Add(SettingModel.Create(
                    "End of Data", outputConfig, x => x.EndOfDataOperation));
                settingModels.Add(SettingModel.Create(
                    "Merge Mode", outputConfig, x => x.MergeMode));
                settingModels.Add(SettingModel.Create(
                    "Fixture Control Priority", outputConfig, x => x.FixtureControlPriorityInt, 1, 200,
                    help: "Merge priority for fixture control (presets and direct control) against cue playback (1-200). Higher than the cue's priority (default 100): fixture control takes over its controlled channels while the cue keeps the rest. Lower: cue playback wins. Equal: values combine using the Merge Mode."));
				// The routing entries also need the InputMerge feature under the license tiers, on
				// top of the Protocol section's conditions. All five of them set RoutingChanged.
				if (LicenseTiers.IsLicensed(configManager, LicensedFeature.InputMerge))
				{
					settingModels.Add(SettingModel.Create(
						"Input Priority", outputConfig, x => x.InputPriorityInt, 1, 200,
						help: "Merge priority for input routed to outputs (Route Input to Outputs on the Inputs page) from protocols without a wire priority (Art-Net, DMX serial), 1-200. sACN input uses the priority the sender transmits unless Override Input Priority is on. Above the cue's priority (default 100) the input takes over the universe; below it the cue wins; equal combines using the Merge Mode.",
						onChange: () => { handler.RoutingChanged = true; }));
					settingModels.Add(SettingModel.Create(
						"Override Input Priority", outputConfig, x => x.OverrideInputPriority,
						help: "Use Input Priority for all routed input, ignoring the priority an sACN sender transmits.",
						onChange: () => { handler.RoutingChanged = true; }));
					settingModels.Add(SettingModel.Create(
						"Master Dimmer Routing Control", outputConfig, x => x.MasterDimmerAppliedToRouting,
						help: "Scale input routed to outputs by the Grand Master. Off: the received levels pass through unchanged, as from a protocol converter. On: the Grand Master dims routed input like fixtures, so pulling it to 0% also darkens what the console drives. Blackout and Output Off apply either way.",
						onChange: () => { handler.RoutingChanged = true; }));
					// Like Override Host Name, this entry passes a separate leading string before
					// its label; the two limits given are 100 and 60000.
					settingModels.Add(SettingModel.Create(
						"inputlosstimeoutms", "Input Loss Timeout (ms)", outputConfig, x => x.InputLossTimeoutMS, 100, 60000,
						help: "How long a routed universe may go without a packet from its source before it is considered lost (E1.31 default 2500 ms). What happens then is On Input Loss.",
						onChange: () => { handler.RoutingChanged = true; }));
					settingModels.Add(SettingModel.Create(
						"On Input Loss", outputConfig, x => x.InputLossOperation,
						help: "Release: stop sending the universe; a cue or preset underneath takes back over, otherwise the End of Data applies. Hold last: keep sending the last received frame. Blackout and release: send zeros once, then release.",
						onChange: () => { handler.RoutingChanged = true; }));
				}
			}
            // MQTT, System, Advanced and Installer are separate checks on the same ChangeSystemSettings
            // permission; they are kept apart so each becomes its own section, in this order.
            if (user.HasPermission(UserPermissions.ChangeSystemSettings))
            {
                // MQTT section. All five entries set MqttChanged in their callbacks, so any MQTT
                // edit shows up on the handler.
                var settingModels = new List<SettingModel>();
                mainList.Add(new SettingHeaderModel() { Header = "MQTT", Section = SettingHeaderModel.Sections.Mqtt, Settings = settingModels });
                // The help string is chosen by IsBalena each time the list is built, so this one
                // entry carries one of two texts depending on the platform.
                settingModels.Add(SettingModel.Create(
                    "Enable External MQTT", hostConfig, x => x.ExternalMqttEnabled,
                    help: PlatformEnvironment.Current.IsBalena
                        ? "Connect to an external MQTT broker instead of the appliance's built-in local broker. When disabled, the built-in broker is used."
                        : "Connect to an external MQTT server. This installation has no built-in MQTT broker; when disabled, no MQTT connection is made.",
                    onChange: () => { handler.MqttChanged = true; }));
                settingModels.Add(SettingModel.Create(
                    "MQTT Server", hostConfig, x => x.ExternalMqttServer, null, null, 0, null, null,
                    "Host name or IP address of the MQTT broker, e.g. homeassistant.local or 192.168.1.20 (no http:// prefix).",
                    () => { handler.MqttChanged = true; }));
                // Bounded by 1 and 65535, passed positionally, which is the full TCP port range;
                // the OSC and HTTP port entries use the same pair.
                settingModels.Add(SettingModel.Create(
                    "MQTT Port", hostConfig, x => x.ExternalMqttPort, 1, 65535,
                    onChange: () => { handler.MqttChanged = true; }));
                settingModels.Add(SettingModel.Create(
                    "MQTT Username", hostConfig, x => x.ExternalMqttUsername, null, null, 0, null, null, null,
                    () => { handler.MqttChanged = true; }));
                settingModels.Add(SettingModel.Create(
                    "MQTT Password", hostConfig, x => x.ExternalMqttPassword, null, null, 0, null, null, null,
                    () => { handler.MqttChanged = true; }));
            }
            // System section. The White Label section is added at the end of this block, so it
            // lands right after System and before Touchscreen.
            if (user.HasPermission(UserPermissions.ChangeSystemSettings))
            {
                var settingModels = new List<SettingModel>();
                mainList.Add(new SettingHeaderModel() { Header = "System", Section = SettingHeaderModel.Sections.System, Settings = settingModels });
                // One UtcNow value is captured so every timezone label is computed from the same
                // instant, rather than from a fresh clock read per option.
                var utcNow = DateTime.UtcNow;
                // Each option pairs the timezone Id with a label made of its display name, a dash
                // and the GetCurrentTime result. ToList materializes the options now, unlike the
                // Audio Device and Update Channel options, which are passed as deferred Select
                // queries.
                var options = Consts.TimeZones.Select(x => new InputOptionModel<string>(x.Id, x.DisplayName + " - " + x.GetCurrentTime(utcNow))).ToList();
                settingModels.Add(SettingModel.Create(
                    "Timezone", hostConfig, x => x.DisplayTimeZone, null, null, null, null, options));
                // Besides the leading string and help text, this call passes a further pair of
                // strings after the null callback slot; Location sets no handler flag.
                settingModels.Add(SettingModel.Create(
                    "location", "Location (latitude, longitude)", hostConfig, x => x.Location, null, null, 0, null, null,
                    "Used to calculate sunrise and sunset for schedules. Enter as latitude, longitude - e.g. 30.2672, -97.7431. In Google Maps, right-click your location and click the coordinates to copy them.",
                    null,
                    "https://www.latlong.net/", "Find your coordinates (latlong.net)"));
                // Only three cultures are offered, given inline as value and label pairs.
                settingModels.Add(SettingModel.Create(
                    "Language and Region", hostConfig, x => x.Culture, null, null, null, null, new[]
                    {
                        new InputOptionModel<string>("en-US", "English (United States)"),
                        new InputOptionModel<string>("en-AU", "English (Australia)"),
                        new InputOptionModel<string>("en-GB", "English (Great Britain)")
                    }));
                settingModels.Add(SettingModel.Create(
                    "Device Nickname", hostConfig, x => x.DeviceNickname, null, null, 0, null));
                settingModels.Add(SettingModel.Create(
                    "Show Name", hostConfig, x => x.ShowName, null, null, 0, null));
                settingModels.Add(SettingModel.Create(
                    "Screen Unlock Pin", hostConfig, x => x.ScreenUnlockPin, null, null, 0, 4));
                settingModels.Add(SettingModel.Create(
                    "Fixed VNC Password", hostConfig, x => x.FixedVncPassword, null, null, 0, null));
                settingModels.Add(SettingModel.Create(
                    "Lock Screen after X seconds", hostConfig, x => x.LockScreenSeconds, 0, 600));
                settingModels.Add(SettingModel.Create(
                    "Control surface hold to confirm (ms)", hostConfig, x => x.HoldToConfirmMS, 250, 10000, help:
                    "How long a control-surface button with Hold to confirm must be held before the action fires. Releasing early cancels. The web operator view asks Yes/No instead."));
                settingModels.Add(SettingModel.Create(
                    "Lock Down device", hostConfig, x => x.AdminLockDown));
                settingModels.Add(SettingModel.Create(
                    "Only show custom menu", hostConfig, x => x.CustomMenuOnly));
                settingModels.Add(SettingModel.Create(
                    "Status display only", hostConfig, x => x.StatusDisplayOnly, help:
                    "Replace the touch UI on the device screen (the touchscreen, or the app window on a computer) with a read-only status page: network addresses, web UI address, license and what is playing. Nothing on the screen can be operated; configure and control the unit from the web UI. Turn this off here to get the touch UI back. Takes effect immediately."));
                settingModels.Add(SettingModel.Create(
                    "Scene Panel available to guests", hostConfig, x => x.ScenePanelAvailableToGuests, help:
                    "Let visitors who are not signed in open the full-screen Scene Panel (/guest/scenepanel) and apply, stop and adjust its scenes. Admin-only presets stay hidden and guests can never save. Off: the panel asks for a login."));
                // Recording, storage and fixture entries appear only with a lighting license.
                if (configManager.HasLightingLicense)
                {
                    settingModels.Add(SettingModel.Create(
                        "Only allow admins to record",
                        hostConfig, x => x.RecordOnlyForAdmin));
                    settingModels.Add(SettingModel.Create(
                        "Store recordings compressed", hostConfig, x => x.StoreRecordingsCompressed,
                        help: "Save each new recording compressed on disk (zstd), typically 3–5x smaller, with playback unchanged. Older releases cannot play compressed cues, and downloads and backups then carry the .cap.zst file. Existing cues are not affected; use Compress on a cue's page to convert them."));
                    settingModels.Add(SettingModel.Create(
                        "Allow stop output when locked down",
                        hostConfig, x => x.StopOutputAvailableWhenLockDown));
                    settingModels.Add(SettingModel.Create(
                        "Hide fixture functionality",
                        hostConfig, x => x.HideFixtureFeature));
                    // Music Mode also requires that the unit is not a satellite, so a licensed
                    // satellite gets the other lighting entries but not this one.
                    if (!configManager.RunsAsSatellite)
                    {
                        settingModels.Add(SettingModel.Create(
                            "Music Mode", hostConfig, x => x.MusicFeature,
                            help: "Whether the music features show in the menus: Music Mode, Music Shows, the Music touchscreen item, the Scene Panel style strip, Music triggers and the Music Mode, Blinder and Strobe actions. Auto shows them when an audio input is connected (a USB input is picked up when it is plugged in), Music Mode has been used or a Music Show exists, and hides them on a unit without any. Show keeps them, for example for Music Mode on the unit's own Sounds. Hide removes them; existing triggers and actions keep working, and the audio input card moves to Tempo."));
                    }
                }
                // Offered to every user with system permission. Turning it on removes the Linked
                // Units section above the next time this list is built, because that block checks
                // hostConfig.HideLinkedUnits.
                settingModels.Add(SettingModel.Create(
                    "Hide Linked Units", hostConfig, x => x.HideLinkedUnits,
                    help: "Linked Units makes this unit a Satellite Unit that controls another DMX Core 100, its Main Unit. Few installs use it, so it is hidden until this is turned off."));
                settingModels.Add(SettingModel.Create(
                    "Hide Panels", hostConfig, x => x.HidePanelFunctionality,
                    help: "Custom Panels are control pages you design yourself for the touchscreen and for tablets. Turn this on to remove Panels from the menus on a unit that does not use them. Panels that already exist keep working: a Custom Menu item, a Satellite Unit or a link still opens them."));
                // Multi-zone playback is offered only with a lighting license.
                if (configManager.HasLightingLicense)
                {
                    settingModels.Add(SettingModel.Create(
                        "Multi-Zone Playback", hostConfig, x => x.EnableMultiZonePlayback,
                        help: "Route cues to specific outputs by zone: adds a Zone field to cues and outputs. Fixture zones (zone dimmer, zone effects) work without this. While off, zone assignments on cues and outputs are kept but ignored."));
                }
                // The Remote Access, MCP and Integration API toggles carry no callback and set no
                // handler flag.
                settingModels.Add(SettingModel.Create(
                    "Enable Remote Access", hostConfig, x => x.TunnelProxyEnabled));
                settingModels.Add(SettingModel.Create(
                    "Enable MCP Server", hostConfig, x => x.McpServerEnabled,
                    help: "Expose a Model Context Protocol endpoint at /mcp so AI clients (Cursor, Claude, etc.) can control lights. Issue an MCP API key below or under User Management → API Keys, then use Authorization: Bearer <key> on /mcp. Off by default. Keep on a trusted LAN/VPN. See docs/mcp-server.md."));
                settingModels.Add(SettingModel.Create(
                    "Enable Integration API", hostConfig, x => x.IntegrationApiEnabled,
                    help: "Expose the versioned Integration API at /api/integration/v1 (HTTP + WebSocket) so external control systems such as Bitfocus Companion, Crestron or Node-RED can list cues and presets, execute them and receive live state. Issue an Integration API key below or under User Management → API Keys, then use Authorization: Bearer <key>. Off by default. Keep on a trusted LAN/VPN. See docs/integration-api.md."));
                // The OSC port is offered in every deployment. The two HTTP ports below are left
                // out on the Property deployment, the reverse of the Network block's Property-only
                // entries.
                settingModels.Add(SettingModel.Create(
                    "oscport", "OSC Port (requires restart)", hostConfig, x => x.OscPort, 1, 65535));
                if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.Property)
                {
                    settingModels.Add(SettingModel.Create(
                        "localhttpport", "Local HTTP Port (requires restart)", hostConfig, x => x.LocalHttpPort, 1, 65535));
                    settingModels.Add(SettingModel.Create(
                        "localhttpsport", "Local HTTPS Port (requires restart)", hostConfig, x => x.LocalHttpsPort, 1, 65535));
                }
                if (configManager.HasLightingLicense)
                {
                    // GetAudioDevices is called here, but its Select projection is not
                    // materialized, so the projection runs whenever the options are enumerated.
                    // All three audio entries set AudioChanged.
                    settingModels.Add(SettingModel.Create(
                        "Audio Device", hostConfig, x => x.AudioDeviceId, null, null, null, null,
                        audioManager.GetAudioDevices(true).Select(x => new InputOptionModel<string>(x.Id, x.Name)), null,
                        () =>
                        {
                            handler.AudioChanged = true;
                        }));
                    settingModels.Add(SettingModel.Create(
                        "Disable Audio", hostConfig, x => x.DisableAudio,
                        onChange: () =>
                        {
                            handler.AudioChanged = true;
                        }));
                    settingModels.Add(SettingModel.Create(
                        "Audio Sample Rate", hostConfig, x => x.AudioFrequency,
                        onChange: () =>
                        {
                            handler.AudioChanged = true;
                        }));
                }
                // Update Channel appears only when velopack.IsInstalled is true.
                if (velopack.IsInstalled)
                {
                    var channelOptions = Consts.VelopackChannelOptions()
                        .Select(o => new InputOptionModel<string>(o.Channel, o.Label));
                    // Create binds the entry to ReleaseChannel. Value is then overwritten before
                    // the entry is added, so the page starts from GetEffectiveChannel's answer for
                    // the stored channel.
                    var setting = SettingModel.Create(
                        "Update Channel", hostConfig, x => x.ReleaseChannel, null, null, null, null,
                        channelOptions);
                    // show the channel the app will actually update on
                    setting.Value = velopack.GetEffectiveChannel(hostConfig.ReleaseChannel);
                    settingModels.Add(setting);
                }
                // The White Label section needs its own license on top of system permission.
                if (configManager.HasWhiteLabelLicense)
                {
                    // A new list is assigned instead of clearing the old one, because the Network
                    // header still references the previous list; clearing it would empty that
                    // section.
                    settingsList = new List<SettingModel>();
                    mainList.Add(new SettingHeaderModel() { Header = "White Label Settings", Section = SettingHeaderModel.Sections.WhiteLabel, Settings = settingsList });
                    // Trace: on page load (isSave false) the fields are always listed. A save with
                    // WhiteLabelLocked true gives !true || !true = false, so only the lock toggle
                    // below is in the list. A save while unlocked lists them all.
                    if (!isSave || !hostConfig.WhiteLabelLocked)
                    {
                        settingsList.Add(SettingModel.Create(
                            "White Label Enabled", hostConfig, x => x.WhiteLabelEnabled));
                        settingsList.Add(SettingModel.Create(
                            "Product Name", hostConfig, x => x.ProductName));
                        settingsList.Add(SettingModel.Create(
                            "Product Url", hostConfig, x => x.ProductUrl));
                        settingsList.Add(SettingModel.Create(
                            "Copyright", hostConfig, x => x.Copyright));
                        settingsList.Add(SettingModel.Create(
                            "Manufacturer Name", hostConfig, x => x.ManufacturerName));
                        settingsList.Add(SettingModel.Create(
                            "Manufacturer Url", hostConfig, x => x.ManufacturerUrl));
                        settingsList.Add(SettingModel.Create(
                            "Support Url", hostConfig, x => x.SupportUrl));
                        settingsList.Add(SettingModel.Create(
                            "Show Custom Sample Links", hostConfig, x => x.ShowCustomSampleLinks));
                    }
                    // Added outside the lock check, so the lock toggle stays in the list in every
                    // case.
                    settingsList.Add(SettingModel.Create(
                        "White Label Settings Locked", hostConfig, x => x.WhiteLabelLocked));
                }
            }

            // Gated by preference permission rather than system permission. Its Section value is
            // Preferences, although the header reads Touchscreen.
            if (user.HasPermission(UserPermissions.ChangePreferenceSettings))
            {
                var settingModels = new List<SettingModel>();
                mainList.Add(new SettingHeaderModel() { Header = "Touchscreen", Section = SettingHeaderModel.Sections.Preferences, Settings = settingModels });
                // Display, LED and knob entries exist only on the Property deployment; the rest of
                // this section is offered everywhere.
                if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Property)
                {
                    settingModels.Add(SettingModel.Create(
                        "Backlight brightness", hostConfig, x => x.BacklightBrightness));
                    settingModels.Add(SettingModel.Create(
                        "Front LED brightness", hostConfig, x => x.FrontLedBrightness));
                    settingModels.Add(SettingModel.Create(
                        "Dim Display after X seconds", hostConfig, x => x.BacklightDurationSeconds1, null, 3600));
                    settingModels.Add(SettingModel.Create(
                        "Turn Off Display after X seconds", hostConfig, x => x.BacklightDurationSeconds2, null, 3600));
                    settingModels.Add(SettingModel.Create(
                        "Wrap Navigation", hostConfig, x => x.WrapNavigationKnob));
                    settingModels.Add(SettingModel.Create(
                        "Knob acceleration", hostConfig, x => x.KnobAcceleration, help:
                        "How the knob sets a slider on a panel. With acceleration a slow turn moves one percent per click and a fast turn takes bigger steps: up to 3 percent (Low), 5 percent (Medium) or 10 percent (High). Off moves two percent per click at any speed."));
                    settingModels.Add(SettingModel.Create(
                        "Back button nav order", hostConfig, x => x.BackButtonLast));
                    settingModels.Add(SettingModel.Create(
                        "Focus on Back button first", hostConfig, x => x.BackButtonFocusFirst));
                }
                settingModels.Add(SettingModel.Create(
                    "Display Name Instead of Code", hostConfig, x => x.DisplayNameInsteadOfCode));
                settingModels.Add(SettingModel.Create(
                    "Show Product Name when Idle", hostConfig, x => x.ShowProductNameWhenIdle));
                settingModels.Add(SettingModel.Create(
                    "Logo animation pause (seconds)", hostConfig, x => x.LogoAnimationPauseSeconds, 0, 3600, null, null, null,
                    "Seconds the home screen logo rests between animation runs: the built-in shine, or a custom home-logo.webp from the Images folder. 0 loops it seamlessly; leave it empty for no animation. It stops while the recorder is active or many universes are being sent."));
                // The play details and player control entries need a lighting license.
                if (configManager.HasLightingLicense)
                {
                    settingModels.Add(SettingModel.Create(
                        "Always Display Play Details on Home Page",
                        hostConfig, x => x.AlwaysDisplayPlayDetailsOnHomePage));
                    settingModels.Add(SettingModel.Create(
                        "Default player control to be visible",
                        hostConfig, x => x.DefaultPlayerControlVisible));
                }
                // Display Host Name is added for every user with preference permission, whatever
                // the deployment or license.
                settingModels.Add(SettingModel.Create(
                    "Display Host Name",
                    hostConfig, x => x.DisplayHostName));
            }
            // Advanced is added after Touchscreen, and its Experimental Features entry sets
            // OutputsChanged, the same flag Sig-Net Scope sets in the Protocol section.
            if (user.HasPermission(UserPermissions.ChangeSystemSettings))
            {
                var settingModels = new List<SettingModel>();
                mainList.Add(new SettingHeaderModel() { Header = "Advanced", Section = SettingHeaderModel.Sections.Advanced, Settings = settingModels });
                settingModels.Add(SettingModel.Create(
                    "Hide on-screen clock", hostConfig, x => x.HideOnScreenClock));
                settingModels.Add(SettingModel.Create(
                    "Experimental Features", hostConfig, x => x.ExperimentalFeatures, help:
                    "Turn on features that are still being developed and may change: currently Sig-Net output and input (onboarded from Utilities). Leave off for normal use.",
                    onChange: () => { handler.OutputsChanged = true; }));
            }
            if (user.HasPermission(UserPermissions.ChangeSystemSettings))
            {
                var settingModels = new List<SettingModel>();
                // Installer is the last section added, so it sits at the end of the page.
                mainList.Add(new SettingHeaderModel() { Header = "Installer", Section = SettingHeaderModel.Sections.Installer, Settings = settingModels });
                settingModels.Add(SettingModel.Create(
                    "Name", hostConfig, x => x.InstallerName, null, null, 0, null));
                settingModels.Add(SettingModel.Create(
                    "Info 1", hostConfig, x => x.InstallerInfo1, null, null, 0, null));
                settingModels.Add(SettingModel.Create(
                    "Info 2", hostConfig, x => x.InstallerInfo2, null, null, 0, null));
            }
            // Returns the handler the callbacks captured and the sections in the order added. A
            // user with none of the checked permissions gets an empty list, and building the list
            // sets no flag on the handler.
            return (handler, mainList);
        }
    }
}
