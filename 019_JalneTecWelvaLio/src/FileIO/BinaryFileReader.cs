/*
 * Parses one record of the binary capture layout per ReadFrame call from the base class's
 * fileStream. Each record is an identifier byte, a 32-bit timestamp in milliseconds and a 16-bit
 * number; a full frame then has a 16-bit length and that many data bytes, and every record ends in
 * a 0x04 terminator. Any other identifier or terminator throws ArgumentException, and reading past
 * the end throws from the BinaryReader.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.FileIO;

public class BinaryFileReader : BaseFileReader
{
    private readonly BinaryReader binRead;

    public BinaryFileReader(string fileName) : base(fileName)
    {
        binRead = new BinaryReader(fileStream);
    }

    public override string FileFormatName => "Binary";

    public override bool SupportsSyncAddress => false;


    public override FileFormats FileFormat => FileFormats.Binary;


    public override void Dispose()
    {
        binRead.Dispose();
        base.Dispose();
    }

    public override DmxDataOutputPacket? ReadFrame(int? maxToRead = null)
    {
        DmxDataFrame frame = new DmxDataFrame();
        DmxDataOutputPacket packet = new DmxDataOutputPacket() { Content = frame };

        byte identifier = binRead.ReadByte();
        packet.TimestampMS = Milliseconds.FromMS((double)binRead.ReadInt32());
        frame.UniverseId = (int)binRead.ReadUInt16();
        switch (identifier)
        {
            //Full
            case 1:
                ushort count = binRead.ReadUInt16();
                frame.Data = binRead.ReadBytes(count);
                break;

            // A sync record stores its 16-bit value in UniverseId, but that frame is then dropped
            // and the packet comes back with null Content.
            case 2:
                packet.Content = null;
                break;

            default:
                throw new ArgumentException("Invalid data");
        }
                

        // The terminator is checked only after the payload, so a wrong length field shows up here
        // as invalid data.
        byte tail = binRead.ReadByte();
        if (tail != 0x04)
        {
            //Not a valid packet
            throw new ArgumentException("Invalid data");
        }

        return packet;
    }        
}
