/*
 * Drives fixture output on a dedicated worker thread, producing one frame per scheduler period
 * whenever the stager signals that it needs data. For each frame the worker calls the current
 * getDataAction with the frame index and dimmer value. Every universe written through
 * GetWriteBuffer during that call is staged, and GetWriteBuffer prefills each universe from the
 * stored background data, dimmed unless the fade mask exempts a channel. A frame in which no
 * universe was written pauses playback. PlayRealtime, RestartOutput and ResumePlayback reset the
 * position and timestamp under lockObject, reset the player clock, re-anchor the master clock,
 * then release the worker and unpause the stager. Status changes go out through playbackActive,
 * and non-Playing statuses and stager data operations are relayed to the sync item.
 */
using System.Buffers;
using System.Reactive.Linq;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using JalneTec.WelvaLio.Contract;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio;

public class FixturePlayer : DimmerController, IPlayer, IDisposable
{
	readonly ILogger log;
	readonly IStreamScheduler scheduler;
	readonly IStreamStager stager;
	readonly Task runnerTask;
	readonly ManualResetEvent playDataAvailable = new(false);
	readonly CancellationTokenSource cts = new();
	readonly SubjectWithValue<PlayerStatuses> playbackActive = new(PlayerStatuses.Stopped, true);
	readonly Dictionary<int, IMemoryOwner<byte>> buffers = new();
	readonly MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;
	readonly Dictionary<int, byte[]> backgroundData = new();
	readonly SyncItemHelper syncItemHelper = new();
	Action<long, double> getDataAction;
	Milliseconds playTimestampMS;
	long playPosition;
	bool hasAnyEnabledFixtures;

	public FixturePlayer(ILoggerFactory loggerFactory, IStreamScheduler scheduler) : base()
	{
		log = loggerFactory.CreateLogger($"PlayerFixture");
		this.scheduler = scheduler;
		stager = scheduler.GetStreamStager(loggerFactory.CreateLogger($"StagerFixture"), this, true);
		// Both tuning calls apply only when the stager is the concrete StreamStager; other
		// IStreamStager implementations keep their own settings.
		if (stager is StreamStager concreteStager) concreteStager.SetQueueDepth(1, 2);
		if (stager is StreamStager concreteStager2) concreteStager2.SetMaxLateness(MaxLateness);
		
		DataOperator.Subscribe(dataOp => 
		{
			syncItemHelper.TriggerSyncItem(log, SyncItem, dataOp.masterClockMSOffset, dataOp.op);
		});

		// The filter drops Playing, so every other status (Stopped, Waiting, AutoRestarting)
		// reaches the sync item.
		playbackActive.Where(x => x != PlayerStatuses.Playing).Subscribe(x =>
		{
			syncItemHelper.TriggerSyncItem(log, SyncItem, x);
		});

		// LongRunning gives the worker its own thread, because it blocks on wait handles for the
		// player's whole life; it ends only when cts is cancelled in Dispose.
		runnerTask = Task.Factory.StartNew(Worker, CancellationToken.None, TaskCreationOptions.LongRunning, TaskScheduler.Default);
	}

	public string Id => "Fixture";

	public bool HasAnyEnabledFixtures
	{
		get => hasAnyEnabledFixtures;
		set
		{
			hasAnyEnabledFixtures = value;
			// With no enabled fixtures the stager is disabled, and ResumePlayback returns early in
			// the same case.
			stager.Disabled = !value;
		}
	}

	/// <summary>
	/// Guards playPosition, playTimestampMS, getDataAction, the per-frame staging in the worker,
	/// backgroundData and dmxFadeMasking.
	/// </summary>
	Lock lockObject = new();


	public IObservableWithValue<PlayerStatuses> PlaybackActive => playbackActive.AsObservableWithValue();

	public IObservable<(Milliseconds masterClockMSOffset, TriggerDataOperations op, object sender)> DataOperator => stager.DataOperator;

	public void PausePlayback()
	{
		log.LogTrace("Pause Playback, items in send queue: {SendQueueLength}", stager.SendQueueLength);
		// Once this is reset, the worker's inner loop sees it unset at the next fill, publishes
		// Waiting and goes back to waiting.
		playDataAvailable.Reset();
		stager.CancelFaders();
		stager.Paused = true;
		// Only Playing is downgraded to Waiting, so Stopped or AutoRestarting are left untouched.
		if (playbackActive.Value == PlayerStatuses.Playing) 
			playbackActive.OnNext(PlayerStatuses.Waiting);
	}

