using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.Services.StreamDeckNetwork;
using Haukcode.StreamDeck;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Logging.Abstractions;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using SkiaSharp;
using System.Diagnostics;
using System.Linq;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using System.Reactive.Subjects;

namespace JalneTec.RalriTia.Services;

public class StreamDeckServer : IAsyncDisposable
{
	public static readonly JsonSerializerSettings JsonSerializerSettings = new JsonSerializerSettings
	{
		TypeNameHandling = TypeNameHandling.All,
		Converters = [new StringEnumConverter(new UpperCaseNamingStrategy(), true)]
	};

	private static readonly JsonSerializerSettings SettingsReaderSerializerSettings = new JsonSerializerSettings
	{
		TypeNameHandling = TypeNameHandling.None,
		Converters = [new StringEnumConverter(new UpperCaseNamingStrategy(), true)]
	};

	public class Settings
	{
		public byte Brightness { get; set; } = 30;

		public int SleepTimeoutS { get; set; } = 60;
	}

	public int ControlSurfaceId { get; init; }

	/// <summary>
	/// True while the device is connected.
	/// </summary>
	public bool IsDeviceConnected => isConnected;

	/// <summary>True when no device is open or it was dropped by USB removal; the caller may dispose and enumerate again when hot-plugged.</summary>
	public bool NeedsDevice => device == null || deviceDropped;

	/// <summary>Configured Stream Deck serial, or null to use any attached device.</summary>
	public string SerialNumber => serialNumber;

	private readonly ILogger log;
	private readonly IStorageManager storageManager;
	private readonly IConfigManager configManager;
	private readonly IControlSurfaceManager controlSurfaceManager;
	private readonly IControlValueManager controlValueManager;
	private readonly PortOperationManager portOperationManager;
	private readonly object lockObject = new();

	// Hold-to-confirm (all cross-thread state lives in HoldToConfirmTracker).
	private readonly HoldToConfirmTracker<int> holdTracker;

	/// <summary>Slot index -> last label written, so a control-value tick only repaints keys whose readout actually changed.</summary>
	private readonly Dictionary<int, string> keyValueCache = new();

	private readonly Subject<System.Reactive.Unit> lcdRepaintRequests = new();

	private IList<ControlSurfaceAssignment> allAssignments;
	private IList<ControlSurfaceSection> allSections;

	// Per-bank lookup
	private readonly Dictionary<int, Dictionary<int, ControlSurfaceAssignment>> bankSlots; // bankIndex -> slotIndex -> assignment
	private int activeBank;

	// Settings
	private readonly byte brightness;
	private readonly int sleepTimeoutS;

	// Stream Deck hardware
	private readonly string serialNumber; // null = use any attached Stream Deck
	private IStreamDeckDevice device;
	private readonly List<IDisposable> disposables = new();
	private bool isConnected;

	// True once a connection has actually started. A surface whose serial is not attached at
	// construction never connects, and must not be reported as dropped.
	private volatile bool connectionStarted;

	// True once the open device has been reported to the surface manager as dropped by USB removal.
	private volatile bool deviceDropped;

	// State tracking
	private bool[] lastButtonStates;
	private bool[] lastEncoderPresses;

	// Cached per-slot key images so we can swap between "on"/"off" without re-rendering.
	// IMPORTANT: lockObject must guard BOTH keyImageCache and keyStateCache together.
	private readonly Dictionary<int, (byte[] on, byte[] off)> keyImageCache = new();
	private readonly Dictionary<int, bool> keyStateCache = new();
	private readonly Dictionary<int, TriggerActionBase> pendingFlashes = new(); // slot -> Flash action awaiting release
	private readonly Dictionary<int, TriggerActionBase> activeFlashes = new(); // slot -> Flash action that has been fired and is now waiting on release
	private readonly Dictionary<int, CancellationTokenSource> repeatCancelers = new(); // slot -> canceler
	private readonly HashSet<int> heldSlots = new(); // currently physically pressed buttons (incl. during hold-to-confirm)
	private readonly Dictionary<int, Task> pressTasks = new(); // slot -> press handler its release must follow
	private readonly Dictionary<int, StreamDeckHoldVisual> holdVisuals = new(); // slot -> active hold overlay
	private static int holdVisualWarmedUp; // once per process, not per open device

	// Time since the last user activity on the device.
	private readonly Stopwatch lastActivity = new();

	private const int RepeatInitialDelayMS = 400;
	private const int RepeatIntervalMS = 150;

	public StreamDeckServer(ILogger log, ControlSurface surface, IStorageManager storageManager,
		IConfigManager configManager,
		IControlSurfaceManager controlSurfaceManager, IControlValueManager controlValueManager,
		PortOperationManager portOperationManager, int initialBankIndex = 0)
	{
		this.log = log;
		this.storageManager = storageManager;
		this.configManager = configManager;
		this.controlSurfaceManager = controlSurfaceManager;
		this.controlValueManager = controlValueManager;
		this.portOperationManager = portOperationManager;
		this.holdTracker = new HoldToConfirmTracker<int>(() => configManager.CurrentHostConfig.HoldToConfirmMS);

		ControlSurfaceId = surface.ControlSurfaceId;
		// An empty or "(any connected device)" serial means the first attached Stream Deck.
		serialNumber = NormalizeStreamDeckSerial(surface.SerialNumber);
		activeBank = initialBankIndex;
		allAssignments = surface.Assignments.ToList();
		allSections = surface.Sections.OrderBy(s => s.Ordinal).ToList();

		var settings = GetSettingsFromString(log, surface.Settings);
		this.brightness = settings.Brightness;
		this.sleepTimeoutS = settings.SleepTimeoutS;

		// Build per-bank lookup. Only buttons are slot-mapped; the encoder section (when
		// present) is read directly off allSections rather than via this dictionary.
		var buttonSection = allSections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Button);
		bankSlots = new Dictionary<int, Dictionary<int, ControlSurfaceAssignment>>();
		foreach (ControlSurfaceAssignment a in surface.Assignments)
		{
			if (buttonSection != null && a.Section?.ControlSurfaceSectionId != buttonSection.ControlSurfaceSectionId)
			{
				continue;
			}
			// Assignments with no bank count as bank 0. When a button section exists, only its
			// assignments are slot-mapped.
			int bi = a.Bank?.BankIndex ?? 0;
			if (!bankSlots.TryGetValue(bi, out Dictionary<int, ControlSurfaceAssignment> value))
			{
				value = new Dictionary<int, ControlSurfaceAssignment>();
				bankSlots[bi] = value;
			}

			value[a.SlotIndex] = a;
		}

		// Subscribe to global state immediately (no Stream Deck dependency)
		disposables.Add(portOperationManager.OperationStatus.Subscribe(s => ApplyOperationStatus(s)));
		disposables.Add(storageManager.CurrentServerState.MasterMuteObservable.Subscribe(mute => OnMuteChanged(mute)));
		disposables.Add(storageManager.CurrentServerState.OutputMuteObservable.Subscribe(mute => OnOutputMuteChanged(mute)));
		disposables.Add(storageManager.CurrentServerState.BlackoutObservable.Subscribe(blackout => OnBlackoutChanged(blackout)));
		disposables.Add(storageManager.MusicActionStateChanged.Subscribe(_ => OnMusicActionStateChanged()));
		disposables.Add(controlValueManager.ControlValueUpdated.Subscribe(OnControlValueStatus));
		// One repaint per burst, not one per tick.
		disposables.Add(lcdRepaintRequests.Sample(TimeSpan.FromMilliseconds(100)).Subscribe(_ => RenderLcdAsync()));

