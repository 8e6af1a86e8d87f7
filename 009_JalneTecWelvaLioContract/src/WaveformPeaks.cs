namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Pre-computed min / max sample peaks for a sound file, used by editors and renderers that need to draw a
/// waveform on a per-bucket basis.
/// </summary>
public class WaveformPeaks
{
    public int ContentType { get; set; }

    /// <summary>
    /// Per-bucket [min, max] interleaved as two bytes. Even indices are mins, odd indices are maxs.
    /// </summary>
    public byte[] MinMax { get; set; } = [];

    /// <summary>
    /// Per-channel peaks, one entry per source channel in stream order.
    /// </summary>
    public WaveformPeaks[] ChannelPeaks { get; set; } = [];

    /// <summary>
    /// Number of buckets per second of audio in <see cref="MinMax"/>.
    /// </summary>
    public int BucketsPerSecond { get; set; }

    /// <summary>
    /// Two bytes per bucket, so an odd trailing byte is dropped. For example, 2,000 bytes gives
    /// 1,000 buckets, which is 2 seconds at 500 per second.
    /// </summary>
    public int BucketCount => MinMax.Length / 2;
}
