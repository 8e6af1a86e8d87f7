/*
 * Feeds the universes of one router source into a stager, driven by Fill calls from outside rather
 * than by its own thread. On each tick Fill locks every slot in turn, commits overdue pending data
 * and uses the slot's age against the input-loss timeout to decide whether it is live or lost.
 * Lost slots are held, blacked out once or released according to the configured operation. Live
 * universes are copied into rented 512-byte buffers, staged together as one batch and queued, and
 * the timestamp advances one period. When no slot has live or held data left, the stager is paused
 * and the player marks itself Retiring so the router can remove it once drained.
 */
using System.Buffers;
using System.Runtime.InteropServices;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;


namespace JalneTec.WelvaLio;

public class RouterPlayer : DimmerController, IPlayer, IDisposable
{
	private readonly ILogger log;
	private readonly StreamScheduler scheduler;
	private readonly StreamRouter.Source source;
	private readonly StreamStager stager;
	private readonly MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;
	private readonly SubjectWithValue<PlayerStatuses> playbackActive = new(PlayerStatuses.Stopped, true);
	private readonly SyncItemHelper syncItemHelper = new();
	private Milliseconds playTimestampMS;

	internal RouterPlayer(ILoggerFactory loggerFactory, StreamScheduler scheduler, StreamRouter.Source source) : base()
	{
		log = loggerFactory.CreateLogger("PlayerRouter");
		this.scheduler = scheduler;
		this.source = source;
		stager = scheduler.GetStreamStager(loggerFactory.CreateLogger("StagerRouter"), this, false, true, false);
		stager.SetQueueDepth(1, 1);
		stager.Disabled = false;
		// Every stager data operation is relayed to the sync item along with its position.
		stager.DataOperator.Subscribe(dataOp => syncItemHelper.TriggerSyncItem(log, SyncItem, dataOp.position, dataOp.operation));
	}

	internal StreamStager Stager => stager;
	internal StreamRouter.Source Source => source;
	/// <summary>
	/// Drained becomes true once the stager's send queue is empty.
	/// </summary>
	internal bool Drained => stager.SendQueueLength == 0;
	/// <summary>Set once all its data has expired; the router removes it when drained.</summary>
	internal bool Retiring { get; private set; }
	public string Id => $"Router:{source.Key}";
	public IObservableWithValue<PlayerStatuses> PlaybackActive => playbackActive.AsObservableWithValue();
	public IObservable<(Milliseconds, TriggerDataOperations, object)> DataOperator => stager.DataOperator;
	public Milliseconds? DurationMS => null;

	// ---- Per-tick fill ----

	private readonly List<StreamStager.StagedUniverse> liveBatch = new();

	/// <summary>
	/// Returns whether any slot still supplied live or held data; releaseAll pushes every live slot
	/// down the loss path as a Release but does not remove it.
	/// </summary>
	internal bool Fill(long nowTicks, StreamRouter.Settings settings, bool releaseAll)
	{
		var anyStaged = false;
		var anyLiveData = false;
		liveBatch.Clear();

		foreach (var kvp in source.Slots)
		{
			var slot = kvp.Value;
			lock (slot)
			{
				// Pending data is committed before the age check, so a frame committed just now
				// counts as fresh.
				slot.CommitPendingIfOverdue(nowTicks);

				if (!slot.HasLiveData) continue;

				// With a timeout of 2,000 ms, a slot last updated 2,500 ms ago is treated as lost.
				if (releaseAll || slot.AgeMS(nowTicks) > settings.InputLossTimeoutMS)
				{
					var operation = releaseAll ? InputLossOperations.Release : settings.InputLossOperation;
					// The Lost flag makes the loss log only once until fresh data arrives.
					if (!slot.Lost)
					{
						slot.Lost = true;
						log.LogDebug("Routed source {Source} universe {UniverseId} (cosmos {CosmosId}) {Reason}, applying {Operation}", source.Key, slot.UniverseId, slot.CosmosId, releaseAll ? "released by park" : $"lost after {settings.InputLossTimeoutMS} ms", operation);
					}
					switch (operation)
					{
						// HoldLast restages the last data on every tick and counts it as live, so
						// the player never retires while holding.
						case InputLossOperations.HoldLast:
							CollectLive(slot);
							anyStaged = true;
							anyLiveData = true;
							continue;
						case InputLossOperations.Black:
							// A single zeroed frame is staged; on the next lost tick the flag is
							// already set, so the code breaks out to release and remove the slot.
							if (!slot.BlackoutStaged)
							{
								var blackout = memoryPool.Rent(512);
								blackout.Memory.Span.Clear();
								stager.StageData(playTimestampMS, slot.CosmosId, blackout, FrameDataOperations.Copy, null, SyncModes.Manual, null, 0, null, slot.Priority, null);
								slot.BlackoutStaged = true;
								anyStaged = true;
								anyLiveData = true;
								continue;
							}
							break;
					}
					// Release and every operation other than HoldLast or a first Black end here;
					// the slot is kept under releaseAll so it can resume later.
					stager.StageRelease(slot.CosmosId);
					anyStaged = true;
					if (!releaseAll) source.RemoveSlot(slot);
					continue;
				}

				// Fresh data clears both flags, so a later loss logs again and can stage another
				// blackout.
				slot.Lost = false;
				slot.BlackoutStaged = false;
				CollectLive(slot);
				anyStaged = true;
				anyLiveData = true;
			}
		}

		if (liveBatch.Count > 0)
		{
			stager.StageDataBatch(playTimestampMS, CollectionsMarshal.AsSpan(liveBatch));
			liveBatch.Clear();
		}

		// The timestamp advances only on ticks that staged something.
		if (anyStaged)
		{
			stager.QueueStagedData();
			playTimestampMS += scheduler.PeriodMS;
			if (playbackActive.Value != PlayerStatuses.Playing && anyLiveData)
				playbackActive.OnNext(PlayerStatuses.Playing);
		}

		if (!anyLiveData)
		{
			// Everything expired: stop producing so the scheduler can drain down to
			// the retirement cutoff and remove us from the active list.
			stager.Paused = true;
			Retiring = true;
			if (playbackActive.Value == PlayerStatuses.Playing)
				playbackActive.OnNext(PlayerStatuses.Waiting);
		}

		return anyLiveData;
	}

