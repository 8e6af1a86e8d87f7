/*
 * Connects active control surfaces to show state and drives their feedback. State streams from
 * storage, ports and control values trigger feedback repaints or soft-takeover reconciliation of
 * continuous assignments. Reconciled values go through a per-assignment sampled pipeline before
 * reaching in-process subscribers and SignalR clients. For LED feedback in the AkaiSysEx style, it
 * builds a rewrite of the device's cached program and a separate visible-LED packet. lockObject
 * guards activeSurfaces and per-surface mutable state such as takeover state, PressFlashSlots and
 * PendingAkaiQuery. A program write needs the device's program cache, so QueryCacheAndRepaintAsync
 * fetches it before the full repaint.
 */
using System.Collections.Concurrent;
using System.Drawing;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessLogic.ControlSurfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
{
    /// <summary>
    /// Emits only the sampled output of continuousValueSubject, at most one value per surface and
    /// assignment every AfterTouchThrottleMs, so subscribers never see every raw reconcile step.
    /// </summary>
    public IObservable<(int ControlSurfaceId, ContinuousAssignmentSnapshot Snapshot)> ContinuousValueChanged
        => continuousValueChangedSubject.AsObservable();

    /// <summary>
    /// Event names used when pushing surface updates to SignalR clients; client handlers must
    /// subscribe with exactly these strings.
    /// </summary>
    public const string TestEventSignalRName = "ControlSurfaceTestEvent";

    public const string ButtonPressedSignalRName = "ControlSurfaceButtonPressed";

    public const string BankChangedSignalRName = "ControlSurfaceBankChanged";

    public const string SurfaceUpdatedSignalRName = "ControlSurfaceUpdated";

    public const string ContinuousValueSignalRName = "ControlSurfaceContinuousValue";

    public const string ConnectionStateSignalRName = "ControlSurfaceConnectionState";

    private long testEventSequence;
    private long buttonPressedSequence;
    /// <summary>
    /// Marked volatile so reads on other threads see the latest value without taking a lock.
    /// </summary>
    private volatile bool scanningEnabled;

    /// <summary>
    /// Unthrottled feed of continuous values, written by ReconcileContinuousAssignments and
    /// consumed only by the sampling pipeline built in the constructor.
    /// </summary>
    private readonly Subject<(int ControlSurfaceId, int AssignmentId, byte Value, byte? PhysicalValue, bool TakeoverActive, byte SoftwareValue)>
        continuousValueSubject = new();

    private readonly Subject<(int ControlSurfaceId, ContinuousAssignmentSnapshot Snapshot)>
        continuousValueChangedSubject = new();

    private readonly ILogger log;
    private readonly ILoggerFactory loggerFactory;
    private readonly IConfigManager configManager;
    private readonly IStorageManager storageManager;
    private readonly IFixtureManager fixtureManager;
    private readonly IFixtureControlSource fixtureControlSource;
    private readonly IHubContext<ConnectionHub> hubContext;
    private readonly PortOperationManager portOperationManager;
    private readonly MdnsService mdnsService;
    private readonly OscServer oscServer;
    private readonly IControlValueManager controlValueManager;
    private readonly IPlaybackFaderController playbackFaderController;
    private readonly HoldToConfirmTracker<(int SurfaceId, MidiAddress Address)> midiHoldTracker;
    private readonly HoldToConfirmTracker<int> oscHoldTracker;

    /// <summary>
    /// Also serves as the sample window for continuous value updates, so at most one update per
    /// surface and assignment passes every 50 ms.
    /// </summary>
    private const long AfterTouchThrottleMs = 50;
    private const int HoldBlinkPhaseMS = 250;
    private const int DefaultNetworkMidi2Port = 5004;
    private const int OscDiscoveryMaxEntries = 50;
    private const string OscAnyLearnKey = "*";
    private const int DefaultRtpMidiPort = 5004;

    private ActiveSurface? oscAnySurface;
    private bool oscAnySendersSeeded;

    /// <summary>
    /// lockObject serialises access to activeSurfaces and per-surface mutable state; scanLock
    /// admits one holder at a time and can be awaited.
    /// </summary>
    private readonly object lockObject = new();
    private readonly SemaphoreSlim scanLock = new(1, 1);

    private readonly Dictionary<int, ActiveSurface> activeSurfaces = new();

    /// <summary>
    /// Concurrent dictionaries are keyed by surface id plus address or index, so entries for
    /// different surfaces never collide.
    /// </summary>
    private readonly ConcurrentDictionary<(int SurfaceId, MidiAddress Address), SurfaceFlashHandle> activeFlashHandles = new();

    private readonly ConcurrentDictionary<(int SurfaceId, MidiAddress Address), byte> flashInFlight = new();

    private readonly ConcurrentDictionary<(int SurfaceId, byte ChannelOrDevice, byte? Index), long> afterTouchThrottle = new();

    private readonly ConcurrentDictionary<int, TriggerActionBase> oscActiveFlashes = new();

    private readonly Dictionary<int, KeyDigitalKeypad8> keyDigitalServers = new();

    private readonly Haukcode.MidiDevice.MidiDeviceWatcher midiDeviceWatcher = new(null);

    private readonly Dictionary<string, OscDiscoveryEntry> oscDiscoveryBuffer = new();

    /// <summary>
    /// IP keys compare case-insensitively, so differently cased forms of the same address string
    /// share one entry.
    /// </summary>
    private readonly Dictionary<string, ActiveSurface> oscSurfaceByIp = new(StringComparer.OrdinalIgnoreCase);

    private readonly Dictionary<string, TaskCompletionSource<OscLearnResult>> pendingOscLearns = new(StringComparer.OrdinalIgnoreCase);

    private readonly Dictionary<int, StreamDeckServer> streamDeckServers = new();

    private readonly Dictionary<int, JalneTec.RalriTia.Services.StreamDeckNetwork.StreamDeckNetworkServer> streamDeckNetworkServers = new();

    private readonly Subject<Unit> usbDeviceListChanged = new();

    private readonly ConcurrentDictionary<int, DateTime> usbAwaitingReturn = new();

    public ControlSurfaceManager(
        ILogger<ControlSurfaceManager> logger,
        ILoggerFactory loggerFactory,
        IConfigManager configManager,
        IStorageManager storageManager,
        IFixtureManager fixtureManager,
        IIoManager ioManager,
        IHubContext<ConnectionHub> hubContext,
        PortOperationManager portOperationManager,
        MdnsService mdnsService,
        OscServer oscServer,
        IControlValueManager controlValueManager,
        IPlaybackFaderController playbackFaderController,
        IFixtureControlSource fixtureControlSource)
    {
        this.fixtureControlSource = fixtureControlSource;
        this.log = logger;
        this.loggerFactory = loggerFactory;
        this.configManager = configManager;
        this.storageManager = storageManager;
        this.fixtureManager = fixtureManager;
        this.hubContext = hubContext;
        this.portOperationManager = portOperationManager;
        this.mdnsService = mdnsService;
        this.oscServer = oscServer;
        this.controlValueManager = controlValueManager;
        this.playbackFaderController = playbackFaderController;

        // The hold duration is passed as a delegate reading CurrentHostConfig rather than as a
        // fixed number, so the tracker is not tied to the value present at construction.
        this.midiHoldTracker = new HoldToConfirmTracker<(int SurfaceId, MidiAddress Address)>(
            () => this.configManager.CurrentHostConfig.HoldToConfirmMS);
        this.oscHoldTracker = new HoldToConfirmTracker<int>(
            () => this.configManager.CurrentHostConfig.HoldToConfirmMS);

        WireRtpMidiTraceHook();
        WireNetworkMidi2TraceHook();
        WireOscClaimHandler(oscServer);
        WireUsbHotplug(ioManager);

        // The MIDI device watcher is not started when the platform reports Balena.
        if (!PlatformEnvironment.Current.IsBalena)
            StartMidiDeviceWatcher();

        // Port operation status changes pass through SampleOnDemand with a 100 ms window and then
        // repaint feedback; the status value itself is ignored.
        portOperationManager.OperationStatus
            .SampleOnDemand(TimeSpan.FromMilliseconds(100), null)
            .Subscribe(_ => RepaintVisibleFeedback());

        // Any change to output mute, master mute, blackout or music action state repaints visible
        // feedback; all four streams are merged and their values discarded.
        this.storageManager.CurrentServerState.OutputMuteObservable
            .Merge(this.storageManager.CurrentServerState.MasterMuteObservable)
            .Merge(this.storageManager.CurrentServerState.BlackoutObservable)
            .Merge(this.storageManager.MusicActionStateChanged)
            .Subscribe(_ => RepaintVisibleFeedback());

        // Continuous value updates are throttled per (surface, assignment) before they
        // reach subscribers and connected clients.
        this.continuousValueSubject
            .Synchronize()
            .GroupBy(u => (u.ControlSurfaceId, u.AssignmentId))
            .SelectMany(g => g.Sample(TimeSpan.FromMilliseconds(AfterTouchThrottleMs)))
            .Subscribe(u =>
            {
                // Synchronize serialises OnNext calls from different threads, and GroupBy gives
                // each surface and assignment pair its own Sample, so two faders moved together
                // both come through each window instead of one masking the other. Each surviving
                // value goes to in-process subscribers first, then to SignalR clients.
                this.continuousValueChangedSubject.OnNext((u.ControlSurfaceId,
                    new ContinuousAssignmentSnapshot(u.AssignmentId, u.Value, u.PhysicalValue, u.TakeoverActive, u.SoftwareValue)));
                BroadcastContinuousValue(u.ControlSurfaceId, u.AssignmentId, u.Value, u.PhysicalValue, u.TakeoverActive, u.SoftwareValue);
            });

        // Only LEVEL control values lead to reconciliation; see OnControlValueUpdated.
        this.controlValueManager.ControlValueUpdated.Subscribe(OnControlValueUpdated);

        // Fixture control changes reconcile only fixture-state targets, while general state
        // changes, sampled at 250 ms, reconcile only playback targets.
        this.storageManager.FixtureControlStateChanged
            .Subscribe(_ => ReconcileContinuousAssignments(IsFixtureStateTarget));

        this.storageManager.CurrentStateChanged
            .SampleOnDemand(TimeSpan.FromMilliseconds(250), null)
            .Subscribe(_ => ReconcileContinuousAssignments(x => PlaybackFaderController.IsPlaybackTarget(x.Target)));
    }

    /// <summary>
    /// A surface counts as synced when its OSC client has a feedback port or it reports itself
    /// synced; this flag is handed to SoftTakeover.Reconcile.
    /// </summary>
    private static bool IsFeedbackSynced(ActiveSurface surface)
        => surface.OscClient?.FeedbackPort is not null || surface.SelfSyncedContinuous;

    /// <summary>
    /// Targets whose value comes from fixture control state; any other target, including
    /// ControlValue, returns false.
    /// </summary>
    private static bool IsFixtureStateTarget(ContinuousAction action) => action.Target switch
    {
        ContinuousActionTarget.DIMMER or
        ContinuousActionTarget.ColorRed or
        ContinuousActionTarget.ColorGreen or
        ContinuousActionTarget.ColorBlue or
        ContinuousActionTarget.COLOR_WHITE or
        ContinuousActionTarget.COLOR_AMBER or
        ContinuousActionTarget.COLOR_UV or
        ContinuousActionTarget.STROBE or
        ContinuousActionTarget.PAN or
        ContinuousActionTarget.TILT or
        ContinuousActionTarget.ZOOM or
        ContinuousActionTarget.FOCUS or
        ContinuousActionTarget.GOBO => true,
        _ => false
    };

    /// <summary>
    /// Null statuses and kinds other than LEVEL are ignored; a match needs a ControlValue target
    /// whose TargetCode equals the status code, ignoring case.
    /// </summary>
    private void OnControlValueUpdated(ControlValueStatus status)
    {
        if (status is null || !string.Equals(status.Kind, "LEVEL", StringComparison.OrdinalIgnoreCase))
            return;

        ReconcileContinuousAssignments(action =>
            action.Target == ContinuousActionTarget.ControlValue &&
            string.Equals(action.TargetCode, status.Code, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Collects matching assignments under the lock, then releases it so target values are read
    /// without holding lockObject. The lock is taken again per assignment only while the takeover
    /// state is created or updated. A null reconcile result publishes nothing; otherwise the result
    /// is queued for sampling and OSC feedback is sent with the raw target value.
    /// </summary>
    private void ReconcileContinuousAssignments(Func<ContinuousAction, bool> selector)
    {
        List<(ActiveSurface Surface, ControlSurfaceAssignment Assignment)> matches;

        lock (lockObject)
        {
            matches = activeSurfaces.Values
                .SelectMany(s => s.AllAssignments.Select(a => (Surface: s, Assignment: a)))
                .Where(x => x.Assignment.ContinuousAction is not null && selector(x.Assignment.ContinuousAction))
                .ToList();
        }

        foreach (var (surface, assignment) in matches)
        {
            // Read outside the lock; the value may change before Reconcile runs, and the next
            // state change reconciles again.
            byte current = ReadTargetAsRaw(assignment.ContinuousAction);
            bool synced = IsFeedbackSynced(surface);

            SoftTakeover.WebResult? result;
            lock (lockObject)
            {
                result = SoftTakeover.Reconcile(GetOrCreateTakeoverState(surface, assignment), current, synced);
            }

            if (result is { } reconciled)
            {
                continuousValueSubject.OnNext((surface.ControlSurfaceId, assignment.ControlSurfaceAssignmentId,
                    reconciled.BroadcastValue, reconciled.PhysicalValue, reconciled.TakeoverActive, reconciled.SoftwareValue));
                SendOscFeedback(surface, assignment, current, null);
            }
        }
    }

    /// <summary>
    /// Returns without sending anything, not even visible LEDs, while a passthrough surface has no
    /// cached program. A program refresh is written only for passthrough surfaces, before the
    /// visible LEDs. Send failures are logged as warnings and never thrown to the caller.
    /// </summary>
    private void SendFullSurfaceLedFeedbackAkaiSysEx(ActiveSurface surface, int activeBankIndex, bool programRefresh)
    {
        // A bank index with no map gives a null map, which leaves every slot at the cleared
        // defaults.
        var activeMap = surface.BankLookup.TryGetValue(
                            activeBankIndex, out var map) ? map : null;

        if (surface.SysExPassthrough && surface.AkaiProgramCache == null)
        {
            log.LogDebug("SendAkaiSysExRgb: surface '{Name}' program cache not ready - skipping.", surface.Name);
            return;
        }

        try
        {
            if (programRefresh && surface.SysExPassthrough)
                SendAkaiProgramWrite(surface, activeBankIndex, activeMap);

            SendAkaiVisibleLeds(surface, activeBankIndex, activeMap);
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Failed to send Akai SysEx to surface '{Name}': {Message}", surface.Name, ex.Message);
        }
    }

    // Rewrites the per-slot LED colours of the device's cached program and sends it back.
    // Each colour channel is written as a high/low pair of 7-bit bytes.
    private void SendAkaiProgramWrite(ActiveSurface surface, int activeBankIndex,
        Dictionary<MidiAddress, ControlSurfaceAssignment>? activeMap,
        bool offColorsBlack = false, int? overrideOnSlot = null, Color? overrideOnColor = null)
    {
        // Clone the device's last reply as the template.
        var program = (byte[])surface.AkaiProgramCache!.Clone();

        // Two header bytes of the clone are overwritten; the cache itself is left unchanged
        // because only the clone is edited.
        program[3] = 1;
        program[6] = 0;

        // Reset every slot's OFF and ON LED pairs (8 slots, 16 bytes each, starting at byte 11).
        for (int s = 0; s < 8; s++)
        {
            // Slot s starts at byte 11 + 16 * s: offsets 4 to 9 hold the OFF colour pairs and
            // offsets 10 to 15 the ON colour pairs. Slot 7 ends at byte 138, so the cached reply
            // must be at least 139 bytes.
            int slotBase = 11 + s * 16;
            Array.Clear(program, slotBase + 4, 6);
            Array.Clear(program, slotBase + 10, 6);
        }

        if (activeMap is not null)
        {
            foreach (var (address, assignment) in activeMap)
            {
                // Only ControlChange addresses without a continuous action and with a slot from 0
                // to 7 get colours; anything else keeps the cleared bytes.
                if (address.Type != MidiMessageType.ControlChange)
                    continue;
                if (assignment.ContinuousAction is not null)
                    continue;

                int slot = assignment.SlotIndex;
                if (slot < 0 || slot >= 8) continue;

                int slotBase = 11 + slot * 16;
                // Slots without a bound action are shown dimmed.
                double intensity = assignment.Action is null || assignment.Action.Type == TriggerActionTypes.None ? 0.2 : 1.0;

                // With offColorsBlack the OFF pairs keep the zeros from the reset loop.
                if (!offColorsBlack)
                {
                    var offColor = ResolveAkaiColor(assignment, isOn: false);
                    int offR = (int)Math.Min(offColor.R * intensity, 255);
                    int offG = (int)Math.Min(offColor.G * intensity, 255);
                    int offB = (int)Math.Min(offColor.B * intensity, 255);
                    program[slotBase + 4] = (byte)(offR >> 7);
                    program[slotBase + 5] = (byte)(offR & 0x7F);
                    program[slotBase + 6] = (byte)(offG >> 7);
                    program[slotBase + 7] = (byte)(offG & 0x7F);
                    program[slotBase + 8] = (byte)(offB >> 7);
                    program[slotBase + 9] = (byte)(offB & 0x7F);
                }

                var onColor = ResolveAkaiColor(assignment, isOn: true);
                int onR = (int)Math.Min(onColor.R * intensity, 255);
                int onG = (int)Math.Min(onColor.G * intensity, 255);
                int onB = (int)Math.Min(onColor.B * intensity, 255);
                program[slotBase + 10] = (byte)(onR >> 7);
                program[slotBase + 11] = (byte)(onR & 0x7F);
                program[slotBase + 12] = (byte)(onG >> 7);
                program[slotBase + 13] = (byte)(onG & 0x7F);
                program[slotBase + 14] = (byte)(onB >> 7);
                program[slotBase + 15] = (byte)(onB & 0x7F);
            }
        }

        // Applied after the map loop, so it replaces the ON colour of that one slot without
        // intensity scaling; a slot outside 0 to 7 or a missing colour is ignored.
        if (overrideOnSlot is int overrideSlot
            && overrideSlot is >= 0 and < 8
            && overrideOnColor is Color overrideColor)
        {
            int overrideBase = 11 + overrideSlot * 16;
            program[overrideBase + 10] = (byte)(overrideColor.R >> 7);
            program[overrideBase + 11] = (byte)(overrideColor.R & 0x7F);
            program[overrideBase + 12] = (byte)(overrideColor.G >> 7);
            program[overrideBase + 13] = (byte)(overrideColor.G & 0x7F);
            program[overrideBase + 14] = (byte)(overrideColor.B >> 7);
            program[overrideBase + 15] = (byte)(overrideColor.B & 0x7F);
        }

        log.LogDebug(
            "SendAkaiProgramWrite: surface '{Name}' bank={Bank} ({Bytes} bytes).",
            surface.Name, activeBankIndex, program.Length);

        SendSysEx(surface, program);
    }

    // Re-paints the visible LED colour of every slot in the current bank's activeMap.
    private void SendAkaiVisibleLeds(ActiveSurface surface, int activeBankIndex,
        Dictionary<MidiAddress, ControlSurfaceAssignment>? activeMap)
    {
        // Snapshot the press-flash overlay while holding lockObject; from here on the
        // packet builds on a plain local set, so no lock needs to be held during the SysEx send.
        HashSet<int> pressFlashSlots;
        lock (lockObject) { pressFlashSlots = new HashSet<int>(surface.PressFlashSlots); }

        // 8 slots x 6 bytes (R, G, B as high/low pairs; only the low byte is used).
        var packet = new byte[48];

        if (activeMap is not null)
        {
            foreach (var (address, assignment) in activeMap)
            {
                if (address.Type != MidiMessageType.ControlChange)
                    continue;
                if (assignment.ContinuousAction is not null)
                    continue;

                int slot = assignment.SlotIndex;
                if (slot < 0 || slot >= 8) continue;

                bool unassigned = assignment.Action is null || assignment.Action.Type == TriggerActionTypes.None;
                // A slot lights its ON colour only when it has a bound action and is either in the
                // press-flash overlay or active in this bank; unbound slots always show their
                // dimmed OFF colour.
                bool isOn = !unassigned && (pressFlashSlots.Contains(slot) || IsAssignmentActive(assignment, activeBankIndex));
                var color = ResolveAkaiColor(assignment, isOn);
                double intensity = unassigned ? 0.2 : 1.0;

                // Each slot takes six bytes; only the odd offsets are written, so the high bytes
                // stay zero.
                int offset = slot * 6;
                // Channels are halved to fit 0 to 127: 255 at full intensity gives 127.5, clamped
                // to 127; at 0.2 it gives 25.5, truncated to 25.
                packet[offset + 1] = (byte)Math.Min(color.R * intensity / 2, 127);
                packet[offset + 3] = (byte)Math.Min(color.G * intensity / 2, 127);
                packet[offset + 5] = (byte)Math.Min(color.B * intensity / 2, 127);
            }
        }

        // The result is 55 bytes: the six header bytes, the 48-byte packet and the 0xF7
        // terminator.
        var sysexPayload = new byte[] { 0x47, 0x7F, 0x4C, 0x06, 0x00, 0x30 }
            .Concat(packet)
            .Append((byte)0xF7)
            .ToArray();
        SendSysEx(surface, sysexPayload);
    }

    /// <summary>
    /// Only a passthrough AkaiSysEx surface without a cached program is queried; awaiting the query
    /// first gives the following program refresh a chance to find the cache filled.
    /// </summary>
    private async Task QueryCacheAndRepaintAsync(ActiveSurface surface, int bankIndex)
    {
        if (surface.SysExPassthrough
            && surface.LedProtocol == ControlSurfaceLedProtocol.AkaiSysEx
            && surface.AkaiProgramCache == null)
        {
            await QueryAkaiProgram1BlobAsync(surface);
        }

        SendFullSurfaceLedFeedback(surface, bankIndex, true);
    }

    // Completes a pending program query when the device's program reply arrives.
    private bool TryHandleAkaiSysEx(ActiveSurface surface, byte[] data)
    {
        // Messages shorter than 12 bytes or with a different header return false so other handlers
        // can take them.
        if (data.Length < 12)
            return false;

        if (data[0] != 0x47 || data[1] != 0x7F || data[2] != 0x4C)
            return false;

        if (data[3] != 0x03 || data[4] != 0x01)
            return false;

        // The pending query is taken and cleared under the lock, so only one reply completes it. A
        // matching reply returns true even when no query is waiting.
        TaskCompletionSource<byte[]>? pending;
        lock (lockObject)
        {
            pending = surface.PendingAkaiQuery;
            surface.PendingAkaiQuery = null;
        }

        pending?.TrySetResult(data);
        return true;
    }

    /// <summary>
    /// A blank colour name, or one ColorHelper cannot resolve, gives black.
    /// </summary>
    private static Color ResolveAkaiColor(ControlSurfaceAssignment assignment, bool isOn)
    {
        string colorName = ResolveIndicatorColorName(assignment, isOn);
        if (IsBlankColorName(colorName))
            return Color.Black;

        var color = ColorHelper.GetColor(colorName);
        return color ?? Color.Black;
    }
}
