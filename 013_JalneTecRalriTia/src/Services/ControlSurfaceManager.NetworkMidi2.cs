using System.Net;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.WelvaLio.Contract;
using SolmeTor.CoreOSC;
using Microsoft.Extensions.Logging;
using Haukcode.Network;
using Haukcode.NetworkMidi2;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Services;

public partial class ControlSurfaceManager : IControlSurfaceManager, IAsyncDisposable
{
    // -------------------------------------------------------------------------
    // Lifecycle
    // -------------------------------------------------------------------------

    /// <summary>
    /// Builds a Network MIDI 2 protocol session (RTP-MIDI) for the surface. Network MIDI 2
    /// uses Universal MIDI Packets (UMP, 32-bit words) rather than the 3-byte status/data
    /// stream, so no MIDI input/output device is opened.
    ///
    /// Mode determines whether we listen for a connection (Bridge) or initiate one to a
    /// known host (Initiator). Both modes share the same NM2 wire format and identical
    /// UMP dispatch — only the handshake direction differs.
    /// </summary>
    private void StartNetworkMidi2Surface(ControlSurface surface)
    {
        var bankLookup = new Dictionary<int, Dictionary<MidiAddress, ControlSurfaceAssignment>>();
        foreach (var bank in surface.Banks)
        {
            var map = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
            foreach (var a in bank.Assignments)
            {
                if (TryMakeAddress(a, out var addr)) map[addr] = a;
            }
            bankLookup[bank.BankIndex] = map;
        }
        var globalLookup = new Dictionary<MidiAddress, ControlSurfaceAssignment>();
        foreach (var a in surface.Assignments.Where(a => a.Bank == null))
        {
            if (TryMakeAddress(a, out var addr)) globalLookup[addr] = a;
        }
        var bankIndices = surface.Banks.OrderBy(b => b.BankIndex).ToList();

        // Fall back to surface.Name when NetworkMidi2SessionName is empty so the session
        // still has a human-readable name.
        var sessionName = string.IsNullOrWhiteSpace(surface.NetworkMidi2SessionName)
            ? surface.Name
            : surface.NetworkMidi2SessionName;

        var session = new Haukcode.NetworkMidi2.NetworkMidi2Session(sessionName);
        var active = new ActiveSurface
        {
            ControlSurfaceId = surface.ControlSurfaceId,
            Name = surface.Name,
            Input = null,
            Output = null,
            BankLookup = bankLookup,
            GlobalLookup = globalLookup,
            BankIndices = bankIndices.Select(b => b.BankIndex).ToList(),
            Banks = bankIndices,
            AllAssignments = surface.Assignments.ToList(),
            LedProtocol = surface.LedProtocol,
            SysExPassthrough = false,
            NetworkMidi2Session = session,
            NetworkMidi2Config = BuildNetworkMidi2ConfigKey(surface),
        };

        // UMP arrives as a ReadOnlyMemory<uint>; one call delivers one or more messages.
        active.NetworkMidi2Subscription = session.UmpReceived.Subscribe(words =>
        {
            try { OnNetworkMidi2UmpReceived(active, words); }
            catch (Exception ex)
            { log.LogWarning(ex, "Surface '{Name}' Network MIDI 2 dispatch failed: {Message}", active.Name, ex.Message); }
        });

        // Track the prior Connected state so only transitions into or out of Connected are
        // logged and broadcast; a session that never reached Connected stays quiet.
        var nm2WasConnected = false;
        active.NetworkMidi2StateSubscription = session.StateChanges.Subscribe(state =>
        {
            var nowConnected = state == SessionState.Connected;
            var wasConnected = nm2WasConnected;
            nm2WasConnected = nowConnected;
            if (!nowConnected && !wasConnected) return;
            log.LogInformation(
                "ControlSurface '{Name}' ({Id}) Network MIDI 2 {Mode} session → {State} (remote='{Remote}', port={Port}, remoteTarget='{RemoteTarget}:{RemotePort}')",
                active.Name, active.ControlSurfaceId, surface.NetworkMidi2Mode, state, session.RemoteName,
                surface.NetworkMidi2Port ?? DefaultNetworkMidi2Port,
                surface.NetworkMidi2RemoteHost ?? "-", surface.NetworkMidi2RemotePort ?? 0);
            BroadcastConnectionStateAsync(active.ControlSurfaceId, nowConnected, session.RemoteName);
            if (state == SessionState.Connected)
            {
                // Keep SysEx passthrough off for Network MIDI 2 sessions.
                active.SysExPassthrough = false;
                SendSysEx(active, [0x7D, 0x01, 0x00, 0xF7]);
                log.LogDebug("Surface '{Name}' NM2 bridge probe sent (remote='{Remote}').", active.Name, session.RemoteName);

                // Skip the rest if this surface has since been replaced or removed.
                bool stillCurrent;
                lock (lockObject)
                    stillCurrent = activeSurfaces.TryGetValue(active.ControlSurfaceId, out var current) && ReferenceEquals(current, active);
                if (!stillCurrent) return;

                SeedTakeoverStatesForSurface(active);
                // Repaint the surface for the active bank on connect.
                var openingBank = GetActiveBankIndex(active);
                _ = QueryCacheAndRepaintAsync(active, openingBank);
            }
        });

        var cts = new CancellationTokenSource();
        active.NetworkMidi2SessionCts = cts;
        var port = surface.NetworkMidi2Port ?? DefaultNetworkMidi2Port;

        if (surface.NetworkMidi2Mode == ControlSurfaceNetworkMidi2Mode.Bridge)
        {
            // Long-lived listener. The accept loop runs in the background; cancelling
            // `cts.Token` stops it.
            _ = Task.Run(async () =>
            {
                try { await session.ListenWithReconnectAsync(port, NetworkMidi2ReconnectDelay, cts.Token); }
                catch (OperationCanceledException) { /* normal shutdown */ }
                catch (Exception ex)
                { log.LogWarning(ex, "ControlSurface '{Name}' ({Id}): Network MIDI 2 listen loop exited: {Message}", active.Name, active.ControlSurfaceId, ex.Message); }
            });

            try
            {
                mdnsService.AdvertiseNetworkMidi2(sessionName, (ushort)port);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "ControlSurface '{Name}' ({Id}): Network MIDI 2 mDNS advertise failed: {Message}", active.Name, active.ControlSurfaceId, ex.Message);
            }

            log.LogInformation("ControlSurface '{Name}' ({Id}) Network MIDI 2 listener on port {Port} (session '{Session}').",
                active.Name, active.ControlSurfaceId, port, sessionName);
        }
        else
        {
            var remoteHost = surface.NetworkMidi2RemoteHost;
            if (string.IsNullOrWhiteSpace(remoteHost))
            {
                log.LogInformation("ControlSurface '{Name}' ({Id}) Network MIDI 2 initiator has no remote host configured - dormant.",
                    active.Name, active.ControlSurfaceId);
                _ = session.DisposeAsync();
                return;
            }
            var remotePort = surface.NetworkMidi2RemotePort ?? DefaultNetworkMidi2Port;
            // Resolve the host in the background, trying each candidate spelling of the
            // host name in turn until one resolves.
            _ = Task.Run(async () =>
            {
                IPEndPoint? endpoint = null;
                var candidates = BuildHostCandidates(remoteHost!);
                Exception? lastDnsError = null;
                foreach (var candidate in candidates)
                {
                    try
                    {
                        var resolved = await Dns.GetHostAddressesAsync(candidate, cts.Token);
                        // IPv4 preferred, otherwise the first address returned.
                        var pick = resolved.FirstOrDefault(a => a.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                                   ?? resolved.FirstOrDefault();
                        if (pick == null) continue;
                        if (!string.Equals(candidate, remoteHost, StringComparison.OrdinalIgnoreCase))
                        {
                            log.LogInformation(
                                "ControlSurface '{Name}' ({Id}): Network MIDI 2 remote '{Host}' resolved via '{Candidate}' → {Ip}.",
                                active.Name, active.ControlSurfaceId, remoteHost, candidate, pick);
                        }
                        endpoint = new IPEndPoint(pick, remotePort);
                        break;
                    }
                    catch (OperationCanceledException) { return; }
                    catch (Exception ex) { lastDnsError = ex; /* try next candidate */ }
                }

                if (endpoint == null)
                {
                    if (lastDnsError != null)
                    {
                        log.LogWarning(
                            lastDnsError,
                            "ControlSurface '{Name}' ({Id}): Network MIDI 2 remote '{Host}' DNS failed (tried {Count} variant(s)): {Message}",
                            active.Name, active.ControlSurfaceId, remoteHost, candidates.Count, lastDnsError.Message);
                    }
                    else
                    {
                        log.LogWarning(
                            "ControlSurface '{Name}' ({Id}): Network MIDI 2 remote '{Host}' did not resolve.",
                            active.Name, active.ControlSurfaceId, remoteHost);
                    }
                    return;
                }
                try
                {
                    await session.ConnectWithReconnectAsync(endpoint, NetworkMidi2ReconnectDelay, cts.Token);
                }
                catch (OperationCanceledException) { /* normal shutdown */ }
                catch (Exception ex)
                {
                    log.LogWarning(ex, "ControlSurface '{Name}' ({Id}): Network MIDI 2 connect loop exited: {Message}",
                        active.Name, active.ControlSurfaceId, ex.Message);
                }
            });
            log.LogInformation("ControlSurface '{Name}' ({Id}) Network MIDI 2 initiator → {Host}:{Port} (session '{Session}').",
                active.Name, active.ControlSurfaceId, remoteHost, remotePort, sessionName);
        }

        lock (lockObject)
        {
            activeSurfaces[surface.ControlSurfaceId] = active;
        }
        SeedTakeoverStatesForSurface(active);
    }

