using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio;
using Haukcode.MidiDevice;
using Haukcode.NetworkMidi2;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services
{
    /// <summary>
    /// Bridges one or more <see cref="ControlSurface"/> MIDI devices to trigger actions.
    /// </summary>
    public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
    {
        /// <summary>
        /// Main dispatch method for all incoming MIDI messages. Called synchronously
        /// on the MIDI thread. Note, Control Change and Program Change dispatch is moved
        /// off the MIDI thread with <see cref="Task.Run(Func{Task})"/>.
        /// </summary>
        private void OnMidiMessage(ActiveSurface surface, MidiMessage msg)
        {
            // Haukcode returns specific message objects for different MIDI types.
            // Pattern-match each known type and convert to our MidiAddress representation.
            switch (msg)
            {
                case NoteOnMessage noteOn:
                {
                    byte channel = noteOn.Channel;
                    byte note = noteOn.NoteNumber;
                    byte velocity = noteOn.Velocity;

                    // Note On with velocity 0 must be routed as a release before the learn check,
                    // so a learn request is never completed by a key release that arrives in this
                    // form.
                    if (velocity == 0)
                    {
                        // Velocity 0 Note On is the running-status encoding of Note Off.
                        // Treat as a button release.
                        var releaseAddr = new MidiAddress(channel, MidiMessageType.Note, note);
                        // The release is checked by ShouldRouteRelease before Task.Run, matching
                        // the Note Off path, so releases nobody handles cost no thread-pool work.
                        if (ShouldRouteRelease(surface, releaseAddr))
                            _ = Task.Run(() => DispatchReleaseAsync(surface, releaseAddr));
                        return;
                    }

                    // Test-Mode learn-capture: when the editor has queued a learn request,
                    // swallow the message and complete the request instead of dispatching.
                    if (TryCaptureLearn(surface, MidiMessageType.Note, channel, note, velocity))
                        return;

                    var addr = new MidiAddress(channel, MidiMessageType.Note, note);
                    if (surface.TestMode)
                    {
                        CaptureTestEvent(surface, MidiMessageType.Note, channel, note, velocity, addr);
                        return;
                    }
                    // Dispatch runs on the thread pool so the MIDI thread is never blocked by
                    // trigger actions; ordering between messages dispatched this way is therefore
                    // not guaranteed.
                    _ = Task.Run(() => DispatchAsync(surface, addr, velocity));
                    return;
                }

                case NoteOffMessage noteOff:
                {
                    byte channel = noteOff.Channel;
                    byte note = noteOff.NoteNumber;
                    var addr = new MidiAddress(channel, MidiMessageType.Note, note);
                    // NoteOff is a high-frequency message (every key release). Pre-filter
                    // here so we don't Task.Run for release events that no assignment cares
                    // about.
                    if (ShouldRouteRelease(surface, addr))
                        _ = Task.Run(() => DispatchReleaseAsync(surface, addr));
                    return;
                }

                case ControlChangeMessage cc:
                {
                    byte channel = cc.Channel;
                    byte controlNumber = cc.ControlNumber;
                    byte value = cc.Value;

                    if (TryCaptureLearn(surface, MidiMessageType.ControlChange, channel, controlNumber, value))
                        return;

                    var addr = new MidiAddress(channel, MidiMessageType.ControlChange, controlNumber);
                    if (surface.TestMode)
                    {
                        CaptureTestEvent(surface, MidiMessageType.ControlChange, channel, controlNumber, value, addr);
                        return;
                    }
                    // CC values (0-127) are forwarded directly for rocker/encoder triggers.
                    _ = Task.Run(() => DispatchAsync(surface, addr, value));
                    return;
                }

                case ProgramChangeMessage pc:
                {
                    byte channel = pc.Channel;
                    byte programNumber = pc.ProgramNumber;

                    // PC has no value byte; pass 127 (full gate) for non-Toggle actions.
                    if (TryCaptureLearn(surface, MidiMessageType.ProgramChange, channel, programNumber, 127))
                        return;

                    var addr = new MidiAddress(channel, MidiMessageType.ProgramChange, programNumber);
                    if (surface.TestMode)
                    {
                        CaptureTestEvent(surface, MidiMessageType.ProgramChange, channel, programNumber, 127, addr);
                        return;
                    }
                    // PC has no value byte; pass 127 (full gate) so non-Toggle actions fire.
                    _ = Task.Run(() => DispatchAsync(surface, addr, 127));
                    return;
                }

                case ChannelPressureMessage cp:
                    // Channel Pressure (aftertouch) has no note number.
                    log.LogDebug("Surface '{Name}' ChannelPressure ch={Channel} pressure={Pressure}", surface.Name, cp.Channel, cp.Pressure);
                    // Aftertouch is applied directly on the MIDI thread, not through Task.Run, and
                    // is skipped entirely in Test Mode; it never goes through learn capture.
                    if (!surface.TestMode)
                        ApplyFlashAfterTouch(surface, cp.Channel, null, cp.Pressure);
                    return;

                case PolyKeyPressureMessage pk:
                    // Poly Key Pressure (aftertouch per key).
                    log.LogDebug("Surface '{Name}' PolyKeyPressure ch={Channel} note={Note} pressure={Pressure}", surface.Name, pk.Channel, pk.NoteNumber, pk.Pressure);
                    if (!surface.TestMode)
                        ApplyFlashAfterTouch(surface, pk.Channel, pk.NoteNumber, pk.Pressure);
                    return;

                case SysExMessage sysEx:
                    // The received data lacks the trailing 0xF7 terminator —
                    // re-append it before handing the frame on.
                    var ct = surface;
                    var raw = sysEx.Data;
                    // The frame is always exactly one byte longer than the received data, so an
                    // empty payload still yields a one-byte frame holding only 0xF7.
                    var framed = new byte[1 + raw.Length];
                    var src = raw.AsSpan();
                    src.CopyTo(framed.AsSpan(0, src.Length));
                    int offset = src.Length;
                    framed[offset] = 0xF7;
                    OnSysExReceived(ct, framed);
                    return;

                default:
                    log.LogTrace("Surface '{Name}' unhandled MIDI message: {MsgType}", surface.Name, msg.GetType().Name);
                    return;
            }
        }

        /// <summary>
        /// Returns a snapshot of every MIDI input port known at the OS level,
        /// annotated with the active surface that uses it, if any.
        /// </summary>
        public IReadOnlyList<MidiPortSnapshot> ListMidiInputPorts()
        {
            // The dictionary is built under the lock and then used outside it, so OS device
            // enumeration below runs without holding lockObject.
            Dictionary<string, ActiveSurface> surfacesByPortName;
            lock (lockObject)
            {
                // OrdinalIgnoreCase tolerates case drift on some platforms.
                surfacesByPortName = activeSurfaces.Values
                    .Where(s => s.Input != null && !string.IsNullOrWhiteSpace(s.Input.Name))
                    .GroupBy(s => s.Input.Name, StringComparer.OrdinalIgnoreCase)
                    .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
            }

            var inputDevices = MidiDeviceManager.GetInputDevices();
            var result = new List<MidiPortSnapshot>();
            foreach (var d in inputDevices.Where(d => !IsIgnoredMidiPortName(d.Name)))
            {
                // A port with no matching surface yields null for both surface id and surface
                // name.
                surfacesByPortName.TryGetValue(d.Name, out var matched);
                result.Add(new MidiPortSnapshot(
                    d.Name,
                    d.Name,
                    null,
                    null,
                    matched?.ControlSurfaceId,
                    matched?.Name));
            }
            return result;
        }

        private static bool IsIgnoredMidiPortName(string portName)
        {
            // Only on Linux are ports with "virtual" in their name hidden; on other platforms
            // every input port is listed.
            if (!OperatingSystem.IsLinux())
                return false;

            return !string.IsNullOrWhiteSpace(portName)
                && portName.Contains("virtual", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Requests the next incoming MIDI event for the learn workflow.
        /// Lazily turns this instance into a "learn target" — even if the persisted
        /// <see cref="ControlSurface.TestMode"/> is false.
        /// </summary>
        /// <param name="controlSurfaceId">Target surface.</param>
        /// <param name="timeout">Maximum period to wait for a single MIDI event.</param>
        /// <param name="cancellationToken">Caller-supplied cancellation.</param>
        public Task<MidiLearnResult> LearnNext(int controlSurfaceId, TimeSpan timeout, CancellationToken cancellationToken)
        {
            TaskCompletionSource<MidiLearnResult> tcs;
            CancellationTokenRegistration registration;
            ActiveSurface surface;
            lock (lockObject)
            {
                // An unknown surface or a learn already pending both return a completed null
                // result, without waiting.
                if (!activeSurfaces.TryGetValue(controlSurfaceId, out surface))
                    return Task.FromResult<MidiLearnResult>(null!);

                if (surface.PendingLearn != null)
                    return Task.FromResult<MidiLearnResult>(null!);

                // RunContinuationsAsynchronously keeps awaiting code from running inline inside
                // the lock-holding MIDI or timer callbacks that complete this source.
                tcs = new TaskCompletionSource<MidiLearnResult>(TaskCreationOptions.RunContinuationsAsynchronously);
                // Forcibly enable learn target so OnMidiMessage diverts to capture instead of dispatch.
                surface.LearnInProgress = true;
                surface.PendingLearn = tcs;

                // CancellationToken may be default; Register is a no-op against a
                // default-constructed token whose CanBeCanceled == false.
                registration = cancellationToken.Register(() =>
                {
                    lock (lockObject)
                    {
                        // The identity check keeps a late cancel from clearing a newer learn
                        // request that replaced this one.
                        if (surface.PendingLearn == tcs)
                        {
                            surface.PendingLearn = null;
                            surface.LearnInProgress = false;
                        }
                    }
                    // Cancellation completes the task as canceled, unlike the timeout path, which
                    // completes it with a null result.
                    tcs.TrySetCanceled(cancellationToken);
                });
            }

            // Marshal timeout completion through Task.Delay so the caller's await
            // resumes with a result instead of a TaskCanceledException.
            _ = Task.Delay(timeout).ContinueWith(_ =>
            {
                lock (lockObject)
                {
                    if (surface.PendingLearn == tcs)
                    {
                        surface.PendingLearn = null;
                        surface.LearnInProgress = false;
                    }
                }
                registration.Unregister();
                tcs.TrySetResult(null!);
            });

            // Always detach the registration after the captured event resolves.
            _ = tcs.Task.ContinueWith(_ => registration.Dispose(), TaskScheduler.Default);

            return tcs.Task;
        }

        /// <summary>
        /// Repaints all LEDs of a surface for the given bank, using the surface's
        /// configured LED protocol.
        /// </summary>
        private void SendFullSurfaceLedFeedback(ActiveSurface surface, int activeBankIndex, bool programRefresh = true)
        {
            // A surface is skipped only when it has no transport of any kind: no hardware output,
            // no RTP session and no Network MIDI 2 session.
            if (surface.Output == null && surface.RtpSession == null && surface.NetworkMidi2Session == null)
                return; // No output transport, nothing to send to.

            if (surface.LedProtocol == ControlSurfaceLedProtocol.None)
                return; // Feedback disabled per configuration.

            if (surface.LedProtocol == ControlSurfaceLedProtocol.Akai)
            {
                SendFullSurfaceLedFeedbackAkaiSysEx(surface, activeBankIndex, programRefresh);
                return;
            }

            // Other protocols are not implemented.
            log.LogDebug("SendFullSurfaceLedFeedback: surface '{Name}' " +
                         "protocol {Protocol} not implemented - skipping.",
                         surface.Name, surface.LedProtocol);
        }

        /// <summary>
        /// Determines whether an assignment should display as "active". Bank change
        /// assignments are active when their target bank is the active bank; all others
        /// delegate to <see cref="TriggerActionState.IsActive"/>.
        /// </summary>
        private bool IsAssignmentActive(ControlSurfaceAssignment assignment, int activeBankIndex)
        {
            var action = assignment.Action;
            if (action == null) return false;

            // Bank change buttons are lit from the bank index alone, so they need no storage,
            // fixture or port state.
            if (action.Type == TriggerActionTypes.SwitchControlSurfaceBank)
            {
                return action.TargetBankIndex == activeBankIndex;
            }

            return TriggerActionState.IsActive(action, storageManager, fixtureManager, portOperationManager.OperationStatus.Value, null);
        }

        /// <summary>
        /// Repaints the LED and OSC trigger feedback of every active surface.
        /// </summary>
        private void RepaintVisibleFeedback()
        {
            List<ActiveSurface> snapshot;
            lock (lockObject)
            {
                // Surfaces are copied under the lock and repainted outside it, so slow LED or OSC
                // sends never hold lockObject.
                snapshot = activeSurfaces.Values.ToList();
            }

            foreach (var surface in snapshot)
            {
                var activeBankIndex = GetActiveBankIndex(surface);
                // programRefresh false is passed for both LED and OSC, unlike a bank change, which
                // repaints with the default of true.
                SendFullSurfaceLedFeedback(surface, activeBankIndex, programRefresh: false);
                SendOscTriggerFeedback(surface, activeBankIndex, force: false);
            }
        }

        // ─────────────────────────────────────────────────────────────────────
        //  SysEx receive handler
        // ─────────────────────────────────────────────────────────────────────

        /// <summary>
        /// Routes incoming SysEx frames from a control surface's bidirectional
        /// hardware port:
        ///
        /// - <b>DMX Core identity reply</b> —
        ///     <c>7D 01 01 F7</c>. Flips <see cref="ActiveSurface.SysExPassthrough"/>
        ///     on and triggers a cache query + repaint pass.
        /// - Other frames are offered to <see cref="TryHandleAkaiSysEx"/>.
        ///
        /// Anything else is logged at Trace and otherwise ignored.
        /// </summary>
        private void OnSysExReceived(ActiveSurface surface, byte[] data)
        {
            // Guard checks both that the length matches the query response (4 bytes)
            // AND that the internal byte sequence contains the exact expected values.
            if (data != null && data.Length == 4
                && data[0] == 0x7D && data[1] == 0x01 && data[2] == 0x01 && data[3] == 0xF7
                && !surface.SysExPassthrough)
            {
                surface.SysExPassthrough = true;
                log.LogInformation("Surface '{Name}' DMX Core MIDI bridge identified via SysEx probe.",
                    surface.Name);

                // Kick off the LED cache query and repaint.
                var activeBankIndexForQuery = GetActiveBankIndex(surface);
                // The returned task is not awaited, so this handler returns on the MIDI thread
                // while the query and repaint go on elsewhere.
                QueryCacheAndRepaintAsync(surface, activeBankIndexForQuery);
                return;
            }

            // Akai SysEx responses; anything else falls through to the
            // generic logging below.
            if (TryHandleAkaiSysEx(surface, data))
                return;

            // data is dereferenced here without a null check; only the first eight bytes are
            // logged, as hex.
            log.LogTrace("Surface '{Name}' unhandled SysEx ({Bytes} bytes): {First}",
                surface.Name, data.Length,
                string.Join(" ", data.Take(8).Select(b => b.ToString("X2"))));
        }

        // ─────────────────────────────────────────────────────────────────────
        //  LED helpers
        // ─────────────────────────────────────────────────────────────────────

        /// <summary>
        /// Repaints the surface LEDs after the active bank has changed.
        /// </summary>
        private Task SendBankChangeLedAsync(ActiveSurface surface, int newBankIndex)
        {
            // Full LED repaint for the new bank.
            SendFullSurfaceLedFeedback(surface, newBankIndex);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Resolves which indicator/status colour name string applies to an
        /// assignment in its current active or inactive state.
        /// </summary>
        private static string ResolveIndicatorColorName(ControlSurfaceAssignment assignment, bool isActive)
        {
            var appearance = assignment.Appearance;
            var bank = assignment.Bank;

            // Fallback order: the assignment's own colour, then the bank default, then a fixed
            // colour ("Blue" when active, "Black" when not).
            var colorName = isActive
                ? appearance?.IndicatorColorActive
                : appearance?.IndicatorColorInactive;

            if (!IsBlankColorName(colorName))
                return colorName!;

            var bankColorName = isActive
                ? bank?.DefaultIndicatorColorActive
                : bank?.DefaultIndicatorColorInactive;

            if (!IsBlankColorName(bankColorName))
                return bankColorName!;

            return isActive ? "Blue" : "Black";
        }

        /// <summary>
        /// A colour counts as blank when it is empty, "Off" in any case with surrounding spaces, or
        /// a name ColorHelper does not resolve, so unknown names fall through to the next level.
        /// </summary>
        private static bool IsBlankColorName(string? color) =>
            string.IsNullOrWhiteSpace(color)
            || color.Trim().Equals("Off", StringComparison.OrdinalIgnoreCase)
            || ColorHelper.GetColor(color) == null;

        /// <summary>
        /// Per-session trace hook; intentionally a no-op.
        /// </summary>
        private void WireNetworkMidi2TraceHook()
        {
        }

        /// <summary>
        /// Returns <c>true</c> when the live Network MIDI 2 session for the
        /// control surface is in the <c>Connected</c> state, <c>false</c> when
        /// the session exists but is not connected, and <c>null</c> when the
        /// surface is not active or has no Network MIDI 2 session.
        /// </summary>
        public (bool Connected, string RemoteName)? GetNetworkMidi2Status(int controlSurfaceId)
        {
            lock (lockObject)
            {
                if (!activeSurfaces.TryGetValue(controlSurfaceId, out ActiveSurface surface))
                    return null;
                // Surfaces on other transports return null just like inactive ones, so callers
                // cannot tell the two cases apart.
                if (surface.NetworkMidi2Session == null)
                    return null;
                return (
                    Connected: surface.NetworkMidi2Session.State == SessionState.Connected,
                    RemoteName: surface.NetworkMidi2Session.RemoteName);
            }
        }

        // ── NetworkMidi2Session lifecycle ─────────────────────────────────────

        /// <summary>
        /// Starts Network MIDI 2 sessions for all enabled surfaces that use
        /// <see cref="ControlSurfaceTransport.NetworkMidi2"/>.
        ///
        /// Surfaces found in <paramref name="preservedSurfaces"/> keep their
        /// existing session: their configuration is refreshed and they are
        /// re-registered as active. All others get a new session.
        /// </summary>
        private Task StartNetworkMidi2SurfacesAsync(
            IEnumerable<ControlSurface> surfaces,
            Dictionary<int, ActiveSurface> preservedSurfaces)
        {
            foreach (var surface in surfaces.Where(s => s.Enabled && s.Transport == ControlSurfaceTransport.NetworkMidi2))
            {
                try
                {
                    // A preserved surface is re-registered under the same id, keeping its live
                    // session; the lookup tables are refreshed before it becomes visible again in
                    // activeSurfaces.
                    if (preservedSurfaces.TryGetValue(surface.ControlSurfaceId, out var preserved))
                    {
                        RefreshPreservedNetworkMidi2Surface(preserved, surface);
                        lock (lockObject)
                            activeSurfaces[surface.ControlSurfaceId] = preserved;

                        log.LogDebug(
                            "ControlSurface '{Name}' ({Id}): preserved Network MIDI 2 session across rescan.",
                            surface.Name, surface.ControlSurfaceId);
                        continue;
                    }

                    StartNetworkMidi2Surface(surface);
                }
                catch (Exception ex)
                {
                    log.LogWarning(ex,
                        "ControlSurface '{Name}' ({Id}): failed to start Network MIDI 2 session: {Message}",
                        surface.Name, surface.ControlSurfaceId, ex.Message);
                }
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the immutable snapshot of Network MIDI 2 connection-shaping fields
        /// for a <see cref="ControlSurface"/>, used by <see cref="SelectPreservableNetworkMidi2Surfaces"/>
        /// to decide whether an incoming surface configuration can reuse an existing session.
        /// </summary>
        private static NetworkMidi2ConfigKey BuildNetworkMidi2ConfigKey(ControlSurface surface)
        {
            // A blank session name falls back to the surface name, so renaming such a surface
            // changes the key and forces a new session.
            var sessionName = string.IsNullOrWhiteSpace(surface.NetworkMidi2SessionName)
                ? surface.Name
                : surface.NetworkMidi2SessionName;

            return new NetworkMidi2ConfigKey(
                surface.NetworkMidi2Mode,
                sessionName,
                surface.NetworkMidi2Port,
                surface.NetworkMidi2RemoteHost,
                surface.NetworkMidi2RemotePort);
        }

        /// <summary>
        /// Decides which previously-active Network MIDI 2 sessions can survive
        /// a rescan. A session is preserved only when the incoming surface is
        /// enabled, uses Network MIDI 2, was active before with a session and a
        /// config key, and its config key is unchanged.
        /// </summary>
        private Dictionary<int, ActiveSurface> SelectPreservableNetworkMidi2Surfaces(
            IEnumerable<ActiveSurface> previouslyActive,
            IEnumerable<ControlSurface> incomingSurfaces)
        {
            var preserved = new Dictionary<int, ActiveSurface>();
            // ToDictionary throws if two previously active surfaces share a ControlSurfaceId.
            var prev = previouslyActive.ToDictionary(a => a.ControlSurfaceId);

            foreach (var incoming in incomingSurfaces)
            {
                if (!incoming.Enabled)
                    continue;
                if (incoming.Transport != ControlSurfaceTransport.NetworkMidi2)
                    continue;
                if (!prev.TryGetValue(incoming.ControlSurfaceId, out var old))
                    continue;
                if (old.NetworkMidi2Session == null || old.NetworkMidi2Config == null)
                    continue;

                var incomingKey = BuildNetworkMidi2ConfigKey(incoming);
                // Record-style value comparison: any change to mode, session name, local port,
                // remote host or remote port means the session is rebuilt.
                if (old.NetworkMidi2Config != incomingKey)
                    continue;

                preserved[incoming.ControlSurfaceId] = old;
            }

            return preserved;
        }

        /// <summary>
        /// Copies the freshly-loaded lookup tables, bank metadata, all-assignments
        /// list, and LED protocol onto a preserved Network MIDI 2 surface so that
        /// post-rescan MIDI dispatch uses the new configuration. The session
        /// itself is left untouched so that it continues uninterrupted.
        ///
        /// Flash slots and takeover states are cleared.
        /// </summary>
        private static void RefreshPreservedNetworkMidi2Surface(
            ActiveSurface preserved, ControlSurface surface)
        {
            // --- Bank lookups ---
            var bankLookup = new Dictionary<int, Dictionary<MidiAddress, ControlSurfaceAssignment>>();

            foreach (var bank in surface.Banks)
            {
                var mapping = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
                foreach (var assignment in bank.Assignments)
                {
                    if (TryMakeAddress(assignment, out var addr))
                        mapping[addr] = assignment;
                }
                bankLookup[bank.BankIndex] = mapping;
            }

            // --- Global lookup ---
            var globalLookup = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
            // Only assignments with no bank go into the global lookup; banked ones are reached
            // only through BankLookup.
            foreach (var assignment in surface.Assignments.Where(a => a.Bank == null))
            {
                if (TryMakeAddress(assignment, out var addr))
                    globalLookup[addr] = assignment;
            }

            // Banks are sorted by index so that BankIndices and Banks stay in matching order.
            var sortedBanks = surface.Banks
                .OrderBy(b => b.BankIndex)
                .ToList();

            preserved.BankLookup = bankLookup;
            preserved.GlobalLookup = globalLookup;
            preserved.BankIndices = sortedBanks.Select(b => b.BankIndex).ToList();
            preserved.Banks = sortedBanks;
            preserved.AllAssignments = surface.Assignments.ToList();
            preserved.LedProtocol = surface.LedProtocol;

            // Per-connection state must be reset
            preserved.PressFlashSlots.Clear();
            preserved.TakeoverStates.Clear();
        }
    }
}
