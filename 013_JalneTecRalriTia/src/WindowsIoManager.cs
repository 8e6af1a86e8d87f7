/*
 * Implements the host I/O manager for Windows: it reports machine status, lists USB serial ports,
 * reads the settings of one network adapter, and checks for and applies application updates. Most
 * hardware features (LEDs, backlight, fans, mounting, time and network changes) are empty stubs or
 * return null, false or empty values. The constructor starts two WMI watchers that turn USB plug
 * and unplug events into the DevicePlug stream, plus an hourly timer that calls GetReleases. The
 * updateAvailable field is shared state: GetReleases writes it and UpdateAvailable reads it.
 * Dispose stops the watchers and timers that the constructor started.
 */
using System.Diagnostics;
using System.Management;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reflection;
using Haukcode.Network;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using System.Runtime.Versioning;
using Microsoft.Extensions.Logging;
using UnitsNet;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Services;

namespace JalneTec.RalriTia;

[SupportedOSPlatform("windows")]
public class WindowsIoManager : BaseIoManager, IIoManager
{
    /// <summary>
    /// Fetched only when Velopack is not in use and the deployment is ClickOnce; the response body
    /// is parsed as a release manifest.
    /// </summary>
    private const string ClickOnceManifestUrl = "https://downloads.example/api/manifest/clickonce";

    /// <summary>
    /// First fires 30 s after construction and then every hour; each tick starts GetReleases on the
    /// thread pool.
    /// </summary>
    private readonly System.Threading.Timer updateTimer;

    private readonly Random random = new();
    private readonly HttpClient httpClient = new();

    /// <summary>
    /// Protected so derived managers can push display state; DisplayActive exposes it read-only.
    /// </summary>
    protected readonly ISubject<bool> displayActiveSubject = new Subject<bool>();

    private readonly ISubject<bool> devicePlugSubject = new Subject<bool>();

    /// <summary>
    /// Seeded with false, so RotaryPush has a current value before any push is reported.
    /// </summary>
    protected readonly Haukcode.Reactive.Subjects.ISubjectWithValue<bool> rotaryPushSubject = new Haukcode.Reactive.Subjects.SubjectWithValue<bool>(false);

    private ISubject<bool> rotaryPressSubject = new Subject<bool>();

    private readonly ISubject<int> rotateSubject = new Subject<int>();

    /// <summary>
    /// Started in the constructor, so TimeSinceLastUserActivity counts from construction until the
    /// first UserActivity call restarts it.
    /// </summary>
    private readonly Stopwatch timeSinceLastUserActivity = new();
    /// <summary>
    /// Started when the field is initialised and reported as AppUpTime in GetDeviceStatus.
    /// </summary>
    private readonly Stopwatch appUpTime = Stopwatch.StartNew();

    /// <summary>
    /// Stays false until a GetReleases call finds a newer remote version; every call, timer-driven
    /// or forced, overwrites it.
    /// </summary>
    private bool updateAvailable;

    protected Meadow.Peripherals.Displays.IPixelDisplay? externalDisplay;

    private readonly ManagementEventWatcher insertWatcher;

    private readonly ManagementEventWatcher removeWatcher;

    private readonly IConfigManager configManager;

    private readonly IVelopackUpdateService velopack;
    private readonly AppRestarter appRestarter;

    public WindowsIoManager(ILoggerFactory loggerFactory, IConfigManager configManager,
        IVelopackUpdateService velopack, AppRestarter appRestarter)
        : base(loggerFactory.CreateLogger("WindowsIoManager"))
    {
        this.configManager = configManager;
        this.velopack = velopack;
        this.appRestarter = appRestarter;

        timeSinceLastUserActivity.Start();

        // WITHIN 2 makes WMI poll for new devices every 2 seconds. The C# literal gives two
        // backslashes, which WQL reads as one literal backslash, so the pattern matches device IDs
        // that begin with USB\.
        WqlEventQuery insertQuery = new WqlEventQuery("SELECT * FROM __InstanceCreationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity' AND TargetInstance.PNPDeviceID LIKE 'USB\\\\%'");

        insertWatcher = new ManagementEventWatcher(insertQuery);
        // Pushes true for every matching creation event; WMI raises EventArrived on its own
        // thread, so DevicePlug subscribers run there.
        insertWatcher.EventArrived += delegate { devicePlugSubject.OnNext(true); };
        insertWatcher.Start();

        WqlEventQuery removeQuery = new WqlEventQuery("SELECT * FROM __InstanceDeletionEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_PnPEntity' AND TargetInstance.PNPDeviceID LIKE 'USB\\\\%'");

        removeWatcher = new ManagementEventWatcher(removeQuery);
        // Mirror of the insert watcher: each matching deletion pushes false.
        removeWatcher.EventArrived += delegate { devicePlugSubject.OnNext(false); };
        removeWatcher.Start();

        updateTimer ??= new System.Threading.Timer(UpdateTimerCallback, null, 30000, 3600000);
        StartHealthTimer();
    }

