/*
 * Sums every DMX byte of each frame into one intensity and records the minimum and maximum per
 * time bucket, then scales the buckets to bytes for a WaveformPeaks. AddFrame takes frames in any
 * order. Build reads the lists without clearing them, so it can be called more than once.
 * BuildStatic does not use this state and makes one flat bucket from raw universe data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio
{
	/// <summary>
	/// Builds a WaveformPeaks visualization of a sequence's DMX intensity.
	/// </summary>
	public class IntensityProfileBuilder
	{
		public const int DefaultBucketsPerSecond = 40;
		private readonly int bucketsPerSecond;

		/// <summary>
		/// Seeds newly created buckets, so skipped buckets carry the previous frame's level rather
		/// than zero.
		/// </summary>
		private long lastIntensity = 0;
		private readonly List<long> mins = new();
		private readonly List<long> maxs = new();

		public IntensityProfileBuilder(int bucketsPerSecond = DefaultBucketsPerSecond)
		{
			if (bucketsPerSecond < 1) throw new ArgumentOutOfRangeException(nameof(bucketsPerSecond));
			this.bucketsPerSecond = bucketsPerSecond;
		}

		public void AddFrame(InputFrame frame)
		{
			long intensity = 0;
			foreach (var data in frame.DmxData)
			{
				var span = data.Data;
				for (int i = 0; i < span.Length; i++)
				{
					intensity += span[i];
				}
			}

			// Example: 1234 ms at 40 buckets per second gives 49.36, truncated to bucket 49.
			// Negative timestamps give a negative bucket and are dropped.
			int bucket = (int) (frame.TimestampMS.InternalValue * this.bucketsPerSecond / 1000.0);
			if (bucket < 0) return;
			while (this.mins.Count <= bucket)
			{
				// A new bucket starts at the previous intensity, so its range spans from the last
				// frame's level to this one.
				this.mins.Add(this.lastIntensity);
				this.maxs.Add(this.lastIntensity);
			}

			if (intensity < this.mins[bucket]) this.mins[bucket] = intensity;
			if (intensity > this.maxs[bucket]) this.maxs[bucket] = intensity;
			this.lastIntensity = intensity;
		}

		/// <summary>
		/// A static (flat) intensity profile: the mean DMX value over the given universe data
		/// as a single bucket.
		/// </summary>
		public static WaveformPeaks BuildStatic(IEnumerable<byte[]> universeData)
		{
			long sum = 0;
			long count = 0;
			foreach (var data in universeData)
			{
				count += data.Length;
				foreach (byte value in data) sum += value;
			}

			// Example: bytes summing to 300 over 4 channels give mean 75. No data gives 0.
			byte meanValue = count > 0 ? (byte) Math.Clamp((int) Math.Round((double) sum / count), 0, 255) : (byte) 0;
			return new WaveformPeaks
			{
				ContentType = WaveformContentTypes.IntensityPeak,
				BucketsPerSecond = IntensityProfileBuilder.DefaultBucketsPerSecond,
				MinMax = new[] { meanValue, meanValue },
			};
		}

		public WaveformPeaks Build()
		{
			int bucketCount = this.maxs.Count;
			// The peak maps to 255, so levels are relative to the loudest bucket, not to a fixed
			// DMX maximum.
			long peakIntensity = bucketCount > 0 ? this.maxs.Max() : 0;
			byte[] minMax = new byte[bucketCount * 2];
			// If the peak is 0 (no frames or all dark), the array stays all zeros, which also
			// avoids dividing by zero.
			if (peakIntensity > 0)
			{
				for (int i = 0; i < bucketCount; i++)
				{
					// Example: with peak 5000, a minimum of 2500 gives 127.5, which Math.Round
					// rounds to even, 128.
					minMax[i * 2] = (byte) Math.Clamp((int) Math.Round(this.mins[i] * 255.0 / peakIntensity), 0, 255);
					minMax[i * 2 + 1] = (byte) Math.Clamp((int) Math.Round(this.maxs[i] * 255.0 / peakIntensity), 0, 255);
				}
			}
			return new WaveformPeaks
			{
				ContentType = WaveformContentTypes.IntensityPeak,
				BucketsPerSecond = this.bucketsPerSecond,
				MinMax = minMax,
			};
		}
	}
}
