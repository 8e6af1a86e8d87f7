/*
 * Detects zstd captures by their four leading magic bytes and gives callers streams that hide the
 * container. OpenCaptureStream is used for reading captures and OpenPlainContentStream for a
 * forward-only read of the plain bytes. Conversion and hashing all run through CopyWithHash, which
 * hashes the uncompressed bytes, so a file's SHA-256 is the same whether it is stored plain or
 * compressed. GetPlainContentLength reads the seek table when one exists and otherwise
 * decompresses everything to count the bytes.
 */
using System.Buffers.Binary;
using System.Security.Cryptography;
using ZstdSharp;

namespace JalneTec.WelvaLio.FileIO;

public static class CaptureCompression
{
    private const int CompressionLevel = 1;
    /// <summary>
    /// Also the read size used by CopyWithHash and GetPlainContentLength.
    /// </summary>
    private const int FileBufferSize = 256 * 1024;

    public const string CompressedExtension = ".zst";

    private static ReadOnlySpan<byte> ZstdMagic => [0x28, 0xB5, 0x2F, 0xFD];

    /// <summary>
    /// With leaveOpen set, the caller still owns target and must close it after this stream.
    /// </summary>
    public static Stream CreateCompressionStream(Stream target)
    {
        return new CompressionStream(
            target, level: CompressionLevel, bufferSize: 0, leaveOpen: true);
    }

    public static SeekableZstdWriter CreateSeekableCompressionStream(
        Stream target, int frameSize = 1048576, bool leaveOpen = false)
    {
        return new SeekableZstdWriter(target, CompressionLevel, frameSize, leaveOpen);
    }

    public static bool IsCompressedFile(string filename)
    {
        Span<byte> magic = stackalloc byte[4];
        using FileStream fileStream = new(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
        // A file shorter than four bytes cannot hold the magic and counts as uncompressed, so an
        // empty file gives false rather than an error.
        if (fileStream.Read(magic) < magic.Length)
        {
            return false;
        }
        return magic.SequenceEqual(ZstdMagic);
    }

    public static bool IsSeekableCompressedFile(string filename)
    {
        // The cheap magic check runs first, so plain files never reach the seek-table probe, which
        // opens the file a second time.
        if (!IsCompressedFile(filename))
        {
            return false;
        }
        using FileStream fileStream = new(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
        return SeekableZstdFormat.HasSeekTable(fileStream);
    }

    public static Stream OpenCaptureStream(string filename)
    {
        if (IsCompressedFile(filename))
        {
            // Every zstd file goes this way, whether or not it has a seek table.
            return new SeekableZstdStream(filename, 3);
        }
        return new FileStream(
            filename, FileMode.Open, FileAccess.Read, FileShare.Read,
            FileBufferSize, FileOptions.SequentialScan);
    }

    // Always the uncompressed bytes, whichever container the file uses.
    public static Stream OpenPlainContentStream(string filename)
    {
        // The file is opened before IsCompressedFile opens it again. Both opens use read access
        // with FileShare.Read, so the second open succeeds while the first is held.
        FileStream fileStream = new(
            filename, FileMode.Open, FileAccess.Read, FileShare.Read,
            FileBufferSize, FileOptions.SequentialScan);
        if (!IsCompressedFile(filename))
        {
            return fileStream;
        }
        return new DecompressionStream(fileStream, 0, true, false);
    }

    // Writes the uncompressed bytes of the file to the destination and returns
    // their SHA-256 hash.
    public static byte[] DecompressToFile(string sourceFilename, string destinationFilename)
    {
        using FileStream sourceStream = new(sourceFilename, FileMode.Open, FileAccess.Read, FileShare.Read, FileBufferSize);
        using DecompressionStream decompressStream = new(sourceStream, 0, true, true);
        using FileStream destinationStream = new(destinationFilename, FileMode.Create, FileAccess.Write, FileShare.Read, FileBufferSize);
        // The source is decompressed without checking its magic, so it must be zstd. The hash is
        // taken over the decompressed bytes as they are written.
        return CopyWithHash(decompressStream, destinationStream);
    }

    // Returns the hash of the uncompressed content.
    public static byte[] CompressToSeekableFile(
        string sourceFilename, string destinationFilename, int frameSize = 1048576)
    {
        using Stream sourceStream = OpenPlainContentStream(sourceFilename);
        using FileStream destinationStream = new(destinationFilename, FileMode.Create, FileAccess.Write, FileShare.Read, FileBufferSize);
        using SeekableZstdWriter compressStream = CreateSeekableCompressionStream(destinationStream, frameSize);
        // The source may be plain or already compressed, because OpenPlainContentStream reads
        // either. Using declarations unwind in reverse, so compressStream is disposed before
        // destinationStream.
        return CopyWithHash(sourceStream, compressStream);
    }

    public static long GetPlainContentLength(string filename)
    {
        if (!IsCompressedFile(filename))
        {
            return new FileInfo(filename).Length;
        }
        using FileStream fileStream = new(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
        if (SeekableZstdFormat.HasSeekTable(fileStream))
        {
            // The seek table already stores the total uncompressed length, so nothing is
            // decompressed.
            return SeekableZstdTable.Read(fileStream).UncompressedLength;
        }

        // HasSeekTable reads from the stream and may have moved the position, so the stream is
        // rewound before decompressing from the start.
        fileStream.Position = 0;
        using DecompressionStream decompressStream = new(fileStream, 0, true, true);
        byte[] buffer = new byte[FileBufferSize];
        long length = 0;
        int read;
        // With no seek table, the only way to find the length is to decompress the whole file and
        // count the bytes.
        while ((read = decompressStream.Read(buffer, 0, buffer.Length)) > 0)
        {
            length += read;
        }
        return length;
    }

    // The SHA-256 hash of the uncompressed content.
    public static byte[] CalculateContentHash(string filename)
    {
        using Stream sourceStream = OpenPlainContentStream(filename);
        // Stream.Null throws the copy away and keeps only the hash.
        return CopyWithHash(sourceStream, Stream.Null);
    }

    /// <summary>
    /// The hash covers exactly the bytes read from source, in order, whatever the destination does
    /// with them. An empty source gives the SHA-256 of zero bytes.
    /// </summary>
    private static byte[] CopyWithHash(Stream source, Stream destination)
    {
        using IncrementalHash hash = IncrementalHash.CreateHash(HashAlgorithmName.SHA256);
        byte[] buffer = new byte[FileBufferSize];
        int read;
        while ((read = source.Read(buffer, 0, buffer.Length)) > 0)
        {
            hash.AppendData(buffer, 0, read);
            destination.Write(buffer, 0, read);
        }
        // Flush pushes buffered bytes into the destination before returning; closing it stays with
        // the caller.
        destination.Flush();
        return hash.GetHashAndReset();
    }
}
