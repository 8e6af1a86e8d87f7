namespace JalneTec.WelvaLio;

using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Reactive;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;

/// <summary>
/// Routes live external stream input into Cosmos ids.
/// The router watches inbound traffic and discovers the <c>universeId</c>/<c>cosmosId</c>-pairs each source sends.
/// While not parked, every source with live data gets a <see cref="RouterPlayer"/>, which is fed from copies of
/// the inbound frames (those are owned by the receive pool) to produce a constant stream of properly-timed universes.
/// </summary>
public partial class StreamRouter : IDisposable
{
	/// <summary>
	/// Safety cap on simultaneous <see cref="Source"/>s contributing to a single <c>cosmosId</c>. 
	/// Above this, further sources claiming the same id are ignored (and logged, throttled).
	/// </summary>
	public const int MaxSourcesPerCosmosId = 8;

	/// <summary>
	/// A pending (sync-deferred) frame that never receives its release is committed after this long.
	/// </summary>
	private const long SyncFallbackMS = 1000;
	/// <summary>
	/// A source that sent Art-Net sync packets counts as sync-capable for this long after its last one.
	/// </summary>
	private const long ArtSyncActiveMS = 4000;
	/// <summary>
	/// A source with no player and no slots is forgotten after this long without frames.
	/// </summary>
	private const long IdleSourceRetireMS = 30000;
	/// <summary>
	/// Rate limit for the "too many sources" and "own output received" warnings.
	/// </summary>
	private const long ThrottledWarningIntervalMS = 60000;

	private readonly ILogger log;
	private readonly ILoggerFactory loggerFactory;
	private readonly StreamScheduler scheduler;

	private readonly ConcurrentDictionary<SourceKey, Source> sources;

	private readonly ManualResetEvent wakeEvent;
	/// <summary>Finish-up tick, created only while a player is retiring (3000 Hz is expensive)</summary>
	private ManualResetEvent tickEvent;
	private readonly CancellationTokenSource cts;
	private readonly Task workerTask;

	private readonly SubjectWithValue<bool> streamingSubject = new(false);
	private volatile bool parked = false;
	private volatile bool clearPending = false;

	private long lastSourceCapWarningTicks;
	private long lastOwnSourceLogTicks;
	private int disposed;
	private double masterDimmer;

	/// <summary>Source timeout (ms)</summary>
	public int InputLossTimeoutMS { get; set; }
	/// <summary>What to do when a routed source stops</summary>
	public InputLossOperations InputLossOperation { get; set; }
	/// <summary>Priority stamped on routed data when <see cref="OverrideInputPriority"/> is set or the input carries none</summary>
	public byte InputPriority { get; set; }
	/// <summary>When true, <see cref="InputPriority"/> replaces the priority carried by the incoming data</summary>
	public bool OverrideInputPriority { get; set; }

	/// <summary>Our own sACN source id</summary>
	public Guid? OwnAcnSourceId { get; set; }
	/// <summary>Our own addresses, used to recognise looped-back output without a source id</summary>
	public IReadOnlyCollection<IPAddress> OwnAddresses { get; set; }

	/// <summary>
	/// True if this frame is our own output looped back to us.
	/// If it is, the input is ignored.
	/// </summary>
	private bool IsOwnSource(RawDmxData frame, long nowTicks)
	{
		// An sACN source id, when present and non-empty, decides alone; the address list is
		// consulted only for frames without one, so a foreign sACN sender on one of our own
		// addresses is still accepted.
		bool own = frame.AcnSourceId is not null && frame.AcnSourceId != Guid.Empty
			? frame.AcnSourceId.Value == OwnAcnSourceId
			: frame.Source is not null && OwnAddresses?.Contains(frame.Source) == true;

		// Elapsed ticks are scaled by 1000 before dividing by Stopwatch.Frequency so sub-second
		// precision survives the integer division.
		if (own && (nowTicks - Volatile.Read(ref this.lastOwnSourceLogTicks)) * 1000 / Stopwatch.Frequency > ThrottledWarningIntervalMS)
		{
			Volatile.Write(ref this.lastOwnSourceLogTicks, nowTicks);
			log.LogDebug("Ignoring our own output received back on input universe {UniverseId} ({PortType} from {Address})", frame.UniverseId, frame.PortType, frame.Source);
		}

		return own;
	}

