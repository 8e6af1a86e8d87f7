/*
 * Consumes the input frames once, folding each DMX packet into a per-universe accumulator, then
 * prints a console report, optionally writes a CSV, and hands the universe dictionary back through
 * the context's ResultObject. Execute keeps file-wide first and last timestamps and counters,
 * while each UniverseQuality keeps its own running interval sums, a 0.1 ms histogram and the
 * previous sequence byte. Report and the UniverseQuality properties derive everything else from
 * those accumulators on demand, with percentiles read from histograms through PercentileOf, so no
 * individual interval is stored.
 */
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.Process
{
	/// <summary>
	/// Per-universe timing and sequence quality analysis of the incoming frames.
	///
	/// Tracks inter-frame interval distribution (min/max/mean/stddev plus percentiles), data
	/// sequence gaps, duplicates, timestamp regressions, late starters, early enders, and
	/// effective rate per universe. The report covers both the file as a whole and each
	/// universe individually so bad outliers don't hide inside aggregate stats.
	/// </summary>
	public class Quality : IProcessCommandInput
	{
		/// <summary>
		/// Intervals are multiplied by this and rounded to form histogram keys, and keys are
		/// divided by it to get milliseconds back, so percentiles have 0.1 ms resolution.
		/// </summary>
		private const double BucketsPerMS = 10.0;  // 100 us buckets for the percentile histogram

		private readonly int[] expectedUniverseIds;
		private readonly string csvFilename;

		/// <summary>
		/// Universes seen in the file, keyed by universe id.
		/// </summary>
		public IReadOnlyDictionary<int, UniverseQuality> Universes => universes;

		/// <summary>
		/// Filled lazily in Execute as new universe ids appear; the same dictionary becomes the
		/// context result.
		/// </summary>
		private readonly Dictionary<int, UniverseQuality> universes = new();
		private long syncFrames;
		private long totalPackets;
		/// <summary>
		/// NaN means no frame seen yet; the first frame of any kind, sync frames included, sets it,
		/// so the report's span covers sync frames too.
		/// </summary>
		private double firstTimestampMS = double.NaN;
		private double lastTimestampMS = double.NaN;

		public Quality(int[] expectedUniverseIds = null, string csvFilename = null)
		{
			this.expectedUniverseIds = expectedUniverseIds;
			this.csvFilename = csvFilename;
		}

		public async Task Execute(ProcessorContext context, IInputReader inputReader)
		{
			while (true)
			{
				var frame = await inputReader.GetFrame();
				if (frame == null)
				{
					break;
				}

				// Every packet in a frame takes the frame's timestamp, so per-universe intervals
				// are measured between frames, not between packets.
				double timestampMS = frame.TimestampMS.InternalValue;
				if (double.IsNaN(firstTimestampMS))
				{
					firstTimestampMS = timestampMS;
				}
				lastTimestampMS = timestampMS;

				// A frame with no DMX packets counts only as a sync frame and adds nothing to
				// universe statistics.
				if(frame.DmxData.Count == 0)
				{
					this.syncFrames++;
					continue;
				}

				foreach (var packet in frame.DmxData)
				{
					totalPackets++;

					if (!universes.TryGetValue(packet.UniverseId, out var uq))
					{
						uq = new UniverseQuality { UniverseId = packet.UniverseId };
						universes.Add(packet.UniverseId, uq);
					}

					uq.Frames++;
					if (double.IsNaN(uq.FirstMS))
					{
						uq.FirstMS = timestampMS;
					}

					// A universe's first packet only sets PrevMS; each later packet yields exactly
					// one interval or one regression, which UniverseQuality.Intervals relies on.
					if (!double.IsNaN(uq.PrevMS))
					{
                        var intervalMS = timestampMS - uq.PrevMS;

                        // A backwards step is counted but kept out of min, max, sums and
                        // histogram; PrevMS still moves to it below, so the next interval is
                        // measured from the regressed time.
                        if (intervalMS < 0)
                        {
                            uq.TimestampRegressions++;
                        }
                        else
                        {
                            if (double.IsNaN(uq.MinIntervalMS) || intervalMS < uq.MinIntervalMS)
                            {
                                uq.MinIntervalMS = intervalMS;
                            }
                            if (double.IsNaN(uq.MaxIntervalMS) || intervalMS > uq.MaxIntervalMS)
                            {
                                uq.MaxIntervalMS = intervalMS;
                            }
                            uq.IntervalSum += intervalMS;
                            uq.IntervalSumSquares += intervalMS * intervalMS;

                            // For example 22.74 ms becomes 227.4, rounds to bucket 227, and is
                            // read back later as 22.7 ms.
                            var bucket = (int)Math.Round(intervalMS * BucketsPerMS);
                            uq.IntervalBuckets.TryGetValue(bucket, out var count);
                            uq.IntervalBuckets[bucket] = count + 1;
                        }
                    }
					uq.LastMS = timestampMS;
					uq.PrevMS = timestampMS;

					// Only the low byte is compared and the difference is taken modulo 256, so
					// wraparound is a normal step: previous 254 and current 2 give delta 4, that
					// is 3 missed (255, 0, 1).
					int seq = (int)(packet.Sequence & 0xFF);
					if (uq.PrevSequence >= 0)
					{
						int delta = (seq - uq.PrevSequence) & 0xFF;
						if (delta == 0)
						{
							uq.SequenceDuplicates++;
						}
						else if (delta != 1)
						{
							uq.SequenceMissed += delta - 1;
						}
					}
					uq.PrevSequence = seq;
				}
			}

			// The report runs only after all input is read, because coverage checks need the
			// file-wide first and last timestamps.
			Report(context);
			context.ResultObject = universes;
		}

		private void Report(ProcessorContext context)
		{
			var ordered = universes.Values.OrderBy(x => x.UniverseId).ToList();
			// The span runs from the first to the last frame of any kind; the pkt/s average below
			// divides the data packet count by it.
			double spanMS = lastTimestampMS - firstTimestampMS;

			Console.WriteLine();
			Console.WriteLine($"Quality report: {Path.GetFileName(context.SourceFilename)}");
			Console.WriteLine($"  {totalPackets:N0} data packets, {syncFrames:N0} sync frames, {ordered.Count} universes, span {spanMS / 1000.0:N3} s, {totalPackets * 1000.0 / spanMS:N0} pkt/s average");

			// With no universes there are no intervals to summarise, so the report ends after the
			// totals line.
			if (ordered.Count == 0)
			{
				return;
			}

			// Aggregate interval histogram across all universes
			var aggregate = new Dictionary<int, long>();
			foreach (var u in ordered)
			{
				foreach (var bucket in u.IntervalBuckets)
				{
					aggregate.TryGetValue(bucket.Key, out var count);
					aggregate[bucket.Key] = count + bucket.Value;
				}
			}
			// Merging bucket by bucket makes the aggregate percentiles weigh every interval
			// equally, whichever universe it came from.
			double aggregateMedianMS = PercentileOf(aggregate, 0.5);

			Console.WriteLine($"  Median interval {aggregateMedianMS:N1} ms ({(1000.0 / aggregateMedianMS):N1} Hz nominal)   aggregate p95 {PercentileOf(aggregate, 0.95):N1}   p99 {PercentileOf(aggregate, 0.99):N1}   p99.9 {PercentileOf(aggregate, 0.999):N1} ms");

			// Universes that don't span the whole file are coverage gaps (started late / ended
			// early), not jitter - flag them separately from other interval outliers
			double edgeSlackMS = Math.Max(100.0, aggregateMedianMS * 4);
			// A universe whose first packet comes more than the slack after the file's first frame
			// is a late starter; early enders mirror this against the file's last frame. The slack
			// is the larger of 100 ms and four median intervals, so a 40 ms median gives 160 ms.
			var lateStarters = ordered.Where(x => x.FirstMS - firstTimestampMS > edgeSlackMS).ToList();
			var earlyEnders = ordered.Where(x => lastTimestampMS - x.LastMS > edgeSlackMS).ToList();

			long totalMissed = ordered.Sum(x => x.SequenceMissed);
			long totalDuplicates = ordered.Sum(x => x.SequenceDuplicates);
			long totalRegressions = ordered.Sum(x => x.TimestampRegressions);
			// Inclusion-exclusion keeps a universe that is both late and early from being
			// subtracted twice: 10 universes, 2 late, 1 early, 1 of them both, give 10 - 2 - 1 + 1
			// = 8.
			Console.WriteLine($"  Coverage: {ordered.Count - lateStarters.Count - earlyEnders.Count + lateStarters.Intersect(earlyEnders).Count()} full-span universes, {lateStarters.Count} late start (>{edgeSlackMS:N0} ms), {earlyEnders.Count} early end");
			Console.WriteLine($"  Sequence: {totalMissed:N0} missed, {totalDuplicates:N0} duplicates   Timestamp regressions: {totalRegressions:N0}");

			if (expectedUniverseIds != null)
			{
				var missing = expectedUniverseIds.Where(id => !universes.ContainsKey(id)).ToList();
				// Only the first 20 missing ids are listed, followed by ",..." when more exist.
				Console.WriteLine(missing.Count == 0
					? $"  All {expectedUniverseIds.Length} expected universes present"
					: $"  MISSING {missing.Count} of {expectedUniverseIds.Length} expected universes: {string.Join(",", missing.Take(20))}{(missing.Count > 20 ? ",..." : "")}");
			}

			if (lateStarters.Count > 0)
			{
				// Up to 10 late starters are shown, latest first, each with its start offset in
				// seconds from the file's first frame; early enders below list the 10 that stop
				// soonest, also as offsets from the file start.
				Console.WriteLine($"  Late starters: {string.Join(" ", lateStarters.OrderByDescending(x => x.FirstMS).Take(10).Select(x => $"u{x.UniverseId}@{(x.FirstMS - firstTimestampMS) / 1000.0:N2}s"))}");
			}
			if (earlyEnders.Count > 0)
			{
				Console.WriteLine($"  Early enders: {string.Join(" ", earlyEnders.OrderBy(x => x.LastMS).Take(10).Select(x => $"u{x.UniverseId}@{(x.LastMS - firstTimestampMS) / 1000.0:N2}s"))}");
			}

			// Per-universe table: all universes if few, otherwise the worst ones by p99 interval
			var detailed = ordered.Count <= 20 ? ordered : ordered.OrderByDescending(x => x.Percentile(0.99)).Take(15).ToList();
			Console.WriteLine();
			Console.WriteLine($"  {(ordered.Count <= 20 ? "Per-universe detail" : "Worst 15 universes by p99 interval")}:");
			Console.WriteLine("  Univ   Frames    EffHz     Min     p50     p95     p99     Max  StdDev  SeqMiss  Dup");

			foreach (var u in detailed)
			{
				// A universe with a single packet has no intervals, so its interval columns print
				// NaN and EffHz prints 0.
				Console.WriteLine($"  {u.UniverseId,4} {u.Frames,8:N0} {u.EffectiveHz,8:N2} {u.MinIntervalMS,7:N1} {u.Percentile(0.5),7:N1} {u.Percentile(0.95),7:N1} {u.Percentile(0.99),7:N1} {u.MaxIntervalMS,7:N1} {u.StdDevIntervalMS,7:N2} {u.SequenceMissed,8:N0} {u.SequenceDuplicates,4:N0}");
			}

			if (!string.IsNullOrEmpty(csvFilename))
			{
				var sb = new StringBuilder();
				sb.AppendLine("universe,frames,first_s,last_s,eff_hz,min_ms,p50_ms,p95_ms,p99_ms,max_ms,stddev_ms,seq_missed,seq_dup,ts_regressions");
				foreach (var u in ordered)
				{
					// Invariant culture keeps the decimal separator a point so it cannot clash
					// with the comma delimiter; first_s and last_s are seconds relative to the
					// file's first frame.
					sb.AppendLine(string.Join(",",
						u.UniverseId,
						u.Frames,
						((u.FirstMS - firstTimestampMS) / 1000.0).ToString("F3", CultureInfo.InvariantCulture),
						((u.LastMS - firstTimestampMS) / 1000.0).ToString("F3", CultureInfo.InvariantCulture),
						u.EffectiveHz.ToString("F3", CultureInfo.InvariantCulture),
						u.MinIntervalMS.ToString("F2", CultureInfo.InvariantCulture),
						u.Percentile(0.5).ToString("F2", CultureInfo.InvariantCulture),
						u.Percentile(0.95).ToString("F2", CultureInfo.InvariantCulture),
						u.Percentile(0.99).ToString("F2", CultureInfo.InvariantCulture),
						u.MaxIntervalMS.ToString("F2", CultureInfo.InvariantCulture),
						u.StdDevIntervalMS.ToString("F3", CultureInfo.InvariantCulture),
						u.SequenceMissed,
						u.SequenceDuplicates,
						u.TimestampRegressions));
				}
				// Any existing file at this path is overwritten.
				File.WriteAllText(csvFilename, sb.ToString());
				Console.WriteLine();
				Console.WriteLine("  Per-universe CSV written to " + csvFilename);
			}
		}

		/// <summary>
		/// Percentile from a histogram where key = bucket (10 per ms), value = count.
		/// </summary>
		private static double PercentileOf(Dictionary<int, long> buckets, double quantile)
		{
			long total = buckets.Values.Sum();
			if(total == 0)
			{
				return double.NaN;
			}

			// Nearest rank: the target is how many intervals must lie at or below the answer. With
			// buckets {227: 90, 230: 8, 400: 2} and quantile 0.95 the target is 95; running totals
			// 90 then 98 reach it at bucket 230, giving 23.0 ms.
			long target = (long)Math.Ceiling(total * quantile);
			long seen = 0;
			foreach (var bucket in buckets.OrderBy(x => x.Key))
			{
				seen += bucket.Value;
				if (seen >= target)
				{
					return bucket.Key / BucketsPerMS;
				}
			}
			// Reached only when the target exceeds the total, which needs a quantile above 1.
			return double.NaN;
		}

		/// <summary>
		/// Running accumulator for one universe, mutated by Execute; the derived properties below
		/// compute statistics from it when read.
		/// </summary>
		public class UniverseQuality
		{
			public int UniverseId { get; init; }
			public long Frames { get; set; }
			public double FirstMS { get; set; } = double.NaN;
			public double LastMS { get; set; } = double.NaN;
			public double PrevMS { get; set; } = double.NaN;
			/// <summary>
			/// -1 means no sequence seen yet, since stored values are 0 to 255.
			/// </summary>
			public int PrevSequence { get; set; } = -1;
			public double MinIntervalMS { get; set; } = double.NaN;
			public double MaxIntervalMS { get; set; } = double.NaN;
			public double IntervalSum { get; set; }
			public double IntervalSumSquares { get; set; }
			public long TimestampRegressions { get; set; }

			/// <summary>
			/// Histogram of intervals in 100 us buckets (key = tenths of ms).
			/// </summary>
			public Dictionary<int, long> IntervalBuckets { get; } = new();

			public long SequenceMissed { get; set; }
			public long SequenceDuplicates { get; set; }

			/// <summary>
			/// Equals the number of intervals that went into the sums and histogram, since every
			/// packet after the first adds one interval or one regression.
			/// </summary>
			public long Intervals => Frames - 1 - TimestampRegressions;

			/// <summary>
			/// Counts steps between first and last packet: 441 frames over 10,000 ms give 440 *
			/// 1000 / 10000 = 44.0 Hz. Zero with fewer than two frames or no positive span.
			/// </summary>
			public double EffectiveHz => LastMS > FirstMS && Frames > 1 ? (Frames - 1) * 1000.0 / (LastMS - FirstMS) : 0;
			public double MeanIntervalMS => Intervals > 0 ? IntervalSum / Intervals : double.NaN;

			public double StdDevIntervalMS
			{
				get
				{
					if (Intervals < 2)
					{
						return double.NaN;
					}
					double mean = MeanIntervalMS;
					// Population variance as the mean of squares minus the squared mean; the clamp
					// at 0 stops rounding error from giving a small negative and a NaN root.
					return Math.Sqrt(Math.Max(0, IntervalSumSquares / Intervals - mean * mean));
				}
			}

			/// <summary>
			/// Same bucket walk as the aggregate, over this universe's histogram only; NaN when it
			/// is empty.
			/// </summary>
			public double Percentile(double quantile) => PercentileOf(IntervalBuckets, quantile);
		}
	}
}
