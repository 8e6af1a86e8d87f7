using System.Buffers.Binary;
using System.Net;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
///     Represents a class that writes UDP / IP packets to a .pcap file,
///     so these packets can later be read with a packet analyzer software.
/// </summary>
public class PCapFileWriter : IDisposable
{
    // Pcap record header size in bytes
    private const int RecordHeaderSize = 16;

    /// <summary>
    /// Ethernet (14) + IPv4 (20) + UDP (8) header bytes written before the payload.
    /// </summary>
    private const int FrameHeaderSize = 42;
    private const int MaxPayloadSize = 2048;

    private readonly Stream stream;
    private readonly FileStream fileStream;
    private readonly byte[] frameBuffer;
    private readonly UdpPacket scratchPacket;
    private bool disposed;
    private static readonly IPAddress DefaultSourceAddress = new(new byte[] { 1, 2, 3, 4 });
    private readonly object writeLock = new();
    /// <summary>
    /// Starts at 24 to account for the global header written by the constructor.
    /// </summary>
    private long uncompressedBytes = 24;

    public PCapFileWriter(string fileName, bool compress = false)
    {
        // Stream.Synchronized currently uses SemaphoreSlim, which will wrongly
        // disturb threads that are filling our current DMX buffer and will
        // negatively impact performance. So we won't synchronize the stream
        // here, but instead lock the Write method ourselves.
        // Note: This might change in .NET 10, where a SynchronizedStream class
        // becomes available, that actually locks with `Monitor`.
        // https://github.com/dotnet/runtime/blob/0c3654bcba58b7964a1cbfdc927ff084301d65ef/src/libraries/Common/src/System/IO/SyncStream.cs#L10-L13
        if (File.Exists(fileName))
            File.Delete(fileName);

        // FileShare.Read lets other processes read the capture while it is still being written.
        fileStream = new FileStream(fileName, FileMode.Create,
            FileAccess.ReadWrite, FileShare.Read, 256 * 1024);
        stream = compress
            ? CaptureCompression.CreateSeekableCompressionStream(fileStream, SeekableZstdFormat.DefaultFrameSize, true)
            : fileStream;
        // One pinned buffer sized for the largest record. It is reused under writeLock, which is
        // why payloads above MaxPayloadSize are rejected.
        frameBuffer = GC.AllocateArray<byte>(RecordHeaderSize + FrameHeaderSize + MaxPayloadSize, true);
        scratchPacket = new UdpPacket(0)
        {
            SourceMac = new byte[6],
            TimeToLive = 60
        };

        WriteGlobalHeader();
    }

    private void WriteGlobalHeader()
    {
        Span<byte> globalHeader = stackalloc byte[24];
        globalHeader.Clear();
        // Written little-endian, so readers see the microsecond-resolution pcap magic in host
        // order and parse the timestamps as seconds plus microseconds.
        BinaryPrimitives.WriteUInt32LittleEndian(globalHeader, 0xA1B2C3D4); // magic_number
        BinaryPrimitives.WriteUInt16LittleEndian(globalHeader[4..], 2); // version_major
        BinaryPrimitives.WriteUInt16LittleEndian(globalHeader[6..], 4); // version_minor
        BinaryPrimitives.WriteUInt32LittleEndian(globalHeader[16..], 0xFFFF); // snaplen
        BinaryPrimitives.WriteUInt32LittleEndian(globalHeader[20..], 1); // LINKTYPE_ETHERNET
        stream.Write(globalHeader);
    }

    public void Dispose()
    {
        lock (writeLock)
        {
            if (disposed)
                return;
            disposed = true;
            // The compression stream is disposed before the FileStream it wraps, so its final data
            // lands in the file before the handle closes.
            stream.Flush();
            // Disposing the compression stream finalizes the frame and writes the
            // indexed seek table footer.
            stream.Dispose();

            if (!ReferenceEquals(stream, fileStream))
                fileStream.Dispose();
        }
    }

