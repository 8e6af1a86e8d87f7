using System.Buffers.Binary;

namespace JalneTec.WelvaLio.FileIO;

/// <summary>
/// The seek table of a seekable zstd file: where each compressed frame starts and how much it
/// holds, compressed and uncompressed. Layout as in <see cref="SeekableZstdFormat"/>.
/// </summary>
public sealed class SeekableZstdTable
{
    private readonly List<(long CompressedOffset, int CompressedSize, long UncompressedOffset, int UncompressedSize)> frames = new();

    public IReadOnlyList<(long CompressedOffset, int CompressedSize, long UncompressedOffset, int UncompressedSize)> Frames => frames;

    public long CompressedLength { get; private set; }

    public long UncompressedLength { get; private set; }

    public void Add(int compressedSize, int uncompressedSize)
    {
        frames.Add((CompressedLength, compressedSize, UncompressedLength, uncompressedSize));
        CompressedLength += compressedSize;
        UncompressedLength += uncompressedSize;
    }

    /// <summary>
    /// Index of the frame holding the uncompressed position, or -1 past the end.
    /// </summary>
    public int FindFrame(long uncompressedPosition)
    {
        int lo = 0, hi = frames.Count - 1;
        while (lo <= hi)
        {
            int mid = (lo + hi) / 2;
            var f = frames[mid];
            if (uncompressedPosition < f.UncompressedOffset)
                hi = mid - 1;
            else if (uncompressedPosition >= f.UncompressedOffset + f.UncompressedSize)
                lo = mid + 1;
            else
                return mid;
        }
        return -1;
    }

    /// <summary>
    /// Writes the table as a skippable frame, without checksums.
    /// </summary>
    public void Write(Stream target)
    {
        int tableSize = frames.Count * SeekableZstdFormat.EntrySize + SeekableZstdFormat.FooterSize;
        var buffer = new byte[SeekableZstdFormat.SkippableHeaderSize + tableSize];
        var span = buffer.AsSpan();
        BinaryPrimitives.WriteUInt32LittleEndian(span, SeekableZstdFormat.SkippableMagic);
        BinaryPrimitives.WriteUInt32LittleEndian(span[4..], (uint)tableSize);
        int pos = SeekableZstdFormat.SkippableHeaderSize;
        foreach (var f in frames)
        {
            BinaryPrimitives.WriteUInt32LittleEndian(span[pos..], (uint)f.CompressedSize);
            BinaryPrimitives.WriteUInt32LittleEndian(span[(pos + 4)..], (uint)f.UncompressedSize);
            pos += SeekableZstdFormat.EntrySize;
        }
        BinaryPrimitives.WriteUInt32LittleEndian(span[pos..], (uint)frames.Count);
        span[pos + 4] = 0;
        BinaryPrimitives.WriteUInt32LittleEndian(span[(pos + 5)..], SeekableZstdFormat.SeekableMagic);
        target.Write(buffer);
    }

    /// <summary>
    /// Reads the table from the end of a seekable zstd file. Leaves the stream position moved.
    /// </summary>
    public static SeekableZstdTable Read(Stream stream)
    {
        if (!SeekableZstdFormat.HasSeekTable(stream))
            throw new InvalidDataException("No seek table");

        Span<byte> footer = stackalloc byte[SeekableZstdFormat.FooterSize];
        stream.Position = stream.Length - SeekableZstdFormat.FooterSize;
        stream.ReadExactly(footer);
        uint count = BinaryPrimitives.ReadUInt32LittleEndian(footer);
        byte descriptor = footer[4];
        if ((descriptor & SeekableZstdFormat.ReservedBits) != 0)
            throw new InvalidDataException("Unsupported seek table flags");

        int entrySize = (descriptor & SeekableZstdFormat.ChecksumFlag) != 0
            ? SeekableZstdFormat.EntrySizeWithChecksum
            : SeekableZstdFormat.EntrySize;
        long tableSize = count * (long)entrySize + SeekableZstdFormat.FooterSize;
        long frameStart = stream.Length - tableSize - SeekableZstdFormat.SkippableHeaderSize;
        if (frameStart < 0)
            throw new InvalidDataException("Seek table larger than the file");

        var entries = new byte[SeekableZstdFormat.SkippableHeaderSize + tableSize - SeekableZstdFormat.FooterSize];
        stream.Position = frameStart;
        stream.ReadExactly(entries);
        if (BinaryPrimitives.ReadUInt32LittleEndian(entries) != SeekableZstdFormat.SkippableMagic
            || BinaryPrimitives.ReadUInt32LittleEndian(entries.AsSpan(4)) != tableSize)
            throw new InvalidDataException("Corrupt seek table");

        var table = new SeekableZstdTable();
        for (int i = 0; i < count; i++)
        {
            var entry = entries.AsSpan(SeekableZstdFormat.SkippableHeaderSize + i * entrySize);
            table.Add((int)BinaryPrimitives.ReadUInt32LittleEndian(entry), (int)BinaryPrimitives.ReadUInt32LittleEndian(entry[4..]));
        }
        return table;
    }
}
