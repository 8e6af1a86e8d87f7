/*
 * Writes the same ten-frame show through the sACN and Art-Net capture writers, reads it back, and
 * checks every universe, sync and relative timestamp. The sACN tests also cover zstd captures. One
 * is written compressed directly; another is compressed afterwards into small seekable frames,
 * where the reader must jump to a stored file position and decode the right packet. Each test
 * instance gets its own temporary folder, which Dispose deletes along with every file in it.
 */
using System.Net;
using JalneTec.WelvaLio;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;

namespace RalriTia.Tests.WelvaLio;

public class CaptureFileTests : IDisposable
{
    private readonly string folder = Directory.CreateTempSubdirectory("capture").FullName;

    public void Dispose() => Directory.Delete(folder, true);

    /// <summary>
    /// 512 channels counting up from the seed and wrapping past 255, so each frame and universe has
    /// distinct content.
    /// </summary>
    private static byte[] Universe(byte seed) => Enumerable.Range(0, 512).Select(i => (byte)(i + seed)).ToArray();

    /// <summary>Ten frames of two universes, each followed by a sync, 25 ms apart.</summary>
    private static void WriteShow(IFileWriter writer)
    {
        for (var i = 0; i < 10; i++)
        {
            // Frames land at 1000, 1025, and so on up to 1225 ms.
            var timestamp = Milliseconds.FromMS(1000 + i * 25);
            writer.Output(DmxDataOutputPacket.CreateFullFrame(0, timestamp, i, 1, null, Universe((byte)i), 1));
            writer.Output(DmxDataOutputPacket.CreateFullFrame(0, timestamp, i, 2, null, Universe((byte)(i + 100)), 1));
            // One sync follows both universes of each frame; the writer is disposed after the
            // loop, before anything reads the file.
            writer.Output(DmxDataOutputPacket.CreateSync(0, timestamp, i, 1, null));
        }
        ((IDisposable)writer).Dispose();
    }

    private static List<DmxDataOutputPacket> ReadAll(IFileReader reader)
    {
        var packets = new List<DmxDataOutputPacket>();
        // ReadFrame returns null once the capture is exhausted.
        while (reader.ReadFrame() is { } packet)
            packets.Add(packet);
        return packets;
    }

    private static void AssertShow(List<DmxDataOutputPacket> packets)
    {
        // Ten frames of three packets each, in write order: universe 1, universe 2, then the sync.
        Assert.Equal(30, packets.Count);
        for (var i = 0; i < 10; i++)
        {
            var first = Assert.IsType<DmxDataFrame>(packets[i * 3].Content);
            var second = Assert.IsType<DmxDataFrame>(packets[i * 3 + 1].Content);
            Assert.IsType<SyncFrame>(packets[i * 3 + 2].Content);
            Assert.Equal((1, 2), (first.UniverseId, second.UniverseId));
            Assert.Equal(Universe((byte)i), first.Data);
            Assert.Equal(Universe((byte)(i + 100)), second.Data);
            // Times count from the first packet of the capture.
            Assert.Equal(i * 25d, packets[i * 3].TimestampMS.InternalValue, 3);
        }
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void SacnCaptureReadsBackFrameForFrame(bool compress)
    {
        var path = Path.Combine(folder, compress ? "show.pcap.zst" : "show.pcap");
        WriteShow(new PCapAcnFileWriter(path, Guid.NewGuid(), "recorder", compress: compress));

        // Whether the file is compressed is detected from the file itself, and that must agree
        // with the flag the writer was given.
        Assert.Equal(compress, CaptureCompression.IsSeekableCompressedFile(path));
        var reader = FileFormatProber.ProbeAndOpenFile(path);
        // The prober picks the sACN reader for both the plain and the compressed file.
        Assert.IsType<PCapAcnFileReader>(reader);
        AssertShow(ReadAll(reader!));
        ((IDisposable)reader!).Dispose();
    }

    [Fact]
    public void ArtNetCaptureKeepsUniversesAndData()
    {
        var path = Path.Combine(folder, "show-artnet.pcap");
        WriteShow(new PCapArtNetFileWriter(path));

        using var reader = new PCapArtNetFileReader(path);
        AssertShow(ReadAll(reader));
    }

    [Fact]
    public void SeekableCaptureJumpsToAFrameInAnotherZstdFrame()
    {
        var plain = Path.Combine(folder, "show.pcap");
        var packed = Path.Combine(folder, "packed.pcap.zst");
        WriteShow(new PCapAcnFileWriter(plain, Guid.NewGuid(), "recorder"));
        // Small zstd frames, so positions fall in many different frames.
        var hash = CaptureCompression.CompressToSeekableFile(plain, packed, frameSize: 700);

        // The hash returned by compression equals the hash of the plain file, and the plain length
        // can be read back from the packed file.
        Assert.Equal(CaptureCompression.CalculateContentHash(plain), hash);
        Assert.Equal(new FileInfo(plain).Length, CaptureCompression.GetPlainContentLength(packed));

        using var reader = new PCapAcnFileReader(packed);
        var packets = ReadAll(reader);
        AssertShow(packets);

        // Packet 22 is frame 7, second universe (7 × 3 + 1), so its data is Universe(7 + 100) =
        // Universe(107).
        reader.SetPosition(packets[22].FilePosition);
        var jumped = Assert.IsType<DmxDataFrame>(reader.ReadFrame().Content);
        Assert.Equal(Universe(107), jumped.Data);
    }
}
