/*
 * Serves as the base for platform-specific I/O managers. Mounting, unmounting and user activity
 * are abstract, while network, Wi-Fi, device status and Internet Passthrough have virtual defaults
 * that report nothing, false or unsupported. CPU usage comes from a nested sampler that keeps the
 * previous accumulated counters and turns their difference into percentages. A 60-second health
 * timer runs that sampler, caches the result for GetCpuUsage, writes it into the device status and
 * logs it. A reference-counted token raises the disableDisplaySleep flag while any token is
 * undisposed, and static helpers build the local web UI address and open it in a browser outside
 * the device deployment.
 */
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    public abstract class BaseIoManager
    {
        /// <summary>
        /// Number of outstanding tokens from GetDisableDisplaySleepToken, changed only through
        /// Interlocked so tokens can be created and disposed on different threads.
        /// </summary>
        private int disableDisplaySleepCounter;
        /// <summary>
        /// Set by every new token and cleared only when the counter drops back to 0; subclasses can
        /// read it.
        /// </summary>
        protected bool disableDisplaySleep = false;
        protected readonly ILogger log;
        /// <summary>
        /// Null until StartHealthTimer runs; StopHealthTimer disposes it and sets it back to null,
        /// so the timer can be started again later.
        /// </summary>
        private Timer? healthTimer;

        // The CPU usage is sampled once per health tick and cached for other callers.
        private (double Sys, double App)? lastCpuUsage;
        /// <summary>
        /// Guards lastCpuUsage, which the health callback writes on a thread-pool thread while
        /// GetCpuUsage may read it from any caller.
        /// </summary>
        private readonly object cpuUsageLock = new();

        public abstract bool IsMounted(string deviceName);

        public abstract bool MountDevice(string deviceName, string fileSystem);

        public abstract bool UnmountDevice(string mountPoint);

        public abstract void UserActivity();

        // Shared usage-sample calculation used by GetCpuUsage.
        protected sealed class CpuUsageSampler
        {
            private readonly object sampleLock = new();
            private long prevBusyTicks;
            private long prevTotalTicks;
            private TimeSpan prevAppCpuTime;
            private long prevTimestamp;
            /// <summary>
            /// False until the first Sample call, which therefore uses lifetime averages instead of
            /// deltas.
            /// </summary>
            private bool hasBaseline;

            // systemCpuTimes: busy and total CPU ticks across all processors, or null when
            // not available. Returns the (system, application) usage in percent rounded to
            // one decimal, both 0..100%.
            public (double Sys, double App) Sample(Func<(long BusyTicks, long TotalTicks)?> systemCpuTimes)
            {
                (long BusyTicks, long TotalTicks)? totals;
                // An exception from the delegate, such as a malformed /proc/stat line, is treated
                // like "not available": sys stays 0 but app is still computed.
                try
                {
                    totals = systemCpuTimes();
                }
                catch
                {
                    totals = null;
                }

                // TotalProcessorTime sums CPU time over all threads of the process, so it can grow
                // faster than wall time on several cores; the app formulas divide by
                // ProcessorCount for that reason.
                using var process = Process.GetCurrentProcess();
                TimeSpan appCpuTime = process.TotalProcessorTime;
                long now = Stopwatch.GetTimestamp();

                double sys = 0;
                double app = 0;

                lock (sampleLock)
                {
                    if (hasBaseline)
                    {
                        // Both values are accumulated times, so the interval between two
                        // samples gives the usage since the previous sample, normalised by
                        // the number of processors so that 100% means the whole machine.
                        if (totals != null)
                        {
                            long busyDelta = totals.Value.BusyTicks - prevBusyTicks;
                            long totalDelta = totals.Value.TotalTicks - prevTotalTicks;
                            // Two samples that read the same counters would give a zero total
                            // delta; sys then stays 0 instead of dividing by zero.
                            if (totalDelta > 0)
                            {
                                // Example: busy 500 to 650 and total 2000 to 2300 gives 150 / 300
                                // * 100 = 50%.
                                sys = (double)busyDelta / totalDelta * 100.0;
                            }
                        }
                        double elapsedSeconds = (double)(now - prevTimestamp) / Stopwatch.Frequency;
                        if (elapsedSeconds > 0)
                        {
                            // Example: 4 processors, 60 s elapsed and 12 s of process CPU time
                            // gives 12 / (60 * 4) * 100 = 5%.
                            app = (appCpuTime - prevAppCpuTime).TotalSeconds
                                  / (elapsedSeconds * Environment.ProcessorCount) * 100.0;
                        }
                    }
                    else
                    {
                        // On the first sample fall back to the lifetime average of the
                        // same two accumulated times.
                        if (totals != null && totals.Value.TotalTicks > 0)
                        {
                            sys = (double)totals.Value.BusyTicks / totals.Value.TotalTicks * 100.0;
                        }
                        // StartTime is local time, so it is converted to UTC before being
                        // subtracted from DateTime.UtcNow.
                        double appLifetimeSeconds = (DateTime.UtcNow
                            - process.StartTime.ToUniversalTime()).TotalSeconds;
                        if (appLifetimeSeconds > 0)
                        {
                            app = appCpuTime.TotalSeconds
                                  / (appLifetimeSeconds * Environment.ProcessorCount) * 100.0;
                        }
                    }

                    // When totals are unavailable the old system baseline is kept, so the next
                    // successful read measures from the last successful one.
                    if (totals != null)
                    {
                        prevBusyTicks = totals.Value.BusyTicks;
                        prevTotalTicks = totals.Value.TotalTicks;
                    }
                    prevAppCpuTime = appCpuTime;
                    prevTimestamp = now;
                    hasBaseline = true;
                }

                // Clamping keeps results within 0..100 even if counters go backwards or rounding
                // overshoots; the value is then rounded to one decimal, e.g. 12.345 becomes 12.3.
                return (
                    Math.Round(Math.Clamp(sys, 0, 100), 1),
                    Math.Round(Math.Clamp(app, 0, 100), 1));
            }
        }

        /// <summary>
        /// One sampler per manager; both GetCpuUsage and the health callback advance its baseline,
        /// so each Sample call measures only the time since the previous call by either of them.
        /// </summary>
        private readonly CpuUsageSampler cpuSampler = new();

        public BaseIoManager(ILogger logger)
        {
            log = logger;
        }

        /// <summary>
        /// HealthTimerCallback overwrites the CPU fields of whatever status this returns.
        /// </summary>
        public virtual Task<DeviceStatus> GetDeviceStatus()
        {
            return Task.FromResult(new DeviceStatus());
        }

        public virtual IBoardDigitalIo? BoardDigitalIo => null;

        public virtual Task<IList<NetworkAdapterInfo>> GetNetworkAdapters()
        {
            return Task.FromResult((IList<NetworkAdapterInfo>)new List<NetworkAdapterInfo>());
        }

        public virtual Task<IList<WifiNetworkInfo>> ScanWifiNetworks(string adapterId, bool forceRescan)
        {
            return Task.FromResult((IList<WifiNetworkInfo>)new List<WifiNetworkInfo>());
        }

        public virtual Task<bool> ConnectWifi(WifiConnectRequest request)
        {
            return Task.FromResult(false);
        }

        public virtual Task<bool> ForgetWifiNetwork(string ssid)
        {
            return Task.FromResult(false);
        }

        public virtual Task SetAdapterIpv4(
            string adapterId,
            bool useDhcp,
            string address,
            int netmaskLength,
            string gateway,
            int? routeMetric)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs on each health tick after the CPU values are written into the status and before
        /// LogHealthData.
        /// </summary>
        protected virtual Task CollectHealthData()
        {
            return Task.CompletedTask;
        }

        protected virtual void LogHealthData(DeviceStatus status)
        {
            log.LogInformation(
                "Health data: SysMemUsage {SysMemUsage:N0} MB, AppMemUsage {AppMemUsage:N0} MB, SysCpuUsage {SysCpuUsage:F1} %, AppCpuUsage {AppCpuUsage:F1} %, AppUpTime {AppUpTimeH:F1} h",
                status.SysMemoryUsageMB,
                status.AppMemoryUsageMB,
                status.SysCpuUsage,
                status.AppCpuUsage,
                Math.Round(status.AppUpTime.TotalHours, 1));
        }

        protected static int GetAppMemoryUsageMB()
        {
            // Whole megabytes from the working set in bytes, truncated by integer division:
            // 157,286,400 bytes gives 150.
            return (int)(Environment.WorkingSet / (1024 * 1024));
        }

        /// <summary>
        /// Null makes system usage 0; subclasses can return ReadProcStatCpuTimes or their own
        /// counters.
        /// </summary>
        protected virtual (long BusyTicks, long TotalTicks)? GetSystemCpuTimes()
        {
            return null;
        }

        protected static (long BusyTicks, long TotalTicks)? ReadProcStatCpuTimes()
        {
            // Only the first line is used, the aggregate counters across all CPUs.
            string[] lines = File.ReadAllLines("/proc/stat");
            if (lines.Length == 0)
            {
                return null;
            }

            // "cpu  user nice system idle iowait irq softirq steal guest guest_nice";
            // busy = total - idle - iowait (iowait is idle time waiting for I/O).
            string[] fields = lines[0].Split(' ', StringSplitOptions.RemoveEmptyEntries);
            // The "cpu" label plus at least four counters are needed so that idle at index 4
            // exists.
            if (fields.Length < 5)
            {
                return null;
            }

            // Index 4 is idle and index 5 iowait, and both count as idle. long.Parse throws on a
            // malformed value, which Sample catches.
            long idle = long.Parse(fields[4]);
            if (fields.Length > 5)
            {
                idle += long.Parse(fields[5]);
            }

            long busy = 0;
            // Sums indices 1 to 8 except 4 and 5: user, nice, system, irq, softirq and steal.
            // Guest fields are left out. Example: "cpu 100 0 50 800 50 0 0 0" gives busy 150, idle
            // 850 and total 1000.
            for (int i = 1; i < fields.Length && i <= 8; i++)
            {
                if (i == 4 || i == 5)
                {
                    continue;
                }
                busy += long.Parse(fields[i]);
            }

            return (busy, busy + idle);
        }

        protected (double Sys, double App) GetCpuUsage()
        {
            lock (cpuUsageLock)
            {
                // Only the first call samples directly. Later calls return the value cached by the
                // last health tick, up to 60 s old, and do not move the sampler baseline.
                if (lastCpuUsage == null)
                {
                    lastCpuUsage = cpuSampler.Sample(GetSystemCpuTimes);
                }
                return lastCpuUsage.Value;
            }
        }

        protected void StartHealthTimer()
        {
            if (healthTimer == null)
            {
                // The first tick comes 60 s after the start and then every 60 s; calling again
                // while the timer exists has no effect.
                healthTimer = new Timer(HealthTimerCallback, null, TimeSpan.FromSeconds(60), TimeSpan.FromSeconds(60));
            }
        }

        protected void StopHealthTimer()
        {
            healthTimer?.Dispose();
            healthTimer = null;
        }

        private void HealthTimerCallback(object? state)
        {
            // The callback hands the work to Task.Run and returns at once, so a slow run can
            // overlap the next tick; the sampler lock keeps each sample consistent. Failures are
            // logged only at Debug level.
            _ = Task.Run(async () =>
            {
                try
                {
                    // The status is fetched before sampling, so the sampled CPU values replace any
                    // the status already had.
                    var status = await GetDeviceStatus().ConfigureAwait(false);
                    var cpu = cpuSampler.Sample(GetSystemCpuTimes);
                    lock (cpuUsageLock)
                    {
                        lastCpuUsage = cpu;
                    }
                    status.SysCpuUsage = cpu.Sys;
                    status.AppCpuUsage = cpu.App;
                    await CollectHealthData().ConfigureAwait(false);
                    LogHealthData(status);
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Failed to log health data: {Message}", ex.Message);
                }
            });
        }

        // Internet Passthrough: platforms that do not override these report it as unsupported.
        public virtual Task<InternetPassthroughStatus> GetInternetPassthroughStatus()
        {
            return Task.FromResult(new InternetPassthroughStatus { Supported = false });
        }

        public virtual Task ActivateInternetPassthrough(string helperAddress, int helperPort, string login, string password)
        {
            throw new NotSupportedException("Internet Passthrough is not supported on this platform");
        }

        public virtual Task DeactivateInternetPassthrough()
        {
            throw new NotSupportedException("Internet Passthrough is not supported on this platform");
        }

        public void UnmountDevices()
        {
            if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Device)
            {
                if (Path.Exists("/mnt"))
                {
                    // Each /mnt/storage-* directory is passed as a mount point; a failure is
                    // logged and the loop moves on to the next one.
                    foreach (var item in Directory.GetDirectories("/mnt", "storage-*"))
                    {
                        try
                        {
                            UnmountDevice(item);
                        }
                        catch (Exception ex)
                        {
                            log.LogError(ex, "Failed to unmount device {Device}: {Message}", Path.GetDirectoryName(item), ex.Message);
                        }
                    }
                }
            }
        }

        public void MountExternalStorage()
        {
            if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Device)
            {
                try
                {
                    // Each file here is named after a device id and holds its file system type.
                    // "w1" and contents containing '/' are skipped, and a device is mounted only
                    // if IsMounted reports it is not.
                    if (Directory.Exists("/tmp/RalriTiaTemp/devices"))
                    {
                        string[] devices = Directory.GetFiles("/tmp/RalriTiaTemp/devices");
                        foreach (var device in devices)
                        {
                            var fileName = Path.GetFileName(device);
                            //Internal thermometers use folders for each device
                            if (fileName == "w1")
                                continue;
                            var content = File.ReadAllText(device).Trim();
                            if (!content.Contains("/"))
                            {
                                string deviceId = Path.GetFileName(device);
                                log.LogDebug("Device {DeviceId} is detected with file system {FileSystem}", deviceId, content);
                                if (!IsMounted(deviceId))
                                {
                                    MountDevice(deviceId, content);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to mount devices: {Message}", ex.Message);
                }
            }
        }

        public IDisposable GetDisableDisplaySleepToken()
        {
            // Disposable.Create runs this action only on the first Dispose, so disposing a token
            // twice cannot decrement the counter twice.
            var token = System.Reactive.Disposables.Disposable.Create(() =>
            {
                int value = Interlocked.Decrement(ref disableDisplaySleepCounter);
                log.LogDebug("Dec Disable Display Sleep counter = {DisableDisplaySleepCounter}", value);

                // Only the dispose that brings the counter back to 0 clears the flag, and
                // UserActivity then lets the subclass react to the change.
                if (value == 0)
                {
                    disableDisplaySleep = false;
                    UserActivity();
                }
            });

            // The token is built before the increment; the flag is set again on every increment
            // and UserActivity is called each time.
            int counter = Interlocked.Increment(ref disableDisplaySleepCounter);
            disableDisplaySleep = true;
            log.LogDebug("Inc Disable Display Sleep counter = {DisableDisplaySleepCounter}", counter);
            UserActivity();
            return token;
        }

        public static string GetWebUiUrl(IWebServerInfo webServerInfo, string? path = null)
        {
            var port = webServerInfo.HttpPort ?? 8000;
            var uri = $"http://localhost:{port}";
            if (!string.IsNullOrEmpty(path))
            {
                if (!path.StartsWith('/'))
                {
                    path = "/" + path;
                }
                return uri + path;
            }
            return uri;
        }

        public static void OpenWebUi(IWebServerInfo webServerInfo, string? path = null)
        {
            string uri = GetWebUiUrl(webServerInfo, path);
            OpenBrowser(uri);
        }

        /// <summary>
        /// True unless running on the device deployment, where opening the OS browser is skipped.
        /// </summary>
        public static bool CanOpenBrowser => PlatformEnvironment.Current.Deployment != DeploymentEnvironment.Device;

        public static void OpenBrowser(string url)
        {
            if (!CanOpenBrowser)
            {
                return;
            }
            try
            {
                // Windows uses shell execute, Linux xdg-open and macOS open; any other platform
                // throws, which leads to the fallback below.
                if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Windows))
                {
                    System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(url) { UseShellExecute = true });
                }
                else if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.Linux))
                {
                    System.Diagnostics.Process.Start("xdg-open", url);
                }
                else if (System.Runtime.InteropServices.RuntimeInformation.IsOSPlatform(System.Runtime.InteropServices.OSPlatform.OSX))
                {
                    System.Diagnostics.Process.Start("open", url);
                }
                else
                {
                    throw new PlatformNotSupportedException();
                }
            }
            catch
            {
                try
                {
                    // Last attempt with the bare URL; its failure is swallowed too, so callers
                    // never see an exception from this method.
                    System.Diagnostics.Process.Start(url);
                }
                catch
                {
                    // Silently ignore if we can't open the browser
                }
            }
        }
    }
}
