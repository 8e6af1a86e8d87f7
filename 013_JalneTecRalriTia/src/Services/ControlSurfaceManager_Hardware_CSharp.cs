using System;
using System.Collections.Generic;
using System.Linq;
using System.Reactive;
using System.Reactive.Linq;
using System.Threading.Tasks;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// ControlSurfaceManager partial — inbound RTP-MIDI parsing and routing,
/// USB StreamDeck and StreamDeck-LAN server lifecycle, and USB hotplug
/// reconciliation.
/// </summary>
public partial class ControlSurfaceManager
{
    /// <summary>
    /// Walks the inbound RTP-MIDI byte buffer for a single ActiveSurface and
    /// routes NoteOn / NoteOff / CC / ProgramChange events through the
    /// existing private handlers. System Exclusive (0xF0…0xF7) is
    /// detected, extracted into a managed byte[], and forwarded via
    /// OnSysExReceived.
    ///
    /// Data bytes arriving without a status byte reuse the prior status
    /// (running status). Polyphonic and channel pressure are forwarded to
    /// ApplyFlashAfterTouch; Pitch Bend is only decoded for stream-position
    /// advancement so it does not desync the parser, and its payload is dropped.
    /// </summary>
    private void OnRtpMidiBytesReceived(ActiveSurface surface, ReadOnlyMemory<byte> buffer)
    {
        var span = buffer.Span;
        int pos = 0;
        byte runningStatus = 0;

        while (pos < span.Length)
        {
            byte first = span[pos];

            // SysEx — the 0xF7 terminator is mandatory; an unterminated
            // message is malformed and we bail.
            if (first == 0xF0)
            {
                int endIdx = pos + 1;
                while (endIdx < span.Length && span[endIdx] != 0xF7) endIdx++;
                // Returning here drops everything after the unterminated SysEx, including any
                // complete messages that would follow it in the buffer.
                if (endIdx >= span.Length) break;  // malformed: no 0xF7 terminator

                // The slice length endIdx - pos starts after 0xF0 and includes the 0xF7, so the
                // array holds payload plus terminator; e.g. F0 7E 01 F7 at pos 0 gives endIdx 3
                // and a 3-byte array 7E 01 F7.
                var sysex = span.Slice(pos + 1, endIdx - pos).ToArray();
                OnSysExReceived(surface, sysex);
                pos = endIdx + 1;
                // SysEx cancels running status, so data bytes after it are treated as stray until
                // a new status byte arrives.
                runningStatus = 0;
                continue;
            }
            // Real-time bytes may be interleaved anywhere; skipping them without touching
            // runningStatus keeps a running-status stream intact.
            if (first >= 0xF8)  // System real-time (0xF8–0xFF) — single byte, ignore
            {
                pos++;
                continue;
            }

            byte status;
            if (first >= 0x80)
            {
                status = first;
                // Only channel messages reach this point with a status byte, since 0xF0 and 0xF8
                // and above are handled above; system common bytes 0xF1–0xF7 also land here and
                // fall to the default case.
                runningStatus = first;
                pos++;
            }
            else
            {
                // A data byte with no prior status cannot be decoded, so it is skipped one byte at
                // a time.
                if (runningStatus == 0) { pos++; continue; }  // stray data byte
                status = runningStatus;
            }

            byte cmd = (byte)(status & 0xF0);
            byte channel = (byte)(status & 0x0F);

            switch (cmd)
            {
                case 0x80:  // NoteOff: status + note + velocity
                {
                    // A message split across buffers is dropped rather than carried over, because
                    // runningStatus and pos are local to this call.
                    if (pos + 1 >= span.Length) return;
                    byte note = (byte)(span[pos] & 0x7F);
                    // Velocity is consumed but not read; release routing depends only on channel
                    // and note.
                    pos += 2;
                    var addrOff = new MidiAddress(channel, MidiMessageType.Note, note);
                    // Releases are filtered by ShouldRouteRelease and bypass learn capture and
                    // test mode, unlike presses.
                    if (!ShouldRouteRelease(surface, addrOff)) break;
                    Task.Run(() => DispatchReleaseAsync(surface, addrOff));
                    break;
                }
                case 0x90:  // NoteOn: status + note + velocity (velocity==0 → NoteOff)
                {
                    if (pos + 1 >= span.Length) return;
                    byte note = (byte)(span[pos] & 0x7F);
                    byte velocity = (byte)(span[pos + 1] & 0x7F);
                    pos += 2;
                    // Velocity 0 on NoteOn is the standard running-status form of NoteOff and must
                    // not be treated as a press of zero strength.
                    if (velocity == 0)
                    {
                        var addrOff = new MidiAddress(channel, MidiMessageType.Note, note);
                        if (!ShouldRouteRelease(surface, addrOff)) break;
                        Task.Run(() => DispatchReleaseAsync(surface, addrOff));
                        break;
                    }
                    // A learn capture consumes the event, so it is neither recorded as a test
                    // event nor routed to a handler.
                    if (TryCaptureLearn(surface, MidiMessageType.Note, channel, note, velocity)) break;
                    var addr = new MidiAddress(channel, MidiMessageType.Note, note);
                    if (surface.TestMode)
                        CaptureTestEvent(surface, MidiMessageType.Note, channel, note, velocity, addr);
                    else
                        Task.Run(() => DispatchAsync(surface, addr, velocity));
                    break;
                }
                case 0xB0:  // CC: status + cc + value
                {
                    if (pos + 1 >= span.Length) return;
                    byte cc = (byte)(span[pos] & 0x7F);
                    byte value = (byte)(span[pos + 1] & 0x7F);
                    pos += 2;
                    if (TryCaptureLearn(surface, MidiMessageType.CC, channel, cc, value)) break;
                    var addrCc = new MidiAddress(channel, MidiMessageType.CC, cc);
                    if (surface.TestMode)
                        CaptureTestEvent(surface, MidiMessageType.CC, channel, cc, value, addrCc);
                    else
                        Task.Run(() => DispatchAsync(surface, addrCc, value));
                    break;
                }
                case 0xC0:  // Program Change: status + program
                {
                    if (pos >= span.Length) return;
                    byte program = (byte)(span[pos] & 0x7F);
                    pos++;
                    // Program Change has no value byte, so 127 is passed as a full-strength value;
                    // it is routed as a press and never produces a release.
                    if (TryCaptureLearn(surface, MidiMessageType.ProgramChange, channel, program, 127)) break;
                    var addrPc = new MidiAddress(channel, MidiMessageType.ProgramChange, program);
                    if (surface.TestMode)
                        CaptureTestEvent(surface, MidiMessageType.ProgramChange, channel, program, 127, addrPc);
                    else
                        Task.Run(() => DispatchAsync(surface, addrPc, 127));
                    break;
                }
                case 0xA0:  // Polyphonic pressure: status + note + pressure
                {
                    if (pos + 1 >= span.Length) return;
                    byte pNote = (byte)(span[pos] & 0x7F);
                    byte pPressure = (byte)(span[pos + 1] & 0x7F);
                    pos += 2;
                    // Aftertouch is applied synchronously on the receive thread, unlike note and
                    // CC events, which are handed to Task.Run.
                    ApplyFlashAfterTouch(surface, channel, pNote, pPressure);
                    break;
                }
                case 0xD0:  // Channel pressure: status + pressure
                {
                    if (pos >= span.Length) return;
                    byte pPressure = (byte)(span[pos] & 0x7F);
                    pos++;
                    ApplyFlashAfterTouch(surface, channel, null, pPressure);
                    break;
                }
                case 0xE0:  // Pitch bend: status + LSB + MSB — payload dropped
                    if (pos + 1 >= span.Length) return;
                    pos += 2;
                    break;
                default:
                    // Advancing by one keeps the loop moving; with running status set from an
                    // unknown byte, following data bytes are skipped one at a time here.
                    pos++;  // unknown — skip to avoid infinite loop
                    break;
            }
        }
    }

