// Stand-in for the Haukcode.RtpMidi library (not served by any registry): a small RTP-MIDI
// session with one remote peer. It speaks the AppleMIDI session protocol (invitation, clock
// synchronisation, bye) on a control port and the data port above it, and carries MIDI in RTP
// packets (RFC 6295) without a recovery journal. It listens for a peer's invitation, or invites a
// peer itself, and starts over after the reconnect delay when the session ends.
using System.Buffers.Binary;
using System.Diagnostics;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;

namespace Haukcode.RtpMidi;

public enum SessionState
{
    Disconnected,
    Connecting,
    Connected,
}

public interface IRtpMidiSession : IAsyncDisposable
{
    SessionState State { get; }

    string? RemoteName { get; }

    /// <summary>MIDI bytes received from the peer (running status kept, delta times left out).</summary>
    IObservable<ReadOnlyMemory<byte>> MidiReceived { get; }

    IObservable<SessionState> StateChanges { get; }

    Task ListenWithReconnectAsync(int port, TimeSpan reconnectDelay, CancellationToken cancellationToken);

    Task ConnectWithReconnectAsync(IPEndPoint remote, TimeSpan reconnectDelay, CancellationToken cancellationToken);

    Task SendMidiAsync(byte[] data);
}

public sealed class RtpMidiSession : IRtpMidiSession
{
    private const ushort Signature = 0xFFFF;
    private const uint ProtocolVersion = 2;
    private static readonly TimeSpan InviteTimeout = TimeSpan.FromSeconds(1);
    private static readonly TimeSpan ClockSyncInterval = TimeSpan.FromSeconds(10);
    // A peer that sends nothing for this long (it syncs clocks every few seconds) is gone.
    private static readonly TimeSpan PeerTimeout = TimeSpan.FromSeconds(60);

    private readonly uint ssrc = (uint)Random.Shared.NextInt64(1, uint.MaxValue);
    private readonly Stopwatch clock = Stopwatch.StartNew();
    private readonly Subject<ReadOnlyMemory<byte>> midiReceived = new();
    private readonly Subject<SessionState> stateChanges = new();
    private SessionState state;
    private readonly object sync = new();
    private UdpClient? control;
    private UdpClient? data;
    private IPEndPoint? remoteControl;
    private IPEndPoint? remoteData;
    private uint remoteSsrc;
    private uint initiatorToken;
    private ushort sequence;
    private DateTime lastHeardUtc;
    private TaskCompletionSource<bool>? pendingInvite;

    public RtpMidiSession(string sessionName)
    {
        SessionName = sessionName;
    }

    public string SessionName { get; }

    public SessionState State => state;

    public string? RemoteName { get; private set; }

    public IObservable<ReadOnlyMemory<byte>> MidiReceived => midiReceived.AsObservable();

    public IObservable<SessionState> StateChanges => stateChanges.AsObservable();

