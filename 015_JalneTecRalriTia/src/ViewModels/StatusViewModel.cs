/*
 * Backs a read-only status page: it pulls identity, license, network, host and output state from
 * the injected managers and republishes it as bindable properties, raising a change notification
 * after each update. The constructor wires everything up. Config and license events re-run the
 * logo and license refresh, and a one-second tick on the view's scheduler refreshes the clock,
 * uptimes, version, output and footer. Two timers read network adapters every ten seconds and host
 * info every minute, then hand the results back to the view's scheduler. The logo animation is
 * driven by a 250 ms poll that raises events for the hosting page rather than animating anything
 * itself. Dispose sets a flag that the refresh callbacks check, then disposes every subscription.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Reactive;
using System.Reactive.Concurrency;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Threading.Tasks;
using CommunityToolkit.Mvvm.ComponentModel;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Controls;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Imaging;
using QRCoder;

namespace JalneTec.RalriTia.ViewModels;

/// <summary>
/// The read-only status page. Displays identity, network and system state plus what the unit is
/// doing output wise; everything else is configured from the web UI. Network and system values
/// are re-read on a cadence so the page stays current.
/// </summary>
[Microsoft.UI.Xaml.Data.Bindable]
public class StatusViewModel : ObservableObject, IDisposable
{
	/// <summary>
	/// Cadences: the tick drives the clock and output text, adapters are re-read every ten seconds,
	/// and host info and the burn-in shift change once a minute.
	/// </summary>
	private static readonly TimeSpan TickInterval = TimeSpan.FromSeconds(1);
	private static readonly TimeSpan NetworkInterval = TimeSpan.FromSeconds(10);
	private static readonly TimeSpan HostInfoInterval = TimeSpan.FromMinutes(1);
	private static readonly TimeSpan ShiftInterval = TimeSpan.FromMinutes(1);

	/// <summary>Content offsets in pixels (Canvas.Left, Canvas.Top) stepped around the starting
	/// position to deter burn-in.</summary>
	private static readonly (double X, double Y)[] ShiftOffsets =
	[
		(0, 0), (12, 0), (12, 12), (0, 12), (-12, 12), (-12, 0), (-12, -12), (0, -12), (12, -12)
	];

	/// <summary>
	/// One base name serves both the static logo lookup and the animated logo file lookup.
	/// </summary>
	private const string HomeLogoName = "home-logo";

	/// <summary>Above this many active output universes the logo animation is stopped.</summary>
	private const int LogoAnimationMaxUniverses = 64;

	private readonly ILogger log;
	private readonly System.Reactive.Concurrency.IScheduler scheduler;
	private readonly IIoManager ioManager;
	private readonly IConfigManager configManager;
	private readonly IStorageManager storageManager;
	private readonly IOutputManager outputManager;
	private readonly PortOperationManager portOperationManager;
	private readonly IWebServerInfo webServerInfo;
	/// <summary>
	/// Read once in the constructor, so a change only takes effect in a new instance.
	/// </summary>
	private readonly bool burnInProtection;

	/// <summary>
	/// Owns every subscription, including the logo poll holder, so Dispose stops all timers at
	/// once.
	/// </summary>
	private readonly CompositeDisposable disposables = new();
	/// <summary>
	/// Assigning a new Disposable disposes the previous one, so at most one logo poll runs at a
	/// time.
	/// </summary>
	private readonly SerialDisposable logoAnimationTimer = new();
	/// <summary>
	/// Kept across reads so that a failed adapter read reuses the last successful list.
	/// </summary>
	private IList<NetworkAdapterInfo>? managedAdapters;
	/// <summary>
	/// Starts true so the animation may run before the first DisplayActive value arrives.
	/// </summary>
	private bool displayActive = true;
	/// <summary>
	/// Last non-null host info; a failed read keeps showing these values.
	/// </summary>
	private HostInfo? hostInfo;
	/// <summary>
	/// URL of the last scheduled QR generation, compared to avoid regenerating the same code.
	/// </summary>
	private string? qrCodeUrl;
	private int shiftIndex;
	private string? animatedLogoPath;
	/// <summary>
	/// Zero means no animation, and RestartLogoAnimationTimer then starts no poll.
	/// </summary>
	private int logoAnimationDurationMS;
	private bool disposed;

	public StatusViewModel(
		ILogger<StatusViewModel> logger,
		IScheduler scheduler,
		IIoManager ioManager,
		IConfigManager configManager,
		IStorageManager storageManager,
		IOutputManager outputManager,
		PortOperationManager portOperationManager,
		IWebServerInfo webServerInfo)
	{
		log = logger;
		this.scheduler = scheduler;
		this.ioManager = ioManager;
		this.configManager = configManager;
		this.storageManager = storageManager;
		this.outputManager = outputManager;
		this.portOperationManager = portOperationManager;
		this.webServerInfo = webServerInfo;
		burnInProtection = NetworkOnlyDisplay.UseBurnInProtection(ioManager);

		this.ioManager.SystemReady();

		// Registered here so Dispose also ends whatever poll the holder currently contains.
		disposables.Add(logoAnimationTimer);
        // The value is only stored; the next logo poll reads it, so the animation stops within
        // about 250 ms of the display going inactive.
        var subscribe = this.ioManager.DisplayActive
			.ObserveOn(this.scheduler)
			.Subscribe(v =>
			{
				displayActive = v;
			});

        disposables.Add(subscribe);

        // Synchronous first pass so the page has values before any timer or event fires.
        RefreshLogo();
		RefreshLicense();
		RefreshTick();

		// Logo and license both derive from config, so both events re-run both refreshes.
		disposables.Add(this.configManager.LicenseActivated
			.ObserveOn(this.scheduler)
			.Subscribe(_ => { RefreshLogo(); RefreshLicense(); }));
		disposables.Add(this.configManager.ConfigUpdated
			.ObserveOn(this.scheduler)
			.Subscribe(_ => { RefreshLogo(); RefreshLicense(); }));
		// The scheduler is passed to Interval, so the tick already runs on the view's scheduler
		// and needs no ObserveOn.
		disposables.Add(Observable.Interval(TickInterval, this.scheduler)
			.Subscribe(_ => RefreshTick()));
		// Timer fires at once and then every ten seconds; FromAsync defers each read until Concat
		// subscribes to it, so reads never overlap and a slow read delays the next rather than
		// racing it.
		disposables.Add(Observable.Timer(TimeSpan.Zero, NetworkInterval)
			.Select(_ => Observable.FromAsync(ReadNetworkAdapters))
			.Concat()
			.ObserveOn(this.scheduler)
			.Subscribe(RefreshNetwork));
		// ReadHostInfo returns null instead of throwing, so a failed read never ends this
		// sequence.
		disposables.Add(Observable.Timer(TimeSpan.Zero, HostInfoInterval)
			.Select(_ => Observable.FromAsync(ReadHostInfo))
			.Concat()
			.ObserveOn(this.scheduler)
			.Subscribe(RefreshHostInfo));

		// Without protection shiftIndex stays 0 and both offsets stay at (0, 0).
		if (burnInProtection)
		{
			disposables.Add(Observable.Interval(ShiftInterval, this.scheduler)
				.Subscribe(_ =>
				{
					// Nine offsets, so after index 8 the index wraps: (8 + 1) % 9 = 0, back to the
					// starting position.
					shiftIndex = (shiftIndex + 1) % ShiftOffsets.Length;
					OnPropertyChanged(nameof(ContentOffsetX));
					OnPropertyChanged(nameof(ContentOffsetY));
				}));
		}

		log.LogDebug("StatusViewModel created");
	}

	#region Binding properties

	public string? LogoPath { get; private set; }

	public string DeviceName { get; private set; } = string.Empty;

	public string CurrentTime { get; private set; } = string.Empty;

	public string? AnimatedLogoPath => animatedLogoPath;

	/// <summary>
	/// Exactly one of the two logo visibilities is Visible at any time; both are raised together
	/// when the path changes.
	/// </summary>
	public Visibility AnimatedLogoVisible => animatedLogoPath != null ? Visibility.Visible : Visibility.Collapsed;

	public Visibility StaticLogoVisible => animatedLogoPath == null ? Visibility.Visible : Visibility.Collapsed;

	public string ProductName => configManager.ProductName;

	/// <summary>The machine name; shown only when it differs from <see cref="DeviceName"/>.</summary>
	public string HostName => ApplicationPaths.MachineName;

	/// <summary>
	/// Hidden in demo mode and when the names match ignoring case, e.g. "Stage-1" and "stage-1".
	/// </summary>
	public Visibility HostNameVisible => !ApplicationPaths.IsDemoMode
		&& !string.Equals(HostName, DeviceName, StringComparison.OrdinalIgnoreCase)
		? Visibility.Visible : Visibility.Collapsed;

	public Visibility ClockVisible => ApplicationPaths.IsDemoMode ? Visibility.Collapsed : Visibility.Visible;

	/// <summary>The page's adapter list, updated by <see cref="RefreshNetwork"/>.</summary>
	public ObservableCollection<StatusAdapterItem> Adapters { get; } = new();

	/// <summary>
	/// Raised only when RefreshNetwork replaces the list contents.
	/// </summary>
	public Visibility NoAdaptersVisible => Adapters.Count == 0 ? Visibility.Visible : Visibility.Collapsed;

	/// <summary>Every reachable web UI address, one per line.</summary>
	public string WebUiUrls { get; private set; } = string.Empty;

	public string Version { get; private set; } = string.Empty;

	public string SystemUptime { get; private set; } = string.Empty;

	public string AppUptime { get; private set; } = string.Empty;

	public string CloudStatus { get; private set; } = string.Empty;

	public Visibility BalenaVpnVisible => PlatformEnvironment.Current.IsBalena ? Visibility.Visible : Visibility.Collapsed;

	public string BalenaVpnStatus { get; private set; } = string.Empty;

	public string LicenseText { get; private set; } = string.Empty;

	public string AccountText { get; private set; } = string.Empty;

	public BitmapImage? QrCodeImage { get; private set; }

	public Visibility AssociateVisible => configManager.IsApplianceAssociated ? Visibility.Collapsed : Visibility.Visible;

	public string PlayerStatus { get; private set; } = string.Empty;

	public string NowPlaying { get; private set; } = string.Empty;

	/// <summary>
	/// Derived from NowPlaying and raised together with it in RefreshOutput.
	/// </summary>
	public Visibility NowPlayingVisible => string.IsNullOrEmpty(NowPlaying) ? Visibility.Collapsed : Visibility.Visible;

	public string OutputSummary { get; private set; } = string.Empty;

	public string FooterText { get; private set; } = string.Empty;

	public double ContentOffsetX => ShiftOffsets[shiftIndex].X;

	public double ContentOffsetY => ShiftOffsets[shiftIndex].Y;

	#endregion

	#region Logo

	private void RefreshLogo()
	{
		// Uses the same name, folder and numbers as FindImageFile in RefreshLogoAnimation, so the
		// static and animated lookups see the same files.
		LogoPath = IconHelper.GetIconName(log, HomeLogoName, configManager.CurrentHostConfig.ImageFolder,
			1200, 450, "jalnetec_logo_large.png");
		OnPropertyChanged(nameof(LogoPath));
		OnPropertyChanged(nameof(ProductName));
		// ProductName has no setter of its own, so it is re-announced here after a config change.
		RefreshLogoAnimation();
	}

	/// <summary>Chooses the animated logo. A logo file wins over the built-in rotator; without
	/// either the static logo is used.</summary>
	private void RefreshLogoAnimation()
	{
		var host = configManager.CurrentHostConfig;
		#pragma warning disable CA1416
		var fileSource = IconHelper.FindImageFile(HomeLogoName, host.ImageFolder, 1200, 450);
		string? path;
		if (fileSource != null)
		{
			// Only a WebP file is treated as animated. Any other file found, e.g. a PNG, gives a
			// null path and zero duration, so the static logo shows and the built-in rotator is
			// not used.
			var isWebP = Path.GetExtension(fileSource).Equals(".webp", StringComparison.OrdinalIgnoreCase);
			path = isWebP ? fileSource : null;
			logoAnimationDurationMS = isWebP ? AnimatedLogo.GetAnimationDurationMS(fileSource) : 0;
		}
		else
		{
			// `is >= 0` is false for a null pause, so the rotator needs a pause of zero or more
			// and a positive built-in duration.
			var useBuiltInRotator = host.LogoAnimationPauseSeconds is >= 0
				&& HomeViewModel.BuiltInLogoAnimationDurationMS > 0;
			path = useBuiltInRotator ? HomeViewModel.BuiltInLogoAnimationPath : null;
			logoAnimationDurationMS = useBuiltInRotator ? HomeViewModel.BuiltInLogoAnimationDurationMS : 0;
		}
		#pragma warning restore CA1416

		// Notifications are raised only when the path changes, but the timer always restarts
		// because the duration or pause may have changed.
		if (path != animatedLogoPath)
		{
			animatedLogoPath = path;
			OnPropertyChanged(nameof(AnimatedLogoPath));
			OnPropertyChanged(nameof(AnimatedLogoVisible));
			OnPropertyChanged(nameof(StaticLogoVisible));
		}

		RestartLogoAnimationTimer();
	}

	private void RestartLogoAnimationTimer()
	{
		// Disposes the old poll first, and the stop event lets the page clear a running animation
		// before any new request.
		logoAnimationTimer.Disposable = null;
		LogoAnimationStopRequested?.Invoke(this, EventArgs.Empty);
		var pauseSeconds = configManager.CurrentHostConfig.LogoAnimationPauseSeconds;
		// A null or negative pause disables the animation entirely.
		if (disposed || animatedLogoPath == null || logoAnimationDurationMS == 0 || pauseSeconds is null or < 0)
			return;

		// Converts seconds to milliseconds for the event argument, e.g. 5 becomes 5000.
		var pauseMS = pauseSeconds.Value * 1000;
		// Fires immediately and then every 250 ms. While conditions hold, the page receives the
		// same request on each poll, so its handler must tolerate repeats.
		logoAnimationTimer.Disposable = Observable.Timer(TimeSpan.Zero, TimeSpan.FromMilliseconds(250), scheduler)
			.Subscribe(_ =>
			{
				if (CanRunLogoAnimation())
					LogoAnimationRequested?.Invoke(this, pauseMS);
				else
					LogoAnimationStopRequested?.Invoke(this, EventArgs.Empty);
			});
	}

	private bool CanRunLogoAnimation()
	{
		if (disposed || !displayActive)
			return false;
		if (portOperationManager.IsRecorderActive)
			return false;
		var snapshot = outputManager.OutputStatistics.Value;
		// A null snapshot or inactive output allows the animation. With 64 universes it still
		// runs; with 65 it stops.
		if (snapshot?.OutputActive == true && snapshot.UniverseCount > LogoAnimationMaxUniverses)
			return false;
		return true;
	}

	/// <summary>Asks the hosting page to run the animated logo; the argument is the configured
	/// pause in milliseconds.</summary>
	public event EventHandler<int>? LogoAnimationRequested;

	/// <summary>Asks the hosting page to clear the animated logo and show the static logo again.</summary>
	public event EventHandler? LogoAnimationStopRequested;

	#endregion

	#region Refresh

	private void RefreshLicense()
	{
		// A demo license takes precedence over features. Features are sorted for a stable text,
		// e.g. {"B", "A"} gives "A, B".
		LicenseText = configManager.HasDemoLicense
			? "Demo (unlicensed)"
			: configManager.LicenseFeatures.Count > 0
				? string.Join(", ", configManager.LicenseFeatures.OrderBy(x => x))
				: "Not licensed";
		AccountText = configManager.IsApplianceAssociated
			? "Associated with an account"
			: "Not associated with an account";
		OnPropertyChanged(nameof(LicenseText));
		OnPropertyChanged(nameof(AccountText));
		OnPropertyChanged(nameof(AssociateVisible));

		// The QR targets this unit's claim shortlink. Regenerated when the address changes;
		// nothing is generated while associated.
		if (!configManager.IsApplianceAssociated)
		{
			var url = ShortlinkUrlHelper.BuildShortlinkUrl(
				"r/claim", configManager.CurrentHardwareId, "uno");
			if (url != qrCodeUrl)
			{
				qrCodeUrl = url;
				// Scheduled on the view's scheduler so the BitmapImage is created and announced
				// there. qrCodeUrl is updated first, so a failed generation is not retried until
				// the URL changes.
				Scheduler.ScheduleAsync(scheduler, async (_, _) => await GenerateQrCode(url));
			}
		}
	}

	/// <summary>Builds the QR code for the claim shortlink and publishes it as the view's bitmap.</summary>
	private async Task GenerateQrCode(string url)
	{
		try
		{
			var generator = new QRCodeGenerator();
			var data = generator.CreateQrCode(url, QRCodeGenerator.ECCLevel.Q);
			var code = new BitmapByteQRCode(data);
			// 10 is QRCoder's pixels-per-module scale for the PNG output.
			var pngBytes = code.GetGraphic(10);
			var image = new BitmapImage();
			await image.SetSourceAsync(new MemoryStream(pngBytes).AsRandomAccessStream());
			QrCodeImage = image;
			OnPropertyChanged(nameof(QrCodeImage));
		}
		catch (Exception ex)
		{
			// On failure the previous image, if any, stays bound.
			log.LogWarning(ex, "Failed to generate the status page QR code");
		}
	}

	private void RefreshTick()
	{
		if (disposed)
			return;
		var host = configManager.CurrentHostConfig;
		// "t" is the short time pattern, formatted in the host's configured culture.
		CurrentTime = host.CurrentTime.ToString("t", host.CultureInfo);
		// TickCount64 counts milliseconds since the system started, which gives the system uptime.
		SystemUptime = FormatUptime(TimeSpan.FromMilliseconds(Environment.TickCount64));
		AppUptime = FormatUptime(ProcessUptime.Elapsed);
		Version = configManager.GetCurrentVersion(true, host.CultureInfo);
		if (ioManager.UpdateAvailable)
		{
			Version += " (update available)";
		}

		CloudStatus = TunnelService.IsConnected ? "Connected" : "Not connected";

		// Output and footer texts are refreshed on every one-second tick.
		RefreshOutput();
		RefreshFooter();

		OnPropertyChanged(nameof(CurrentTime));
		OnPropertyChanged(nameof(SystemUptime));
		OnPropertyChanged(nameof(AppUptime));
		OnPropertyChanged(nameof(Version));
		OnPropertyChanged(nameof(CloudStatus));
		// Also run on every tick, so "Starting" changes to URLs within a second of a port becoming
		// known, even between network reads.
		RefreshWebUiUrls();
	}

	private void RefreshOutput()
	{
		var status = portOperationManager.OperationStatus.Value;
		var statistics = outputManager.OutputStatistics.Value;

		// Precedence: a missing license, then output mute, then blackout, then the player's own
		// status. An idle or empty status shows "Idle".
		if (!configManager.HasLightingLicense)
			PlayerStatus = "No lighting license";
		else if (storageManager.CurrentServerState.OutputMute)
			PlayerStatus = "OUTPUT OFF";
		else if (storageManager.CurrentServerState.Blackout)
			PlayerStatus = "BLACKOUT";
		else
		{
			var (text, isIdle) = WebModel.WebStatusModel.GetPlayerStatus(configManager, status);
			PlayerStatus = isIdle || string.IsNullOrEmpty(text) ? "Idle" : text;
		}

		// Without a lighting license NowPlaying is empty, which hides its row.
		NowPlaying = configManager.HasLightingLicense
			? status.GetOutputDetails(configManager.CurrentHostConfig.DisplayNameInsteadOfCode, out _) ?? string.Empty
			: string.Empty;

		// A null snapshot or inactive output gives "No output". Otherwise, e.g. 1 gives "1
		// universe active" and 1024 gives "1,024 universes active" under an English culture.
		OutputSummary = statistics?.OutputActive == true
			? $"{statistics.UniverseCount:N0} {(statistics.UniverseCount == 1 ? "universe" : "universes")} active"
			: "No output";

		OnPropertyChanged(nameof(PlayerStatus));
		OnPropertyChanged(nameof(NowPlaying));
		OnPropertyChanged(nameof(NowPlayingVisible));
		OnPropertyChanged(nameof(OutputSummary));
	}

	private void RefreshFooter()
	{
		var text = "Configure this unit from the web UI";
		// Any issue with Error severity selects the problem text; otherwise the suggestions text
		// is used.
		if (configManager.HasSeriousConfigIssues)
		{
			text += configManager.ConfigIssues.Any(x => x.Severity == IssueSeverities.Error)
				? ". Configuration problems detected, see the web UI."
				: ". Setup suggestions are available in the web UI.";
		}

		// Appends the pending linked-unit change; any other value adds nothing.
		text += configManager.LinkedUnitsRestartPending switch
		{
			LinkedUnitsRestartPending.Satellite =>
				". Restart pending: this unit becomes a Satellite Unit of " + configManager.CurrentHostConfig.MainUnitAddress + " at the next restart.",
			LinkedUnitsRestartPending.Standalone =>
				". Restart pending: Satellite mode is off, this unit returns to standalone at the next restart.",
			_ => string.Empty
		};

		// Notified only on change, since this runs every second.
		if (text != FooterText)
		{
			FooterText = text;
			OnPropertyChanged(nameof(FooterText));
		}
	}

	/// <summary>Reads the managed adapters and combines them with the addresses the operating
	/// system reports.</summary>
	private async Task<IReadOnlyList<StatusAdapterItem>> ReadNetworkAdapters()
	{
		try
		{
			// On failure managedAdapters keeps its previous value, and the OS addresses are still
			// read.
			managedAdapters = await ioManager.GetNetworkAdapters();
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Status page failed to read the network adapters");
		}
		return BuildAdapterItems(managedAdapters, ReadOsAddresses());
	}

	/// <summary>Operational state and assigned addresses for every interface, keyed by interface name.</summary>
	private Dictionary<string, (bool Up, List<string> Addresses)> ReadOsAddresses()
	{
		var result = new Dictionary<string, (bool Up, List<string> Addresses)>(StringComparer.OrdinalIgnoreCase);
		try
		{
			foreach (var iface in NetworkInterface.GetAllNetworkInterfaces())
			{
				// Loopback and tunnel interfaces are skipped, and only IPv4 addresses are kept.
				if (iface.NetworkInterfaceType is NetworkInterfaceType.Loopback or NetworkInterfaceType.Tunnel)
					continue;
				var addresses = iface.GetIPProperties().UnicastAddresses
					.Where(x => x.Address.AddressFamily == AddressFamily.InterNetwork)
					.Select(x => x.Address.ToString())
					.ToList();
				// Keys compare ignoring case, and a repeated name overwrites the earlier entry. If
				// enumeration throws, whatever was collected so far is returned.
				result[iface.Name] = (iface.OperationalStatus == OperationalStatus.Up, addresses);
			}
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Status page failed to enumerate the network interfaces");
		}
		return result;
	}

	/// <summary>One status card per managed adapter, in managed adapter order, the OS assigned
	/// addresses preferred over the saved address; adapters without a link show no addresses.
	/// Without managed adapters every interface that is up and has an address is listed.</summary>
	private static List<StatusAdapterItem> BuildAdapterItems(
		IList<NetworkAdapterInfo>? managed,
		Dictionary<string, (bool Up, List<string> Addresses)> os)
	{
		var result = new List<StatusAdapterItem>();
		if (managed != null && managed.Count > 0)
		{
			foreach (var adapter in managed)
			{
				var addresses = os.TryGetValue(adapter.InterfaceName, out var entry) && entry.Addresses.Count > 0
					? entry.Addresses
					: string.IsNullOrEmpty(adapter.Address)
						? []
						: [adapter.Address];
				// A disconnected adapter shows no addresses, whatever the OS or the saved data
				// report.
				if (!adapter.Connected)
					addresses = [];
				// An SSID appears only for a connected WiFi adapter that reports one; otherwise
				// the header names the addressing mode.
				var header = !adapter.Connected ? "No link"
					: adapter.Kind == NetworkAdapterKind.WiFi && !string.IsNullOrEmpty(adapter.ActiveSsid) ? $"Connected to {adapter.ActiveSsid}"
					: adapter.UseDHCP ? "Connected (DHCP)" : "Connected (static)";
				var label = string.IsNullOrEmpty(adapter.InterfaceName)
					? adapter.Label : $"{adapter.Label} ({adapter.InterfaceName})";
				result.Add(new StatusAdapterItem(label, header, adapter.Connected, addresses));
			}
		}
		else
		{
			// Fallback: interfaces sorted by name, only those that are up and have an IPv4
			// address, all with the same "Connected" header.
			foreach (var (name, entry) in os.OrderBy(x => x.Key))
			{
				if (!entry.Up || entry.Addresses.Count == 0)
					continue;
				result.Add(new StatusAdapterItem(name, "Connected", true, entry.Addresses));
			}
		}
		return result;
	}

	private void RefreshNetwork(IReadOnlyList<StatusAdapterItem> items)
	{
		if (disposed)
			return;
		// The timer rebuilds the list from scratch every cycle, so compare the content and only
		// replace the collection when something changed.
		if (items.Count != Adapters.Count
			|| items.Zip(Adapters).Any(x => x.First.Signature != x.Second.Signature))
		{
			Adapters.Clear();
			foreach (var item in items)
				Adapters.Add(item);
			OnPropertyChanged(nameof(NoAdaptersVisible));
		}
		// Runs even when the list is unchanged, so a port change is still reflected.
		RefreshWebUiUrls();
	}

	/// <summary>The web UI is reachable at every advertised interface, and any one works, so list
	/// them all for the display. Distinct in adapter order - the same address can legitimately be
	/// assigned on more than one interface.</summary>
	private void RefreshWebUiUrls()
	{
		var http = webServerInfo.HttpPort;
		var https = webServerInfo.HttpsPort;
		string text;
		if (http == null && https == null)
		{
			text = "Starting";
		}
		else
		{
			// HTTP is preferred when both ports are known.
			var scheme = http != null ? "http" : "https";
			var port = http ?? https!.Value;
			var defaultPort = (scheme == "http" && port == 80) || (scheme == "https" && port == 443);
			// Only connected adapters contribute. Distinct keeps the first occurrence, so adapter
			// order is preserved.
			var urls = Adapters
				.Where(x => x.Connected)
				.SelectMany(x => x.Addresses)
				.Distinct()
				.Select(address => defaultPort ? $"{scheme}://{address}" : $"{scheme}://{address}:{port}")
				.ToList();
			text = urls.Count > 0 ? string.Join(Environment.NewLine, urls) : "No network connection";
		}
		if (text != WebUiUrls)
		{
			WebUiUrls = text;
			OnPropertyChanged(nameof(WebUiUrls));
		}
	}

	private async Task<HostInfo?> ReadHostInfo()
	{
		try
		{
			return await ioManager.GetHostInfo();
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Status page failed to read the host info");
			// Null signals failure to RefreshHostInfo, which then keeps the last good info.
			return null;
		}
	}

	private void RefreshHostInfo(HostInfo? info)
	{
		if (disposed)
			return;
		if (info != null)
			hostInfo = info;
		// Falls back to the configured device name when host info is missing or has an empty name.
		DeviceName = !string.IsNullOrEmpty(hostInfo?.DeviceName) ? hostInfo!.DeviceName : configManager.DeviceName;
		// "Unknown" appears only until the first successful read, because a later null keeps the
		// stored info.
		BalenaVpnStatus = hostInfo == null
			? "Unknown"
			: !hostInfo.VpnEnabled ? "Disabled" : hostInfo.VpnConnected ? "Connected" : "Not connected";
		OnPropertyChanged(nameof(DeviceName));
		OnPropertyChanged(nameof(HostNameVisible));
		OnPropertyChanged(nameof(BalenaVpnStatus));
	}

	/// <summary>
	/// For example, 90 s gives "1m 30s", 3 h 5 min gives "3h 5m", and 2 d 3 h 4 min gives "2d 3h
	/// 4m".
	/// </summary>
	private static string FormatUptime(TimeSpan uptime) =>
		uptime.TotalDays >= 1
			? $"{(int)uptime.TotalDays}d {uptime.Hours}h {uptime.Minutes}m"
			: uptime.TotalHours >= 1
				? $"{uptime.Hours}h {uptime.Minutes}m"
				: $"{uptime.Minutes}m {uptime.Seconds}s";

	#endregion

	public void Dispose()
	{
		// The flag is set first so callbacks already queued on the scheduler return early.
		disposed = true;
		disposables.Dispose();
	}
}
