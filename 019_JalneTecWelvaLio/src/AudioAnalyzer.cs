/*
 * Turns each FFT magnitude frame into smoothed, auto-gain-normalised levels for six frequency
 * bands and overall RMS, plus a broadband onset flag and a low-frequency onset flag, each with a
 * strength. Process rebuilds the bin ranges whenever the sample rate changes, sums energy per
 * band, and moves peak trackers that decay over time. On frames that are not silent it then runs
 * DetectOnset and DetectLowOnset, which compare the frame with previousMagnitudes. The previous
 * frame is copied only after both detectors have run. All of this state carries over from one call
 * to the next.
 */
using JalneTec.WelvaLio.Contract;
namespace JalneTec.WelvaLio
{
    public class AudioAnalyzer
    {
        public const int FftSize = 2048;
        /// <summary>
        /// 1024 bins. The magnitudes span must hold at least this many entries, because Process
        /// slices it with [..BinCount] when saving the frame.
        /// </summary>
        public const int BinCount = FftSize / 2;
        const int BandCount = 6;
        /// <summary>
        /// Compared against the summed squared magnitudes, not against the RMS value itself.
        /// </summary>
        const double SilenceGate = 1e-6;
        /// <summary>
        /// A tracked peak halves after every 8000 ms of elapsed time. The floor below keeps it from
        /// decaying to zero.
        /// </summary>
        const double AgcPeakHalflifeMs = 8_000;
        const double AgcMinimumPeak = 1e-4;

        const int FluxHistoryLength = 64;
        const double FluxMaxHz = 8_000;
        const double FluxLowWeightMaxHz = 250;
        const double FluxLowWeight = 3;
        const double OnsetRefractoryMs = 100;
        const double LowOnsetMinHz = 30;
        const double LowOnsetMaxHz = 150;
        const double LowOnsetMultiplier = 2;
        const double LowShareGate = 0.25;
        const double LowRiseFraction = 0.3;
        const double LowPeakFraction = 0.4;
        const double LowPeakHalflifeMs = 4_000;
        const double LowOnsetRefractoryMs = 150;

        /// <summary>
        /// Seven edges bound six bands: 20–150, 150–500, 500–2k, 2k–6k, 6k–12k and 12k–20k Hz. Band
        /// 0 also supplies the low-energy share that gates low onsets.
        /// </summary>
        static readonly double[] BandEdgesHz = [20, 150, 500, 2_000, 6_000, 12_000, 20_000];

        readonly double[] bandRaw = new double[BandCount];
        readonly double[] bandAgcPeak = new double[BandCount];
        readonly double[] bandEnvelope = new double[BandCount];
        /// <summary>
        /// Band b covers bins from bandStartBin[b] up to, but not including, bandStartBin[b+1].
        /// </summary>
        readonly int[] bandStartBin = new int[BandCount + 1];
        readonly float[] previousMagnitudes = new float[BinCount];
        readonly double[] fluxHistory = new double[FluxHistoryLength];
        /// <summary>
        /// Both detectors reuse this array; each one refills it with its own history before
        /// sorting.
        /// </summary>
        readonly double[] fluxScratch = new double[FluxHistoryLength];
        readonly double[] lowFluxHistory = new double[FluxHistoryLength];

        int cachedSampleRate;
        int fluxMaxBin;
        int fluxLowWeightMaxBin;
        int fluxHistoryCount;
        int fluxHistoryPos;
        /// <summary>
        /// Starts at MaxValue so the refractory check cannot block the first onset.
        /// </summary>
        double msSinceLastOnset = double.MaxValue;
        double rmsAgcPeak;
        double rmsEnvelope;
        int lowOnsetMinBin;
        int lowOnsetMaxBin;
        int lowFluxHistoryCount;
        int lowFluxHistoryPos;
        double msSinceLastLowOnset = double.MaxValue;
        double lowFluxPeak;

