/*
 * Builds plain-text diagnostic reports about the device and packs them into a zip file for
 * support. GetSummary and GetDetails each fetch the device status once through
 * GetDeviceStatusSafe, which yields null on failure, and pass it to AppendSummary. GetDetails then
 * adds system, network, linked-unit, content-count and plugin sections. CreateSupportPackage
 * writes that detail text into a zip, adds a database snapshot made in a temporary work folder
 * and, when allowed, recent log files up to a size cap. It returns the zip path and removes the
 * work folder in every case.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    public class SupportInfoService : ISupportInfoService
    {
        /// <summary>
        /// Days of logs kept, counting today. The cutoff in AddRecentLogs is today minus (LogDays -
        /// 1), so 3 covers today and the two days before.
        /// </summary>
        private const int LogDays = 3;
        /// <summary>
        /// Cap of 50 MiB on the summed sizes of log files added to the package. The sizes are file
        /// lengths on disk, not compressed sizes.
        /// </summary>
        private const long MaxLogBytes = 50L * 1024 * 1024;

        private readonly ILogger log;
        private readonly IConfigManager configManager;
        private readonly IIoManager ioManager;
        private readonly IAudioManager audioManager;
        private readonly IStorageManager storageManager;
        private readonly IServiceProvider serviceProvider;

        public SupportInfoService(
            ILogger<SupportInfoService> logger,
            IConfigManager configManager,
            IIoManager ioManager,
            IAudioManager audioManager,
            IStorageManager storageManager,
            IServiceProvider serviceProvider)
        {
            log = logger;
            this.configManager = configManager;
            this.ioManager = ioManager;
            this.audioManager = audioManager;
            this.storageManager = storageManager;
            this.serviceProvider = serviceProvider;
        }

        /// <summary>
        /// Returns only the summary section, without the system, network, linked-unit, content and
        /// plugin sections that GetDetails adds.
        /// </summary>
        public async Task<string> GetSummary()
        {
            StringBuilder sb = new StringBuilder();
            // The status is null if the I/O manager failed, and every later use must allow for
            // that.
            DeviceStatus deviceStatus = await GetDeviceStatusSafe();

            AppendSummary(sb, deviceStatus);

            return sb.ToString();
        }

        public async Task<string> GetDetails()
        {
            StringBuilder sb = new StringBuilder();
            DeviceStatus deviceStatus = await GetDeviceStatusSafe();

            AppendSummary(sb, deviceStatus);

            sb.AppendLine();
            sb.AppendLine("System");

            SystemStartupStatsInfo startupStats = SystemStartupStats.Collect(ConfigManager.DataFolder);
            CpuDiagnosticsInfo cpuDiagnostics = CpuDiagnostics.Collect();
            PlatformEnvironmentInfo platformInfo = PlatformEnvironment.Current;

            AppendLine(sb, "Platform", $"{platformInfo.Platform}, deployment {platformInfo.Deployment}, production {platformInfo.IsProduction}");
            AppendLine(sb, "OS", $"{startupStats.OsDescription} ({startupStats.OsArchitecture})");
            AppendLine(sb, "CPU", $"{startupStats.CpuModel ?? "unknown"} x{startupStats.ProcessorCount}, hypervisor {cpuDiagnostics.Hypervisor ?? "unknown"}");
            AppendLine(sb, "Runtime", cpuDiagnostics.RuntimeVersion);
            AppendLine(sb, "Memory available", $"{startupStats.AvailableMemoryMb:N0} of {startupStats.TotalMemoryMb:N0} MB");

            // Swap is reported only when its total is known, so systems without swap data get no
            // line.
            if (startupStats.SwapTotalMb.HasValue)
            {
                AppendLine(sb, "Swap used", $"{startupStats.SwapUsedMb:N0} of {startupStats.SwapTotalMb:N0} MB");
            }

            AppendLine(sb, "Data drive free", $"{startupStats.DataDriveFreeMb:N0} of {startupStats.DataDriveTotalMb:N0} MB");

            // The null-conditional check covers both a missing device status and a status without
            // a board sensor reading.
            if (deviceStatus?.BoardTemperature != null)
            {
                AppendLine(sb, "Board Temp", FormatTemperature(deviceStatus.BoardTemperature.Value));
            }

            if (deviceStatus?.NetworkSpeedMbit != null)
            {
                AppendLine(sb, "Network speed", $"{deviceStatus.NetworkSpeedMbit} Mbit/s");
            }

            AppendLine(sb, "Audio System", GetAudioDetails());
            AppendLine(sb, "Process", $"{Environment.ProcessId}, {Environment.ProcessPath}");

            sb.AppendLine();
            sb.AppendLine("Network");

            foreach (string networkLine in GetNetworkLines())
            {
                sb.AppendLine($"  {networkLine}");
            }

            sb.AppendLine();
            sb.AppendLine("Linked Units");
            await AppendLinkedUnits(sb);

            sb.AppendLine();
            sb.AppendLine("Content");
            // Each count is fetched on its own, so one failing query prints "unknown" for that
            // line only and the rest still appear.
            AppendLine(sb, "Presets", await SafeCount(() => storageManager.GetPresetCount()));
            AppendLine(sb, "Cues", await SafeCount(() => storageManager.GetCueCount()));
            AppendLine(sb, "Sounds", await SafeCount(() => storageManager.GetSoundCount()));
            AppendLine(sb, "Timelines", await SafeCount(() => storageManager.GetTimelineCount()));
            AppendLine(sb, "Fixtures", await SafeCount(() => storageManager.GetFixtureCount()));

            // GetService returns null when no plugin manager is registered, and then the whole
            // Plugins section is left out.
            IPluginManager pluginManager = serviceProvider.GetService<IPluginManager>();

            if (pluginManager != null)
            {
                sb.AppendLine();
                sb.AppendLine("Plugins");

                IReadOnlyList<Models.PluginRuntimeStatus> pluginStatuses = pluginManager.GetStatuses();

                // An empty list prints "None"; the loop below then runs zero times.
                if (pluginStatuses.Count == 0)
                {
                    sb.AppendLine("  None");
                }

                foreach (var status in pluginStatuses.OrderBy(x => x.Code))
                {
                    // The " - error" suffix is added only when the plugin reports a non-empty
                    // error.
                    string errorText = string.IsNullOrEmpty(status.Error) ? string.Empty : " - " + status.Error;
                    sb.AppendLine($"  {status.Name ?? status.Code} {status.Version} ({status.State}){errorText}");
                }
            }

            return sb.ToString();
        }

        public async Task<string> CreateSupportPackage(bool includeLogs)
        {
            // A GUID in "N" format gives a unique folder name per call. The zip sits beside the
            // folder rather than inside it, so deleting the folder in finally leaves the zip for
            // the caller.
            string workFolder = Path.Combine(Path.GetTempPath(), "jalnetec-support-" + Guid.NewGuid().ToString("N"));
            string zipFile = workFolder + ".zip";

            try
            {
                Directory.CreateDirectory(workFolder);

                // The details are built before the zip is opened, so a failure here throws before
                // any zip file exists.
                string details = await GetDetails();

                await using (var zip = await ZipFile.OpenAsync(zipFile, ZipArchiveMode.Create))
                {
                    var entry = zip.CreateEntry("support-info.txt", CompressionLevel.Optimal);

                    // The text entry's writer is disposed before the next entry is created,
                    // because a ZipArchive in Create mode allows only one open entry at a time.
                    await using (var stream = await entry.OpenAsync())
                    await using (var writer = new StreamWriter(stream, new UTF8Encoding(false)))
                    {
                        await writer.WriteAsync(details);

                        if (!includeLogs)
                        {
                            await writer.WriteAsync(Environment.NewLine + "Logs not included (the user has no Download Logs permission)" + Environment.NewLine);
                        }
                    }

                    // The snapshot is written under the work folder so that finally deletes it. A
                    // null or missing path means the database is simply not included.
                    string databaseSnapshot = await storageManager.CreateDatabaseSnapshot(Path.Combine(workFolder, "db"));

                    if (databaseSnapshot != null && File.Exists(databaseSnapshot))
                    {
                        await zip.CreateEntryFromFileAsync(databaseSnapshot, Path.GetFileName(databaseSnapshot), CompressionLevel.Optimal);
                    }

                    if (includeLogs)
                    {
                        await AddRecentLogs(zip);
                    }
                }

                // The size is read after the archive is disposed, so it reflects the complete file
                // on disk.
                log.LogInformation("Created support package {ZipFile}, {ZipFileSize} bytes", zipFile, new FileInfo(zipFile).Length);

                return zipFile;
            }
            catch
            {
                // A partly written zip is deleted on any failure, and the bare throw rethrows the
                // original exception with its stack.
                if (File.Exists(zipFile))
                {
                    File.Delete(zipFile);
                }

                throw;
            }
            finally
            {
                // Runs on success and failure alike, recursively removing the snapshot and
                // anything else in the work folder.
                if (Directory.Exists(workFolder))
                {
                    Directory.Delete(workFolder, true);
                }
            }
        }

        /// <summary>
        /// Writes the label/value lines shared by both reports: identity, version, hardware,
        /// license, resource use, clock and config issues.
        /// </summary>
        private void AppendSummary(StringBuilder sb, DeviceStatus deviceStatus)
        {
            HostConfig hostConfig = configManager.CurrentHostConfig;
            CultureInfo cultureInfo = hostConfig.CultureInfo;

            AppendLine(sb, "Device/Machine Name", configManager.DeviceName + " / " + ApplicationPaths.MachineName);
            AppendLine(sb, "App Version", configManager.GetCurrentVersion(true, cultureInfo));
            AppendLine(sb, "Hardware", ioManager.HardwareModel + ", " + PlatformEnvironment.Current.Description);
            AppendLine(sb, "Hardware ID", configManager.CurrentHardwareId);

            // The UUID is looked up only on Balena platforms, and the line is written only when a
            // non-empty value comes back.
            string balenaDeviceUuid = PlatformEnvironment.Current.IsBalena ? BalenaManager.GetDeviceUUID() : null;

            if (!string.IsNullOrEmpty(balenaDeviceUuid))
            {
                AppendLine(sb, "Balena UUID", balenaDeviceUuid);
            }

            // A demo license prints "DEMO" instead of the feature list. Otherwise the features are
            // sorted and comma-joined, giving an empty value when there are none.
            string licenses = configManager.HasDemoLicense
                ? "DEMO"
                : string.Join(", ", configManager.LicenseFeatures.OrderBy(x => x));

            AppendLine(sb, "License", licenses);

            // Resource lines need the live status and are skipped entirely when it could not be
            // read.
            if (deviceStatus != null)
            {
                AppendLine(sb, "Up Time", $"app {FormatDuration(deviceStatus.AppUpTime)}, OS {FormatDuration(deviceStatus.SystemUpTime)}");
                AppendLine(sb, "CPU", $"{deviceStatus.SysCpuUsage:0}% system, {deviceStatus.AppCpuUsage:0}% app" + (deviceStatus.CpuTemperature.HasValue ? ", " + FormatTemperature(deviceStatus.CpuTemperature.Value) : string.Empty));
                AppendLine(sb, "Memory", $"{deviceStatus.SysMemoryUsageMB:N0} of {deviceStatus.SysMemoryTotalMB:N0} MB used, app {deviceStatus.AppMemoryUsageMB:N0} MB");
                AppendLine(sb, "Storage", $"{deviceStatus.StorageUsageMB:N0} of {deviceStatus.StorageTotalMB:N0} MB used");
            }

            // The invariant culture and a fixed pattern keep the clock readable regardless of the
            // device culture, for example "2024-01-05 14:03:09".
            AppendLine(sb, "Device Clock", hostConfig.CurrentTime.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + " (" + hostConfig.DisplayTimeZone + ")");

            // Information-level issues are dropped. The count line is followed by one indented
            // line per remaining issue.
            List<ConfigIssue> configIssues = configManager.ConfigIssues.Where(x => x.Severity != IssueSeverities.Information).ToList();

            if (configIssues.Count == 0)
            {
                AppendLine(sb, "Config Issues", "None");
            }
            else
            {
                AppendLine(sb, "Config Issues", configIssues.Count.ToString(CultureInfo.InvariantCulture));

                foreach (ConfigIssue configIssue in configIssues)
                {
                    sb.AppendLine($"  {configIssue.Severity}: {configIssue.Name} - {configIssue.ErrorDescription}");
                }
            }
        }
        /// <summary>
        /// Copies recent log files from the temp log folder into a "logs/" folder inside the zip.
        /// The newest files come first until the size cap is reached.
        /// </summary>
        private async Task AddRecentLogs(ZipArchive zip)
        {
            string logFolder = Path.Combine(Path.GetTempPath(), "RalriTiaLogs");

            if (!Directory.Exists(logFolder))
            {
                return;
            }

            // Uses local dates. If today is the 10th, the cutoff is the 8th at 00:00, so files
            // last written on the 8th, 9th or 10th qualify.
            DateTime cutoff = DateTime.Today.AddDays(-(LogDays - 1));

            // Sorting newest first makes the cap drop the oldest files rather than the most recent
            // ones.
            List<FileInfo> logFiles = Directory.GetFiles(logFolder, "RalriTia-*.log")
                .Select(x => new FileInfo(x))
                .Where(x => x.LastWriteTime >= cutoff)
                .OrderByDescending(x => x.LastWriteTime)
                .ToList();

            long totalBytes = 0;

            foreach (FileInfo logFile in logFiles)
            {
                // The totalBytes > 0 test lets the first file in even if it alone exceeds the cap.
                // Later files are skipped one by one, so a smaller older file can still fit. For
                // example, files of 40 MB, 15 MB and 5 MB add 40, skip 15, then add 5 for a total
                // of 45.
                if (totalBytes + logFile.Length > MaxLogBytes && totalBytes > 0)
                {
                    log.LogDebug("Support package log cap reached, skipping {LogFile}", logFile.Name);
                    continue;
                }

                try
                {
                    // FileShare.ReadWrite | Delete lets the logger keep writing to or rotating the
                    // file while it is copied. The last argument opens it for asynchronous I/O
                    // with an 81920-byte buffer.
                    await using (var source = new FileStream(logFile.FullName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete, 81920, true))
                    await using (var destination = await zip.CreateEntry("logs/" + logFile.Name, CompressionLevel.Optimal).OpenAsync())
                    {
                        await source.CopyToAsync(destination);

                        // The total uses the length measured when the file list was built, not the
                        // bytes actually copied.
                        totalBytes += logFile.Length;
                    }
                }
                catch (IOException ex)
                {
                    // Only IOException is caught here, so an unreadable file is logged and
                    // skipped. Any other exception type aborts the whole package.
                    log.LogDebug(ex, "Could not add {LogFile} to the support package", logFile.Name);
                }
            }
        }

        /// <summary>
        /// Output counts are appended only when audio is available and at least one speaker exists,
        /// for example ", 1 output" or ", 2 outputs".
        /// </summary>
        private string GetAudioDetails()
        {
            string audioDetails = audioManager.DeviceDetails;

            if (audioManager.Available && audioManager.SpeakerCount > 0)
            {
                audioDetails += $", {audioManager.SpeakerCount} {(audioManager.SpeakerCount == 1 ? "output" : "outputs")}";
            }

            return audioDetails;
        }

        /// <summary>
        /// Lazy iterator that yields one text line per non-loopback interface with at least one
        /// IPv4 address, ordered by name. A failure to enumerate interfaces yields no lines.
        /// </summary>
        private static IEnumerable<string> GetNetworkLines()
        {
            NetworkInterface[] networkInterfaces;

            try
            {
                networkInterfaces = NetworkInterface.GetAllNetworkInterfaces();
            }
            catch (NetworkInformationException)
            {
                yield break;
            }

            foreach (NetworkInterface networkInterface in networkInterfaces.Where(x => x.NetworkInterfaceType != NetworkInterfaceType.Loopback).OrderBy(x => x.Name))
            {
                string addresses;

                try
                {
                    addresses = string.Join(", ", networkInterface.GetIPProperties().UnicastAddresses
                        .Where(x => x.Address.AddressFamily == AddressFamily.InterNetwork)
                        .Select(x => $"{x.Address}/{x.PrefixLength}"));
                }
                catch (NetworkInformationException)
                {
                    addresses = string.Empty;
                }

                // Interfaces without an IPv4 address, or whose properties could not be read, are
                // left out.
                if (string.IsNullOrEmpty(addresses))
                {
                    continue;
                }

                // Speed is in bits per second, and integer division gives Mbit/s: 1000000000
                // becomes "1,000 Mbit/s". It is shown only for interfaces that are up and report a
                // positive speed.
                string speed = networkInterface.OperationalStatus == OperationalStatus.Up && networkInterface.Speed > 0
                    ? $", {networkInterface.Speed / 1000000:N0} Mbit/s"
                    : string.Empty;

                // Each address byte becomes two uppercase hex digits joined by colons. An empty
                // physical address gives an empty string, and the MAC part is then omitted.
                string mac = string.Join(":", networkInterface.GetPhysicalAddress().GetAddressBytes().Select(x => x.ToString("X2", CultureInfo.InvariantCulture)));

                string macPart = string.IsNullOrEmpty(mac) ? string.Empty : ", MAC " + mac;

                yield return $"{networkInterface.Name}: {networkInterface.OperationalStatus}{speed}, {addresses}{macPart}";
            }
        }

        /// <summary>
        /// Any exception from the I/O manager is logged at debug level and turned into null, so the
        /// reports still render without device status.
        /// </summary>
        private async Task<DeviceStatus> GetDeviceStatusSafe()
        {
            try
            {
                return await ioManager.GetDeviceStatus();
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Device status unavailable for support info");
                return null;
            }
        }

        /// <summary>
        /// Any failure, including a throwing delegate, becomes "unknown". Success is formatted with
        /// group separators, for example 12345 becomes "12,345".
        /// </summary>
        private static async Task<string> SafeCount(Func<Task<int>> getCount)
        {
            try
            {
                return (await getCount()).ToString("N0", CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return "unknown";
            }
        }

        /// <summary>
        /// Writes the role of this unit and its link details. Any exception appends an "Error" line
        /// while keeping the lines already written, so the rest of the report is not lost.
        /// </summary>
        private async Task AppendLinkedUnits(StringBuilder sb)
        {
            try
            {
                var provider = serviceProvider.GetService<JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitRoleProvider>();

                if (provider != null)
                {
                    // The provider is refreshed before reading Current, so the report reflects the
                    // latest role data. Without a provider the role falls back to Standalone.
                    await provider.RefreshAsync();
                }

                JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitRoleInfo roleInfo = provider?.Current
                    ?? JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitRoleInfo.Standalone;

                // RunsAsSatellite is the mode the app is running in.
                // CurrentHostConfig.IsSatellite, checked in the else branch, is the configured
                // mode and can differ until a restart.
                if (configManager.RunsAsSatellite)
                {
                    var link = serviceProvider.GetService<JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitHttpClient>();
                    string mainUnitName = roleInfo.MainUnitName ?? "name not known yet";

                    if (roleInfo.MainUnitUuid != null)
                    {
                        mainUnitName = mainUnitName + $" ({roleInfo.MainUnitUuid.Value:D})";
                    }

                    AppendLine(sb, "Role", "Satellite Unit");
                    AppendLine(sb, "Main Unit", mainUnitName);

                    if (!string.IsNullOrEmpty(roleInfo.MainUnitHardwareId))
                    {
                        AppendLine(sb, "Main Unit hardware ID", roleInfo.MainUnitHardwareId);
                    }

                    AppendLine(sb, "Main Unit address", configManager.CurrentHostConfig.MainUnitAddress + " (" + (link?.MainUnitWebUrl ?? "not resolved") + ")");
                    // Three states: true gives "yes", false gives "no", and null or a missing
                    // client gives "not yet".
                    AppendLine(sb, "Linked", link?.Connected.Value == true ? "yes" : link?.Connected.Value == false ? "no" : "not yet");

                    if (!string.IsNullOrEmpty(link?.LastError.Value))
                    {
                        AppendLine(sb, "Link state", link.LastError.Value);
                    }

                    if (!string.IsNullOrEmpty(link?.ServerAppVersion))
                    {
                        AppendLine(sb, "Main Unit version", link.ServerAppVersion);
                    }

                    if (!string.IsNullOrEmpty(link?.VersionWarning))
                    {
                        AppendLine(sb, "Version warning", link.VersionWarning);
                    }

                    if (link?.OwnApiId != null)
                    {
                        AppendLine(sb, "Api row on the Main Unit", link.OwnApiId.Value.ToString(CultureInfo.InvariantCulture));
                    }
                }
                else
                {
                    if (configManager.CurrentHostConfig.IsSatellite)
                    {
                        AppendLine(sb, "Restart pending", "becomes a Satellite Unit of " + configManager.CurrentHostConfig.MainUnitAddress + " after a restart");
                    }

                    AppendLine(sb, "Role", roleInfo.IsMain ? "Main Unit" : "Standalone");

                    var registry = serviceProvider.GetService<JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitRegistry>();
                    var apis = await storageManager.ListSatelliteUnitApis();

                    foreach (Api api in apis.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase))
                    {
                        JalneTec.RalriTia.Services.LinkedUnits.LinkedUnitInfo info = registry?.GetInfo(api.ApiId);
                        var connection = registry?.Get(api.ApiId);

                        // An unapproved API always reads "pending approval", even if a connection
                        // exists. Otherwise a live registry connection means "linked".
                        string state = !api.Approved ? "pending approval" : connection != null ? "linked" : "not linked";
                        // The live connection's version is preferred over the stored registry
                        // info, with a fixed text when neither is known.
                        string version = connection?.AppVersion ?? info?.AppVersion ?? "version not known";
                        string address = info?.Address ?? "address not known";
                        // Includes the UTC offset ("zzz") so connect times from different zones
                        // can be compared.
                        string lastConnect = api.LastConnect.HasValue ? api.LastConnect.Value.ToString("yyyy-MM-dd HH:mm:ss zzz", CultureInfo.InvariantCulture) : "never";

                        AppendLine(sb, $"Satellite Unit {api.Name}", $"{state}, {address}, {version}, last connect {lastConnect}");
                    }
                }
            }
            catch (Exception ex)
            {
                AppendLine(sb, "Error", ex.Message);
            }
        }

        /// <summary>
        /// Every report line uses the "label: value" shape. A null value leaves just "label: ".
        /// </summary>
        private static void AppendLine(StringBuilder sb, string label, string value)
        {
            sb.AppendLine($"{label}: {value}");
        }

        /// <summary>
        /// Celsius with one decimal, for example 48.27 degrees becomes "48.3 C".
        /// </summary>
        private static string FormatTemperature(UnitsNet.Temperature temperature)
        {
            return $"{temperature.DegreesCelsius:0.0} C";
        }

        /// <summary>
        /// Picks the two or three largest useful units. Examples: 1 day 2 h 5 min gives "1d 2h 5m",
        /// 90 minutes gives "1h 30m", and 45 seconds gives "0m 45s". The (int) cast truncates
        /// partial days.
        /// </summary>
        private static string FormatDuration(TimeSpan duration)
        {
            if (duration.TotalDays >= 1)
            {
                return $"{(int)duration.TotalDays}d {duration.Hours}h {duration.Minutes}m";
            }

            if (duration.TotalHours >= 1)
            {
                return $"{duration.Hours}h {duration.Minutes}m";
            }

            return $"{duration.Minutes}m {duration.Seconds}s";
        }
    }
}
