/*
 * Static helpers for a Linux host that read system state from /sys and /proc files or from small
 * command-line tools. They cover CPU temperature, sysctl limits reported as config issues, snap
 * interface connections, discovery of USB serial tty devices, setting the system clock, wired link
 * speed and dialout group membership. The methods share no state. GetUsbTtyDevices uses
 * GetDirectoriesRecursive to walk each USB device folder, and the device roots it returns are what
 * ReadDeviceInfo reads attribute files from.
 */
using System.Diagnostics;
using System.Globalization;
using System.Net.NetworkInformation;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using Microsoft.Extensions.Logging;
using UnitsNet;

namespace JalneTec.RalriTia
{
    public static class LinuxIoHelper
    {
        /// <summary>
        /// Returns the first thermal zone, in directory enumeration order, whose type names a CPU
        /// sensor and whose temp file parses; any IO error gives null instead of an exception.
        /// </summary>
        public static Temperature? ReadCpuTemperature(ILogger log)
        {
            try
            {
                if (!Directory.Exists("/sys/class/thermal"))
                    return null;

                foreach (var dir in Directory.GetDirectories("/sys/class/thermal", "thermal_zone*"))
                {
                    var typePath = Path.Combine(dir, "type");
                    if (File.Exists(typePath))
                    {
                        var type = File.ReadAllText(typePath).Trim();
                        // Matched as substrings ignoring case, so a type such as x86_pkg_temp also
                        // counts.
                        if (type.Contains("pkg_temp", StringComparison.OrdinalIgnoreCase) ||
                            type.Contains("k10temp", StringComparison.OrdinalIgnoreCase) ||
                            type.Contains("cpu-thermal", StringComparison.OrdinalIgnoreCase) ||
                            type.Contains("cpu_thermal", StringComparison.OrdinalIgnoreCase))
                        {
                            var tempPath = Path.Combine(dir, "temp");
                            // The temp file holds millidegrees, so "45000" becomes 45 °C; a
                            // matching zone with an unreadable temp is skipped and the search goes
                            // on.
                            if (File.Exists(tempPath) && int.TryParse(File.ReadAllText(tempPath).Trim(), out var milliC))
                            {
                                return new Temperature(milliC, UnitsNet.Units.TemperatureUnit.MillidegreeCelsius);
                            }
                        }
                    }
                }
                return null;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Adds one issue per sysctl limit, each with a delegate that reads the current value:
        /// 1,024 IGMP memberships, 10,000 user namespaces except under snap, and 5,000,000 bytes
        /// for each of the receive and send buffer maximums.
        /// </summary>
        public static void CheckNetworkConfig(IList<ConfigIssue> issues)
        {
            issues.Add(ConfigIssue.RunCheckMinValue("IGMP_MAX_MEMBERSHIPS", "IGMP Max Memberships for Multicast",
                "net.ipv4.igmp_max_memberships must be >= {0:N0}, current = {1:N0}", IssueSeverities.Error, 1024,
                // ReSharper disable once ExplicitCallerInfoArgument
                () => VerifySysctlMinValue("/proc/sys/net/ipv4/igmp_max_memberships")));
            if (PlatformEnvironment.Current.Deployment != DeploymentEnvironment.Snap)
            {
                // ignore user namespace check for snap, as it is likely not needed there
                // and would cause false positives.
                issues.Add(ConfigIssue.RunCheckMinValue("MAX_USER_NAMESPACES", "Max User Namespaces ",
                    "user.max_user_namespaces must be >= {0:N0}, current = {1:N0}", IssueSeverities.Error, 10000,
                    // ReSharper disable once ExplicitCallerInfoArgument
                    () => VerifySysctlMinValue("/proc/sys/user/max_user_namespaces")));
            }
            issues.Add(ConfigIssue.RunCheckMinValue("RMEM_MAX", "Network receive buffer memory",
                "net.core.rmem_max must be >= {0:N0}, current = {1:N0}", IssueSeverities.Error, 5000000,
                // ReSharper disable once ExplicitCallerInfoArgument
                () => VerifySysctlMinValue("/proc/sys/net/core/rmem_max")));
            issues.Add(ConfigIssue.RunCheckMinValue("WMEM_MAX", "Network send buffer memory",
                "net.core.wmem_max must be >= {0:N0}, current = {1:N0}", IssueSeverities.Error, 5000000,
                // ReSharper disable once ExplicitCallerInfoArgument
                () => VerifySysctlMinValue("/proc/sys/net/core/wmem_max")));
        }

        public static Task<bool> CheckSnapInterfaceConnected(string interfaceName, ILogger log)
        {
            // Runs the blocking snapctl call on the thread pool.
            return Task.Run(() => CheckSnapInterfaceConnectedSync(interfaceName, log));
        }

        public static bool CheckSnapInterfaceConnectedSync(string interfaceName, ILogger log)
        {
            // ArgumentList passes the interface name as a single argument with no shell quoting;
            // null becomes an empty string.
            using var process = Process.Start(new ProcessStartInfo
            {
                FileName = "snapctl",
                ArgumentList = { "is-connected", interfaceName ?? string.Empty },
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            });

            if (process == null)
            {
                throw new Exception("Failed to start snapctl process");
            }

            // Both pipes are drained before waiting, so the child cannot stall writing to a full
            // pipe.
            process.StandardOutput.ReadToEnd();
            process.StandardError.ReadToEnd();
            process.WaitForExit(5000);

            // Exit code 0 means connected; any other code counts as not connected.
            return process.ExitCode == 0;
        }

        /// <summary>
        /// Pre-order walk: each folder is added with its depth before its children, and folders at
        /// maxDepth are added but not opened, so a call starting at depth 0 with maxDepth 3 lists
        /// four levels.
        /// </summary>
        public static void GetDirectoriesRecursive(string currentDir, int maxDepth, int currentDepth, List<(int Depth, string Path)> result)
        {
            result.Add((currentDepth, currentDir));
            if (currentDepth >= maxDepth)
                return;
            foreach (var subDir in Directory.GetDirectories(currentDir))
            {
                GetDirectoriesRecursive(subDir, maxDepth, currentDepth + 1, result);
            }
        }

        /// <summary>
        /// Finds the '/dev/ttyUSB' devices and the underlying USB device path (to query the serial number).
        /// </summary>
        /// <returns>USB device path, device path</returns>
        public static IList<(string DeviceRoot, string DevicePath)> GetUsbTtyDevices(ILogger log)
        {
            //iterate the bus USB devices
            const string usbRoot = "/sys/bus/usb/devices/";
            var usbEntries = new List<(string DeviceRoot, string DevicePath)>();
            foreach (var item in Directory.GetDirectories(usbRoot))
            {
                //iterate usb folders
                if (Directory.GetFiles(item, "manufacturer").Length == 1 &&
                    !Path.GetFileName(item).StartsWith("usb"))
                {
                    log.LogTrace("USB device folder: {UsbDeviceFolder}", item);
                    var folders = new List<(int Depth, string Path)>();
                    GetDirectoriesRecursive(item, 3, 0, folders);
                    foreach (var folder in folders)
                    {
                        // FTDI-style layout: root/1-1:1.0/ttyUSB0/tty sits at depth 3, and its
                        // parent's name gives /dev/ttyUSB0.
                        if (folder.Depth == 3 &&
                            folder.Path.EndsWith("/tty"))
                        {
                            var deviceName = Directory.GetParent(folder.Path)!.Name;
                            usbEntries.Add((item, $"/dev/{deviceName}"));
                            log.LogTrace("Found device (ftdi) {DeviceName}", deviceName);
                        }

                        // CDC-style layout: root/1-1:1.0/tty/ttyACM0 sits at depth 3 below a tty
                        // folder, and its own name gives /dev/ttyACM0.
                        if (folder.Depth == 3 && folder.Path.Contains("/tty/"))
                        {
                            var deviceName = Path.GetFileName(folder.Path);
                            usbEntries.Add((item, $"/dev/{deviceName}"));
                            log.LogTrace("Found device (cdc) {DeviceName}", deviceName);
                        }
                    }
                }
            }
            return usbEntries;
        }

        /// <summary>
        /// Reads one attribute file, such as a serial number, under a device root from
        /// GetUsbTtyDevices; the text is trimmed, and null is returned when the file is absent.
        /// </summary>
        public static string? ReadDeviceInfo(string deviceRoot, string key)
        {
            var file = Path.Combine(deviceRoot, key);
            if (File.Exists(file))
            {
                return File.ReadAllText(file).Trim();
            }
            return null;
        }

        public static void SetSystemDateTime(DateTime newDateTime, ILogger log)
        {
            try
            {
                // Month, day, hour, minute and four-digit year run together with no separators,
                // the order that date's set syntax takes; seconds are dropped.
                var formattedDate = newDateTime.ToString("MMddHHmmyyyy");
                var command = $"date {formattedDate}";

                using var process = Process.Start(new ProcessStartInfo()
                {
                    FileName = "/bin/sh",
                    Arguments = "-c \"" + command + "\"",
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });
                process!.WaitForExit();

                var output = process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();

                // A non-zero exit throws into the catch below, so failures are only logged and
                // never reach the caller.
                if (process.ExitCode != 0)
                {
                    throw new Exception($"Failed to set date: {error}");
                }

                log.LogInformation("Date set successfully: {Result}", output);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to set date/time: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Returns the speed of the fastest connected wired network interface in Mbit/s.
        /// </summary>
        public static int? GetNetworkSpeedMbit()
        {
            // Only Ethernet interfaces that are up are considered, so wireless and down links are
            // ignored.
            var candidates = NetworkInterface.GetAllNetworkInterfaces()
                .Where(x => x.NetworkInterfaceType == NetworkInterfaceType.Ethernet)
                .Where(x => x.OperationalStatus == OperationalStatus.Up)
                .ToList();
            if (candidates.Count == 0)
            {
                return null;
            }

            // prefer an interface the .NET API could read directly
            var directMatch = candidates.Where(x => x.Speed > 0).OrderByDescending(x => x.Speed).FirstOrDefault();
            if (directMatch != null)
            {
                // Converts bits per second to Mbit/s, so 1,000,000,000 becomes 1000.
                return (int)Math.Round(directMatch.Speed / 1_000_000d);
            }

            // Fallback: sysfs is read for each candidate in list order, and the first positive
            // value is returned rather than the fastest.
            foreach (var candidate in candidates)
            {
                var speed = TryGetNetworkSpeedFromSysFs(candidate.Name);
                if (speed is > 0)
                {
                    return speed;
                }
            }
            return null;
        }

        private static int? TryGetNetworkSpeedFromSysFs(string interfaceName)
        {
            try
            {
                var speedFile = Path.Combine("/sys/class/net", interfaceName, "speed");
                if (!File.Exists(speedFile))
                {
                    return null;
                }
                // The sysfs value is already in Mbit/s; -1, reported when there is no link, parses
                // but is rejected by the speed > 0 test.
                return int.TryParse(File.ReadAllText(speedFile).Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out var speed) && speed > 0 ? speed : null;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the raw sysctl value, and throws when the file is missing or its content is not
        /// an integer.
        /// </summary>
        private static int VerifySysctlMinValue(string path)
        {
            if (!File.Exists(path))
            {
                throw new Exception($"Sysctl file {path} does not exist");
            }
            var content = File.ReadAllText(path).Trim();
            if (!int.TryParse(content, out var value))
            {
                throw new InvalidCastException($"Invalid data in sysctl file {path}: '{content}' is not an integer");
            }
            return value;
        }

        public static async Task<bool> CheckDialoutGroupMembership(ILogger log)
        {
            var psi = new ProcessStartInfo
            {
                FileName = "id",
                Arguments = "-nG",
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                UseShellExecute = false,
                CreateNoWindow = true
            };

            using var process = Process.Start(psi);
            if (process == null)
                throw new Exception("Failed to execute 'id' command to check group membership.");

            // Waits up to five seconds before reading the output.
            process.WaitForExit(5000);
            var output = await process.StandardOutput.ReadToEndAsync();
            await process.StandardError.ReadToEndAsync();
            // id -nG prints space-separated group names; the result is true when any of them
            // equals dialout, ignoring case.
            return output.Trim().Split(' ').Any(g => g.Equals("dialout", StringComparison.OrdinalIgnoreCase));
        }
    }
}
