using System.Buffers.Binary;
using System.Net;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
/// The Ethernet and IPv4 headers of a captured frame. One instance is reused for every packet, so
/// its values are only valid until the next read or write.
/// </summary>
public class Ipv4Packet
{
    protected const int EthernetHeaderSize = 14;
    protected const int Ipv4HeaderSize = 20;
    private const ushort EtherTypeIpv4 = 0x0800;
    private const ushort EtherTypeVlan = 0x8100;

    public byte[] SourceMac { get; set; } = new byte[6];
    public byte[] DestinationMac { get; set; } = new byte[6];
    public IPAddress SourceAddress { get; set; } = IPAddress.Any;
    public IPAddress DestinationAddress { get; set; } = IPAddress.Any;
    public byte TimeToLive { get; set; } = 64;
    public byte Protocol { get; protected set; }

    /// <summary>
    /// Multicast for 224.0.0.0/4, broadcast for 255.255.255.255 or an all-ones host part of a /24,
    /// otherwise unicast.
    /// </summary>
    public IPAddressType DestinationAddressType
    {
        get
        {
            Span<byte> b = stackalloc byte[4];
            if (!DestinationAddress.TryWriteBytes(b, out _))
                return IPAddressType.Unknown;
            if (b[0] >= 224 && b[0] <= 239)
                return IPAddressType.Multicast;
            if (b[3] == 255)
                return IPAddressType.Broadcast;
            return IPAddressType.Unicast;
        }
    }

    /// <summary>
    /// Reads the Ethernet and IPv4 headers from the start of <paramref name="frame"/>. On success
    /// <paramref name="offset"/> points at the IPv4 payload and the return value is its length
    /// (the IP total length less the header), otherwise -1 for anything that isn't IPv4.
    /// </summary>
    protected int ReadIpv4(ReadOnlySpan<byte> frame, ref int offset)
    {
        if (frame.Length < EthernetHeaderSize + Ipv4HeaderSize)
            return -1;

        int pos = 12;
        ushort etherType = BinaryPrimitives.ReadUInt16BigEndian(frame[pos..]);
        if (etherType == EtherTypeVlan)
        {
            pos += 4;
            etherType = BinaryPrimitives.ReadUInt16BigEndian(frame[pos..]);
        }
        if (etherType != EtherTypeIpv4)
            return -1;
        pos += 2;

        frame[..6].CopyTo(DestinationMac);
        frame[6..12].CopyTo(SourceMac);

        var ip = frame[pos..];
        if (ip.Length < Ipv4HeaderSize || ip[0] >> 4 != 4)
            return -1;
        int headerLength = (ip[0] & 0x0F) * 4;
        int totalLength = BinaryPrimitives.ReadUInt16BigEndian(ip[2..]);
        if (headerLength < Ipv4HeaderSize || totalLength < headerLength || totalLength > ip.Length)
            return -1;

        TimeToLive = ip[8];
        Protocol = ip[9];
        SourceAddress = new IPAddress(ip.Slice(12, 4));
        DestinationAddress = new IPAddress(ip.Slice(16, 4));

        offset = pos + headerLength;
        return totalLength - headerLength;
    }

    /// <summary>
    /// Writes the Ethernet and IPv4 headers for a payload of <paramref name="payloadLength"/>
    /// bytes and returns the header size.
    /// </summary>
    protected int WriteIpv4(Span<byte> frame, byte protocol, int payloadLength)
    {
        DestinationMac.AsSpan(0, 6).CopyTo(frame);
        SourceMac.AsSpan(0, 6).CopyTo(frame[6..]);
        BinaryPrimitives.WriteUInt16BigEndian(frame[12..], EtherTypeIpv4);

        var ip = frame.Slice(EthernetHeaderSize, Ipv4HeaderSize);
        ip.Clear();
        ip[0] = 0x45;
        BinaryPrimitives.WriteUInt16BigEndian(ip[2..], (ushort)(Ipv4HeaderSize + payloadLength));
        ip[6] = 0x40; // don't fragment
        ip[8] = TimeToLive;
        ip[9] = Protocol = protocol;
        SourceAddress.TryWriteBytes(ip[12..], out _);
        DestinationAddress.TryWriteBytes(ip[16..], out _);

        uint sum = 0;
        for (int i = 0; i < Ipv4HeaderSize; i += 2)
            sum += BinaryPrimitives.ReadUInt16BigEndian(ip[i..]);
        while (sum > 0xFFFF)
            sum = (sum & 0xFFFF) + (sum >> 16);
        BinaryPrimitives.WriteUInt16BigEndian(ip[10..], (ushort)~sum);

        return EthernetHeaderSize + Ipv4HeaderSize;
    }
}
