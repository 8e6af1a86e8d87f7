// Stand-in for the Haukcode.ArtNet library (not served by any registry): an Art-Net node's UDP
// endpoint on port 6454. Sends ArtDmx (with a sequence per universe), ArtSync, ArtPoll, ArtTimeCode
// and any other packet through the queued senders of HighPerfComm, and reads every datagram it
// receives as an Art-Net packet.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using System.Runtime.InteropServices;
using Haukcode.ArtNet.Packets;
using Haukcode.HighPerfComm;

namespace Haukcode.ArtNet;

public class ArtNetReceiveData
{
    public double TimestampMS { get; set; }

    public IPEndPoint Source { get; set; } = default!;

    public IPAddress Destination { get; set; } = IPAddress.Any;

    public ArtNetPacket Packet { get; set; } = default!;
}

public class ArtNetClient : Client<ArtNetClient.SendData, ArtNetReceiveData>
{
    public class SendData(IPEndPoint destination) : HighPerfComm.SendData
    {
        public IPEndPoint Destination { get; set; } = destination;
    }

    private const int PacketBufferSize = 1500;
    private readonly IPAddress localAddress;
    private readonly IPEndPoint broadcastEndPoint;
    private readonly Subject<ArtNetReceiveData> packetSubject;
    private readonly byte[] sequences = new byte[32768];
    private readonly ConcurrentDictionary<IPAddress, IPEndPoint> endPoints = new();
    private Socket? socket;
    private int port;

    /// <param name="subnetMask">Gives the directed broadcast address; the limited broadcast is used without it</param>
    /// <param name="channelWriter">Receives every packet read, on the receive thread</param>
    public ArtNetClient(IPAddress localAddress, IPAddress? subnetMask = null, Func<ArtNetReceiveData, Task>? channelWriter = null, Action? channelWriterComplete = null, int port = ArtNetPacket.Port, int senderCount = 1)
        : base(port, PacketBufferSize, Deliver(channelWriter, out var subject), channelWriterComplete, senderCount)
    {
        this.localAddress = localAddress;
        packetSubject = subject;
        LocalEndPoint = new IPEndPoint(localAddress, port);
        broadcastEndPoint = new IPEndPoint(GetBroadcastAddress(localAddress, subnetMask), port);
    }

    /// <summary>Every packet received</summary>
    public IObservable<ArtNetReceiveData> OnPacket => packetSubject.AsObservable();

    public IPAddress BroadcastAddress => broadcastEndPoint.Address;

    private static Func<ArtNetReceiveData, Task> Deliver(Func<ArtNetReceiveData, Task>? channelWriter, out Subject<ArtNetReceiveData> subject)
    {
        var packets = subject = new Subject<ArtNetReceiveData>();

        return data =>
        {
            packets.OnNext(data);
            return channelWriter?.Invoke(data) ?? Task.CompletedTask;
        };
    }

    private static IPAddress GetBroadcastAddress(IPAddress address, IPAddress? mask)
    {
        if (mask == null || address.AddressFamily != AddressFamily.InterNetwork)
            return IPAddress.Broadcast;

        var bytes = address.GetAddressBytes();
        var maskBytes = mask.GetAddressBytes();
        for (int i = 0; i < 4; i++)
            bytes[i] |= (byte)~maskBytes[i];

        return new IPAddress(bytes);
    }

    /// <summary>Sends DMX to a node, or broadcasts it when <paramref name="destination"/> is null</summary>
    public Task SendDmxData(IPAddress? destination, ushort universe, ReadOnlyMemory<byte> data, bool important = false)
    {
        byte sequence;
        lock (sequences)
        {
            // Sequence 0 means "not used", so it runs 1 to 255
            sequence = sequences[universe & 0x7FFF] = (byte)(sequences[universe & 0x7FFF] % 255 + 1);
        }

        var packet = new ArtNetDmxPacket { Sequence = sequence, Universe = universe, DmxData = data.ToArray() };
        return SendPacket(packet, destination, important);
    }

    public Task SendSync(IPAddress? destination = null) => SendPacket(new ArtSyncPacket(), destination, true);

    public Task SendPoll(IPAddress? destination = null) => SendPacket(new ArtPollPacket { Flags = 0x02 }, destination, true);

    /// <summary>Queues any packet, to a node or broadcast when <paramref name="destination"/> is null</summary>
    public Task SendPacket(ArtNetPacket packet, IPAddress? destination = null, bool important = true)
    {
        if (!IsOperational)
            return Task.CompletedTask;

        var bytes = packet.ToArray();
        var target = destination == null ? broadcastEndPoint : endPoints.GetOrAdd(destination, address => new IPEndPoint(address, port));

        return QueuePacket(bytes.Length, important, () => RentSendData() is { } sendData ? Reuse(sendData, target) : new SendData(target), memory =>
        {
            bytes.CopyTo(memory);
            return bytes.Length;
        }).AsTask();
    }

    private static SendData Reuse(SendData sendData, IPEndPoint destination)
    {
        sendData.Destination = destination;
        return sendData;
    }

    protected override int SendPacket(SendData sendData, ReadOnlyMemory<byte> payload, int senderIndex)
        => socket!.SendTo(payload.Span, SocketFlags.None, sendData.Destination);

    protected override int ReceiveData(Memory<byte> memory, out IPEndPoint? remoteEndPoint, out IPAddress? destinationAddress)
    {
        if (!MemoryMarshal.TryGetArray<byte>(memory, out var segment))
            throw new InvalidOperationException("Expected an array-backed receive buffer");

        var flags = SocketFlags.None;
        EndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
        var length = socket!.ReceiveMessageFrom(segment.Array!, segment.Offset, segment.Count, ref flags, ref endPoint, out var info);
        remoteEndPoint = (IPEndPoint)endPoint;
        destinationAddress = info.Address;
        return length;
    }

    protected override void InitializeReceiveSocket()
    {
        // Bound to every interface, so broadcasts are received as well; sends go out from the same port
        port = base.LocalEndPoint.Port;
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        Network.Utils.SetSocketOptions(socket);
        socket.EnableBroadcast = true;
        socket.Bind(new IPEndPoint(IPAddress.Any, port));
    }

    protected override void DisposeReceiveSocket()
    {
        socket?.Dispose();
        socket = null;
    }

    protected override ArtNetReceiveData? TryParseObject(ReadOnlyMemory<byte> buffer, double timestampMS, IPEndPoint sourceIP, IPAddress destinationIP)
    {
        // Our own broadcasts come back: they are not for us
        if (sourceIP.Address.Equals(localAddress) && sourceIP.Port == port && !localAddress.Equals(IPAddress.Loopback))
            return null;

        return new ArtNetReceiveData { TimestampMS = timestampMS, Source = sourceIP, Destination = destinationIP, Packet = ArtNetPacket.Parse(buffer.ToArray()) };
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
            packetSubject.OnCompleted();
    }
}
