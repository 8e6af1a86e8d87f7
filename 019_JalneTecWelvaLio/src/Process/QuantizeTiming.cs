/*
 * Rewrites frame timestamps onto a grid spaced by the analyzer's interval, snapping frames within
 * 3 ms of the current or next slot and holding back frames that land too far ahead. Held frames
 * are released, in order, into the slots just before a frame that arrives about one interval after
 * its predecessor, or after the last slot when input ends.
 */
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.Process
{
	/// <summary>
	/// Align the timestamps of incoming data to a fixed frame interval
	/// </summary>
	public class QuantizeTiming : IProcessCommandInputOutput
	{
		private readonly Analyzer analyzer;
		private readonly List<InputFrame> buffer = new();

		public QuantizeTiming(Analyzer analyzer)
		{
			this.analyzer = analyzer;
		}

		private bool IsWithin(Milliseconds input, Milliseconds target, Milliseconds allowedDiff)
		{
			return (input - target).Abs() <= allowedDiff;
		}

		public async Task Execute(ProcessorContext context, IInputReader inputReader, IOutputWriter outputWriter)
		{
			// The analyzer must already have run: the adjusted interval is preferred, the shortest
			// is the fallback, and having neither throws.
			var correctInterval = analyzer.AdjustedIntervalMS ?? analyzer.ShortestIntervalMS;
			if(correctInterval == null)
			{
				throw new ArgumentNullException("Missing AdjustedIntervalMS and ShortestIntervalMS in the analyzer");
			}

			Milliseconds timestamp = new();
			Milliseconds lastTimestamp = new();
			Milliseconds allowedDiff = Milliseconds.FromMS(3); // Increase this to join more frames

			while (true)
			{
				var data = await inputReader.GetFrame();
				if (data == null)
				{
					break;
				}

				// Measured against the previous frame's timestamp, which is the snapped value if
				// that frame was output and the raw one if it was buffered.
				var intervalMS = data.TimestampMS - lastTimestamp;
				lastTimestamp = data.TimestampMS;

				// Flush buffered frames
				if (buffer.Any() && IsWithin(intervalMS, correctInterval.Value, allowedDiff))
				{
					var searchTimestamp = timestamp;

					// Steps the slot forward until the frame is within tolerance of it or at most
					// half an interval past it. With interval 25, slot 100, two buffered frames
					// and a frame at 176, slots 125, 150 and 175 are tried; 175 matches, so the
					// buffer gets 125 and 150 and the frame snaps to 175.
					while (!IsWithin(data.TimestampMS, searchTimestamp, allowedDiff) &&
						data.TimestampMS > searchTimestamp + Milliseconds.FromMS(0.5 * correctInterval.Value.InternalValue))
					{
						searchTimestamp += correctInterval.Value;
					}
					timestamp = searchTimestamp - Milliseconds.FromMS(buffer.Count * correctInterval.Value.InternalValue);

					foreach (var item in buffer)
					{
						item.TimestampMS = timestamp;
						timestamp += correctInterval.Value;

						await outputWriter.Output(context, item);
					}
					buffer.Clear();
				}

				if (IsWithin(data.TimestampMS, timestamp, allowedDiff))
				{
					data.TimestampMS = timestamp;
				}
				else if (IsWithin(data.TimestampMS, timestamp + correctInterval.Value, allowedDiff))
				{
					timestamp += correctInterval.Value;
					data.TimestampMS = timestamp;
				}
				else
				{
					context.Log.LogDebug("Misaligned timestamp, pos {FramePos}, actual = {ActualTimestamp:N1} ms, target = {TargetTimestamp:N1} ms", data.Position, data.TimestampMS, timestamp + correctInterval.Value);

					if(data.TimestampMS < timestamp)
					{
						// Very early frame, place it at the current timestamp
						data.TimestampMS = timestamp;
					}
					else
					{
						// Future frame so we buffer, until find a empty spot
						buffer.Add(data);
						continue;
					}
				}

				lastTimestamp = data.TimestampMS;
				await outputWriter.Output(context, data);
			}

			// Flush rest
			if (buffer.Any())
			{
				foreach (var item in buffer)
				{
					// Leftover frames take successive slots after the last one used.
					timestamp += correctInterval.Value;
					item.TimestampMS = timestamp;

					await outputWriter.Output(context, item);
				}
				buffer.Clear();
			}
		}
	}
}