		ConnectDevice();

		sleepTimer = new System.Threading.Timer(SleepTimerTick, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
	}

	/// <summary>
	/// Single entry point for USB device selection and connection setup.
	/// </summary>
	private void ConnectDevice()
	{
		try
		{
			log.LogTrace(
				"Connecting Stream Deck surface {ControlSurfaceId}: configured serial={Serial}",
				ControlSurfaceId,
				string.IsNullOrEmpty(serialNumber) ? "<none>" : serialNumber);

			if (!IsUsbEnumerationAllowed(log))
			{
				log.LogInformation("Stream Deck surface {ControlSurfaceId}: skipping USB enumeration (snap raw-usb not connected).", ControlSurfaceId);
				return;
			}

			var all = StreamDeckLocator.EnumerateUsb(EnumerationLogger(log)).ToList();
			log.LogTrace("Stream Deck enumeration for surface {ControlSurfaceId} returned {Count} device(s).", ControlSurfaceId, all.Count);
			foreach (IStreamDeckDevice candidate in all)
			{
				log.LogTrace(
					"Stream Deck candidate for surface {ControlSurfaceId}: model={Model} serial={Serial}",
					ControlSurfaceId,
					candidate.Model,
					candidate.SerialNumber ?? "<none>");
			}

			if (!all.Any())
			{
				log.LogDebug("No Stream Deck devices were enumerated for surface {ControlSurfaceId}.", ControlSurfaceId);
				return;
			}

			IStreamDeckDevice target;
			// With a configured serial, only the matching device is kept and every other
			// enumerated handle is disposed. If none match, all are disposed and the surface stays
			// without a device.
			if (!string.IsNullOrEmpty(serialNumber))
			{
				target = all.FirstOrDefault(d => d.SerialNumber == serialNumber);
				if (target == null)
				{
					log.LogWarning(
						"No USB Stream Deck with serial '{Serial}' found for surface {ControlSurfaceId}.",
						serialNumber,
						ControlSurfaceId);
					// Dispose every device we enumerated (including the one we skipped).
					foreach (IStreamDeckDevice d in all)
					{
						_ = d.DisposeAsync();
					}

					return;
				}

				// Dispose the others
				foreach (IStreamDeckDevice d in all.Where(d => d != target))
				{
					_ = d.DisposeAsync();
				}
			}
			else
			{
				// Without a serial, the first enumerated device is taken and the rest are
				// released.
				target = all.First();
				foreach (IStreamDeckDevice d in all.Skip(1))
				{
					_ = d.DisposeAsync();
				}
			}

			log.LogDebug(
				"Selected Stream Deck for surface {ControlSurfaceId}: model={Model} serial={Serial}",
				ControlSurfaceId,
				target.Model,
				target.SerialNumber ?? "<none>");

			device = target;
			disposables.Add(device.Connection.DistinctUntilChanged().Subscribe(state =>
			{
				isConnected = state == ConnectionState.Connected;
				// An Open that fails never started: say so instead of claiming a device dropped.
				if (state != ConnectionState.Closed)
				{
					connectionStarted = true;
				}
				else if (connectionStarted && !deviceDropped)
				{
					deviceDropped = true;
					controlSurfaceManager.OnUsbStreamDeckDropped(ControlSurfaceId);
				}

				if (state == ConnectionState.Connected)
				{
					log.LogInformation("Stream Deck USB device connected: {Model} sn={Serial}.", device.Model, device.SerialNumber);
					// Clear image cache so RenderAllKeys re-pushes
					lock (lockObject)
					{
						keyImageCache.Clear();
						lastButtonStates = null;
					}

					// Key state is applied before the initial render starts. keyStateCache then
					// holds the current intent when each face is rendered and pushed.
					ApplyOperationStatus(portOperationManager.OperationStatus.Value);
					Task.Run(() => InitialRenderAsync());
				}
				else if (state == ConnectionState.Closed)
				{
					if (deviceDropped)
					{
						CancelAllHolds();
						log.LogInformation("Stream Deck USB device disconnected.");
					}
				}

				// Fire connection state change event regardless of tap mode
				controlSurfaceManager.NotifyConnectionStateAsync(ControlSurfaceId, isConnected);
			}));
			disposables.Add(device.ButtonStates.Subscribe((bool[] states) =>
			{
				bool[] prev;
				// Swapping the previous and current arrays under the lock gives each report a
				// consistent baseline for edge detection. A null previous array, as after a
				// reconnect, is handed to DetectPressEdges as it stands.
				lock (lockObject)
				{
					prev = lastButtonStates;
					lastButtonStates = states;
				}

				foreach (int slotIndex in StreamDeckNetworkServer.DetectPressEdges(prev, states))
				{
					// Sleep state is captured before NoteActivity resets it to Awake; reading it
					// afterwards would let the waking press fire its action.
					bool sleepingNow = sleepMode != SleepModes.Awake;
					NoteActivity();
					// While sleeping, the press only wakes the deck - nothing fires.
					if (!sleepingNow)
					{
						Task press = Task.Run(() => HandlePressAsync(slotIndex));
						lock (lockObject)
						{
							pressTasks[slotIndex] = press;
						}
					}
				}
				// Release edges are dispatched even while sleeping, so a press that began before
				// sleep still ends its flash, repeat or hold.
				foreach (int slotIndex in StreamDeckNetworkServer.DetectReleaseEdges(prev, states))
				{
					Task press;
					lock (lockObject)
					{
						pressTasks.Remove(slotIndex, out press);
					}

					_ = Task.Run(async () =>
					{
						if (press != null)
						{
							await press.ConfigureAwait(false);
						}

						await HandleReleaseAsync(slotIndex).ConfigureAwait(false);
					});
				}
			}));

			disposables.Add(controlSurfaceManager.ContinuousValueChanged
				.Where(x => x.Item1 == ControlSurfaceId)
				.Subscribe(x =>
				{
					if (StreamDeckEncoderSlots.TryGetSlot(allSections, allAssignments, x.Item2.ControlSurfaceAssignmentId, encoderValues.Length, out int slot))
					{
						encoderValues[slot] = x.Item2.Value; // not a user action - doesn't reset the sleep timer
					}

					RequestLcdRepaint();
				}));

			disposables.Add(device.EncoderRotations.Subscribe(OnEncoderRotations));
			disposables.Add(device.EncoderPresses.Subscribe((bool[] states) =>
			{
				bool[] prev;
				lock (lockObject)
				{
					prev = lastEncoderPresses;
					lastEncoderPresses = states;
				}

				// Encoder presses only act on press edges; they have no release handling, flash or
				// hold-to-confirm.
				foreach (int edge in StreamDeckNetworkServer.DetectPressEdges(prev, states))
				{
					bool sleepingNow = sleepMode != SleepModes.Awake;
					NoteActivity();
					if (!sleepingNow)
					{
						int slot = edge;
						_ = Task.Run(() => DispatchEncoderPressAsync(slot));
					}
				}
			}));

			disposables.Add(device.TouchEvents.Subscribe(ev =>
			{
				bool sleepingNow = sleepMode != SleepModes.Awake;
				NoteActivity();
				if (sleepingNow)
				{
					return;
				}

				if (ev.EventType != LcdTouchEventType.LcdSwipe)
				{
					return;
				}

				int deltaX = ev.EndX - ev.X;
				int deltaY = ev.EndY - ev.Y;
				// Ignore short swipes so a twitch over the LCD does not page the bank.
				if (Math.Abs(deltaX) < 20)
				{
					return;
				}

				// Swipe must be predominantly horizontal
				if (Math.Abs(deltaX) < Math.Abs(deltaY))
				{
					return;
				}

				if (deltaX > 0)
				{
					_ = Task.Run(() => controlSurfaceManager.AdvanceToNextBank(ControlSurfaceId));
				}
				else
				{
					_ = Task.Run(() => controlSurfaceManager.AdvanceToPreviousBank(ControlSurfaceId));
				}
			}));

			// Start HID reads now that everything is subscribed.
			device.Start();
			lastActivity.Start();
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Error when initiating Stream Deck USB device: {Message}", ex.Message);
		}
	}