	/// <summary>
	/// Master dimmer applied to stream-sourced pixels.
	/// Set before (or while) the router is active; 1.0 = full intensity.
	/// </summary>
	public double MasterDimmer 
	{
		get { 
			return this.masterDimmer; 
		}
		set { 
			this.masterDimmer = value;
			lock (this.players)
			{
				foreach (var player in this.players)
					player.MasterDimmer = value;
			}
		}
	}

	/// <summary>Whether routing is currently parked (no sources being promoted)</summary>
	public bool Parked { get { return this.parked; } }

	/// <summary>
	/// True while at least one routed source has an active player.
	/// </summary>
	public IObservableWithValue<bool> Streaming { get { return streamingSubject.AsObservableWithValue(); } }
	/// <summary>see <see cref="Streaming"/></summary>
	public bool IsStreaming { get { return streamingSubject.Value; } }

	/// <summary>
	/// Resume routing without clearing stream data: a playback has ended and the sources are about to take
	/// over the outputs again.
	/// </summary>
	public void Resume()
	{
		if (!this.parked)
			return;

		log.LogDebug("Stream routing resumed");
		this.clearPending = false;
		this.parked = false;
		this.wakeEvent.Set();
	}

	/// <summary>
	/// Stop promoting stream data -> park, sources keep being tracked (and keep appearing in <see cref="GetStatus"/>).
	/// Used while a playback/recording is driving the outputs.
	/// </summary>
	public void Park()
	{
		if (this.parked)
			return;

		log.LogDebug("Stream routing parked");
		this.parked = true;
		this.wakeEvent.Set();
	}

	/// <summary>
	/// Park and drop all discovered sources.
	/// </summary>
	public void Clear()
	{
		this.clearPending = true;
		this.parked = true;
		this.wakeEvent.Set();
	}

	/// <summary>
	/// Called from the network receive thread for every inbound frame.
	/// </summary>
	public void OnFrame(RawDmxData frame)
	{
		long now = Stopwatch.GetTimestamp();
		if (IsOwnSource(frame, now))
			return;

		var key = SourceKey.From(frame);
		Source source;

		// A frame without a data owner carries no levels and is treated as a sync packet; it never
		// creates a source, so a sync from an unknown sender is dropped.
		if (frame.DataOwner is null)
		{
			// Sync carrier: only releases the source's deferred frames
			if (!sources.TryGetValue(key, out source))
				return;

			if (frame.PortType == StreamPortTypes.ArtNet)
				Volatile.Write(ref source.LastArtSyncTicks, now);

			// Each slot is locked because the worker may be swapping its buffers in
			// CommitPendingIfOverdue at the same time.
			foreach (var pendingSlot in source.Slots.Values)
				lock (pendingSlot)
					pendingSlot.CommitPending(frame.SyncAddress, now);

			WakeIfNeeded(source);
			return;
		}

		// Cosmos ids start at 1; data for id 0 or below is not routed and does not register a
		// source.
		if (frame.CosmosId < 1)
			return;

		// The factory state is passed as an argument so no closure is allocated per frame on the
		// receive path.
		source = sources.GetOrAdd(key, (k, arg) => new Source(k, arg.PortType, arg.nowTicks), (PortType: frame.PortType, nowTicks: now));
		source.Address = frame.Source;
		source.Name = frame.SourceName;
		source.AcnSourceId = frame.AcnSourceId;

		if (!source.Slots.TryGetValue(frame.CosmosId, out var slot))
		{
			// The cap is checked only when this source first claims the id, so a source that
			// already holds a slot keeps receiving even if others joined later. Two receive
			// threads can both pass the count before either adds, so the cap can be exceeded
			// slightly.
			if (CountSourcesFor(frame.CosmosId) >= MaxSourcesPerCosmosId)
			{
				if ((now - Volatile.Read(ref this.lastSourceCapWarningTicks)) * 1000 / Stopwatch.Frequency > ThrottledWarningIntervalMS)
				{
					Volatile.Write(ref this.lastSourceCapWarningTicks, now);
					log.LogWarning("More than {MaxSources} sources are sending routed data for cosmos id {CosmosId}; ignoring source {Source} ({Address})", MaxSourcesPerCosmosId, frame.CosmosId, key.ToString(), frame.Source);
				}
				return;
			}
			// GetOrAdd rather than Add, since another receive thread may have created the slot
			// after the TryGetValue above.
			slot = source.Slots.GetOrAdd(frame.CosmosId, id => new Slot(id));
		}

		// Only sACN and Sig-Net carry a priority of their own; every other protocol always gets
		// InputPriority.
		byte priority = !OverrideInputPriority && frame.PortType is StreamPortTypes.sACN or StreamPortTypes.SigNet 
			? frame.Priority 
			: InputPriority;

		// A frame is held back when it names a sync address, or when it is Art-Net from a source
		// that sent an Art-Net sync within ArtSyncActiveMS, because Art-Net data has no sync
		// address field of its own.
		bool gatedByArtSync = 
			frame.SyncAddress != 0 || (frame.PortType == StreamPortTypes.ArtNet && source.ArtSyncActive(now));

		lock (slot)
		{
			slot.UniverseId = frame.UniverseId;
			slot.Priority = priority;
			// The frame is copied into slot-owned memory here because the DataOwner buffer belongs
			// to the receive pool and is reused after this call returns.
			if (gatedByArtSync)
				slot.WritePending(frame.DataOwner.Memory.Span, frame.SyncAddress, now);
			else
				slot.WriteLive(frame.DataOwner.Memory.Span, now);
		}

		// Monitoring: last-seen goes on the source
		Volatile.Write(ref source.LastFrameTicks, now);

		WakeIfNeeded(source);
	}

