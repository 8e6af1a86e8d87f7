/*
 * Adapts the IIoManager contract to a generic Linux host. It reads status from /proc and sysfs,
 * lists serial ports, and watches for USB plug and unplug events. It also mounts and unmounts
 * drives, and sets the clock, through external commands. A thread-pool timer started in the
 * constructor polls a marker file and the sysfs USB tree every second, publishing add/remove flags
 * on devicePlugSubject and keeping the last device set in lastUsbDevices between ticks. Status
 * readers fall back to zero or null on failure and log each kind of failure once through the
 * one-shot flags. Dispose stops the health timer and the per-second timer that the constructor
 * started.
 */
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO.Ports;
using System.Net.NetworkInformation;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Services;
using Haukcode.Network;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Meadow.Peripherals.Displays;
using Microsoft.Extensions.Logging;
using UnitsNet;
using Utils = Haukcode.Network.Utils;

namespace JalneTec.RalriTia
{
    /// <summary>
    /// Hardware features that a plain Linux host lacks are answered with fixed values, empty
    /// collections or already-completed tasks. These include the backlight, front-panel LED, fan,
    /// board sensor, upgrades, NTP and reboot.
    /// </summary>
    public class LinuxIoManager : BaseIoManager, IIoManager
    {
        /// <summary>
        /// Protected so a derived class can assign it; in this class it is only read through
        /// ExternalDisplay.
        /// </summary>
        protected IPixelDisplay? externalDisplay;
        /// <summary>
        /// Exposed as DisplayActive; protected so derived classes can publish display state on it.
        /// </summary>
        protected readonly ISubject<bool> displayActiveSubject = new Subject<bool>();
        /// <summary>
        /// Publishes true when a USB device is added and false when one is removed. Both the marker
        /// file and the sysfs scan feed it, so one physical event can produce two emissions in the
        /// same tick.
        /// </summary>
        private readonly ISubject<bool> devicePlugSubject = new Subject<bool>();
        /// <summary>
        /// Read through RotaryPush, which also exposes its current value; protected so derived
        /// classes can publish on it.
        /// </summary>
        protected readonly ISubjectWithValue<bool> rotaryPushSubject = new SubjectWithValue<bool>(false, false);
        private ISubject<bool> rotaryPressSubject = new Subject<bool>();
        private readonly ISubject<int> rotateSubject = new Subject<int>();
        /// <summary>
        /// Callbacks run on thread-pool threads, not on the thread that created the manager.
        /// </summary>
        private readonly System.Threading.Timer perSecondTimer;
        /// <summary>
        /// Started in the constructor and restarted by UserActivity, so Elapsed counts from the
        /// last activity, or from construction if there has been none.
        /// </summary>
        private readonly Stopwatch timeSinceLastUserActivity = new();
        /// <summary>
        /// Runs from construction and is reported as AppUpTime in GetDeviceStatus.
        /// </summary>
        private readonly Stopwatch appUpTime = Stopwatch.StartNew();
        // One-shot logging flags so transient polling failures don't spam the log.
        private bool memoryStatusFailedLogged;
        private bool storageStatusFailedLogged;
        private bool networkSpeedUnavailableLogged;
        private readonly IConfigManager configManager;
        private readonly AppRestarter appRestarter;

        /// <summary>
        /// The logger category is the fixed text "LinuxIoManager". The activity stopwatch is
        /// started before the timers, so the first tick already sees a running clock.
        /// </summary>
        public LinuxIoManager(ILoggerFactory loggerFactory, IConfigManager configManager, AppRestarter appRestarter)
            : base(loggerFactory.CreateLogger("LinuxIoManager"))
        {
            this.configManager = configManager;
            this.appRestarter = appRestarter;

            // A stopwatch made with new() is stopped; without this call TimeSinceLastUserActivity
            // would stay at zero until the first UserActivity call.
            timeSinceLastUserActivity.Start();

            // The first tick fires after 1000 ms and then every 1000 ms, with no state object.
            perSecondTimer = new System.Threading.Timer(PerSecondTimer_Tick, null, 1000, 1000);
            StartHealthTimer();
        }

        /// <summary>
        /// Each subdirectory here is a USB device or interface entry; only entries that have a
        /// devnum file are counted.
        /// </summary>
        private const string SysUsbDevices = "/sys/bus/usb/devices";