    /// <summary>
    /// Runs as fire-and-forget so the timer thread is not held, and nothing awaits the task, so
    /// failures are only logged here.
    /// </summary>
    private void UpdateTimerCallback(object? state)
    {
        Task.Run(async () =>
        {
            try
            {
                await GetReleases();
            }
            catch (Exception e)
            {
                log.LogWarning(e, "Failed to get Windows release info: {Message}", e.Message);
            }
        });
    }

    public Haukcode.Reactive.Linq.IObservableWithValue<bool> RotaryPush => Haukcode.Reactive.Linq.Observable.AsObservableWithValue(rotaryPushSubject);

    public IObservable<bool> RotaryPress => rotaryPressSubject.AsObservable();

    public IObservable<int> Rotate => rotateSubject.AsObservable();

    /// <summary>
    /// The getter always reports 0 and the setter discards the value.
    /// </summary>
    public byte CurrentBacklightBrightness { get => 0; set { } }

    public TimeSpan TimeSinceLastUserActivity => timeSinceLastUserActivity.Elapsed;

    public IObservable<bool> DisplayActive => displayActiveSubject.AsObservable();

    public bool UpdateAvailable => updateAvailable;

    public byte BacklightBrightness { get; set; }

    public string OperatingEnvironment { get; set; }

    public NetworkInterfaceSettings ProposedNetworkSettings { get; set; }

    public float FrontPanelLedBrightness { get; set; }

    /// <summary>
    /// The machine name serves as the device identifier.
    /// </summary>
    public string DeviceUUID => Environment.MachineName;

    public string? HardwareSerialNumber => null;

    public Task ApplyNetworkDiscoveryDefaults(string hostLabel, string? formerHostLabel) => Task.CompletedTask;

    public string LicenseString => string.Empty;

    public IObservable<bool> DevicePlug => devicePlugSubject.AsObservable();

    public string[] OneWireDeviceIds => Array.Empty<string>();

    public Meadow.Peripherals.Displays.IPixelDisplay ExternalDisplay => externalDisplay;

    public string HardwareModel => "Windows";

    public TimeSpan BacklightDuration1 { get; set; }

    public TimeSpan BacklightDuration2 { get; set; }

    public HardwareBoardTypes HardwareBoard => HardwareBoardTypes.RaspberryPi;

    /// <summary>
    /// Stops the watchers before disposing them so no late event reaches devicePlugSubject; the
    /// subjects are not completed.
    /// </summary>
    public void Dispose()
    {
        StopHealthTimer();
        insertWatcher?.Stop();
        removeWatcher?.Stop();
        insertWatcher?.Dispose();
        removeWatcher?.Dispose();
        updateTimer?.Dispose();
    }

    public Temperature? ReadBoardTemperature() => null;

    /// <summary>
    /// Keeps only PnP entities whose device ID starts with USB\ or FTDIBUS\ and whose name ends in
    /// "(COMn)". For example, the name "USB Serial Port (COM3)" gives captionStart 15, PortName
    /// "COM3" (start 17, length 22−15−3=4) and Product "USB Serial Port".
    /// </summary>
    public IList<SerialPortInfo> ListSerialPorts()
    {
        var list = new List<SerialPortInfo>();
        using (var searcher = new ManagementObjectSearcher("SELECT * FROM Win32_PnPEntity WHERE Caption like '%(COM%'"))
        {
            foreach (var item in searcher.Get().Cast<ManagementBaseObject>().ToList())
            {
                string deviceIdValue = (string)item.GetPropertyValue("DeviceId");
                string captionValue = (string)item.GetPropertyValue("Name");
                if (deviceIdValue.StartsWith("USB\\") || deviceIdValue.StartsWith("FTDIBUS\\"))
                {
                    var captionStart = captionValue.LastIndexOf(" (COM");
                    if (captionStart > -1 && captionValue.EndsWith(')'))
                    {
                        list.Add(new()
                        {
                            PortName = captionValue.Substring(captionStart + 2, captionValue.Length - captionStart - 3),
                            Product = captionValue.Substring(0, captionStart),
                        });
                    }
                }
            }
        }
        return list;
    }