    public async Task ListenWithReconnectAsync(int port, TimeSpan reconnectDelay, CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                Open(new IPEndPoint(IPAddress.Any, port), new IPEndPoint(IPAddress.Any, port + 1));
                await RunAsync(isInitiator: false, cancellationToken);
            }
            catch (SocketException) when (!cancellationToken.IsCancellationRequested)
            {
            }
            finally
            {
                await CloseAsync();
            }
            await Task.Delay(reconnectDelay, cancellationToken);
        }
        cancellationToken.ThrowIfCancellationRequested();
    }

    public async Task ConnectWithReconnectAsync(IPEndPoint remote, TimeSpan reconnectDelay, CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                // The local data port is the one above the control port, as for a listener.
                var localControl = FindPortPair(remote.AddressFamily);
                Open(localControl, new IPEndPoint(localControl.Address, localControl.Port + 1));
                using var attempt = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                var run = RunAsync(isInitiator: true, attempt.Token);
                if (!await InviteAsync(remote, cancellationToken))
                    attempt.Cancel();
                await run;
            }
            catch (SocketException) when (!cancellationToken.IsCancellationRequested)
            {
            }
            finally
            {
                await CloseAsync();
            }
            await Task.Delay(reconnectDelay, cancellationToken);
        }
        cancellationToken.ThrowIfCancellationRequested();
    }

    public async Task SendMidiAsync(byte[] midi)
    {
        UdpClient? socket;
        IPEndPoint? target;
        ushort seq;
        lock (sync)
        {
            if (State != SessionState.Connected || data == null || remoteData == null)
                throw new InvalidOperationException("RTP-MIDI session is not connected");
            socket = data;
            target = remoteData;
            seq = sequence++;
        }

        // RTP header, then the MIDI command section: one command, no journal, no delta time.
        bool longHeader = midi.Length > 15;
        var packet = new byte[12 + (longHeader ? 2 : 1) + midi.Length];
        packet[0] = 0x80;
        packet[1] = 0x61;
        BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), seq);
        BinaryPrimitives.WriteUInt32BigEndian(packet.AsSpan(4), (uint)Now());
        BinaryPrimitives.WriteUInt32BigEndian(packet.AsSpan(8), ssrc);
        if (longHeader)
        {
            packet[12] = (byte)(0x80 | ((midi.Length >> 8) & 0x0F));
            packet[13] = (byte)midi.Length;
        }
        else
        {
            packet[12] = (byte)midi.Length;
        }
        midi.CopyTo(packet, longHeader ? 14 : 13);
        await socket.SendAsync(packet, target);
    }

    public async ValueTask DisposeAsync()
    {
        await CloseAsync();
        midiReceived.OnCompleted();
        stateChanges.OnCompleted();
    }

    // Clock in the 100-microsecond units of AppleMIDI timestamps.
    private long Now() => clock.ElapsedTicks * 10_000 / Stopwatch.Frequency;

    private static IPEndPoint FindPortPair(AddressFamily family)
    {
        var any = family == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any;
        using var probe = new UdpClient(new IPEndPoint(any, 0));
        return new IPEndPoint(any, ((IPEndPoint)probe.Client.LocalEndPoint!).Port);
    }

    private void Open(IPEndPoint controlEndPoint, IPEndPoint dataEndPoint)
    {
        control = new UdpClient(controlEndPoint);
        data = new UdpClient(dataEndPoint);
    }

    private async Task CloseAsync()
    {
        UdpClient? oldControl, oldData;
        lock (sync)
        {
            oldControl = control;
            oldData = data;
            control = null;
            data = null;
        }
        if (oldControl == null)
            return;
        if (State != SessionState.Disconnected)
        {
            try
            {
                var bye = Command("BY", initiatorToken, withName: false);
                if (remoteControl != null)
                    await oldControl.SendAsync(bye, remoteControl);
                if (remoteData != null && oldData != null)
                    await oldData.SendAsync(bye, remoteData);
            }
            catch (Exception ex) when (ex is SocketException or ObjectDisposedException)
            {
            }
        }
        oldControl.Dispose();
        oldData?.Dispose();
        SetDisconnected();
    }

    private void SetState(SessionState newState)
    {
        if (state == newState)
            return;
        state = newState;
        stateChanges.OnNext(newState);
    }

    private void SetDisconnected()
    {
        lock (sync)
        {
            remoteControl = null;
            remoteData = null;
            RemoteName = null;
        }
        SetState(SessionState.Disconnected);
    }

    /// <summary>Invites the peer on its control port, then on its data port.</summary>
    private async Task<bool> InviteAsync(IPEndPoint remote, CancellationToken cancellationToken)
    {
        initiatorToken = (uint)Random.Shared.NextInt64(1, uint.MaxValue);
        SetState(SessionState.Connecting);
        var invitation = Command("IN", initiatorToken, withName: true);
        foreach (var (socket, target) in new[] { (control!, remote), (data!, new IPEndPoint(remote.Address, remote.Port + 1)) })
        {
            bool accepted = false;
            for (int attempt = 0; attempt < 3 && !accepted; attempt++)
            {
                pendingInvite = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
                await socket.SendAsync(invitation, target, cancellationToken);
                var answer = await Task.WhenAny(pendingInvite.Task, Task.Delay(InviteTimeout, cancellationToken));
                accepted = answer == pendingInvite.Task && pendingInvite.Task.Result;
                if (answer == pendingInvite.Task && !accepted)
                    break;
            }
            if (!accepted)
            {
                SetDisconnected();
                return false;
            }
            lock (sync)
            {
                if (socket == control)
                    remoteControl = target;
                else
                    remoteData = target;
            }
        }
        lastHeardUtc = DateTime.UtcNow;
        SetState(SessionState.Connected);
        return true;
    }

    /// <summary>Receives on both ports until the session ends or is cancelled.</summary>
    private async Task RunAsync(bool isInitiator, CancellationToken cancellationToken)
    {
        using var ended = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        var dataSocket = data!;
        var controlLoop = ReceiveLoopAsync(control!, isControl: true, ended);
        var dataLoop = ReceiveLoopAsync(dataSocket, isControl: false, ended);
        try
        {
            while (!ended.IsCancellationRequested)
            {
                await Task.Delay(ClockSyncInterval, ended.Token);
                if (State != SessionState.Connected)
                {
                    if (isInitiator && State == SessionState.Disconnected)
                        return;
                    continue;
                }
                if (DateTime.UtcNow - lastHeardUtc > PeerTimeout)
                {
                    SetDisconnected();
                    if (isInitiator)
                        return;
                    continue;
                }
                if (isInitiator && remoteData != null)
                    await dataSocket.SendAsync(ClockSync(0, Now(), 0, 0), remoteData, ended.Token);
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            ended.Cancel();
            await Task.WhenAll(controlLoop, dataLoop);
        }
    }

    private async Task ReceiveLoopAsync(UdpClient socket, bool isControl, CancellationTokenSource ended)
    {
        try
        {
            while (!ended.IsCancellationRequested)
            {
                var result = await socket.ReceiveAsync(ended.Token);
                if (await HandleAsync(socket, isControl, result.Buffer, result.RemoteEndPoint, ended.Token) == false)
                    ended.Cancel();
            }
        }
        catch (Exception ex) when (ex is OperationCanceledException or ObjectDisposedException or SocketException)
        {
        }
    }

    /// <summary>Handles one datagram; false ends the session run (the initiator's peer left).</summary>
    private async Task<bool> HandleAsync(UdpClient socket, bool isControl, byte[] packet, IPEndPoint from, CancellationToken cancellationToken)
    {
        if (packet.Length >= 4 && BinaryPrimitives.ReadUInt16BigEndian(packet) == Signature)
        {
            var command = Encoding.ASCII.GetString(packet, 2, 2);
            switch (command)
            {
                case "IN" when packet.Length >= 16:
                    await OnInvitationAsync(socket, isControl, packet, from, cancellationToken);
                    return true;
                case "OK" when packet.Length >= 16:
                case "NO" when packet.Length >= 16:
                    if (BinaryPrimitives.ReadUInt32BigEndian(packet.AsSpan(8)) == initiatorToken)
                    {
                        if (command == "OK")
                        {
                            remoteSsrc = BinaryPrimitives.ReadUInt32BigEndian(packet.AsSpan(12));
                            RemoteName = ReadName(packet, 16);
                        }
                        pendingInvite?.TrySetResult(command == "OK");
                    }
                    return true;
                case "BY" when packet.Length >= 16:
                    if (BinaryPrimitives.ReadUInt32BigEndian(packet.AsSpan(12)) != remoteSsrc)
                        return true;
                    bool initiator = pendingInvite != null;
                    SetDisconnected();
                    return !initiator;
                case "CK" when packet.Length >= 36:
                    if (State == SessionState.Connected)
                        lastHeardUtc = DateTime.UtcNow;
                    int count = packet[8];
                    long t1 = BinaryPrimitives.ReadInt64BigEndian(packet.AsSpan(12));
                    long t2 = BinaryPrimitives.ReadInt64BigEndian(packet.AsSpan(20));
                    if (count == 0)
                        await socket.SendAsync(ClockSync(1, t1, Now(), 0), from, cancellationToken);
                    else if (count == 1)
                        await socket.SendAsync(ClockSync(2, t1, t2, Now()), from, cancellationToken);
                    return true;
                default:
                    return true;
            }
        }

        if (!isControl && State == SessionState.Connected && packet.Length > 12 && (packet[0] & 0xC0) == 0x80
            && BinaryPrimitives.ReadUInt32BigEndian(packet.AsSpan(8)) == remoteSsrc)
        {
            lastHeardUtc = DateTime.UtcNow;
            var midi = ReadCommandSection(packet.AsSpan(12));
            if (midi.Length > 0)
                midiReceived.OnNext(midi);
        }
        return true;
    }

    private async Task OnInvitationAsync(UdpClient socket, bool isControl, byte[] packet, IPEndPoint from, CancellationToken cancellationToken)
    {
        uint token = BinaryPrimitives.ReadUInt32BigEndian(packet.AsSpan(8));
        uint peer = BinaryPrimitives.ReadUInt32BigEndian(packet.AsSpan(12));
        bool accept;
        lock (sync)
        {
            // One peer at a time: a second initiator is refused while the first is in session.
            accept = State == SessionState.Disconnected && isControl
                || peer == remoteSsrc && State != SessionState.Disconnected;
            if (accept)
            {
                remoteSsrc = peer;
                initiatorToken = token;
                if (isControl)
                {
                    remoteControl = from;
                    RemoteName = ReadName(packet, 16);
                }
                else
                {
                    remoteData = from;
                }
            }
        }
        await socket.SendAsync(accept ? Command("OK", token, withName: true) : Command("NO", token, withName: false), from, cancellationToken);
        if (accept)
        {
            lastHeardUtc = DateTime.UtcNow;
            SetState(isControl ? SessionState.Connecting : SessionState.Connected);
        }
    }

    private byte[] Command(string command, uint token, bool withName)
    {
        var name = withName ? Encoding.UTF8.GetBytes(SessionName) : Array.Empty<byte>();
        var packet = new byte[16 + (withName ? name.Length + 1 : 0)];
        BinaryPrimitives.WriteUInt16BigEndian(packet, Signature);
        Encoding.ASCII.GetBytes(command, packet.AsSpan(2));
        BinaryPrimitives.WriteUInt32BigEndian(packet.AsSpan(4), ProtocolVersion);
        BinaryPrimitives.WriteUInt32BigEndian(packet.AsSpan(8), token);
        BinaryPrimitives.WriteUInt32BigEndian(packet.AsSpan(12), ssrc);
        name.CopyTo(packet, 16);
        return packet;
    }

    private byte[] ClockSync(byte count, long t1, long t2, long t3)
    {
        var packet = new byte[36];
        BinaryPrimitives.WriteUInt16BigEndian(packet, Signature);
        Encoding.ASCII.GetBytes("CK", packet.AsSpan(2));
        BinaryPrimitives.WriteUInt32BigEndian(packet.AsSpan(4), ssrc);
        packet[8] = count;
        BinaryPrimitives.WriteInt64BigEndian(packet.AsSpan(12), t1);
        BinaryPrimitives.WriteInt64BigEndian(packet.AsSpan(20), t2);
        BinaryPrimitives.WriteInt64BigEndian(packet.AsSpan(28), t3);
        return packet;
    }

    private static string ReadName(byte[] packet, int offset)
    {
        if (packet.Length <= offset)
            return string.Empty;
        int end = Array.IndexOf(packet, (byte)0, offset);
        return Encoding.UTF8.GetString(packet, offset, (end < 0 ? packet.Length : end) - offset);
    }

    /// <summary>
    /// The MIDI list of an RTP-MIDI command section with its delta times left out; a recovery
    /// journal after the list is skipped.
    /// </summary>
    internal static byte[] ReadCommandSection(ReadOnlySpan<byte> section)
    {
        if (section.Length == 0)
            return Array.Empty<byte>();
        byte header = section[0];
        int length = header & 0x0F;
        int pos = 1;
        if ((header & 0x80) != 0)
        {
            if (section.Length < 2)
                return Array.Empty<byte>();
            length = (length << 8) | section[1];
            pos = 2;
        }
        var list = section.Slice(pos, Math.Min(length, section.Length - pos));
        bool deltaFirst = (header & 0x20) != 0;
        var output = new List<byte>(list.Length);
        byte runningStatus = 0;
        int i = 0;
        bool first = true;
        while (i < list.Length)
        {
            if (!first || deltaFirst)
            {
                // Delta time: up to four bytes, the last one with its top bit clear.
                for (int n = 0; n < 4 && i < list.Length; n++)
                {
                    if ((list[i++] & 0x80) == 0)
                        break;
                }
                if (i >= list.Length)
                    break;
            }
            first = false;

            byte status = list[i];
            if (status == 0xF0 || status == 0xF7)
            {
                // System exclusive (or a segment of one) up to and including its end byte.
                int start = i++;
                while (i < list.Length && list[i] != 0xF7 && list[i] != 0xF0 && list[i] != 0xF4)
                    i++;
                if (i < list.Length)
                    i++;
                output.AddRange(list[start..i]);
                runningStatus = 0;
                continue;
            }

            int dataBytes;
            if (status >= 0x80)
            {
                output.Add(status);
                i++;
                if (status < 0xF0)
                    runningStatus = status;
                dataBytes = DataLength(status);
            }
            else
            {
                // Running status: the command starts with its first data byte.
                if (runningStatus == 0)
                    break;
                dataBytes = DataLength(runningStatus);
            }
            int take = Math.Min(dataBytes, list.Length - i);
            output.AddRange(list.Slice(i, take));
            i += take;
        }
        return output.ToArray();
    }

    private static int DataLength(byte status) => status switch
    {
        < 0xC0 => 2,
        < 0xE0 => 1,
        < 0xF0 => 2,
        0xF1 or 0xF3 => 1,
        0xF2 => 2,
        _ => 0,
    };
}