        /// <summary>
        /// Stays null until the first successful scan, which becomes the baseline without raising
        /// any event.
        /// </summary>
        private HashSet<string>? lastUsbDevices = null;
        /// <summary>
        /// Makes the unreadable-sysfs message appear once per process instead of every second.
        /// </summary>
        private bool usbDevicesUnreadableLogged = false;

        /// <summary>
        /// Runs two detectors in order: first the marker file, then the sysfs comparison. An
        /// exception in the marker handling skips the sysfs check for that tick, because both sit
        /// in the same try.
        /// </summary>
        private void PerSecondTimer_Tick(object? state)
        {
            try
            {
                if (File.Exists("/tmp/RalriTiaTemp/devices/usb"))
                {
                    // Only the last line counts, so several queued events collapse to the newest
                    // one; an empty file gives null.
                    var lastAction = File.ReadAllLines("/tmp/RalriTiaTemp/devices/usb").LastOrDefault();

                    // Needs the prefix "add " with its trailing space; anything else, including
                    // null, counts as a removal. For example, lines "add a" then "remove b" give
                    // false.
                    bool added = lastAction?.StartsWith("add ") ?? false;
                    devicePlugSubject.OnNext(added);

                    // Deleting after publishing stops the same event being reported on the next
                    // tick. If a subscriber throws, the delete is skipped and the file is read
                    // again one second later.
                    File.Delete("/tmp/RalriTiaTemp/devices/usb");
                }

                CheckUsbDevices();
            }
            catch (Exception ex)
            {
                log.LogError("Error in PerSecondTimer_Tick: {Message}", ex.Message);
            }
        }

        /// <summary>
        /// Builds the current device set and compares it with the set from the previous successful
        /// scan. An event is published only when the two differ.
        /// </summary>
        private void CheckUsbDevices()
        {
            HashSet<string> current;
            try
            {
                // identified by bus-port plus devnum, so a device that is unplugged and a
                // different one plugged into the same port show up as a change
                current = new HashSet<string>();
                // A key looks like "1-1.2#5": the directory name, then the trimmed contents of its
                // devnum file.
                foreach (var dev in Directory.EnumerateDirectories(SysUsbDevices))
                {
                    var devnum = Path.Combine(dev, "devnum");
                    if (File.Exists(devnum))
                        current.Add(Path.GetFileName(dev) + "#" + File.ReadAllText(devnum).Trim());
                }
            }
            catch (Exception ex)
            {
                // On failure lastUsbDevices is left untouched, so the next readable scan is still
                // compared against the last good set.
                if (!usbDevicesUnreadableLogged)
                {
                    usbDevicesUnreadableLogged = true;
                    log.LogDebug("Can't read {Path}, USB hotplug detection unavailable: {Message}", SysUsbDevices, ex.Message);
                }

                return;
            }

            // The baseline is swapped before comparing, so each change is reported exactly once.
            var previous = lastUsbDevices;
            lastUsbDevices = current;

            // The first scan only records the baseline, and identical sets publish nothing.
            if (previous == null || previous.SetEquals(current))
                return;

            // Any new key counts as an addition even if others vanished. Replacing {"1-1#3"} with
            // {"1-1#4"} gives true; false is published only when the current set is a strict
            // subset of the previous one.
            var added = current.Except(previous).Any();
            log.LogDebug("USB device list changed ({Change})", added ? "added" : "removed");
            devicePlugSubject.OnNext(added);
        }

        public IObservableWithValue<bool> RotaryPush => rotaryPushSubject.AsObservableWithValue();
        public IObservable<bool> RotaryPress => rotaryPressSubject.AsObservable();
        public IObservable<int> Rotate => rotateSubject.AsObservable();
        /// <summary>
        /// Always reads 0 and the setter discards the value.
        /// </summary>
        public byte CurrentBacklightBrightness { get => 0; set { } }
        public TimeSpan TimeSinceLastUserActivity => timeSinceLastUserActivity.Elapsed;
        public IObservable<bool> DisplayActive => displayActiveSubject.AsObservable();
        public bool UpdateAvailable => false;
        public bool SupportsUpgrade => false;
        /// <summary>
        /// Stored only; nothing in this class applies it to hardware.
        /// </summary>
        public byte BacklightBrightness { get ; set ; }
        public string OperatingEnvironment { get; set; }
        public NetworkInterfaceSettings? ProposedNetworkSettings { get; set; } = null;
        public float FrontPanelLedBrightness { get; set; }
        /// <summary>
        /// Uses the machine's host name as the device identifier, so renaming the host changes it.
        /// </summary>
        public string DeviceUUID => Environment.MachineName;
        public string? HardwareSerialNumber => null;

