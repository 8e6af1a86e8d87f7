using System;

using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

/// <summary>
/// Incrementally builds a <see cref="WaveformPeaks"/> value from streamed float PCM: per output bucket,
/// the minimum and maximum sample are collected over the mix and, optionally, over every individual
/// channel column, quantized to one unsigned byte per stream with 128 = 0 (silence).
///
/// <para>Buckets are fixed-width time slices aligned to the stream start, so the same timeline position
/// maps to the same bucket during preview and after recording. Nothing that depends on the streaming
/// state is used (no decode chunk boundaries, no playback position), which is what keeps the waveform
/// identical in both situations.</para>
/// </summary>
public class WaveformPeaksBuilder {
    private const byte Silence = 128;

    private readonly int channels;
    private readonly int frequency;
    private readonly int bucketsPerSecond;
    private readonly int bucketCount;
    private readonly bool includeChannels;

    private readonly byte[] mixMinMax;
    private readonly byte[][] channelMinMax;

    // streaming state: the data that is currently assigned to the current bucket
    private readonly float[] currentMin;
    private readonly float[] currentMax;
    private long frameIndex;
    private int channelIndex;
    private int currentBucket = -1;

    /// <param name="channels">number of interleaved channels in the stream</param>
    /// <param name="frequency">sample rate in Hz</param>
    /// <param name="bucketsPerSecond">number of peak buckets per second of stream</param>
    /// <param name="bucketCount">fixed number of buckets</param>
    /// <param name="includeChannels">true to also build one band per channel</param>
    public WaveformPeaksBuilder(int channels, int frequency, int bucketsPerSecond, int bucketCount, bool includeChannels) {
        if (channels < 1) throw new ArgumentOutOfRangeException(nameof(channels));
        if (frequency < 1) throw new ArgumentOutOfRangeException(nameof(frequency));
        if (bucketsPerSecond < 1) throw new ArgumentOutOfRangeException(nameof(bucketsPerSecond));
        if (bucketCount < 1) throw new ArgumentOutOfRangeException(nameof(bucketCount));

        this.channels = channels;
        this.frequency = frequency;
        this.bucketsPerSecond = bucketsPerSecond;
        this.bucketCount = bucketCount;
        this.includeChannels = includeChannels;

        mixMinMax = NewSilentBuckets(bucketCount);
        // Without per-channel output this stays an empty array, so Flush and Build loop over
        // nothing.
        channelMinMax = new byte[includeChannels ? channels : 0][];
        for (int i = 0; i < channelMinMax.Length; i++) {
            channelMinMax[i] = NewSilentBuckets(bucketCount);
        }

        int accumulatorCount = includeChannels ? channels + 1 : 1; // index 0 is the mix
        currentMin = new float[accumulatorCount];
        currentMax = new float[accumulatorCount];
        ResetAccumulators();
    }

    /// <summary>Adds a block of interleaved float PCM. Blocks split at any sample position are fine.</summary>
    public void Add(ReadOnlySpan<float> samples) {
        for (int i = 0; i < samples.Length; i++) {
            // frame index and bucket index first, so a trailing partial frame (data not a multiple of the
            // frame size) and an overshoot at the end still land consistently
            if (channelIndex == 0) {
                // Integer math: at 48000 Hz and 100 buckets per second, frame 47999 gives
                // 4799999/48000 = 99, and frame 48000 gives bucket 100. The product fits because
                // frameIndex is a long.
                int bucket = (int) (frameIndex * bucketsPerSecond / frequency);
                // Frames past bucketCount are folded into the last bucket rather than dropped or
                // indexed out of range.
                if (bucket >= bucketCount) bucket = bucketCount - 1; // last bucket also takes the tail
                // A bucket change is only detected at a frame start, so every sample of one frame
                // goes into the same bucket.
                if (bucket != currentBucket) {
                    Flush();
                    currentBucket = bucket;
                }
            }

            float value = samples[i];

            if (value < currentMin[0]) currentMin[0] = value;
            if (value > currentMax[0]) currentMax[0] = value;
            if (includeChannels) {
                // Band 0 is the mix, so channel c accumulates into band c + 1.
                int band = channelIndex + 1;
                if (value < currentMin[band]) currentMin[band] = value;
                if (value > currentMax[band]) currentMax[band] = value;
            }

            channelIndex++;
            if (channelIndex == channels) {
                channelIndex = 0;
                frameIndex++;
            }
        }
    }

    /// <summary>Commits the pending bucket and returns the completed data.</summary>
    public WaveformPeaks Build() {
        Flush(); // the stream ended in the middle of a bucket

        WaveformPeaks[] channelPeaks = new WaveformPeaks[channelMinMax.Length];
        for (int i = 0; i < channelPeaks.Length; i++) {
            channelPeaks[i] = new WaveformPeaks {
                BucketsPerSecond = bucketsPerSecond,
                MinMax = channelMinMax[i],
            };
        }

        return new WaveformPeaks {
            BucketsPerSecond = bucketsPerSecond,
            MinMax = mixMinMax,
            ChannelPeaks = channelPeaks,
        };
    }

    private void Flush() {
        // -1 means nothing is pending; this makes Build safe on an empty stream and safe to call
        // after a flush.
        if (currentBucket < 0) return;

        Store(mixMinMax, currentBucket, currentMin[0], currentMax[0]);
        for (int i = 0; i < channelMinMax.Length; i++) {
            Store(channelMinMax[i], currentBucket, currentMin[i + 1], currentMax[i + 1]);
        }

        ResetAccumulators();
        // Clearing the bucket means a later Flush does not write the reset sentinels over the
        // stored pair.
        currentBucket = -1;
    }

    private static void Store(byte[] minMax, int bucket, float min, float max) {
        // Min stays above max only when nothing was added since the reset, so the bucket keeps its
        // silent 128 pair.
        if (min > max) return; // no data landed in this bucket (can never happen for the mix, but keep the default silence)
        minMax[bucket * 2] = MapSampleToByte(min);
        minMax[bucket * 2 + 1] = MapSampleToByte(max);
    }

    private void ResetAccumulators() {
        // The sentinels make the first sample of a bucket replace both extremes. They are also
        // what Store checks to spot an empty bucket.
        Array.Fill(currentMin, float.MaxValue);
        Array.Fill(currentMax, float.MinValue);
    }

    private static byte[] NewSilentBuckets(int bucketCount) {
        // There are two bytes per bucket, laid out as [min, max] at index bucket*2.
        byte[] buckets = new byte[bucketCount * 2];
        Array.Fill(buckets, Silence);
        return buckets;
    }

    /// <summary>float in [-1, 1] to byte, 128 = 0, out of range values clamped</summary>
    public static byte MapSampleToByte(float sample) => (byte) Math.Clamp((int) Math.Round((sample + 1d) / 2d * 255d), 0, 255);
}
