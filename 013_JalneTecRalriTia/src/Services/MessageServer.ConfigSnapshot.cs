/*
 * Gathers the server's configuration, device identity, platform details and stored collections
 * such as outputs, zones, fixtures, cues and schedules into one ConfigSnapshotSource.
 * Configuration and identity come from configManager and the collections from dataManager. Only
 * the network address lookup is guarded, so a failure there leaves the address empty while the
 * snapshot is still built.
 */
using System;
using System.Globalization;
using System.Threading.Tasks;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.ConfigSnapshot;
using JalneTec.RalriTia.Interfaces;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    public partial class MessageServer : IMessageServer, IServerOperations, ILocalOperations
    {
        private async Task<ConfigSnapshotSource> BuildConfigSnapshotSource()
        {
            // Stays null when the settings call throws or returns no settings, so the snapshot
            // carries no address.
            string? localIpAddress = null;

            try
            {
                var interfaceSettings = await configManager.GetNetworkInterfaceSettings();
                localIpAddress = interfaceSettings?.Address;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Could not read the network settings for the config snapshot");
            }

            // The id is cut to at most its first 12 characters below: a 20-character id keeps 12,
            // a 5-character id is kept whole, and a null or empty id becomes null.
            var hardwareId = configManager.CurrentHardwareId;
            var environment = PlatformEnvironment.Current;

            // The collections are awaited one after another in the listed order. Unlike the
            // network lookup, an exception from any of them is not caught and ends this method
            // without a result.
            var source = new ConfigSnapshotSource
            {
                HostConfig = configManager.CurrentHostConfig,
                OutputConfig = configManager.CurrentOutputConfig,
                DeviceName = configManager.DeviceName,
                HardwareId = string.IsNullOrEmpty(hardwareId)
                    ? null
                    : hardwareId.Substring(0, Math.Min(12, hardwareId.Length)),
                AppVersion = configManager.GetCurrentVersion(false, (CultureInfo?)null),
                Platform = environment.Platform.ToString(),
                Deployment = environment.Deployment.ToString(),
                LocalIpAddress = localIpAddress,

                Outputs = await dataManager.ListOutputs(),
                InputMappings = await dataManager.ListInputMappings(),
                Zones = await dataManager.ListZones(),
                FixtureInstances = await dataManager.ListFixtureInstances(),
                FixtureProfiles = await dataManager.ListFixtureProfiles(),
                Cues = await dataManager.ListCues(null, null),
                Presets = await dataManager.ListPresets(null, true),
                Sounds = await dataManager.ListSounds(null, null),
                Timelines = await dataManager.ListTimelines(null, null),
                Schedules = await dataManager.ListSchedules(),
                InputTriggers = await dataManager.ListInputTriggers(),
                InstalledPlugins = await dataManager.ListInstalledPlugins(),
                ControlSurfaces = await dataManager.ListControlSurfaces(),
            };

            return source;
        }
    }
}