    // -------------------------------------------------------------------------
    // Incoming UMP → dispatch
    // -------------------------------------------------------------------------

    /// <summary>
    /// Parses a buffer of Universal MIDI Packets and routes each to the appropriate dispatch
    /// path. Handles three UMP message types:
    ///
    /// <list type="bullet">
    ///   <item><description><b>MIDI 1.0 (32-bit) — message type 0x2.</b> Single-word packet
    ///       carrying a classic status+data1+data2 triplet. Routed through
    ///       <see cref="DispatchClassicMidiMessage"/>.</description></item>
    ///   <item><description><b>SysEx (64-bit) — message type 0x3.</b> Two-word packet carrying
    ///       7-bit SysEx fragments. Bytes are accumulated across packets (Status:
    ///       0=Complete, 1=Start, 2=Continue, 3=End) and dispatched as a single complete SysEx
    ///       message with a <c>0xF7</c> terminator appended.</description></item>
    ///   <item><description><b>MIDI 2.0 — message type 0x4.</b> Two-word packet carrying
    ///       high-resolution values, which are scaled down to the 7-bit values the
    ///       dispatcher expects.</description></item>
    /// </list>
    ///
    /// All other message types are silently dropped.
    /// </summary>
    private void OnNetworkMidi2UmpReceived(ActiveSurface surface, ReadOnlyMemory<uint> words)
    {
        var span = words.Span;
        var i = 0;
        Span<byte> sysexBytes = stackalloc byte[6]; // up to 6 data bytes per 64-bit UMP fragment
        while (i < span.Length)
        {
            var w = span[i];
            var wordCount = Haukcode.NetworkMidi2.UmpHelpers.GetWordCount(w);
            var messageType = (byte)(w >> 28);

            switch (messageType)
            {
                case 0x2:
                {
                    var status = (byte)((w >> 16) & 0xFF);
                    var data1  = (byte)((w >> 8)  & 0xFF);
                    var data2  = (byte)(w         & 0xFF);
                    DispatchClassicMidiMessage(surface, status, data1, data2);
                    break;
                }

                case 0x3:
                {
                    if (i + 1 >= span.Length) { i = span.Length; break; } // truncated packet
                    var w2 = span[i + 1];
                    var subrocessorId = (byte)((w >> 20) & 0xF);
                    var dataInWord    = (int)((w >> 16) & 0xF);
                    if (dataInWord > 6) dataInWord = 6;
                    sysexBytes[0] = (byte)((w  >> 8) & 0x7F);
                    sysexBytes[1] = (byte)( w        & 0x7F);
                    sysexBytes[2] = (byte)((w2 >> 24) & 0x7F);
                    sysexBytes[3] = (byte)((w2 >> 16) & 0x7F);
                    sysexBytes[4] = (byte)((w2 >>  8) & 0x7F);
                    sysexBytes[5] = (byte)( w2        & 0x7F);

                    List<byte>? ypbmFrame = null;
                    lock (lockObject)
                    {
                        switch (subrocessorId)
                        {
                            case 0:
                                // Complete SysEx in a single packet.
                                var buffer = new List<byte>(dataInWord);
                                for (var b = 0; b < dataInWord; b++) buffer.Add(sysexBytes[b]);
                                surface.Nm2SysExBuffer = null;
                                ypbmFrame = buffer;
                                break;
                            case 1:
                                // Multi-packet SysEx begins — open the buffer.
                                var startBuf = new List<byte>(dataInWord);
                                for (var b = 0; b < dataInWord; b++) startBuf.Add(sysexBytes[b]);
                                surface.Nm2SysExBuffer = startBuf;
                                break;
                            case 2:
                                var cont = surface.Nm2SysExBuffer;
                                if (cont != null) for (var b = 0; b < dataInWord; b++) cont.Add(sysexBytes[b]);
                                break;
                            case 3:
                                var end = surface.Nm2SysExBuffer;
                                if (end != null)
                                {
                                    for (var b = 0; b < dataInWord; b++) end.Add(sysexBytes[b]);
                                    ypbmFrame = end;
                                    surface.Nm2SysExBuffer = null;
                                }
                                break;
                        }
                    }

                    if (ypbmFrame != null)
                    {
                        // Append the 0xF7 terminator that UMP framing leaves implicit.
                        ypbmFrame.Add(0xF7);
                        OnSysExReceived(surface, ypbmFrame.ToArray());
                    }
                    break;
                }

                case 0x4:
                {
                    if (i + 1 >= span.Length) { i = span.Length; break; }
                    var w2 = span[i + 1];
                    // Word 0 layout: <type(4)><group(4)><status(4)><channel(4)><byte3(8)><byte4(8)>
                    var status = (byte)((w >> 16) & 0xFF);
                    var data1  = (byte)((w >> 8)  & 0xFF);
                    var opcode = (byte)(status & 0xF0);
                    byte data2;
                    switch (opcode)
                    {
                        case 0x80:
                            // Note-off is passed on with its scaled velocity; the dispatcher
                            // treats any note-off as a release.
                            data2 = (byte)((w2 >> 25) & 0x7F);
                            DispatchClassicMidiMessage(surface, status, data1, data2);
                            break;
                        case 0x90:
                            var vel = (byte)(((w2 >> 25) & 0x7F));
                            DispatchClassicMidiMessage(surface, status, data1, vel);
                            break;
                        case 0xA0:
                            data2 = (byte)((w2 >> 25) & 0x7F);
                            DispatchClassicMidiMessage(surface, status, data1, data2);
                            break;
                        case 0xB0:
                            data2 = (byte)((w2 >> 25) & 0x7F);
                            DispatchClassicMidiMessage(surface, status, data1, data2);
                            break;
                        case 0xC0:
                            var pcHi = (byte)((w2 >> 24) & 0x7F);
                            DispatchClassicMidiMessage(surface, status, pcHi, 127);
                            break;
                        case 0xD0:
                            var pressHi = (byte)((w2 >> 25) & 0x7F);
                            DispatchClassicMidiMessage(surface, status, pressHi, 0);
                            break;
                        case 0xE0:
                            // Pitch bend is not dispatched.
                            break;
                    }
                    break;
                }

                default:
                    // Utility, Data, Stream, etc. — not handled.
                    break;
            }

            i += wordCount;
        }
    }