        public Task ApplyNetworkDiscoveryDefaults(string hostLabel, string formerHostLabel)
        {
            return Task.CompletedTask;
        }

        public string LicenseString => string.Empty;
        public IObservable<bool> DevicePlug => devicePlugSubject.AsObservable();
        public string[] OneWireDeviceIds => Array.Empty<string>();
        public IPixelDisplay? ExternalDisplay => externalDisplay;
        /// <summary>
        /// Gives "Linux", or "Linux (Snap)" when running as a snap.
        /// </summary>
        public string HardwareModel => "Linux" + (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Snap ? " (Snap)" : string.Empty);
        public TimeSpan BacklightDuration1 { get; set; }
        public TimeSpan BacklightDuration2 { get; set; }
        public HardwareBoardTypes HardwareBoard => HardwareBoardTypes.Linux;

        /// <summary>
        /// The health timer is stopped before the per-second timer is disposed. A tick already
        /// running may still finish after this returns.
        /// </summary>
        public void Dispose()
        {
            StopHealthTimer();
            perSecondTimer?.Dispose();
        }
        /// <summary>
        /// Always null; GetDeviceStatus passes it through as BoardTemperature.
        /// </summary>
        public Temperature? ReadBoardTemperature()
        {
            return null;
        }

        /// <summary>
        /// Collects on-board UART devices first, then USB serial adapters that the serial-port API
        /// also reports. The /dev scan sits outside the try, so a failure there reaches the caller.
        /// A failure in the USB part keeps the internal ports already found.
        /// </summary>
        public IList<SerialPortInfo> ListSerialPorts()
        {
            var results = new List<SerialPortInfo>();

            // Internal serial ports on the board.
            foreach (var port in Directory.GetFiles("/dev", "ttyAMA*"))
            {
                // Skips only names ending in "ttyAMA0"; "/dev/ttyAMA1" and "/dev/ttyAMA10" are
                // still listed.
                if (!port.EndsWith("ttyAMA0"))
                {
                    results.Add(new SerialPortInfo { Manufacturer = "Internal", Product = "Internal AMA", PortName = port });
                }
            }

            // External USB DMX interfaces.
            try
            {
                // Read once and reused by the Contains check below, which compares deviceName
                // verbatim against these names.
                var portNames = SerialPort.GetPortNames();
                foreach (var port in portNames)
                {
                    log.LogTrace("Serial port: {SerialPort}", port);
                }

                // Walk the USB devices looking for tty endpoints.
                foreach (var (parent, deviceName) in LinuxIoHelper.GetUsbTtyDevices(log))
                {
                    // Manufacturer and product come from the USB parent device, not the tty node.
                    var manufacturer = LinuxIoHelper.ReadDeviceInfo(parent, "manufacturer");
                    var product = LinuxIoHelper.ReadDeviceInfo(parent, "product");

                    log.LogTrace("USB device: {Parent} {DeviceName}   Manufacturer: {Manufacturer}   Product: {Product}",
                        parent, deviceName, manufacturer, product);

                    // Only list the ones that are also reported as serial ports.
                    if (portNames.Contains(deviceName))
                    {
                        results.Add(new SerialPortInfo { PortName = deviceName, Manufacturer = manufacturer, Product = product });
                    }
                }
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Failed to list serial ports: {Message}", ex.Message);
            }

            return results;
        }

