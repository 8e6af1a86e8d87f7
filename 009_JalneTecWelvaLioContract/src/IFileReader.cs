/*
 * Reads DMX output packets frame by frame from a file, keeping a byte position that can be rewound
 * or set directly.
 */
namespace JalneTec.WelvaLio.Contract
{
    public interface IFileReader
    {
        bool DataAvailable { get; }

        DmxDataOutputPacket ReadFrame(int? maxToRead = null);

        string FileFormatName { get; }

        FileFormats FileFormat { get; }

        bool SupportsSyncAddress { get; }

        long Position { get; }

        void Rewind();

        void SetPosition(long startPosBytes);
    }
}
