using System.Buffers.Binary;
using System.Net;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
/// Records output as Art-Net ArtDmx and ArtSync packets in a .pcap capture; frames without a
/// destination are broadcast. Universe ids are numbered from 1, Art-Net port-addresses from 0.
/// </summary>
public class PCapArtNetFileWriter : PCapFileWriter, IFileWriter
{
    private const int ArtNetPort = 6454;
    private const int DmxHeaderSize = 18;
    private const ushort OpDmx = 0x5000;
    private const ushort OpSync = 0x5200;
    private static readonly IPAddress Broadcast = IPAddress.Broadcast;

    private readonly byte[] packet = new byte[DmxHeaderSize + 512];

    public PCapArtNetFileWriter(string fileName, bool compress = false)
        : base(fileName, compress)
    {
    }

    public void Header(int universeId) { }

    public void Footer(int universeId) { }

    public void Output(DmxDataOutputPacket dmxData)
    {
        switch (dmxData.Content)
        {
            case DmxDataFrame frame:
                // ArtDmx carries an even number of slots, 2 to 512.
                int slots = Math.Clamp((frame.Data.Length + 1) & ~1, 2, 512);
                WriteHeader(OpDmx);
                packet[12] = (byte)frame.Sequence;
                packet[13] = 0;
                BinaryPrimitives.WriteUInt16LittleEndian(packet.AsSpan(14), (ushort)(frame.UniverseId - 1));
                BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(16), (ushort)slots);
                packet.AsSpan(DmxHeaderSize, slots).Clear();
                frame.Data.AsSpan(0, Math.Min(frame.Data.Length, slots)).CopyTo(packet.AsSpan(DmxHeaderSize));
                Write(frame.Destination, dmxData, DmxHeaderSize + slots, frame.SourceAddress);
                break;

            case SyncFrame sync:
                WriteHeader(OpSync);
                packet[12] = 0;
                packet[13] = 0;
                Write(sync.Destination, dmxData, 14, sync.SourceAddress);
                break;
        }
    }

    private void WriteHeader(ushort opCode)
    {
        "Art-Net\0"u8.CopyTo(packet);
        BinaryPrimitives.WriteUInt16LittleEndian(packet.AsSpan(8), opCode);
        BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(10), 14); // protocol version
    }

    private void Write(IPAddress? destination, DmxDataOutputPacket dmxData, int length, IPAddress? source)
    {
        destination ??= Broadcast;
        WritePacket(PCapAcnFileWriter.MacFor(destination), new IPEndPoint(destination, ArtNetPort), packet.AsSpan(0, length), dmxData.TimestampMS, source);
    }
}