        /// <summary>
        /// Prefers the first Ethernet adapter and falls back to the first Wi-Fi adapter. Settings
        /// stay empty unless that adapter has an IPv4 address. The method is not async, so
        /// exceptions are thrown from the call itself rather than returned in the task.
        /// </summary>
        public Task<NetworkInterfaceSettings> GetNetworkSettings()
        {
            var settings = new NetworkInterfaceSettings();

            var tempNicData = NetworkInterface.GetAllNetworkInterfaces();

            var adapters = Utils.GetCommonAdapters(true);

            var firstAdapter = adapters.FirstOrDefault(x => x.Type == NetworkInterfaceType.Ethernet) ?? adapters.FirstOrDefault(x => x.Type == NetworkInterfaceType.Wireless80211);
            if (firstAdapter != null && firstAdapter.AllIpv4Addresses.Any())
            {
                // Looks the chosen adapter up again by Id to get the full IP properties; First
                // throws if no interface has that Id.
                var ipProps = tempNicData.First(x => x.Id == firstAdapter.Id).GetIPProperties();
                ipProps.GetIPv4Properties();

                var ipad = ipProps.UnicastAddresses.FirstOrDefault(x => x.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);

                settings.InterfaceName = firstAdapter.Name;
                settings.Address = ipad?.Address.ToString();
                settings.NetmaskLength = CountBits(ipad.IPv4Mask.GetAddressBytes());
                settings.Gateway = ipProps.GatewayAddresses.FirstOrDefault()?.Address.ToString();
            }

            return Task.FromResult(settings);
        }

        /// <summary>
        /// Each byte widens implicitly to uint and goes to the private overload; the counts are
        /// then summed.
        /// </summary>
        public static int CountBits(byte[] bytes)
        {
            return bytes.Sum(x => CountBits(x));
        }

        /// <summary>
        /// Each pass clears the lowest set bit, so the loop runs once per set bit: 12 (1100)
        /// becomes 8 (1000) and then 0, giving 2.
        /// </summary>
        private static int CountBits(uint value)
        {
            var result = 0;
            while (value != 0)
            {
                result++;
                value &= value - 1;
            }
            return result;
        }

        /// <summary>
        /// Restart zeroes the stopwatch and keeps it running.
        /// </summary>
        public override void UserActivity()
        {
            timeSinceLastUserActivity.Restart();
        }

        public void SetFrontpanelLed(Color color)
        {
        }

        public void SystemReady()
        {
            // nothing
        }

        public Task<HostInfo> GetHostInfo()
        {
            // Only DeviceName is filled in.
            return Task.FromResult(new HostInfo { DeviceName = ApplicationPaths.MachineName });
        }

        public Task Shutdown(bool force = false)
        {
            return Task.CompletedTask;
        }

        public Temperature? ReadCpuTemperature()
        {
            return LinuxIoHelper.ReadCpuTemperature(log);
        }

        /// <summary>
        /// CheckNetworkConfig must run first, because the snap branch inspects and prunes the
        /// issues it added. Snap-only checks are gathered into a list and awaited together at the
        /// end.
        /// </summary>
        public async Task<IList<ConfigIssue>> VerifyGlobalConfig()
        {
            var issues = new List<ConfigIssue>();

            LinuxIoHelper.CheckNetworkConfig(issues);

            issues.Add(await ConfigIssue.RunCheckAsync(
                "DIALOUT_GROUP",
                "Dialout group membership",
                "User is not a member of the dialout group. Needed for USB DMX interfaces: run 'sudo usermod -aG dialout $USER' and log in again.",
                IssueSeverities.Warning,
                () => LinuxIoHelper.CheckDialoutGroupMembership(log)));

            if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Snap)
            {
                var asyncChecks = new List<Task<ConfigIssue?>>
                {
                    ConfigIssue.RunCheckAsync(
                        "SNAP:ALSA",
                        "Snap alsa connected",
                        "Snap doesn't have alsa connected, so sounds can't play. Connect it with 'sudo snap connect ralritia:alsa'.",
                        IssueSeverities.Warning,
                        () => LinuxIoHelper.CheckSnapInterfaceConnected("alsa", log))
                };

                var checkNetworkControl = true;
                // A known severity for IGMP_MAX_MEMBERSHIPS means the network values were
                // readable, so the network-control check is skipped.
                if (issues.FirstOrDefault(x => x.Code == "IGMP_MAX_MEMBERSHIPS") is ConfigIssue igmpMaxMembersIssue && igmpMaxMembersIssue.Severity != IssueSeverities.Unknown)
                {
                    checkNetworkControl = false;
                }
                if (checkNetworkControl)
                {
                    // Removes only the Unknown-severity entries for these three codes, which the
                    // network-control check then replaces. Entries for these codes with a known
                    // severity are kept.
                    issues.RemoveAll(x => x.Severity == IssueSeverities.Unknown && (x.Code == "IGMP_MAX_MEMBERSHIPS"
                        || x.Code == "RMEM_MAX" || x.Code == "WMEM_MAX"));
                    asyncChecks.Add(ConfigIssue.RunCheckAsync(
                        "SNAP:NETWORK-CONTROL",
                        "Snap network-control connected",
                        "Snap doesn't have network-control connected, so the network buffer settings can't be verified. Connect it with 'sudo snap connect ralritia:network-control'.",
                        IssueSeverities.Warning,
                        () => LinuxIoHelper.CheckSnapInterfaceConnected("network-control", log)));
                }

                // The chip temperature is read out of sysfs. In the snap hardware-observe needs
                // to be connected for those files to be visible, otherwise it just doesn't exist.
                if (!ReadCpuTemperature().HasValue)
                {
                    asyncChecks.Add(ConfigIssue.RunCheckAsync(
                        "SNAP:HARDWARE-OBSERVE",
                        "Snap hardware-observe connected",
                        "Snap doesn't have hardware-observe connected, so the CPU temperature can't be read. Connect it with 'sudo snap connect ralritia:hardware-observe'.",
                        IssueSeverities.Warning,
                        () => LinuxIoHelper.CheckSnapInterfaceConnected("hardware-observe", log)));
                }

                // The checks run concurrently, and their results are appended in the order the
                // list was built.
                issues.AddRange(await Task.WhenAll(asyncChecks));
            }

