using System;

namespace JalneTec.WelvaLio
{
	/// <summary>
	/// Spectral-flux onset function for a mono sample stream. Each hop, a 1024-point Hann-windowed
	/// FFT is grouped into 36 logarithmic bands from 30 Hz to 11 kHz. Each band's rise over the
	/// loudest of itself and its two neighbours, two hops back, is whitened against its own running
	/// mean rise, and the weighted average over all bands is the onset strength. Bands up to 150 Hz
	/// weigh double. There are 100 hops per second.
	/// </summary>
	public sealed class OnsetStrengthEnvelope
	{
		public const int WindowSize = 1024;
		public const int HopsPerSecond = 100;
		public const int BandCount = 36;

		/// <summary>
		/// WindowSize is a power of two, so "&amp; WindowMask" wraps indices like modulo
		/// WindowSize.
		/// </summary>
		private const int WindowMask = WindowSize - 1;
		private const double MinHz = 30.0;
		private const double MaxHz = 11_000.0;
		private const double LowMaxHz = 150.0;
		private const double LowWeight = 2.0;

		/// <summary>
		/// Per-hop rate of each band's running mean rise, which the band's rise is divided by
		/// (plus <see cref="WhitenFloorDb"/>).
		/// </summary>
		private const double WhitenRate = 0.005;
		private const double WhitenFloorDb = 0.5;

		/// <summary>
		/// Hops back that the flux compares against. Each band is compared against the loudest of
		/// itself and its two adjacent bands at that hop.
		/// </summary>
		private const int FluxLagHops = 2;

		/// <summary>
		/// Band levels floored at 60 dB below the decaying level reference before the log, so
		/// silence reads a flat -60 dB.
		/// </summary>
		private const double BandFloorDb = 60.0;

		/// <summary>
		/// Mean square below which a frame is silence rather than quiet signal.
		/// </summary>
		private const double SilenceMeanSquare = 5e-7;

		/// <summary>
		/// Half-life of the decaying level reference that band levels are relative to. It is in
		/// seconds, so it holds across sample rates.
		/// </summary>
		private const double ReferenceHalflifeSeconds = 8.0;

		private readonly float[] window = new float[WindowSize];
		private readonly double[] hann = new double[WindowSize];
		private readonly RadixTwoFft fft = new(WindowSize);
		private readonly double[] re = new double[WindowSize];
		private readonly double[] im = new double[WindowSize];

		private readonly int[] bandStartBin = new int[BandCount + 1];
		private readonly double[] bandWeight = new double[BandCount];
		private double weightSum;
		private int lowBandCount;

		private int writePos;
		private int sinceHop;
		private long samplesSeen;

		private readonly double[] bandDb = new double[BandCount];
		private readonly double[][] bandDbHistory = new double[2][];
		private readonly double[] bandMagnitude = new double[BandCount];
		private readonly double[] bandRiseMean = new double[BandCount];
		private int historyPos;
		private double levelReference;
		private double referenceDecay;

		public OnsetStrengthEnvelope()
		{
			for (int i = 0; i < WindowSize; i++)
			{
				// Dividing by WindowSize - 1 makes both ends of the Hann window exactly zero.
				hann[i] = 0.5 * (1.0 - Math.Cos( 2.0 * Math.PI * i / WindowMask ));
			}
			for (int i = 0; i < 2; i++)
			{
				bandDbHistory[i] = new double[BandCount];
			}
		}

		public int SampleRate { get; private set; }
		public int HopSize { get; private set; }

		/// <summary>Hops computed since Reset.</summary>
		public long HopCount { get; private set; }

		/// <summary>
		/// Weighted average over all bands of the whitened positive flux of the last hop.
		/// </summary>
		public double Strength { get; private set; }

		/// <summary>
		/// Same as <see cref="Strength"/>, but averaged over the low bands only.
		/// 0 when <see cref="LowBandCount"/> is 0.
		/// </summary>
		public double LowStrength { get; private set; }