	/// <summary>
	/// Normalise an optional user-supplied Stream Deck serial. Returns null when the field is blank
	/// or signals "any attached device", so the server falls back to its default connection behaviour.
	/// </summary>
	private static string NormalizeStreamDeckSerial(string serial)
	{
		if (string.IsNullOrWhiteSpace(serial))
		{
			return null;
		}

		string trimmed = serial.Trim();
		if (trimmed.StartsWith("(any", StringComparison.OrdinalIgnoreCase)
			|| trimmed.Equals("any", StringComparison.OrdinalIgnoreCase))
		{
			return null;
		}

		return trimmed;
	}

	/// <summary>Marks device activity, which restarts idle tracking and wakes a sleeping deck.</summary>
	private void NoteActivity()
	{
		lastActivity.Restart();
		if (sleepMode != SleepModes.Awake)
		{
			sleepMode = SleepModes.Awake;
			_ = TrySetBrightnessAsync(brightness);
		}
	}

	private async Task TrySetBrightnessAsync(byte percent)
	{
		if (device is not { } d || !isConnected)
		{
			return;
		}

		try
		{
			await d.SetBrightnessAsync(percent).ConfigureAwait(false);
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Brightness push failed: {Message}", ex.Message);
		}
	}

	public enum SleepModes
	{
		Awake,
		Dimmed,
		Sleeping
	}

	private SleepModes sleepMode = SleepModes.Awake;
	private readonly System.Threading.Timer sleepTimer;

	/// <summary>
	/// The timer ticks once a second. A timeout of 0 disables sleeping and forces the deck awake.
	/// Timeouts of 1 to 5 seconds leave the current mode unchanged, since the dim phase needs 5
	/// seconds of lead.
	/// </summary>
	private void SleepTimerTick(object state)
	{
		if (sleepTimeoutS == 0)
		{
			if (sleepMode != SleepModes.Awake)
			{
				sleepMode = SleepModes.Awake;
				_ = TrySetBrightnessAsync(brightness);
			}

			return;
		}

		if (sleepTimeoutS <= 5)
		{
			return;
		}

		double elapsedSeconds = lastActivity.Elapsed.TotalSeconds;
		// The deck dims to half brightness 5 seconds before the timeout, then goes dark at the
		// timeout. Example: with the defaults of 60 s and brightness 30, it dims to 15 after 55 s
		// idle and drops to 0 after 60 s.
		if (sleepMode == SleepModes.Awake && elapsedSeconds > sleepTimeoutS - 5)
		{
			sleepMode = SleepModes.Dimmed;
			_ = TrySetBrightnessAsync((byte)(brightness / 2));
			return;
		}

		// The return after dimming means sleep is entered on a later tick, never in the same tick
		// as dimming.
		if (sleepMode != SleepModes.Sleeping && elapsedSeconds > sleepTimeoutS)
		{
			sleepMode = SleepModes.Sleeping;
			// Drop backlight to 0. The device's TouchEvents / button / encoder paths
			// reset back to Awake via NoteActivity().
			_ = TrySetBrightnessAsync(0);
		}
	}

	/// <summary>
	/// Reset state and push every key image once after connecting.
	/// </summary>
	private async Task InitialRenderAsync()
	{
		if (device is not { } d || !isConnected)
		{
			return;
		}

		try
		{
			SeedEncoderValues();
			await d.SetBrightnessAsync(brightness).ConfigureAwait(false);
			lastActivity.Restart();
			sleepMode = SleepModes.Awake;
			await RenderAllKeysAsync().ConfigureAwait(false);
			await RenderLcdAsync().ConfigureAwait(false);
			WarmUpHoldVisual();
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Initial render failed: {Message}", ex.Message);
		}
	}

	/// <summary>
	/// Renders one hold-progress frame off the press path, once per process, so the first
	/// real hold does not pay the renderer's first-use cost.
	/// </summary>
	private void WarmUpHoldVisual()
	{
		ControlSurfaceAssignment sample = allAssignments.FirstOrDefault(a => HoldToConfirm.IsApplicable(a) && a.Appearance != null);
		// The sample is looked up before the once-per-process flag is claimed. A surface with no
		// hold-to-confirm key then leaves the warm-up to a later surface.
		if (sample == null || Interlocked.Exchange(ref holdVisualWarmedUp, 1) != 0)
		{
			return;
		}

		Task.Run(() =>
		{
			var stopwatch = Stopwatch.StartNew();
			using StreamDeckHoldVisual visual = TryCreateHoldVisual(sample, false);
			visual?.TryRenderFrame(0.5);
			log.LogDebug("Hold progress ring warmed up in {Ms} ms.", stopwatch.ElapsedMilliseconds);
		});
	}

	/// <summary>
	/// Seed the encoder value buffers from the current control-value state, so turning a knob only
	/// moves from where the assigned control actually is - not from a hard-coded centre that sends a
	/// jump on the first twist.
	/// </summary>
	private void SeedEncoderValues()
	{
		StreamDeckEncoderSlots.Seed(controlSurfaceManager, ControlSurfaceId, allSections, allAssignments, encoderValues);
	}

	private void RequestLcdRepaint()
	{
		lcdRepaintRequests.OnNext(System.Reactive.Unit.Default);
	}

