// Stand-in for the Haukcode.NetworkMidi2 library (not served by any registry): a small Network
// MIDI 2.0 (UDP) session with one remote peer. Each datagram starts with the "MIDI" signature and
// holds command packets: invitation and its accepted reply, ping and ping reply, bye and bye reply,
// and UMP data with a sequence number (repeated earlier data, sent for error correction, is
// dropped). It listens for a peer's invitation, or invites a peer itself, and starts over after
// the reconnect delay when the session ends. Authentication and retransmission are not offered.
using System.Buffers.Binary;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Text;

namespace Haukcode.NetworkMidi2;

public enum SessionState
{
    Disconnected,
    Connecting,
    Connected,
}

public interface INetworkMidi2Session : IAsyncDisposable
{
    SessionState State { get; }

    string? RemoteName { get; }

    /// <summary>UMP words received from the peer, one UMP data command at a time.</summary>
    IObservable<ReadOnlyMemory<uint>> UmpReceived { get; }

    IObservable<SessionState> StateChanges { get; }

    Task ListenWithReconnectAsync(int port, TimeSpan reconnectDelay, CancellationToken cancellationToken);

    Task ConnectWithReconnectAsync(IPEndPoint remote, TimeSpan reconnectDelay, CancellationToken cancellationToken);

    Task SendUmpAsync(uint[] words);
}

public sealed class NetworkMidi2Session : INetworkMidi2Session
{
    private const uint Signature = 0x4D494449; // "MIDI"
    private const byte Invitation = 0x01;
    private const byte InvitationAccepted = 0x10;
    private const byte InvitationPending = 0x11;
    private const byte Ping = 0x20;
    private const byte PingReply = 0x21;
    private const byte Bye = 0xF0;
    private const byte ByeReply = 0xF1;
    private const byte UmpData = 0xFF;
    private const byte ByeUserTerminated = 0x01;
    private const byte ByeTooManySessions = 0x42;
    private static readonly TimeSpan InviteTimeout = TimeSpan.FromSeconds(1);
    private static readonly TimeSpan PingInterval = TimeSpan.FromSeconds(5);
    private static readonly TimeSpan PeerTimeout = TimeSpan.FromSeconds(20);

    private readonly Subject<ReadOnlyMemory<uint>> umpReceived = new();
    private readonly Subject<SessionState> stateChanges = new();
    private readonly object sync = new();
    private SessionState state;
    private UdpClient? socket;
    private IPEndPoint? remote;
    private ushort sendSequence;
    private int lastReceivedSequence = -1;
    private DateTime lastHeardUtc;
    private TaskCompletionSource<bool>? pendingInvite;

    public NetworkMidi2Session(string sessionName)
    {
        SessionName = sessionName;
    }

    public string SessionName { get; }

    public SessionState State => state;

    public string? RemoteName { get; private set; }

    public IObservable<ReadOnlyMemory<uint>> UmpReceived => umpReceived.AsObservable();

    public IObservable<SessionState> StateChanges => stateChanges.AsObservable();