		/// <summary>
		/// True where the frame's mean square fell under <see cref="SilenceMeanSquare"/> or the
		/// window was not yet full, at which point <see cref="Strength"/> and <see cref="LowStrength"/>
		/// are 0 and every <see cref="BandLevelsDb"/> entry reads -<see cref="BandFloorDb"/>.
		/// </summary>
		public bool Silent { get; private set; } = true;

		/// <summary>
		/// How many of the bands end at or below <see cref="LowMaxHz"/> and are therefore
		/// weighted double.
		/// </summary>
		public int LowBandCount => lowBandCount;

		/// <summary>Band levels of the last hop in dB, relative to the decaying level reference.</summary>
		public ReadOnlySpan<double> BandLevelsDb => bandDb;

		/// <summary>
		/// Seconds since Reset at the centre of the window of a hop number. 0 before Configure.
		/// </summary>
		public double TimeOfHop( double hop ) => SampleRate == 0
			? 0.0
			: (hop * HopSize - WindowSize / 2) / (double)SampleRate;

		public void Configure( int sampleRate )
		{
			SampleRate = sampleRate;
			// Example: 44,100 Hz gives a hop of 441 samples; never less than 1.
			HopSize = Math.Max( 1, (int)Math.Round( sampleRate / (double)HopsPerSecond ) );
			// Per-hop factor that halves the reference every 8 s. At 44,100 Hz it is about
			// 0.99913.
			referenceDecay = Math.Pow( 0.5, HopSize / (double)sampleRate / ReferenceHalflifeSeconds );

			double binHz = sampleRate / (double)WindowSize;
			// Each band edge is (11000/30)^(1/36), about 1.178 times the previous one.
			double ratio = Math.Pow( MaxHz / MinHz, 1.0 / BandCount );
			lowBandCount = 0;
			for (int b = 0; b <= BandCount; b++)
			{
				double hz = MinHz * Math.Pow( ratio, b );
				// Edges are clamped to bins 1..512, skipping DC and staying at or below Nyquist.
				bandStartBin[b] = (int)Math.Clamp( Math.Round( hz / binHz ), 1, WindowSize / 2 );
			}

			for (int b = 1; b <= BandCount; b++)
			{
				// Narrow low bands can round to the same bin and be empty, so each edge is pushed
				// one bin past the previous. The cap at 512 can still leave top bands empty at low
				// sample rates.
				if (bandStartBin[b] <= bandStartBin[b - 1])
				{
					bandStartBin[b] = Math.Min( bandStartBin[b - 1] + 1, WindowSize / 2 );
				}
			}

			weightSum = 0.0;
			for (int b = 0; b < BandCount; b++)
			{
				// A band is low if its upper edge lies within half a bin of 150 Hz. Edges ascend,
				// so low bands form a prefix. At 44,100 Hz the first two qualify.
				bool low = bandStartBin[b + 1] * binHz <= LowMaxHz + binHz * 0.5;
				if (low) lowBandCount = b + 1;
				bandWeight[b] = low ? LowWeight : 1.0;
				weightSum += bandWeight[b];
			}

			// The hop size and band layout just changed, so all running state restarts.
			Reset();
		}

		public void Reset()
		{
			Array.Clear( window );
			// Silence reads -BandFloorDb in every band.
			for (int i = 0; i < 2; i++)
			{
				Array.Fill( bandDbHistory[i], -BandFloorDb );
			}
			Array.Fill( bandDb, -BandFloorDb );
			// Starting at 1.0, early rises are divided by 1.5 rather than by the floor alone.
			Array.Fill( bandRiseMean, 1.0 );
			writePos = 0;
			sinceHop = 0;
			samplesSeen = 0;
			historyPos = 0;
			levelReference = 0.0;
			HopCount = 0;
			Strength = 0.0;
			LowStrength = 0.0;
			Silent = true;
		}

