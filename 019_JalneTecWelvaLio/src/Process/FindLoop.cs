using JalneTec.WelvaLio.Contract;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.Process
{
	/// <summary>
	/// Finds where a cue can loop: the last frame that shows the same as the loop's first frame.
	/// The result, (start, end) in milliseconds or null when no frame repeats, is left in the
	/// context's ResultObject.
	/// </summary>
	public class FindLoop : IProcessCommandInput
	{
		/// <summary>A channel may differ by this much and still count as the same when not exact.</summary>
		private const int Tolerance = 2;

		private readonly bool skipLeadingBlack;
		private readonly bool exactMatch;

		public FindLoop(bool skipLeadingBlack, bool exactMatch)
		{
			this.skipLeadingBlack = skipLeadingBlack;
			this.exactMatch = exactMatch;
		}

		public async Task Execute(ProcessorContext context, IInputReader inputReader)
		{
			Dictionary<int, byte[]>? first = null;
			Milliseconds start = default;
			(Milliseconds Start, Milliseconds End)? loop = null;

			while (await inputReader.GetFrame() is { } frame)
			{
				if (first == null)
				{
					if (skipLeadingBlack && frame.IsAllBlack())
						continue;
					first = frame.DmxData.GroupBy(x => x.UniverseId).ToDictionary(x => x.Key, x => x.Last().Data.ToArray());
					start = frame.TimestampMS;
					continue;
				}

				if (frame.DmxData.Count > 0 && frame.DmxData.All(x => first.TryGetValue(x.UniverseId, out var data) && Same(data, x.Data)))
					loop = (start, frame.TimestampMS);
			}

			context.ResultObject = loop;
		}

		private bool Same(byte[] a, byte[] b)
		{
			if (a.Length != b.Length)
				return false;
			for (var i = 0; i < a.Length; i++)
			{
				if (exactMatch ? a[i] != b[i] : Math.Abs(a[i] - b[i]) > Tolerance)
					return false;
			}
			return true;
		}
	}
}
