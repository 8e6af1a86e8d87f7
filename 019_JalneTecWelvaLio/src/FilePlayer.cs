namespace JalneTec.WelvaLio;

using System;
using System.Buffers;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Net;
using System.Reactive.Linq;
using System.Threading;
using System.Threading.Channels;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using Haukcode.HighPerfComm;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Haukcode.sACN;
using Microsoft.Extensions.Logging;

public class FilePlayer : DimmerController, ICuePlayer, IPlayer, IDisposable
  {
    private static int playerId;

    private readonly object lockObject = new();
    private JalneTec.WelvaLio.Contract.IInputReader inputReader;
    private CancellationTokenSource cts;
    private readonly SubjectWithValue<PlayerStatuses> playbackActive =
      new(PlayerStatuses.Initializing, publishOnlyChanges: true);

    private readonly MemoryPool<byte> memoryPool = FixedSizeMemoryPool.DmxBuffers;

    private readonly Dictionary<int, bool[]> dmxFadeMasking = new();
    private Task runnerTask;
    private Dictionary<UniverseKey, HashSet<int>> universeMapping = null;
    private IReadOnlySet<int> expectedCosmosIds;
    private readonly IStreamScheduler scheduler;
    private readonly IStreamStager stager;
    private readonly Stopwatch watchSinceLastWrapLog = Stopwatch.StartNew();
    private readonly ILogger log;
    private readonly SyncItemHelper syncItemHelper = new();
    private Milliseconds lastSourceTimestampMS;
    private Milliseconds lastTimestampMS;
    private bool endPlaybackEarly;
    private bool scheduledFadeOutFader;
    private readonly string id;

    private Milliseconds? fadeOutDurationMS;
    private Action<IFader> fadeOutStartedAction;

    private Milliseconds lastQueuedOffset;
    private int playedFrames;
    private int? internalCueId;

    public FilePlayer(ILoggerFactory loggerFactory, IStreamScheduler scheduler, int? playerId = null, int? internalCueId = null)
    {
      // Interlocked gives each player created without an ID a distinct number, even when players
      // are created concurrently.
      playerId ??= Interlocked.Increment(ref FilePlayer.playerId);
      this.id = $"FileP{playerId}";
      this.log = loggerFactory.CreateLogger(this.id);

      this.scheduler = scheduler;
      this.internalCueId = internalCueId;
      this.stager = scheduler.GetStreamStager(loggerFactory.CreateLogger("Stager" + this.id), this, false);
      // The stager starts out waiting for a start, so nothing is emitted before the first
      // RestartPlayback.
      this.stager.StartPending = true;

      this.stager.DataOperator.Subscribe((dataOp) =>
      {
        this.syncItemHelper.TriggerSyncItem(this.log, this.SyncItem, dataOp.Item1, dataOp.Item2);
      });

      // Only the non-Playing statuses are forwarded to the sync item. The status subject publishes
      // changes only.
      this.playbackActive.Where(x => x != PlayerStatuses.Playing).Subscribe((PlayerStatuses x) =>
      {
        this.syncItemHelper.TriggerSyncItem(this.log, this.SyncItem, x);
      });
    }

    public IObservable<(Milliseconds, TriggerDataOperations, object)> DataOperator => this.stager.DataOperator;

    public Milliseconds? DurationMS => this.inputReader?.PlayDurationMS;

    public string Id => this.id;

    public int SeekId => this.stager.SeekId;

    public int? InternalCueId => this.internalCueId;

    public int PlayedFrames => this.playedFrames;

    public Milliseconds? PositionMS => this.stager.PositionMS;

    public bool AwaitingScheduledStart => this.stager.AwaitingScheduledStart;

    public Milliseconds? NonLoopPositionMS => this.stager.NonLoopPositionMS;

    public Milliseconds MasterClock => this.scheduler.MasterClockMS;

    /// <summary>
    /// A sync item object to be used when monitoring playback
    /// </summary>
    public ISyncItem SyncItem { get; set; }

    /// <summary>
    /// Set up a fade out for the player. This needs to be called in advance
    /// </summary>
    /// <param name="durationMS">The duration of the fade out</param>
    /// <param name="fadeOutStartedAction">Callback with the fader you can use to cancel the fade out</param>
    public void SetFadeOut(Milliseconds? durationMS, Action<IFader> fadeOutStartedAction)
    {
      this.fadeOutDurationMS = durationMS;
      this.fadeOutStartedAction = fadeOutStartedAction;
    }

    public void ClearFadeOut()
    {
      this.fadeOutDurationMS = null;
      this.fadeOutStartedAction = null;
    }

    public void SetFadeOut(int? durationMS, Action<IFader> fadeOutStartedAction)
    {
      this.SetFadeOut(durationMS != null ? Milliseconds.FromMS(durationMS.Value) : null, fadeOutStartedAction);
    }

    public void WaitForCompletion()
    {
      this.runnerTask?.Wait();
    }

    public void StopPlayback()
    {
      this.InternalStopPlayback();
    }

    private void InternalStopPlayback(bool clearFadeOut = true)
    {
      this.log.LogTrace("Stop Playback");

      // This is captured before cancelling, because afterwards the token always reads as
      // cancelled. The send queue is only cleared when a run was actually live.
      var wasRunning = this.cts != null && this.cts.IsCancellationRequested == false && this.runnerTask != null &&
                       this.runnerTask.IsCompleted == false;

      if (clearFadeOut)
      {
        this.ClearFadeOut();
      }
      this.cts?.Cancel();
      this.runnerTask?.Wait(5000);
      if (this.runnerTask?.IsCompleted == false)
      {
        this.log.LogWarning("Runner task state: {State}", this.runnerTask.Status);
      }
      if (this.runnerTask?.IsCompleted == true)
      {
        this.runnerTask?.Dispose();
      }
      if (wasRunning)
      {
        stager.ClearSendQueue(null);
      }
    }

    public void EndPlaybackEarly()
    {
      this.endPlaybackEarly = true;

      // The worker is first given up to 5 s to notice the flag and finish on its own, and only
      // then is it stopped.
      this.runnerTask?.Wait(5000);
      if (this.runnerTask?.IsCompleted == false)
      {
        this.log.LogWarning("Runner task state: {State}", this.runnerTask.Status);
      }

      this.StopPlayback();
    }

    public ManualResetEvent RestartPlayback(bool preload, bool bounce, int loop, Milliseconds localClockOffset = default, Milliseconds? startPos = null)
    {
      if (this.inputReader == null)
      {
        // No input reader, abort
        return null;
      }

      // Passing false keeps any fade out set up for the coming run.
      this.InternalStopPlayback(false);

      this.inputReader.Rewind(preload, bounce, loop, startPos);

      stager.ResetPlayerClock(localClockOffset);
      stager.StartPending = true;

      this.cts = new CancellationTokenSource();
      var readySignal = new ManualResetEvent(false);
      var startSignal = new ManualResetEvent(false);

      // The worker runs as a long-running task because it blocks on wait handles for the whole
      // playback.
      this.runnerTask = Task.Factory.StartNew(
        () => this.Worker(readySignal, startSignal),
        CancellationToken.None,
        TaskCreationOptions.LongRunning,
        TaskScheduler.Default).Unwrap();

      this.stager.Disabled = false;
      // This returns only once the worker is waiting. The caller then sets the returned signal (or
      // cancels) to make playback begin.
      readySignal.WaitOne();
      this.log.LogTrace("Worker is running, status = {TaskStatus}", this.runnerTask.Status);
      return startSignal;
    }

    public  void ScheduleStart(Milliseconds startTimestampMS)
    {
      this.stager.ScheduleStart(startTimestampMS);
    }

    public void RescheduleStartIfNotStarted(Milliseconds startTimestampMS)
    {
      if (this.stager.AwaitingScheduledStart)
      {
        this.stager.ScheduleStart(startTimestampMS);
      }
    }

    public IDictionary<UniverseKey, HashSet<int>> UniverseMapping => this.universeMapping;

    /// <summary>
    /// The expected cosmos device IDs that should respond to the file. This will either
    /// be calculated by the universeMapping dictionary or passed directly in if no
    /// universe mapping is present (which will depend on whether the file is a dx file or not)
    /// </summary>
    public IReadOnlySet<int> ExpectedCosmosIds
    {
      // With a mapping, this is the union of all mapped devices, built again on each read. The set
      // that was assigned is returned only when there is no mapping.
      get => this.universeMapping != null ? this.universeMapping.Values.SelectMany(x => x).ToHashSet() : this.expectedCosmosIds;
      set => this.expectedCosmosIds = value;
    }

    public IObservableWithValue<PlayerStatuses> PlaybackActive => this.playbackActive.AsObservableWithValue();

    public bool IsFileLoaded => this.inputReader != null;

    /// <summary>
    /// Mappings add up, and the sets keep duplicates out. The same input universe can feed several
    /// devices, and a device can be listed under several inputs.
    /// </summary>
    public void AddUniverseMapping(IPAddress inputDestination, int inputUniverseId, int outputCosmosId)
    {
      if (this.universeMapping == null)
      {
        this.universeMapping = new Dictionary<UniverseKey, HashSet<int>>();
      }

      var key = new UniverseKey(inputDestination, inputUniverseId);
      if (!this.universeMapping.TryGetValue(key, out var cosmosIds))
      {
        cosmosIds = new HashSet<int>();
        this.universeMapping.Add(key, cosmosIds);
      }

      cosmosIds.Add(outputCosmosId);
    }

    /// <summary>
    /// The worker task
    /// </summary>
    private async Task Worker(ManualResetEvent readySignal, ManualResetEvent startSignal)
    {
      using var _ = log.BeginScope("Worker");

      this.endPlaybackEarly = false;
      this.scheduledFadeOutFader = false;
      this.playedFrames = 0;

      // Files that carry sync frames are queued frame by frame and wait for sync. Other files are
      // paced automatically.
      var syncMode = this.inputReader.HasSyncFrames ? SyncModes.Manual : SyncModes.Timestamp;
      var eventWaiter = this.stager.GetEventWaiter(this.Id);
      try
      {
        readySignal.Set();
        // Playback starts only after the start signal is set. Cancellation also releases the wait,
        // and the loop below then exits at once.
        eventWaiter.WaitUntilAnyEvent(startSignal, this.cts.Token.WaitHandle);

        this.playbackActive.OnNext(PlayerStatuses.Playing);

        InputFrame inputFrame = null;
        this.lastTimestampMS = Milliseconds.Zero;
        this.lastSourceTimestampMS = Milliseconds.Zero;
        this.lastQueuedOffset = Milliseconds.Zero;
        var usedUniverseIds = new HashSet<int>();

        // Start by reading the first frame
        if (inputFrame == null)
        {
          var watch = this.watchSinceLastWrapLog.Elapsed;
          if (watch.TotalMinutes >= 5)
          {
            this.log.LogDebug("Reading first frame, LastQueuedOffset {LastQueuedOffset:N0}", this.lastQueuedOffset);
            this.watchSinceLastWrapLog.Restart();
          }
          // With looping disabled, a file with no frames yields null here, and the loop below is
          // skipped.
          inputFrame = await this.inputReader.GetFrame();  // Read the first frame, stopping at EOF if last loop
        }

        // Loop over all frames, as long as there are any, and we haven't requested cancellation
        while (inputFrame != null && !this.cts.IsCancellationRequested)
        {
          // Are we wrapping?
          // This means the source timestamp suddenly goes from a higher value to a lower value. We can then
          // tell the queue to figure out how much to increase the timestamps for the next frame and so the
          // following frame doesn't get a lower timestamp. This is used to recognise a looping daxfile. If
          // we internally restarted the player clock, we would get a large latency as the original data that is
          // currently playing is queued after the new data we wish to play.
          if (inputFrame.TimestampMS < this.lastSourceTimestampMS)
          {
            // During scrub/resume, the durations may be skewed due to pulling frames in faster than normal. This causes
            // a looping "problem" since the timestamp low-wraps. We can try and remedy that by simply adding on the previous
            // queued offset until we hit a safe zone.
            if (inputFrame.Operation == FrameDataOperations.Scrub)
            {
              // After a scrub, the stager's queue is flushed, so timestamps restart without any
              // carried offset.
              this.lastQueuedOffset = Milliseconds.Zero;
            }
            else
            {
              var periodMs = this.PlayerPeriodMS ?? this.scheduler.PeriodMS.InternalValue;

              // Continue one period after the last queued timestamp so the wrapped frames follow on.
              this.lastQueuedOffset = this.lastTimestampMS + Milliseconds.FromMS(periodMs);
            }
          }

          // The queued timestamp is the source timestamp plus the offset gathered over earlier
          // wraps. For example, if the last queued timestamp was 9,980 with a 20 ms period, the
          // offset becomes 10,000, so a source frame at 0 queues at 10,000 and one at 40 queues at
          // 10,040.
          Milliseconds timestamp = (inputFrame.TimestampMS + this.lastQueuedOffset);
          this.lastTimestampMS = timestamp;
          this.lastSourceTimestampMS = inputFrame.TimestampMS;

          var fadeOutMS = this.fadeOutDurationMS ?? Milliseconds.Zero;
          var maxDurationMS = this.MaxDurationMS ?? Milliseconds.Zero;
          // A lifted comparison against a null ForcedMaxDurationMS is false, so the cue's own max
          // duration stays in effect when no forced maximum is set.
          if (this.ForcedMaxDurationMS < maxDurationMS)
          {
            maxDurationMS = this.ForcedMaxDurationMS.Value;
          }
          // A fade out is scheduled at most once per run. It needs a positive max duration, a fade
          // longer than the minimum and a non-zero Loop, because with Loop at 0 the product above
          // would be zero.
          if (maxDurationMS > Milliseconds.Zero &&
              fadeOutMS > Consts.MinimumFadeDuration && this.scheduledFadeOutFader == false &&
              this.inputReader.Loop != 0)
          {
            // Note: This is a bit silly, basically we need to use a positive offset since the fader uses an unsigned
            // value, but what we're really calculating here is the time we need to start the fader in relation to
            // the TimestampMS, which is given to the queue, which will queue up data up ahead of time, depending
            // on synchronization mode. We need to do this since we want to start the fader up to one period before
            // we end the dax file in order to take into account latency.
            var holdfaderUntilMS = (maxDurationMS * (double)this.inputReader.Loop) - fadeOutMS - Milliseconds.FromMS(
              this.PlayerPeriodMS ?? this.scheduler.PeriodMS.InternalValue);

            if (timestamp >= holdfaderUntilMS)
            {
              // The variable is declared before the call so the started callback can capture it.
              // The callback checks for null in case it runs before the assignment completes.
              IFader fader = null;
              fader = this.stager.AddFader(
                "CUE_INTENSITY",
                holdfaderUntilMS,
                fadeOutMS,
                (double p) =>
                {
                  this.PlayerFadeDimmer = p;
                },
                this.PlayerFadeDimmer,
                0, () =>
                {
                  if (this.fadeOutStartedAction != null && fader != null)
                  {
                    this.log.LogTrace("Executing FadeOut started action");
                    this.fadeOutStartedAction?.Invoke(fader);
                    this.SyncItem?.FadeOut(fadeOutMS);
                  }
                  // The action is cleared so the started callback fires it at most once. If it
                  // never fired, it is invoked with null when the worker ends.
                  this.fadeOutStartedAction = null;
                });

              this.scheduledFadeOutFader = true;
            }
          }

          // Once the queued time passes the forced maximum, the frame is marked EndOfData and the
          // loop exits after staging it.
          if (this.ForcedMaxDurationMS != null && timestamp > this.ForcedMaxDurationMS)
          {
            // We have played longer than we should. End playback immediately
            this.endPlaybackEarly = true;
            inputFrame.Operation |= FrameDataOperations.EndOfData;
          }

          foreach (var dmxDataFrame in inputFrame.DmxData)
          {
            var length = dmxDataFrame.Data.Length;
            if (length <= 512)
            {
              StreamStager.ApplyChannelOffset(dmxDataFrame.Data, length, this.ChannelOffset);
              var key = new UniverseKey(dmxDataFrame.Destination, dmxDataFrame.UniverseId);
              // With a mapping, only universes that appear in it are sent, each to every mapped
              // device. Without a mapping, the universe ID is used directly as the output.
              if (this.universeMapping != null)
              {
                if (this.universeMapping.TryGetValue(key, out var cosmoses))
                {
                  foreach (var cosmosId in cosmoses)
                  {
                    // Each output device gets its own rented 512-byte buffer, because the stager
                    // takes ownership of every staged buffer. The bytes past the frame length are
                    // cleared, because a rented buffer can still hold an earlier frame's data.
                    var data = this.memoryPool.Rent(512);
                    dmxDataFrame.Data.CopyTo(data.Memory);
                    var padding = data.Memory.Slice(length).Span;
                    padding.Clear();
                    DmxDebugData debugData = null;
                    stager.StageData(
                      timestamp,
                      cosmosId,
                      data,
                      inputFrame.Operation,
                      debugData,
                      syncMode,
                      loopCount: inputFrame.LoopCount,
                      zoneId: this.ZoneId,
                      priority: this.PriorityOverride ?? dmxDataFrame.Priority);
                    usedUniverseIds.Add(cosmosId);
                  }
                }
              }
              else
              {
                var dataCopy = this.memoryPool.Rent(512);
                dmxDataFrame.Data.CopyTo(dataCopy.Memory);
                var padding = dataCopy.Memory.Slice(length).Span;
                padding.Clear();
                DmxDebugData debugData = null;
                stager.StageData(
                  timestamp,
                  dmxDataFrame.UniverseId,
                  dataCopy,
                  inputFrame.Operation,
                  debugData,
                  syncMode,
                  loopCount: inputFrame.LoopCount,
                  zoneId: this.ZoneId,
                  priority: this.PriorityOverride ?? dmxDataFrame.Priority);
                usedUniverseIds.Add(dmxDataFrame.UniverseId);
              }

              // Release the data
              if (dmxDataFrame.DataPoolReturn != null)
              {
                // The frame's data is swapped for an empty array before it goes back to the pool,
                // so nothing reads the returned array through this frame afterwards.
                var oldData = dmxDataFrame.Data;
                dmxDataFrame.Data = Array.Empty<byte>();
                dmxDataFrame.DataPoolReturn(oldData);
                dmxDataFrame.DataPoolReturn = null;
              }
            }
          }

          // Release the frames. It might be tempting to only release after the send queue is empty for a while, but
          // the reality is that the release happens when we get the Scrub/ResetClock operation and that flush
          // the queue. So if we tried to cache some time before releasing them that wouldn't help.
          foreach (var dmxDataFrame in inputFrame.DmxData)
          {
            var oldData = dmxDataFrame.FramePoolReturn;
            if (oldData != null)
            {
              // The return callback is cleared before it is invoked, so a frame is never handed
              // back to its pool twice.
              dmxDataFrame.FramePoolReturn = null;
              oldData(dmxDataFrame);
            }
          }
          // The frame list is emptied so the returned frame objects are no longer referenced from
          // this input frame.
          inputFrame.DmxData.Clear();

          this.playedFrames++;

          // In sync mode, staged data is queued per frame here. In auto mode, the stager queues it
          // itself.
          if (syncMode == SyncModes.Manual)
          {
            this.stager.QueueStagedData();
          }

          // This blocks until the stager wants more data or playback is cancelled, which sets the
          // pace for reading.
          eventWaiter.WaitUntilAnyEvent(this.cts.Token.WaitHandle, this.stager.FillBuffer);

          var skippedLoopAround = false;
          do
          {
            inputFrame = await this.inputReader.GetFrame();

            // Frames closer than the minimum fade duration to the last accepted source timestamp
            // are dropped. Scrub frames and end of file always stop the skipping. A wrapped frame
            // has a negative difference, so it is skipped too.
            if (inputFrame?.Operation == FrameDataOperations.Scrub ||
                inputFrame == null ||
                inputFrame.TimestampMS - this.lastSourceTimestampMS >= Consts.MinimumFadeDuration)
            {
              // We found a playable frame, stop skipping forward or stop if we reached EOF (last loop and past end)
              break;
            }

            if (inputFrame.Operation == FrameDataOperations.ResetClock)
            {
              skippedLoopAround = true;
            }
          } while (inputFrame != null);

          // If we skipped anything forward, make sure the loop around happens so the timestamps line up for proper timing
          if (skippedLoopAround && inputFrame != null && inputFrame.Operation == FrameDataOperations.Normal)
          {
            // If a ResetClock was skipped, the next plain frame takes it over, so the stager still
            // sees the loop restart.
            inputFrame.Operation = FrameDataOperations.ResetClock;
          }

          // Exit
          if (inputFrame == null || this.endPlaybackEarly == true)
          {
            break;
          }
        }

        var endedBeforeComplete = this.cts.IsCancellationRequested;
        if (endedBeforeComplete)
        {
          this.log.LogTrace("File player is done (aborted)");
        }
        else if (this.endPlaybackEarly)
        {
          this.log.LogTrace("File player is done (ended early)");
        }
        else
        {
          this.log.LogTrace("File player is done");
        }

        // A cancelled run drops anything still queued. A normal or early end instead queues an end
        // marker so queued data still plays out.
        if (endedBeforeComplete)
        {
          stager.ClearSendQueue(eventWaiter);
        }
        else
        {
          this.stager.QueueEndOfData();
        }
        eventWaiter.Dispose();

        this.lastTimestampMS = Milliseconds.Zero;
        this.lastQueuedOffset = Milliseconds.Zero;

        // After cancellation or an early end, this waits only for the stager's end of data. A
        // normal end can also be released by a later cancel.
        if (endedBeforeComplete || this.endPlaybackEarly)
        {
          this.stager.EndOfData.WaitOne();
        }
        else
        {
          WaitHandle.WaitAny(new[]
            {
              this.cts.Token.WaitHandle,
              this.stager.EndOfData
            });
        }

        this.log.LogInformation("Playback completed, {PlayedFrames} frames played", this.playedFrames);

        if (this.playbackActive.Value != PlayerStatuses.Unloading)
        {
          // The final status is published from the thread pool so that subscribers never run on
          // the worker thread. It is skipped while unloading so the status set by LoadFile stays
          // in place.
          ThreadPool.QueueUserWorkItem(state =>
          {
            try
            {
              this.playbackActive.OnNext(endedBeforeComplete ? PlayerStatuses.Stopped : PlayerStatuses.Ended);
            }
            catch (Exception e)
            {
              this.log.LogError(e, "Exception during PlaybackActive update: {Message}", e.Message);
            }
          });
        }

        // A fade-out callback that never started is told here, with a null fader, that playback is
        // over.
        this.fadeOutStartedAction?.Invoke(null);

        // The stager is paused once the worker is done, so it stops emitting this player's data
        // until the next restart.
        this.stager.Paused = true;

        this.log.LogTrace("FilePlayer stopped");
      }
      finally
      {
        eventWaiter?.Dispose();
      }
    }

    /// <summary>
    /// The period of this player
    /// </summary>
    public int? PlayerPeriodMS { get; private set; }

    /// <summary>
    /// Maximum duration (of choice) detemrined by the cues
    /// </summary>
    public Milliseconds? MaxDurationMS { get; private set; }

    /// <summary>
    /// Forced maximum duration, kept by the stager
    /// </summary>
    public Milliseconds? ForcedMaxDurationMS
    {
      get => this.stager.MaxDurationMS;
      set => this.stager.MaxDurationMS = value;
    }

    /// <summary>
    /// Channel offset to apply before sending to CoSMoS
    /// </summary>
    public int ChannelOffset { get; set; }

    private void CopyAndApplyDimmer(ReadOnlyMemory<byte> source, Memory<byte> target, bool[] fadeMasking)
    {
      var targetSpan = target.Span;
      var sourceSpan = source.Span;
      if (fadeMasking == null)
      {
        for (var i = 0; i < source.Length; i++)
        {
          targetSpan[i] = this.dimmerLookupTable[sourceSpan[i]];
        }
      }
      else
      {
        for (var i = 0; i < source.Length; i++)
        {
          // Channels marked in the fade mask pass through at full value. Every other channel goes
          // through the dimmer lookup.
          targetSpan[i] = fadeMasking[i] ? sourceSpan[i] : this.dimmerLookupTable[sourceSpan[i]];
        }
      }
    }

    /// <summary>
    /// Add a single fader from one from parameter value to another. If the key is already registered, then
    /// the fader will not be added (in which case this method will return null)
    /// </summary>
    public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, Action<double> action, double startValue, double endValue, Action preAction = null, Action postAction = null)
    {
      return stager.AddFader(key, startTimeMS, duration, action, startValue, endValue, preAction, postAction);
    }

    public IFader AddFader(string key, Milliseconds? startTimeMS, Milliseconds duration, IList<FaderData> data, Action preAction = null, Action postAction = null)
    {
      return stager.AddFader(key, startTimeMS, duration, data, preAction, postAction);
    }

    public ILinkedFader AddLinkedFader(IFader fader, string key, Action<double> action, double startValue,
      double endValue, Action preAction = null, Action postAction = null)
    {
      return stager.AddLinkedFader(fader, key, action, startValue, endValue, preAction, postAction);
    }

    public IFader AddFadeInDimmer(double? startTimeMS, double duration, Action preAction = null, Action postAction = null)
    {
      return AddFadeInDimmer(Milliseconds.FromMS(startTimeMS), Milliseconds.FromMS(duration), preAction, postAction);
    }

    public IFader AddFadeInDimmer(Milliseconds? startTimeMS, Milliseconds duration, Action preAction = null, Action postAction = null)
    {
      return stager.AddFader("CUE_INTENSITY", startTimeMS, duration, p =>
        {
          this.PlayerFadeDimmer = p;
        },
        0,
        1,
        preAction,
        postAction);
    }

    /// <summary>
    /// Load the file in the player.
    /// </summary>
    /// <param name="inputReader">The file processor to use to read the file.</param>
    /// <param name="filePeriodMS">The optional/required period from the file.</param>
    /// <exception cref="ArgumentNullException">Is thrown if the inputReader is null.</exception>
    public void LoadFile(JalneTec.WelvaLio.Contract.IInputReader inputReader, Milliseconds? filePeriodMS, Milliseconds? maxDurationMS, int channelOffset = 0)
    {
      this.log.LogDebug("Load file in file player {PlayerId} with period {FilePeriodMS:N1} ms", this.Id, filePeriodMS?.InternalValue);
      // Unloading is published first so that a worker finishing during the stop below does not
      // report Ended or Stopped.
      this.playbackActive.OnNext(PlayerStatuses.Unloading);

      this.StopPlayback();

      (this.inputReader as IDisposable)?.Dispose();

      // Create new file processor
      this.inputReader = inputReader ?? throw new ArgumentNullException(nameof(inputReader));

      // A period that is missing or below the minimum fade duration counts as no period, so the
      // stager falls back to its own default.
      if (filePeriodMS == null || filePeriodMS.Value < Consts.MinimumFadeDuration)
      {
        // Force ArtNetFile and DaxFile to use the self provided default period
        this.stager.SetSourcePeriodMS(null);
      }
      else
      {
        this.stager.SetSourcePeriodMS(filePeriodMS.Value);
      }

      this.ChannelOffset = channelOffset;
      this.MaxDurationMS = maxDurationMS;
      // This republishes the current status so that subscribers re-read the state of the player
      // once the new file is in place.
      this.playbackActive.OnNextCurrent();
    }

    public void UnloadFile()
    {
      this.StopPlayback();

      (this.inputReader as IDisposable)?.Dispose();
      this.inputReader = null;
      this.playbackActive.OnNextCurrent();
    }

    internal void InternalUnloadFile()
    {
      (this.inputReader as IDisposable)?.Dispose();
      this.inputReader = null;
    }

    public void Dispose()
    {
      this.cts?.Cancel();
      // Dispose waits up to 60 s for the worker before it releases the reader and the stager that
      // the worker uses.
      this.runnerTask?.Wait(60000);

      this.InternalUnloadFile();

      this.stager.Dispose();

      GC.SuppressFinalize(this);
    }

    public void SetCueFadeMask(Dictionary<int, bool[]> cueFadeMasks)
    {
      // The masks are swapped under the lock, so a reader taking the same lock never sees a
      // half-filled set. The mask arrays themselves are stored, not copied.
      lock (this.lockObject)
      {
        this.dmxFadeMasking.Clear();
        foreach (var mask in cueFadeMasks)
        {
          this.dmxFadeMasking[mask.Key] = mask.Value;
        }
      }
    }

    public int LoopCount { get; private set; }

    public int Loop => this.inputReader?.Loop ?? 0;

    public int? ZoneId { get; set; }

    public byte? PriorityOverride { get; set; }

    public int PlaybackLayer { get; set; }

    public IDictionary<int, (IMemoryOwner<byte>, bool[])> ApplyDimmer(
      IDictionary<int, ReadOnlyMemory<byte>> playerData)
    {
      // Do dimming
      var ret = new Dictionary<int, (IMemoryOwner<byte> data, bool[] fadeMasking)>();
      foreach (var kvp in playerData)
      {
        bool[] fadeMask;
        lock (this.lockObject)
        {
          this.dmxFadeMasking.TryGetValue(kvp.Key, out fadeMask);
        }

        // Each universe gets a newly rented buffer. The caller owns the returned buffers and must
        // dispose them.
        var data = this.memoryPool.Rent(512);
        CopyAndApplyDimmer(kvp.Value, data.Memory, fadeMask);
        ret.Add(kvp.Key, (data, fadeMask));
      }

      return ret;
    }

    public void CancelFader(string key)
    {
      this.stager.CancelFader(key);
    }

    protected override void DimmerChanged(double value)
    {
      this.SyncItem?.DimmerChanged(value);
    }

    internal void WarnIfEndedBeforeItPlayed(string eventName)
    {
      var status = this.playbackActive.Value;
      if (status == PlayerStatuses.Ended || status == PlayerStatuses.Stopped)
      {
        this.log.LogWarning(
          "Timeline cue {EventName} (player {PlayerId}) not played: it was stopped before its slot ({Status})",
          eventName, this.Id, status);
      }
    }

    public void StopAtCompletion()
    {
      this.inputReader?.StopAtCompletion();
    }

    public void JumpToPosition(Milliseconds positionMS)
    {
      this.log.LogInformation("Scrub to position {PosMS:N0} ms, currently at {CurPosMS:N0} ms", positionMS.InternalValue,
        this.lastSourceTimestampMS.InternalValue);

      // The player resumes before the jump so that the scrubbed frames are played rather than
      // held.
      this.Resume();

      // The sync item is told about the scrub only when the reader accepted the jump.
      if ((this.inputReader?.JumpToPosition(positionMS)) ?? false)
      {
        this.SyncItem?.DataOperation(positionMS, TriggerDataOperations.Scrub);
      }
    }

    public void Pause()
    {
      this.stager.PlayerPaused = true;
      this.playbackActive.OnNext(PlayerStatuses.Paused);
      this.SyncItem?.Pause();
    }

    public void Resume()
    {
      this.stager.PlayerPaused = false;
      this.playbackActive.OnNext(PlayerStatuses.Playing);
      this.SyncItem?.Resume();
    }

    public void SetLastUsedLoopCount(int loopCount)
    {
      this.inputReader?.SetLastUsedLoopCount(loopCount);
    }
  }