		/// <summary>
		/// Push one mono sample; returns true on the hops <see cref="Strength"/> updated,
		/// which happens once every <see cref="HopSize"/> samples.
		/// </summary>
		public bool Push( float sample )
		{
			window[writePos] = sample;
			writePos = (writePos + 1) & WindowMask;
			samplesSeen++;
			// Configure must have run first; before it HopSize is 0 and every sample triggers a
			// hop.
			if (++sinceHop < HopSize) return false;
			sinceHop = 0;

			ComputeHop();
			HopCount++;
			return true;
		}

		private void ComputeHop()
		{
			double meanSquare = 0.0;
			for (int i = 0; i < WindowSize; i++)
			{
				// Starting at writePos reads the ring oldest to newest, so the Hann taper follows
				// time order.
				float sample = window[(writePos + i) & WindowMask];
				meanSquare += sample * sample;
				re[i] = sample * hann[i];
				im[i] = 0.0;
			}
			meanSquare /= WindowSize;

			// Until the window holds a full frame of data, or while the signal is silent,
			// every band reads the floor.
			var tracking = bandDbHistory[historyPos];
			// Before WindowSize samples the window still holds zeros from Reset.
			if (meanSquare < SilenceMeanSquare || samplesSeen < WindowSize)
			{
				Silent = true;
				Strength = 0.0;
				LowStrength = 0.0;
				Array.Fill( bandDb, -BandFloorDb );
				// Silent hops still store the floor in history, so the next rise is measured from
				// -60 dB.
				Array.Copy( bandDb, tracking, BandCount );
				// With FluxLagHops 2 the slot alternates 0, 1, so the slot read as tracking holds
				// levels from two hops ago.
				historyPos = (historyPos + 1) % FluxLagHops;
				return;
			}

			fft.Forward( re, im );

			// Bin magnitudes are scaled by 2/N, as for a one-sided spectrum.
			double binScale = 2.0 / WindowSize;
			double totalMagnitude = 0.0;
			for (int b = 0; b < BandCount; b++)
			{
				double power = 0.0;
				for (int k = bandStartBin[b]; k < bandStartBin[b + 1]; k++)
				{
					power += (re[k] * re[k] + im[k] * im[k]) * binScale * binScale;
				}
				bandMagnitude[b] = Math.Sqrt( power );
				totalMagnitude += power;
			}

			double frameMagnitude = Math.Sqrt( totalMagnitude );
			// The reference jumps to any louder frame at once and otherwise decays.
			levelReference = Math.Max( levelReference * referenceDecay, frameMagnitude );
			// Adding this floor to each band caps the lowest reading near -60 dB, since
			// 10^(-60/20) = 0.001.
			double floor = levelReference * Math.Pow( 10.0, -BandFloorDb / 20.0 ) + 1e-12;

			double flux = 0.0, lowFlux = 0.0;
			for (int b = 0; b < BandCount; b++)
			{
				bandDb[b] = 20.0 * Math.Log10( (bandMagnitude[b] + floor) / levelReference );

				double comparison = tracking[b];
				// Energy that only moves into an adjacent band is not counted as a rise.
				if (b > 0 && tracking[b - 1] > comparison) comparison = tracking[b - 1];
				if (b < BandCount - 1 && tracking[b + 1] > comparison) comparison = tracking[b + 1];
				double positive = Math.Max( bandDb[b] - comparison, 0.0 );

				// Whiten the rise against the band's own running mean rise.
				bandRiseMean[b] += (positive - bandRiseMean[b]) * WhitenRate;
				positive /= bandRiseMean[b] + WhitenFloorDb;

				flux += positive * bandWeight[b];
				// Low flux is unweighted, so LowStrength is a plain mean over the low bands.
				if (b < lowBandCount) lowFlux += positive;
			}

			// This hop's levels replace the two-hop-old ones just compared against.
			Array.Copy( bandDb, tracking, BandCount );
			historyPos = (historyPos + 1) % FluxLagHops;

			Silent = false;
			// Weighted average: normalised by the total band weight.
			Strength = flux / weightSum;
			LowStrength = lowBandCount == 0 ? 0.0 : lowFlux / lowBandCount;
		}
	}
}