    /// <summary>
    /// Uses the first known Ethernet adapter, or the first wireless one if no Ethernet adapter
    /// exists. If no adapter has an IPv4 address, it returns an empty settings object rather than
    /// null.
    /// </summary>
    public Task<NetworkInterfaceSettings?> GetNetworkSettings()
    {
        var ret = new NetworkInterfaceSettings();

        var systemNetworkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();
        var known = Utils.GetCommonAdapters(true);
        var firstAdapter = (Adapter)null;

        firstAdapter = known.FirstOrDefault(x => x.Type == NetworkInterfaceType.Ethernet);
        if (null == firstAdapter)
            firstAdapter = known.FirstOrDefault(x => x.Type == NetworkInterfaceType.Wireless80211);

        if (firstAdapter != null && firstAdapter.AllIpv4Addresses.Any())
        {
            // Matches the helper's adapter to the framework interface by Id to read its DHCP,
            // unicast and gateway data.
            var ifProps = systemNetworkInterfaces.First(x => x.Id == firstAdapter.Id).GetIPProperties();

            var v4Props = ifProps.GetIPv4Properties();

            var ipv4UnicastAddres = ifProps.UnicastAddresses.FirstOrDefault(x => x.Address.AddressFamily == AddressFamily.InterNetwork);


            ret.InterfaceName = firstAdapter.Name;
            ret.UseDHCP = v4Props.IsDhcpEnabled;
            ret.Address = ipv4UnicastAddres?.Address.ToString();
            ret.NetmaskLength = CountBits(ipv4UnicastAddres.IPv4Mask.GetAddressBytes());
            ret.Gateway = ifProps.GatewayAddresses.FirstOrDefault()?.Address.ToString();
        }
        return Task.FromResult<NetworkInterfaceSettings?>(ret);
    }

    /// <summary>
    /// Each byte is widened to uint and counted separately, so the mask bytes {255, 255, 240, 0}
    /// sum to 8+8+4+0 = 20.
    /// </summary>
    public static int CountBits(byte[] bytes)
    {
        return bytes.Sum(x => CountBits(x));
    }

    /// <summary>
    /// Each pass clears the lowest set bit (value &amp; value−1), so the loop runs once per set
    /// bit: 12 (1100) becomes 8 (1000), then 0, giving 2.
    /// </summary>
    private static int CountBits(uint value)
    {
        var count = 0;
        while (value != 0)
        {
            count++;
            value &= value - 1;
        }
        return count;
    }

    public override void UserActivity()
    {
        timeSinceLastUserActivity.Restart();
    }

    public void SetFrontpanelLed(Color color)
    {
    }

    public void SystemReady()
    {
    }

    public Task<HostInfo> GetHostInfo()
    {
        return Task.FromResult(new HostInfo()
        {
            DeviceName = ApplicationPaths.MachineName,
        });
    }

    public Task Shutdown(bool force = false)
    {
        return Task.CompletedTask;
    }

    public Temperature? ReadCpuTemperature() => null;

    public Task<IList<ConfigIssue>> VerifyGlobalConfig()
    {
        return Task.FromResult<IList<ConfigIssue>>(new List<ConfigIssue>());
    }

    /// <summary>
    /// True only when the update service supports this platform and the app either runs under
    /// Velopack or has a Velopack installation.
    /// </summary>
    private bool UseVelopack => velopack.IsSupportedPlatform && (PlatformEnvironment.Current.IsVelopack || velopack.IsInstalled);
    public bool SupportsUpgrade => UseVelopack;

