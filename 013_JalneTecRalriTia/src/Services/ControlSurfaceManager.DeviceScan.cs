#nullable enable

using System.Reactive;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Haukcode.MidiDevice;
using Microsoft.Extensions.Logging;
using JalneTec.RalriTia.BusinessLogic.ControlSurfaces;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
namespace JalneTec.RalriTia.Services;

/// <summary>
/// Owns the lifetime and runtime state of every enabled control surface.
/// On every scan it opens MIDI hardware ports, starts rtpMIDI / NetworkMIDI 2.0 sessions,
/// OSC, Stream Deck and KeyDigital surfaces, and pushes the initial LED state.
/// </summary>
public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
{
    private async Task ScanDevicesCore()
    {
        log.LogInformation("Scanning control surfaces");

        // Pending hold timers belong to surface instances that are about to be replaced, so they
        // are cancelled before the rebuild starts.
        midiHoldTracker.CancelAll();
        oscHoldTracker.CancelAll();

        try
        {
            // Ports whose names mark them as this satellite's own are left out of both lists, so
            // no surface can bind to them.
            var allInputs = Haukcode.MidiDevice.MidiDeviceManager.GetInputDevices()
                .Where(d => !IsIgnoredMidiPortName(d.Name)).ToList();
            var allOutputs = Haukcode.MidiDevice.MidiDeviceManager.GetOutputDevices()
                .Where(d => !IsIgnoredMidiPortName(d.Name)).ToList();

            foreach (var dev in allInputs)
            {
                log.LogInformation("Midi INPUT  Name='{Name}'", dev.Name);
            }
            foreach (var dev in allOutputs)
            {
                log.LogInformation("Midi OUTPUT Name='{Name}'", dev.Name);
            }

            // The lists and sets below are taken before activeSurfaces is cleared; the connection
            // diff and the Test Mode restore compare against them after the rebuild.
            var previouslyActive = activeSurfaces.Values.ToList();
            // A surface counts as MIDI-connected only when it held an input port, so network-only
            // or dormant surfaces never appear here.
            var midiConnectedBefore = previouslyActive
                .Where(s => s.Input != null)
                .Select(s => s.ControlSurfaceId)
                .ToHashSet();
            var testModeBefore = previouslyActive
                .Where(s => s.TestMode)
                .Select(s => s.ControlSurfaceId)
                .ToHashSet();

            var surfaces = await storageManager.ListControlSurfaces();
            // On a satellite, surfaces whose master name matches the shared constant (compared
            // case-insensitively) are not started locally.
            if (configManager.RunsAsSatellite)
            {
                surfaces = surfaces
                    .Where(s => !string.Equals(s.MasterControlSurfaceName, CommonConstants.MASTER_SURFACE_NAME,
                        StringComparison.OrdinalIgnoreCase))
                    .ToList();
            }

            // rtpMIDI / NetworkMIDI2 sessions that can be preserved are not torn down across scans.
            var preservedRtpMidiSurfaces = SelectPreservableRtpMidiSurfaces(previouslyActive, surfaces);
            var preservedNm2Surfaces = SelectPreservableNetworkMidi2Surfaces(previouslyActive, surfaces);

            // Clearing here lets the surfaces be rebuilt from scratch; the old instances survive
            // only in previouslyActive, which the close loop, takeover carry-over and Test Mode
            // restore below read from.
            activeSurfaces.Clear();

            foreach (var previous in previouslyActive)
            {
                // A surface whose network session is preserved keeps its whole entry, so its USB
                // ports are not closed either; every other previous surface has its ports and
                // sessions released before the new ones open.
                if (!preservedRtpMidiSurfaces.ContainsKey(previous.ControlSurfaceId) &&
                    !preservedNm2Surfaces.ContainsKey(previous.ControlSurfaceId))
                {
                    CloseUsbMidiPorts(previous);

                    // Stop the rtpMIDI/NetworkMIDI2 sessions of surfaces that are not preserved.
                    if (previous.RtpSession != null || previous.RtpSessionCts != null)
                    {
                        RefreshRtpMidiSessionAsync(previous);
                    }
                    if (previous.NetworkMidi2Session != null || previous.NetworkMidi2SessionCts != null)
                    {
                        RefreshNetworkMidi2SessionAsync(previous);
                    }
                }
            }

            // ---- MIDI ----
            var midiBindings = ResolveMidiBindings(surfaces, allInputs, logDormant: true);

            foreach (var surface in surfaces.Where(s => s.Enabled && s.Transport == ControlSurfaceTransport.Midi))
            {
                if (!midiBindings.TryGetValue(surface.ControlSurfaceId, out var deviceInfo))
                {
                    continue;
                }

                var active = OpenMidiSurface(surface, deviceInfo, allOutputs);
                if (active != null)
                {
                    // Carry forward the takeover states of the previous instance of this surface.
                    var previous = previouslyActive.FirstOrDefault(s =>
                        s.ControlSurfaceId == surface.ControlSurfaceId &&
                        string.Equals(s.Input?.Name, surface.MidiPortName, StringComparison.OrdinalIgnoreCase));
                    if (previous != null)
                    {
                        // TakeoverStates is written under lockObject, so this copy stays
                        // consistent with other code that takes the same lock.
                        lock (lockObject)
                        {
                            foreach (var (key, state) in previous.TakeoverStates)
                            {
                                active.TakeoverStates[key] = state;
                            }
                        }
                    }

                    activeSurfaces[surface.ControlSurfaceId] = active;

                    // Seeding runs after the carried-over states are copied, so it starts from the
                    // previous values.
                    SeedTakeoverStatesForSurface(active);
                }
            }

            // ---- rtpMIDI ----
            await StartRtpMidiSurfacesAsync(surfaces, preservedRtpMidiSurfaces);

            // ---- NetworkMIDI 2.0 ----
            await StartNetworkMidi2SurfacesAsync(surfaces, preservedNm2Surfaces);

            // ---- OSC ----
            StartOscSurfaces(surfaces);

            // ---- Stream Deck ----
            await StartStreamDeckSurfacesAsync(surfaces);
            StartStreamDeckNetworkSurfaces(surfaces);

            // ---- KeyDigital command-line range surfaces ----
            StartKeyDigitalSurfaces(surfaces);

            // ---- Initial LED sync ----
            // Push the current bank's LED state to all hardware that reports it, so the surface
            // reflects the actual active bank.
            foreach (var activeSurface in activeSurfaces.Values)
            {
                // For Akai-protocol surfaces, discover the firmware program first so the
                // right SysEx format is used from the very first LED update.
                if (activeSurface.LedProtocol == ControlSurfaceLedProtocol.Akai && activeSurface.Output != null && activeSurface.AkaiProgramCache == null)
                {
                    await QueryAkaiProgram1BlobAsync(activeSurface);
                }

                int activeBankIndex = GetActiveBankIndex(activeSurface);
                // The full repaint pushes every LED, because the hardware state is unknown after
                // the ports were reopened.
                SendFullSurfaceLedFeedback(activeSurface, activeBankIndex);
            }

            // ---- Restore Test Mode ----
            // ActiveSurface objects are replaced wholesale above, so Test Mode (plain runtime state)
            // has to be carried over separately from the surfaces that had it enabled.
            foreach (var surfaceId in testModeBefore)
            {
                if (activeSurfaces.TryGetValue(surfaceId, out var recreated))
                {
                    recreated.TestMode = true;
                }
            }

            // ---- Satellite-state diff ----
            // Broadcast transitions only (a surface that just became active, or just lost its MIDI port).
            foreach (var surface in surfaces.Where(s => s.Enabled && s.Transport == ControlSurfaceTransport.Midi))
            {
                // A surface counts as connected now only when it has an entry and that entry holds
                // an input port.
                var nowActive = activeSurfaces.TryGetValue(surface.ControlSurfaceId, out var a) && a.Input != null;
                var wasActive = midiConnectedBefore.Contains(surface.ControlSurfaceId);
                if (nowActive != wasActive)
                {
                    // The broadcast is fire-and-forget, so a slow broadcast does not hold up the
                    // scan.
                    _ = BroadcastConnectionStateAsync(surface.ControlSurfaceId, connected: nowActive, remoteName: null);
                }
            }
        }
        catch (Exception e)
        {
            log.LogError(e, "Failed to scan control surfaces: {Message}", e.Message);
        }
    }

    /// <summary>
    /// Selects, for every enabled MIDI surface with a port name, the connected input port whose
    /// name matches (case-insensitive). Surfaces that match nothing are left out - they're dormant
    /// until their port shows up. When several surfaces bind to the same port, the one with the
    /// highest id wins and the others are shadowed.
    /// </summary>
    private Dictionary<int, MidiInputDeviceInfo> ResolveMidiBindings(
        IList<ControlSurface> surfaces, IList<MidiInputDeviceInfo> allInputs, bool logDormant)
    {
        var candidates = new List<(ControlSurface Surface, MidiInputDeviceInfo Device)>();
        foreach (var surface in surfaces.Where(s => s.Enabled && s.Transport == ControlSurfaceTransport.Midi))
        {
            if (string.IsNullOrWhiteSpace(surface.MidiPortName))
            {
                if (logDormant)
                {
                    log.LogInformation("ControlSurface '{Name}' ({Id}) has no MidiPortName - dormant (web-only).",
                        surface.Name, surface.ControlSurfaceId);
                }
                continue;
            }

            var device = allInputs.FirstOrDefault(d => string.Equals(d.Name, surface.MidiPortName, StringComparison.OrdinalIgnoreCase));
            if (device == null)
            {
                if (logDormant)
                {
                    log.LogInformation("ControlSurface '{Name}' ({Id}) binds to port '{PortName}' which is not currently connected - dormant.",
                        surface.Name, surface.ControlSurfaceId, surface.MidiPortName);
                }
            }
            else
            {
                candidates.Add((surface, device));
            }
        }

        var result = new Dictionary<int, MidiInputDeviceInfo>();
        // Grouping uses the lower-cased port name, the same case-insensitive rule the name match
        // uses, so "Port A" and "port a" count as one port and only one surface can own it.
        foreach (var group in candidates.GroupBy(c => c.Device.Name.ToLowerInvariant()))
        {
            // The highest ControlSurfaceId wins a shared port. For example, surfaces 3, 7 and 5 on
            // one port leave only 7 bound, and 3 and 5 are logged as shadowed.
            var winner = group.OrderByDescending(c => c.Surface.ControlSurfaceId).First();
            result[winner.Surface.ControlSurfaceId] = winner.Device;
            if (logDormant)
            {
                foreach (var loser in group.Where(c => c.Surface.ControlSurfaceId != winner.Surface.ControlSurfaceId))
                {
                    log.LogInformation("ControlSurface '{Name}' ({Id}) is SHADOWED on port '{PortName}' - active surface is '{Winner}' ({WinnerId}).",
                        loser.Surface.Name, loser.Surface.ControlSurfaceId, winner.Device.Name, winner.Surface.Name, winner.Surface.ControlSurfaceId);
                }
            }
        }
        return result;
    }

    /// <summary>
    /// Returns null when the input port cannot be opened; a missing or failed output only disables
    /// LED feedback.
    /// </summary>
    private ActiveSurface? OpenMidiSurface(ControlSurface surface, MidiInputDeviceInfo deviceInfo, IList<MidiOutputDeviceInfo> allOutputs)
    {
        var bankLookup = new Dictionary<int, Dictionary<MidiAddress, ControlSurfaceAssignment>>();
        foreach (var bank in surface.Banks)
        {
            var bankMap = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
            foreach (var a in bank.Assignments)
            {
                if (TryMakeAddress(a, out var addr))
                {
                    // For assignments in the same bank that share channel, type and number, the
                    // later one in the list replaces the earlier one.
                    bankMap[addr] = a; // last wins if duplicate
                }
            }
            bankLookup[bank.BankIndex] = bankMap;
        }

        var globalLookup = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
        // Only assignments with no bank go into the global lookup; assignments without a MIDI
        // binding are skipped here and in the banks.
        foreach (var a in surface.Assignments.Where(a => a.Bank == null))
        {
            if (TryMakeAddress(a, out var addr))
            {
                globalLookup[addr] = a;
            }
        }

        // Open MIDI output for LED feedback (global matcher - see ControlSurfaceIdentity).
        MidiOutputDevice? output = null;
        var outputDevice = ControlSurfaceIdentity.SelectBestMidiOutputInfo(
            surface, allOutputs, d => d.Name, logContext: $"ControlSurface '{surface.Name}' ({surface.ControlSurfaceId})");
        log.LogDebug("ControlSurface '{Name}' ({Id}): LedProtocol={Protocol}, looking for output port matching '{PortName}' among [{Ports}].",
            surface.Name, surface.ControlSurfaceId, surface.LedProtocol, surface.MidiPortName, string.Join(", ", allOutputs.Select(d => d.Name)));
        if (outputDevice != null)
        {
            try
            {
                output = MidiOutputDevice.Open(outputDevice);
                log.LogInformation("ControlSurface '{Name}' ({Id}): opened MIDI output '{PortName}' for LED feedback.", surface.Name, surface.ControlSurfaceId, surface.MidiPortName);
            }
            catch (Exception e)
            {
                log.LogWarning(e, "ControlSurface '{Name}' ({Id}): failed to open MIDI output '{PortName}': {Message}", surface.Name, surface.ControlSurfaceId, surface.MidiPortName, e.Message);
            }
        }
        else
        {
            log.LogDebug("ControlSurface '{Name}' ({Id}): no matching MIDI output port found - LED feedback disabled.", surface.Name, surface.ControlSurfaceId);
        }

        // Banks are ordered by BankIndex, so BankIndices and Banks are ascending whatever order
        // storage returns them in.
        var banks = surface.Banks.OrderBy(b => b.BankIndex).ToList();

        MidiInputDevice input;
        try
        {
            // The input is opened after the output; when it fails, the output that was already
            // opened is disposed, so no port is left open for a surface that was never registered.
            input = MidiInputDevice.Open(deviceInfo);
        }
        catch (Exception e)
        {
            log.LogWarning(e, "ControlSurface '{Name}' ({Id}): failed to open MIDI input '{PortName}': {Message}", surface.Name, surface.ControlSurfaceId, surface.MidiPortName, e.Message);
            output?.Dispose();
            return null;
        }

        var active = new ActiveSurface
        {
            ControlSurfaceId = surface.ControlSurfaceId,
            Name = surface.Name,
            Input = input,
            MidiInputId = deviceInfo.Id,
            Output = output,
            BankLookup = bankLookup,
            GlobalLookup = globalLookup,
            BankIndices = banks.Select(b => b.BankIndex).ToList(),
            Banks = banks,
            AllAssignments = surface.Assignments.ToList(),
            LedProtocol = surface.LedProtocol,
            SysExPassthrough = surface.SysExPassthrough
        };

        // The subscription is kept on the surface so CloseUsbMidiPorts can stop message delivery
        // before the port is disposed.
        active.MidiSubscription = input.Messages.Subscribe(msg => OnMidiMessage(active, msg));

        // Report ports that go away without being closed by us (e.g. the device was unplugged).
        input.Disconnected.Subscribe(_ => OnMidiPortDisconnected(active, "input"));
        if (output != null)
        {
            output.Disconnected.Subscribe(_ => OnMidiPortDisconnected(active, "output"));
        }

        log.LogInformation("ControlSurface '{Name}' ({Id}) bound to MIDI port '{PortName}' - {BankCount} bank(s), {GlobalCount} global assignment(s).",
            surface.Name, surface.ControlSurfaceId, surface.MidiPortName, bankLookup.Count, globalLookup.Count);
        return active;
    }

    private void OnMidiPortDisconnected(ActiveSurface surface, string direction)
    {
        log.LogInformation("ControlSurface '{Name}' ({Id}): MIDI {Direction} port '{PortName}' reported disconnected.",
            surface.Name, surface.ControlSurfaceId, direction, surface.Input?.Name);

        // Signal a device list change.
        usbDeviceListChanged.OnNext(Unit.Default);
    }

    /// <summary>True when the surface's bound MIDI input or output handle reports that it is disconnected.</summary>
    private static bool IsMidiPortDisconnected(ActiveSurface surface)
        => (surface.Input?.IsDisconnected ?? false) || (surface.Output?.IsDisconnected ?? false);

    /// <summary>Close and dispose the USB MIDI input+output on a background thread, after cancelling
    /// the input message subscription.</summary>
    private static void CloseUsbMidiPorts(ActiveSurface surface)
    {
        if (surface.Input != null)
        {
            // The subscription is disposed before the input so no message is handled for a surface
            // that is being closed.
            try { surface.MidiSubscription?.Dispose(); } catch { }
            var input = surface.Input;
            // Disposal runs on a background thread and its errors are swallowed, so a port that
            // hangs or throws on close cannot block or break a rescan.
            _ = Task.Run(() => { try { input.Dispose(); } catch { } });
        }
        if (surface.Output != null)
        {
            var output = surface.Output;
            _ = Task.Run(() => { try { output.Dispose(); } catch { } });
        }
    }
    // ============================================================
    // Helpers
    // ============================================================

    private static bool TryMakeAddress(ControlSurfaceAssignment assignment, out MidiAddress addr)
    {
        // An assignment without a MIDI binding has no address and is left out of both lookups.
        if (assignment.MidiBinding == null)
        {
            addr = default;
            return false;
        }
        addr = new MidiAddress(
            assignment.MidiBinding.Channel,
            assignment.MidiBinding.MessageType,
            assignment.MidiBinding.Number);
        return true;
    }
}
