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
        /// <summary>
        /// Collects device settings, identity and every stored list into one snapshot source.
        /// Stored lists are read one after another, so any failure from the data manager ends the
        /// whole build.
        /// </summary>
        private async Task<ConfigSnapshotSource> BuildConfigSnapshotSource()
        {
            string? localIpAddress = null;

            // The network settings are optional here: a failure is logged at debug level and the
            // address stays null rather than aborting the snapshot.
            try
            {
                var interfaceSettings = await configManager.GetNetworkInterfaceSettings();
                localIpAddress = interfaceSettings?.Address;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Could not read the network settings for the config snapshot");
            }

            // The hardware id is cut to at most 12 characters, so a 20-character id keeps its
            // first 12 and a 5-character id is kept whole. An empty or null id becomes null.
            var hardwareId = configManager.CurrentHardwareId;
            var environment = PlatformEnvironment.Current;

            var source = new ConfigSnapshotSource
            {
                HostConfig = configManager.CurrentHostConfig,
                OutputConfig = configManager.CurrentOutputConfig,
                DeviceName = configManager.DeviceName,
                HardwareId = string.IsNullOrEmpty(hardwareId)
                    ? null
                    : hardwareId.Substring(0, Math.Min(12, hardwareId.Length)),
                AppVersion = configManager.GetCurrentVersion(false, (CultureInfo?)null)
            };

            source.Platform = environment.Platform.ToString();
            source.Deployment = environment.Deployment.ToString();
            source.LocalIpAddress = localIpAddress;

            // Each list call is awaited before the next starts, so they never run concurrently.
            source.Outputs = await dataManager.ListOutputs();
            source.InputMappings = await dataManager.ListInputMappings();
            source.Zones = await dataManager.ListZones();
            source.FixtureInstances = await dataManager.ListFixtureInstances();
            source.FixtureProfiles = await dataManager.ListFixtureProfiles();
            source.Cues = await dataManager.ListCues(null, null);
            source.Presets = await dataManager.ListPresets(null, true);
            source.Sounds = await dataManager.ListSounds(null, null);
            source.Timelines = await dataManager.ListTimelines(null, null);
            source.Schedules = await dataManager.ListSchedules();
            source.InputTriggers = await dataManager.ListInputTriggers();
            source.InstalledPlugins = await dataManager.ListInstalledPlugins();
            source.ControlSurfaces = await dataManager.ListControlSurfaces();

            return source;
        }
    }
}