    /// <summary>
    /// The channel is resolved only for Velopack and is otherwise empty. A failed fetch is logged
    /// and leaves Releases empty, but the current version is still filled in and updateAvailable is
    /// still recomputed.
    /// </summary>
    public virtual async Task<ReleaseInfo> GetReleases()
    {
        var channel = UseVelopack ? velopack.GetEffectiveChannel(configManager.CurrentHostConfig.ReleaseChannel) : string.Empty;
        var ret = new ReleaseInfo { Releases = new List<Release>(), CurrentChannel = channel };

        if (UseVelopack)
        {
            try
            {
                ret.Releases = await velopack.GetReleasesAsync(channel);
            }
            catch (Exception e)
            {
                log.LogWarning(e, "Failed to fetch Velopack releases: {Message}", e.Message);
            }
        }
        else if (PlatformEnvironment.Current.Deployment == DeploymentEnvironment.ClickOnce)
        {
            try
            {
                var response = await httpClient.GetAsync(ClickOnceManifestUrl);
                var xml = await response.Content.ReadAsStringAsync();
                // A non-success status throws into the catch below, so Releases stays empty.
                response.EnsureSuccessStatusCode();
                ret.Releases = ReleaseParser.ParseJalneTecManifest(xml, configManager.CurrentHostConfig.GetDisplayDateTime);
            }
            catch (Exception e)
            {
                log.LogWarning(e, "Failed to fetch ClickOnce manifest: {Message}", e.Message);
            }
        }

        var currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
        ret.CurrentVersion = UseVelopack
            ? (velopack.CurrentVersion ?? currentVersion?.ToString(3))
            : currentVersion?.ToString(3);
        ret.UpdateCurrent();

        // This is the only writer of the flag that UpdateAvailable reports; the hourly timer
        // refreshes it.
        updateAvailable = ret.IsRemoteVersionNewer();

        return ret;
    }

    /// <summary>
    /// Requires Velopack in use and installed; a null releaseId does nothing. The channel is
    /// resolved the same way as in GetReleases, so the id refers to the same channel's release
    /// list.
    /// </summary>
    public async Task UpgradeToRelease(long? releaseId)
    {
        if (!UseVelopack || !velopack.IsInstalled)
        {
            log.LogWarning("Upgrade not supported on this Windows deployment");
            return;
        }

        if (releaseId == null)
        {
            return;
        }

        var channel = velopack.GetEffectiveChannel(configManager.CurrentHostConfig.ReleaseChannel);
        await velopack.ApplyReleaseAsync(channel, releaseId.Value);
    }

    /// <summary>
    /// Runs the same check as the timer, but on demand; any exception GetReleases lets through
    /// reaches the caller.
    /// </summary>
    public Task ForceUpdate()
    {
        return GetReleases();
    }

    public Task<bool> ApplyProposedNetworkSettings()
    {
        return Task.FromResult(false);
    }

    public Task<string> GetDeviceName()
    {
        return Task.FromResult(ApplicationPaths.MachineName);
    }

    public Task Reboot(bool force = false)
    {
        log.LogWarning("Reboot not supported on Windows");
        return Task.CompletedTask;
    }

    public Task RestartService(bool force = false)
    {
        // Delegates to AppRestarter with a fixed reason text; the force flag is not passed on.
        return appRestarter.Restart("restart requested");
    }

    public void SetVncPassword(string password)
    {
    }

    public void SetBlink(bool value)
    {
        log.LogDebug("Set blink = {Value}", value);
    }

    public Task SetHardwareTags(IEnumerable<(string Name, string First, string Model)> outputs)
    {
        return Task.CompletedTask;
    }

    public override bool IsMounted(string deviceName)
    {
        return false;
    }

    public override bool MountDevice(string deviceName, string fileSystem)
    {
        return false;
    }

    public override bool UnmountDevice(string mountPoint)
    {
        return false;
    }

    /// <summary>
    /// Each flag makes its failure warning appear once per instance; none is reset after a later
    /// success.
    /// </summary>
    bool memoryStatusFailedLogged = false;
    bool storageStatusFailedLogged = false;
    bool cpuUsageFailedLogged = false;

    /// <summary>
    /// Memory and storage come back as (0, 0) when their queries fail. The override
    /// GetSystemCpuTimes below is this class's source of system CPU times. SystemUpTime is the
    /// millisecond tick count since Windows started.
    /// </summary>
    public override Task<BusinessObject.DeviceStatus> GetDeviceStatus()
    {
        var (memoryUsage, totalMemory) = GetMemoryUsage();
        var (storageUsage, totalStorage) = GetStorageUsage();
        var (sysCpu, appCpu) = GetCpuUsage();
        return Task.FromResult(new BusinessObject.DeviceStatus
        {
            HostName = ApplicationPaths.MachineName,
            SysCpuUsage = sysCpu,
            AppCpuUsage = appCpu,
            SysMemoryUsageMB = memoryUsage,
            SysMemoryTotalMB = totalMemory,
            AppMemoryUsageMB = GetAppMemoryUsageMB(),
            StorageUsageMB = storageUsage,
            StorageTotalMB = totalStorage,
            NetworkSpeedMbit = default,
            CpuTemperature = ReadCpuTemperature(),
            BoardTemperature = ReadBoardTemperature(),
            AppUpTime = appUpTime.Elapsed,
            SystemUpTime = TimeSpan.FromMilliseconds(Environment.TickCount64)
        });
    }

