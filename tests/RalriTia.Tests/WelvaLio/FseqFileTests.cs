/*
 * Builds a version 2 fseq file byte by byte, sparse and zstd-compressed, and writes it to a
 * temporary folder. The test checks that FseqFile reports the header fields, returns each frame in
 * order and then false, and that a channel map places the sparse channels at their channel
 * numbers. A plain text file checks that detection says no and that opening throws.
 */
using System.Buffers.Binary;
using System.Text;
using JalneTec.WelvaLio.FileIO;
using ZstdSharp;

namespace RalriTia.Tests.WelvaLio;

public class FseqFileTests : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory("fseq").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// A version 2 sequence with two sparse ranges, (10, 4) and (100, 2), three frames compressed
    /// with zstd in two blocks (frames 0-1 and frame 2), and media file and producer headers.
    /// </summary>
    private static byte[] BuildSparseZstdSequence(byte[][] frames)
    {
        var blocks = new[] { frames[0].Concat(frames[1]).ToArray(), frames[2] }.Select(x => new Compressor(3).Wrap(x).ToArray()).ToArray();
        var variable = Header("mf", "song.mp3").Concat(Header("sp", "test writer")).ToArray();
        // 32 fixed header bytes, 8 per compression block and 6 per sparse range: 32 + 2 × 8 + 2 ×
        // 6 = 60.
        var variableOffset = 32 + blocks.Length * 8 + 2 * 6;
        // The two variable headers take 13 and 16 bytes, so frame data starts at 60 + 29 = 89.
        var dataOffset = variableOffset + variable.Length;

        var header = new byte[dataOffset];
        "PSEQ"u8.CopyTo(header);
        // Offset 4 holds where frame data starts, byte 6 the minor version, byte 7 the major
        // version, and offset 8 where the variable headers start.
        BinaryPrimitives.WriteUInt16LittleEndian(header.AsSpan(4), (ushort)dataOffset);
        header[6] = 0;
        header[7] = 2;
        BinaryPrimitives.WriteUInt16LittleEndian(header.AsSpan(8), (ushort)variableOffset);
        // Six channels per frame, matching the 4 + 2 sparse channels, and three frames.
        BinaryPrimitives.WriteUInt32LittleEndian(header.AsSpan(10), 6);
        BinaryPrimitives.WriteUInt32LittleEndian(header.AsSpan(14), 3);
        // 25 ms per frame; bytes 21 and 22 count the blocks and the sparse ranges.
        header[18] = 25;
        header[20] = 1; // zstd
        header[21] = (byte)blocks.Length;
        header[22] = 2;
        // The block table starts at offset 32 and gives each block's first frame and compressed
        // length: block 0 starts at frame 0, block 1 at frame 2.
        BinaryPrimitives.WriteUInt32LittleEndian(header.AsSpan(32), 0);
        BinaryPrimitives.WriteUInt32LittleEndian(header.AsSpan(36), (uint)blocks[0].Length);
        BinaryPrimitives.WriteUInt32LittleEndian(header.AsSpan(40), 2);
        BinaryPrimitives.WriteUInt32LittleEndian(header.AsSpan(44), (uint)blocks[1].Length);
        // The ranges start at offset 48, each a three-byte little-endian start channel and a
        // three-byte count: (10, 4) and (100, 2).
        byte[] ranges = [10, 0, 0, 4, 0, 0, 100, 0, 0, 2, 0, 0];
        ranges.CopyTo(header, 48);
        variable.CopyTo(header, variableOffset);
        return header.Concat(blocks[0]).Concat(blocks[1]).ToArray();

        // Each variable header is a two-byte total length, a two-letter code and the value ending
        // in a zero byte; "song.mp3" gives 4 + 9 = 13 bytes.
        static byte[] Header(string code, string value)
        {
            var text = Encoding.UTF8.GetBytes(value + "\0");
            var entry = new byte[4 + text.Length];
            BinaryPrimitives.WriteUInt16LittleEndian(entry, (ushort)entry.Length);
            Encoding.ASCII.GetBytes(code).CopyTo(entry, 2);
            text.CopyTo(entry, 4);
            return entry;
        }
    }

    [Fact]
    public void SparseCompressedSequenceReadsBackItsFramesAndRanges()
    {
        byte[][] frames = [[1, 2, 3, 4, 5, 6], [7, 8, 9, 10, 11, 12], [13, 14, 15, 16, 17, 18]];
        var path = Path.Combine(folder, "show.fseq");
        File.WriteAllBytes(path, BuildSparseZstdSequence(frames));

        Assert.True(FseqFile.IsFseq(path));
        using var file = new FseqFile(path);
        Assert.Equal((2, 0, 6, 3, 25), (file.MajorVersion, file.MinorVersion, file.ChannelCount, file.FrameCount, file.StepTimeMS));
        Assert.Equal(FseqCompression.Zstd, file.Compression);
        Assert.True(file.IsSparse);
        Assert.Equal([new FseqSparseRange(10, 4), new FseqSparseRange(100, 2)], file.SparseRanges);
        Assert.Equal(("song.mp3", "test writer"), (file.MediaFilename, file.Producer));

        var frame = new byte[file.ChannelCount];
        foreach (var expected in frames)
        {
            Assert.True(file.ReadFrame(frame));
            Assert.Equal(expected, frame);
        }
        // After the third frame there is nothing more to read.
        Assert.False(file.ReadFrame(frame));

        // A layout places the sparse channels by their channel number: channel 100 is frame offset 4.
        var layout = FseqChannelMap.Manual(102, 1).Bind(file);
        var buffers = layout.CreateBuffers();
        // The loop above read every frame, so the file is rewound before frame 0 is read again.
        file.Rewind();
        Assert.True(file.ReadFrame(frame));
        layout.Split(frame, buffers);
        // The four channels of the first range land at channels 10 through 13.
        Assert.Equal(new byte[] { 1, 2, 3, 4 }, buffers[0][10..14]);
        Assert.Equal(new byte[] { 5, 6 }, buffers[0][100..102]);
    }

    [Fact]
    public void OtherFilesAreNotSequences()
    {
        var path = Path.Combine(folder, "notes.fseq");
        File.WriteAllText(path, "not a sequence at all, but long enough for a header");

        Assert.False(FseqFile.IsFseq(path));
        Assert.Throws<InvalidDataException>(() => new FseqFile(path));
    }
}
