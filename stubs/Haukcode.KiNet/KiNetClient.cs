// Stand-in for the Haukcode.KiNet library (not served by any registry): sends KiNet DMXOUT (version
// 1) and PORTOUT (version 2) packets, their sync and port discovery to supplies on port 6038, through
// the queued senders of HighPerfComm. Nothing is received: the engine only sends KiNet.
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Haukcode.HighPerfComm;
using Haukcode.KiNet.Model;

namespace Haukcode.KiNet;

public class KiNetClient : Client<KiNetClient.SendData, object>
{
    public class SendData(IPEndPoint destination) : HighPerfComm.SendData
    {
        public IPEndPoint Destination { get; set; } = destination;
    }

    public const int DefaultPort = 6038;
    private const int PacketBufferSize = 1500;

    private readonly IPEndPoint broadcastEndPoint;
    private readonly ConcurrentDictionary<IPAddress, IPEndPoint> endPoints = new();
    private Socket? socket;
    private int port;
    private int sequence;

    public KiNetClient(IPAddress localAddress, IPAddress? netMask, int port = DefaultPort, int senderCount = 1)
        : base(port, PacketBufferSize, senderCount)
    {
        LocalEndPoint = new IPEndPoint(localAddress, port);

        var broadcast = IPAddress.Broadcast;
        if (netMask != null && localAddress.AddressFamily == AddressFamily.InterNetwork)
        {
            var bytes = localAddress.GetAddressBytes();
            var mask = netMask.GetAddressBytes();
            for (int i = 0; i < 4; i++)
                bytes[i] |= (byte)~mask[i];
            broadcast = new IPAddress(bytes);
        }

        broadcastEndPoint = new IPEndPoint(broadcast, port);
    }

    /// <param name="universe">The universe (version 1) or the port (version 2) of the supply</param>
    /// <param name="important">Kept when the send queue is full</param>
    /// <param name="packetType">1: DMXOUT, 2: PORTOUT</param>
    public Task SendDmxData(IPAddress? destination, byte universe, ReadOnlyMemory<byte> data, bool important, byte flags, int packetType)
    {
        KiNetPacket packet = packetType == 2 ? new PortOutPacket(universe, data.ToArray(), flags) : new DmxOutPacket(universe, data.ToArray(), flags);
        return Queue(destination, packet, important, universe);
    }

    /// <summary>Sends PORTOUT_SYNC after every packet queued before it</summary>
    public Task SendSync(IPAddress? destination)
    {
        if (!IsOperational)
            return Task.CompletedTask;

        var packet = new PortOutSyncPacket { Sequence = (uint)Interlocked.Increment(ref sequence) };
        var target = GetEndPoint(destination);
        return QueueBarrierPacket(packet.Length, () => CreateSendData(target), memory => packet.WriteTo(memory.Span)).AsTask();
    }

    /// <summary>Sends a packet at once, on the calling thread, past the send queue</summary>
    public Task SendPacketImmediately(IPAddress? destination, KiNetPacket packet, bool important)
    {
        if (!IsOperational)
            return Task.CompletedTask;

        packet.Sequence = (uint)Interlocked.Increment(ref sequence);
        var buffer = new byte[packet.Length];
        packet.WriteTo(buffer);
        socket!.SendTo(buffer, SocketFlags.None, GetEndPoint(destination));
        return Task.CompletedTask;
    }

    private Task Queue(IPAddress? destination, KiNetPacket packet, bool important, ushort lane)
    {
        if (!IsOperational)
            return Task.CompletedTask;

        packet.Sequence = (uint)Interlocked.Increment(ref sequence);
        var target = GetEndPoint(destination);
        return QueuePacket(packet.Length, important, () => CreateSendData(target), memory => packet.WriteTo(memory.Span), lane).AsTask();
    }

    private IPEndPoint GetEndPoint(IPAddress? destination)
        => destination == null ? broadcastEndPoint : endPoints.GetOrAdd(destination, x => new IPEndPoint(x, port));

    private SendData CreateSendData(IPEndPoint destination)
    {
        var sendData = RentSendData();
        if (sendData == null)
            return new SendData(destination);

        sendData.Destination = destination;
        return sendData;
    }

    protected override int SendPacket(SendData sendData, ReadOnlyMemory<byte> payload, int senderIndex)
        => socket!.SendTo(payload.Span, SocketFlags.None, sendData.Destination);

    protected override int ReceiveData(Memory<byte> memory, out IPEndPoint? remoteEndPoint, out IPAddress? destinationAddress)
    {
        EndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
        var length = socket!.ReceiveFrom(memory.Span, SocketFlags.None, ref endPoint);
        remoteEndPoint = (IPEndPoint)endPoint;
        destinationAddress = null;
        return length;
    }

    protected override void InitializeReceiveSocket()
    {
        port = base.LocalEndPoint.Port;
        socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        Network.Utils.SetSocketOptions(socket);
        socket.EnableBroadcast = true;
        socket.Bind(new IPEndPoint(IPAddress.Any, 0));
    }

    protected override void DisposeReceiveSocket()
    {
        socket?.Dispose();
        socket = null;
    }

    protected override object? TryParseObject(ReadOnlyMemory<byte> buffer, double timestampMS, IPEndPoint sourceIP, IPAddress destinationIP) => null;
}
