// Stand-in for the Haukcode.KiNet library (not served by any registry): KiNet packets as sent to
// LED power/data supplies. Every packet starts with the little-endian header: magic 0x4ADC0104,
// version, type and sequence number.
using System.Buffers.Binary;

namespace Haukcode.KiNet.Model;

public abstract class KiNetPacket
{
    public const uint Magic = 0x4ADC0104;
    public const int HeaderLength = 12;

    protected KiNetPacket(ushort version, ushort type)
    {
        Version = version;
        Type = type;
    }

    public ushort Version { get; }

    public ushort Type { get; }

    public uint Sequence { get; set; }

    public int Length => HeaderLength + BodyLength;

    protected abstract int BodyLength { get; }

    public int WriteTo(Span<byte> destination)
    {
        BinaryPrimitives.WriteUInt32LittleEndian(destination, Magic);
        BinaryPrimitives.WriteUInt16LittleEndian(destination[4..], Version);
        BinaryPrimitives.WriteUInt16LittleEndian(destination[6..], Type);
        BinaryPrimitives.WriteUInt32LittleEndian(destination[8..], Sequence);
        WriteBody(destination[HeaderLength..]);
        return Length;
    }

    protected abstract void WriteBody(Span<byte> body);
}

/// <summary>Asks the supplies on the network for their ports</summary>
public sealed class DiscoverPortsRequest() : KiNetPacket(2, 0x000A)
{
    protected override int BodyLength => 4;

    protected override void WriteBody(Span<byte> body) => body[..4].Clear();
}

/// <summary>Version 1 DMXOUT: one universe of a supply, start code then slots</summary>
public sealed class DmxOutPacket(byte universe, ReadOnlyMemory<byte> data, byte flags) : KiNetPacket(1, 0x0101)
{
    protected override int BodyLength => 8 + 1 + data.Length;

    protected override void WriteBody(Span<byte> body)
    {
        body[0] = 0;
        body[1] = flags;
        BinaryPrimitives.WriteUInt16LittleEndian(body[2..], 0);
        // Universe 0 addresses every universe of the supply
        BinaryPrimitives.WriteUInt32LittleEndian(body[4..], universe == 0 ? uint.MaxValue : universe);
        body[8] = 0;
        data.Span.CopyTo(body[9..]);
    }
}

/// <summary>Version 2 PORTOUT: the slots of one output port of a supply</summary>
public sealed class PortOutPacket(byte port, ReadOnlyMemory<byte> data, byte flags) : KiNetPacket(2, 0x0108)
{
    protected override int BodyLength => 12 + data.Length;

    protected override void WriteBody(Span<byte> body)
    {
        BinaryPrimitives.WriteUInt32LittleEndian(body, uint.MaxValue);
        body[4] = port;
        body[5] = 0;
        BinaryPrimitives.WriteUInt16LittleEndian(body[6..], flags);
        BinaryPrimitives.WriteUInt16LittleEndian(body[8..], (ushort)data.Length);
        BinaryPrimitives.WriteUInt16LittleEndian(body[10..], 0);
        data.Span.CopyTo(body[12..]);
    }
}

/// <summary>Version 2 PORTOUT_SYNC: the supplies output the PORTOUT data they hold</summary>
public sealed class PortOutSyncPacket() : KiNetPacket(2, 0x0109)
{
    protected override int BodyLength => 4;

    protected override void WriteBody(Span<byte> body) => body[..4].Clear();
}