    public void WritePacket(byte[] destinationMac, IPEndPoint destinationEP, ReadOnlySpan<byte> payload,
        Milliseconds timestampMS, IPAddress? sourceAddress = null)
    {
        // Milliseconds are converted to whole microseconds and then split, e.g. 1234.5678 ms gives
        // 1234568 µs, which is 1 s + 234568 µs.
        long timestampMicroSeconds = (long)Math.Round(timestampMS.InternalValue * 1000, 3);
        uint timestampSeconds = (uint)(timestampMicroSeconds / 1000000);
        uint timestampMicroSecondsWithoutSeconds = (uint)(timestampMicroSeconds % 1000000);
        WritePacket(destinationMac, destinationEP, payload, timestampSeconds, timestampMicroSecondsWithoutSeconds, sourceAddress);
    }

    /// <summary>
    /// Uncompressed bytes written beyond what the backing file currently holds.
    /// Always 0 for an uncompressed capture, where stored and uncompressed bytes are the same thing.
    /// Read under <see cref="writeLock"/>, since <see cref="uncompressedBytes"/> is written under it.
    /// </summary>
    public long PendingMaterializeBytes
    {
        get
        {
            if (ReferenceEquals(stream, fileStream))
                return 0;
            lock (writeLock)
                return Math.Max(0, uncompressedBytes - fileStream.Length);
        }
    }

    /// <summary>
    /// Bytes physically on disk. For an uncompressed capture this equals <see cref="UncompressedBytes"/>.
    /// Under <see cref="writeLock"/> so it matches every other accessor.
    /// </summary>
    public long StoredBytes { get { lock (writeLock) return fileStream.Length; } }
    /// <summary>Bytes this capture occupies once materialized. Equal to StoredBytes when uncompressed.</summary>
    public long UncompressedBytes { get { lock (writeLock) return uncompressedBytes; } }

    public void WritePacket(byte[] destinationMac, IPEndPoint destinationEP, ReadOnlySpan<byte> payload, uint seconds, uint microSeconds, IPAddress? sourceAddress = null)
    {
        if (payload.Length > MaxPayloadSize)
            throw new ArgumentOutOfRangeException(nameof(payload),
                $"Payload length {payload.Length} exceeds the maximum of {MaxPayloadSize}");

        lock (writeLock)
        {
            // The file handle can be closed by Dispose while one of our callers
            // is still writing - drop the packet rather than throw.
            if (disposed)
                return;

            // Reuse the scratch UdpPacket and the cached frame buffer so no
            // headers, footer or buffer is allocated per packet.
            scratchPacket.DestinationMac = destinationMac;
            scratchPacket.SourceAddress = sourceAddress ?? DefaultSourceAddress;
            scratchPacket.DestinationAddress = destinationEP.Address;
            // The source port is set to the destination port.
            scratchPacket.SourcePort = (ushort)destinationEP.Port;
            scratchPacket.DestinationPort = (ushort)destinationEP.Port;

            Span<byte> frame = frameBuffer;
            int packetSize = scratchPacket.WriteFrame(frame[RecordHeaderSize..], payload);

            BinaryPrimitives.WriteUInt32LittleEndian(frame, seconds);
            BinaryPrimitives.WriteUInt32LittleEndian(frame[4..], microSeconds);
            // Captured and original lengths are equal because frames are never truncated.
            BinaryPrimitives.WriteUInt32LittleEndian(frame[8..], (uint)packetSize);
            BinaryPrimitives.WriteUInt32LittleEndian(frame[12..], (uint)packetSize);
            stream.Write(frame[..(RecordHeaderSize + packetSize)]);
            // This counts bytes handed to the stream. For a compressed capture the file length
            // lags behind until the compressor flushes, which is what PendingMaterializeBytes
            // reports.
            uncompressedBytes += RecordHeaderSize + packetSize;
        }
    }
}
