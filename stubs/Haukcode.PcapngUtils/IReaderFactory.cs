// Stand-in for the Haukcode.PcapngUtils library (not served by any registry): opens a pcap or pcapng
// capture by its leading magic number and reads its packets.
using System.Buffers.Binary;
using Haukcode.PcapngUtils.Common;

namespace Haukcode.PcapngUtils;

public static class IReaderFactory
{
    /// <exception cref="ArgumentException">The stream is neither a pcap nor a pcapng capture</exception>
    public static IReader GetReader(Stream stream)
    {
        Span<byte> magic = stackalloc byte[4];
        var start = stream.Position;
        stream.ReadExactly(magic);
        stream.Position = start;

        var value = BinaryPrimitives.ReadUInt32LittleEndian(magic);

        return value switch
        {
            0xA1B2C3D4 or 0xD4C3B2A1 or 0xA1B23C4D or 0x4D3CB2A1 => new PcapReader(stream),
            0x0A0D0D0A => new PcapngReader(stream),
            _ => throw new ArgumentException("Not a pcap or pcapng capture", nameof(stream))
        };
    }
}

/// <summary>Classic pcap: a 24 byte global header, then records of a 16 byte header and the frame</summary>
internal sealed class PcapReader : IReader
{
    private readonly Stream stream;
    private readonly bool bigEndian;
    private readonly bool nanoseconds;
    private readonly long firstPacket;
    private readonly byte[] header = new byte[16];
    private byte[] buffer = new byte[65536];

    public PcapReader(Stream stream)
    {
        this.stream = stream;
        var global = new byte[24];
        stream.ReadExactly(global);
        var magic = BinaryPrimitives.ReadUInt32LittleEndian(global);
        bigEndian = magic is 0xD4C3B2A1 or 0x4D3CB2A1;
        nanoseconds = magic is 0xA1B23C4D or 0x4D3CB2A1;
        firstPacket = stream.Position;
    }

    public long Position { get => stream.Position; set => stream.Position = value; }

    public bool MoreAvailable => stream.Position < stream.Length;

    public void Rewind() => stream.Position = firstPacket;

    public bool ReadNextPacket(ref PacketMemory packet)
    {
        if (stream.ReadAtLeast(header, header.Length, throwOnEndOfStream: false) < header.Length)
            return false;

        var seconds = ReadUInt32(0);
        var fraction = ReadUInt32(4);
        var length = (int)ReadUInt32(8);

        if (buffer.Length < length)
            buffer = new byte[length];

        if (stream.ReadAtLeast(buffer.AsSpan(0, length), length, throwOnEndOfStream: false) < length)
            return false;

        packet.Data = buffer.AsMemory(0, length);
        packet.Seconds = seconds;
        packet.Microseconds = nanoseconds ? fraction / 1000 : fraction;
        return true;
    }

    private uint ReadUInt32(int offset) => bigEndian
        ? BinaryPrimitives.ReadUInt32BigEndian(header.AsSpan(offset))
        : BinaryPrimitives.ReadUInt32LittleEndian(header.AsSpan(offset));

    public void Dispose() => stream.Dispose();
}

/// <summary>
/// pcapng: blocks of type, length, body and length again. Section headers give the byte order,
/// interface descriptions the timestamp resolution, and enhanced, simple and obsolete packet blocks
/// the frames.
/// </summary>
internal sealed class PcapngReader : IReader
{
    private const uint SectionHeaderBlock = 0x0A0D0D0A;
    private const uint InterfaceDescriptionBlock = 1;
    private const uint ObsoletePacketBlock = 2;
    private const uint SimplePacketBlock = 3;
    private const uint EnhancedPacketBlock = 6;

    private readonly Stream stream;
    private readonly long firstBlock;
    private readonly List<ulong> ticksPerSecond = new();
    private bool bigEndian;
    private byte[] block = new byte[65536];

    public PcapngReader(Stream stream)
    {
        this.stream = stream;
        firstBlock = stream.Position;
    }

