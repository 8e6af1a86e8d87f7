using JalneTec.WelvaLio.Contract;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.Process
{
	/// <summary>
	/// Finds the channels a cue drives: per universe, every channel that is above zero in any
	/// frame. The result (universe id to 512 flags) is left in the context's ResultObject;
	/// universes that stay at zero get no entry.
	/// </summary>
	public class BuildCueFadeMasks : IProcessCommandInput
	{
		public async Task Execute(ProcessorContext context, IInputReader inputReader)
		{
			var masks = new Dictionary<int, bool[]>();
			while (await inputReader.GetFrame() is { } frame)
			{
				foreach (var data in frame.DmxData)
				{
					for (var i = 0; i < Math.Min(data.Data.Length, 512); i++)
					{
						if (data.Data[i] == 0)
							continue;
						if (!masks.TryGetValue(data.UniverseId, out var channels))
							masks.Add(data.UniverseId, channels = new bool[512]);
						channels[i] = true;
					}
				}
			}
			context.ResultObject = masks;
		}
	}
}
