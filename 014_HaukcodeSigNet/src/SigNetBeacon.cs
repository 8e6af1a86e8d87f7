/*
 * Sends a beacon datagram to the node beacon multicast group from a timer that fires immediately
 * and then every Interval. The constructor binds a UDP socket to the local address and sets
 * multicast TTL, loopback and interface. Each tick serializes a datagram through WriteBeacon with
 * the next message id and the current DeviceInfo. sendLock orders sends against Dispose, and
 * socket errors are reported through SendFailed.
 */
using System.Net;
using System.Net.Sockets;
using Haukcode.Network;
using Haukcode.SigNet.Model;

namespace Haukcode.SigNet;

/// <summary>
/// Announces presence on the node beacon group: an unsolicited POLLREPLY followed by the
/// device label, role bitmask and endpoint count, sent every five seconds.
/// </summary>
public sealed class SigNetBeacon : IDisposable
{
    public static readonly TimeSpan Interval = TimeSpan.FromSeconds(5);

    private readonly Socket socket;
    private readonly IPEndPoint destination;
    private readonly System.Threading.ITimer timer;
    private readonly object sendLock = new();
    /// <summary>
    /// Volatile so a value set from another thread is seen by the timer callback, which reads it
    /// without taking a separate lock.
    /// </summary>
    private volatile SigNetDeviceInfo deviceInfo;
    /// <summary>
    /// Pre-incremented before each send, so the first beacon carries 1.
    /// </summary>
    private ushort messageId;
    private bool disposed;

    public SigNetBeacon(Tuid tuid, SigNetDeviceInfo deviceInfo, IPAddress localAddress,
        int port = SigNetClient.DefaultPort, bool multicastLoopback = false,
        TimeProvider? timeProvider = null)
    {
        ArgumentNullException.ThrowIfNull(deviceInfo);
        ArgumentNullException.ThrowIfNull(localAddress);
        this.Tuid = tuid;
        this.deviceInfo = deviceInfo;
        this.destination = new IPEndPoint(SigNetMulticast.NodeBeacon, port);

        this.socket = new Socket(AddressFamily.InterNetwork, SocketType.Dgram, ProtocolType.Udp);
        try
        {
            Utils.SetSocketOptions(this.socket);
            this.socket.MulticastLoopback = multicastLoopback;
            // Port 0 lets the operating system pick the source port.
            this.socket.Bind(new IPEndPoint(localAddress, 0));
            this.socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastTimeToLive, SigNetClient.MulticastTtl);
            // With IPAddress.Any the outgoing multicast interface is left to the operating
            // system's routing.
            if (!localAddress.Equals(IPAddress.Any))
            {
                this.socket.SetSocketOption(SocketOptionLevel.IP, SocketOptionName.MulticastInterface,
                    localAddress.GetAddressBytes());
            }
        }
        catch
        {
            // Releases the socket if any setup step throws, then rethrows the original error.
            this.socket.Dispose();
            throw;
        }

        // The timer is created last, so no callback can run before the socket is configured; a
        // zero due time sends the first beacon at once.
        this.timer = (timeProvider ?? TimeProvider.System)
            .CreateTimer(_ => this.SendBeacon(), null, TimeSpan.Zero, Interval);
    }

    public Tuid Tuid { get; }

    public SigNetDeviceInfo DeviceInfo
    {
        get => this.deviceInfo;
        set => this.deviceInfo = value ?? throw new ArgumentNullException(nameof(value));
    }

    /// <summary>Raised when a beacon send fails; the timer keeps running.</summary>
    public event EventHandler<Exception>? SendFailed;

    /// <summary>Test hook — captures the destination and payload instead of sending on the wire.</summary>
    internal Func<IPEndPoint, byte[], bool>? SendInterceptor { get; set; }

    /// <summary>Serializes one beacon datagram into <paramref name="destination"/>.</summary>
    public static int WriteBeacon(Span<byte> destination, ushort messageId, Tuid tuid, SigNetDeviceInfo deviceInfo)
    {
        // The 1200-byte TLV size matches GetMaxLength(1200) in SendBeacon, which sizes the outer
        // packet buffer.
        Span<byte> tlv = stackalloc byte[1200];
        TlvWriter writer = new(tlv);
        // The PollReply is written into a 12-byte slot reserved under type 2.
        new PollReply(tuid, deviceInfo.SoemCode, 0).WriteTo(writer.Reserve(2, 12));
        TextPayload.WriteLabel(ref writer, 1541, deviceInfo.DeviceLabel);
        writer.WriteUInt32(1545, (uint)deviceInfo.Roles);
        // Only the number of endpoints is sent, not their contents.
        writer.WriteUInt16(1538, (ushort)deviceInfo.Endpoints.Count);
        SigNetSecurityHeader header = new(255, new SenderId(tuid, 0), 0, 0, 0);
        // The TLV bytes written so far become the payload, with an empty trailing span.
        return SigNetPacketWriter.Write(destination, messageId, SigNetPath.NodeBeacon(tuid), in header, writer.Written, ReadOnlySpan<byte>.Empty);
    }

    public void Dispose()
    {
        // The flag is set under the lock, so a running SendBeacon finishes first and repeated
        // Dispose calls return early.
        lock (this.sendLock)
        {
            if (this.disposed)
            {
                return;
            }

            this.disposed = true;
        }

        // A callback that runs after this point sees disposed set and returns without touching the
        // socket.
        this.timer.Dispose();
        this.socket.Dispose();
    }

    private void SendBeacon()
    {
        lock (this.sendLock)
        {
            if (this.disposed)
            {
                return;
            }

            try
            {
                byte[] packet = new byte[SigNetPacketWriter.GetMaxLength(1200)];
                int length = WriteBeacon(packet, ++this.messageId, this.Tuid, this.deviceInfo);
                // The interceptor receives a trimmed copy of the datagram; returning true skips
                // the real send.
                if (this.SendInterceptor?.Invoke(this.destination, packet[..length]) == true)
                {
                    return;
                }

                this.socket.SendTo(packet.AsSpan(0, length), SocketFlags.None, this.destination);
            }
            catch (Exception ex) when (ex is SocketException or ObjectDisposedException)
            {
                this.SendFailed?.Invoke(this, ex);
            }
        }
    }
}