    /// <summary>Dispatches a classic 3-byte MIDI message extracted from a UMP MIDI 1.0 or
    /// MIDI 2.0-translated packet: runs learn capture, records a test event in test mode,
    /// or hands the address off for handling.</summary>
    private void DispatchClassicMidiMessage(ActiveSurface surface, byte status, byte data1, byte data2)
    {
        var messageKind = (byte)(status & 0xF0);
        var channel = (byte)(status & 0x0F);
        var number = (byte)(data1 & 0x7F);
        var value = (byte)(data2 & 0x7F);

        switch (messageKind)
        {
            case 0x80:
                {
                    var addr = new MidiAddress(channel, MidiMessageType.Note, number);
                    if (ShouldRouteRelease(surface, addr)) _ = Task.Run(() => DispatchReleaseAsync(surface, addr));
                }
                return;
            case 0x90:
                if (value == 0)
                {
                    var addr = new MidiAddress(channel, MidiMessageType.Note, number);
                    if (ShouldRouteRelease(surface, addr)) _ = Task.Run(() => DispatchReleaseAsync(surface, addr));
                }
                else
                {
                    if (TryCaptureLearn(surface, MidiMessageType.Note, channel, number, value)) return;
                    var addr = new MidiAddress(channel, MidiMessageType.Note, number);
                    if (surface.TestMode) CaptureTestEvent(surface, MidiMessageType.Note, channel, number, value, addr);
                    else _ = Task.Run(() => DispatchAsync(surface, addr, value));
                }
                return;
            case 0xA0:
                ApplyFlashAfterTouch(surface, channel, number, value);
                return;
            case 0xD0:
                ApplyFlashAfterTouch(surface, channel, null, number);
                return;
            case 0xB0:
                {
                    if (TryCaptureLearn(surface, MidiMessageType.ControlChange, channel, number, value)) return;
                    var addr = new MidiAddress(channel, MidiMessageType.ControlChange, number);
                    if (surface.TestMode) CaptureTestEvent(surface, MidiMessageType.ControlChange, channel, number, value, addr);
                    else _ = Task.Run(() => DispatchAsync(surface, addr, value));
                    return;
                }
            case 0xC0:
                {
                    if (TryCaptureLearn(surface, MidiMessageType.ProgramChange, channel, number, 127)) return;
                    var addr = new MidiAddress(channel, MidiMessageType.ProgramChange, number);
                    if (surface.TestMode) CaptureTestEvent(surface, MidiMessageType.ProgramChange, channel, number, 127, addr);
                    else _ = Task.Run(() => DispatchAsync(surface, addr, 127));
                    return;
                }
        }
    }