    /// <summary>True when the StreamDeck surface has a connected hardware device.</summary>
    public bool IsStreamDeckConnected(int controlSurfaceId)
    {
        // Returns false both for an unknown id and for a server whose device is not attached.
        return streamDeckServers.TryGetValue(controlSurfaceId, out var server) && server.IsDeviceConnected;
    }

    /// <summary>True when any enabled StreamDeck surface with a matching serial number has a
    /// connected device. If serialNumber is null or empty, matches any StreamDeck surface.</summary>
    public bool IsAnyStreamDeckConnected(string serialNumber)
    {
        // A server with no SerialNumber matches any requested serial, and a null or empty request
        // matches every connected server.
        return streamDeckServers.Values.Any(s =>
            s.IsDeviceConnected &&
            (s.SerialNumber == null || string.IsNullOrEmpty(serialNumber) ||
             string.Equals(s.SerialNumber, serialNumber.Trim(), StringComparison.OrdinalIgnoreCase)));
    }

    /// <summary>
    /// Tears down every live StreamDeck server and starts a fresh server for
    /// every enabled StreamDeck (USB HID) surface.
    /// </summary>
    private async Task StartStreamDeckSurfacesAsync(
        System.Collections.Generic.IList<ControlSurface> surfaces)
    {
        // Dispose off-thread; failures during disposal are ignored.
        var disposeAll = Task.WhenAll(streamDeckServers.Values.Select(s => Task.Run(async () =>
        {
            // Exceptions from one server's disposal are swallowed so the rest still dispose and
            // WhenAll does not fault.
            try { await s.DisposeAsync(); } catch { }
        })));
        // Clearing before awaiting lets disposal run while the dictionary is already empty; the
        // Values sequence was enumerated by Select inside WhenAll before this line.
        streamDeckServers.Clear();
        await disposeAll;

        foreach (var surface in surfaces.Where(s => s.Enabled
            && s.Transport == ControlSurfaceTransport.StreamDeck))
            StartStreamDeckSurface(surface);
    }

