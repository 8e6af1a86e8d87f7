// Stand-in for the Haukcode.sACN library (not served by any registry): the layers of an E1.31
// (sACN) packet, written and read in the layout of ANSI E1.31: the ACN root layer, a data or a
// synchronization framing layer, and the DMP layer carrying the slots.
using System.Buffers.Binary;
using System.Text;

namespace Haukcode.sACN.Model;

public sealed class SACNPacket
{
    public const uint VectorRootData = 0x00000004;
    public const uint VectorRootExtended = 0x00000008;
    public const uint VectorDataPacket = 0x00000002;
    public const uint VectorExtendedSynchronization = 0x00000001;
    public const uint VectorExtendedDiscovery = 0x00000002;
    public const uint VectorDiscoveryUniverseList = 0x00000001;
    public const byte VectorDmpSetProperty = 0x02;
    public const int DataHeaderLength = 126;
    public const int SyncLength = 49;
    public const int DiscoveryHeaderLength = 120;

    private static readonly byte[] acnPacketIdentifier = "ASC-E1.17\0\0\0"u8.ToArray();

    public RootLayer RootLayer { get; init; } = default!;

    /// <summary>The sequence number of the framing layer</summary>
    public byte SequenceId => RootLayer.FramingLayer switch
    {
        DataFramingLayer data => data.SequenceId,
        SyncFramingLayer sync => sync.SequenceId,
        _ => 0
    };

    /// <summary>Reads a data or synchronization packet; null for anything else, such as universe discovery</summary>
    public static SACNPacket? Parse(ReadOnlyMemory<byte> datagram)
    {
        var span = datagram.Span;

        if (span.Length < SyncLength
            || BinaryPrimitives.ReadUInt16BigEndian(span) != 0x0010
            || !span.Slice(4, 12).SequenceEqual(acnPacketIdentifier)
            || (BinaryPrimitives.ReadUInt16BigEndian(span[16..]) & 0x0FFF) != span.Length - 16)
        {
            return null;
        }

        var rootVector = BinaryPrimitives.ReadUInt32BigEndian(span[18..]);
        var cid = new Guid(span.Slice(22, 16), bigEndian: true);
        var framingVector = BinaryPrimitives.ReadUInt32BigEndian(span[40..]);
        FramingLayer? framingLayer = null;

        if (rootVector == VectorRootData && framingVector == VectorDataPacket && span.Length >= DataHeaderLength)
        {
            var valueCount = BinaryPrimitives.ReadUInt16BigEndian(span[123..]);

            if (span[117] != VectorDmpSetProperty || valueCount < 1 || DataHeaderLength - 1 + valueCount > span.Length)
                return null;

            var name = span.Slice(44, 64);
            var end = name.IndexOf((byte)0);

            framingLayer = new DataFramingLayer
            {
                SourceName = Encoding.UTF8.GetString(end < 0 ? name : name[..end]),
                Priority = span[108],
                SyncAddress = BinaryPrimitives.ReadUInt16BigEndian(span[109..]),
                SequenceId = span[111],
                Options = span[112],
                UniverseId = BinaryPrimitives.ReadUInt16BigEndian(span[113..]),
                DMPLayer = new DMPLayer
                {
                    StartCode = span[125],
                    Data = datagram.Slice(DataHeaderLength, valueCount - 1)
                }
            };
        }
        else if (rootVector == VectorRootExtended && framingVector == VectorExtendedSynchronization)
        {
            framingLayer = new SyncFramingLayer
            {
                SequenceId = span[44],
                SyncAddress = BinaryPrimitives.ReadUInt16BigEndian(span[45..])
            };
        }

        return framingLayer == null ? null : new SACNPacket { RootLayer = new RootLayer { UUID = cid, Vector = rootVector, FramingLayer = framingLayer } };
    }

    /// <summary>Writes the root layer and returns its length (38)</summary>
    internal static int WriteRootLayer(Span<byte> destination, int totalLength, uint vector, Guid cid)
    {
        BinaryPrimitives.WriteUInt16BigEndian(destination, 0x0010);
        BinaryPrimitives.WriteUInt16BigEndian(destination[2..], 0);
        acnPacketIdentifier.CopyTo(destination[4..]);
        WriteFlagsAndLength(destination[16..], totalLength - 16);
        BinaryPrimitives.WriteUInt32BigEndian(destination[18..], vector);
        cid.TryWriteBytes(destination.Slice(22, 16), bigEndian: true, out _);
        return 38;
    }

    internal static void WriteFlagsAndLength(Span<byte> destination, int length)
        => BinaryPrimitives.WriteUInt16BigEndian(destination, (ushort)(0x7000 | length));

    internal static void WriteSourceName(Span<byte> destination, string sourceName)
    {
        // 64 bytes, null terminated
        destination[..64].Clear();
        var bytes = Encoding.UTF8.GetBytes(sourceName);
        bytes.AsSpan(0, Math.Min(bytes.Length, 63)).CopyTo(destination);
    }
}

public sealed class RootLayer
{
    /// <summary>The CID of the source</summary>
    public Guid UUID { get; init; }

    public uint Vector { get; init; }

    public FramingLayer FramingLayer { get; init; } = default!;
}

public abstract class FramingLayer
{
}

public sealed class DataFramingLayer : FramingLayer
{
    public const byte OptionPreview = 0x80;
    public const byte OptionStreamTerminated = 0x40;
    public const byte OptionForceSynchronization = 0x20;

    public string SourceName { get; init; } = string.Empty;

    public byte Priority { get; init; }

    public ushort SyncAddress { get; init; }

    public byte SequenceId { get; init; }

    public byte Options { get; init; }

    public bool Preview => (Options & OptionPreview) != 0;

    public ushort UniverseId { get; init; }

    public DMPLayer DMPLayer { get; init; } = default!;
}

public sealed class SyncFramingLayer : FramingLayer
{
    public byte SequenceId { get; init; }

    public ushort SyncAddress { get; init; }
}

public sealed class DMPLayer
{
    public byte StartCode { get; init; }

    /// <summary>The slots after the start code</summary>
    public ReadOnlyMemory<byte> Data { get; init; }

    /// <summary>The number of slots after the start code</summary>
    public int Length => Data.Length;
}