    public bool IsPaused => stager.Paused;

    public void ResumePlayback(Milliseconds localClockOffset = default(Milliseconds), bool cancelFaders = false)
	{
		if (!hasAnyEnabledFixtures) return;

		log.LogTrace("Resume playback");
		using (lockObject.EnterScope())
		{
			// Restarting at frame 0 and time 0 lines the staged timestamps up with the player
			// clock that is reset just below.
			playTimestampMS = default(Milliseconds);
			playPosition = 0;
			if (cancelFaders)
				stager.CancelFaders();
		}
		stager.ResetPlayerClock(localClockOffset);
		ReanchorStreamClock();
		log.LogTrace("Start queuing data");
		playDataAvailable.Set();
		stager.Paused = false;
	}

	/// <summary>
	/// Given to the stager in the constructor as its maximum lateness of one second.
	/// </summary>
	static Milliseconds MaxLateness = Milliseconds.FromMS(1000);

	/// <summary>
	/// Worker of the render process
	/// </summary>
	void Worker()
	{
		using (log.BeginScope("Worker"))
		{
			var currentStatus = PlayerStatuses.Stopped;
			using var waiter = stager.GetEventWaiter(Id);
			while (!cts.IsCancellationRequested)
			{
				// The first wait returns on cancellation or when the stager wants data, and the
				// second holds the worker until playback is allowed; Dispose sets
				// playDataAvailable so this second wait cannot block shutdown.
				waiter.WaitUntilAnyEvent(cts.Token.WaitHandle, stager.FillBuffer);
				waiter.WaitUntilAnyEvent(playDataAvailable);
				// Produces one frame per iteration for as long as FillBuffer stays signalled, and
				// each check is non-blocking.
				while (stager.FillBuffer.WaitOne(0) && !cts.IsCancellationRequested)
				{
					if (!playDataAvailable.WaitOne(0))
					{
						playbackActive.OnNext(PlayerStatuses.Waiting);
						break;
					}

					using (lockObject.EnterScope())
					{
						if (getDataAction != null)
						{
							// Any universe the callback writes through GetWriteBuffer ends up in
							// buffers, and those entries are what gets staged below.
							getDataAction(playPosition, GetDimmerValue());
							var isPlaying = false;
							// Pairs with the Volatile.Write in SetControlledChannels so that the
							// worker always reads one complete replacement dictionary.
							var masks = Volatile.Read(ref channelMasks);
							foreach (var kv in buffers)
							{
								isPlaying = true;
								var mask = masks.GetValueOrDefault(kv.Key);
								// A universe with a channel mask is staged with MergePriority and
								// that mask; without a mask, both are passed as null.
								stager.StageData(playTimestampMS, kv.Key, kv.Value, FrameDataOperations.Copy, null, SyncModes.FrameSync, null, 0, null, mask == null ? null : MergePriority, mask);
							}
							// Only the dictionary entries are removed, because the owners were
							// passed to StageData; the next frame rents fresh buffers.
							buffers.Clear();

							// With nothing written, Stopped stays Stopped and any other status
							// becomes Waiting; for example, Playing drops to Waiting.
							currentStatus = isPlaying ? PlayerStatuses.Playing : playbackActive.Value == PlayerStatuses.Stopped ? PlayerStatuses.Stopped : PlayerStatuses.Waiting;
							if (currentStatus != playbackActive.Value)
							{
								playbackActive.OnNext(currentStatus);
							}
							if (!isPlaying)
							{
								// PausePlayback resets playDataAvailable, so the worker idles
								// until a resume, restart or new realtime play.
								PausePlayback();
								break;
							}
						}
						// Advances even while getDataAction is null, so frame n carries n ×
						// PeriodMS; with a 25 ms period, frame 4 is staged at 100 ms.
						playPosition++;
						playTimestampMS += scheduler.PeriodMS;
					}
				}
			}
		}
	}

	/// <summary>
	/// Every start path calls this right after ResetPlayerClock.
	/// </summary>
	void ReanchorStreamClock()
	{
		stager.SetMasterClockOffset(null);
	}

	int disposed = 0;

