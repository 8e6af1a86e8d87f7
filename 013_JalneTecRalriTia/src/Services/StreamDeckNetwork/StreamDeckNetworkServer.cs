using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Haukcode.StreamDeck;
using Haukcode.StreamDeck.Network;
using Microsoft.Extensions.Logging;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;


using System.Threading;
using System.Threading.Tasks;




namespace JalneTec.RalriTia.Services.StreamDeckNetwork;

/// <summary>
/// Control surface server for the Elgato Stream Deck family driven over
/// the network (TCP). Wire format and device operations are
/// provided by Haukcode.StreamDeck packages; this class supplies only
/// business logic and rendering.
/// </summary>
public sealed class StreamDeckNetworkServer : IAsyncDisposable
{
    public string Host { get; } = string.Empty;
        
    private readonly ILogger log;
    private readonly IStorageManager storageManager;
    private readonly IConfigManager configManager;
    private readonly IControlSurfaceManager controlSurfaceManager;
    private readonly IControlValueManager controlValueManager;
    private readonly PortOperationManager portOperationManager;
    private readonly object lockObject = new();
    private readonly Dictionary<int, Dictionary<int, ControlSurfaceAssignment>> bankSlots;
    private readonly Dictionary<int, string> keyValueCache = new();
    private readonly System.Reactive.Subjects.Subject<System.Reactive.Unit> lcdRepaintRequests = new();
    private int activeBank;
    private byte brightness;
    private int sleepTimeoutS;
    private IList<ControlSurfaceAssignment> allAssignments = Array.Empty<ControlSurfaceAssignment>();
    private IList<ControlSurfaceSection> allSections = Array.Empty<ControlSurfaceSection>();
    private readonly byte[] encoderValues = new byte[8];
    private readonly IStreamDeckDevice device;
    private readonly List<IDisposable> disposables = new();
    private readonly Dictionary<int, (byte[] on, byte[] off)> keyImageCache = new();
    private readonly Dictionary<int, bool> keyStateCache = new();
    private readonly Dictionary<int, TriggerActionBase> pendingFlashes = new();
    private readonly Dictionary<int, TriggerActionBase> activeFlashes = new();
    private readonly Dictionary<int, CancellationTokenSource> repeatCancelers = new();
    private readonly HashSet<int> heldSlots = new();
    private readonly Dictionary<int, Task> pressTasks = new(); // slot -> press handler its release must follow
    private readonly HoldToConfirmTracker<int> holdTracker;
    private readonly Dictionary<int, StreamDeckHoldVisual> holdVisuals = new();
    private const int RepeatInitialDelayMS = 400;
    private const int RepeatIntervalMS = 150;
    private bool[]? lastButtonStates;
    private bool isConnected;
    private bool[]? lastEncoderPresses;
    private readonly System.Diagnostics.Stopwatch lastActivity = new();
    private readonly Timer? sleepTimer;
    private SleepModes sleepMode = SleepModes.Awake;
    private enum SleepModes { Awake, Dimmed, Sleeping }

    public StreamDeckNetworkServer(ILogger log, ControlSurface surface, IStorageManager storageManager, IConfigManager configManager, IControlSurfaceManager controlSurfaceManager, IControlValueManager controlValueManager, PortOperationManager portOperationManager, int initialBankIndex = 0)
    {
        this.log = log;
            
        this.storageManager = storageManager;
        this.configManager = configManager;
        this.controlSurfaceManager = controlSurfaceManager;
        holdTracker = new HoldToConfirmTracker<int>(() => configManager.CurrentHostConfig.HoldToConfirmMS);
        this.controlValueManager = controlValueManager;
        this.portOperationManager = portOperationManager;

        this.ControlSurfaceId = surface.ControlSurfaceId;
        this.Name = surface.Name;
        activeBank = initialBankIndex;

        allAssignments = surface.Assignments.ToList();
        allSections = surface.Sections.OrderBy(s => s.Ordinal).ToList();
        var surfaceSettings = StreamDeckServer.GetSettingsFromString(log, surface.Settings);
        this.brightness = surfaceSettings.Brightness;
        this.sleepTimeoutS = surfaceSettings.SleepTimeoutS;

        // Bank structure is driven by Section. The first TriggerSection owns
        // the physical key grid; assignments are bank-tagged on a slot of
        // that grid.
        var firstGridSection = allSections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.TriggerSection);

        // Build bank → slot lookup from surface.Assignments once.
        bankSlots = new();
        foreach (var assignment in surface.Assignments)
        {
            // Ignore assignments tagged with a section other than the key grid.
            if (firstGridSection != null && assignment.Section?.ControlSurfaceSectionId != firstGridSection.ControlSurfaceSectionId)
                continue;

            var bankIndex = assignment.Bank?.BankIndex ?? 0;
            if (!bankSlots.TryGetValue(bankIndex, out var slots))
            {
                slots = new Dictionary<int, ControlSurfaceAssignment>();
                bankSlots[bankIndex] = slots;
            }
            slots[assignment.SlotIndex] = assignment;
        }

        disposables.Add(portOperationManager.OperationStatus.Subscribe(s => ApplyOperationStatus(s)));
        disposables.Add(storageManager.CurrentServerState.MasterMuteObservable.Subscribe(mute =>
        {
            if (!bankSlots.TryGetValue(activeBank, out var slots)) return;
            foreach (var (slotIndex, assignment) in slots)
                if (assignment.Action?.Type == TriggerActionTypes.Mute)
                    SetButtonState(slotIndex, mute);
        }));
        disposables.Add(storageManager.CurrentServerState.BlackoutObservable.Subscribe(blackout =>
        {
            if (!bankSlots.TryGetValue(activeBank, out var slots)) return;
            foreach (var (slotIndex, assignment) in slots)
                if (assignment.Action?.Type == TriggerActionTypes.Blackout)
                    SetButtonState(slotIndex, blackout);
        }));
        disposables.Add(storageManager.MusicActionStateChanged.Subscribe(_ =>
        {
            if (!bankSlots.TryGetValue(activeBank, out var slots)) return;
            foreach (var (slotIndex, assignment) in slots)
                if (assignment.Action != null)
                {
                    var state = storageManager.GetMusicActionState(assignment.Action);
                    if (state.HasValue)
                        SetButtonState(slotIndex, state.Value);
                }
        }));
        disposables.Add(storageManager.CurrentServerState.OutputMuteObservable.Subscribe(mute =>
        {
            if (!bankSlots.TryGetValue(activeBank, out var slots)) return;
            foreach (var (slotIndex, assignment) in slots)
                if (assignment.Action?.Type == TriggerActionTypes.OutputMute)
                    SetButtonState(slotIndex, mute);
        }));

