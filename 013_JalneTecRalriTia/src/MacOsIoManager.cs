/*
 * Implements the IIoManager contract for macOS. Most hardware members return fixed values, do
 * nothing, or log that they are unsupported, and a few are backed by real system queries. Two
 * timers started in the constructor drive the live behaviour. A one-second tick compares USB
 * device snapshots and pushes insert or remove events on DevicePlug. An hourly callback, first
 * fired after 30 seconds, runs GetReleases, which sets the flag behind UpdateAvailable. Status,
 * model, uptime, memory and disk mounting shell out to sysctl, vm_stat and diskutil and parse
 * their text, falling back to zero, false or "macOS" on failure.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Reflection;
using System.Runtime.Versioning;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia;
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

namespace JalneTec.RalriTia;

/// <summary>
/// macOS IO manager. Only release checking is functional; the hardware/system
/// operations (sound, VNC, NTP, network configuration, time setting) are
/// not supported on macOS and are ignored or log a warning.
/// </summary>
[SupportedOSPlatform("macos")]
public class MacOsIoManager : BaseIoManager, IIoManager, IDisposable
{
	/// <summary>
	/// Endpoint read by GetReleases only when the install is not Velopack-managed.
	/// </summary>
	private const string MacManifestUrl = "https://downloads.example/api/manifest/mac";

	/// <summary>
	/// Backs DisplayActive; nothing in this class calls OnNext on it, so only a subclass could make
	/// it emit.
	/// </summary>
	protected readonly ISubject<bool> displayActiveSubject = new Subject<bool>();
	private readonly ISubject<bool> devicePlugSubject = new Subject<bool>();
	/// <summary>
	/// Holds a current value that starts at false, which RotaryPush hands to subscribers via
	/// AsObservableWithValue.
	/// </summary>
	protected readonly ISubjectWithValue<bool> rotaryPushSubject = new SubjectWithValue<bool>(false, false);
	private ISubject<bool> rotaryPressSubject = new Subject<bool>();
	private readonly ISubject<int> rotateSubject = new Subject<int>();
	/// <summary>
	/// Started in the constructor and restarted by UserActivity, so Elapsed is the idle time since
	/// the last reported activity.
	/// </summary>
	private readonly Stopwatch timeSinceLastUserActivity = new Stopwatch();
	/// <summary>
	/// Started when the manager is constructed, so the AppUpTime reported by GetDeviceStatus counts
	/// from that moment.
	/// </summary>
	private readonly Stopwatch appUpTime = Stopwatch.StartNew();
	private readonly HttpClient httpClient = new HttpClient();
	protected IPixelDisplay? externalDisplay;
	private readonly Timer perSecondTimer;
	private readonly Timer updateTimer;
	private bool updateAvailable;
	private readonly IConfigManager configManager;
	private readonly IVelopackUpdateService velopack;
	private readonly AppRestarter appRestarter;
	/// <summary>
	/// Previous USB snapshot. It stays null until the first successful snapshot, so the first tick
	/// only records a baseline and raises no event.
	/// </summary>
	private HashSet<ulong>? lastUsbDevices;
	/// <summary>
	/// Latches after the first failed USB listing so the debug message is written once per
	/// instance, not every second.
	/// </summary>
	private bool usbDevicesUnavailableLogged;

	public MacOsIoManager(ILoggerFactory loggerFactory, IConfigManager configManager, IVelopackUpdateService velopack, AppRestarter appRestarter)
		: base(loggerFactory.CreateLogger("MacOsIoManager"))
	{
		log.LogInformation("Initializing MacOsIoManager");
		this.configManager = configManager;
		this.velopack = velopack;
		this.appRestarter = appRestarter;

		timeSinceLastUserActivity.Start();

		// First tick one second after construction, then every second, on thread-pool threads.
		perSecondTimer = new Timer(PerSecondTimer_Tick, state: null, dueTime: 1000, period: 1000);

		// First release check 30 seconds after startup, then every 3,600,000 ms, which is one
		// hour.
		updateTimer = new Timer(UpdateTimerCallback, state: null, dueTime: 30000, period: 3600000);

		StartHealthTimer();
	}

	private void UpdateTimerCallback(object? state)
	{
		// A timer callback can't await, so the check runs as a detached task with its own catch;
		// without it a failing fetch would surface only as an unobserved task exception.
		_ = Task.Run(async () =>
		{
			try
			{
				await GetReleases();
			}
			catch (Exception ex)
			{
				log.LogWarning(ex, "Failed to get macOS release info: {Message}", ex.Message);
			}
		});
	}

	private void PerSecondTimer_Tick(object? state)
	{
		try
		{
			// Exceptions are caught here so a failing tick can't escape onto the timer thread;
			// only the message is logged, not the stack.
			CheckUsbDevices();
		}
		catch (Exception ex)
		{
			log.LogError("Error in PerSecondTimer_Tick: {Message}", ex.Message);
		}
	}

	/// <summary>
	/// Watches the USB device list through IOKit and signals DevicePlug on insertion or removal.
	/// </summary>
	private void CheckUsbDevices()
	{
		HashSet<ulong>? currentDevices;
		string? failureReason = null;
		try
		{
			currentDevices = MacUsbDevices.Snapshot();
		}
		catch (Exception ex)
		{
			// The IOKit registry may be unreadable; fail soft, USB hotplug detection is then unavailable.
			currentDevices = null;
			failureReason = ex.Message;
		}

		// A null snapshot is handled like an exception, but failureReason is then still null, so
		// the log shows "query failed".
		if (currentDevices is null)
		{
			// Logged only once to avoid flooding the log every second.
			if (!usbDevicesUnavailableLogged)
			{
				usbDevicesUnavailableLogged = true;
				log.LogDebug("Can't list USB devices via IOKit, USB hotplug detection unavailable: {Message}", failureReason ?? "query failed");
			}
			return;
		}

		HashSet<ulong>? previousDevices = lastUsbDevices;
		lastUsbDevices = currentDevices;

		// Nothing is signalled on the first snapshot or when the set of device ids is unchanged;
		// order inside the set doesn't matter.
		if (previousDevices is null || previousDevices.SetEquals(currentDevices))
		{
			return;
		}

		// Any id absent from the previous set counts as an insertion. With previous {1,2} and
		// current {2,3}, Except yields {3} and true is sent even though device 1 left. With
		// current {1}, Except is empty and false is sent.
		bool inserted = currentDevices.Except(previousDevices).Any();

		log.LogDebug("USB device list changed ({Change})", inserted ? "added" : "removed");

		devicePlugSubject.OnNext(inserted);
	}

	public IObservableWithValue<bool> RotaryPush
	{
		get
		{
			return rotaryPushSubject.AsObservableWithValue();
		}
	}

	public IObservable<bool> RotaryPress
	{
		get
		{
			return rotaryPressSubject.AsObservable();
		}
	}

	public IObservable<int> Rotate
	{
		get
		{
			return rotateSubject.AsObservable();
		}
	}

	/// <summary>
	/// Always reads 0 and discards writes; the separate BacklightBrightness auto-property stores
	/// its value but nothing here acts on it.
	/// </summary>
	public byte CurrentBacklightBrightness
	{
		get
		{
			return 0;
		}
		set
		{
		}
	}

	public TimeSpan TimeSinceLastUserActivity
	{
		get
		{
			return timeSinceLastUserActivity.Elapsed;
		}
	}

	public IObservable<bool> DisplayActive
	{
		get
		{
			return displayActiveSubject.AsObservable();
		}
	}

	public bool UpdateAvailable
	{
		get
		{
			return updateAvailable;
		}
	}

	public byte BacklightBrightness { get; set; }

	public string? OperatingEnvironment { get; set; }

	public NetworkInterfaceSettings? ProposedNetworkSettings { get; set; }

	public float FrontPanelLedBrightness { get; set; }

	/// <summary>
	/// Environment.MachineName, so this id changes if the computer is renamed.
	/// </summary>
	public string DeviceUUID => Environment.MachineName;

	public string? HardwareSerialNumber => null;

	/// <summary>
	/// Accepts the labels and completes at once; no discovery settings change on macOS.
	/// </summary>
	public Task ApplyNetworkDiscoveryDefaults(string hostLabel, string? formerHostLabel)
	{
		return Task.CompletedTask;
	}

	public string LicenseString
	{
		get
		{
			return string.Empty;
		}
	}

	public IObservable<bool> DevicePlug
	{
		get
		{
			return devicePlugSubject.AsObservable();
		}
	}

	public string[] OneWireDeviceIds
	{
		get
		{
			return Array.Empty<string>();
		}
	}

	public IPixelDisplay? ExternalDisplay
	{
		get
		{
			return externalDisplay;
		}
	}

	/// <summary>
	/// Runs sysctl on every read. If it prints X, the result is "macOS (X)". Empty output or any
	/// failure gives plain "macOS".
	/// </summary>
	public string HardwareModel
	{
		get
		{
			try
			{
				var process = new Process
				{
					StartInfo = new ProcessStartInfo
					{
						FileName = "/usr/sbin/sysctl",
						Arguments = "-n hw.model",
						RedirectStandardOutput = true,
						UseShellExecute = false,
						CreateNoWindow = true
					}
				};

				process.Start();
				// Standard output is drained before WaitForExit so the child can't block on a full
				// pipe while this thread waits for it to exit.
				var output = process.StandardOutput.ReadToEnd().Trim();
				process.WaitForExit();

				return string.IsNullOrEmpty(output) ? "macOS" : $"macOS ({output})";
			}
			catch (Exception ex)
			{
				log.LogWarning(ex, "Failed to get hardware model: {Message}", ex.Message);
				return "macOS";
			}
		}
	}

	public TimeSpan BacklightDuration1 { get; set; }

	public TimeSpan BacklightDuration2 { get; set; }

	public HardwareBoardTypes HardwareBoard
	{
		get
		{
			return HardwareBoardTypes.MacOS;
		}
	}

	/// <summary>
	/// Declared with new, so a call through a BaseIoManager-typed reference runs the base Dispose;
	/// calls through this class or IDisposable stop the health timer and both timers here.
	/// </summary>
	public new void Dispose()
	{
		StopHealthTimer();
		perSecondTimer?.Dispose();
		updateTimer?.Dispose();
	}

	public Temperature? ReadBoardTemperature()
	{
		return null;
	}

	/// <summary>
	/// Returns only USB serial adapters. If enumeration throws midway, the ports added so far are
	/// still returned, so a failure yields a partial or empty list, never null.
	/// </summary>
	public IList<SerialPortInfo> ListSerialPorts()
	{
		var list = new List<SerialPortInfo>();

		try
		{
			foreach (string portName in SerialPort.GetPortNames())
			{
				// macOS maps USB serial adapters to /dev/tty.usbserial-* and /dev/tty.usbmodem*.
				// Internal devices (Bluetooth, debug console, ...) are not JalneTec output adapters.
				if (!portName.StartsWith("/dev/tty.usbserial", StringComparison.OrdinalIgnoreCase) &&
					!portName.StartsWith("/dev/tty.usbmodem", StringComparison.OrdinalIgnoreCase))
				{
					log.LogTrace("Ignoring serial port: {SerialPort}", portName);
					continue;
				}

				log.LogTrace("Including serial port: {SerialPort}", portName);

				// Manufacturer is not queried. The product label comes from the name, e.g.
				// /dev/tty.usbmodem1101 gives "USB Modem".
				list.Add(new SerialPortInfo
				{
					PortName = portName,
					Manufacturer = "Unknown",
					Product = portName.IndexOf("usbserial", StringComparison.OrdinalIgnoreCase) >= 0 ? "USB Serial" :
							 portName.IndexOf("usbmodem", StringComparison.OrdinalIgnoreCase) >= 0 ? "USB Modem" :
							 "USB"
				});
			}
		}
		catch (Exception ex)
		{
			log.LogWarning(ex, "Failed to list serial ports: {Message}", ex.Message);
		}

		return list;
	}

	/// <summary>
	/// Picks the first Ethernet adapter from Utils.GetCommonAdapters, else the first wireless one.
	/// If neither exists or it has no IPv4 address, an empty settings object is returned.
	/// </summary>
	public Task<NetworkInterfaceSettings> GetNetworkSettings()
	{
		var networkSettings = new NetworkInterfaceSettings();
		var adapters = NetworkInterface.GetAllNetworkInterfaces();
		IList<Adapter> list = Utils.GetCommonAdapters(true);
		Adapter? firstAdapter = list.FirstOrDefault((Adapter x) => x.Type == NetworkInterfaceType.Ethernet);
		firstAdapter ??= list.FirstOrDefault((Adapter x) => x.Type == NetworkInterfaceType.Wireless80211);

		if (firstAdapter is not null && firstAdapter.AllIpv4Addresses.Any())
		{
			// The adapter is matched to its .NET NetworkInterface by Id to reach the IP
			// properties, mask and gateways.
			IPInterfaceProperties iPProperties = adapters.First((NetworkInterface x) => x.Id == firstAdapter.Id).GetIPProperties();
			IPv4InterfaceProperties iPv4Properties = iPProperties.GetIPv4Properties();
			UnicastIPAddressInformation unicastIPAddressInformation = iPProperties.UnicastAddresses.FirstOrDefault((UnicastIPAddressInformation x) => x.Address.AddressFamily == AddressFamily.InterNetwork);

			networkSettings.InterfaceName = firstAdapter.Name;
			networkSettings.Address = unicastIPAddressInformation?.Address.ToString();
			networkSettings.NetmaskLength = CountBits(unicastIPAddressInformation.IPv4Mask.GetAddressBytes());
			networkSettings.Gateway = iPProperties.GatewayAddresses.FirstOrDefault()?.Address.ToString();
		}

		return Task.FromResult(networkSettings);
	}

	/// <summary>
	/// Sums the set-bit count of each byte, so any byte length works; an empty array gives 0.
	/// </summary>
	public static int CountBits(byte[] bytes)
	{
		return bytes.Sum(x => CountBits((uint)x));
	}

	private static int CountBits(uint value)
	{
		int count = 0;
		while (value != 0)
		{
			count++;
			// Clearing the lowest set bit makes the loop run once per set bit. For 240 (0xF0):
			// 240, 224, 192, 128, 0, which counts 4.
			value &= value - 1;
		}
		return count;
	}

	/// <summary>
	/// Resets the idle clock read by TimeSinceLastUserActivity.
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
		log.LogInformation("System ready");
	}

	public Task<HostInfo> GetHostInfo()
	{
		return Task.FromResult(new HostInfo
		{
			DeviceName = ApplicationPaths.MachineName
		});
	}

	public Task Shutdown(bool force = false)
	{
		log.LogInformation("Shutdown requested");
		return Task.CompletedTask;
	}

	public Temperature? ReadCpuTemperature()
	{
		return null;
	}

	public Task<IList<ConfigIssue>> VerifyGlobalConfig()
	{
		IList<ConfigIssue> issues = new List<ConfigIssue>();
		return Task.FromResult(issues);
	}

	/// <summary>
	/// Both conditions must hold. This flag chooses the release source, the reported version and
	/// whether UpgradeToRelease does anything.
	/// </summary>
	private bool UseVelopack => velopack.IsSupportedPlatform && velopack.IsInstalled;

	public bool SupportsUpgrade => UseVelopack;

	public virtual async Task<ReleaseInfo> GetReleases()
	{
		// Without Velopack the channel is empty, because the manifest path doesn't use one.
		string channel = UseVelopack ? velopack.GetEffectiveChannel(configManager.CurrentHostConfig.ReleaseChannel) : string.Empty;
		log.LogInformation("Mac GetReleases: useVelopack={UseVelopack} (supported={Supported} installed={Installed}) configuredChannel='{Configured}' effectiveChannel='{Channel}'",
			UseVelopack, velopack.IsSupportedPlatform, velopack.IsInstalled, configManager.CurrentHostConfig.ReleaseChannel, channel);

		// Build the result up front so a failed fetch still returns an empty release list.
		var info = new ReleaseInfo
		{
			Releases = new List<Release>(),
			CurrentChannel = channel
		};

		// On a self-updated install, ask Velopack for the releases
		if (UseVelopack)
		{
			try
			{
				info.Releases = await velopack.GetReleasesAsync(channel);
			}
			catch (Exception ex)
			{
				log.LogWarning(ex, "Failed to fetch Velopack releases: {Message}", ex.Message);
			}
		}
		else
		{
			// Otherwise read the published macOS manifest
			try
			{
				// The manifest path, which takes the GetDisplayDateTime method from the current
				// host config along with the JSON.
				var response = await httpClient.GetAsync(MacManifestUrl);
				string manifestJson = await response.Content.ReadAsStringAsync();
				// A non-success status throws into the catch below, leaving Releases as the empty
				// list built above.
				response.EnsureSuccessStatusCode();
				info.Releases = ReleaseParser.ParseJalneTecManifest(manifestJson, configManager.CurrentHostConfig.GetDisplayDateTime);
			}
			catch (Exception ex)
			{
				log.LogWarning(ex, "Failed to fetch macOS manifest: {Message}", ex.Message);
			}
		}

		var currentVersion = Assembly.GetExecutingAssembly().GetName().Version;
		info.CurrentVersion = !UseVelopack ? currentVersion?.ToString(3) : velopack.CurrentVersion ?? currentVersion?.ToString(3);
		info.UpdateCurrent();
		// This is the only place the flag read by UpdateAvailable is set, both from the hourly
		// timer and from ForceUpdate.
		updateAvailable = info.IsRemoteVersionNewer();
		return info;
	}

	/// <summary>
	/// Without Velopack it logs and returns. A null releaseId returns silently. Otherwise the
	/// channel is resolved the same way GetReleases does before the release is applied.
	/// </summary>
	public async Task UpgradeToRelease(long? releaseId)
	{
		if (!UseVelopack)
		{
			log.LogWarning("Upgrade not supported on this macOS deployment");
			return;
		}

		if (!releaseId.HasValue)
		{
			return;
		}

		string channel = velopack.GetEffectiveChannel(configManager.CurrentHostConfig.ReleaseChannel);
		await velopack.ApplyReleaseAsync(channel, releaseId.Value);
	}

	/// <summary>
	/// Re-runs the release check; the ReleaseInfo is discarded, but UpdateAvailable is refreshed.
	/// </summary>
	public Task ForceUpdate()
	{
		return GetReleases();
	}

	public Task<bool> ApplyProposedNetworkSettings()
	{
		log.LogWarning("Network settings configuration not supported on macOS");
		return Task.FromResult(false);
	}

	public Task<string> GetDeviceName()
	{
		return Task.FromResult(ApplicationPaths.MachineName);
	}

	public Task Reboot(bool force = false)
	{
		log.LogWarning("Reboot not supported on macOS");
		return Task.CompletedTask;
	}

	public Task RestartService(bool force = false)
	{
		// The force flag is not passed on; every restart goes to AppRestarter with the same reason
		// text.
		return appRestarter.Restart("restart requested");
	}

	public void SetVncPassword(string password)
	{
	}

	public void SetBlink(bool value)
	{
		log.LogDebug("Set blink = {Value} (not supported on macOS)", value);
	}

	public Task SetHardwareTags(IEnumerable<(string Name, string First, string Model)> outputs)
	{
		return Task.CompletedTask;
	}

	/// <summary>
	/// Runs "diskutil info /dev/&lt;name&gt;". The result is true only when diskutil exits with 0
	/// and its output contains "Mounted: Yes", compared without regard to case; launch errors give
	/// false.
	/// </summary>
	public override bool IsMounted(string deviceName)
	{
		try
		{
			var process = new Process
			{
				StartInfo = new ProcessStartInfo
				{
					FileName = "/usr/sbin/diskutil",
					ArgumentList = { "info", $"/dev/{deviceName}" },
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					UseShellExecute = false,
					CreateNoWindow = true
				}
			};

			process.Start();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();

			return process.ExitCode == 0 && output.Contains("Mounted: Yes", StringComparison.OrdinalIgnoreCase);
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Failed to check if device is mounted: {Message}", ex.Message);
			return false;
		}
	}

	public override bool MountDevice(string deviceName, string fileSystem)
	{
		try
		{
			// The mount point is derived from the device name, e.g. disk2s1 becomes
			// /Volumes/JalneTec-disk2s1.
			string mountPoint = $"/Volumes/JalneTec-{deviceName}";
			log.LogInformation("Mounting {Device} to {MountFolder} as {FileSystem}", deviceName, mountPoint, fileSystem);

			// The folder is created before mounting and is left in place if diskutil then fails.
			if (!Directory.Exists(mountPoint))
			{
				Directory.CreateDirectory(mountPoint);
			}

			var process = new Process
			{
				StartInfo = new ProcessStartInfo
				{
					FileName = "/usr/sbin/diskutil",
					ArgumentList = { "mount", "-mountPoint", mountPoint, $"/dev/{deviceName}" },
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					UseShellExecute = false,
					CreateNoWindow = true
				}
			};

			process.Start();
			process.WaitForExit();

			// On a nonzero exit the error output is read, logged, and false is returned.
			if (process.ExitCode != 0)
			{
				string error = process.StandardError.ReadToEnd();
				log.LogError("Failed to mount device: {Error}", error);
				return false;
			}

			log.LogInformation("Successfully mounted {Device}", deviceName);
			return true;
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Failed to mount device {Device}: {Message}", deviceName, ex.Message);
			return false;
		}
	}

	/// <summary>
	/// Takes whatever path or identifier diskutil unmount accepts, not a bare device name as
	/// MountDevice does.
	/// </summary>
	public override bool UnmountDevice(string mountPoint)
	{
		try
		{
			log.LogInformation("Unmounting {MountPoint}", mountPoint);

			var process = new Process
			{
				StartInfo = new ProcessStartInfo
				{
					FileName = "/usr/sbin/diskutil",
					ArgumentList = { "unmount", mountPoint },
					RedirectStandardOutput = true,
					RedirectStandardError = true,
					UseShellExecute = false,
					CreateNoWindow = true
				}
			};

			process.Start();
			process.WaitForExit();

			if (process.ExitCode != 0)
			{
				string error = process.StandardError.ReadToEnd();
				log.LogError("Failed to unmount: {Error}", error);
				return false;
			}

			log.LogInformation("Successfully unmounted {MountPoint}", mountPoint);
			return true;
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Failed to unmount {MountPoint}: {Message}", mountPoint, ex.Message);
			return false;
		}
	}

	/// <summary>
	/// Declared with new, so a call through a BaseIoManager reference runs the base Test instead of
	/// this logging stub.
	/// </summary>
	public new Task Test(bool value)
	{
		log.LogInformation("Test method called with value: {Value}", value);
		return Task.CompletedTask;
	}

	public void SetupExternalDisplay(ExternalDisplays externalDisplayType)
	{
		log.LogInformation("External display setup not supported on macOS");
	}

	public (int? Rpm, int? Pwm, bool? Online) ReadFanData()
	{
		return (null, null, null);
	}

	/// <summary>
	/// Each call starts vm_stat and sysctl. System CPU is fixed at 0, network speed is null, and
	/// both temperatures come from stubs that return null.
	/// </summary>
	public override Task<DeviceStatus?> GetDeviceStatus()
	{
		var memoryUsage = GetMemoryUsage();
		var storageUsage = GetStorageUsage();

		var status = new DeviceStatus
		{
			HostName = ApplicationPaths.MachineName,
			CpuTemperature = ReadCpuTemperature(),
			BoardTemperature = ReadBoardTemperature(),
			SysCpuUsage = 0,
			AppCpuUsage = GetCpuUsage().App,
			SysMemoryUsageMB = memoryUsage.usageMB,
			SysMemoryTotalMB = memoryUsage.totalMB,
			AppMemoryUsageMB = GetAppMemoryUsageMB(),
			StorageUsageMB = storageUsage.usageMB,
			StorageTotalMB = storageUsage.totalMB,
			NetworkSpeedMbit = null,
			AppUpTime = appUpTime.Elapsed,
			SystemUpTime = GetSystemUptime()
		};

		return Task.FromResult<DeviceStatus?>(status);
	}

	/// <summary>
	/// Total comes from the GC's TotalAvailableMemoryBytes and used memory from vm_stat page
	/// counts. Any failure returns (0, 0).
	/// </summary>
	private (int usageMB, int totalMB) GetMemoryUsage()
	{
		try
		{
			// Get total memory via GC
			long totalBytes = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes;
			int totalMB = (int)(totalBytes / (1024 * 1024));

			// For used memory, use vm_stat output on macOS
			var process = new Process
			{
				StartInfo = new ProcessStartInfo
				{
					FileName = "/usr/bin/vm_stat",
					RedirectStandardOutput = true,
					UseShellExecute = false,
					CreateNoWindow = true
				}
			};

			process.Start();
			string output = process.StandardOutput.ReadToEnd();
			process.WaitForExit();

			// Parse vm_stat output
			long GetPages(string label)
			{
				// A label missing from the output counts as 0 pages rather than failing the whole
				// reading.
				var match = Regex.Match(output, $@"{label}:\s+(\d+)");
				return match.Success ? long.Parse(match.Groups[1].Value) : 0;
			}

			// Page size is typically 4096 bytes on Intel Macs, 16384 on Apple Silicon
			long pageSize = 4096;
			// vm_stat reports its page size in its header; the 4096 default is kept only when that
			// text is missing.
			var pageSizeMatch = Regex.Match(output, @"page size of (\d+) bytes");
			if (pageSizeMatch.Success)
			{
				pageSize = long.Parse(pageSizeMatch.Groups[1].Value);
			}

			// Used pages are anonymous minus purgeable, plus wired and compressed. For example
			// (100000 − 5000) + 200000 + 50000 = 345000 pages × 16384 bytes / 1048576 = 5390 MB
			// after truncation.
			long active = GetPages("Anonymous pages") - GetPages("Pages purgeable");
			long wired = GetPages("Pages wired down");
			long compressed = GetPages("Pages occupied by compressor");

			long usedPages = active + wired + compressed;
			// A negative count is clamped to 0. The product is computed in long before the int
			// cast, so it can't overflow before the division.
			int usedMB = (int)(Math.Max(0, usedPages) * pageSize / (1024 * 1024));

			return (usedMB, totalMB);
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Failed to read memory usage: {Message}", ex.Message);
			return (0, 0);
		}
	}

	private (int usageMB, int totalMB) GetStorageUsage()
	{
		try
		{
			// Measures the root volume only. Used is total minus TotalFreeSpace, both truncated to
			// whole MB.
			var driveInfo = new DriveInfo("/");
			int totalMB = (int)(driveInfo.TotalSize / (1024 * 1024));
			int usedMB = (int)((driveInfo.TotalSize - driveInfo.TotalFreeSpace) / (1024 * 1024));
			return (usedMB, totalMB);
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Failed to read storage usage: {Message}", ex.Message);
			return (0, 0);
		}
	}

	/// <summary>
	/// Uptime is the current UTC time minus kern.boottime. If the output doesn't match, or anything
	/// fails, it returns TimeSpan.Zero.
	/// </summary>
	private TimeSpan GetSystemUptime()
	{
		try
		{
			var process = new Process
			{
				StartInfo = new ProcessStartInfo
				{
					FileName = "/usr/sbin/sysctl",
					Arguments = "-n kern.boottime",
					RedirectStandardOutput = true,
					UseShellExecute = false,
					CreateNoWindow = true
				}
			};

			process.Start();
			string output = process.StandardOutput.ReadToEnd().Trim();
			process.WaitForExit();

			// Output format: { sec = 1234567890, usec = 0 }
			var secMatch = Regex.Match(output, @"sec\s*=\s*(\d+)");
			if (secMatch.Success)
			{
				long bootSec = long.Parse(secMatch.Groups[1].Value);
				var bootTime = DateTimeOffset.FromUnixTimeSeconds(bootSec);
				return DateTimeOffset.UtcNow - bootTime;
			}

			return TimeSpan.Zero;
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Failed to get system uptime: {Message}", ex.Message);
			return TimeSpan.Zero;
		}
	}

	/// <summary>
	/// Logs a warning, then always throws NotSupportedException, so callers must catch it.
	/// </summary>
	public void SetSystemDateTime(DateTime newDateTime)
	{
		log.LogWarning("Setting system date/time not supported on macOS (requires admin privileges)");
		throw new NotSupportedException("Setting system date/time is not supported on macOS");
	}

	public void UpdateNtpSource(string ntpServer)
	{
	}

	public Task<(string? Source, string? RefId)> GetChronyStatus()
	{
		// Both values null mean no chrony status is available on this platform.
		return Task.FromResult<(string?, string?)>((null, null));
	}

	public Task<bool?> GetNtpStatus()
	{
		// Null means the NTP sync state is unknown here, rather than false.
		return Task.FromResult<bool?>(null);
	}
}
