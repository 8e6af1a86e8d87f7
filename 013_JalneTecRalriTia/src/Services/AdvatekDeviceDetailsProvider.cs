/*
 * Builds the details model for devices whose family is "Advatek" by running three concurrent reads
 * through the API client: constant, config limited to selected paths, and statistic. The password
 * comes from the monitor service's matching entry. Only the config result decides reachability.
 * Without it, the generic baseline model is returned, with auth-failure and operator-disabled
 * flags where they apply. With it, pixel and aux ports come from the config, and electrical
 * details from the statistic read. Distinct protocols and sorted universe ids are then derived
 * from the finished port list.
 */
#pragma warning disable 1591

using Newtonsoft.Json.Linq;
using Microsoft.Extensions.Logging;

using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Fetches and assembles an Advatek device model from its HTTP JSON API.
    /// The constant, config and statistic reads are combined into a
    /// <see cref="DeviceDetailsModel"/>.
    /// </summary>
    public class AdvatekDeviceDetailsProvider : IDeviceDetailsProvider
    {
        private readonly ILogger<AdvatekDeviceDetailsProvider> log;
        private readonly AdvatekApiClient apiClient;
        /// <summary>
        /// Used only to look up the password of the monitored entry whose DeviceKey matches the
        /// device key.
        /// </summary>
        private readonly IDeviceMonitorService monitorService;

        /// <summary>
        /// The builders read exactly these keys: pix and pixPort scalars and arrays, plus the whole
        /// auxPort object, whose mode, dataSrc and uni arrays become aux ports.
        /// </summary>
        private static readonly string[] DetailsPaths =
            new string[] {"pix.dataSrc", "pix.expand", "pix.pixType",
                          "pixPort.startUni", "pixPort.pixCount", "pixPort.colorOrder",
                          "auxPort"};

        public AdvatekDeviceDetailsProvider(ILogger<AdvatekDeviceDetailsProvider> log,
            AdvatekApiClient apiClient, IDeviceMonitorService monitorService)
        {
            this.log = log;
            this.apiClient = apiClient;
            this.monitorService = monitorService;
        }

        /// <summary>
        /// Ordinal, case-sensitive comparison, so a family reported as "advatek" is not handled
        /// here.
        /// </summary>
        public bool CanHandle(PeripheralDevice device) => DeviceFamily.Of(device) == "Advatek";

        public int Priority => 100;

        public async Task<DeviceDetailsModel> GetDetailsAsync(PeripheralDevice device, CancellationToken cancellationToken = default)
        {
            // A device without an IP address gets the baseline model marked unreachable, and no
            // network call is made.
            var model = GenericDeviceDetailsProvider.BuildBaseModel(device);
            model.Kind = "advatek";
            if (device.IPAddress is null)
            {
                model.Reachable = false;
                return model;
            }

            var ipAddress = device.IPAddress;
            // A null or empty ApiVersion falls back to "v1.0" for all three reads.
            var apiVersion = string.IsNullOrEmpty(device.ApiVersion) ? "v1.0" : device.ApiVersion;
            // Null when the device is not monitored; the reads then receive a null password.
            var password = monitorService.MonitoredDevices.FirstOrDefault(d => d.DeviceKey == device.Key)?.Password;

            var constantTask = apiClient.ConstantReadAsync(ipAddress, apiVersion, password, cancellationToken);
            var configTask = apiClient.ConfigReadAsync(ipAddress, apiVersion, DetailsPaths, password, cancellationToken);
            var statisticTask = apiClient.StatisticReadAsync(ipAddress, apiVersion, password, cancellationToken);
            // If any read throws, this await rethrows and the whole call fails. After it, .Result
            // on each task returns at once because all have completed.
            await Task.WhenAll(constantTask, configTask, statisticTask);

            // The auth flags of the constant and statistic reads are discarded; only the config
            // flag is reported.
            var (constant, _) = constantTask.Result;
            var (config, configAuthFailed) = configTask.Result;
            var (statistic, _) = statisticTask.Result;

            // A missing config marks the device unreachable even when the constant or statistic
            // reads returned data.
            if (config == null)
            {
                log.LogDebug("Advatek details fetch returned no config for {IP}; returning baseline model", device.IPAddress);
                model.Reachable = false;
                model.AuthFailed = configAuthFailed;
                if (configAuthFailed)
                {
                    // The flag is set only when the call reports false; any other result leaves it
                    // false.
                    model.OperatorUserDisabled = await apiClient.GetOperatorUserEnabledAsync(device.IPAddress, cancellationToken) == false;
                }
                return model;
            }

            // The firmware version replaces the baseline value only when the constant read
            // supplies a non-empty ver.fw.
            var fw = constant?["ver"]?["fw"]?.ToString();
            if (!string.IsNullOrEmpty(fw))
            {
                model.FirmwareVersion = fw;
            }

            // Null when the constant read failed or lacks dev.pixPorts; BuildPixelPorts then
            // assumes 4.
            int? basePorts = constant?["dev"]?["pixPorts"]?.Value<int?>();
            var ports = new List<DevicePortModel>();
            // Pixel ports come first, then aux ports. Both number Index from 0, so only Selector
            // ("pix:0" and "aux:0") tells them apart.
            ports.AddRange(BuildPixelPorts(config, basePorts));
            ports.AddRange(BuildAuxPorts(config));
            model.Ports = ports.ToArray();

            if (statistic != null)
            {
                model.ElectricalDetails = BuildElectricalDetails(statistic);
            }

            // Drops empty protocols, "Off" and any "Aux…" source. Duplicates differing only in
            // case collapse to the first spelling seen.
            var protocols = ports
                .Select(p => p.Protocol)
                .Where(IsNetworkProtocol)
                .Select(p => p!)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();
            // Ports with start universes 5, 1, 5 and 0 yield [1, 5]; zero means no universe
            // assigned.
            var universeIds = ports
                .Where(p => p.StartUniverse > 0)
                .Select(p => p.StartUniverse)
                .Distinct()
                .OrderBy(u => u)
                .ToArray();
            model.Protocols = protocols;
            model.UniverseIds = universeIds;

            return model;
        }

        private static bool IsNetworkProtocol(string? p)
            => !string.IsNullOrEmpty(p)
                && !p.Equals("Off", StringComparison.OrdinalIgnoreCase)
                && !p.StartsWith("Aux", StringComparison.OrdinalIgnoreCase);

        /// <summary>
        /// Yields nothing when pixPort.startUni is absent or not an array; the other pix and
        /// pixPort fields are optional.
        /// </summary>
        private static IEnumerable<DevicePortModel> BuildPixelPorts(JObject config, int? basePorts)
        {
            var pix = config["pix"] as JObject;
            var pixPort = config["pixPort"] as JObject;
            var startUnis = pixPort?["startUni"] as JArray;
            if (startUnis == null)
            {
                yield break;
            }
            var pixCounts = pixPort!["pixCount"] as JArray;
            var colorOrders = pixPort["colorOrder"] as JArray;
            var dataSrc = pix?["dataSrc"]?.ToString();
            var pixType = pix?["pixType"]?.ToString();
            bool expand = pix?["expand"]?.Value<bool>() ?? false;
            // With expand off, the port count is capped by dev.pixPorts, or 4 when that is
            // unknown. With 8 startUni entries and pixPorts 4, that gives 4 ports; with expand on,
            // all 8.
            int slots = expand ? startUnis.Count : (basePorts ?? 4);
            int count = Math.Min(slots, startUnis.Count);

            for (int i = 0; i < count; i++)
            {
                // A null or missing entry becomes 0, so the port gets no universe text and a
                // UniverseCount of 0.
                int startUni = startUnis[i]?.Value<int?>() ?? 0;
                var port = new DevicePortModel
                {
                    Index = i,
                    Selector = $"pix:{i}",
                    Label = $"Pixel {i + 1}",
                    PortKind = "Pixel",
                    Mode = pixType,
                    Protocol = dataSrc,
                    StartUniverse = startUni,
                    Universes = startUni > 0 ? DataFormatting.FormatUniverseRange([startUni]) : null,
                    UniverseCount = startUni > 0 ? 1 : 0,
                };
                // The pixCount and colorOrder arrays may be shorter than startUni; ports beyond
                // their length simply lack that extra.
                if (pixCounts != null && i < pixCounts.Count)
                {
                    port.Extras["pixelCount"] = pixCounts[i]?.Value<int?>()?.ToString();
                }
                if (colorOrders != null && i < colorOrders.Count)
                {
                    port.Extras["colorOrder"] = colorOrders[i]?.ToString();
                }
                yield return port;
            }
        }

        private static IEnumerable<DevicePortModel> BuildAuxPorts(JObject config)
        {
            var auxPort = config["auxPort"] as JObject;
            if (auxPort == null)
            {
                yield break;
            }
            var modes = auxPort["mode"] as JArray;
            var dataSrcs = auxPort["dataSrc"] as JArray;
            var unis = auxPort["uni"] as JArray;
            // The port count follows the longest of the three arrays. With 2 modes, 2 sources and
            // 1 universe, the second port has StartUniverse 0 and no universe text.
            int count = Math.Max(modes?.Count ?? 0, Math.Max(dataSrcs?.Count ?? 0, unis?.Count ?? 0));

            for (int i = 0; i < count; i++)
            {
                int startUni = (unis != null && i < unis.Count) ? unis[i]?.Value<int>() ?? 0 : 0;
                yield return new DevicePortModel
                {
                    Index = i,
                    Selector = $"aux:{i}",
                    Label = $"Aux {i + 1}",
                    PortKind = "Aux",
                    Mode = (modes != null && i < modes.Count) ? modes[i]?.ToString() : null,
                    Protocol = (dataSrcs != null && i < dataSrcs.Count) ? dataSrcs[i]?.ToString() : null,
                    StartUniverse = startUni,
                    Universes = startUni > 0 ? DataFormatting.FormatUniverseRange([startUni]) : null,
                    UniverseCount = startUni > 0 ? 1 : 0,
                };
            }
        }

        // The statistic read reports bankVolt in millivolts and output
        // current in milliamps; the model holds volts and amps.
        private static ElectricalDetailsModel? BuildElectricalDetails(JObject statistic)
        {
            var banks = BuildPowerBanks(statistic);
            var temp = (JObject?)statistic["dev"]?["temp"];
            float? currentTemp = (float?)temp?["current"];
            float? minTemp = (float?)temp?["min"];
            float? maxTemp = (float?)temp?["max"];
            // Details are kept when there is at least one bank or a current temperature; min and
            // max alone are not enough.
            if (banks.Length == 0 && currentTemp == null)
            {
                return null;
            }
            return new ElectricalDetailsModel
            {
                Banks = banks,
                TemperatureC = currentTemp,
                TemperatureMinC = minTemp,
                TemperatureMaxC = maxTemp,
            };
        }

        /// <summary>
        /// Returns an empty array unless dev.bankVolt and pixPwrOuts.current are both non-empty
        /// arrays. The outputs are shared evenly among the banks.
        /// </summary>
        private static PowerBankModel[] BuildPowerBanks(JObject statistic)
        {
            var pix = statistic["pixPwrOuts"] as JObject;
            var bankVolt = statistic["dev"]?["bankVolt"] as JArray;
            if (pix == null || bankVolt == null || bankVolt.Count == 0)
            {
                return Array.Empty<PowerBankModel>();
            }
            var current = pix["current"] as JArray;
            if (current == null || current.Count == 0)
            {
                return Array.Empty<PowerBankModel>();
            }
            var fuseGood = pix["fuseGood"] as JArray;
            var stats = pix["stat"] as JArray;
            int bankCount = bankVolt.Count;
            // Integer division drops any remainder. For example, 2 banks and 9 currents give 4
            // outputs per bank, and the ninth current is ignored. Fewer currents than banks gives
            // banks with no outputs.
            int outputsPerBank = current.Count / bankCount;
            var banks = new PowerBankModel[bankCount];
            for (int b = 0; b < bankCount; b++)
            {
                // A missing voltage entry reads as 0 V; 12000 becomes 12.0.
                float voltage = (bankVolt[b]?.Value<int?>() ?? 0) / 1000f;
                var outputs = new PowerOutputModel[outputsPerBank];
                for (int o = 0; o < outputsPerBank; o++)
                {
                    // Outputs are laid out bank by bank, so bank 1, output 0 reads entry 4 when
                    // each bank has 4 outputs.
                    int idx = b * outputsPerBank + o;
                    outputs[o] = new PowerOutputModel
                    {
                        CurrentA = (current[idx]?.Value<int>() ?? 0) / 1000f,
                        FuseGood = fuseGood != null && idx < fuseGood.Count ? fuseGood[idx]?.Value<bool>() ?? true : true,
                        Status = stats != null && idx < stats.Count ? stats[idx]?.ToString() ?? string.Empty : string.Empty,
                    };
                }
                banks[b] = new PowerBankModel { VoltageV = voltage, Outputs = outputs };
            }
            return banks;
        }
    }
}