    // -------------------------------------------------------------------------
    // Outgoing SysEx / MIDI over Network MIDI 2
    // -------------------------------------------------------------------------

    /// <summary>
    /// Encodes a SysEx body as one or more MIDI 1.0 SysEx7 UMPs and hands them to the
    /// session. SysEx7 packs only 6 bytes per packet, so longer messages split into
    /// Start / Continue / End packets.
    ///
    /// Group 0 is hardcoded.
    /// </summary>
    private void SendSysEx7OverNetworkMidi2(ActiveSurface surface, byte[] sysExBody)
    {
        var session = surface.NetworkMidi2Session;
        if (session == null) return;
        if (session.State != SessionState.Connected) return;

        // Strip the trailing 0xF7 if the body has one — UMP framing carries the terminator
        // implicitly via the "End" marker.
        var bodyLen = (sysExBody.Length > 0 && sysExBody[^1] == 0xF7)
            ? sysExBody.Length - 1
            : sysExBody.Length;
        if (bodyLen <= 0) return;

        var packetCount = ((bodyLen + 6 - 1) / 6);
        var umpWords = new uint[packetCount * 2];

        for (int p = 0; p < packetCount; p++)
        {
            var offset = p * 6;
            var bytesInThis = Math.Min(6, bodyLen - offset);
            byte status = (byte)(packetCount == 1 ? 0
                        : p == 0           ? 1
                        : p == packetCount - 1 ? 3
                        : 2);

            var b0 = bytesInThis > 0 ? sysExBody[offset + 0] : (byte)0;
            var b1 = bytesInThis > 1 ? sysExBody[offset + 1] : (byte)0;
            var b2 = bytesInThis > 2 ? sysExBody[offset + 2] : (byte)0;
            var b3 = bytesInThis > 3 ? sysExBody[offset + 3] : (byte)0;
            var b4 = bytesInThis > 4 ? sysExBody[offset + 4] : (byte)0;
            var b5 = bytesInThis > 5 ? sysExBody[offset + 5] : (byte)0;

            // Word 0: type=0x3 (SysEx7) | group=0 | status | numBytes | data1 | data2
            var w0 = (uint)(0x30000000u
                | ((status    & 0xFu) << 20)
                | ((bytesInThis & 0xFu) << 16)
                | ((uint)b0  <<  8)
                | (uint)b1);

            // Word 1: data3 | data4 | data5 | data6
            var w1 = (uint)((b2 << 24) | (b3 << 16) | (b4 << 8) | b5);

            umpWords[p * 2 + 0] = w0;
            umpWords[p * 2 + 1] = w1;
        }

        _ = SendUmpWithRetryAsync(surface, umpWords, "SendSysEx7");
    }