	public void Dispose()
	{
		// CompareExchange lets only the first of any concurrent Dispose calls proceed.
		if (Interlocked.CompareExchange(ref disposed, 1, 0) != 0) return;
		cts?.Cancel();
		playDataAvailable.Set();
		// The worker gets five seconds to exit; on timeout a warning is logged and disposal
		// carries on anyway.
		if (runnerTask?.Wait(5_000) == false)
		{
			log.LogWarning("FixturePlayer.runnerTask Wait timed out");
		}
		runnerTask?.Dispose();
		((IDisposable)stager).Dispose();
		GC.SuppressFinalize(this);
	}

	#region IPlayer interface
	public Milliseconds PeriodMS => scheduler.PeriodMS;
	public Milliseconds? CurrentStreamTimeMS
	{
		get
		{
			// Stream time is the master clock minus the stager's offset, so a clock of 10,000 ms
			// and an offset of 9,200 ms gives 800 ms; the result is null when there is no concrete
			// stager or no offset.
			var offset = (stager as StreamStager)?.MasterClockOffset;
			if (!offset.HasValue) return null;
			// Falls back to scheduler.MasterClockMS when the scheduler is not the concrete
			// StreamScheduler.
			var playerClock = (scheduler as StreamScheduler)?.MasterClock.GetClockMS(Milliseconds.One) ?? scheduler.MasterClockMS;
			return playerClock - offset.Value;
		}
	}
	public Milliseconds? DurationMS => null;

	public void StopPlayback()
	{
		log.LogInformation("Stop fixture playback");
		// Unless playback is already Stopped, stopping publishes AutoRestarting rather than
		// Stopped.
		if (playbackActive.Value != PlayerStatuses.Stopped) playbackActive.OnNext(PlayerStatuses.AutoRestarting);
		playDataAvailable.Reset();
		stager.Paused = true;
	}

	public void PlayRealtime(Action<long, double> getDataAction)
	{
		log.LogInformation("Play realtime");
		// Stopping first blocks the worker and pauses the stager before the callback is swapped
		// under the lock.
		StopPlayback();
		using (lockObject.EnterScope())
		{
			this.getDataAction = getDataAction;
			playTimestampMS = default(Milliseconds);
			playPosition = 0;
			stager.CancelFaders();
		}
		stager.ResetPlayerClock();
		ReanchorStreamClock();
		playDataAvailable.Set();
		stager.Paused = false;
	}

	public void RestartOutput()
	{
		log.LogTrace("Restart output");
		using (lockObject.EnterScope())
		{
			playTimestampMS = default(Milliseconds);
			playPosition = 0;
			stager.CancelFaders();
		}
		stager.ResetPlayerClock();
		ReanchorStreamClock();
		playDataAvailable.Set();
		stager.Paused = false;
	}

	public void SetBackgroundDmx(int cosmosId, byte[] dmxData)
	{
		// Null or empty data is ignored, which keeps the existing background for that universe.
		if (dmxData == null || dmxData.Length == 0) return;

		using (lockObject.EnterScope())
		{
			backgroundData[cosmosId] = dmxData;
		}
	}

	private Dictionary<int, bool[]> dmxFadeMasking = new Dictionary<int, bool[]>();

	public void SetCueFadeMask(Dictionary<int, bool[]> cueFadeMasks)
	{
		using (lockObject.EnterScope())
		{
			// The incoming masks replace the whole set; universes missing from them lose their
			// masking.
			dmxFadeMasking.Clear();
			foreach (var kvp in cueFadeMasks)
			{
				dmxFadeMasking[kvp.Key] = kvp.Value;
			}
		}
	}

	// Per-universe source merge mask — see IPlayer.SetControlledChannels.
	private Dictionary<int, bool[]> channelMasks = new();

	public void SetControlledChannels(Dictionary<int, bool[]> masks)
	{
		Volatile.Write(ref channelMasks, masks);
	}