    public async Task ListenWithReconnectAsync(int port, TimeSpan reconnectDelay, CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                socket = new UdpClient(new IPEndPoint(IPAddress.Any, port));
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

    public async Task ConnectWithReconnectAsync(IPEndPoint remoteEndPoint, TimeSpan reconnectDelay, CancellationToken cancellationToken)
    {
        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                socket = new UdpClient(remoteEndPoint.AddressFamily);
                socket.Client.Bind(new IPEndPoint(remoteEndPoint.AddressFamily == AddressFamily.InterNetworkV6 ? IPAddress.IPv6Any : IPAddress.Any, 0));
                using var attempt = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
                var run = RunAsync(isInitiator: true, attempt.Token);
                if (!await InviteAsync(remoteEndPoint, cancellationToken))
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

    public async Task SendUmpAsync(uint[] words)
    {
        UdpClient? target;
        IPEndPoint? peer;
        ushort sequence;
        lock (sync)
        {
            if (state != SessionState.Connected || socket == null || remote == null)
                throw new InvalidOperationException("Network MIDI 2.0 session is not connected");
            target = socket;
            peer = remote;
            sequence = sendSequence++;
        }
        await target.SendAsync(Packet(UmpData, sequence, words), peer);
    }

    public async ValueTask DisposeAsync()
    {
        await CloseAsync();
        umpReceived.OnCompleted();
        stateChanges.OnCompleted();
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
            remote = null;
            RemoteName = null;
        }
        SetState(SessionState.Disconnected);
    }

    private async Task CloseAsync()
    {
        UdpClient? old;
        IPEndPoint? peer;
        lock (sync)
        {
            old = socket;
            peer = remote;
            socket = null;
        }
        if (old == null)
            return;
        if (state == SessionState.Connected && peer != null)
        {
            try
            {
                await old.SendAsync(Packet(Bye, ByeUserTerminated << 8, Array.Empty<uint>()), peer);
            }
            catch (Exception ex) when (ex is SocketException or ObjectDisposedException)
            {
            }
        }
        old.Dispose();
        SetDisconnected();
    }

    private async Task<bool> InviteAsync(IPEndPoint peer, CancellationToken cancellationToken)
    {
        SetState(SessionState.Connecting);
        var invitation = NamePacket(Invitation);
        for (int attempt = 0; attempt < 3; attempt++)
        {
            pendingInvite = new TaskCompletionSource<bool>(TaskCreationOptions.RunContinuationsAsynchronously);
            await socket!.SendAsync(invitation, peer, cancellationToken);
            var answer = await Task.WhenAny(pendingInvite.Task, Task.Delay(InviteTimeout, cancellationToken));
            if (answer != pendingInvite.Task)
                continue;
            if (!pendingInvite.Task.Result)
                break;
            lock (sync)
                remote = peer;
            lastHeardUtc = DateTime.UtcNow;
            SetState(SessionState.Connected);
            return true;
        }
        SetDisconnected();
        return false;
    }

    /// <summary>Receives until the session ends (for an initiator) or is cancelled.</summary>
    private async Task RunAsync(bool isInitiator, CancellationToken cancellationToken)
    {
        using var ended = CancellationTokenSource.CreateLinkedTokenSource(cancellationToken);
        var udp = socket!;
        var receive = ReceiveLoopAsync(udp, ended);
        try
        {
            uint pingId = 0;
            while (!ended.IsCancellationRequested)
            {
                await Task.Delay(PingInterval, ended.Token);
                if (state != SessionState.Connected)
                {
                    if (isInitiator && state == SessionState.Disconnected)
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
                if (remote is { } peer)
                    await udp.SendAsync(Packet(Ping, 0, [++pingId]), peer, ended.Token);
            }
        }
        catch (OperationCanceledException)
        {
        }
        finally
        {
            ended.Cancel();
            await receive;
        }
    }

    private async Task ReceiveLoopAsync(UdpClient udp, CancellationTokenSource ended)
    {
        try
        {
            while (!ended.IsCancellationRequested)
            {
                var result = await udp.ReceiveAsync(ended.Token);
                if (!await HandleAsync(udp, result.Buffer, result.RemoteEndPoint, ended.Token))
                    ended.Cancel();
            }
        }
        catch (Exception ex) when (ex is OperationCanceledException or ObjectDisposedException or SocketException)
        {
        }
    }

    /// <summary>Handles one datagram; false ends the session run (an initiator's peer left).</summary>
    private async Task<bool> HandleAsync(UdpClient udp, byte[] datagram, IPEndPoint from, CancellationToken cancellationToken)
    {
        if (datagram.Length < 8 || BinaryPrimitives.ReadUInt32BigEndian(datagram) != Signature)
            return true;

        bool fromPeer = remote != null && remote.Equals(from);
        if (fromPeer)
            lastHeardUtc = DateTime.UtcNow;

        int pos = 4;
        while (pos + 4 <= datagram.Length)
        {
            byte code = datagram[pos];
            int payloadBytes = datagram[pos + 1] * 4;
            ushort specific = BinaryPrimitives.ReadUInt16BigEndian(datagram.AsSpan(pos + 2));
            if (pos + 4 + payloadBytes > datagram.Length)
                break;
            var payload = datagram.AsSpan(pos + 4, payloadBytes);
            pos += 4 + payloadBytes;

            switch (code)
            {
                case Invitation:
                    await OnInvitationAsync(udp, specific, payload.ToArray(), from, cancellationToken);
                    fromPeer = remote != null && remote.Equals(from);
                    break;
                case InvitationAccepted:
                    RemoteName = ReadName(payload, specific >> 8);
                    pendingInvite?.TrySetResult(true);
                    break;
                case InvitationPending:
                    break;
                case Ping:
                    await udp.SendAsync(Packet(PingReply, 0, payload.Length >= 4 ? [BinaryPrimitives.ReadUInt32BigEndian(payload)] : []), from, cancellationToken);
                    break;
                case Bye:
                    await udp.SendAsync(Packet(ByeReply, 0, Array.Empty<uint>()), from, cancellationToken);
                    if (fromPeer)
                    {
                        SetDisconnected();
                        return pendingInvite == null;
                    }
                    // A refusal of our invitation comes as a bye.
                    pendingInvite?.TrySetResult(false);
                    break;
                case UmpData when fromPeer && state == SessionState.Connected:
                    OnUmpData(specific, payload);
                    break;
            }
        }
        return true;
    }

    private async Task OnInvitationAsync(UdpClient udp, ushort specific, byte[] payload, IPEndPoint from, CancellationToken cancellationToken)
    {
        bool accept;
        lock (sync)
        {
            // One peer at a time: another host is refused while a session is up.
            accept = state == SessionState.Disconnected || from.Equals(remote);
            if (accept)
            {
                remote = from;
                RemoteName = ReadName(payload, specific >> 8);
                lastReceivedSequence = -1;
            }
        }
        if (!accept)
        {
            await udp.SendAsync(Packet(Bye, ByeTooManySessions << 8, Array.Empty<uint>()), from, cancellationToken);
            return;
        }
        await udp.SendAsync(NamePacket(InvitationAccepted), from, cancellationToken);
        lastHeardUtc = DateTime.UtcNow;
        SetState(SessionState.Connected);
    }

    private void OnUmpData(ushort sequence, ReadOnlySpan<byte> payload)
    {
        // Earlier data repeated for error correction is dropped (sequence numbers wrap at 16 bits).
        if (lastReceivedSequence >= 0 && (short)(sequence - (ushort)lastReceivedSequence) <= 0)
            return;
        lastReceivedSequence = sequence;
        if (payload.Length == 0)
            return;
        var words = new uint[payload.Length / 4];
        for (int i = 0; i < words.Length; i++)
            words[i] = BinaryPrimitives.ReadUInt32BigEndian(payload.Slice(i * 4));
        umpReceived.OnNext(words);
    }

    private byte[] NamePacket(byte code)
    {
        // The UMP endpoint name padded to whole words; the product instance id is left empty.
        var name = Encoding.UTF8.GetBytes(SessionName);
        int nameWords = Math.Min((name.Length + 3) / 4, 255);
        var words = new uint[nameWords];
        var padded = new byte[nameWords * 4];
        name.AsSpan(0, Math.Min(name.Length, padded.Length)).CopyTo(padded);
        for (int i = 0; i < nameWords; i++)
            words[i] = BinaryPrimitives.ReadUInt32BigEndian(padded.AsSpan(i * 4));
        return Packet(code, nameWords << 8, words);
    }

    private static byte[] Packet(byte code, int specific, uint[] payload)
    {
        var datagram = new byte[8 + payload.Length * 4];
        BinaryPrimitives.WriteUInt32BigEndian(datagram, Signature);
        datagram[4] = code;
        datagram[5] = (byte)payload.Length;
        BinaryPrimitives.WriteUInt16BigEndian(datagram.AsSpan(6), (ushort)specific);
        for (int i = 0; i < payload.Length; i++)
            BinaryPrimitives.WriteUInt32BigEndian(datagram.AsSpan(8 + i * 4), payload[i]);
        return datagram;
    }

    private static string ReadName(ReadOnlySpan<byte> payload, int nameWords)
    {
        var name = payload[..Math.Min(nameWords * 4, payload.Length)];
        int end = name.IndexOf((byte)0);
        return Encoding.UTF8.GetString(end < 0 ? name : name[..end]);
    }
}