            return issues;
        }

        public virtual Task<ReleaseInfo> GetReleases()
        {
            var releaseInfo = new ReleaseInfo();

            if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.Snap)
            {
                releaseInfo.CurrentVersion = ReleaseInfo.ExtractVersion(Environment.GetEnvironmentVariable("SNAP_VERSION"));
            }

            if (string.IsNullOrEmpty(releaseInfo.CurrentVersion))
            {
                var assemblyVersion = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version;
                releaseInfo.CurrentVersion = assemblyVersion?.ToString(3);
            }

            return Task.FromResult(releaseInfo);
        }

        public Task UpgradeToRelease(long? releaseId)
        {
            return Task.CompletedTask;
        }

        public Task ForceUpdate()
        {
            return Task.CompletedTask;
        }

        public Task<bool> ApplyProposedNetworkSettings()
        {
            return Task.FromResult(false);
        }

        public Task<string> GetDeviceName()
        {
            return Task.FromResult(ApplicationPaths.MachineName);
        }

        /// <summary>
        /// Only logs a warning; force is ignored and the task completes immediately.
        /// </summary>
        public Task Reboot(bool force = false)
        {
            log.LogWarning("Reboot not supported on Linux");
            // we don't have a reboot option on linux
            return Task.CompletedTask;
        }

        public Task RestartService(bool force = false)
        {
            // The force flag is not passed on; the restart always goes through appRestarter with a
            // fixed reason.
            return appRestarter.Restart("restart requested");
        }

        public void SetVncPassword(string password)
        {
        }

        public void SetBlink(bool value)
        {
            // Only logs the requested state; no LED is driven.
            log.LogDebug("Set blink = {Value}", value);
        }

        public Task SetHardwareTags(IEnumerable<(string Name, string First, string Model)> outputs)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The answer rests only on findmnt's exit code, which is zero when the source appears in
        /// the mount table. The redirected output is never read.
        /// </summary>
        public override bool IsMounted(string deviceName)
        {
            // ArgumentList passes each value as its own argument with no shell, so deviceName is
            // not parsed by a shell.
            var p = Process.Start(new ProcessStartInfo
            {
                FileName = "/bin/findmnt",
                ArgumentList = { "-rno", "SOURCE,TARGET", $"/dev/{deviceName}" },
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });

            p!.WaitForExit();
            return p.ExitCode == 0;
        }

        /// <summary>
        /// Mounts read-write at a fixed place: "sda1" goes from /dev/sda1 to /mnt/storage-sda1. The
        /// mount point directory is not created here. A null fileSystem is passed to -t as an empty
        /// argument.
        /// </summary>
        public override bool MountDevice(string deviceName, string fileSystem)
        {
            log.LogInformation("Mounting device {DeviceName} with file system {FileSystem}", deviceName, fileSystem);
            var p = Process.Start(new ProcessStartInfo
            {
                FileName = "/bin/mount",
                ArgumentList = { "-t", fileSystem ?? string.Empty, "-o", "rw", $"/dev/{deviceName}", $"/mnt/storage-{deviceName}" },
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });

            p!.WaitForExit();
            // Output and error text are read only after exit and logged only when mount failed.
            var output = p.StandardOutput.ReadToEnd();
            var errorText = p.StandardError.ReadToEnd();
            if (p.ExitCode != 0)
            {
                log.LogDebug("Mounting result {ExitCode}   Output {Output}   Error {ErrorText}",
                    p.ExitCode, output, errorText);
            }

            return p.ExitCode == 0;
        }

        /// <summary>
        /// Uses a forced unmount (-f) of the given mount point; a null path becomes an empty
        /// argument.
        /// </summary>
        public override bool UnmountDevice(string mountPoint)
        {
            log.LogInformation("Unmounting device at {MountPoint}", mountPoint);
            var p = Process.Start(new ProcessStartInfo
            {
                FileName = "/bin/umount",
                ArgumentList = { "-f", mountPoint ?? string.Empty },
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            });

            p!.WaitForExit();

            var output = p.StandardOutput.ReadToEnd();
            var errorText = p.StandardError.ReadToEnd();
            if (p.ExitCode != 0)
            {
                log.LogDebug("Unmounting result {ExitCode}   Output {Output}   Error {ErrorText}",
                    p.ExitCode, output, errorText);
            }

            return p.ExitCode == 0;
        }

        /// <summary>
        /// All values are gathered synchronously and returned as a completed task. Each reader
        /// substitutes zero, null or TimeSpan.Zero on failure, so one missing source does not fail
        /// the whole status.
        /// </summary>
        public override Task<DeviceStatus> GetDeviceStatus()
        {
            var mem = GetMemoryUsage();
            var stor = GetStorageUsage();
            var temp = ReadCpuTemperature();
            var cpu = GetCpuUsage();
            return Task.FromResult(new DeviceStatus
            {
                HostName = ApplicationPaths.MachineName,
                SysCpuUsage = cpu.Sys,
                AppCpuUsage = cpu.App,
                SysMemoryUsageMB = mem.UsageMB,
                SysMemoryTotalMB = mem.TotalMB,
                AppMemoryUsageMB = GetAppMemoryUsageMB(),
                StorageUsageMB = stor.UsageMB,
                StorageTotalMB = stor.TotalMB,
                NetworkSpeedMbit = GetNetworkSpeedMbit(),
                CpuTemperature = temp,
                BoardTemperature = ReadBoardTemperature(),
                AppUpTime = appUpTime.Elapsed,
                SystemUpTime = GetSystemUptime()
            });
        }

        /// <summary>
        /// Any failure is logged at debug level and turned into null instead of being thrown.
        /// </summary>
        protected override (long BusyTicks, long TotalTicks)? GetSystemCpuTimes()
        {
            try
            {
                return ReadProcStatCpuTimes();
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to read CPU usage: {Message}", ex.Message);
                return null;
            }
        }

        /// <summary>
        /// Values in /proc/meminfo are in kB, and "used" means total minus available. With MemTotal
        /// 8000000 and MemAvailable 6000000, used is 1953.1 MB, rounded to 1953. Total is 7812.5,
        /// which Math.Round rounds to even, giving 7812.
        /// </summary>
        private ( int UsageMB, int TotalMB) GetMemoryUsage()
        {
            try
            {
                var lines = File.ReadAllLines("/proc/meminfo");
                double totalMem = 0;
                double availableMem = 0;

                foreach (var line in lines)
                {
                    if (line.StartsWith("MemTotal:"))
                    {
                        // "MemTotal:       8000000 kB" splits on ':' and is trimmed to "8000000
                        // kB"; the part before the first space is the number.
                        totalMem = double.Parse(line.Split(':')[1].Trim().Split(' ')[0], CultureInfo.InvariantCulture);
                    }
                    if (line.StartsWith("MemAvailable:"))
                    {
                        availableMem = double.Parse(line.Split(':')[1].Trim().Split(' ')[0], CultureInfo.InvariantCulture);
                    }
                }

                // If MemTotal is missing or zero, this returns (0, 0). A missing MemAvailable
                // leaves it at 0, so used then equals total.
                if (totalMem <= 0)
                {
                    return (0, 0);
                }

                var usedMB = (totalMem - availableMem) / 1024.0;
                var totalMB = totalMem / 1024.0;

                return ((int)Math.Round(usedMB), (int)Math.Round(totalMB));
            }
            catch (Exception ex)
            {
                if (!memoryStatusFailedLogged)
                {
                    memoryStatusFailedLogged = true;
                    log.LogWarning(ex, "Failed to read memory usage from /proc/meminfo: {Message}", ex.Message);
                }

                return (0, 0);
            }
        }

        private ( int UsageMB, int TotalMB) GetStorageUsage()
        {
            try
            {
                // On Linux, we'll use the root filesystem
                var drive = new DriveInfo("/");
                // Integer division by 1048576 truncates: a 34359738368-byte disk gives 32768 MB.
                var totalMB = (int)(drive.TotalSize / (1024 * 1024));

                // Uses TotalFreeSpace, so blocks reserved for root count as free rather than used.
                return ((int)((drive.TotalSize - drive.TotalFreeSpace) / (1024 * 1024)), totalMB);
            }
            catch (Exception ex)
            {
                if (!storageStatusFailedLogged)
                {
                    storageStatusFailedLogged = true;
                    log.LogWarning(ex, "Failed to read storage usage for '/': {Message}", ex.Message);
                }

                return (0, 0);
            }
        }

        /// <summary>
        /// A single flag covers both "no speed reported" and "exception", so only the first of
        /// either is ever logged.
        /// </summary>
        private int? GetNetworkSpeedMbit()
        {
            try
            {
                var speed = LinuxIoHelper.GetNetworkSpeedMbit();

                if (!speed.HasValue && !networkSpeedUnavailableLogged)
                {
                    networkSpeedUnavailableLogged = true;
                    log.LogDebug("Ethernet link speed is unavailable. No active Ethernet interface reported a valid speed from .NET or /sys/class/net/<iface>/speed.");
                }

                return speed;
            }
            catch (Exception ex)
            {
                if (!networkSpeedUnavailableLogged)
                {
                    networkSpeedUnavailableLogged = true;
                    log.LogDebug(ex, "Failed to read ethernet speed: {Message}", ex.Message);
                }

                return null;
            }
        }

        private TimeSpan GetSystemUptime()
        {
            try
            {
                // The first field of /proc/uptime is seconds since boot, for example "12345.67
                // 54321.00" gives 12345.67 s.
                var uptimeText = File.ReadAllText("/proc/uptime").Split(' ')[0];
                if (double.TryParse(uptimeText, NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds))
                {
                    return TimeSpan.FromSeconds(seconds);
                }

                return TimeSpan.Zero;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to read system uptime: {Message}", ex.Message);
                return TimeSpan.Zero;
            }
        }

        /// <summary>
        /// The value is formatted as it is, with no conversion by its Kind. A non-zero exit from
        /// the command is thrown and then caught here, so failures are only logged and never reach
        /// the caller.
        /// </summary>
        public void SetSystemDateTime(DateTime newDateTime)
        {
            try
            {
                // Format: MMddHHmmyyyy (e.g., 010300002026 -> January 3rd, 00:00, 2026)
                var formattedDate = newDateTime.ToString("MMddHHmmyyyy");
                var date = "date " + formattedDate;

                using var process = Process.Start(new ProcessStartInfo
                {
                    FileName = "/bin/sh",
                    Arguments = "-c \"" + date + "\"",
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                });

                process!.WaitForExit();

                var output = process.StandardOutput.ReadToEnd();
                var error = process.StandardError.ReadToEnd();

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

        public Task<bool?> GetNtpStatus()
        {
            // Null means the NTP state is unknown on this platform.
            return Task.FromResult<bool?>(null);
        }

        public void UpdateNtpSource(string ntpServer)
        {
        }

        public (int? Rpm, int? Pwm, bool? Online) ReadFanData()
        {
            // All three fan values are null, meaning no fan data.
            return (null, null, null);
        }

        public Task<(string? Source, string? RefId)> GetChronyStatus()
        {
            // The tuple element names differ from the declared return type, but the values still
            // line up by position.
            return Task.FromResult<(string? local, string? system)>((null, null));
        }

        public virtual Task Test(bool value)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// Does nothing here, so externalDisplay keeps whatever value it already had.
        /// </summary>
        public virtual void SetupExternalDisplay(ExternalDisplays externalDisplayType)
        {
        }
    }
}
