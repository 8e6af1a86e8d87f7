using System.Buffers.Binary;
using System.Net;
using System.Text;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
/// Records output as sACN (E1.31) data and sync packets in a .pcap capture, as they would have
/// gone out on the network: to the universe's multicast group unless the frame names a destination.
/// </summary>
public class PCapAcnFileWriter : PCapFileWriter, IFileWriter
{
    internal const int AcnPort = 5568;
    internal const int DataHeaderSize = 126;
    internal const int SyncPacketSize = 49;
    internal const uint VectorRootData = 0x00000004;
    internal const uint VectorRootExtended = 0x00000008;
    internal const uint VectorFramingData = 0x00000002;
    internal const uint VectorFramingSync = 0x00000001;
    internal static ReadOnlySpan<byte> AcnPacketIdentifier => "ASC-E1.17\0\0\0"u8;

    private readonly Guid acnSourceId;
    private readonly byte[] sourceName = new byte[64];
    private readonly byte priority;
    /// <summary>
    /// One buffer is reused for every packet, sized for a full 512-slot data packet, so Output
    /// calls must not overlap.
    /// </summary>
    private readonly byte[] packet = new byte[DataHeaderSize + 512];

    public PCapAcnFileWriter(string fileName, Guid acnSourceId, string acnSourceName, byte priority = 100, bool compress = false)
        : base(fileName, compress)
    {
        this.acnSourceId = acnSourceId;
        this.priority = priority;
        // Only 63 bytes are written, so the 64-byte field always ends in a NUL.
        Encoding.UTF8.GetBytes(acnSourceName ?? string.Empty, sourceName.AsSpan(0, 63));
    }

    public void Header(int universeId) { }

    public void Footer(int universeId) { }

    public void Output(DmxDataOutputPacket dmxData)
    {
        switch (dmxData.Content)
        {
            case DmxDataFrame frame:
                int length = WriteDataPacket(packet, frame);
                // A frame without its own destination goes to its universe's multicast group; a
                // sync packet goes to the group of its sync address.
                var destination = frame.Destination ?? UniverseMulticastAddress(frame.UniverseId);
                WritePacket(MacFor(destination), new IPEndPoint(destination, AcnPort), packet.AsSpan(0, length), dmxData.TimestampMS, frame.SourceAddress);
                break;

            case SyncFrame sync:
                WriteSyncPacket(packet, sync);
                var syncDestination = sync.Destination ?? UniverseMulticastAddress(sync.SyncAddress);
                WritePacket(MacFor(syncDestination), new IPEndPoint(syncDestination, AcnPort), packet.AsSpan(0, SyncPacketSize), dmxData.TimestampMS, sync.SourceAddress);
                break;
        }
    }

    private int WriteDataPacket(Span<byte> p, DmxDataFrame frame)
    {
        // Longer frames are cut to 512 slots.
        int slots = Math.Min(frame.Data.Length, 512);
        int length = DataHeaderSize + slots;
        WriteRootLayer(p, length, VectorRootData, frame.AcnSourceId ?? acnSourceId);

        // Flags 0x7 go in the top nibble and the length from this field on in the low 12 bits. For
        // 512 slots, 638 - 38 = 600 gives 0x7258.
        BinaryPrimitives.WriteUInt16BigEndian(p[38..], (ushort)(0x7000 | (length - 38)));
        BinaryPrimitives.WriteUInt32BigEndian(p[40..], VectorFramingData);
        if (frame.AcnSourceName != null)
        {
            p.Slice(44, 64).Clear();
            // At most 63 characters go in, and the cleared field leaves the rest NUL-padded.
            Encoding.UTF8.GetBytes(frame.AcnSourceName.AsSpan(0, Math.Min(frame.AcnSourceName.Length, 63)), p[44..]);
        }
        else
        {
            sourceName.CopyTo(p[44..]);
        }
        // A frame priority of 0 means the writer's default is used.
        p[108] = frame.Priority != 0 ? frame.Priority : priority;
        BinaryPrimitives.WriteUInt16BigEndian(p[109..], (ushort)frame.SyncAddress);
        // Only the low byte is kept, so the sequence wraps at 256.
        p[111] = (byte)frame.Sequence;
        p[112] = 0;
        BinaryPrimitives.WriteUInt16BigEndian(p[113..], (ushort)frame.UniverseId);

        BinaryPrimitives.WriteUInt16BigEndian(p[115..], (ushort)(0x7000 | (length - 115)));
        // DMP set-property vector, then the address and data type, first address 0 and increment
        // 1.
        p[117] = 0x02;
        p[118] = 0xA1;
        BinaryPrimitives.WriteUInt16BigEndian(p[119..], 0);
        BinaryPrimitives.WriteUInt16BigEndian(p[121..], 1);
        // The count includes the start code at byte 125.
        BinaryPrimitives.WriteUInt16BigEndian(p[123..], (ushort)(slots + 1));
        p[125] = 0; // start code
        frame.Data.AsSpan(0, slots).CopyTo(p[DataHeaderSize..]);
        return length;
    }

    private void WriteSyncPacket(Span<byte> p, SyncFrame sync)
    {
        WriteRootLayer(p, SyncPacketSize, VectorRootExtended, sync.AcnSourceId ?? acnSourceId);
        BinaryPrimitives.WriteUInt16BigEndian(p[38..], (ushort)(0x7000 | (SyncPacketSize - 38)));
        BinaryPrimitives.WriteUInt32BigEndian(p[40..], VectorFramingSync);
        p[44] = (byte)sync.Sequence;
        BinaryPrimitives.WriteUInt16BigEndian(p[45..], (ushort)sync.SyncAddress);
        // These two reserved bytes are written as zero.
        BinaryPrimitives.WriteUInt16BigEndian(p[47..], 0);
    }

    private static void WriteRootLayer(Span<byte> p, int length, uint vector, Guid cid)
    {
        // Preamble size 16, postamble size 0.
        BinaryPrimitives.WriteUInt16BigEndian(p, 0x0010);
        BinaryPrimitives.WriteUInt16BigEndian(p[2..], 0);
        AcnPacketIdentifier.CopyTo(p[4..]);
        // The root layer length counts from byte 16: a sync packet gives 49 - 16 = 33.
        BinaryPrimitives.WriteUInt16BigEndian(p[16..], (ushort)(0x7000 | (length - 16)));
        BinaryPrimitives.WriteUInt32BigEndian(p[18..], vector);
        cid.TryWriteBytes(p.Slice(22, 16), bigEndian: true, out _);
    }

    /// <summary>The sACN multicast group of a universe, 239.255.hi.lo.</summary>
    internal static IPAddress UniverseMulticastAddress(int universeId) =>
        new(new byte[] { 239, 255, (byte)(universeId >> 8), (byte)universeId });

    /// <summary>The Ethernet address a packet to this IP goes to.</summary>
    internal static byte[] MacFor(IPAddress address)
    {
        var ip = address.GetAddressBytes();
        if (ip[0] >= 224 && ip[0] <= 239)
            return [0x01, 0x00, 0x5E, (byte)(ip[1] & 0x7F), ip[2], ip[3]];
        if (ip[3] == 255)
            return [0xFF, 0xFF, 0xFF, 0xFF, 0xFF, 0xFF];
        // Any other address gets six zero bytes, since no address resolution is done here.
        return new byte[6];
    }
}
