/*
 * Stores waveform peaks as a binary file: Write emits the magic, version, content type, bucket
 * rate and bucket count, then the min/max bytes; Read checks the magic and version, reads the same
 * fields in the same order and expects two body bytes per bucket.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The .sound.peaks sidecar format: a fixed header then the interleaved min/max payload.
/// </summary>
public static class WaveformPeaksFile
{
    private static readonly byte[] Magic = "WVF1"u8.ToArray();
    private const ushort CurrentVersion = 1;

    public static void Write(string filename, WaveformPeaks peaks)
    {
        // Write to a temp name then move into place so a concurrent reader never sees a half-written file.
        var tmp = filename + ".tmp";
        using (var bw = new BinaryWriter(File.Create(tmp)))
        {
            bw.Write(Magic);
            // BinaryWriter stores each field little-endian, and Read must consume them in exactly
            // this order and width: ushort, ushort, uint, uint.
            bw.Write(CurrentVersion);
            bw.Write((ushort)peaks.ContentType);
            bw.Write((uint)peaks.BucketsPerSecond);
            bw.Write((uint)peaks.BucketCount);
            bw.Write(peaks.MinMax);
        }
        File.Move(tmp, filename, overwrite: true);
    }

    public static WaveformPeaks Read(string filename)
    {
        using var br = new BinaryReader(File.OpenRead(filename));
        var magic = br.ReadBytes(Magic.Length);
        if (!magic.SequenceEqual(Magic))
            throw new InvalidDataException("Invalid waveform peaks file magic");
        var version = br.ReadUInt16();
        if (version != CurrentVersion)
            throw new InvalidDataException($"Unsupported waveform peaks file version: {version}");
        var contentType = br.ReadUInt16();
        var bucketsPerSecond = (int)br.ReadUInt32();
        var bucketCount = (int)br.ReadUInt32();
        // Each bucket takes two bytes, so 100 buckets means a 200-byte body; ReadBytes returns
        // fewer bytes at end of stream instead of throwing, and the length check catches that.
        var body = br.ReadBytes(bucketCount * 2);
        if (body.Length != bucketCount * 2)
            throw new InvalidDataException("Truncated waveform peaks file");
        return new WaveformPeaks { ContentType = contentType, BucketsPerSecond = bucketsPerSecond, MinMax = body };
    }
}
