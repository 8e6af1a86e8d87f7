// Stand-in for the Haukcode.sACN library (not served by any registry): an E1.31 (sACN) source and
// receiver on port 5568. Data, synchronization and universe discovery packets are encoded per
// E1.31 and sent through the queued senders of HighPerfComm; received data and synchronization
// packets of other sources are parsed and handed to the receive callback. Universes are received
// by joining their multicast groups (239.255.hi.lo), counted separately for input and triggers.
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using Haukcode.HighPerfComm;
using Haukcode.sACN.Model;

namespace Haukcode.sACN;

public class ReceiveDataPacket
{
    public double TimestampMS { get; set; }

    public SACNPacket Packet { get; set; } = default!;

    public IPEndPoint Source { get; set; } = default!;

    /// <summary>The multicast group the packet came to; null for a unicast packet</summary>
    public IPEndPoint? Destination { get; set; }
}

public class SACNClient : Client<SACNClient.SendData, ReceiveDataPacket>
{
    public class SendData(IPEndPoint destination) : HighPerfComm.SendData
    {
        public IPEndPoint Destination { get; set; } = destination;
    }

    [Flags]
    private enum Subscription
    {
        None = 0,
        Input = 1,
        Trigger = 2
    }

    public const int DefaultPort = 5568;
    public const ushort DiscoveryUniverse = 64214;
    private const int ReceiveBufferSize = 2720000;
    private const int PacketBufferSize = 1500;
    private const int UniversesPerDiscoveryPage = 512;

    private readonly Guid cid;
    private readonly string sourceName;
    private readonly IPAddress localAddress;
    private readonly Socket[] sendSockets;
    private readonly byte[] sequences = new byte[65536];
    private readonly byte[] syncSequences = new byte[65536];
    private readonly Subscription[] subscriptions = new Subscription[65536];
    private readonly ConcurrentDictionary<IPAddress, IPEndPoint> endPoints = new();
    private readonly object subscriptionLock = new();
    private Socket? listenSocket;
    private int port;
    private bool discoveryJoined;