	/// <summary>
	/// Nudge the worker after frames land on a source without an active player so one gets created without
	/// waiting.
	/// </summary>
	private void WakeIfNeeded(Source source)
	{
		// While parked no players are created, so waking the worker would be wasted.
		if (parked)
			return;

		var p = source.Player;
		// A retiring player will be removed, so new data means the worker must run to set up a
		// fresh one.
		if (p is null || p.Retiring)
			wakeEvent.Set();
	}

	private int CountSourcesFor(int cosmosId)
	{
		int count = 0;
		foreach (var s in sources.Values)
			if (s.Slots.ContainsKey(cosmosId))
				count++;
		return count;
	}

	private void Worker()
	{
		using var logscope = log.BeginScope("Worker");

		using IThreadSynchronizer queueLock = scheduler.GetEventWaiter("StreamRouter");
		// The handle list is rebuilt every pass because the set of players, and so of FillBuffer
		// handles, changes between waits.
		var waitHandles = new List<WaitHandle>();
		while (!cts.IsCancellationRequested)
		{
			waitHandles.Clear();
			waitHandles.Add(cts.Token.WaitHandle);
			waitHandles.Add(wakeEvent);
			bool live = false;
			lock (this.players)
			{
				foreach (var player in this.players)
				{
					// A retiring player's stager is not waited on; the finish-up tick keeps the
					// loop turning until Drained is seen.
					if (player.Retiring)
					{
						// Finish up only needed to let retirement watch its stager drain
						live = true;
						continue;
					}
					waitHandles.Add(player.Stager.FillBuffer);
				}
			}
			if (live)
			{
				// The finish-up event is registered only while some player is retiring and removed
				// as soon as none is, to avoid paying for the high tick rate when idle.
				tickEvent ??= (ManualResetEvent)scheduler.AddFinishUpEvent();
				waitHandles.Add(tickEvent);
			}
			else if (tickEvent is not null)
			{
				scheduler.RemoveFinishUpEvent(tickEvent);
				tickEvent.Dispose();
				tickEvent = null;
			}

			queueLock.WaitUntilAnyEvent(waitHandles.ToArray());

			// Events are reset after the wait and before Service, so a Set that arrives during
			// Service still triggers the next pass.
			wakeEvent.Reset();
			tickEvent?.Reset();  // one frame at 3000 Hz
			if (cts.IsCancellationRequested)
				break;

			try
			{
				// Exceptions are logged and the loop goes on, so one bad pass does not stop
				// routing for good.
				Service();
			}
			catch (Exception ex)
			{
				log.LogError(ex, "Stream router worker error: {Message}", ex.Message);
			}
		}

		// On shutdown all players are retired here, on the worker thread, so no player is disposed
		// while Service is using it.
		RetireAllPlayers();
		if (tickEvent is not null)
		{
			scheduler.RemoveFinishUpEvent(tickEvent);
			tickEvent.Dispose();
			tickEvent = null;
		}
	}

