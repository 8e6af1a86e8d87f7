using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessLogic.ControlSurfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using Haukcode.MidiDevice;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Maintains MIDI input subscriptions for every ControlSurface that has both a
/// MidiInputDeviceId set (live MIDI) and a MidiOutputDeviceId set (LED feedback). For
/// each incoming MIDI message, finds the matching assignment across all the
/// surface's banks, applies it to its float[] × channel universe target, and
/// — only if the refresh interval has elapsed and the value actually changed —
/// broadcasts an LED feedback message via the configured LedProtocol.
///
/// Lifecycle: subscribes/unsubscribes to live state changes from the database
/// (via ControlSurfaces.LiveObjects) so a surface that's added, edited, or
/// deleted while the server is running picks up the change without a restart.
/// </summary>
public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
{
    private static readonly TimeSpan PressFlashDuration = TimeSpan.FromMilliseconds(120);
    private static readonly TimeSpan BankSwitchFlashDuration = TimeSpan.FromMilliseconds(120);
    private static readonly TimeSpan NetworkMidi2ReconnectDelay = TimeSpan.FromSeconds(3);
    private static readonly TimeSpan OscDiscoveryTtl = TimeSpan.FromMinutes(10);
    private static readonly TimeSpan OscHeartbeatReconnectThreshold = TimeSpan.FromSeconds(12);
    private static readonly TimeSpan RtpMidiReconnectDelay = TimeSpan.FromSeconds(3);
    /// <summary>
    /// These values set the USB timing. UsbReturnPoll sets how often a lost surface is rechecked,
    /// and UsbReturnWindow sets how long it is waited for, so about 30 polls at 2 s each.
    /// </summary>
    private static readonly TimeSpan UsbSettleDelay = TimeSpan.FromSeconds(1);
    private static readonly TimeSpan UsbReturnPoll = TimeSpan.FromSeconds(2);
    private static readonly TimeSpan UsbReturnWindow = TimeSpan.FromSeconds(60);

    private async Task ReconcileUsbMidiSurfacesAsync(IList<ControlSurface> surfaces)
    {
        // Devices with a blank name are skipped, since matching against open ports is done by
        // name.
        var inputs = MidiDeviceManager.GetInputDevices().Where(d => !string.IsNullOrWhiteSpace(d.Name)).ToList();
        var outputs = MidiDeviceManager.GetOutputDevices().Where(d => !string.IsNullOrWhiteSpace(d.Name)).ToList();
        var wanted = ResolveMidiBindings(surfaces, inputs, false);

        List<ActiveSurface> current;
        lock (lockObject)
        {
            // A snapshot is taken under the lock so the comparison below runs without holding it;
            // only surfaces with a MIDI input port are reconciled here.
            current = activeSurfaces.Values.Where(a => a.Input != null).ToList();
        }

        var lost = new List<ActiveSurface>();
        foreach (var active in current)
        {
            // A surface keeps its open ports only while its port is still connected and the wanted
            // device matches on both name (case-insensitive) and id; a match on name alone with a
            // changed id counts as lost, so a replugged device whose id changed is closed and
            // reopened.
            if (!IsMidiPortDisconnected(active)
                && wanted.TryGetValue(active.ControlSurfaceId, out var device)
                && string.Equals(device.Name, active.Input!.Name, StringComparison.OrdinalIgnoreCase)
                && device.Id == active.MidiInputId)
            {
                // Removing kept surfaces from wanted leaves only the surfaces that still need a
                // port opened below.
                wanted.Remove(active.ControlSurfaceId);
            }
            else
            {
                lost.Add(active);
            }
        }

        foreach (var active in lost)
        {
            lock (lockObject)
            {
                // The surface is removed from the map before its ports close, so the MIDI handler
                // stops finding it while the ports are being torn down.
                activeSurfaces.Remove(active.ControlSurfaceId);
            }

            // Pending holds and flash timers keyed by this surface are cancelled so none fire
            // against ports that are about to close.
            midiHoldTracker.CancelWhere(key => key.Item1 == active.ControlSurfaceId);

            // The keys are copied with ToList before removal so the loop does not enumerate the
            // dictionary while entries are being removed from it.
            foreach (var key in activeFlashHandles.Keys.Where(k => k.Item1 == active.ControlSurfaceId).ToList())
            {
                if (activeFlashHandles.TryRemove(key, out var handle))
                    handle.Dispose();
            }

            CloseUsbMidiPorts(active);
            log.LogInformation("ControlSurface '{Name}' ({Id}) lost MIDI port '{PortName}'.", active.Name, active.ControlSurfaceId, active.Input!.Name);
        }

        var opened = new List<ActiveSurface>();
        foreach (var surface in surfaces.Where(s => wanted.ContainsKey(s.ControlSurfaceId)))
        {
            var active = OpenMidiSurface(surface, wanted[surface.ControlSurfaceId], outputs);
            if (active == null)
                continue;

            // Carry knob takeover state over from the port that was just lost
            var previous = lost.FirstOrDefault(l => l.ControlSurfaceId == surface.ControlSurfaceId);
            if (previous != null)
            {
                lock (lockObject)
                {
                    foreach (var (control, state) in previous.TakeoverStates)
                        active.TakeoverStates[control] = state;
                }
            }

            lock (lockObject)
            {
                activeSurfaces[surface.ControlSurfaceId] = active;
            }

            // Seeding runs after publishing so the seeded state lands on the surface that incoming
            // MIDI will now find.
            SeedTakeoverStatesForSurface(active, true);
            opened.Add(active);
        }

        // LED feedback is sent only after every surface has been opened and published. An Akai
        // Fire with an output port and no program cache is queried first, so the full repaint can
        // use the device palette.
        foreach (var active in opened)
        {
            if (active.LedProtocol == ControlSurfaceLedProtocol.AkaiFire && active.Output != null && active.AkaiProgramCache == null)
                await QueryAkaiProgram1BlobAsync(active);

            SendFullSurfaceLedFeedback(active, GetActiveBankIndex(active), true);
        }

        var openedIds = opened.Select(a => a.ControlSurfaceId).ToHashSet();
        var lostIds = lost.Select(a => a.ControlSurfaceId).ToHashSet();

        // A surface that was lost and reopened in the same pass is in both sets, so it gets no
        // disconnect or connect broadcast; only surfaces whose state really changed are reported.
        foreach (int id in lostIds.Except(openedIds))
            _ = BroadcastConnectionStateAsync(id, false, null);

        foreach (int id in openedIds.Except(lostIds))
            _ = BroadcastConnectionStateAsync(id, true, null);

        var now = DateTime.UtcNow;
        // Every lost surface is stamped, even one reopened in this pass; the next loop clears the
        // reopened ones, so only surfaces still without a port remain awaiting return.
        foreach (int id in lostIds)
            usbAwaitingReturn[id] = now;

        foreach (int id in openedIds)
            usbAwaitingReturn.TryRemove(id, out _);
    }

    /// <summary>
    /// Keeps polling while any lost USB surface may still return. Entries older than
    /// UsbReturnWindow are dropped; while any remain, a device-list change is raised again after
    /// UsbReturnPoll, which triggers another reconcile.
    /// </summary>
    private void ScheduleUsbReturnCheck()
    {
        var now = DateTime.UtcNow;
        foreach (var (id, since) in usbAwaitingReturn)
        {
            // For example, a surface lost 61 s ago exceeds the 60 s window and stops being polled
            // for.
            if (now - since > UsbReturnWindow)
                usbAwaitingReturn.TryRemove(id, out _);
        }

        // With nothing awaiting return, no delay is scheduled, so the polling chain ends.
        if (usbAwaitingReturn.IsEmpty)
            return;

        // TaskScheduler.Default keeps the continuation off any captured context; the delay is
        // fire-and-forget.
        Task.Delay(UsbReturnPoll).ContinueWith(_ =>
        {
            usbDeviceListChanged.OnNext(System.Reactive.Unit.Default);
        }, TaskScheduler.Default);
    }

    /// <summary>
    /// One surface's current subscription state. Captured at OnSubscribe time
    /// so the MIDI handler can do fast lookups without re-querying the DB
    /// per message.
    ///
    /// BankLookup is keyed (BankIndex, Channel, Type, Number). Every bank's
    /// assignments are in it. GlobalLookup is keyed (Channel, Type, Number)
    /// and holds only assignments with IsGlobal == true — the front-panel
    /// controls (BACK, CUE, ENTER, Scroll, Exec, etc.) that work in every
    /// bank. HandleMidiMessage probes BankLookup[active bank] → GlobalLookup;
    /// the active bank takes priority when both match.
    /// </summary>
    private sealed class ActiveSurface
    {
        public required int ControlSurfaceId { get; init; }
        public required string Name { get; init; }
        public MidiInputDevice? Input { get; init; }
        public string? MidiInputId { get; init; }
        public IDisposable? MidiSubscription { get; set; }
        public MidiOutputDevice? Output { get; set; }
        public Haukcode.RtpMidi.IRtpMidiSession? RtpSession { get; set; }
        public CancellationTokenSource? RtpSessionCts { get; set; }
        public IDisposable? RtpMidiSubscription { get; set; }
        public IDisposable? RtpStateSubscription { get; set; }
        public Haukcode.NetworkMidi2.INetworkMidi2Session? NetworkMidi2Session { get; set; }
        public CancellationTokenSource? NetworkMidi2SessionCts { get; set; }
        public IDisposable? NetworkMidi2Subscription { get; set; }
        public IDisposable? NetworkMidi2StateSubscription { get; set; }
        public List<byte>? Nm2SysExBuffer { get; set; }
        public OscClient? OscClient { get; set; }
        public DateTime? LastOscPingUtc { get; set; }
        /// <summary>
        /// The key is the bank index, then the MIDI address inside that bank.
        /// </summary>
        public required Dictionary<int, Dictionary<MidiAddress, ControlSurfaceAssignment>> BankLookup { get; set; }
        public required Dictionary<MidiAddress, ControlSurfaceAssignment> GlobalLookup { get; set; }
        public Dictionary<int, Dictionary<OscAddress, ControlSurfaceAssignment>> OscBankLookup { get; set; } = new();
        public Dictionary<OscAddress, ControlSurfaceAssignment> OscGlobalLookup { get; set; } = new();
        public Dictionary<string, DateTime> OscKnownSenders { get; } = new(StringComparer.OrdinalIgnoreCase);
        public required IReadOnlyList<int> BankIndices { get; set; }
        public required IReadOnlyList<ControlSurfaceBank> Banks { get; set; }
        public required IReadOnlyList<ControlSurfaceAssignment> AllAssignments { get; set; }
        public required ControlSurfaceLedProtocol LedProtocol { get; set; }
        public required bool SysExPassthrough { get; set; }
        public bool SelfSyncedContinuous { get; init; }
        public RtpMidiConfigKey? RtpConfig { get; set; }
        public NetworkMidi2ConfigKey? NetworkMidi2Config { get; set; }

        /// <summary>
        /// (BankIndex, ControlNumber) slots that have an active PressFlash/TriggerFlash
        /// and should not be overwritten by step feedback. On press, the slot's band
        /// shows the default colour at full intensity (bright flash); after
        /// PressFlashDuration, repaint switches to configured feedback.
        /// OBS toggle buttons release this hold earlier when obs-websocket emits a
        /// matching output state event. Keys are in BankIndex/ControlNumber form so
        /// entries can be removed by slot when obs-websocket detects an output change.
        /// </summary>
        public HashSet<int> PressFlashSlots { get; } = new();

        /// <summary>
        /// OSC Trigger-flash eligibility per ControlNumber:
        ///   true  = last feedback-loop was 1 (host wants ON) → eligible to flash
        ///   false = last feedback-loop was 0 (host wants OFF) → suppress flash
        /// Unrecorded keys mean should-flash (fail-open if host hasn't sent feedback yet).
        /// </summary>
        public Dictionary<int, bool> OscTriggerFeedbackStates { get; } = new();

        /// <summary>
        /// Soft-takeover state per knob control. A knob assignment transitions
        /// from Idle to Seeking the first time a message arrives from the surface
        /// (either after connect via the back-probe or from a user twist). While
        /// Seeking, values are consumed but not forwarded until one lands within
        /// 3% of the tracked parameter. Reset on bank switch so each fresh bank
        /// activation re-engages takeover.
        /// </summary>
        public Dictionary<int, KnobTakeoverState> TakeoverStates { get; } = new();

        // Learn state — held while a page is waiting for MIDI input. Only one
        // learn per surface at a time; a second learn request cancels the first.
        public TaskCompletionSource<MidiLearnResult>? PendingLearn { get; set; }
        public bool LearnInProgress { get; set; }
        public bool TestMode { get; set; }

        /// <summary>
        /// Akai Fire program-messages query cache. Populated by the front-end via
        /// AkaiFireLedFormatter.QueryProgramMessages → Manager.SetAkaiProgramCache once
        /// per connect / page refresh. Read on every step repaint to constrain the
        /// saturation-minimization search to Akai's 128×128×3 supported palette —
        /// without it the formatter falls back to the shared AkaiPaletteTable which
        /// is built from the same dataset but lacks the device-specific filtering.
        /// Null = not yet queried; formatter uses the local fallback for that frame.
        /// </summary>
        public byte[]? AkaiProgramCache { get; set; }

        /// <summary>
        /// Oneshot for an in-flight Akai program-messages query. The manager's
        /// PrimeAkaiProgramMessagesAsync creates this right before sending the
        /// 8×0x63 request, and the SysEx handler completes it when the 1664-byte
        /// response lands (or after a 500 ms timeout). Null = no query in flight.
        /// </summary>
        public TaskCompletionSource<byte[]>? PendingAkaiQuery { get; set; }
    }

    private sealed record RtpMidiConfigKey(
        ControlSurfaceRtpMidiMode Mode,
        string SessionName,
        int? Port,
        string? RemoteHost,
        int? RemotePort);

    private sealed record NetworkMidi2ConfigKey(
        ControlSurfaceNetworkMidi2Mode Mode,
        string SessionName,
        int? Port,
        string? RemoteHost,
        int? RemotePort);

    private readonly partial record struct MidiAddress(byte Channel, MidiMessageType Type, byte Number);
}
