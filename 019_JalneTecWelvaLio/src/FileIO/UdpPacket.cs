using System.Buffers.Binary;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
/// An Ethernet/IPv4/UDP frame as stored in a capture: reads the headers of a captured frame and
/// writes the headers in front of a payload.
/// </summary>
public class UdpPacket : Ipv4Packet
{
    private const int UdpHeaderSize = 8;
    private const byte ProtocolUdp = 17;

    /// <param name="length">UDP payload length, -1 while unknown; set by every read and write.</param>
    public UdpPacket(int length)
    {
        Length = length;
    }

    public ushort SourcePort { get; set; }
    public ushort DestinationPort { get; set; }

    /// <summary>UDP payload length of the last packet read or written.</summary>
    public int Length { get; private set; }

    /// <summary>
    /// Reads a captured Ethernet frame. Returns false for anything that isn't IPv4/UDP; otherwise
    /// <paramref name="offset"/> points at the UDP payload.
    /// </summary>
    public bool ReadPacket(ReadOnlySpan<byte> frame, ref int offset)
    {
        int ipOffset = 0;
        int ipPayload = ReadIpv4(frame, ref ipOffset);
        if (ipPayload < UdpHeaderSize || Protocol != ProtocolUdp)
            return false;

        var udp = frame[ipOffset..];
        SourcePort = BinaryPrimitives.ReadUInt16BigEndian(udp);
        DestinationPort = BinaryPrimitives.ReadUInt16BigEndian(udp[2..]);
        int udpLength = BinaryPrimitives.ReadUInt16BigEndian(udp[4..]);
        if (udpLength < UdpHeaderSize || udpLength > ipPayload)
            return false;

        Length = udpLength - UdpHeaderSize;
        offset = ipOffset + UdpHeaderSize;
        return true;
    }

    /// <summary>
    /// Writes the headers followed by <paramref name="payload"/> and returns the frame length.
    /// </summary>
    public int WriteFrame(Span<byte> frame, ReadOnlySpan<byte> payload)
    {
        int headerSize = WriteIpv4(frame, ProtocolUdp, UdpHeaderSize + payload.Length);
        var udp = frame[headerSize..];
        BinaryPrimitives.WriteUInt16BigEndian(udp, SourcePort);
        BinaryPrimitives.WriteUInt16BigEndian(udp[2..], DestinationPort);
        BinaryPrimitives.WriteUInt16BigEndian(udp[4..], (ushort)(UdpHeaderSize + payload.Length));
        BinaryPrimitives.WriteUInt16BigEndian(udp[6..], 0); // no checksum
        payload.CopyTo(udp[UdpHeaderSize..]);

        Length = payload.Length;
        return headerSize + UdpHeaderSize + payload.Length;
    }
}