	private void Service()
	{
		long now = Stopwatch.GetTimestamp();
		var settings = new Settings(InputLossTimeoutMS, InputLossOperation);

		// parked is read once so promotion, filling and forgetting all act on the same state
		// within one pass.
		bool parkedNow = parked;

		// Promote live universes of new sources into players (only when routing is allowed to drive output)
		if (!parkedNow)
		{
			foreach (var source in sources.Values)
			{
				if (source.Player is not null || source.Slots.IsEmpty)
					continue;

				// Release any pending frame that never synced before deciding if there is anything live
				bool hasLive = false;
				foreach (var slot in source.Slots.Values)
				{
					lock (slot)
					{
						// Overdue pending frames are committed before testing for live data;
						// otherwise a source whose sync never arrives would never get a player.
						slot.CommitPendingIfOverdue(now);
						hasLive |= slot.HasLiveData;
					}
				}
				if (!hasLive)
					continue;

				log.LogDebug("Routed source {Source} ({Address}, {Name}) started", source.Key, source.Address, source.Name);
				var player = new RouterPlayer(loggerFactory, scheduler, source) { MasterDimmer = this.masterDimmer };
				source.Player = player;
				lock (players)
					players.Add(player);
			}
		}

		List<RouterPlayer> playerSnapshot;
		lock (players)
			playerSnapshot = players.ToList();

		bool anyActive = false;
		foreach (var player in playerSnapshot)
		{
			if (player.Retiring)
			{
				if (player.Drained)
					RetirePlayer(player);
				continue;
			}

			// When parked, players only release data already in flight and take no new frames.
			if (parkedNow)
			{
				// Park: run dry the in-flight chain
				player.Fill(now, settings, releaseAll: true);
				continue;
			}

			// Fill is repeated while the stager signals free buffer space and Fill reports
			// progress, so one wake can catch up several frames.
			while (player.Stager.FillBuffer.WaitOne(0) && player.Fill(now, settings, releaseAll: false))
			{
			}

			// A dead source just counting down to retirement shouldn't count as streaming
			if (!player.Retiring)
				anyActive = true;
		}

		// Sources without a player: forget them on clear, or when idle with no slots
		bool forgetDead = clearPending && parkedNow;
		foreach (var source in sources.Values)
		{
			if (source.Player is not null)
				continue;
			// A source with slots is never forgotten for idling; only a clear drops it.
			if (forgetDead || (source.Slots.IsEmpty && (now - Volatile.Read(ref source.LastFrameTicks)) * 1000 / Stopwatch.Frequency > IdleSourceRetireMS))
				ForgetSource(source);
		}

		// All discovered sources gone -> the clear has completed
		if (forgetDead && sources.IsEmpty)
			clearPending = false;

		streamingSubject.OnNext(anyActive);
	}

	private void RetirePlayer(RouterPlayer player)
	{
		log.LogDebug("Routed source {Source} retired", player.Source.Key);
		lock (players)
			players.Remove(player);
		// The source's Player is cleared before disposal so a later Service pass can give it a new
		// player.
		player.Source.Player = null;
		player.Dispose();
	}

	private void RetireAllPlayers()
	{
		List<RouterPlayer> snapshot;
		lock (players)
			snapshot = players.ToList();
		foreach (var player in snapshot)
			RetirePlayer(player);
	}