	/// <summary>
	/// Repeated calls for one universe within a frame return the same 512-byte span, so writes
	/// accumulate; only the first call rents a buffer and prefills it.
	/// </summary>
	public Span<byte> GetWriteBuffer(int cosmosId)
	{
		if (buffers.TryGetValue(cosmosId, out var buffer))
		{
			return buffer.Memory.Span[..512];
		}
		
		// Get buffer from pool - avoid zero-filling for performance
		var memoryOwner = memoryPool.Rent(512);
		buffers.Add(cosmosId, memoryOwner);

		var targetSpan = memoryOwner.Memory.Span[..512];
		
		using (lockObject.EnterScope())
		{
			// With a 300-byte background, bytes 0–299 get the dimmed values and bytes 300–511 are
			// zeroed.
			if (backgroundData.TryGetValue(cosmosId, out var backgroundBytes) && backgroundBytes != null)
			{
				// Get fade masking for this universe if it exists
				dmxFadeMasking.TryGetValue(cosmosId, out var universeFadeMasking);
				
				// Fill with dimmer scaling applied (with masking support)
				var copiedBytes = CopyAndApplyDimmer(backgroundBytes, targetSpan, universeFadeMasking);
				if (copiedBytes < targetSpan.Length)
				{
					// Clear remaining bytes if background data is shorter
					targetSpan[copiedBytes..].Clear();
				}
			}
			else
			{
				// No background data - clear the buffer
				targetSpan.Clear();
			}
		}
		
		return targetSpan;
	}

	/// <summary>
	/// Each byte is mapped through dimmerLookupTable, except channels whose mask entry is true,
	/// which are copied undimmed. The return value is the number of bytes copied, the shorter of
	/// the two lengths, so a 600-byte source into 512 bytes copies 512.
	/// </summary>
	private int CopyAndApplyDimmer(ReadOnlyMemory<byte> source, Span<byte> targetSpan, bool[] fadeMasking)
	{
		var sourceSpan = source.Span;
		var copyLength = Math.Min(targetSpan.Length, sourceSpan.Length);
		
		if (fadeMasking == null)
		{
			// No masking
			for (int i = 0; i < copyLength; i++)
			{
				targetSpan[i] = dimmerLookupTable[sourceSpan[i]];
			}
		}
		else
		{
			for (int i = 0; i < copyLength; i++)
			{
				targetSpan[i] = fadeMasking[i] ? sourceSpan[i] : dimmerLookupTable[sourceSpan[i]];
			}
		}
		
		return copyLength;
	}

	/// <summary>
	/// Clear all buffers and return them to the pool
	/// </summary>
	public void ClearBuffers()
	{
		// Disposing each owner returns it to the pool, then the entries are dropped.
		using (lockObject.EnterScope())
		{
			foreach (var buffer in buffers.Values)
			{
				buffer.Dispose();
			}
			buffers.Clear();
		}
	}
	#endregion

	#region IStager
	public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, Action<double> action, double startValue, double endValue, Action preAction = null, Action postAction = null)
	{
		return stager.AddFader(key, startTimeMS, duration, action, startValue, endValue, preAction, postAction);
	}

	public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, IList<FaderData> data, Action preAction = null, Action postAction = null)
	{
		return stager.AddFader(key, startTimeMS, duration, data, preAction, postAction);
	}

    public ILinkedFader AddLinkedFader(IFader fader, string key, Action<double> action, double startValue, double endValue, Action preAction = null, Action postAction = null)
    {
		return stager.AddLinkedFader(fader, key, action, startValue, endValue, preAction, postAction);
	}

    public IFader AddFadeInDimmer(Milliseconds? startTimeMS, Milliseconds duration, Action preAction = null, Action postAction = null)
	{
		// The CUE_INTENSITY fader ramps PlayerFadeDimmer from 0 to 1 over the given duration.
		return stager.AddFader("CUE_INTENSITY", startTimeMS, duration, p => PlayerFadeDimmer = p, 0, 1, preAction, postAction);
	}

	public void CancelFader(string key)
	{
		stager.CancelFader(key);
	}

	public IDictionary<int, (IMemoryOwner<byte> data, bool[])> ApplyDimmer(IDictionary<int, ReadOnlyMemory<byte>> playerData)
	{
		// Not used - dimmer is applied directly in GetWriteBuffer during Worker
		return null;
	}

	protected override void DimmerChanged(double value)
	{
		SyncItem?.DimmerChanged(value);
	}
	#endregion

	public void StopAtCompletion()
	{
		StopPlayback();
	}

	public void SetLastUsedLoopCount(int loopCount)
	{
		// No-op for FixturePlayer
	}

	public void AddMarkTrigger(Milliseconds timestamp, int loopCount)
	{
		stager.AddMarkTrigger(timestamp, loopCount);
	}
}