    /// <summary>
    /// Send a UMP word buffer. A <see cref="NullReferenceException"/> during the send gets
    /// one retry after a 50 ms pause; any other failure is logged. Best-effort: shared by
    /// the SysEx and classic MIDI send paths.
    /// </summary>
    private async Task SendUmpWithRetryAsync(ActiveSurface surface, uint[] words, string opLabel)
    {
        var client = surface.NetworkMidi2Session;
        if (client == null) return;

        try
        {
            await client.SendUmpAsync(words);
        }
        catch (NullReferenceException)
        {
            // Brief one-shot pause + retry.
            try
            {
                await Task.Delay(50);
                await client.SendUmpAsync(words);
            }
            catch (Exception retryEx)
            {
                log.LogWarning(retryEx, "Network MIDI 2 {Op} retry failed on surface '{Name}': {Message}",
                    opLabel, surface.Name, retryEx.Message);
            }
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Network MIDI 2 {Op} failed on surface '{Name}': {Message}",
                opLabel, surface.Name, ex.Message);
        }
    }

    /// <summary>
    /// Re-route a classic 3-byte MIDI message (used for feedback echo + state replay) through
    /// Network MIDI 2 as a single 32-bit MIDI 1.0 UMP. Status and channel are passed through
    /// unchanged.
    /// </summary>
    private void SendClassicMidiOverNetworkMidi2(ActiveSurface surface, byte status, byte data1, byte data2)
    {
        var session = surface.NetworkMidi2Session;
        if (session == null) return;
        if (session.State != SessionState.Connected) return;

        // MIDI 1.0 UMP: <type=0x2><group=0><status><data1><data2>
        var w = 0x20000000u | ((status & 0xFFu) << 16) | ((data1 & 0xFFu) << 8) | (data2 & 0xFFu);
        var umpWords = new[] { w };
        _ = SendUmpWithRetryAsync(surface, umpWords, "SendUmp");
    }

    // -------------------------------------------------------------------------
    // OSC
    // -------------------------------------------------------------------------

    /// <summary>Oldest sender activity still accepted for feedback; no limit when the
    /// client's timeout is not positive.</summary>
    private static DateTime OscAnySenderCutoff(OscClient client)
    {
        if (client.FeedbackTimeoutHours > 0)
            return DateTime.UtcNow - TimeSpan.FromHours(client.FeedbackTimeoutHours);
        return DateTime.MinValue;
    }

    private void WireOscClaimHandler(OscServer oscServer)
    {
        oscServer.ClaimHandler = HandleOscMessage;
    }

    /// <summary>
    /// Routes an incoming OSC message to the surface bound to the sender's IP, or to the
    /// any-sender surface. Returns false when the message is left unclaimed.
    /// </summary>
    private bool HandleOscMessage(IPEndPoint endPoint, OscMessage message)
    {
        var ip = endPoint.Address.ToString();
        if (TryCaptureOscLearn(ip, message)) return true;

        ActiveSurface? surface;
        var viaAnySurface = false;
        lock (lockObject)
        {
            if (!oscSurfaceByIp.TryGetValue(ip, out surface))
            {
                surface = oscAnySurface;
                viaAnySurface = surface != null;
                if (surface == null)
                {
                    RecordOscDiscovery(ip, message.Address);
                    return false;
                }
            }
        }

        if (IsOscHeartbeatAddress(message.Address))
        {
            HandleOscHeartbeat(surface, ip, viaAnySurface);
            return true;
        }

        var addr = new OscAddress(message.Address, 0);
        var match = ResolveOscAssignment(surface, addr);
        if (match == null && message.Arguments != null)
        {
            for (var i = 1; i < message.Arguments.Length; i++)
            {
                match = ResolveOscAssignment(surface, new OscAddress(message.Address, i));
                if (match != null)
                {
                    addr = new OscAddress(message.Address, i);
                    break;
                }
            }
        }

        if (surface.TestMode)
        {
            TouchOscSender(surface, viaAnySurface, ip);
            CaptureOscTestEvent(surface, message, addr, match);
            return true;
        }

        if (match == null)
        {
            if (viaAnySurface)
            {
                RecordOscDiscovery(ip, message.Address);
                return false;
            }
            log.LogTrace("OSC message {Address} from {Ip} matched surface '{Name}' but no assignment.",
                message.Address, ip, surface.Name);
            return true;
        }

        TouchOscSender(surface, viaAnySurface, ip);
        try
        {
            DispatchOscToAssignment(surface, match, message, addr.ArgIndex, ip);
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "OSC dispatch failed for surface '{Name}' addr {Addr}: {Message}",
                surface.Name, addr, ex.Message);
        }
        return true;
    }

    private void CaptureOscTestEvent(ActiveSurface surface, OscMessage message, OscAddress addr, ControlSurfaceAssignment? match)
    {
        string? argText = null;
        if (message.Arguments != null && addr.ArgIndex >= 0 && addr.ArgIndex < message.Arguments.Length)
            argText = message.Arguments[addr.ArgIndex]?.ToString();
        else if (message.Arguments != null && message.Arguments.Length != 0)
            argText = message.Arguments[0]?.ToString();

        var evt = new TestMidiEventModel
        {
            ControlSurfaceId = surface.ControlSurfaceId,
            SequenceId = Interlocked.Increment(ref testEventSequence),
            Timestamp = DateTimeOffset.UtcNow,
            MessageType = "OSC",
            OscAddressPath = message.Address,
            OscArgIndex = addr.ArgIndex,
            OscArgValueText = argText,
            MatchedAssignmentId = match?.ControlSurfaceAssignmentId,
            MatchedAssignmentLabel = match?.Label,
            MatchedBankIndex = match?.Bank?.BankIndex,
            MatchedBankLabel = match?.Bank?.Label,
            MatchedActionType = match?.ContinuousAction != null
                ? $"CC → {match.ContinuousAction.Target}"
                : match?.Action?.Type.ToString().ToUpperInvariant(),
            MatchedActionPlayCode = match?.Action?.PlayCode,
        };
        BroadcastTestEvent(evt);
    }

    /// <summary>Looks up the assignment for an OSC address in the active bank first,
    /// then in the global assignments.</summary>
    private ControlSurfaceAssignment? ResolveOscAssignment(ActiveSurface surface, OscAddress addr)
    {
        var bankIndex = GetActiveBankIndex(surface);
        if (surface.OscBankLookup.TryGetValue(bankIndex, out var bankMap) && bankMap.TryGetValue(addr, out var bankMatch))
            return bankMatch;
        if (surface.OscGlobalLookup.TryGetValue(addr, out var globalMatch))
            return globalMatch;
        return null;
    }
}