	private void ForgetSource(Source source)
	{
		// TryRemove guards against forgetting the same source twice, for example from both the
		// worker and Dispose; only the caller that removes it releases the slot buffers.
		if (!sources.TryRemove(source.Id, out _))
			return;

		foreach (var slot in source.Slots.Values)
			source.RemoveSlot(slot);
	}

	/// <summary>Snapshot for the UI's monitoring table</summary>
	public IReadOnlyList<RouterSourceStatus> GetStatus()
	{
		long now = Stopwatch.GetTimestamp();
		var result = new List<RouterSourceStatus>();
		foreach (var source in sources.Values.OrderBy(x => x.Key))
		{
			var universes = new List<RouterUniverseStatus>();
			foreach (var slot in source.Slots.Values.OrderBy(x => x.CosmosId))
			{
				lock (slot)
				{
					if (!slot.HasLiveData)
						continue;

					int age = slot.AgeMS(now);
					universes.Add(new RouterUniverseStatus(slot.UniverseId, slot.CosmosId, slot.Priority, slot.FramesPerSecond, age, age <= InputLossTimeoutMS, source.Key, slot.Frames));
				}
			}
			result.Add(new RouterSourceStatus(source.Key, source.PortType, source.Address, source.Name, source.Player is not null && !source.Player.Retiring, universes));
		}
		return result;
	}

	/// <summary>Compact roll-up for the UI home screen - no per-universe rows</summary>
	public RouterSummary GetSummary()
	{
		long now = Stopwatch.GetTimestamp();
		var sourceRows = new List<RouterSourceSummary>();
		var tallies = new Dictionary<StreamPortTypes, ProtocolTally>();

		foreach (var source in sources.Values.OrderBy(x => x.Key))
		{
			if (!tallies.TryGetValue(source.PortType, out var tally))
			{
				tally = new ProtocolTally();
				tallies.Add(source.PortType, tally);
			}
			tally.SourceCount++;

			int rows = 0, live = 0;
			double rowFps = 0;
			long frames = 0;
			int min = int.MaxValue, max = int.MinValue;
			foreach (var slot in source.Slots.Values)
			{
				lock (slot)
				{
					if (!slot.HasLiveData)
						continue;
					rows++;
					if (slot.AgeMS(now) <= InputLossTimeoutMS)
						live++;
					// Summary rows only count slots that have held live data; pending-only slots
					// are left out of every total.
					rowFps += slot.FramesPerSecond;
					frames += slot.Frames;
					if (slot.Priority < min)
						min = slot.Priority;
					if (slot.Priority > max)
						max = slot.Priority;
				}
			}
			tally.UniverseCount += rows;
			tally.LiveCount += live;
			tally.FramesPerSecond += rowFps;
			tally.Frames += frames;
			tally.Sources.Add(source);

			// When a source has no live slots, min and max would still be at their sentinels, so 0
			// is reported for both.
			sourceRows.Add(new RouterSourceSummary(source.Key, source.PortType, source.Address, source.Name, source.Player is not null && !source.Player.Retiring, rows, live, rows - live, Math.Round(rowFps, 1), frames, rows > 0 ? min : 0, rows > 0 ? max : 0));
		}

		var protocols = new List<RouterProtocolSummary>(tallies.Count);
		foreach (var (protocol, tally) in tallies.OrderBy(x => x.Key))
		{
			// a handful of rows is worth listing in full
			List<RouterUniverseStatus> detail = null;
			// Per-universe detail is built only when the protocol has at most 10 live universes;
			// the same 10 is passed to the summary as its limit.
			if (tally.UniverseCount <= 10)
			{
				detail = new List<RouterUniverseStatus>();
				foreach (var source in tally.Sources)
				{
					foreach (var slot in source.Slots.Values.OrderBy(x => x.CosmosId))
					{
						lock (slot)
						{
							if (!slot.HasLiveData)
								continue;
							int age = slot.AgeMS(now);
							detail.Add(new RouterUniverseStatus(slot.UniverseId, slot.CosmosId, slot.Priority, slot.FramesPerSecond, age, age <= InputLossTimeoutMS, source.Key, slot.Frames));
						}
					}
				}
			}

			protocols.Add(new RouterProtocolSummary(protocol, tally.SourceCount, tally.UniverseCount, tally.LiveCount, tally.UniverseCount - tally.LiveCount, Math.Round(tally.FramesPerSecond, 1), tally.Frames, detail));
		}

		return new RouterSummary(10, protocols, sourceRows);
	}

