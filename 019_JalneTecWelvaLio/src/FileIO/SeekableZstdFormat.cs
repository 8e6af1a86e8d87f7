using System.Buffers.Binary;

namespace JalneTec.WelvaLio.FileIO;

// This implements the (formerly named Seek-Table) Zstandard Seekable Format as implemented in
// https://github.com/facebook/zstd/blob/d207a4c70b9e93cd117413b5815c2df30158003f/contrib/seekable_format/zstd_seekable.h.
// This format behaves exactly like a normal .zst in uncompressed form, but the seek table is appended after all compressed data in a skippable frame.
// Skippable frames are used to store data that must be ignored when decompressed. This format is standardized and a proper zstd decompressor will not even notice it exists.
// In this case the decompressor will only decompress the data not belonging to the skippable frame, and because the seek table is in a skippable frame the decompressor will ignore it.
// By having the seek table in a skippable frame, the file remains perfectly valid to any unaware reader or future version – the format degrades gracefully.

/// <summary>
/// On-disk constants and seek-table reader/writer for the seekable Zstandard (zstdseek) container wrapping capture files.
/// The format is standardized and mirrors the layout produced by <c>contrib/seekable_format/zstd_seekable.h</c>.
/// When possible, we must make sure everything is backwards compatible with this specification.
/// </summary>
public static class SeekableZstdFormat
{
    /// <summary>Magic of the skippable frame that holds the seek table.</summary>
    public const uint SkippableMagic = 0x184D2A5E;

    /// <summary>Magic closing the seek table, stored as the last four bytes of the file.</summary>
    public const uint SeekableMagic = 0x8F92EAB1;

    /// <summary>Bytes a skippable frame occupies before its data (magic + size field).</summary>
    public const int SkippableHeaderSize = 8;

    /// <summary>Footer is numFrames (4) + flags (1) + Magic (4).</summary>
    public const int FooterSize = 9;

    /// <summary>Seek-table entry without per-frame checksums: compSize (4) + decSize (4).</summary>
    public const int EntrySize = 8;

    /// <summary>Seek-table entry carrying a per-frame checksum.</summary>
    public const int EntrySizeWithChecksum = 12;

    /// <summary>Footer flag bit marking that entries carry a checksum.</summary>
    public const byte ChecksumFlag = 0x80;

    /// <summary>Reserved footer bits that must be zero in format v1.</summary>
    public const byte ReservedBits = 0x7C;

    /// <summary>
    /// Uncompressed bytes per seekable frame. Small enough to bound the random-access work
    /// per seek (at most two frames get decompressed) and large enough to keep compression ratio.
    /// </summary>
    public const int DefaultFrameSize = 1 << 20; // 1 MiB

    /// <summary>
    /// Checks whether a (finished or reopened) compressed capture file carries a seek table,
    /// by looking for the closing seekable magic.
    /// </summary>
    public static bool HasSeekTable(Stream stream)
    {
        // Files shorter than the footer cannot carry a seek table.
        if (stream.Length < FooterSize)
            return false;

        Span<byte> magic = stackalloc byte[4];
        // Moves the stream position to the end. Callers must reposition before reading the stream
        // again.
        stream.Position = stream.Length - 4;
        stream.ReadExactly(magic);
        return BinaryPrimitives.ReadUInt32LittleEndian(magic) == SeekableMagic;
    }

}