        /// <summary>Onset sensitivity in [0,1].</summary>
        public double Sensitivity { get; set; } = 0.5;
        /// <summary>Exponential attack time constant, in milliseconds, for every envelope.</summary>
        public double AttackMs { get; set; } = 10;
        /// <summary>Exponential release time constant, in milliseconds, for every envelope.</summary>
        public double ReleaseMs { get; set; } = 250;
        /// <summary>Highest AGC gain in dB used to lift quiet audio.</summary>
        public double MaxAgcGainDb { get; set; } = 30;

        /// <summary>Extracts six band envelopes, RMS level and onset/onset-low flags from one FFT magnitude frame.</summary>
        public AudioAnalysisFrame Process(ReadOnlySpan<float> magnitudes, int sampleRate, double elapsedMs)
        {
            // cachedSampleRate starts at 0, so the first call with a positive rate builds the
            // ranges.
            if (sampleRate != cachedSampleRate)
                RecalculateBinRanges(sampleRate);

            double squareSum = 0;
            double peakMagnitude = 0;
            for (int band = 0; band < BandCount; band++)
            {
                double sum = 0;
                for (int bin = bandStartBin[band]; bin < bandStartBin[band + 1]; bin++)
                {
                    double value = magnitudes[bin];
                    sum += value * value;
                    if (value > peakMagnitude)
                        peakMagnitude = value;
                }

                // The band level is the L2 norm of its magnitudes. The RMS figure is therefore the
                // square root of the energy summed over the banded bins, with no division by bin
                // count.
                bandRaw[band] = Math.Sqrt(sum);
                squareSum += sum;
            }

            double rms = Math.Sqrt(squareSum);
            bool silent = squareSum < SilenceGate;
            // With 16 ms frames this factor is 0.5^(16/8000) ≈ 0.99861.
            double peakDecay = Math.Pow(0.5, elapsedMs / AgcPeakHalflifeMs);

            bool onset = false;
            double onsetStrength = 0;
            bool onsetLow = false;
            double onsetLowStrength = 0;
            double lowShare = 0;

            if (!silent)
            {
                for (int band = 0; band < BandCount; band++)
                {
                    // The AgcMinimumPeak floor keeps the divisor at the band target step nonzero
                    // whenever the frame is not silent.
                    bandAgcPeak[band] = Math.Max(bandAgcPeak[band] * peakDecay, AgcMinimumPeak);
                    if (bandRaw[band] > bandAgcPeak[band])
                        bandAgcPeak[band] = bandRaw[band];
                }

                rmsAgcPeak = Math.Max(rmsAgcPeak * peakDecay, AgcMinimumPeak);
                if (rms > rmsAgcPeak)
                    rmsAgcPeak = rms;

                var onsetResult = DetectOnset(magnitudes, elapsedMs);
                onset = onsetResult.Onset;
                onsetStrength = onsetResult.Strength;

                // Band 0's fraction of total energy. squareSum is at least SilenceGate here, so
                // the division is safe from zero.
                lowShare = bandRaw[0] * bandRaw[0] / squareSum;
                var lowResult = DetectLowOnset(magnitudes, elapsedMs, lowShare);
                onsetLow = lowResult.Onset;
                onsetLowStrength = lowResult.Strength;
            }

            // With 16 ms frames, attack 10 gives 1−e^−1.6 ≈ 0.80 and release 250 gives 1−e^−0.064
            // ≈ 0.062. The Max(...,1) guards against a time constant of zero.
            double attackCoefficient = 1 - Math.Exp(-elapsedMs / Math.Max(AttackMs, 1));
            double releaseCoefficient = 1 - Math.Exp(-elapsedMs / Math.Max(ReleaseMs, 1));
            // Cap the AGC boost so quiet input is not lifted by more than the configured gain.
            double maxGain = Math.Pow(10, -MaxAgcGainDb / 20);
            const double UnitNormSpreadCorrection = 0.6123724356957945;
            double rmsAgcPeakCap = UnitNormSpreadCorrection * maxGain;
            // When the RMS peak tracker is below the cap, every target is scaled down by the
            // ratio. With the default 30 dB, the cap is about 0.6124×0.0316 ≈ 0.0194, so a peak of
            // 0.0097 halves all targets.
            double rmsSpreadCap = rmsAgcPeak >= rmsAgcPeakCap ? 1 : (rmsAgcPeak / rmsAgcPeakCap);

            for (int band = 0; band < BandCount; band++)
            {
                // Each band is normalised against its own peak. Silent frames set the target to 0,
                // so the envelopes fall at the release rate.
                double target = silent ? 0 : Math.Clamp(rmsSpreadCap * bandRaw[band] / bandAgcPeak[band], 0, 1);
                bandEnvelope[band] += (target - bandEnvelope[band]) * (target > bandEnvelope[band] ? attackCoefficient : releaseCoefficient);
            }

            double rmsTarget = silent ? 0 : Math.Clamp(rmsSpreadCap * rms / rmsAgcPeak, 0, 1);
            rmsEnvelope += (rmsTarget - rmsEnvelope) * (rmsTarget > rmsEnvelope ? attackCoefficient : releaseCoefficient);

            // This copy must follow the detectors, or their flux would compare the frame with
            // itself. Silent frames still update it. The array starts as zeros, so the first flux
            // equals the first frame's summed magnitudes.
            magnitudes[..BinCount].CopyTo(previousMagnitudes);
            return new AudioAnalysisFrame(
                rmsEnvelope,
                peakMagnitude,
                bandEnvelope[0],
                bandEnvelope[1],
                bandEnvelope[2],
                bandEnvelope[3],
                bandEnvelope[4],
                bandEnvelope[5],
                onset,
                onsetStrength,
                DateTimeOffset.UtcNow,
                0,
                onsetLow,
                onsetLowStrength,
                rms,
                default);

        }

