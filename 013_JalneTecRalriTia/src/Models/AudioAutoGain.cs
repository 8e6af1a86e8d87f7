using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.Models
{
    /// <summary>
    /// Pure model behind "Auto gain" on the audio source cards: given a recording of the
    /// venue's own music at the current gain, compute the gain that puts its typical peaks
    /// at the target level. No I/O, no threads.
    /// </summary>
    public static class AudioAutoGain
    {
        /// <summary>Where the venue's typical peaks are wanted, dBFS.</summary>
        public const double TargetPeakDb = -6.0;

        /// <summary>
        /// Gain floor, dB. If this still overshoots the target, the source is hot and needs
        /// turning down at the mixer.
        /// </summary>
        public const double MinGainDb = -12.0;

        /// <summary>
        /// Gain ceiling, dB. If the target is still out of reach here, the input is too quiet.
        /// </summary>
        public const double MaxGainDb = 24.0;

        /// <summary>Analysis block length, seconds (50 ms).</summary>
        public const double BlockSeconds = 0.05;

        /// <summary>
        /// Which percentile of the block peaks counts as "typical": the 95th percentile
        /// (95 % of the recording sits below it), so a single cough or stage bump on the
        /// line cannot drag the gain down.
        /// </summary>
        public const double PeakPercentile = 0.95;

        /// <summary>
        /// If typical peaks stay more than this far below the target even at the gain
        /// ceiling, the recording is not called music at all.
        /// </summary>
        public const double NoMusicMarginDb = 12.0;

        /// <summary>A device clips at full scale; a peak this close to it is already gone.</summary>
        public const double DeviceClipLevel = 0.999;

        /// <summary>
        /// The gain that brings the recording's typical peaks to the target.
        /// </summary>
        /// <param name="samples">Interleaved device samples of the venue's own music, captured at <paramref name="currentGain"/>.</param>
        /// <param name="sampleRate">Samples per second per channel.</param>
        /// <param name="currentGain">The linear gain the samples were captured at; 0 or below is read as unity.</param>
        public static AutoGainResult Compute(float[] samples, int sampleRate, double currentGain)
        {
            // A non-finite or non-positive gain would make the division below meaningless or flip
            // its sign, so unity is assumed.
            if (!double.IsFinite(currentGain) || currentGain <= 0)
            {
                currentGain = 1.0;
            }

            // Remove the capture gain first: everything below is in gain-1 terms, so the
            // measurement is independent of whatever gain was set when it was made.
            var typicalUnits = TypicalPeak(samples, sampleRate) / currentGain;

            // Silence gives a typical peak of 0, whose log is minus infinity; that value is caught
            // by the finite check below.
            var beforeDb = typicalUnits > 0 ? 20.0 * Math.Log10(typicalUnits) : double.NegativeInfinity;
            // With target -6 and margin 12, anything quieter than -42 dBFS at the +24 ceiling
            // counts as no music, so material whose gain-1 peaks sit below -42 dBFS is refused.
            if (!double.IsFinite(beforeDb) || beforeDb + MaxGainDb < TargetPeakDb - NoMusicMarginDb)
            {
                // The current gain is returned unchanged so a failed run leaves the setting as it
                // was.
                return new AutoGainResult(
                    false,
                    currentGain,
                    beforeDb,
                    "No music heard. Play a typical song at the venue's normal level, then try again.");
            }

            // Example: peaks at -20 dBFS need +14 dB; peaks at -3 dBFS need -3 dB.
            var neededDb = TargetPeakDb - beforeDb;
            // Rounded to whole dB before clamping, so the applied gain is always an integer in
            // [-12, 24] dB.
            var gainDb = Math.Clamp(Math.Round(neededDb), MinGainDb, MaxGainDb);
            // Back to a linear factor: +14 dB gives about 5.01, -6 dB about 0.50.
            var newGain = Math.Pow(10, gainDb / 20);

            var message = $"Peaks at {beforeDb:0} dBFS before the gain; gain set to {(gainDb > 0 ? "+" : string.Empty)}{gainDb:0} dB.";
            // The warnings compare the unclamped need, so they fire only when clamping actually
            // held the gain short of the target.
            if (neededDb > MaxGainDb)
            {
                message += " The input is quiet even at the maximum gain: turn the source up.";
            }
            else if (neededDb < MinGainDb)
            {
                message += " The input is hot even at the minimum gain: turn the source down.";
            }

            // Uses the absolute maximum, not the percentile, since one clipped block already means
            // distortion before the gain stage.
            if (MaxAbs(samples) / currentGain >= DeviceClipLevel)
            {
                message += " The source clips before the gain: turn it down at the mixer.";
            }

            return new AutoGainResult(true, newGain, beforeDb, message);
        }

        /// <summary>
        /// A high percentile of the 50 ms block peaks: how loud the countable material is,
        /// with single-block spikes left out (gain-relative units).
        /// </summary>
        public static double TypicalPeak(float[] samples, int sampleRate)
        {
            // An empty recording reports 0, which the caller reads as no music.
            if (samples.Length == 0)
            {
                return 0;
            }

            // At 48000 Hz a block is 2400 samples; the sample rate is floored at 1 and the block
            // length at 1 so the step can never be zero.
            var blockLength = Math.Max(1, (int)(Math.Max(sampleRate, 1) * BlockSeconds));
            var blockPeaks = new List<double>(samples.Length / blockLength + 1);
            // The last block may be shorter than the rest; its peak still counts.
            for (var start = 0; start < samples.Length; start += blockLength)
            {
                var end = Math.Min(samples.Length, start + blockLength);
                var peak = 0.0;
                for (var i = start; i < end; i++)
                {
                    var value = Math.Abs(samples[i]);
                    if (value > peak)
                    {
                        peak = value;
                    }
                }

                blockPeaks.Add(peak);
            }

            blockPeaks.Sort();

            // Index is floored: with 20 blocks, (19 × 0.95) = 18.05 selects the 19th-smallest
            // peak, skipping only the loudest block.
            return blockPeaks[(int)((blockPeaks.Count - 1) * PeakPercentile)];
        }

        private static double MaxAbs(float[] samples)
        {
            var peak = 0.0;
            foreach (var sample in samples)
            {
                var value = Math.Abs(sample);
                if (value > peak)
                {
                    peak = value;
                }
            }

            return peak;
        }
    }
}