        // Stream Deck Network transport (Haukcode.StreamDeck).
        var hostname = surface.NetworkAddress
            ?? throw new InvalidOperationException(
                $"ControlSurface '{surface.Name}' ({surface.ControlSurfaceId}) has Transport=StreamDeckNetwork but no NetworkAddress configured.");
        // Port 5343 is used when the surface has no port configured.
        var port = surface.NetworkPort ?? 5343;
        this.Host = hostname;
        this.Port = port;

        device = new StreamDeckNetworkDevice(log, hostname, port, brightness);
        disposables.Add(device.Connection.DistinctUntilChanged().Subscribe(state =>
        {
            var nowConnected = state == ConnectionState.Connected;
            var wasConnected = isConnected;
            isConnected = nowConnected;
            if (nowConnected)
            {
                log.LogInformation("Stream Deck Network surface '{Name}' ({Id}) connected: {Model} sn={Serial}.",
                    Name, ControlSurfaceId, device.Model, device.SerialNumber);
                lock (lockObject)
                {
                    // Clearing lastButtonStates makes every key that is already down on reconnect
                    // count as a fresh press edge. DetectPressEdges compares against an all-false
                    // array in that case.
                    keyImageCache.Clear();
                    lastButtonStates = null;
                }
                StreamDeckEncoderSlots.Seed(controlSurfaceManager, ControlSurfaceId, allSections, allAssignments, encoderValues);
                ApplyOperationStatus(portOperationManager.OperationStatus.Value);
                _ = Task.Run(RenderActiveBankAsync);
                _ = Task.Run(RenderLcdAsync);
            }
            else if (wasConnected)
            {
                CancelAllHolds();
                log.LogInformation("Stream Deck Network surface '{Name}' ({Id}) disconnected.", Name, ControlSurfaceId);
            }

            // The manager is notified only on a real transition. DistinctUntilChanged still lets
            // through states that map to the same connected flag.
            if (nowConnected != wasConnected)
                _ = controlSurfaceManager.NotifyConnectionStateAsync(ControlSurfaceId, isConnected);
        }));

        // Button states arrive in slot order (see WireToSlot), so the rest of
        // the server works in slot space exclusively.
        disposables.Add(device.ButtonStates.Subscribe(states =>
        {
            bool[]? previous;
            lock (lockObject)
            {
                previous = lastButtonStates;
                lastButtonStates = states;
            }

            foreach (var wireIndex in DetectPressEdges(previous, states))
            {
                // The sleep mode is read before NoteActivity wakes the deck, so a press that wakes
                // a dimmed or sleeping deck only wakes it and never fires its action. Release
                // edges are not gated this way, so the matching release still runs.
                var bankActive = sleepMode != SleepModes.Awake;
                NoteActivity();
                if (bankActive) continue;
                var slotIndex = WireToSlot(wireIndex, states.Length);
                var press = Task.Run(() => HandlePressAsync(slotIndex));
                lock (lockObject) pressTasks[slotIndex] = press;
            }

            foreach (var wireIndex in DetectReleaseEdges(previous, states))
            {
                var slotIndex = WireToSlot(wireIndex, states.Length);
                Task? press;
                lock (lockObject) pressTasks.Remove(slotIndex, out press);
                _ = Task.Run(async () =>
                {
                    if (press != null) await press.ConfigureAwait(false);
                    await HandleReleaseAsync(slotIndex).ConfigureAwait(false);
                });
            }
        }));

        // Continuous-value changes mirror onto encoder values in slot space.
        // Encoders without an assigned continuous action simply keep their last byte.
        disposables.Add(controlSurfaceManager.ContinuousValueChanged
            .Where(x => x.ControlSurfaceId == ControlSurfaceId)
            .Subscribe(x =>
            {
                if (StreamDeckEncoderSlots.TryGetSlot(allSections, allAssignments,
                    x.Snapshot.ControlSurfaceAssignmentId, encoderValues.Length, out var slot))
                    encoderValues[slot] = x.Snapshot.Value;

                RequestLcdRepaint();
            }));