    /// <summary>
    /// Per-scan reconcile of USB StreamDeck surfaces: preserves live servers
    /// whose device is still attached, tears down and rebuilds servers that
    /// are waiting for a device, and starts servers for newly-enabled
    /// surfaces. Surfaces whose server has a device attached are cleared
    /// from the awaiting-return set.
    /// </summary>
    private async Task ReconcileStreamDeckSurfacesAsync(
        System.Collections.Generic.IList<ControlSurface> surfaces)
    {
        foreach (var surface in surfaces.Where(s => s.Enabled
            && s.Transport == ControlSurfaceTransport.StreamDeck))
        {
            // Surfaces that are disabled or no longer StreamDeck are not visited here, so their
            // servers stay in the dictionary.
            if (streamDeckServers.TryGetValue(surface.ControlSurfaceId, out var existing))
            {
                if (!existing.NeedsDevice)
                {
                    // Device still attached → preserve the live server (no-op rescan).
                    usbAwaitingReturn.TryRemove(surface.ControlSurfaceId, out _);
                    continue;
                }
                // NeedsDevice: tear it down and attempt a fresh rebuild below.
                streamDeckServers.Remove(surface.ControlSurfaceId);
                // The entry is removed before the await so a failed dispose cannot leave a
                // half-torn-down server registered.
                try { await existing.DisposeAsync(); } catch { }
            }
            var newServer = StartStreamDeckSurface(surface, quiet: true);
            // A null result means construction threw; the id then stays in usbAwaitingReturn for
            // the next return check.
            if (newServer is not null && !newServer.NeedsDevice)
                usbAwaitingReturn.TryRemove(surface.ControlSurfaceId, out _);
        }
    }

