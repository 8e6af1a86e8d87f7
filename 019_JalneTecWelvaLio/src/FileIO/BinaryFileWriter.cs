/*
 * Writes each packet in the layout BinaryFileReader parses, through a BinaryWriter, so multi-byte
 * fields are little-endian. 0x01 records carry timestamp, universe, length and data, and 0x02
 * records carry timestamp and sync address; both end in 0x04. Other content types write nothing.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.FileIO;

public class BinaryFileWriter : BaseFileWriter
{
    private readonly BinaryWriter streamWriter;

    public BinaryFileWriter(string fileName) : base(fileName)
    {
        streamWriter = new BinaryWriter(fileStream);
    }

    public override void Dispose()
    {
        // Disposing the BinaryWriter also closes fileStream, because it is created without
        // leaveOpen.
        streamWriter.Flush();
        streamWriter.Dispose();
    }

    public override void Output(DmxDataOutputPacket dmxData)
    {
        switch (dmxData.Content)
        {
            case DmxDataFrame frame:
                //Full
                streamWriter.Write((byte)0x01);
                streamWriter.Write((uint)dmxData.TimestampMS);
                streamWriter.Write((ushort)frame.UniverseId);
                // The length field holds at most 65535, which is the number of bytes the reader
                // reads back after it.
                streamWriter.Write((ushort)frame.Data.Length);
                streamWriter.Write(frame.Data);                
                streamWriter.Write((byte)0x04);
                break;

            case SyncFrame syncFrame:
                //Sync
                streamWriter.Write((byte)0x02);
                streamWriter.Write((uint)dmxData.TimestampMS);
                streamWriter.Write((ushort)syncFrame.SyncAddress);
                streamWriter.Write((byte)0x04);                
                break;
        }
    }
}