	public void Dispose()
	{
		if (Interlocked.CompareExchange(ref disposed, 1, 0) != 0)
			return;

		cts.Cancel();
		wakeEvent.Set();
		// The wait is bounded so Dispose cannot hang on a stuck worker; sources are released
		// afterwards either way.
		if (!workerTask.Wait(5000))
			log.LogWarning("StreamRouter worker Wait timed out");

		foreach (var source in sources.Values)
			ForgetSource(source);

		cts.Dispose();
		wakeEvent.Dispose();
		GC.SuppressFinalize(this);
	}

	private sealed class ProtocolTally
	{
		public int SourceCount;
		public int UniverseCount;
		public int LiveCount;
		public double FramesPerSecond;
		public long Frames;
		public readonly List<Source> Sources = new();
	}

	internal readonly record struct Settings(int InputLossTimeoutMS, InputLossOperations InputLossOperation);

	/// <summary>
	/// One universe id/stream. Written by the receive thread(s), read by the worker thread, so everything moves under
	/// its own lock, and data flips between <see cref="live"/> and <see cref="pending"/> buffers so live data
	/// stays readable while pending data waits for its sync frame.
	/// </summary>
	internal sealed class Slot
	{
		private readonly MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;
		private IMemoryOwner<byte> live, pending;
		private int liveLength, pendingLength;
		private bool pendingDirty;
		private int pendingSyncAddress;
		private long pendingTicks;
		private long lastLiveTicks;
		private long fpsWindowStartTicks;
		private int fpsWindowFrames;

		public Slot(int cosmosId)
		{
			CosmosId = cosmosId;
		}

		public int CosmosId { get; }
		public int UniverseId { get; set; }
		public byte Priority { get; set; }
		public long Frames { get; private set; }
		public double FramesPerSecond { get; private set; }

		/// <summary>Source timeout expired while this universe was live</summary>
		public bool Lost { get; set; }
		/// <summary>Zeros are staged</summary>
		public bool BlackoutStaged { get; set; }

		public bool HasLiveData { get { return live is not null; } }

		public int AgeMS(long nowTicks)
		{
			// Age counts from the last live write or commit, not from pending writes, so a
			// sync-deferred slot ages until its release.
			return (int)((nowTicks - this.lastLiveTicks) * 1000 / Stopwatch.Frequency);
		}

		public void WriteLive(ReadOnlySpan<byte> data, long nowTicks)
		{
			if (this.live is null)
				this.live = memoryPool.Rent(512);

			this.liveLength = Copy(data, this.live);
			this.lastLiveTicks = nowTicks;
			this.CountFrame(nowTicks);
		}

		public void WritePending(ReadOnlySpan<byte> data, int syncAddress, long nowTicks)
		{
			if (this.pending is null)
				this.pending = this.memoryPool.Rent(512);

			this.pendingLength = Copy(data, this.pending);
			this.pendingDirty = true;
			this.pendingSyncAddress = syncAddress;
			this.pendingTicks = nowTicks;
			this.CountFrame(nowTicks);
		}

		/// <summary>A sync frame matching the pending sync address promotes it</summary>
		public bool CommitPending(int syncAddress, long nowTicks)
		{
			if (!this.pendingDirty || this.pendingSyncAddress != syncAddress)
				return false;

			this.Commit(nowTicks);
			return true;
		}

		public void CommitPendingIfOverdue(long nowTicks)
		{
			if (this.pendingDirty && (nowTicks - this.pendingTicks) * 1000 / Stopwatch.Frequency > SyncFallbackMS)
				this.Commit(nowTicks);
		}