    /// <summary>
    /// Builds an <see cref="ActiveSurface"/> snapshot for a USB StreamDeck
    /// surface, constructs a fresh <see cref="StreamDeckServer"/>, and
    /// registers it in <see cref="streamDeckServers"/> + the shared
    /// <see cref="activeSurfaces"/> dict.
    ///
    /// <para>Reads the per-surface active bank from the storage manager's
    /// ControlSurfaceActiveBanks; falls through to bank 0 if the dict has
    /// no entry.</para>
    /// </summary>
    /// <returns>The started server, or <c>null</c> if construction threw.</returns>
    private StreamDeckServer? StartStreamDeckSurface(ControlSurface surface, bool quiet = false)
    {
        try
        {
            // Falls back to bank 0 when the storage manager has no stored active bank for this
            // surface.
            int activeBankIndex = storageManager.ControlSurfaceActiveBanks
                .TryGetValue(surface.ControlSurfaceId, out var ab) ? ab : 0;
            var banks = surface.Banks.OrderBy(x => x.BankIndex).ToList();
            var activeSurface = new ActiveSurface
            {
                ControlSurfaceId = surface.ControlSurfaceId,
                Name = surface.Name,
                BankLookup = new Dictionary<int, Dictionary<MidiAddress, ControlSurfaceAssignment>>(),
                GlobalLookup = new Dictionary<MidiAddress, ControlSurfaceAssignment>(),
                BankIndices = banks.Select(x => x.BankIndex).ToList(),
                Banks = banks,
                AllAssignments = surface.Assignments.ToList(),
                LedProtocol = surface.LedProtocol,
                SysExPassthrough = false,
                SelfSyncedContinuous = true
            };

            lock (lockObject)
            {
                // activeSurfaces is written under lockObject, but streamDeckServers below is
                // written without it.
                activeSurfaces[surface.ControlSurfaceId] = activeSurface;
            }

            var server = new StreamDeckServer(log, surface, storageManager, configManager, this,
                controlValueManager!, portOperationManager, activeBankIndex);
            streamDeckServers[surface.ControlSurfaceId] = server;
            // During a quiet rescan a server still waiting for its device logs at Debug, so
            // repeated rescans do not flood the Information log.
            log.Log(quiet && server.NeedsDevice ? LogLevel.Debug : LogLevel.Information,
                "ControlSurface '{Name}' ({Id}) started as StreamDeck.",
                surface.Name, surface.ControlSurfaceId);
            return server;
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Failed to start StreamDeck surface '{Name}' ({Id}): {Message}",
                surface.Name, surface.ControlSurfaceId, ex.Message);
            return null;
        }
    }

    // =========================================================
    // StreamDeck LAN (SDNetwork) — network-attached StreamDeck surfaces.
    // =========================================================

    /// <summary>True when the StreamDeck-LAN surface has a connected plugin with at least one attached device.</summary>
    public bool IsStreamDeckNetworkConnected(int controlSurfaceId)
    {
        return streamDeckNetworkServers.TryGetValue(controlSurfaceId, out var server) && server.IsDeviceConnected;
    }

    /// <summary>
    /// Builds a server per enabled SDNetwork surface while preserving any
    /// server whose network endpoint still matches its surface.
    /// </summary>
    /// <remarks>
    /// Computes the preserve set (current dict entries with matching
    /// host:port in the fresh <paramref name="surfaces"/>) BEFORE tearing
    /// stale ones down. Surviving instances go through
    /// <see cref="StreamDeckNetworkServer.RefreshFromSurface"/>; anything that
    /// throws falls back to dispose+rebuild with a warning.
    /// </remarks>
    private void StartStreamDeckNetworkSurfaces(
        System.Collections.Generic.IList<ControlSurface> surfaces)
    {
        var sdAll = surfaces.Where(s => s.Enabled
            && s.Transport == ControlSurfaceTransport.StreamDeckNetwork).ToList();
        // Surfaces with a UsbDeviceInstance are excluded, so their existing servers fall into the
        // stale set and are disposed.
        var sd = sdAll.Where(s => s.UsbDeviceInstance is null).ToList();

        // First pass — identify the subset to preserve by [id, host, port]
        // match against the existing dict. A surface with the same id but
        // different host/port is treated as a stale slot and torn down.
        var preserve = new System.Collections.Generic.HashSet<int>();
        foreach (var surface in sd)
        {
            if (streamDeckNetworkServers.TryGetValue(surface.ControlSurfaceId, out var existing)
                && existing.Host == surface.NetworkAddress
                && existing.Port == (surface.NetworkPort ?? 5343))
            {
                preserve.Add(surface.ControlSurfaceId);
            }
        }

        // Second pass — dispose every existing instance NOT in the preserve
        // set before refreshing any survivor.
        var staleIds = streamDeckNetworkServers.Keys
            .Where(id => !preserve.Contains(id))
            .ToList();
        // Stale servers are removed first, so a rebuilt id never overlaps with an old server still
        // in the dictionary; their disposal is not awaited.
        foreach (var id in staleIds)
        {
            var staleServer = streamDeckNetworkServers[id];
            streamDeckNetworkServers.Remove(id);
            // Fire-and-forget disposal.
            _ = Task.Run(async () => { try { await staleServer.DisposeAsync(); } catch { } });
        }

        // Third pass — for each surviving surface, either refresh in place
        // or fall back to a fresh rebuild (when refresh throws).
        foreach (var surface in sd)
        {
            if (preserve.Contains(surface.ControlSurfaceId))
            {
                try
                {
                    // Only the survivor's surface data is refreshed; the connection keeps running
                    // across the rescan.
                    streamDeckNetworkServers[surface.ControlSurfaceId].RefreshFromSurface(surface);
                    log.LogDebug(
                        "ControlSurface '{Name}' ({Id}): preserved StreamDeckNetwork session across rescan.",
                        surface.Name, surface.ControlSurfaceId);
                }
                catch (Exception refreshEx)
                {
                    log.LogWarning(refreshEx,
                        "ControlSurface '{Name}' ({Id}): refresh-in-place failed; falling back to rebuild: {Message}",
                        surface.Name, surface.ControlSurfaceId, refreshEx.Message);
                    var stale = streamDeckNetworkServers[surface.ControlSurfaceId];
                    streamDeckNetworkServers.Remove(surface.ControlSurfaceId);
                    _ = Task.Run(async () => { try { await stale.DisposeAsync(); } catch { } });
                    // If construction also fails, the id is left with no server and only an error
                    // is logged.
                    BuildAndAddServer(surface);
                }
                continue;
            }
            BuildAndAddServer(surface);
        }

        // Fourth pass — update the activeSurfaces dict so the routing layer
        // dispatches to the right bank.
        foreach (var surface in sd)
        {
            var banks = surface.Banks.OrderBy(x => x.BankIndex).ToList();
            // Rebuilt for every network surface, preserved or not, so bank and assignment edits
            // reach routing even when the session is kept.
            var activeSurface = new ActiveSurface
            {
                ControlSurfaceId = surface.ControlSurfaceId,
                Name = surface.Name,
                BankLookup = new Dictionary<int, Dictionary<MidiAddress, ControlSurfaceAssignment>>(),
                GlobalLookup = new Dictionary<MidiAddress, ControlSurfaceAssignment>(),
                BankIndices = banks.Select(x => x.BankIndex).ToList(),
                Banks = banks,
                AllAssignments = surface.Assignments.ToList(),
                LedProtocol = surface.LedProtocol,
                SysExPassthrough = false,
                SelfSyncedContinuous = true
            };

            lock (lockObject)
            {
                activeSurfaces[surface.ControlSurfaceId] = activeSurface;
            }
        }
    }

    /// <summary>
    /// Construct + register a fresh <see cref="JalneTec.RalriTia.Services.StreamDeckNetwork.StreamDeckNetworkServer"/>
    /// for the given surface slot. Companion to the loop in
    /// <see cref="StartStreamDeckNetworkSurfaces"/>; split out so the preserve-
    /// vs-rebuild decision can re-use the same construction path.
    /// </summary>
    private void BuildAndAddServer(ControlSurface surface)
    {
        try
        {
            int activeBankIndex = storageManager.ControlSurfaceActiveBanks
                .TryGetValue(surface.ControlSurfaceId, out var ab) ? ab : 0;

            // The server is registered only if construction succeeds; otherwise the slot stays
            // empty.
            var server = new JalneTec.RalriTia.Services.StreamDeckNetwork.StreamDeckNetworkServer(
                log, surface,
                storageManager, configManager, this, controlValueManager!, portOperationManager,
                activeBankIndex);
            streamDeckNetworkServers[surface.ControlSurfaceId] = server;
            log.LogInformation(
                "ControlSurface '{Name}' ({Id}) started as StreamDeckNetwork → {Host}:{Port}.",
                surface.Name, surface.ControlSurfaceId, surface.NetworkAddress,
                surface.NetworkPort ?? 5343);
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Failed to start StreamDeckNetwork surface '{Name}' ({Id}): {Message}",
                surface.Name, surface.ControlSurfaceId, ex.Message);
        }
    }

    /// <summary>
    /// Wires device-plug notifications into a USB reconcile that runs once
    /// the events have settled for <see cref="UsbSettleDelay"/>.
    /// </summary>
    private void WireUsbHotplug(JalneTec.RalriTia.BusinessObject.Interfaces.IIoManager ioManager)
    {
        // Throttled so a burst of events collapses to one rescan.
        usbDeviceListChanged
            .Throttle(UsbSettleDelay)
            .Subscribe(unit => Task.Run(ReconcileUsbDevices));
        // Every plug notification only feeds the throttled subject, so the reconcile runs on the
        // quiet period, not per event.
        ioManager.DevicePlug.Subscribe(_ => usbDeviceListChanged.OnNext(Unit.Default));
    }

    /// <summary>Reconcile the USB control surfaces against the hardware's current state.</summary>
    private async Task ReconcileUsbDevices()
    {
        // Checked before taking the lock, so a rescan already queued on the lock still runs if
        // scanning is disabled meanwhile.
        if (!scanningEnabled) return;
        // scanLock serialises reconciles so overlapping rescans cannot build duplicate servers for
        // the same surface.
        await scanLock.WaitAsync();
        try
        {
            await ReconcileUsbDevicesCore();
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Failed to reconcile USB control surfaces: {Message}", ex.Message);
        }
        finally
        {
            scanLock.Release();
        }
    }

    /// <summary>
    /// Reloads the stored surfaces, reconciles USB MIDI and StreamDeck surfaces,
    /// and schedules the check for USB devices awaiting return.
    /// </summary>
    private async Task ReconcileUsbDevicesCore()
    {
        log.LogDebug("USB device list changed - reconciling USB control surfaces");
        var surfaces = await storageManager.ListControlSurfaces();
        // USB MIDI surfaces are reconciled before StreamDeck ones; both use the same stored
        // surface list loaded once.
        await ReconcileUsbMidiSurfacesAsync(surfaces);
        await ReconcileStreamDeckSurfacesAsync(surfaces);

        // Scheduled after both reconciles so it sees usbAwaitingReturn with reattached devices
        // already removed.
        ScheduleUsbReturnCheck();
    }

    public void OnUsbStreamDeckDropped(int controlSurfaceId)
    {
        // The time is recorded before the rescan is requested so the return check can measure how
        // long the device has been gone.
        usbAwaitingReturn[controlSurfaceId] = DateTime.UtcNow;
        usbDeviceListChanged.OnNext(Unit.Default);
    }
}