    /// <summary>
    /// The three outputs are cumulative times since boot, counted in 100-ns units and marshalled as
    /// 64-bit integers.
    /// </summary>
    [DllImport("kernel32.dll", SetLastError = true)]
    [return: MarshalAs(UnmanagedType.Bool)]
    static extern bool GetSystemTimes(out long idleTime, out long kernelTime, out long userTime);

    /// <summary>
    /// Windows kernel time includes idle time, so busy time is kernel+user−idle out of kernel+user.
    /// For example, idle 600, kernel 800 and user 200 give (400, 1000). The values are cumulative,
    /// so a usage percentage needs the difference between two readings.
    /// </summary>
    protected override System.ValueTuple<long, long>? GetSystemCpuTimes()
    {
        var ok = GetSystemTimes(out var idle, out var kernel, out var user);
        if (!ok)
        {
            if (cpuUsageFailedLogged == false)
            {
                cpuUsageFailedLogged = true;
                var err = Marshal.GetLastWin32Error();
                log.LogWarning("Failed to read CPU usage: GetSystemTimes error {Error}", err);
            }
            return null;
        }
        var kernelTotal = kernel + user;
        return (kernelTotal - idle, kernelTotal);
    }

    /// <summary>
    /// WMI reports kilobytes, and dividing by 1024 and rounding gives MB, so a total of 16,777,216
    /// KB becomes 16384. The method returns from the first row; if no row comes back it falls
    /// through to (0, 0).
    /// </summary>
    private (int usage, int total) GetMemoryUsage()
    {
        try
        {
            using var searcher = new ManagementObjectSearcher("SELECT FreePhysicalMemory, TotalVisibleMemorySize FROM Win32_OperatingSystem");
            foreach (ManagementObject obj in searcher.Get())
            {
                var free = Convert.ToDouble(obj["FreePhysicalMemory"]);
                var total = Convert.ToDouble(obj["TotalVisibleMemorySize"]);
                var used = total - free;
                return ((int)Math.Round(used / 1024), (int)Math.Round(total / 1024));
            }
        }
        catch (Exception e)
        {
            if (memoryStatusFailedLogged == false)
            {
                memoryStatusFailedLogged = true;
                log.LogWarning(e, "Failed to read memory usage: {Message}", e.Message);
            }
        }
        return (0, 0);
    }

    private (int usage, int total) GetStorageUsage()
    {
        try
        {
            // Measures the drive that holds the system directory, taking its root from that path.
            var drive = new System.IO.DriveInfo(Path.GetPathRoot(Environment.SystemDirectory)!);
            // Integer division truncates bytes to whole megabytes.
            var totalMb = (int)(drive.TotalSize / (1024 * 1024));
            var usedMb = (int)((drive.TotalSize - drive.TotalFreeSpace) / (1024 * 1024));
            return (usedMb, totalMb);
        }
        catch (Exception e)
        {
            if (storageStatusFailedLogged == false)
            {
                storageStatusFailedLogged = true;
                log.LogWarning(e, "Failed to read storage usage: {Message}", e.Message);
            }
            return (0, 0);
        }
    }

    public void SetSystemDateTime(DateTime newDateTime)
    {
        // Throws instead of ignoring the call, so callers on Windows must handle
        // NotSupportedException.
        throw new NotSupportedException("Setting the system time is not supported on Windows");
    }

    public Task<bool?> GetNtpStatus() => Task.FromResult<bool?>(null);

    public void UpdateNtpSource(string ntpServer)
    {
    }

    public (int? Rpm, int? Pwm, bool? Online) ReadFanData()
    {
        return (null, null, null);
    }

    public Task<(string? Source, string? RefId)> GetChronyStatus()
    {
        // Tuple element names differ from the declared ones, but conversion is positional, so both
        // values are null as Source and RefId.
        return Task.FromResult<(string? chronyStatus, string? syncStatus)>((null, null));
    }

    /// <summary>
    /// Virtual no-op that derived managers can override.
    /// </summary>
    public virtual Task Test(bool value)
    {
        return Task.CompletedTask;
    }

    /// <summary>
    /// Virtual no-op; derived managers can override it to create a display and assign
    /// externalDisplay.
    /// </summary>
    public virtual void SetupExternalDisplay(ExternalDisplays externalDisplayType)
    {
    }
}