	private async Task RenderLcdAsync()
	{
		if (device is not { } d || !isConnected)
		{
			return;
		}

		if (!d.HasTouchDisplay)
		{
			return;
		}

		int w = d.LcdStripWidth;
		int h = d.LcdStripHeight;
		if (w <= 0 || h <= 0)
		{
			return;
		}

		try
		{
			string bankLabel = GetActiveBankLabel();
			byte[] jpeg = StreamDeckControlValueFaces.HasDialTargets(allSections, allAssignments)
				? StreamDeckKeyImageRenderer.RenderLcdSegments(LcdSegments(), w, h, bankLabel)
				: StreamDeckKeyImageRenderer.RenderLcdStrip(configManager.ProductName, w, h, bankLabel);
			await d.SetLcdImageAsync(jpeg).ConfigureAwait(false);
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "LCD strip render failed: {Message}", ex.Message);
		}
	}

	/// <summary>The bank's curated label, shown in the LCD header. Null when the surface has fewer than two banks.</summary>
	private string GetActiveBankLabel()
	{
		// The junction is per-Control Surface; banks span all its sections.
		var seenBanks = new HashSet<int>();
		ControlSurfaceBank activeBank = null;
		foreach (ControlSurfaceAssignment a in allAssignments)
		{
			if (a.Bank != null)
			{
				seenBanks.Add(a.Bank.BankIndex);
				if (activeBank == null && a.Bank.BankIndex == this.activeBank)
				{
					activeBank = a.Bank;
				}
			}
		}

		// A label is returned only when assignments span at least two banks and the active bank
		// has a label.
		if (seenBanks.Count < 2 || activeBank == null)
		{
			return null; // single-bank surface: nothing to page
		}

		return string.IsNullOrWhiteSpace(activeBank.Label) ? null : activeBank.Label;
	}

	/// <summary>
	/// One LCD segment per encoder.
	/// </summary>
	private List<(string Code, string Value)> LcdSegments()
	{
		// Without a reported encoder count, four segments are drawn.
		int segmentCount = device?.EncoderCount is > 0 ? device.EncoderCount : 4;
		var statuses = StreamDeckControlValueFaces.StatusesByCode(controlValueManager);
		var segments = new List<(string, string)>(segmentCount);
		for (int i = 0; i < segmentCount; i++)
		{
			ControlSurfaceAssignment assignment = StreamDeckControlValueFaces.DialAssignment(allSections, allAssignments, i);
			segments.Add(StreamDeckControlValueFaces.LcdSegment(assignment, code => statuses.GetValueOrDefault(code), controlSurfaceManager.ReadContinuousTargetNormalized));
		}

		return segments;
	}

	private async Task RenderAllKeysAsync()
	{
		if (device is not { } d || !isConnected)
		{
			return;
		}

		int keyCount = d.KeyCount;
		// Devices that report no key size are rendered at 72x72.
		int width = d.KeyImageWidth > 0 ? d.KeyImageWidth : 72;
		int height = d.KeyImageHeight > 0 ? d.KeyImageHeight : 72;

		Dictionary<int, ControlSurfaceAssignment> activeSlots =
			bankSlots.TryGetValue(activeBank, out Dictionary<int, ControlSurfaceAssignment> value) ?
				value : new Dictionary<int, ControlSurfaceAssignment>();

		ControlSurfaceBank activeBankObj = GetActiveBankObject();
		var statuses = StreamDeckControlValueFaces.StatusesByCode(controlValueManager);
		for (int key = 0; key < keyCount; key++)
		{
			if (!isConnected)
			{
				return;
			}

			// Capture loop var before the async hop so the Task gets the right key index.
			int slot = key;
			if (activeSlots.TryGetValue(slot, out ControlSurfaceAssignment assignment) && assignment.Appearance != null)
			{
				string code = StreamDeckControlValueFaces.CodeOf(assignment);
				string valueText = code == null ? null : StreamDeckControlValueFaces.Readout(assignment, statuses.GetValueOrDefault(code));
				await RenderKeyAsync(slot, assignment, activeBankObj, valueText, width, height).ConfigureAwait(false);
			}
			else
			{
				try
				{
					using SKBitmap blank = new SKBitmap(width, height);
					blank.Erase(SKColors.Black);
					await d.SetKeyImageAsync(slot, StreamDeckKeyImageRenderer.EncodeJpeg(blank, 90, !d.HasEncoders)).ConfigureAwait(false);
				}
				catch (Exception ex)
				{
					log.LogDebug(ex, "Failed to clear key image for slot {Slot}: {Message}", slot, ex.Message);
				}
			}
		}
	}

	private async Task RenderKeyAsync(int slotIndex, ControlSurfaceAssignment assignment, ControlSurfaceBank activeBankObj, string valueText, int width, int height)
	{
		if (device is not { } d || !isConnected || assignment.Appearance == null)
		{
			return;
		}

		var effAppearance = StreamDeckKeyImageRenderer.ResolveEffectiveAppearance(
			assignment.Appearance,
			activeBankObj).Appearance;

		string label = assignment.Label ?? string.Empty;
		bool buttonless = !d.HasEncoders;

		byte[] onImage;
		byte[] offImage;
		try
		{
			// Render both images outside the lock
			using SKBitmap offBitmap = StreamDeckKeyImageRenderer.Render(
				log, configManager.CurrentHostConfig.ImageFolder, effAppearance, label, width, height, false, valueText);
			offImage = StreamDeckKeyImageRenderer.EncodeJpeg(offBitmap, 90, buttonless);
			using SKBitmap onBitmap = StreamDeckKeyImageRenderer.Render(
				log, configManager.CurrentHostConfig.ImageFolder, effAppearance, label, width, height, true, valueText);
			onImage = StreamDeckKeyImageRenderer.EncodeJpeg(onBitmap, 90, buttonless);
		}
		catch (Exception ex)
		{
			log.LogWarning(ex, "Failed to render slot {Slot}: {Message}", slotIndex, ex.Message);
			return;
		}

		bool currentState;
		// The image and its readout are stored together with the state read, all under one lock,
		// so SetButtonState never pairs a stale image with a new state.
		lock (lockObject)
		{
			keyImageCache[slotIndex] = (onImage, offImage);
			keyValueCache[slotIndex] = valueText ?? string.Empty;
			currentState = keyStateCache.TryGetValue(slotIndex, out bool s) && s;
		}

		// Do not overwrite a hold-progress frame: the new render lands in the cache and the
		// press state picks it up when the hold commits or is cancelled.
		if (holdTracker.IsPending(slotIndex))
		{
			return;
		}

		try
		{
			await d.SetKeyImageAsync(slotIndex, currentState ? onImage : offImage).ConfigureAwait(false);
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Failed to push key image for slot {Slot}: {Message}", slotIndex, ex.Message);
		}
	}

	private void OnControlValueStatus(ControlValueStatus status)
	{
		if (string.IsNullOrWhiteSpace(status.Code))
		{
			return;
		}

		// Only re-render keys in the active bank whose action reads this control value - and only ones
		// whose readout text actually changed. A sweeping fader fires this hundreds of times a
		// second, so we must not re-render every unchanged slot.
		List<(int slotIndex, ControlSurfaceAssignment assignment)> affected = new();
		// The slot scan runs under the lock, and the rendering happens afterwards, outside it.
		lock (lockObject)
		{
			if (bankSlots.TryGetValue(activeBank, out Dictionary<int, ControlSurfaceAssignment> value))
			{
				foreach (var (slotIndex, assignment) in value)
				{
					if (string.Equals(StreamDeckControlValueFaces.CodeOf(assignment), status.Code, StringComparison.OrdinalIgnoreCase))
					{
						affected.Add((slotIndex, assignment));
					}
				}
			}
		}

		if (affected.Count > 0 && device is not null)
		{
			ControlSurfaceBank activeBankObj = GetActiveBankObject();
			int width = device.KeyImageWidth > 0 ? device.KeyImageWidth : 72;
			int height = device.KeyImageHeight > 0 ? device.KeyImageHeight : 72;
			foreach (var (slotIndex, assignment) in affected)
			{
				string valueText = StreamDeckControlValueFaces.Readout(assignment, status);
				bool changed;
				lock (lockObject)
				{
					// A slot with no cached readout counts as changed, so it is rendered at least
					// once.
					changed = !keyValueCache.TryGetValue(slotIndex, out string prev) || prev != valueText;
				}

				if (changed && isConnected)
				{
					_ = Task.Run(() => RenderKeyAsync(slotIndex, assignment, activeBankObj, valueText, width, height));
				}

				// The on/off state is applied for every matching slot, even when the readout text
				// did not change.
				SetButtonState(slotIndex, StreamDeckControlValueFaces.IsActive(assignment.Action, status));
			}
		}

		// A retained dial's LCD face tracks the control value it reads.
		if (StreamDeckControlValueFaces.AnyDialReads(allSections, allAssignments, status.Code))
		{
			RequestLcdRepaint();
		}
	}

	private async Task HandlePressAsync(int slotIndex)
	{
		try
		{
			log.LogTrace("Key {Slot} pressed.", slotIndex);

			ControlSurfaceAssignment assignment = null;
			lock (lockObject)
			{
				heldSlots.Add(slotIndex);
				if (bankSlots.TryGetValue(activeBank, out var active))
				{
					active.TryGetValue(slotIndex, out assignment);
				}
			}

			if (assignment?.Action == null)
			{
				return;
			}

			if (HoldToConfirm.IsApplicable(assignment))
			{
				BeginHoldToConfirm(slotIndex, assignment);
				return;
			}

			await DispatchPressAsync(slotIndex, assignment).ConfigureAwait(false);
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Key {Slot} action threw: {Message}", slotIndex, ex.Message);
		}
	}

	/// <summary>
	/// Runs a Stream Deck button's action: tracks Flash state, applies the action, and arms the
	/// press-and-hold repeat. Shared by the direct-press path and the Hold-to-confirm commit.
	/// </summary>
	private async Task DispatchPressAsync(int slotIndex, ControlSurfaceAssignment assignment)
	{
		if (assignment.Action == null)
		{
			return;
		}

		bool isFlash = assignment.Action.IsHeldWhilePressed;

		lock (lockObject)
		{
			// The flash is registered as pending before the action runs. A release during the
			// action then removes it, which tells the code after the await that the key was
			// already let go.
			if (isFlash)
			{
				pendingFlashes[slotIndex] = assignment.Action;
			}
		}

		await storageManager.ProcessTriggerAction(assignment.Action, ControlValueOrigins.Surface(ControlSurfaceId));

		// Press already released before the action finished: start release immediately
		if (isFlash)
		{
			bool quickRelease;
			lock (lockObject)
			{
				// If the entry is still pending, the key is still held and the flash becomes
				// active until release. If it is gone, the release came first, so the flash is
				// stopped at once.
				if (pendingFlashes.Remove(slotIndex))
				{
					activeFlashes[slotIndex] = assignment.Action;
					quickRelease = false;
				}
				else
				{
					quickRelease = true;
				}
			}

			if (quickRelease)
			{
				log.LogTrace("Key {Slot} quick-release - stopping Flash after apply.", slotIndex);
				await storageManager.ProcessTriggerRelease(assignment.Action, ControlValueOrigins.Surface(ControlSurfaceId));
			}
		}
		// Repeat starts after the action and any quick release, and StartHoldRepeat checks
		// heldSlots, so a key released early never repeats.
		if (HoldToConfirm.IsHoldRepeatable(assignment.Action))
		{
			StartHoldRepeat(slotIndex, assignment.Action);
		}
	}

	/// <summary>
	/// Starts a Stream Deck button's Hold-to-confirm progress, animating the key JPEG around its
	/// edge until the hold reaches the configured time, then firing the action.
	/// </summary>
	private void BeginHoldToConfirm(int slotIndex, ControlSurfaceAssignment assignment)
	{
		bool onState;
		lock (lockObject)
		{
			onState = keyStateCache.TryGetValue(slotIndex, out bool s) && s;
		}

		// Building the overlay loads the badge image and creates SkiaSharp resources; log when it is slow.
		var buildStopwatch = Stopwatch.StartNew();
		StreamDeckHoldVisual visual = TryCreateHoldVisual(assignment, onState);
		if (buildStopwatch.ElapsedMilliseconds > 100)
		{
			log.LogDebug("Hold visual for key {Slot} took {Ms} ms to render.", slotIndex, buildStopwatch.ElapsedMilliseconds);
		}

		// The commit pushes the cached "on" face and drops the overlay before dispatching, so the
		// key shows its pressed image while the action runs.
		bool started = holdTracker.TryBeginHold(
			slotIndex,
			progress => RenderHoldFrame(slotIndex, visual, progress),
			async () =>
			{
				PushCachedOnJpeg(slotIndex);
				DisposeHoldVisual(slotIndex);
				await DispatchPressAsync(slotIndex, assignment).ConfigureAwait(false);
			});

		// If the tracker refuses the hold, the overlay is never stored, so it is disposed here.
		if (!started)
		{
			visual?.Dispose();
			return;
		}

		StreamDeckHoldVisual replaced;
		lock (lockObject)
		{
			// Any overlay left on the slot is swapped out and disposed outside the lock.
			holdVisuals.Remove(slotIndex, out replaced);
			if (visual != null)
			{
				holdVisuals[slotIndex] = visual;
			}
		}

		replaced?.Dispose();
	}

	/// <summary>
	/// Builds a key's hold overlay. Returns null when there is no device or the overlay
	/// cannot be built.
	/// </summary>
	private StreamDeckHoldVisual TryCreateHoldVisual(ControlSurfaceAssignment assignment, bool buttonState)
	{
		if (device is not { } d)
		{
			return null;
		}

		int width = d.KeyImageWidth > 0 ? d.KeyImageWidth : 72;
		int height = d.KeyImageHeight > 0 ? d.KeyImageHeight : 72;
		string valueText;
		lock (lockObject)
		{
			keyValueCache.TryGetValue(assignment.SlotIndex, out valueText);
		}

		return StreamDeckHoldVisual.TryCreate(
			log,
			configManager.CurrentHostConfig.ImageFolder,
			assignment,
			GetActiveBankObject(),
			width,
			height,
			buttonState,
			!d.HasEncoders,
			valueText);
	}

	private ControlSurfaceBank GetActiveBankObject()
	{
		lock (lockObject)
		{
			if (!bankSlots.TryGetValue(activeBank, out Dictionary<int, ControlSurfaceAssignment> value))
			{
				return null;
			}

			foreach (ControlSurfaceAssignment a in value.Values)
			{
				if (a.Bank?.BankIndex == activeBank)
				{
					return a.Bank;
				}
			}
		}

		return null;
	}

	private void RenderHoldFrame(int slotIndex, StreamDeckHoldVisual visual, double progress)
	{
		if (visual == null)
		{
			return;
		}

		try
		{
			var stopwatch = Stopwatch.StartNew();
			byte[] jpeg = visual.TryRenderFrame(progress);
			// Flag any draw slow enough to be felt as stutter.
			if (stopwatch.ElapsedMilliseconds > 100)
			{
				log.LogDebug("Hold progress frame for key {Slot} took {Ms} ms to render.", slotIndex, stopwatch.ElapsedMilliseconds);
			}

			if (jpeg != null)
			{
				PushKeyImageAsync(slotIndex, jpeg);
			}
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "Hold progress frame failed for slot {Slot}: {Message}", slotIndex, ex.Message);
		}
	}

	private void PushCachedOnJpeg(int slotIndex)
	{
		byte[] on = null;
		lock (lockObject)
		{
			if (keyImageCache.TryGetValue(slotIndex, out (byte[] on, byte[] off) img))
			{
				on = img.on;
			}
		}

		if (on != null)
		{
			PushKeyImageAsync(slotIndex, on);
		}
	}

	/// <summary>
	/// Puts back the state-appropriate cached JPEG after a cancelled hold (app-driven state
	/// could have changed mid-hold, and the overlay must not linger on the key).
	/// </summary>
	private void RestoreCachedJpeg(int slotIndex)
	{
		byte[] jpeg = null;
		lock (lockObject)
		{
			if (!keyImageCache.TryGetValue(slotIndex, out var img))
			{
				return;
			}

			jpeg = keyStateCache.TryGetValue(slotIndex, out bool s) && s ? img.on : img.off;
		}

		if (jpeg != null)
		{
			PushKeyImageAsync(slotIndex, jpeg);
		}
	}

	private void DisposeHoldVisual(int slotIndex)
	{
		StreamDeckHoldVisual visual;
		lock (lockObject)
		{
			holdVisuals.Remove(slotIndex, out visual);
		}

		visual?.Dispose();
	}

	/// <summary>
	/// Called on bank change, device drop and dispose, so no overlay or pending commit outlives the
	/// keys it was drawn for.
	/// </summary>
	private void CancelAllHolds()
	{
		// Cancel any pending hold so it cannot commit after the bank or device changes.
		holdTracker.CancelAll();
		List<StreamDeckHoldVisual> visuals;
		lock (lockObject)
		{
			visuals = holdVisuals.Values.ToList();
			holdVisuals.Clear();
		}

		foreach (StreamDeckHoldVisual visual in visuals)
		{
			visual.Dispose();
		}
	}

	private void StartHoldRepeat(int slotIndex, TriggerActionBase action)
	{
		CancellationTokenSource cts = new CancellationTokenSource();
		lock (lockObject)
		{
			// Skip if the button was released while we were setting this up.
			if (!heldSlots.Contains(slotIndex))
			{
				cts.Dispose();
				return;
			}

			// Any earlier repeat on the slot is cancelled first, so a slot never runs two loops.
			if (repeatCancelers.Remove(slotIndex, out var old))
			{
				old.Cancel();
				old.Dispose();
			}

			repeatCancelers[slotIndex] = cts;
		}

		_ = HoldRepeatLoopAsync(slotIndex, action, cts.Token);
	}

	private void StopHoldRepeat(int slotIndex)
	{
		lock (lockObject)
		{
			if (repeatCancelers.Remove(slotIndex, out var existing))
			{
				existing.Cancel();
				existing.Dispose();
			}
		}
	}

	private async Task HoldRepeatLoopAsync(int slotIndex, TriggerActionBase action, CancellationToken cancellationToken)
	{
		try
		{
			// The first repeat fires 400 ms after the press, then every 150 ms until cancelled.
			// About 4 repeats follow in the first second of holding.
			await Task.Delay(RepeatInitialDelayMS, cancellationToken).ConfigureAwait(false);
			while (!cancellationToken.IsCancellationRequested)
			{
				await storageManager.ProcessTriggerAction(action, ControlValueOrigins.Surface(ControlSurfaceId));
				await Task.Delay(RepeatIntervalMS, cancellationToken).ConfigureAwait(false);
			}
		}
		catch (OperationCanceledException)
		{
			// Expected on release.
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Key {Slot} hold-repeat loop threw: {Message}", slotIndex, ex.Message);
		}
	}

	private async Task HandleReleaseAsync(int slotIndex)
	{
		TriggerActionBase flashAction;
		lock (lockObject)
		{
			heldSlots.Remove(slotIndex);
		}

		// Released mid Hold-to-confirm: cancel before the commit and put the normal face back.
		if (holdTracker.CancelHold(slotIndex))
		{
			RestoreCachedJpeg(slotIndex);
			DisposeHoldVisual(slotIndex);
			return;
		}

		StopHoldRepeat(slotIndex);

		lock (lockObject)
		{
			// A release with no active flash also drops any pending entry. DispatchPressAsync
			// reads that missing entry as a quick release.
			if (!activeFlashes.Remove(slotIndex, out flashAction))
			{
				pendingFlashes.Remove(slotIndex, out _);
				return;
			}
		}

		try
		{
			log.LogTrace("Key {Slot} released - stopping Flash.", slotIndex);
			await storageManager.ProcessTriggerRelease(flashAction, ControlValueOrigins.Surface(ControlSurfaceId));
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Key {Slot} Flash release threw: {Message}", slotIndex, ex.Message);
		}
	}

	private async Task DispatchEncoderRotationAsync(int slotIndex, byte value)
	{
		try
		{
			ControlSurfaceSection encoderSection = allSections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Encoder);
			if (encoderSection == null)
			{
				return;
			}

			ControlSurfaceAssignment assignment = allAssignments.FirstOrDefault(a =>
					a.Section?.ControlSurfaceSectionId == encoderSection.ControlSurfaceSectionId && a.SlotIndex == slotIndex);
			if (assignment == null || assignment.ContinuousAction == null)
			{
				return;
			}

			await controlSurfaceManager.ApplyContinuousValue(ControlSurfaceId, assignment.ControlSurfaceAssignmentId, value);
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Encoder {Slot} rotation dispatch threw: {Message}", slotIndex, ex.Message);
		}
	}

	/// <summary>
	/// Relative (Rotation-mode) twin of <see cref="DispatchEncoderRotationAsync"/>.
	/// </summary>
	private async Task DispatchEncoderRotationDeltaAsync(int slotIndex, int delta)
	{
		try
		{
			ControlSurfaceSection encoderSection = allSections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Encoder);
			if (encoderSection == null)
			{
				return;
			}

			ControlSurfaceAssignment assignment = allAssignments.FirstOrDefault(a =>
					a.Section?.ControlSurfaceSectionId == encoderSection.ControlSurfaceSectionId && a.SlotIndex == slotIndex);
			if (assignment?.ContinuousAction == null)
			{
				return;
			}

			await controlSurfaceManager.ApplyContinuousDelta(ControlSurfaceId, assignment.ControlSurfaceAssignmentId, delta);
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Encoder {Slot} relative rotation dispatch threw: {Message}", slotIndex, ex.Message);
		}
	}

	/// <summary>
	/// One value buffer per encoder slot.
	/// </summary>
	private readonly byte[] encoderValues = new byte[8];

	private async Task DispatchEncoderPressAsync(int slotIndex)
	{
		try
		{
			// Encoder presses map to the second Button section in ordinal order. Without one,
			// presses do nothing.
			ControlSurfaceSection encoderPressSection = allSections
					.Where(s => s.WidgetType == ControlSurfaceWidgetType.Button)
					.Skip(1) // second Buttons section is the encoder presses
					.FirstOrDefault();
			if (encoderPressSection == null)
			{
				return;
			}

			ControlSurfaceAssignment assignment = allAssignments.FirstOrDefault(a =>
					a.Section?.ControlSurfaceSectionId == encoderPressSection.ControlSurfaceSectionId && a.SlotIndex == slotIndex);
			if (assignment?.Action == null)
			{
				return;
			}

			log.LogTrace("Encoder {Slot} pressed.", slotIndex);
			await storageManager.ProcessTriggerAction(assignment.Action, ControlValueOrigins.Surface(ControlSurfaceId));
		}
		catch (Exception ex)
		{
			log.LogError(ex, "Encoder {Slot} press dispatch threw: {Message}", slotIndex, ex.Message);
		}
	}

	/// <summary>
	/// In a snap deployment, USB enumeration needs the raw-usb interface; skip it when that
	/// interface is not connected. The result is cached for a short while. If the check throws,
	/// enumeration is allowed; the attempt still degrades to "no device attached".
	/// </summary>
	private static bool IsUsbEnumerationAllowed(ILogger logger)
	{
		if (JalneTec.RalriTia.Common.PlatformEnvironment.Current.Deployment != JalneTec.RalriTia.Common.DeploymentEnvironment.Snap)
		{
			return true;
		}

		lock (usbGateLock)
		{
			// Outside a snap deployment the check is skipped. Inside one, the raw-usb result is
			// reused for one minute, and the check runs outside the lock so a slow probe does not
			// block other callers.
			if (usbEnumerationAllowed.HasValue && DateTime.UtcNow - usbGateCheckedUtc < UsbGateTtl)
			{
				return usbEnumerationAllowed.Value;
			}
		}

		bool connected;
		try
		{
			connected = LinuxIoHelper.CheckSnapInterfaceConnectedSync("raw-usb", logger);
		}
		catch (Exception ex)
		{
			logger.LogDebug(ex, "raw-usb snap interface check failed; allowing USB enumeration.");
			connected = true;
		}

		bool logBlocked;
		lock (usbGateLock)
		{
			// The blocked message is logged only on a change to blocked, not on every refresh
			// while still blocked.
			logBlocked = !connected && usbEnumerationAllowed != false;
			usbEnumerationAllowed = connected;
			usbGateCheckedUtc = DateTime.UtcNow;
		}

		if (logBlocked)
		{
			logger.LogDebug("Skipping USB Stream Deck enumeration: snap raw-usb interface not connected.");
		}

		return connected;
	}

	private static readonly object usbGateLock = new();
	private static bool? usbEnumerationAllowed;
	private static DateTime usbGateCheckedUtc;
	private static readonly TimeSpan UsbGateTtl = TimeSpan.FromMinutes(1);

	private static ILogger EnumerationLogger(ILogger logger)
	{
		// Keep the library's enumeration logging out of the log.
		return NullLogger.Instance;
	}

	public static IObservable<PeripheralDevice> ScanPeripheralDevices(ILogger logger)
	{
		return Observable.Create<PeripheralDevice>(observer =>
		{
			if (!IsUsbEnumerationAllowed(logger))
			{
				observer.OnCompleted();
				return Disposable.Empty;
			}

			foreach (IStreamDeckDevice d in StreamDeckLocator.EnumerateUsb(EnumerationLogger(logger)))
			{
				// A device without a serial is keyed by its model name. Each handle is disposed
				// right after it is reported, since scanning never keeps devices open.
				string serial = d.SerialNumber ?? d.Model.ToString();
				observer.OnNext(new PeripheralDevice(PeripheralDeviceTypes.StreamDeck, serial)
				{
					SerialNumber = d.SerialNumber,
					ModelName = d.Model.ToString(),
					Type = PeripheralDeviceTypes.StreamDeck,
					Connection = PeripheralDeviceConnections.USB,
					Status = PeripheralDeviceStatuses.Present,
					InUse = false
				});
				d.DisposeAsync().AsTask();
			}
			observer.OnCompleted();
			return Disposable.Empty;
		});
	}

	/// <summary>
	/// Holds are cancelled before the bank index changes, so a pending commit cannot fire an action
	/// from the previous bank.
	/// </summary>
	public void OnBankChanged(int bankIndex)
	{
		CancelAllHolds();
		activeBank = bankIndex;
		lock (lockObject)
		{
			// The image cache is cleared so that keys in the new bank are not drawn with images
			// from the old one.
			keyImageCache.Clear();
		}

		ApplyOperationStatus(portOperationManager.OperationStatus.Value);
		_ = RenderAllKeysAsync();
		_ = RenderLcdAsync();
	}

	/// <summary>
	/// Blank, malformed or null-result input yields default settings: brightness 30 and a 60 s
	/// timeout. Parse errors are logged, never thrown.
	/// </summary>
	public static Settings GetSettingsFromString(ILogger log, string input)
	{
		Settings settings = null;
		if (!string.IsNullOrEmpty(input))
		{
			try
			{
				// Reading ignores type names, while writing embeds them through
				// JsonSerializerSettings.
				settings = JsonConvert.DeserializeObject<Settings>(input, SettingsReaderSerializerSettings);
			}
			catch (Exception ex)
			{
				log.LogError(ex, "Error initializing StreamDeckServer settings: {SettingsValue}", input);
			}
		}

		if (settings == null)
		{
			settings = new Settings();
		}

		return settings;
	}

	public static string GetStringFromSettings(Settings settings)
	{
		if (settings == null)
		{
			throw new ArgumentNullException(nameof(settings));
		}

		return JsonConvert.SerializeObject(settings, JsonSerializerSettings);
	}

	private void SetButtonState(int slotIndex, bool state)
	{
		bool prevState;
		(byte[] on, byte[] off) img;
		bool hasImages;
		lock (lockObject)
		{
			keyStateCache.TryGetValue(slotIndex, out prevState);
			// The state is stored before the connection and cache checks, so a later connect or
			// render shows the latest intent.
			keyStateCache[slotIndex] = state; // always remember intent
			hasImages = keyImageCache.TryGetValue(slotIndex, out img);
		}

		if (!isConnected)
		{
			return;
		}

		if (!hasImages)
		{
			// Image cache cleared while disconnected (e.g. after a surface change); don't push a
			// wrong state. Cached images will be rebuilt on next connect and the current state
			// re-applied from keyStateCache.
			return;
		}

		// Unchanged state is skipped to avoid resending an identical JPEG on every status tick.
		if (prevState == state)
		{
			return;
		}

		// The hold visual owns the keys until the hold commits or is cancelled; an
		// app-driven state change in between is not lost - keyStateCache holds it - and
		// is re-applied once the hold ends (see RestoreCachedJpeg).
		if (holdTracker.IsPending(slotIndex))
		{
			return;
		}

		byte[] data = state ? img.on : img.off;
		PushKeyImageAsync(slotIndex, data);
	}

	private async Task PushKeyImageAsync(int slotIndex, byte[] jpeg)
	{
		if (device is not { } d || !isConnected)
		{
			return;
		}

		try
		{
			await d.SetKeyImageAsync(slotIndex, jpeg).ConfigureAwait(false);
		}
		catch (Exception ex)
		{
			log.LogDebug(ex, "SetButtonState push failed for slot {Slot}: {Message}", slotIndex, ex.Message);
		}
	}

	/// <summary>
	/// Checks run in order and later ones override earlier ones. Mute, stage mute and blackout
	/// mirror server state, a music-action state overrides those, and SetControlValue keys follow
	/// their control value last.
	/// </summary>
	private void ApplyOperationStatus(OperationStatus s)
	{
		if (!bankSlots.TryGetValue(activeBank, out Dictionary<int, ControlSurfaceAssignment> value))
		{
			return;
		}

		Dictionary<string, ControlValueStatus> statuses = null;
		foreach ((int slotIndex, ControlSurfaceAssignment a) in value)
		{
			TriggerActionBase action = a.Action;
			bool active = false;
			if (action != null)
			{
				if (action.Type == TriggerActionTypes.Cue && s.IsPlaying(PlayingDataTypes.Cue, action.PlayCode))
				{
					active = true;
				}

				if (action.Type == TriggerActionTypes.Preset && s.IsPresetActive(action.PlayCode))
				{
					active = true;
				}
				// Ambient preset trigger is active when the ambient layer is on.
				if (action.Type == TriggerActionTypes.AmbientPreset
					&& s.IsAmbientPresetActive(action.PlayCode))
				{
					active = true;
				}

				if (action.Type == TriggerActionTypes.Sound && s.IsPlaying(PlayingDataTypes.Sound, action.PlayCode))
				{
					active = true;
				}

				if (action.Type == TriggerActionTypes.Timeline && s.IsPlaying(PlayingDataTypes.Timeline, action.PlayCode))
				{
					active = true;
				}

				// Stop All and All Off light up when nothing is playing.
				if ((action.Type == TriggerActionTypes.StopPlayback || action.Type == TriggerActionTypes.FadeOut) && !s.IsAnyPlaying)
				{
					active = true;
				}

				if (action.Type == TriggerActionTypes.ScheduleToggle && s.IsScheduleEnabled(action.PlayCode) == true)
				{
					active = true;
				}
				// Output mutes mirror storage state.
				if (action.Type == TriggerActionTypes.Mute)
				{
					active = storageManager.CurrentServerState.MasterMute;
				}
				if (action.Type == TriggerActionTypes.OutputMute)
				{
					active = storageManager.CurrentServerState.OutputMute;
				}
				if (action.Type == TriggerActionTypes.Blackout)
				{
					active = storageManager.CurrentServerState.Blackout;
				}

				// Music-action feedback overrides when the action has a music state.
				bool? musicState = storageManager.GetMusicActionState(action);
				if (musicState != null)
				{
					active = musicState.Value;
				}

				if (action.Type == TriggerActionTypes.ControlValue)
				{
					statuses ??= StreamDeckControlValueFaces.StatusesByCode(controlValueManager);
					active = StreamDeckControlValueFaces.IsActive(
						action,
						statuses.GetValueOrDefault(StreamDeckControlValueFaces.CodeOf(a) ?? string.Empty));
				}
			}

			SetButtonState(slotIndex, active);
		}
	}

	private void OnEncoderRotations(sbyte[] deltas)
	{
		// Sleep state is read before NoteActivity wakes the deck, so the turn that wakes it is
		// swallowed rather than also changing a value.
		bool sleepingNow = sleepMode != SleepModes.Awake;
		NoteActivity();
		if (sleepingNow)
		{
			return;
		}

		// In Rotation mode each tick is sent on as a relative delta; otherwise each encoder
		// slot keeps its own one-byte absolute buffer in this class.
		ControlSurfaceSection encoderSection = allSections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Encoder);
		bool rotationMode = encoderSection is {InputMode: ContinuousInputMode.Rotation};
		// Deltas beyond the eight-entry buffer are ignored, so a device reporting more encoders
		// than encoderValues holds never indexes past it.
		for (int i = 0; i < deltas.Length && i < encoderValues.Length; i++)
		{
			if (deltas[i] != 0)
			{
				int slot = i;
				// Group step targets always take the raw increment.
				ControlSurfaceAssignment dial =
					StreamDeckControlValueFaces.DialAssignment(allSections, allAssignments, slot);
				// A dial targeting group steps always gets the raw tick count, even outside
				// Rotation mode, so it never passes through the clamped absolute buffer.
				if (dial?.ContinuousAction?.Target == ContinuousActionTarget.GroupStepRelative)
				{
					int stepDelta = deltas[i];
					_ = Task.Run(() => DispatchEncoderRotationDeltaAsync(slot, stepDelta));
				}
				else if (rotationMode)
				{
					int delta = deltas[i];
					_ = Task.Run(() => DispatchEncoderRotationDeltaAsync(slot, delta));
				}
				else
				{
					// Absolute mode clamps each dial's one-byte buffer to 0..127, so a turn past
					// either end holds there instead of wrapping. Example: buffer 125 with delta
					// +5 gives sum 130, which is clamped to 127; buffer 3 with delta -8 gives -5,
					// which is clamped to 0.
					int sum = encoderValues[i] + deltas[i];
					if (sum < 0)
					{
						sum = 0;
					}
					if (sum > 127)
					{
						sum = 127;
					}
					encoderValues[i] = (byte)sum;
					byte value = encoderValues[i];
					_ = Task.Run(() => DispatchEncoderRotationAsync(slot, value));
				}
			}
		}
	}

	private void OnMuteChanged(bool mute)
	{
		if (!bankSlots.TryGetValue(activeBank, out Dictionary<int, ControlSurfaceAssignment> value))
		{
			return;
		}
		foreach ((int slotIndex, ControlSurfaceAssignment a) in value)
		{
			if (a.Action?.Type == TriggerActionTypes.Mute)
			{
				SetButtonState(slotIndex, mute);
			}
		}
	}

	private void OnOutputMuteChanged(bool mute)
	{
		if (!bankSlots.TryGetValue(activeBank, out Dictionary<int, ControlSurfaceAssignment> value))
		{
			return;
		}
		foreach ((int slotIndex, ControlSurfaceAssignment a) in value)
		{
			if (a.Action?.Type == TriggerActionTypes.OutputMute)
			{
				SetButtonState(slotIndex, mute);
			}
		}
	}

	private void OnBlackoutChanged(bool blackout)
	{
		if (!bankSlots.TryGetValue(activeBank, out Dictionary<int, ControlSurfaceAssignment> value))
		{
			return;
		}
		foreach ((int slotIndex, ControlSurfaceAssignment a) in value)
		{
			if (a.Action?.Type == TriggerActionTypes.Blackout)
			{
				SetButtonState(slotIndex, blackout);
			}
		}
	}

	private void OnMusicActionStateChanged()
	{
		// Refresh the music-action keys on the visible face.
		if (!bankSlots.TryGetValue(activeBank, out Dictionary<int, ControlSurfaceAssignment> value))
		{
			return;
		}

		foreach ((int slotIndex, ControlSurfaceAssignment a) in value)
		{
			if (a.Action == null)
			{
				continue;
			}

			bool? state = storageManager.GetMusicActionState(a.Action);
			if (state != null)
			{
				SetButtonState(slotIndex, state.Value);
			}
		}
	}

	public async ValueTask DisposeAsync()
	{
		CancelAllHolds();
		holdTracker.Dispose();
		try
		{
			sleepTimer.Dispose();
		}
		catch
		{
		}

		List<CancellationTokenSource> cancellers;
		lock (lockObject)
		{
			cancellers = repeatCancelers.Values.ToList();
			repeatCancelers.Clear();
		}

		foreach (CancellationTokenSource cts in cancellers)
		{
			await cts.CancelAsync();
			cts.Dispose();
		}

		foreach (IDisposable d in disposables)
		{
			try
			{
				d.Dispose();
			}
			catch
			{
			}
		}

		disposables.Clear();

		// A device that is not connected is only disposed. A connected one is reset first so that
		// its images and brightness do not remain after close.
		if (device is not null && !isConnected)
		{
			// Not connected; there is no session to reset.
			try
			{
				await device.DisposeAsync().ConfigureAwait(false);
			}
			catch
			{
			}

			device = null;
		}

		if (device is not null)
		{
			// The hardware outlives the host: its LCD, key images and brightness remain,
			// so a clean close resets it.
			log.LogInformation("Stream Deck surface {Id}: sending reset before disconnect.", ControlSurfaceId);
			try
			{
				await device.ResetAsync().ConfigureAwait(false);
				log.LogInformation("Stream Deck surface {Id}: reset sent.", ControlSurfaceId);
			}
			catch (Exception ex)
			{
				log.LogWarning(ex, "Stream Deck surface {Id}: reset failed: {Message}", ControlSurfaceId, ex.Message);
			}

			try
			{
				await device.DisposeAsync().ConfigureAwait(false);
			}
			catch
			{
			}

			device = null;
		}
	}
}