		private void Commit(long nowTicks)
		{
			// Swap rather than clearing, so the next pending write doesn't allocate
			(this.live, this.pending) = (this.pending, this.live);
			this.liveLength = this.pendingLength;
			this.pendingDirty = false;
			this.lastLiveTicks = nowTicks;
		}

		/// <summary>Copies live data (zero filled to <c>target.Length</c>, no live data = zeros)</summary>
		public void CopyLiveTo(Span<byte> target)
		{
			target.Clear();
			if (this.live is not null)
				this.live.Memory.Span[..Math.Min(this.liveLength, target.Length)].CopyTo(target);
		}

		private static int Copy(ReadOnlySpan<byte> data, IMemoryOwner<byte> target)
		{
			var span = target.Memory.Span;
			int length = Math.Min(data.Length, span.Length);
			data[..length].CopyTo(span);
			if (length < span.Length)
				span[length..].Clear();  // pooled memory may hold stale contents
			return length;
		}

		private void CountFrame(long nowTicks)
		{
			this.Frames++;
			this.fpsWindowFrames++;
			long elapsed = nowTicks - this.fpsWindowStartTicks;
			if (elapsed >= Stopwatch.Frequency)
			{
				// The first window after creation starts at tick 0, so its rate would be
				// meaningless and 0 is reported instead. Example: 44 frames over 1.1 s of ticks
				// gives 40 fps.
				this.FramesPerSecond = this.fpsWindowStartTicks == 0 ? 0 : (double)this.fpsWindowFrames * Stopwatch.Frequency / elapsed;
				this.fpsWindowStartTicks = nowTicks;
				this.fpsWindowFrames = 0;
			}
		}

		public void Release()
		{
			this.live?.Dispose();
			this.live = null;
			this.pending?.Dispose();
			this.pending = null;
		}
	}
	internal readonly record struct SourceKey(Guid AcnSourceId, StreamPortTypes PortType, uint Address)
	{
		public static SourceKey From(RawDmxData frame)
		{
			// Frames with an sACN source id are keyed by that id alone and always labelled sacn,
			// whatever port delivered them.
			if (frame.AcnSourceId is not null && frame.AcnSourceId != Guid.Empty)
				return new SourceKey(frame.AcnSourceId.Value, StreamPortTypes.sACN, 0);

			uint address = 0;
			if (frame.Source is not null)
			{
				Span<byte> buf = stackalloc byte[16];
				// Only the first four bytes are used, so IPv6 senders sharing those bytes map to
				// the same key.
				if (frame.Source.TryWriteBytes(buf, out int written) && written >= 4)
					address = BitConverter.ToUInt32(buf);
			}

			return new SourceKey(Guid.Empty, frame.PortType, address);
		}

		public override string ToString()
		{
			if (AcnSourceId != Guid.Empty)
				return AcnSourceId.ToString("N");
			if (Address != 0)
				return $"{PortType}:{new IPAddress(Address)}";
			return PortType.ToString();
		}
	}
	internal sealed partial class Source
	{
		/// <summary>Lock-free reads from both the worker and producer thread</summary>
		public ConcurrentDictionary<int, Slot> Slots { get; } = new();
		public long LastFrameTicks, LastArtSyncTicks;

		public Source(SourceKey id, StreamPortTypes portType, long nowTicks)
		{
			Id = id;
			Key = id.ToString();
			PortType = portType;
			this.LastFrameTicks = nowTicks;
		}

		public SourceKey Id { get; }
		public string Key { get; }
		public StreamPortTypes PortType { get; }
		public IPAddress Address { get; set; }
		public string Name { get; set; }
		public Guid? AcnSourceId { get; set; }

		/// <summary>Has this source recently sent Art-Net sync frames?</summary>
		public bool ArtSyncActive(long nowTicks)
		{
			return this.LastArtSyncTicks != 0 && (nowTicks - this.LastArtSyncTicks) * 1000 / Stopwatch.Frequency < ArtSyncActiveMS;
		}

		public void RemoveSlot(Slot slot)
		{
			if (this.Slots.TryRemove(slot.CosmosId, out _))
				slot.Release();
		}
	}
}