        (bool Onset, double Strength) DetectLowOnset(ReadOnlySpan<float> magnitudes, double elapsedMs, double lowShare)
        {
            // This timer advances only on non-silent frames, because Process skips this detector
            // on silence.
            msSinceLastLowOnset += elapsedMs;
            // Decay the recent positive-flux peak so a near-kick is free to re-fire once the
            // previous transient has passed.
            lowFluxPeak *= Math.Pow(0.5, elapsedMs / LowPeakHalflifeMs);

            double lowPositiveFlux = 0;
            double lowTotal = 0;
            // At 48 kHz the bins are 23.4375 Hz wide, so this covers bins 1 through 6.
            for (int bin = lowOnsetMinBin; bin < lowOnsetMaxBin; bin++)
            {
                double delta = magnitudes[bin] - previousMagnitudes[bin];
                if (delta > 0)
                    lowPositiveFlux += delta;
                lowTotal += magnitudes[bin];
            }

            // A 64-entry ring buffer. The count saturates at 64 while the position wraps.
            lowFluxHistory[lowFluxHistoryPos] = lowPositiveFlux;
            lowFluxHistoryPos = (lowFluxHistoryPos + 1) % FluxHistoryLength;
            if (lowFluxHistoryCount < FluxHistoryLength)
                lowFluxHistoryCount++;

            Array.Copy(lowFluxHistory, fluxScratch, lowFluxHistoryCount);
            Array.Sort(fluxScratch, 0, lowFluxHistoryCount);
            // For an even count this picks the upper of the two middle values.
            double medianLowFlux = fluxScratch[lowFluxHistoryCount / 2];
            // The threshold is the largest of twice the median, 40% of the recent fired peak, and
            // the floor.
            double lowThreshold = Math.Max(Math.Max(medianLowFlux * LowOnsetMultiplier, lowFluxPeak * LowPeakFraction), AgcMinimumPeak);

            // To fire, the detector needs 32 frames of history and flux at or above the threshold.
            // Band 0 must hold at least 25% of the energy, the rise must be at least 30% of the
            // current low-bin magnitude sum, and at least 150 ms must have passed since the last
            // low onset.
            if (lowFluxHistoryCount < 32 ||
                lowPositiveFlux < lowThreshold ||
                lowShare < LowShareGate ||
                lowPositiveFlux < LowRiseFraction * lowTotal ||
                msSinceLastLowOnset < LowOnsetRefractoryMs)
                return (false, 0);

            msSinceLastLowOnset = 0;
            // The peak is raised only when an onset fires, so the 40% threshold term tracks real
            // onsets.
            if (lowPositiveFlux > lowFluxPeak)
                lowFluxPeak = lowPositiveFlux;
            // Flux equal to the threshold gives a strength of 0.5; twice the threshold or more
            // gives 1.
            return (true, Math.Clamp(lowPositiveFlux / (lowThreshold * 2), 0, 1));
        }

