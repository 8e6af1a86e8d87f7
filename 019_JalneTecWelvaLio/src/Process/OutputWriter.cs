using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace JalneTec.WelvaLio.Process
{
	/// <summary>
	/// Writes the frames a process command produces to a cue file (<see cref="FileWriter"/>): each
	/// universe as a full frame, renumbered through the universe map, then the frame's sync.
	/// </summary>
	public class OutputWriter : IOutputWriter
	{
		private readonly ILogger? log;
		private readonly Action<BaseDmxFrame>? frameAction;
		private readonly bool addSyncFrames;
		private readonly IDictionary<int, int>? universeRemap;
		private readonly Dictionary<int, long> sequences = new();
		private long framesWritten;

		/// <param name="frameAction">Called with every frame written, when Output is given none.</param>
		/// <param name="addSyncFrames">Follow every frame with a sync on address 1, for input that had none.</param>
		/// <param name="universeRemap">New universe id per universe id; universes it leaves out are dropped.</param>
		/// <param name="analyzer">The analysis of the input, for the summary.</param>
		public OutputWriter(ILogger? log, Action<BaseDmxFrame>? frameAction, bool addSyncFrames, IDictionary<int, int>? universeRemap, Analyzer? analyzer)
		{
			this.log = log;
			this.frameAction = frameAction;
			this.addSyncFrames = addSyncFrames;
			this.universeRemap = universeRemap;
			Analyzer = analyzer;
		}

		public IFileWriter? FileWriter { get; set; }

		public Analyzer? Analyzer { get; }

		public Task Output(ProcessorContext context, OutputFrame outputFrame, Action<BaseDmxFrame>? action = null)
		{
			action ??= frameAction;
			foreach (var data in outputFrame.DmxData)
			{
				var universeId = data.UniverseId;
				if (universeRemap != null && !universeRemap.TryGetValue(data.UniverseId, out universeId))
					continue;

				if (!sequences.TryGetValue(universeId, out var sequence))
					FileWriter?.Header(universeId);
				sequences[universeId] = ++sequence;

				var syncAddress = addSyncFrames ? 1 : outputFrame.SyncAddress;
				var packet = DmxDataOutputPacket.CreateFullFrame(0, outputFrame.TimestampMS, sequence, universeId, data.Destination, data.Data, syncAddress, data.Priority);
				FileWriter?.Output(packet);
				action?.Invoke(packet.Content!);
			}

			var frameSyncAddress = addSyncFrames ? 1 : outputFrame.SyncAddress;
			if (frameSyncAddress != 0 && outputFrame.DmxData.Count > 0)
			{
				var sync = DmxDataOutputPacket.CreateSync(0, outputFrame.TimestampMS, framesWritten, frameSyncAddress, null);
				FileWriter?.Output(sync);
				action?.Invoke(sync.Content!);
			}
			framesWritten++;
			return Task.CompletedTask;
		}

		/// <summary>Ends every universe written; call once after the last frame.</summary>
		public Task WriteOutput()
		{
			foreach (var universeId in sequences.Keys)
				FileWriter?.Footer(universeId);
			log?.LogDebug("Wrote {Frames} frames of {Universes} universes", framesWritten, sequences.Count);
			return Task.CompletedTask;
		}
	}
}
