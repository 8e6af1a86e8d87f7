using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.Process
{
	/// <summary>
	/// Reads all frames of a cue once and measures them: length, universes, frame interval
	/// (shortest, and the most common one as the adjusted interval), sync frames and sequence
	/// gaps.
	/// </summary>
	public class Analyzer
	{
		/// <summary>
		/// An interval further than this from the adjusted interval counts as misaligned; the
		/// same tolerance QuantizeTiming snaps with.
		/// </summary>
		private static readonly Milliseconds AllowedDiff = Milliseconds.FromMS(3);

		private readonly ILogger log;
		private readonly HashSet<UniverseKey> universes = new();
		private readonly Dictionary<UniverseKey, long> lastSequences = new();
		private readonly List<Milliseconds> intervals = new();

		public Analyzer(ILoggerFactory loggerFactory)
		{
			log = loggerFactory.CreateLogger<Analyzer>();
		}

		public Milliseconds Length { get; private set; }
		public IReadOnlyCollection<UniverseKey> Universes => universes;
		public Milliseconds? ShortestIntervalMS { get; private set; }
		public Milliseconds? AdjustedIntervalMS { get; private set; }
		public double? ShortestFrequency => ShortestIntervalMS is { } i ? 1000d / i.InternalValue : null;
		public double? AdjustedFrequency => AdjustedIntervalMS is { } i ? 1000d / i.InternalValue : null;
		public bool SyncFrameDetected { get; private set; }
		public Milliseconds FirstSyncTimestampMS { get; private set; }
		public int MisalignedTimestamps { get; private set; }
		public int SequenceErrors { get; private set; }

		/// <summary>
		/// Reads the reader to its end; every frame is also handed to <paramref name="frameAction"/>.
		/// </summary>
		public async Task Analyze(IInputReader inputReader, Action<InputFrame>? frameAction = null)
		{
			Milliseconds? lastTimestamp = null;
			while (true)
			{
				var frame = await inputReader.GetFrame();
				if (frame == null)
					break;

				frameAction?.Invoke(frame);

				if (frame.SyncAddress != 0 && !SyncFrameDetected)
				{
					SyncFrameDetected = true;
					FirstSyncTimestampMS = frame.TimestampMS;
				}

				foreach (var data in frame.DmxData)
				{
					var key = new UniverseKey(data.Destination, data.UniverseId);
					universes.Add(key);
					if (lastSequences.TryGetValue(key, out var lastSequence) && data.Sequence != lastSequence + 1)
						SequenceErrors++;
					lastSequences[key] = data.Sequence;
				}

				if (lastTimestamp is { } last && frame.TimestampMS > last)
				{
					var interval = frame.TimestampMS - last;
					intervals.Add(interval);
					if (ShortestIntervalMS == null || interval < ShortestIntervalMS)
						ShortestIntervalMS = interval;
				}
				lastTimestamp = frame.TimestampMS;
				if (frame.TimestampMS > Length)
					Length = frame.TimestampMS;
			}

			if (intervals.Count > 0)
			{
				// The most common interval in whole milliseconds, e.g. 25 for a 40 Hz capture whose
				// frames jitter between 24.6 and 25.4.
				AdjustedIntervalMS = Milliseconds.FromMS(intervals
					.GroupBy(x => Math.Round(x.InternalValue))
					.OrderByDescending(x => x.Count())
					.ThenBy(x => x.Key)
					.First().Key);
				MisalignedTimestamps = intervals.Count(x => (x - AdjustedIntervalMS.Value).Abs() > AllowedDiff);
			}

			log.LogDebug("Analyzed {Length}, {Universes} universes, interval {Interval}, {Misaligned} misaligned, {SequenceErrors} sequence errors",
				Length, universes.Count, AdjustedIntervalMS, MisalignedTimestamps, SequenceErrors);
		}
	}
}
