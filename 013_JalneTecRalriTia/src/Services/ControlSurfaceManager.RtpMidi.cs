using JalneTec.WelvaLio.Contract;
using System.Net;
using System.Net.Sockets;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.BusinessObject;
using Microsoft.Extensions.Logging;
using Haukcode.RtpMidi;
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace JalneTec.RalriTia.Services;

public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
{
    // ── OSC ──────────────────────────────────────────────────────────────────
    private ActiveSurface BuildOscActiveSurface(ControlSurface surface)
    {
        // When two assignments in a bank share an address, the later one overwrites the earlier.
        var bankOscLookup = new Dictionary<int, Dictionary<OscAddress, ControlSurfaceAssignment>>();
        foreach (var bank in surface.Banks)
        {
            var d = new Dictionary<OscAddress, ControlSurfaceAssignment>();
            foreach (var a in bank.Assignments)
                if (TryMakeOscAddress(a, out var addr)) d[addr] = a;
            bankOscLookup[bank.BankIndex] = d;
        }

        var globalOscLookup = new Dictionary<OscAddress, ControlSurfaceAssignment>();
        // Only assignments without a bank go in the global table. Banked ones are looked up per
        // bank index.
        foreach (var a in surface.Assignments.Where(a => a.Bank == null))
            if (TryMakeOscAddress(a, out var addr)) globalOscLookup[addr] = a;

        // Banks are sorted by index, so BankIndices and Banks keep the same order as each other.
        var orderedBanks = surface.Banks.OrderBy(b => b.BankIndex).ToList();

        return new ActiveSurface
        {
            ControlSurfaceId = surface.ControlSurfaceId,
            Name = surface.Name,
            Input = null,
            Output = null,
            BankLookup = new Dictionary<int, Dictionary<MidiAddress, ControlSurfaceAssignment>>(),
            GlobalLookup = new Dictionary<MidiAddress, ControlSurfaceAssignment>(),
            BankIndices = orderedBanks.Select(b => b.BankIndex).ToList(),
            Banks = orderedBanks,
            AllAssignments = surface.Assignments.ToList(),
            LedProtocol = surface.LedProtocol,
            OscClient = surface.OscClient,
            OscBankLookup = bankOscLookup,
            OscGlobalLookup = globalOscLookup,
            SysExPassthrough = false,
        };
    }

    private static bool TryMakeOscAddress(ControlSurfaceAssignment assignment, out OscAddress addr)
    {
        // An assignment with no binding or a blank path is left out of the OSC tables.
        if (assignment.OscBinding == null || string.IsNullOrWhiteSpace(assignment.OscBinding.AddressPath))
        {
            addr = default;
            return false;
        }
        // The arg index is part of the key, so one path with different indices maps to separate
        // assignments.
        addr = new OscAddress(assignment.OscBinding.AddressPath, assignment.OscBinding.ArgIndex);
        return true;
    }

    // ── RTP-MIDI ─────────────────────────────────────────────────────────────
    private void WireRtpMidiTraceHook()
    {
    }

    // ── RTP-MIDI initiator host-resolve helpers ──────────────────────────────
    //
    // A hostname typed by the user may not resolve in its literal form.
    // These helpers rewrite the input into a small set of plausible mDNS
    // variants so the resolver gets a candidate that matches the form the
    // peer actually advertised.

    /// <summary>
    /// Build the set of hostname variants to try (in order) when resolving an
    /// initiator surface's RtpMidiRemoteHost:
    /// <list type="bullet">
    /// <item>The trimmed input verbatim.</item>
    /// <item>An ASCII approximation, when it differs: apostrophes and backticks
    /// are dropped, other characters that are not letters, digits, dots or
    /// hyphens collapse into a single hyphen, and trailing hyphens are cut.</item>
    /// <item>That approximation + ".local", when it contains no dot.</item>
    /// </list>
    /// </summary>
    internal static List<string> BuildHostCandidates(string host)
    {
        var results = new List<string>();
        void Add(string? h)
        {
            if (string.IsNullOrWhiteSpace(h)) return;
            // Duplicates are dropped case-insensitively, so the list keeps first-seen order.
            // Example: "Bob's Mac" gives "Bob's Mac", "Bobs-Mac", "Bobs-Mac.local".
            if (!results.Contains(h, StringComparer.OrdinalIgnoreCase))
                results.Add(h);
        }

        var input = host.Trim();
        Add(input);

        var sb = new System.Text.StringBuilder(input.Length);
        bool lastWasHyphen = false;
        foreach (var ch in input)
        {
            switch (ch)
            {
                case '\'':
                case '‘':
                case '’':
                case '`':
                    continue;
            }
            if (char.IsLetterOrDigit(ch) || ch == '.' || ch == '-')
            {
                sb.Append(ch);
                lastWasHyphen = ch == '-';
            }
            else if (!lastWasHyphen && sb.Length > 0)
            {
                // A run of disallowed characters collapses to one hyphen. Nothing is appended
                // while the builder is empty, so the result never starts with a hyphen from
                // leading punctuation.
                sb.Append('-');
                lastWasHyphen = true;
            }
        }
        while (sb.Length > 0 && sb[sb.Length - 1] == '-') sb.Length--;
        // Trailing hyphens were trimmed above. The result can be empty when the input has no
        // letters, digits, dots or hyphens, and Add then skips it.
        var ascii = sb.ToString();
        // The variant is added only when it differs from the input in more than letter case.
        if (!string.Equals(ascii, input, StringComparison.OrdinalIgnoreCase))
            Add(ascii);

        // Names that already contain a dot are treated as qualified and get no ".local" form.
        if (ascii.Length > 0 && !ascii.Contains('.', StringComparison.Ordinal))
            Add(ascii + ".local");

        return results;
    }

    // ── SysEx sender ─────────────────────────────────────────────────────────
    /// <summary>
    /// Send a SysEx message body (everything after the leading F0) to the surface
    /// over whichever MIDI transport is live: USB, RTP-MIDI or Network MIDI 2.0.
    /// The USB and RTP-MIDI paths prepend the F0 start byte themselves.
    /// </summary>
    private void SendSysEx(ActiveSurface surface, byte[] sysExBody)
    {
        if (surface.Output is not null)
        {
            log.LogDebug("SysEx → USB [{Surface}]: F0 {Bytes}",
                surface.Name,
                BitConverter.ToString(sysExBody).Replace('-', ' '));
            // USB needs the complete message, so F0 is put in front of the caller's body.
            var full = new byte[sysExBody.Length + 1];
            full[0] = 0xF0;
            Buffer.BlockCopy(sysExBody, 0, full, 1, sysExBody.Length);
            // The output can be disposed during teardown. A send that races it is dropped rather
            // than thrown to the caller.
            try { surface.Output.SendRaw(full); } catch (ObjectDisposedException) { }
            return;
        }
        // The session is read into a local once, so the state check and the send use the same
        // instance.
        var rtpSession = surface.RtpSession;
        if (rtpSession is not null)
        {
            // Drop silently if the session isn't Connected yet.
            if (rtpSession.State != SessionState.Connected) return;
            log.LogDebug("SysEx → RTP-MIDI [{Surface}]: F0 {Bytes}",
                surface.Name,
                BitConverter.ToString(sysExBody).Replace('-', ' '));
            var fullBytes = new byte[sysExBody.Length + 1];
            fullBytes[0] = 0xF0;
            Buffer.BlockCopy(sysExBody, 0, fullBytes, 1, sysExBody.Length);
            // The send runs in the background so the caller never waits on the network. Failures
            // are only logged, and order between back-to-back sends is not guaranteed.
            _ = Task.Run(async () =>
            {
                try { await rtpSession.SendMidiAsync(fullBytes); }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "RTP-MIDI SendSysEx failed on surface '{Name}': {Message}",
                        surface.Name, ex.Message);
                }
            });
            return;
        }
        // This path receives the body without an F0 byte. Transports are tried in order USB,
        // RTP-MIDI, NM2, and the first one present wins. With none present, nothing is sent.
        if (surface.NetworkMidi2Session is not null)
        {
            log.LogDebug("SysEx → NM2 [{Surface}]: F0 {Bytes}",
                surface.Name,
                BitConverter.ToString(sysExBody).Replace('-', ' '));
            SendSysEx7OverNetworkMidi2(surface, sysExBody);
        }
    }

    /// <summary>
    /// Connection state of an active RTP-MIDI surface: whether its session is
    /// connected and the remote's name. Null when the surface isn't active or
    /// has no RTP-MIDI session.
    /// </summary>
    public (bool Connected, string RemoteName)? GetRtpMidiStatus(int controlSurfaceId)
    {
        // The surface table is shared with rescans and session callbacks, so it is read under the
        // lock.
        lock (lockObject)
        {
            if (!activeSurfaces.TryGetValue(controlSurfaceId, out var surface)) return null;
            if (surface.RtpSession == null) return null;
            return (surface.RtpSession.State == SessionState.Connected, surface.RtpSession.RemoteName);
        }
    }

    // ── RTP-MIDI surface startup ─────────────────────────────────────────────
    /// <summary>
    /// Start every enabled RTP-MIDI surface. Surfaces whose live session was
    /// preserved across the rescan get their lookup tables refreshed and are
    /// re-registered as-is; the rest get a fresh session.
    /// </summary>
    private Task StartRtpMidiSurfacesAsync(
        IEnumerable<ControlSurface> surfaces,
        Dictionary<int, ActiveSurface> preservedRtpSurfaces)
    {
        // A preserved session is reused before any new one is built. Otherwise the live connection
        // would be dropped.
        foreach (var surface in surfaces.Where(s => s.Enabled && s.Transport == ControlSurfaceTransport.RtpMidi))
        {
            try
            {
                if (preservedRtpSurfaces.TryGetValue(surface.ControlSurfaceId, out var preserved))
                {
                    RefreshPreservedRtpMidiSurface(preserved, surface);
                    // The preserved object itself is registered, so its existing subscriptions and
                    // the reference check in the state handler keep pointing at the registered
                    // entry.
                    lock (lockObject) { activeSurfaces[surface.ControlSurfaceId] = preserved; }
                    log.LogDebug("ControlSurface '{Name}' ({Id}): preserved RTP-MIDI session across rescan.",
                        surface.Name, surface.ControlSurfaceId);
                    continue;
                }
                StartRtpMidiSurface(surface);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "ControlSurface '{Name}' ({Id}): failed to start RTP-MIDI session: {Message}",
                    surface.Name, surface.ControlSurfaceId, ex.Message);
            }
        }
        return Task.CompletedTask;
    }

    /// <summary>
    /// Snapshot the config used by an existing RTP-MIDI session so a rescan
    /// can decide whether a fresh config still matches. The session-name
    /// fallback mirrors what <see cref="StartRtpMidiSurface"/> does when
    /// constructing the session.
    /// </summary>
    private static RtpMidiConfigKey BuildRtpConfigKey(ControlSurface surface)
    {
        // This fallback must stay the same as the one in StartRtpMidiSurface. Otherwise a surface
        // with a blank session name would never match its own key and would never be preserved.
        var resolvedSessionName = string.IsNullOrWhiteSpace(surface.RtpMidiSessionName)
            ? surface.Name
            : surface.RtpMidiSessionName;
        return new RtpMidiConfigKey(
            surface.RtpMidiMode,
            resolvedSessionName,
            surface.RtpMidiPort,
            surface.RtpMidiRemoteHost,
            surface.RtpMidiRemotePort);
    }

    /// <summary>
    /// Pick the previously-active RTP-MIDI surfaces whose live session is
    /// still compatible with the matching incoming <see cref="ControlSurface"/>
    /// row — i.e. enabled, transport is still RTP-MIDI, was previously
    /// running an RTP-MIDI session, and the config key matches.
    /// Returned dictionary is keyed by surface id; matched entries are
    /// transferred to <see cref="activeSurfaces"/> as-is and their fresh
    /// config gets applied via <see cref="RefreshPreservedRtpMidiSurface"/>
    /// without touching the underlying session.
    /// </summary>
    private Dictionary<int, ActiveSurface> SelectPreservableRtpMidiSurfaces(
        IEnumerable<ActiveSurface> previouslyActive,
        IEnumerable<ControlSurface> incomingSurfaces)
    {
        var preserved = new Dictionary<int, ActiveSurface>();
        // ToDictionary throws if two previously active surfaces share an id.
        var prevById = previouslyActive.ToDictionary(a => a.ControlSurfaceId);
        foreach (var surface in incomingSurfaces)
        {
            if (!surface.Enabled) continue;
            if (surface.Transport != ControlSurfaceTransport.RtpMidi) continue;
            if (!prevById.TryGetValue(surface.ControlSurfaceId, out var prev)) continue;
            // Only surfaces that already ran an RTP-MIDI session with a recorded config qualify.
            if (prev.RtpSession == null || prev.RtpConfig == null) continue;
            // Config keys are compared by value. A change to mode, resolved session name, port,
            // remote host or remote port fails the match, and the surface gets a fresh session
            // instead.
            if (prev.RtpConfig != BuildRtpConfigKey(surface)) continue;
            preserved[surface.ControlSurfaceId] = prev;
        }
        return preserved;
    }

    /// <summary>
    /// Refresh the per-row fields on a preserved Active surface with the
    /// new <see cref="ControlSurface"/>'s bank/global lookup tables.
    /// Leaves <see cref="ActiveSurface.RtpSession"/>,
    /// <see cref="ActiveSurface.RtpMidiSubscription"/>,
    /// <see cref="ActiveSurface.RtpStateSubscription"/>,
    /// <see cref="ActiveSurface.RtpSessionCts"/>, and <see cref="ActiveSurface.RtpConfig"/>
    /// untouched — that's the entire point of preserving the session.
    /// </summary>
    private static void RefreshPreservedRtpMidiSurface(ActiveSurface preserved, ControlSurface surface)
    {
        // New dictionaries are built and then assigned whole, rather than the existing tables
        // being edited in place.
        var bankLookup = new Dictionary<int, Dictionary<MidiAddress, ControlSurfaceAssignment>>();
        foreach (var bank in surface.Banks)
        {
            var d = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
            foreach (var a in bank.Assignments)
                if (TryMakeAddress(a, out var addr)) d[addr] = a;
            bankLookup[bank.BankIndex] = d;
        }

        var globalLookup = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
        foreach (var a in surface.Assignments.Where(a => a.Bank == null))
            if (TryMakeAddress(a, out var addr)) globalLookup[addr] = a;

        var orderedBanks = surface.Banks.OrderBy(b => b.BankIndex).ToList();

        preserved.BankLookup = bankLookup;
        preserved.GlobalLookup = globalLookup;
        preserved.BankIndices = orderedBanks.Select(b => b.BankIndex).ToList();
        preserved.Banks = orderedBanks;
        preserved.AllAssignments = surface.Assignments.ToList();
        preserved.LedProtocol = surface.LedProtocol;
        // Clear the per-surface flash and takeover caches so stale state from
        // the previous configuration isn't carried over.
        preserved.PressFlashSlots.Clear();
        preserved.TakeoverStates.Clear();
    }

    /// <summary>
    /// Build a live <see cref="RtpMidiSession"/> for an enabled
    /// <see cref="ControlSurfaceTransport.RtpMidi"/> surface and start its
    /// listen loop + mDNS advertisement. Initiator mode instead kicks off a
    /// connect loop to whatever remote the user configured.
    /// </summary>
    private void StartRtpMidiSurface(ControlSurface surface)
    {
        // Bank lookup structure identical to the other MIDI transports.
        var bankLookup = new Dictionary<int, Dictionary<MidiAddress, ControlSurfaceAssignment>>();
        foreach (var bank in surface.Banks)
        {
            var d = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
            foreach (var a in bank.Assignments)
                if (TryMakeAddress(a, out var addr)) d[addr] = a;
            bankLookup[bank.BankIndex] = d;
        }

        var globalLookup = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
        foreach (var a in surface.Assignments.Where(a => a.Bank == null))
            if (TryMakeAddress(a, out var addr)) globalLookup[addr] = a;

        var orderedBanks = surface.Banks.OrderBy(b => b.BankIndex).ToList();

        var resolvedSessionName = string.IsNullOrWhiteSpace(surface.RtpMidiSessionName)
            ? surface.Name
            : surface.RtpMidiSessionName;

        // The session name falls back to the surface name, the same rule BuildRtpConfigKey uses.
        var session = new RtpMidiSession(resolvedSessionName);

        var active = new ActiveSurface
        {
            ControlSurfaceId   = surface.ControlSurfaceId,
            Name               = surface.Name,
            Input              = null, // USB MIDI device — RTP path skips this
            Output             = null,
            BankLookup         = bankLookup,
            GlobalLookup       = globalLookup,
            BankIndices        = orderedBanks.Select(b => b.BankIndex).ToList(),
            Banks              = orderedBanks,
            AllAssignments     = surface.Assignments.ToList(),
            LedProtocol        = surface.LedProtocol,
            SysExPassthrough   = false,
            RtpSession         = session,
            RtpConfig          = BuildRtpConfigKey(surface),
        };

        // Inbound dispatch — each received MIDI message is fed into the
        // per-surface pipeline.
        active.RtpMidiSubscription = session.MidiReceived.Subscribe(bytes =>
        {
            // Exceptions are caught per message, so one bad message cannot end the inbound
            // subscription.
            try { OnRtpMidiBytesReceived(active, bytes); }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Surface '{Name}' RTP-MIDI dispatch failed: {Message}",
                    active.Name, ex.Message);
            }
        });

        // Connection-state change → log + broadcast; on Connected, probe the
        // bridge and repaint the surface. Changes that neither enter nor leave
        // the Connected state carry no information and are skipped.
        bool rtpWasConnected = false;
        active.RtpStateSubscription = session.StateChanges.Subscribe(state =>
        {
            var connected = state == SessionState.Connected;
            // The previous flag is swapped out before the filter, so the next event always
            // compares against this one. A change that is neither into nor out of Connected, such
            // as one non-connected state to another, returns here without logging or broadcasting.
            var wasConnected = rtpWasConnected;
            rtpWasConnected = connected;
            if (!connected && !wasConnected) return;

            log.LogInformation(
                "ControlSurface '{Name}' ({Id}) RTP-MIDI {Mode} session → {State} " +
                "(remote='{Remote}', port={Port}, remoteTarget='{RemoteTarget}:{RemotePort}')",
                active.Name, active.ControlSurfaceId, surface.RtpMidiMode, state,
                session.RemoteName,
                surface.RtpMidiPort ?? DefaultRtpMidiPort,
                surface.RtpMidiRemoteHost ?? "-",
                surface.RtpMidiRemotePort ?? 0);
            // The broadcast fires both on entering and on leaving Connected.
            BroadcastConnectionStateAsync(active.ControlSurfaceId, connected, session.RemoteName);
            if (state == SessionState.Connected)
            {
                // Probe the remote for sysEx-bridge mode.
                active.SysExPassthrough = false;
                // The probe goes out, and passthrough is reset, before the registration check. A
                // surface that has been superseded still gets probed.
                SendSysEx(active, new byte[] { 0x7D, 0x01, 0x00, 0xF7 });
                log.LogDebug("Surface '{Name}' RTP-MIDI bridge probe sent (remote='{Remote}').",
                    active.Name, session.RemoteName);

                // Only repaint if this surface is still the registered one.
                bool stillActive;
                // A rescan can replace this surface's entry with a different ActiveSurface. The
                // reference check keeps an old session's state events from seeding or repainting
                // on behalf of the surface that replaced it.
                lock (lockObject)
                    stillActive = activeSurfaces.TryGetValue(active.ControlSurfaceId, out var still)
                                 && ReferenceEquals(still, active);
                if (!stillActive) return;
                // On reconnect, seeding publishes the seeded values.
                SeedTakeoverStatesForSurface(active);
                var activeBank = GetActiveBankIndex(active);
                _ = QueryCacheAndRepaintAsync(active, activeBank);
            }
        });

        // Cancelling this token stops the session's reconnect loops.
        var cts = new CancellationTokenSource();
        // Stored on the surface so teardown can cancel whichever loop is started below.
        active.RtpSessionCts = cts;

        // With no port configured, 5004 is used for both listening and the mDNS advertisement.
        var port = surface.RtpMidiPort ?? DefaultRtpMidiPort;

        if (surface.RtpMidiMode == ControlSurfaceRtpMidiMode.Listener)
        {
            // Listen + mDNS advertise on the configured port (default 5004),
            // under the session name.
            _ = Task.Run(async () =>
            {
                try { await session.ListenWithReconnectAsync(port, RtpMidiReconnectDelay, cts.Token); }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "ControlSurface '{Name}' ({Id}): RTP-MIDI listen loop exited: {Message}",
                        active.Name, active.ControlSurfaceId, ex.Message);
                }
            });

            // An advertise failure is logged only. The listen loop keeps running either way.
            try { mdnsService.AdvertiseMidi(resolvedSessionName, (ushort)port); }
            catch (Exception ex)
            {
                log.LogWarning(ex, "ControlSurface '{Name}' ({Id}): mDNS advertise failed: {Message}",
                    active.Name, active.ControlSurfaceId, ex.Message);
            }

            log.LogInformation("ControlSurface '{Name}' ({Id}) RTP-MIDI listener on port {Port} (session '{Session}').",
                active.Name, active.ControlSurfaceId, port, resolvedSessionName);
        }
        else
        {
            var remoteHost = surface.RtpMidiRemoteHost;
            if (string.IsNullOrWhiteSpace(remoteHost))
            {
                log.LogInformation("ControlSurface '{Name}' ({Id}) RTP-MIDI initiator has no remote host configured - dormant.",
                    active.Name, active.ControlSurfaceId);
                // With no remote host, the session is disposed and the method returns before
                // registering. No entry is added to the table and no initial seed runs.
                _ = session.DisposeAsync().AsTask(); // fire-and-forget cleanup
                return;
            }
            var remotePort = surface.RtpMidiRemotePort ?? DefaultRtpMidiPort;
            _ = Task.Run(async () =>
            {
                // Try each host candidate in turn, preferring an IPv4 address.
                System.Net.IPEndPoint? endpoint = null;
                // Candidates are tried in order, and the first one that yields an address wins.
                var candidates = BuildHostCandidates(remoteHost);
                Exception? lastDnsError = null;
                foreach (var candidate in candidates)
                {
                    try
                    {
                        var addrs = await System.Net.Dns.GetHostAddressesAsync(candidate, cts.Token);
                        // An IPv4 address is used if one exists, otherwise the first address of
                        // any family.
                        var ipv4 = addrs.FirstOrDefault(a =>
                            a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                            ?? addrs.FirstOrDefault();
                        if (ipv4 == null)
                        {
                            // Resolved but no usable address. Move on to next candidate.
                            continue;
                        }
                        // The resolution is logged only when a rewritten variant succeeded, not
                        // the host as typed.
                        if (!string.Equals(candidate, remoteHost, System.StringComparison.OrdinalIgnoreCase))
                        {
                            log.LogInformation(
                                "ControlSurface '{Name}' ({Id}): RTP-MIDI remote '{Host}' resolved via '{Candidate}' → {Ip}.",
                                active.Name, active.ControlSurfaceId, remoteHost, candidate, ipv4);
                        }
                        endpoint = new System.Net.IPEndPoint(ipv4, remotePort);
                        break;
                    }
                    catch (OperationCanceledException)
                    {
                        // Cancellation abandons the whole resolve attempt without logging.
                        return;
                    }
                    catch (Exception ex)
                    {
                        // Only the last failure is kept, and it is reported once after every
                        // candidate has failed.
                        lastDnsError = ex;
                        // Try next candidate.
                    }
                }

                // The connect loop never starts without an endpoint. A failed resolve is not
                // retried here.
                if (endpoint == null)
                {
                    if (lastDnsError != null)
                    {
                        log.LogWarning(lastDnsError,
                            "ControlSurface '{Name}' ({Id}): RTP-MIDI remote '{Host}' DNS failed (tried {Count} variant(s)): {Message}",
                            active.Name, active.ControlSurfaceId, remoteHost, candidates.Count, lastDnsError.Message);
                    }
                    else
                    {
                        log.LogWarning(
                            "ControlSurface '{Name}' ({Id}): RTP-MIDI remote '{Host}' did not resolve.",
                            active.Name, active.ControlSurfaceId, remoteHost);
                    }
                    return;
                }
                // Resolution happens once, before the loop. Reconnects reuse this endpoint.
                try { await session.ConnectWithReconnectAsync(endpoint, RtpMidiReconnectDelay, cts.Token); }
                catch (OperationCanceledException) { }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "ControlSurface '{Name}' ({Id}): RTP-MIDI connect loop exited: {Message}",
                        active.Name, active.ControlSurfaceId, ex.Message);
                }
            });

            log.LogInformation("ControlSurface '{Name}' ({Id}) RTP-MIDI initiator → {Host}:{Port} (session '{Session}').",
                active.Name, active.ControlSurfaceId, remoteHost, remotePort, resolvedSessionName);
        }

        // The surface is registered after its loops are launched. A Connected event that arrives
        // before this line fails the registration check and skips the repaint.
        lock (lockObject) { activeSurfaces[surface.ControlSurfaceId] = active; }

        // Initial takeover-state seed from the engine's current values.
        SeedTakeoverStatesForSurface(active);
    }
}