    public SACNClient(Guid cid, string sourceName, IPAddress localAddress, Func<ReceiveDataPacket, Task> channelWriter, Action channelWriterComplete, int port = DefaultPort, int senderCount = 1)
        : base(port, PacketBufferSize, channelWriter, channelWriterComplete, senderCount)
    {
        this.cid = cid;
        this.sourceName = sourceName;
        this.localAddress = localAddress;
        LocalEndPoint = new IPEndPoint(localAddress, port);

        sendSockets = new Socket[senderThreads];
        for (int i = 0; i < sendSockets.Length; i++)
        {
            var socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
            Network.Utils.SetSocketOptions(socket);
            socket.Bind(new IPEndPoint(localAddress, 0));
            socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, 20);
            socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface, localAddress.GetAddressBytes());
            sendSockets[i] = socket;
        }
    }

    public bool KernelReceiveTimestampsActive => false;

    public bool KernelReceiveTimestampsObserved => false;

    /// <summary>The receive buffer size granted by the kernel; on Linux the reported (doubled) amount is halved</summary>
    public int? ActualReceiveBufferSize => listenSocket is { } socket ? (OperatingSystem.IsLinux() ? socket.ReceiveBufferSize / 2 : socket.ReceiveBufferSize) : null;

    public static IPAddress GetMulticastAddress(ushort universe) => new IPAddress(new byte[] { 239, 255, (byte)(universe >> 8), (byte)universe });

    public void JoinDiscoveryMulticastGroup()
    {
        lock (subscriptionLock)
        {
            if (!discoveryJoined)
                SetMembership(DiscoveryUniverse, SocketOptionName.AddMembership);
            discoveryJoined = true;
        }
    }

    public void DropDiscoveryMulticastGroup()
    {
        lock (subscriptionLock)
        {
            if (discoveryJoined)
                SetMembership(DiscoveryUniverse, SocketOptionName.DropMembership);
            discoveryJoined = false;
        }
    }

    public void JoinDMXUniverse(ushort universe) => Subscribe(universe, Subscription.Input);

    public void JoinDMXUniverseForTrigger(ushort universe) => Subscribe(universe, Subscription.Trigger);

    public void DropDMXUniverse(ushort universe) => Unsubscribe(universe, Subscription.Input);

    public void DropAllInputUniverses() => DropAll(Subscription.Input);

    public void DropAllTriggerUniverses() => DropAll(Subscription.Trigger);

    private void Subscribe(ushort universe, Subscription mode)
    {
        lock (subscriptionLock)
        {
            if (subscriptions[universe] == Subscription.None)
                SetMembership(universe, SocketOptionName.AddMembership);

            subscriptions[universe] |= mode;
        }
    }

    private void Unsubscribe(ushort universe, Subscription mode)
    {
        lock (subscriptionLock)
        {
            if (subscriptions[universe] == Subscription.None)
                return;

            subscriptions[universe] &= ~mode;

            if (subscriptions[universe] == Subscription.None)
                SetMembership(universe, SocketOptionName.DropMembership);
        }
    }

    private void DropAll(Subscription mode)
    {
        lock (subscriptionLock)
        {
            for (int universe = 0; universe < subscriptions.Length; universe++)
            {
                if ((subscriptions[universe] & mode) != 0)
                    Unsubscribe((ushort)universe, mode);
            }
        }
    }

    private void SetMembership(ushort universe, SocketOptionName option)
    {
        if (listenSocket == null)
            return;

        try
        {
            listenSocket.SetSocketOption(SocketOptionLevel.IP, option, new MulticastOption(GetMulticastAddress(universe), localAddress));
        }
        catch (SocketException) when (option == SocketOptionName.DropMembership)
        {
        }
    }

    /// <summary>
    /// Sends one DMX data packet, to a unicast destination or the universe's multicast group.
    /// </summary>
    /// <param name="keepAlive">A repeat of unchanged data, dropped first when the send queue is full</param>
    /// <param name="reorder">Allows the packet on any sender; otherwise the universe keeps its sender and so its order</param>
    /// <param name="blocking">The task completes when the packet is sent, rather than when it is queued</param>
    public Task SendDmxData(IPAddress? destination, ushort universe, ReadOnlyMemory<byte> data, byte priority = 100, ushort syncAddress = 0, byte startCode = 0,
        bool preview = false, bool keepAlive = false, bool reorder = false, bool blocking = false)
    {
        if (universe is < 1 or > 63999)
            throw new ArgumentOutOfRangeException(nameof(universe), universe, "Universe must be 1-63999");

        if (data.Length > 512)
            throw new ArgumentOutOfRangeException(nameof(data), data.Length, "At most 512 slots");

        if (!IsOperational)
            return Task.CompletedTask;

        byte sequence;
        lock (sequences)
            sequence = sequences[universe]++;

        var target = GetEndPoint(destination ?? GetMulticastAddress(universe));
        var options = preview ? DataFramingLayer.OptionPreview : (byte)0;
        var lane = reorder ? (ushort)(sequence % senderThreads) : universe;

        var task = QueuePacket(SACNPacket.DataHeaderLength + data.Length, !keepAlive, () => CreateSendData(target), memory =>
        {
            var span = memory.Span;
            var length = SACNPacket.DataHeaderLength + data.Length;
            SACNPacket.WriteRootLayer(span, length, SACNPacket.VectorRootData, cid);
            SACNPacket.WriteFlagsAndLength(span[38..], length - 38);
            BinaryPrimitives.WriteUInt32BigEndian(span[40..], SACNPacket.VectorDataPacket);
            SACNPacket.WriteSourceName(span[44..], sourceName);
            span[108] = priority;
            BinaryPrimitives.WriteUInt16BigEndian(span[109..], syncAddress);
            span[111] = sequence;
            span[112] = options;
            BinaryPrimitives.WriteUInt16BigEndian(span[113..], universe);
            SACNPacket.WriteFlagsAndLength(span[115..], length - 115);
            span[117] = SACNPacket.VectorDmpSetProperty;
            span[118] = 0xA1;
            BinaryPrimitives.WriteUInt16BigEndian(span[119..], 0);
            BinaryPrimitives.WriteUInt16BigEndian(span[121..], 1);
            BinaryPrimitives.WriteUInt16BigEndian(span[123..], (ushort)(data.Length + 1));
            span[125] = startCode;
            data.Span.CopyTo(span[126..]);
            return length;
        }, lane);

        return blocking ? task.AsTask() : Task.CompletedTask;
    }

    /// <summary>Sends a synchronization packet to a unicast destination or the sync address's multicast group</summary>
    public Task SendSync(IPAddress? destination, ushort syncAddress)
    {
        if (syncAddress is < 1 or > 63999)
            throw new ArgumentOutOfRangeException(nameof(syncAddress), syncAddress, "Sync address must be 1-63999");

        if (!IsOperational)
            return Task.CompletedTask;

        byte sequence;
        lock (syncSequences)
            sequence = syncSequences[syncAddress]++;

        var target = GetEndPoint(destination ?? GetMulticastAddress(syncAddress));

        // Sent only after every data packet queued before it, on all senders
        return QueueBarrierPacket(SACNPacket.SyncLength, () => CreateSendData(target), memory =>
        {
            var span = memory.Span;
            SACNPacket.WriteRootLayer(span, SACNPacket.SyncLength, SACNPacket.VectorRootExtended, cid);
            SACNPacket.WriteFlagsAndLength(span[38..], SACNPacket.SyncLength - 38);
            BinaryPrimitives.WriteUInt32BigEndian(span[40..], SACNPacket.VectorExtendedSynchronization);
            span[44] = sequence;
            BinaryPrimitives.WriteUInt16BigEndian(span[45..], syncAddress);
            span[47] = 0;
            span[48] = 0;
            return SACNPacket.SyncLength;
        }).AsTask();
    }

    /// <summary>
    /// Announces the universes this source sends (E1.31 universe discovery), in pages of 512 sorted
    /// universes, to a unicast destination or the discovery multicast group.
    /// </summary>
    public Task SendUniverseDiscovery(IPAddress? destination, IEnumerable<ushort> universes, bool important = false)
    {
        if (!IsOperational)
            return Task.CompletedTask;

        var sorted = universes.Distinct().Order().ToArray();
        var pageCount = Math.Max(1, (sorted.Length + UniversesPerDiscoveryPage - 1) / UniversesPerDiscoveryPage);
        var target = GetEndPoint(destination ?? GetMulticastAddress(DiscoveryUniverse));
        var tasks = new List<Task>();

        for (int page = 0; page < pageCount; page++)
        {
            var list = sorted.Skip(page * UniversesPerDiscoveryPage).Take(UniversesPerDiscoveryPage).ToArray();
            var length = SACNPacket.DiscoveryHeaderLength + list.Length * 2;
            var pageNumber = (byte)page;
            var lastPage = (byte)(pageCount - 1);

            tasks.Add(QueuePacket(length, important, () => CreateSendData(target), memory =>
            {
                var span = memory.Span;
                SACNPacket.WriteRootLayer(span, length, SACNPacket.VectorRootExtended, cid);
                SACNPacket.WriteFlagsAndLength(span[38..], length - 38);
                BinaryPrimitives.WriteUInt32BigEndian(span[40..], SACNPacket.VectorExtendedDiscovery);
                SACNPacket.WriteSourceName(span[44..], sourceName);
                BinaryPrimitives.WriteUInt32BigEndian(span[108..], 0);
                SACNPacket.WriteFlagsAndLength(span[112..], length - 112);
                BinaryPrimitives.WriteUInt32BigEndian(span[114..], SACNPacket.VectorDiscoveryUniverseList);
                span[118] = pageNumber;
                span[119] = lastPage;
                for (int i = 0; i < list.Length; i++)
                    BinaryPrimitives.WriteUInt16BigEndian(span[(120 + i * 2)..], list[i]);
                return length;
            }).AsTask());
        }

        return Task.WhenAll(tasks);
    }

    private IPEndPoint GetEndPoint(IPAddress address) => endPoints.GetOrAdd(address, x => new IPEndPoint(x, port));

    private SendData CreateSendData(IPEndPoint destination)
    {
        var sendData = RentSendData();
        if (sendData == null)
            return new SendData(destination);

        sendData.Destination = destination;
        return sendData;
    }

    protected override int SendPacket(SendData sendData, ReadOnlyMemory<byte> payload, int senderIndex)
        => sendSockets[senderIndex].SendTo(payload.Span, SocketFlags.None, sendData.Destination);

    protected override int ReceiveData(Memory<byte> memory, out IPEndPoint? remoteEndPoint, out IPAddress? destinationAddress)
    {
        if (!MemoryMarshal.TryGetArray<byte>(memory, out var segment))
            throw new InvalidOperationException("Expected an array-backed receive buffer");

        var flags = SocketFlags.None;
        EndPoint endPoint = new IPEndPoint(IPAddress.Any, 0);
        var length = listenSocket!.ReceiveMessageFrom(segment.Array!, segment.Offset, segment.Count, ref flags, ref endPoint, out var info);
        remoteEndPoint = (IPEndPoint)endPoint;
        destinationAddress = info.Address;
        return length;
    }

    protected override void InitializeReceiveSocket()
    {
        port = base.LocalEndPoint.Port;
        listenSocket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        Network.Utils.SetSocketOptions(listenSocket);
        listenSocket.ReceiveBufferSize = ReceiveBufferSize;
        listenSocket.Bind(new IPEndPoint(IPAddress.Any, port));
    }

    protected override void DisposeReceiveSocket()
    {
        listenSocket?.Dispose();
        listenSocket = null;
    }

    protected override ReceiveDataPacket? TryParseObject(ReadOnlyMemory<byte> buffer, double timestampMS, IPEndPoint sourceIP, IPAddress destinationIP)
    {
        var packet = SACNPacket.Parse(buffer.ToArray());

        // Our own multicast comes back over loopback: it is not input
        if (packet == null || packet.RootLayer.UUID == cid)
            return null;

        return new ReceiveDataPacket
        {
            TimestampMS = timestampMS,
            Packet = packet,
            Source = sourceIP,
            Destination = Network.Utils.IsMulticast(destinationIP) ? new IPEndPoint(destinationIP, port) : null
        };
    }

    protected override void Dispose(bool disposing)
    {
        base.Dispose(disposing);

        if (disposing)
        {
            foreach (var socket in sendSockets ?? Array.Empty<Socket>())
                socket?.Dispose();
        }
    }
}