    public long Position { get => stream.Position; set => stream.Position = value; }

    public bool MoreAvailable => stream.Position < stream.Length;

    public void Rewind()
    {
        stream.Position = firstBlock;
        ticksPerSecond.Clear();
    }

    public bool ReadNextPacket(ref PacketMemory packet)
    {
        Span<byte> head = stackalloc byte[8];

        while (stream.ReadAtLeast(head, 8, throwOnEndOfStream: false) == 8)
        {
            var type = BinaryPrimitives.ReadUInt32LittleEndian(head);

            // The byte order of a section is set by its header's byte order magic
            if (type == SectionHeaderBlock)
            {
                Span<byte> order = stackalloc byte[4];
                stream.ReadExactly(order);
                bigEndian = BinaryPrimitives.ReadUInt32LittleEndian(order) != 0x1A2B3C4D;
                ticksPerSecond.Clear();
                stream.Position -= 4;
            }

            var length = (int)ReadUInt32(head[4..]);
            if (length < 12)
                throw new InvalidDataException("Invalid pcapng block length");

            var bodyLength = length - 12;
            if (block.Length < bodyLength)
                block = new byte[bodyLength];

            var body = block.AsSpan(0, bodyLength);
            stream.ReadExactly(body);
            stream.Position += 4;

            switch (type == SectionHeaderBlock ? SectionHeaderBlock : ReadUInt32(head))
            {
            case InterfaceDescriptionBlock:
                ticksPerSecond.Add(ReadResolution(body));
                break;
            case EnhancedPacketBlock:
                SetPacket(ref packet, (int)ReadUInt32(body), ((ulong)ReadUInt32(body[4..]) << 32) | ReadUInt32(body[8..]), 20, (int)ReadUInt32(body[12..]));
                return true;
            case ObsoletePacketBlock:
                SetPacket(ref packet, ReadUInt16(body), ((ulong)ReadUInt32(body[4..]) << 32) | ReadUInt32(body[8..]), 20, (int)ReadUInt32(body[12..]));
                return true;
            case SimplePacketBlock:
                var captured = Math.Min((int)ReadUInt32(body), bodyLength - 4);
                packet.Data = block.AsMemory(4, captured);
                packet.Seconds = 0;
                packet.Microseconds = 0;
                return true;
            }
        }

        return false;
    }

    private void SetPacket(ref PacketMemory packet, int interfaceId, ulong timestamp, int dataOffset, int capturedLength)
    {
        var resolution = interfaceId < ticksPerSecond.Count ? ticksPerSecond[interfaceId] : 1_000_000UL;
        packet.Data = block.AsMemory(dataOffset, capturedLength);
        packet.Seconds = timestamp / resolution;
        packet.Microseconds = (ulong)((double)(timestamp % resolution) * 1_000_000 / resolution);
    }

    /// <summary>The if_tsresol option (9): 10^-n, or 2^-n with the high bit set; microseconds without it</summary>
    private ulong ReadResolution(ReadOnlySpan<byte> body)
    {
        var offset = 8;

        while (offset + 4 <= body.Length)
        {
            var code = ReadUInt16(body[offset..]);
            var length = ReadUInt16(body[(offset + 2)..]);

            if (code == 0)
                break;

            if (code == 9 && length >= 1)
            {
                var value = body[offset + 4];
                return (value & 0x80) != 0 ? 1UL << (value & 0x7F) : (ulong)Math.Pow(10, value);
            }

            offset += 4 + (length + 3) / 4 * 4;
        }

        return 1_000_000;
    }

    private uint ReadUInt32(ReadOnlySpan<byte> span) => bigEndian ? BinaryPrimitives.ReadUInt32BigEndian(span) : BinaryPrimitives.ReadUInt32LittleEndian(span);

    private ushort ReadUInt16(ReadOnlySpan<byte> span) => bigEndian ? BinaryPrimitives.ReadUInt16BigEndian(span) : BinaryPrimitives.ReadUInt16LittleEndian(span);

    public void Dispose() => stream.Dispose();
}
