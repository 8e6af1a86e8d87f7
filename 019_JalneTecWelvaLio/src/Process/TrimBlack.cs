/*
 * Reads the input twice: the first pass finds where the leading black run ends and the trailing
 * one begins, then the reader is rewound and the second pass outputs only frames between those
 * points. If no frame is non-black, nothing is trimmed.
 */
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.Process
{
	/// <summary>
	/// Trim black frames at the start and the end of the data
	/// </summary>
	public class TrimBlack : IProcessCommandInputOutput
	{
		private readonly bool firstFrameBlack;

		public TrimBlack(bool firstFrameBlack)
		{
			this.firstFrameBlack = firstFrameBlack;
		}

		public async Task Execute(ProcessorContext context, IInputReader inputReader, IOutputWriter outputWriter)
		{
			Milliseconds? startBlackTimestamp = null;
			Milliseconds? endBlackTimestamp = null;

			// Find black zone
			var lastTimestamp = Milliseconds.Invalid;
			while (true)
			{
				var data = await inputReader.GetFrame();
				if (data == null)
				{
					break;
				}

				if (data.IsAllBlack())
				{
					if (startBlackTimestamp != null && endBlackTimestamp == null)
					{
						endBlackTimestamp = data.TimestampMS;
					}
				}
				else
				{
					if (startBlackTimestamp == null)
					{
						// The start cut is the timestamp of the frame just before the first
						// non-black one; it is Invalid when the very first frame is non-black,
						// which later means no leading trim.
						startBlackTimestamp = lastTimestamp;
					}
					// Any non-black frame cancels the end cut, so it settles on the first black
					// frame after the last non-black one.
					endBlackTimestamp = null;
				}
				lastTimestamp = data.TimestampMS;
			}

			if (startBlackTimestamp == Milliseconds.Invalid)
			{
				startBlackTimestamp = null;
			}

			if (startBlackTimestamp != null)
			{
				context.Log.LogInformation("Start trimming at {StartBlackTimestamp:N1} ms", startBlackTimestamp);
			}
			if (endBlackTimestamp != null)
			{
				context.Log.LogInformation("Stop trimming at {EndBlackTimestamp:N1} ms", endBlackTimestamp);
			}

			// Deliver frames within active zone
			inputReader.Rewind();
			while (true)
			{
				var data = await inputReader.GetFrame();
				if (data == null)
				{
					break;
				}

				// With firstFrameBlack the frame at the start cut is kept, so output opens with
				// one black frame; otherwise it is dropped too.
				if (startBlackTimestamp != null &&
					(firstFrameBlack ? (data.TimestampMS < startBlackTimestamp!.Value) : (data.TimestampMS <= startBlackTimestamp!.Value)))
				{
					continue;
				}
				if (endBlackTimestamp != null &&
					data.TimestampMS >= endBlackTimestamp)
				{
					break;
				}

				await outputWriter.Output(context, data);
			}
		}
	}
}
