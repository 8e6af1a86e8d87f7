/*
 * Pulls capture packets through the base reader until one parses as an E1.31 data or sync packet,
 * skipping any that fail the identifier, vector, length or start-code checks. Each result records
 * the byte position where its packet started, and SetPosition accepts such a position later. Data
 * slots are copied into a rented buffer and built into a pooled frame.
 */
using System.Buffers.Binary;
using System.Text;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
/// Reads sACN (E1.31) data and sync packets from a .pcap capture. Other UDP traffic is skipped.
/// </summary>
public class PCapAcnFileReader : PCapFileReader, IFileReader
{
    public PCapAcnFileReader(string fileName)
        : base(fileName)
    {
    }

    public string FileFormatName => "sACN";

    public FileFormats FileFormat => FileFormats.PCapAcn;

    public bool SupportsSyncAddress => true;

    /// <summary>
    /// Takes a byte offset such as the one stored on a returned packet.
    /// </summary>
    public void SetPosition(long startPosBytes)
    {
        Position = startPosBytes;
    }

    /// <summary>
    /// The next data or sync packet, or null at the end. A packet that isn't E1.31 is skipped;
    /// after <paramref name="maxToRead"/> packets without one, the file is taken as not sACN.
    /// </summary>
    public DmxDataOutputPacket ReadFrame(int? maxToRead = null)
    {
        var packetsRead = 0;
        while (DataAvailable)
        {
            // Taken before the read, so the result records where its packet starts.
            var startPosition = Position;
            var (ipv4, data, timestamp) = ReadPacket();
            packetsRead++;

            if (ipv4 != null && data.HasValue)
            {
                var result = Parse(ipv4, data.Value.Span, startPosition, timestamp);
                if (result != null)
                    return result;
            }
            else if (ipv4 == null && !data.HasValue)
            {
                // Both parts missing counts as the end of the capture; if only one part is
                // missing, the packet is skipped.
                return null;
            }

            // Skipped packets count too: with maxToRead 10 and ten non-sACN packets in a row, the
            // tenth one throws.
            if (maxToRead != null && packetsRead >= maxToRead)
                throw new InvalidDataException("No sACN packet found");
        }
        return null;
    }

    private DmxDataOutputPacket? Parse(Ipv4Packet ipv4, ReadOnlySpan<byte> p, long position, Milliseconds timestamp)
    {
        // Rejects a packet too short even for a sync packet, or one without the ACN packet
        // identifier in bytes 4 to 15.
        if (p.Length < PCapAcnFileWriter.SyncPacketSize || !p.Slice(4, 12).SequenceEqual(PCapAcnFileWriter.AcnPacketIdentifier))
            return null;

        uint rootVector = BinaryPrimitives.ReadUInt32BigEndian(p[18..]);
        var cid = new Guid(p.Slice(22, 16), bigEndian: true);
        // A multicast destination is stored as null.
        var destination = ipv4.DestinationAddressType == IPAddressType.Multicast ? null : ipv4.DestinationAddress;

        if (rootVector == PCapAcnFileWriter.VectorRootExtended
            && BinaryPrimitives.ReadUInt32BigEndian(p[40..]) == PCapAcnFileWriter.VectorFramingSync)
        {
            // In a sync packet, byte 44 is the sequence number and bytes 45-46 are the sync
            // address.
            int syncAddress = BinaryPrimitives.ReadUInt16BigEndian(p[45..]);
            long syncSequence = GetSequenceSync(syncAddress, p[44]);
            return DmxDataOutputPacket.CreateSync(position, timestamp, syncSequence, syncAddress, destination, ipv4.SourceAddress, cid);
        }

        if (rootVector != PCapAcnFileWriter.VectorRootData || p.Length < PCapAcnFileWriter.DataHeaderSize
            || BinaryPrimitives.ReadUInt32BigEndian(p[40..]) != PCapAcnFileWriter.VectorFramingData
            || p[125] != 0) // only DMX start code 0
            return null;

        int universeId = BinaryPrimitives.ReadUInt16BigEndian(p[113..]);
        // The property value count includes the start code, so 513 gives 512 slots, capped at the
        // bytes after the header; a count of 0 gives -1, and the packet is rejected.
        int slots = Math.Min(BinaryPrimitives.ReadUInt16BigEndian(p[123..]) - 1, p.Length - PCapAcnFileWriter.DataHeaderSize);
        if (slots < 0)
            return null;

        var dmxData = RentDmxBuffer(slots);
        p.Slice(PCapAcnFileWriter.DataHeaderSize, slots).CopyTo(dmxData);
        var sourceName = Encoding.UTF8.GetString(p.Slice(44, 64)).TrimEnd('\0');
        long sequence = GetSequence(universeId, p[111], 256);
        int syncAddress2 = BinaryPrimitives.ReadUInt16BigEndian(p[109..]);

        return CreatePooledFullFrame(position, timestamp, sequence, universeId, destination, dmxData, syncAddress2, p[108], ipv4.SourceAddress, cid, sourceName);
    }
}