	private void CollectLive(StreamRouter.Slot slot)
	{
		// CopyLiveTo fills the rented buffer from the slot's live data, and the batch entry
		// carries the slot's priority.
		var memoryOwner = memoryPool.Rent(512);
		slot.CopyLiveTo(memoryOwner.Memory.Span);
		liveBatch.Add(new StreamStager.StagedUniverse(slot.CosmosId, memoryOwner, slot.Priority));
	}

	// ---- IStager ----

	public IDictionary<int, (IMemoryOwner<byte>, bool[])> ApplyDimmer(IDictionary<int, ReadOnlyMemory<byte>> playerData)
	{
		// Copies the shorter of the source and buffer lengths through dimmerLookupTable, and never
		// supplies a fade mask.
		var result = new Dictionary<int, (IMemoryOwner<byte> data, bool[] fadeMasking)>();
		foreach (var kvp in playerData)
		{
			var memoryOwner = memoryPool.Rent(512);
			var sourceSpan = kvp.Value.Span;
			var targetSpan = memoryOwner.Memory.Span;
			for (int i = 0; i < sourceSpan.Length && i < targetSpan.Length; i++)
				targetSpan[i] = dimmerLookupTable[sourceSpan[i]];

			result.Add(kvp.Key, (memoryOwner, null));
		}
		return result;
	}

	public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, IList<FaderData> data, Action preAction = null, Action postAction = null)
	{
		return stager.AddFader(key, startTimeMS, duration, data, preAction, postAction);
	}

	public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, Action<double> action, double startValue, double endValue, Action preAction = null, Action postAction = null)
	{
		return stager.AddFader(key, startTimeMS, duration, action, startValue, endValue, preAction, postAction);
	}

	public ILinkedFader AddLinkedFader(IFader fader, string key, Action<double> action, double startValue, double endValue, Action preAction = null, Action postAction = null)
	{
		return stager.AddLinkedFader(fader, key, action, startValue, endValue, preAction, postAction);
	}

	public IFader AddFadeInDimmer(Milliseconds? startTimeMS, Milliseconds duration, Action preAction = null, Action postAction = null)
	{
		return stager.AddFader("CUE_INTENSITY", startTimeMS, duration, p => PlayerFadeDimmer = p, 0, 1, preAction, postAction);
	}

	/// <summary>
	/// Cue fade masks and loop counts have no effect on this player.
	/// </summary>
	public void SetCueFadeMask(Dictionary<int, bool[]> cueFadeMasks) { }
	/// <summary>
	/// Stopping only pauses the stager and publishes no status.
	/// </summary>
	public void StopPlayback() => stager.Paused = true;
	public void StopAtCompletion() => StopPlayback();
	public void SetLastUsedLoopCount(int loopCount) { }

	protected override void DimmerChanged(double value)
	{
		SyncItem?.DimmerChanged(value);
	}

	private bool disposed = false;

	public void Dispose()
	{
		if (disposed) return;
		disposed = true;
		// Disposal while Playing publishes AutoRestarting before the stager is disposed.
		if (playbackActive.Value == PlayerStatuses.Playing)
			playbackActive.OnNext(PlayerStatuses.AutoRestarting);

		stager.Dispose();
		GC.SuppressFinalize(this);
	}
}