        // Haukcode exposes rotations as signed 8-bit relative deltas.
        disposables.Add(device.EncoderRotations.Subscribe(deltas =>
        {
            // A rotation that wakes the deck is swallowed the same way, so the first detent on an
            // idle deck never changes a value.
            var bankActive = sleepMode != SleepModes.Awake;
            NoteActivity();
            if (bankActive) return;

            // Relative encoders express a rotation as a delta and so target
            // their bound control directly rather than going through the
            // 8-bit 0..127 absolute value.
            var continuousSecton = allSections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Encoder);
            var relativeMode = continuousSecton?.InputMode == ContinuousInputMode.Relative;

            // This loop is bounded by both arrays, so a device reporting more than eight dials
            // ignores the extra ones.
            for (var wireIndex = 0; wireIndex < deltas.Length && wireIndex < encoderValues.Length; wireIndex++)
            {
                if (deltas[wireIndex] == 0) continue;

                // Encoders use their wire index as the slot index directly, with no WireToSlot
                // mapping.
                var slot = wireIndex;

                var dmxAssignment = StreamDeckControlValueFaces.DialAssignment(allSections, allAssignments, slot);
                // A RelativeMidiPosition target always receives the raw delta, even when the
                // encoder section is in absolute mode.
                if (dmxAssignment?.ContinuousAction?.Target == ContinuousActionTarget.RelativeMidiPosition)
                {
                    // Relative target: forward the raw detent delta.
                    var stepDelta = deltas[wireIndex];
                    _ = Task.Run(() => DispatchEncoderRotationDeltaAsync(slot, stepDelta));
                }
                else if (relativeMode)
                {
                    var delta = deltas[wireIndex];
                    _ = Task.Run(() => DispatchEncoderRotationDeltaAsync(slot, delta));
                }
                else
                {
                    // Absolute mode clamps to the 0..127 range before the byte cast. For example,
                    // 120 plus a delta of +12 stores 127, and 3 plus -5 stores 0.
                    var newValue = encoderValues[wireIndex] + deltas[wireIndex];
                    if (newValue < 0) newValue = 0;
                    if (newValue > 127) newValue = 127;
                    encoderValues[wireIndex] = (byte)newValue;
                    var value = encoderValues[wireIndex];
                    _ = Task.Run(() => DispatchEncoderRotationAsync(slot, value));
                }
            }
        }));

        // Encoder press: the device reports per-encoder switch states
        // independent of the deck state, so a press is simply a rising edge.
        disposables.Add(device.EncoderPresses.Subscribe(states =>
        {
            bool[]? previous;
            lock (lockObject)
            {
                previous = lastEncoderPresses;
                lastEncoderPresses = states;
            }

            foreach (var wireIndex in DetectPressEdges(previous, states))
            {
                // An encoder press that wakes the deck is swallowed, like a key press.
                var bankActive = sleepMode != SleepModes.Awake;
                NoteActivity();
                if (bankActive) continue;
                var slot = wireIndex;
                _ = Task.Run(() => DispatchEncoderPressAsync(slot));
            }
        }));

        // LCD swipes switch the active bank.
        disposables.Add(device.TouchEvents.Subscribe(ev =>
        {
            // A touch that wakes the deck is swallowed even if it is a valid swipe.
            var bankActive = sleepMode != SleepModes.Awake;
            NoteActivity();
            if (bankActive) return;
            if (ev.EventType != LcdTouchEventType.Swipe) return;

            var dx = ev.EndX - ev.X;
            var dy = ev.EndY - ev.Y;
            // The swipe must travel at least a tenth of the strip width and never less than 40
            // pixels. For example, an 800-pixel strip needs 80 pixels of travel.
            var threshold = Math.Max(40, device.LcdStripWidth / 10);
            if (Math.Abs(dx) < threshold) return;
            // Mostly vertical swipes are ignored, so only a clear horizontal gesture changes the
            // bank.
            if (Math.Abs(dx) < Math.Abs(dy)) return;

            if (dx > 0)
                _ = Task.Run(() => controlSurfaceManager.AdvanceToNextBank(ControlSurfaceId));
            else
                _ = Task.Run(() => controlSurfaceManager.AdvanceToPreviousBank(ControlSurfaceId));
        }));

        disposables.Add(this.controlValueManager.ControlValueUpdated.Subscribe(OnControlValueStatus));

        // Sampling at 100 ms collapses bursts of value changes into at most one LCD render per
        // interval.
        disposables.Add(lcdRepaintRequests.Sample(TimeSpan.FromMilliseconds(100)).Subscribe(_ => Task.Run(RenderLcdAsync)));

        device.Start();
        lastActivity.Start();
        sleepTimer = new Timer(SleepTimerTick, null, TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
    }


    async Task DispatchEncoderRotationAsync(int slotIndex, byte value)
    {
        try
        {
            // Find the first encoder section
            var section = allSections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Encoder);
            if (section == null)
                return;

            var assignment = allAssignments.FirstOrDefault(a => a.Section?.ControlSurfaceSectionId == section.ControlSurfaceSectionId && a.SlotIndex == slotIndex);
            if (assignment?.ContinuousAction == null)
                return;

            await controlSurfaceManager.ApplyContinuousValue(ControlSurfaceId, assignment.ControlSurfaceAssignmentId, value).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Surface '{Name}' encoder {Slot} rotation dispatch threw: {Message}", Name, slotIndex, ex.Message);
        }
    }

    // Relative encoder: applies a signed delta to the bound continuous control.
    async Task DispatchEncoderRotationDeltaAsync(int slotIndex, int delta)
    {
        try
        {
            var section = allSections.FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.Encoder);
            if (section == null)
                return;

            var assignment = allAssignments.FirstOrDefault(a => a.Section?.ControlSurfaceSectionId == section.ControlSurfaceSectionId && a.SlotIndex == slotIndex);
            if (assignment?.ContinuousAction == null)
                return;

            await controlSurfaceManager.ApplyContinuousDelta(ControlSurfaceId, assignment.ControlSurfaceAssignmentId, delta).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Surface '{Name}' encoder {Slot} relative rotation dispatch threw: {Message}", Name, slotIndex, ex.Message);
        }
    }

    async Task DispatchEncoderPressAsync(int slotIndex)
    {
        try
        {
            // Encoder presses map to the second trigger section.
            var encoderPressSection = allSections.Where(s => s.WidgetType == ControlSurfaceWidgetType.TriggerSection).Skip(1).FirstOrDefault();
            if (encoderPressSection == null)
                return;

            var assignment = allAssignments.FirstOrDefault(a =>
                a.Section?.ControlSurfaceSectionId == encoderPressSection.ControlSurfaceSectionId
                && a.SlotIndex == slotIndex);
            if (assignment?.Action == null)
                return;

            log.LogTrace("Surface '{Name}' encoder {Slot} pressed.", Name, slotIndex);
            await storageManager.ProcessTriggerAction(assignment.Action, ControlValueOrigins.Surface(ControlSurfaceId)).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Surface '{Name}' encoder {Slot} press dispatch threw: {Message}", Name, slotIndex, ex.Message);
        }
    }

    private void SleepTimerTick(object? _)
    {
        if (sleepTimeoutS == 0)
        {
            // Timer disabled (surface idle timeout of 0): stay awake.
            if (sleepMode != SleepModes.Awake)
            {
                sleepMode = SleepModes.Awake;
                _ = TrySetBrightnessAsync(brightness);
            }
            return;
        }

        // Timeouts of 1 to 5 seconds never dim or sleep, because the five-second dim lead would
        // leave no awake time. Unlike 0, they also do not force the deck awake.
        if (sleepTimeoutS <= 5) return;
        var elapsed = lastActivity.Elapsed.TotalSeconds;

        // For example, with a 60-second timeout the deck dims to half brightness after 55 idle
        // seconds and goes dark after 60.
        if (sleepMode == SleepModes.Awake && elapsed > sleepTimeoutS - 5)
        {
            sleepMode = SleepModes.Dimmed;
            // Integer halving means a brightness of 1 dims to 0.
            _ = TrySetBrightnessAsync((byte)(brightness / 2));
        }
        else if (sleepMode != SleepModes.Sleeping && elapsed > sleepTimeoutS)
        {
            sleepMode = SleepModes.Sleeping;
            _ = TrySetBrightnessAsync(0);
        }
    }

    private async Task TrySetBrightnessAsync(byte percent)
    {
        if (!isConnected) return;
        try
        {
            await device.SetBrightnessAsync(percent).ConfigureAwait(false);
        }
        catch (IOException) when (!isConnected)
        {
            // Device dropped between the isConnected check and the await.
        }
        catch (ObjectDisposedException)
        {
            // Device has been torn down.
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Surface '{Name}' brightness push failed: {Message}", Name, ex.Message);
        }
    }

    private void NoteActivity()
    {
        lastActivity.Restart();
        if (sleepMode != SleepModes.Awake)
        {
            sleepMode = SleepModes.Awake;
            _ = TrySetBrightnessAsync(brightness);
        }
    }

    public int ControlSurfaceId { get; }
    public string Name { get; }
    public int Port { get; }

    internal static int WireToSlot(int wireIndex, int totalKeys)
    {
        // Identity. Haukcode normalises wire keys to JalneTec slot order
        // (row-major from upper-left) at the device boundary.
        return wireIndex;
    }

    internal static IEnumerable<int> DetectPressEdges(bool[]? previous, bool[] states)
    {
        // With no earlier sample, every key currently down counts as a press.
        if (previous == null) previous = new bool[states.Length];
        // Only the common length is compared, so keys added or dropped by a resized array produce
        // no edges.
        var len = Math.Min(previous.Length, states.Length);
        for (var i = 0; i < len; i++)
        {
            if (!previous[i] && states[i]) yield return i;
        }
    }

    internal static IEnumerable<int> DetectReleaseEdges(bool[]? previous, bool[] states)
    {
        // With no earlier sample there is nothing to release, so no releases are reported.
        if (previous == null) yield break;
        var len = Math.Min(previous.Length, states.Length);
        for (var i = 0; i < len; i++)
        {
            if (previous[i] && !states[i]) yield return i;
        }
    }


    /// <summary>Whether the transport connection is currently established.</summary>
    public bool IsDeviceConnected => isConnected;

    /// <summary>
    /// Re-apply supplied surface configuration while running: rebuild the
    /// bank/slot assignment index, the section/assignment lists, the
    /// per-surface brightness, then repaint the active bank.
    /// </summary>
    public void RefreshFromSurface(ControlSurface surface)
    {
        lock (lockObject)
        {
            // Like the constructor, this rebuild keeps only assignments of the key-grid section.
            var firstGridSection = surface.Sections.OrderBy(s => s.Ordinal).FirstOrDefault(s => s.WidgetType == ControlSurfaceWidgetType.TriggerSection);
            bankSlots.Clear();
            foreach (var assignment in surface.Assignments)
            {
                if (firstGridSection != null && assignment.Section?.ControlSurfaceSectionId != firstGridSection.ControlSurfaceSectionId)
                    continue;

                var key = assignment.Bank?.BankIndex ?? 0;
                if (!bankSlots.TryGetValue(key, out var slots))
                {
                    slots = new Dictionary<int, ControlSurfaceAssignment>();
                    bankSlots[key] = slots;
                }
                slots[assignment.SlotIndex] = assignment;
            }
            keyImageCache.Clear();

            allAssignments = surface.Assignments.ToList();
            allSections = surface.Sections.OrderBy(s => s.Ordinal).ToList();
        }

        ApplyOperationStatus(portOperationManager.OperationStatus.Value);

        var surfaceSettings = StreamDeckServer.GetSettingsFromString(log, surface.Settings);
        var brightnessChanged = surfaceSettings.Brightness != brightness;
        brightness = surfaceSettings.Brightness;
        sleepTimeoutS = surfaceSettings.SleepTimeoutS;

        // A brightness change is pushed only while awake. When dimmed or sleeping, the new value
        // applies on the next wake.
        if (brightnessChanged && isConnected && sleepMode == SleepModes.Awake)
            _ = TrySetBrightnessAsync(brightness);

        if (isConnected)
            _ = Task.Run(RenderActiveBankAsync);
    }

    /// <summary>
    /// Called when the user browses banks. Updates the active bank and
    /// repaints all keys from the corresponding logical section.
    /// </summary>
    public void OnBankChanged(int bankIndex)
    {
        // Holds are cancelled before activeBank changes, so a confirm callback never dispatches a
        // slot from the old bank against the new one.
        CancelAllHolds();
        activeBank = bankIndex;
        lock (lockObject)
            keyImageCache.Clear();
        // Re-evaluate state against the new bank's slots before the image
        // push so the initial frame for each key carries its correct state.
        ApplyOperationStatus(portOperationManager.OperationStatus.Value);
        _ = RenderActiveBankAsync();
        _ = RenderLcdAsync();
    }

    private void ApplyOperationStatus(OperationStatus s)
    {
        // With no slots in the active bank, no key state is touched at all.
        if (!bankSlots.TryGetValue(activeBank, out var slots)) return;

        // Value-readout faces evaluate every control's code, so the value
        // map is fetched once per status refresh and shared by every
        // control-value key.
        Dictionary<string, ControlValueStatus>? valueStatuses = null;

        foreach (var (slotIndex, assignment) in slots)
        {
            var action = assignment.Action;
            bool state = false;
            if (action != null)
            {
                // Playback actions match by (PlayCode, Type). The WelvaLio's
                // IsPlaying is generic over PlayingDataTypes; we just pass the
                // matching enum so the queue inspected is right.
                if (action.Type == TriggerActionTypes.Cue && s.IsPlaying(PlayingDataTypes.Cue, action.PlayCode))
                    state = true;
                if (action.Type == TriggerActionTypes.Preset && s.IsPresetActive(action.PlayCode))
                    state = true;
                if(action.Type == TriggerActionTypes.AmbientPreset && s.IsAmbientPresetActive(action.PlayCode))
                    state = true;
                if (action.Type == TriggerActionTypes.Timeline && s.IsPlaying(PlayingDataTypes.Timeline, action.PlayCode))
                    state = true;
                if (action.Type == TriggerActionTypes.Sound && s.IsPlaying(PlayingDataTypes.Sound, action.PlayCode))
                    state = true;

                // Global toggles (no params): lit while nothing is playing.
                if (action.Type == TriggerActionTypes.StopPlayback
                    || action.Type == TriggerActionTypes.FadeOut)
                {
                    if (!s.IsAnyPlaying) state = true;
                }
                // Lit while the schedule for this play code is enabled.
                if (action.Type == TriggerActionTypes.ScheduleToggle
                    && s.IsScheduleEnabled(action.PlayCode) == true) state = true;

                // The mute and blackout states overwrite any earlier match and reflect the current
                // server value.
                if (action.Type == TriggerActionTypes.Mute)
                    state = storageManager.CurrentServerState.MasterMute;

                if (action.Type == TriggerActionTypes.OutputMute)
                    state = storageManager.CurrentServerState.OutputMute;

                if (action.Type == TriggerActionTypes.Blackout)
                    state = storageManager.CurrentServerState.Blackout;

                // A music state, when present, overrides every earlier rule for this action.
                var musicState = storageManager.GetMusicActionState(action);
                if (musicState.HasValue)
                    state = musicState.Value;

                if (action.Type == TriggerActionTypes.ControlValue)
                {
                    // The status map is fetched lazily, so a bank without control-value keys never
                    // builds it.
                    valueStatuses ??= StreamDeckControlValueFaces.StatusesByCode(controlValueManager);
                    state = StreamDeckControlValueFaces.IsActive(action,
                        valueStatuses.GetValueOrDefault(StreamDeckControlValueFaces.CodeOf(assignment) ?? string.Empty));
                }
            }
            SetButtonState(slotIndex, state);
        }
    }

    private async Task HandlePressAsync(int slotIndex)
    {
        try
        {
            log.LogTrace("Surface '{Name}' key {Slot} pressed.", Name, slotIndex);

            ControlSurfaceAssignment? assignment;
            lock (lockObject)
            {
                heldSlots.Add(slotIndex);
                ControlSurfaceAssignment? s;
                assignment = bankSlots.TryGetValue(activeBank, out var slots) && slots.TryGetValue(slotIndex, out s) ? s : null;
            }
            if (assignment?.Action == null) return;

            // A hold-to-confirm key dispatches through the tracker's confirm callback, which
            // reuses DispatchPressAsync. Flash and repeat therefore start only after the confirm.
            if (HoldToConfirm.IsApplicable(assignment))
            {
                // Hold-to-confirm: no dispatch until the confirm lands.
                BeginHoldToConfirm(slotIndex, assignment);
                return;
            }

            await DispatchPressAsync(slotIndex, assignment).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Surface '{Name}' key {Slot} action threw: {Message}", Name, slotIndex, ex.Message);
        }
    }

    /// <summary>
    /// Applies an assignment's press effect: dispatch the action and manage
    /// Flash/hold-repeat bookkeeping. Shared by the immediate and confirm paths.
    /// </summary>
    private async Task DispatchPressAsync(int slotIndex, ControlSurfaceAssignment assignment)
    {
        if (assignment.Action == null) return;

        // Flash is press-and-hold: remember the action for this slot so the
        // corresponding release can issue the Flash-stop. Apply on press.
        var isFlash = assignment.Action.IsHeldWhilePressed;
        if (isFlash)
        {
            lock (lockObject)
                pendingFlashes[slotIndex] = assignment.Action;
        }

        await storageManager.ProcessTriggerAction(assignment.Action, ControlValueOrigins.Surface(ControlSurfaceId)).ConfigureAwait(false);

        if (isFlash)
        {
            // If the release already arrived while we were waiting on the apply
            // (user pressed and let go fast), issue the Flash-stop here so the
            // order is apply → stop. Otherwise park it in activeFlashes for the
            // release to pick up.
            bool quickRelease;
            lock (lockObject)
            {
                // If the pending entry is still present, the release has not happened yet, so the
                // action moves to activeFlashes for the release to stop it. If the entry is gone,
                // the release already consumed it and the stop must be sent here, after the apply.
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
                log.LogTrace("Surface '{Name}' key {Slot} quick-release - stopping Flash after apply.", Name, slotIndex);
                await storageManager.ProcessTriggerRelease(assignment.Action, ControlValueOrigins.Surface(ControlSurfaceId)).ConfigureAwait(false);
            }
        }

        // While the key is held, repeat applying the action; the initial
        // click fires above, subsequent emits come from the repeat loop.
        if (HoldToConfirm.IsHoldRepeatable(assignment.Action))
            StartHoldRepeat(slotIndex, assignment.Action);
    }

    private void BeginHoldToConfirm(int slotIndex, ControlSurfaceAssignment assignment)
    {
        bool buttonState;
        lock (lockObject)
            buttonState = keyStateCache.TryGetValue(slotIndex, out var s) && s;

        // Resolve the progress visual up front.
        var visual = TryCreateHoldVisual(assignment, buttonState);

        // If the tracker refuses the hold, the freshly created visual is disposed here, because
        // nothing else will own it.
        if (!holdTracker.TryBeginHold(
            slotIndex,
            onProgress: progress => RenderHoldFrame(slotIndex, visual, progress),
            onConfirmed: async () =>
            {
                // Settle the key on its cached frame before releasing the visual.
                PushCachedOnJpeg(slotIndex);
                DisposeHoldVisual(slotIndex);
                await DispatchPressAsync(slotIndex, assignment).ConfigureAwait(false);
            }))
        {
            visual?.Dispose();
            return;
        }
        StreamDeckHoldVisual? stale;
        lock (lockObject)
        {
            // An older visual still stored for this slot is replaced, then disposed outside the
            // lock.
            holdVisuals.Remove(slotIndex, out stale);
            if (visual != null)
                holdVisuals[slotIndex] = visual;
        }
        stale?.Dispose();
    }

    private StreamDeckHoldVisual? TryCreateHoldVisual(ControlSurfaceAssignment assignment, bool buttonState)
    {
        var width = device.KeyImageWidth > 0 ? device.KeyImageWidth : 72;
        var height = device.KeyImageHeight > 0 ? device.KeyImageHeight : 72;
        string? value;
        lock (lockObject)
            keyValueCache.TryGetValue(assignment.SlotIndex, out value);
        return StreamDeckHoldVisual.TryCreate(log, configManager.CurrentHostConfig.ImageFolder, assignment, GetActiveBankObject(), width, height, buttonState, !device.HasEncoders, value);
    }

    private ControlSurfaceBank? GetActiveBankObject()
    {
        lock (lockObject)
        {
            // The bank object is taken from any assignment in the active slot map whose bank index
            // matches. An empty bank yields null.
            if (!bankSlots.TryGetValue(activeBank, out var slots)) return null;
            foreach (var assignment in slots.Values)
                if (assignment.Bank?.BankIndex == activeBank)
                    return assignment.Bank;
        }
        return null;
    }

    private void RenderHoldFrame(int slotIndex, StreamDeckHoldVisual? visual, double progress)
    {
        if (visual == null) return;
        try
        {
            var jpeg = visual.TryRenderFrame(progress);
            if (jpeg != null) _ = PushKeyImageAsync(slotIndex, jpeg);
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Surface '{Name}' hold progress frame failed for slot {Slot}: {Message}", Name, slotIndex, ex.Message);
        }
    }

    /// <summary>Pushes the key's cached on frame — used to settle the key
    /// once the hold has confirmed.</summary>
    private void PushCachedOnJpeg(int slotIndex)
    {
        byte[]? jpeg = null;
        lock (lockObject)
            if (keyImageCache.TryGetValue(slotIndex, out var cached)) jpeg = cached.on;
        if (jpeg != null) _ = PushKeyImageAsync(slotIndex, jpeg);
    }

    /// <summary>Pushes the key's cached frame matching its current state — used
    /// when a hold is cancelled.</summary>
    private void RestoreCachedJpeg(int slotIndex)
    {
        byte[]? jpeg;
        lock (lockObject)
        {
            if (!keyImageCache.TryGetValue(slotIndex, out var cached)) return;
            var isOn = keyStateCache.TryGetValue(slotIndex, out var s) && s;
            jpeg = isOn ? cached.on : cached.off;
        }
        if (jpeg != null) _ = PushKeyImageAsync(slotIndex, jpeg);
    }

    private void DisposeHoldVisual(int slotIndex)
    {
        StreamDeckHoldVisual? visual;
        lock (lockObject)
            holdVisuals.Remove(slotIndex, out visual);
        visual?.Dispose();
    }

    /// <summary>
    /// Cancels every in-flight hold ladder. Runs before the per-slot caches
    /// are force-refreshed (bank change / disconnect), so no ladder is left
    /// ticking against a torn-down or unmatched face.
    /// </summary>
    private void CancelAllHolds()
    {
        holdTracker.CancelAll();
        List<StreamDeckHoldVisual> drained;
        lock (lockObject)
        {
            drained = holdVisuals.Values.ToList();
            holdVisuals.Clear();
        }
        foreach (var visual in drained)
            visual.Dispose();
    }

    private void StartHoldRepeat(int slotIndex, TriggerActionBase action)
    {
        var cts = new CancellationTokenSource();
        lock (lockObject)
        {
            // Repeat only starts while the key is still down. A release that arrived during the
            // first apply has already cleared heldSlots, so no loop is left running.
            if (!heldSlots.Contains(slotIndex))
            {
                cts.Dispose();
                return;
            }
            // A second press on the same slot replaces any earlier loop instead of running two at
            // once.
            if (repeatCancelers.Remove(slotIndex, out var prev)) { prev.Cancel(); prev.Dispose(); }
            repeatCancelers[slotIndex] = cts;
        }

        _ = HoldRepeatLoopAsync(slotIndex, action, cts.Token);
    }

    private void StopHoldRepeat(int slotIndex)
    {
        lock (lockObject)
        {
            if (repeatCancelers.Remove(slotIndex, out var cts))
            {
                cts.Cancel();
                cts.Dispose();
            }
        }
    }

    private async Task HoldRepeatLoopAsync(int slotIndex, TriggerActionBase action, CancellationToken cancellationToken)
    {
        try
        {
            // Initial delay before the first repeat — gives the operator time
            // to release without any flicker, and matches console-style key
            // repeat behaviour.
            await Task.Delay(RepeatInitialDelayMS, cancellationToken).ConfigureAwait(false);
            while (!cancellationToken.IsCancellationRequested)
            {
                await storageManager.ProcessTriggerAction(action, ControlValueOrigins.Surface(ControlSurfaceId)).ConfigureAwait(false);
                await Task.Delay(RepeatIntervalMS, cancellationToken).ConfigureAwait(false);
            }
        }
        catch (OperationCanceledException) { /* released */ }
        catch (Exception ex)
        {
            log.LogError(ex, "Surface '{Name}' key {Slot} hold-repeat loop threw: {Message}", Name, slotIndex, ex.Message);
        }
    }

    private async Task HandleReleaseAsync(int slotIndex)
    {
        // Clearing the held flag first makes a StartHoldRepeat that is still on its way bail out
        // instead of starting a loop nobody will stop.
        lock (lockObject) heldSlots.Remove(slotIndex);

        // Lifted before the confirm: abort — no dispatch at all.
        if (holdTracker.CancelHold(slotIndex))
        {
            RestoreCachedJpeg(slotIndex);
            DisposeHoldVisual(slotIndex);
            return;
        }

        // Release ends a hold-repeat loop, if one was running.
        StopHoldRepeat(slotIndex);

        TriggerActionBase? action;
        lock (lockObject)
        {
            // A missing activeFlashes entry also covers keys that are not flash keys at all.
            // Removing the pending entry tells DispatchPressAsync that a quick release happened.
            if (!activeFlashes.Remove(slotIndex, out action))
            {
                // Press → release happened before the apply task surfaced
                // activeFlashes. Drop the pending entry so the late apply
                // completion issues the Flash-stop itself.
                pendingFlashes.Remove(slotIndex, out _);
                return;
            }
        }

        try
        {
            log.LogTrace("Surface '{Name}' key {Slot} released - stopping Flash.", Name, slotIndex);
            await storageManager.ProcessTriggerRelease(action, ControlValueOrigins.Surface(ControlSurfaceId)).ConfigureAwait(false);
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Surface '{Name}' key {Slot} Flash release threw: {Message}", Name, slotIndex, ex.Message);
        }
    }

    /// <summary>
    /// Renders the LCD touch strip: either the dial segments or the product
    /// name text, plus the active bank's label when several banks exist.
    /// Called on surface connect, bank change and sampled repaint requests.
    /// </summary>
    private async Task RenderLcdAsync()
    {
        if (!isConnected) return;
        if (!device.HasTouchDisplay) return;

        var width = device.LcdStripWidth;
        var height = device.LcdStripHeight;
        if (width <= 0 || height <= 0) return;

        try
        {
            var bankLabel = GetActiveBankLabel();
            var segments = StreamDeckControlValueFaces.HasDialTargets(allSections, allAssignments);
            var strip = segments
                ? StreamDeckKeyImageRenderer.RenderLcdSegments(LcdSegments(), width, height, bankLabel)
                : StreamDeckKeyImageRenderer.RenderLcdStrip(configManager.ProductName, width, height, bankLabel);
            await device.SetLcdImageAsync(strip).ConfigureAwait(false);
        }
        catch (Exception ex) {
            log.LogDebug(ex, "LCD strip render failed: {Message}", ex.Message);
        }
    }

    /// <summary>
    /// Returns the label of the active bank, or <c>null</c>
    /// when only one bank exists or the active bank has no label.
    /// </summary>
    private string? GetActiveBankLabel()
    {
        var bankIndices = new HashSet<int>();
        ControlSurfaceBank? activeBankObj = null;

        foreach (var assignment in allAssignments)
        {
            if (assignment.Bank != null)
            {
                bankIndices.Add(assignment.Bank.BankIndex);
                if (activeBankObj == null && assignment.Bank.BankIndex == activeBank)
                    activeBankObj = assignment.Bank;
            }
        }

        // A label is shown only when assignments span at least two distinct banks.
        if (bankIndices.Count < 2) return null;
        if (activeBankObj == null) return null;
        if (!string.IsNullOrWhiteSpace(activeBankObj.Label)) return activeBankObj.Label;
        return null;
    }

    /// <summary>
    /// Segment labels for the dial-endcap faces: one per encoder, naming its
    /// mapped control and showing the live value.
    /// </summary>
    private List<(string label, string value)> LcdSegments()
    {
        // If the device reports no encoders, four segments are drawn.
        var count = device.EncoderCount > 0 ? device.EncoderCount : 4;
        var statuses = StreamDeckControlValueFaces.StatusesByCode(controlValueManager);
        var segments = new List<(string, string)>(count);
        for (var i = 0; i < count; i++)
        {
            var a = StreamDeckControlValueFaces.DialAssignment(allSections, allAssignments, i);
            segments.Add(StreamDeckControlValueFaces.LcdSegment(a,
                code => statuses.GetValueOrDefault(code),
                controlSurfaceManager.ReadContinuousTargetNormalized));
        }
        return segments;
    }

    private void RequestLcdRepaint()
    {
        lcdRepaintRequests.OnNext(Unit.Default);
    }

    private async Task RenderActiveBankAsync()
    {
        if (!isConnected) return;
        if (device.KeyCount <= 0) return;

        // Only repaint the active bank's keys. The bank is passed through so
        // appearance resolution includes bank-level settings instead of
        // reading the assignment alone.
        var totalKeys = device.KeyCount;
        var keyWidth = device.KeyImageWidth > 0 ? device.KeyImageWidth : 72;
        var keyHeight = device.KeyImageHeight > 0 ? device.KeyImageHeight : 72;
        // Keys with no assignment or appearance in this bank are cleared, so no image of an
        // earlier bank stays on them.
        Dictionary<int, ControlSurfaceAssignment> activeSlots = bankSlots.TryGetValue(activeBank, out var s) ? s : new Dictionary<int, ControlSurfaceAssignment>();
        var activeBankObj = GetActiveBankObject();
        var statuses = StreamDeckControlValueFaces.StatusesByCode(controlValueManager);

        for (int slotIndex = 0; slotIndex < totalKeys; slotIndex++)
        {
            if (!isConnected) return;

            if (!activeSlots.TryGetValue(slotIndex, out var assignment) || assignment.Appearance == null)
            {
                try
                {
                    using var blank = new SKBitmap(keyWidth, keyHeight);
                    blank.Erase(SKColors.Black);
                    await device.SetKeyImageAsync(slotIndex, StreamDeckKeyImageRenderer.EncodeJpeg(blank, 90, !device.HasEncoders)).ConfigureAwait(false);
                }
                catch (Exception ex)
                {
                    log.LogDebug(ex, "Surface '{Name}' slot {Slot} clear failed: {Message}", Name, slotIndex, ex.Message);
                }
                continue;
            }

            // Value-readout styles read the live ControlValueStatus cache
            // (the same path the LCD segment readouts use).
            var code = StreamDeckControlValueFaces.CodeOf(assignment);
            var valueText = code != null
                ? StreamDeckControlValueFaces.Readout(assignment, statuses.GetValueOrDefault(code))
                : null;
            // A false result means the device is gone or disconnected, so the rest of the bank is
            // skipped. A single render failure returns true and the loop carries on.
            if (!await RenderKeyAsync(slotIndex, assignment, activeBankObj, valueText, keyWidth, keyHeight).ConfigureAwait(false)) return;
        }
    }

    private async Task<bool> RenderKeyAsync(int slotIndex, ControlSurfaceAssignment assignment, ControlSurfaceBank? activeBankObj, string? valueText, int width, int height)
    {
        if (!isConnected || assignment.Appearance == null) return false;

        var appearance = StreamDeckKeyImageRenderer.ResolveEffectiveAppearance(assignment.Appearance, activeBankObj).Appearance;

        // Devices without encoders take rotated key images.
        var rotate = !device.HasEncoders;

        byte[] jpegOff, jpegOn;
        try
        {
            using (var rawOff = StreamDeckKeyImageRenderer.Render(log, configManager.CurrentHostConfig.ImageFolder, appearance, assignment.Label ?? string.Empty, width, height, false, valueText))
            {
                jpegOff = StreamDeckKeyImageRenderer.EncodeJpeg(rawOff, 90, rotate);
                using (var rawOn = StreamDeckKeyImageRenderer.Render(log, configManager.CurrentHostConfig.ImageFolder, appearance, assignment.Label ?? string.Empty, width, height, true, valueText))
                    jpegOn = StreamDeckKeyImageRenderer.EncodeJpeg(rawOn, 90, rotate);
            }
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Surface '{Name}' failed to render slot {Slot}: {Message}", Name, slotIndex, ex.Message);
            // Returning true here lets the caller carry on with the next key after one key fails
            // to render.
            return true; // skip this key, continue the rest
        }

        bool stateOn;
        lock (lockObject)
        {
            // The tuple stores on first and off second, in the same order as the (on, off) cache
            // type, even though the locals are declared off then on.
            keyImageCache[slotIndex] = (jpegOn, jpegOff);
            // Driven alongside the JPEG cache: OnControlValueStatus compares
            // against the cached value, so the two caches stay in lockstep.
            keyValueCache[slotIndex] = valueText ?? string.Empty;
            stateOn = keyStateCache.TryGetValue(slotIndex, out var s) && s;
        }

        // A key mid hold-to-confirm keeps its progress visual: the fresh
        // frame above is cached for the confirm/cancel restore, but
        // must not be pushed over the progress now.
        if (holdTracker.IsPending(slotIndex)) return true;

        try
        {
            await device.SetKeyImageAsync(slotIndex, stateOn ? jpegOn : jpegOff).ConfigureAwait(false);
        }
        catch (IOException) when (!isConnected)
        {
            // Device dropped mid-repaint.
            return false;
        }
        catch (ObjectDisposedException)
        {
            return false;
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Surface '{Name}' slot {Slot} image push failed: {Message}", Name, slotIndex, ex.Message);
        }
        return true;
    }

    private void OnControlValueStatus(ControlValueStatus status)
    {
        // Only active-bank assignments wired to this status's code are affected.
        if (string.IsNullOrWhiteSpace(status.Code)) return;

        var matches = new List<(int slotIndex, ControlSurfaceAssignment assignment)>();
        lock (lockObject)
        {
            // Snapshot the slots whose code matches the new status so the
            // render fan-out below doesn't hold the lock.
            if (bankSlots.TryGetValue(activeBank, out var slots))
            {
                foreach (var (slotIndex, assignment) in slots)
                {
                    if (string.Equals(StreamDeckControlValueFaces.CodeOf(assignment), status.Code, StringComparison.OrdinalIgnoreCase))
                        matches.Add((slotIndex, assignment));
                }
            }
        }

        if (matches.Count > 0)
        {
            var activeBankObj = GetActiveBankObject();
            var width = device.KeyImageWidth > 0 ? device.KeyImageWidth : 72;
            var height = device.KeyImageHeight > 0 ? device.KeyImageHeight : 72;

            foreach (var (slotIndex, assignment) in matches)
            {
                var valueText = StreamDeckControlValueFaces.Readout(assignment, status);

                // Only repaint keys whose value changed (re-renders compare the
                // rendered ValueText, not the raw float).
                bool changed;
                lock (lockObject)
                    changed = !keyValueCache.TryGetValue(slotIndex, out var cached) || cached != valueText;

                // The button state below is updated even when the image is not re-rendered.
                if (changed && isConnected)
                    _ = Task.Run(() => RenderKeyAsync(slotIndex, assignment, activeBankObj, valueText, width, height));

                SetButtonState(slotIndex, StreamDeckControlValueFaces.IsActive(assignment.Action, status));
            }
        }

        // Dial face values live in the LCD segments; repaint when a dial reads this code.
        if (StreamDeckControlValueFaces.AnyDialReads(allSections, allAssignments, status.Code))
            RequestLcdRepaint();
    }

    private void SetButtonState(int slotIndex, bool state)
    {
        // Cache the new state and push the matching cached image when it changed.
        bool prevState;
        (byte[] on, byte[] off) jpegs;
        bool haveCache;
        lock (lockObject)
        {
            // A slot with no cached state reads as off, so setting it off for the first time
            // pushes nothing.
            keyStateCache.TryGetValue(slotIndex, out prevState);
            keyStateCache[slotIndex] = state;
            haveCache = keyImageCache.TryGetValue(slotIndex, out jpegs);
        }

        // keyStateCache is still updated while disconnected, so the next full render starts from
        // the current state.
        if (!isConnected) return;
        if (!haveCache) return;
        // Image pushes happen only on a state change. A reconnect clears keyImageCache, so
        // RenderActiveBankAsync repaints from keyStateCache.
        if (prevState == state) return;

        // A key mid hold-to-confirm keeps its progress visual; the cache
        // above is refreshed and the settled state lands on confirm/cancel.
        if (holdTracker.IsPending(slotIndex)) return;

        var jpeg = state ? jpegs.on : jpegs.off;
        _ = PushKeyImageAsync(slotIndex, jpeg);
    }

    private async Task PushKeyImageAsync(int slotIndex, byte[] jpeg)
    {
        if (!isConnected) return;
        try
        {
            await device.SetKeyImageAsync(slotIndex, jpeg).ConfigureAwait(false);
        }
        catch (IOException) when (!isConnected)
        {
            // Device dropped.
        }
        catch (ObjectDisposedException)
        {
            // Device owner tore the device down; nothing to do.
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Surface '{Name}' SetButtonState push failed for slot {Slot}: {Message}", Name, slotIndex, ex.Message);
        }
    }

    public async ValueTask DisposeAsync()
    {
        // Cancel every hold ladder first so no confirm callback fires during
        // the teardown below, then dispose the tracker.
        CancelAllHolds();
        holdTracker.Dispose();

        // Stop the sleep timer before the device disposes so no brightness
        // change can fire against a half-disposed device.
        try
        {
            sleepTimer?.Dispose();
        }
        catch { /* best effort */ }

        // Cancel any in-flight hold-repeat loops and free their token sources.
        List<CancellationTokenSource> drained;
        lock (lockObject)
        {
            drained = repeatCancelers.Values.ToList();
            repeatCancelers.Clear();
        }
        foreach (var cts in drained)
        {
            // The loops observe cancellation through Task.Delay and end with
            // OperationCanceledException.
            await cts.CancelAsync();
            cts.Dispose();
        }

        foreach (var disposable in disposables)
        {
            try { disposable.Dispose(); } catch { }
        }
        disposables.Clear();

        // The reset is best effort. Disposal still proceeds if the device is already gone.
        try { await device.ResetAsync().ConfigureAwait(false); } catch { }
        await device.DisposeAsync().ConfigureAwait(false);
    }
}