        (bool Onset, double Strength) DetectOnset(ReadOnlySpan<float> magnitudes, double elapsedMs)
        {
            msSinceLastOnset += elapsedMs;

            double positiveFlux = 0;
            for (int bin = 0; bin < fluxMaxBin; bin++)
            {
                double delta = magnitudes[bin] - previousMagnitudes[bin];
                if (delta > 0)
                    positiveFlux += bin < fluxLowWeightMaxBin ? delta * FluxLowWeight : delta;
            }

            fluxHistory[fluxHistoryPos] = positiveFlux;
            fluxHistoryPos = (fluxHistoryPos + 1) % FluxHistoryLength;
            if (fluxHistoryCount < FluxHistoryLength)
                fluxHistoryCount++;

            Array.Copy(fluxHistory, fluxScratch, fluxHistoryCount);
            Array.Sort(fluxScratch, 0, fluxHistoryCount);
            double medianFlux = fluxScratch[fluxHistoryCount / 2];
            // The multiplier runs from 3.5 at sensitivity 0 down to 1.3 at sensitivity 1; the
            // default of 0.5 gives 2.4.
            double multiplier = 3.5 - (Math.Clamp(Sensitivity, 0, 1) * 2.2);
            double threshold = Math.Max(medianFlux * multiplier, AgcMinimumPeak);

            // The same 32-frame warm-up applies here, with a 100 ms refractory period.
            if (fluxHistoryCount < 32 || positiveFlux < threshold || msSinceLastOnset < OnsetRefractoryMs)
                return (false, 0);

            msSinceLastOnset = 0;
            return (true, Math.Clamp(positiveFlux / (threshold * 2), 0, 1));
        }

        void RecalculateBinRanges(int sampleRate)
        {
            cachedSampleRate = sampleRate;
            double binWidth = (double)sampleRate / FftSize;
            for (int edge = 0; edge <= BandCount; edge++)
                bandStartBin[edge] = (int)Math.Clamp(Math.Round(BandEdgesHz[edge] / binWidth), 0, BinCount);

            for (int band = 1; band <= BandCount; band++)
            {
                // This forces strictly increasing starts so each band gets at least one bin.
                // Starts cannot pass BinCount, though, so at low sample rates the upper bands can
                // end up empty. For example, at 8 kHz both the 6k and 12k edges clamp to 1024.
                if (bandStartBin[band] <= bandStartBin[band - 1])
                    bandStartBin[band] = Math.Min(bandStartBin[band - 1] + 1, BinCount);
            }

            fluxMaxBin = (int)Math.Clamp(FluxMaxHz / binWidth, 1, BinCount);
            fluxLowWeightMaxBin = (int)Math.Clamp(FluxLowWeightMaxHz / binWidth, 1, BinCount);
            // The minimum of 1 skips the DC bin, and the max bound leaves room for at least one
            // bin in the range.
            lowOnsetMinBin = (int)Math.Clamp(Math.Floor(LowOnsetMinHz / binWidth), 1, BinCount - 1);
            lowOnsetMaxBin = (int)Math.Clamp(Math.Ceiling(LowOnsetMaxHz / binWidth), lowOnsetMinBin + 1, BinCount);
        }
    }
}
