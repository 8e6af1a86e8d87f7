/*
 * Coordinates the light and sound playback engines on one shared StreamScheduler: cue players
 * (file captures and static DMX snapshots), a timeline player, a fixture player, live stream
 * routing, channel overrides and the DMX recorder. The constructor subscribes to each engine's
 * activity observables, so any change in scheduler, audio, fixture, router or record state
 * recomputes one shared OperationStatus, which is then re-emitted to subscribers. Cue players are
 * created by LoadPlayer or PlayCue and kept in cuePlayers under lockObject. When a player reports
 * Stopped or Complete it is removed from that list and disposed on the thread pool. Received
 * network frames pass through at most one InputPipeline per port type, which SyncInputPipelines
 * rebuilds under inputLock whenever the routing mappings, the record port type or the record
 * arming change. A recording runs StartPreview, then RecordFromPreview to attach a file writer,
 * then StopRecord or FinishRecord to detach it and resync the pipelines.
 */
using Microsoft.Extensions.Logging;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using JalneTec.WelvaLio.Contract;
using JalneTec.WelvaLio.FileIO;
using JalneTec.WelvaLio.Process;

namespace JalneTec.WelvaLio
{
    public partial class PortOperationManager : IDisposable
    {
        /// <summary>
        /// Guards cuePlayers and directCuePlayers. Every read or change of those collections in
        /// this class takes this lock, and fade-mask pushes to the players run under it too.
        /// Monitor locks are re-entrant, so a status callback that locks again on the same thread
        /// does not deadlock.
        /// </summary>
        readonly object lockObject = new object();
        readonly ILogger log;
        readonly ILoggerFactory loggerFactory;
        readonly StreamScheduler scheduler;
        /// <summary>
        /// Every cue player made by GetNewFilePlayer or GetNewStaticPlayer, in creation order.
        /// StopPlayerOverCap relies on that order, because First is the oldest player and
        /// LastOrDefault the newest. A player leaves this list only when it reports Stopped or
        /// Complete.
        /// </summary>
        readonly IList<ICuePlayer> cuePlayers = new List<ICuePlayer>();
        /// <summary>
        /// The subset of players started through PlayCue. LoadPlayer on its own never adds here.
        /// GetPlayingCuePlayers filters on this set, so SetCueFaderLevel, GetCueFaderLevel and
        /// StopDirectCue only reach cues played directly.
        /// </summary>
        readonly HashSet<ICuePlayer> directCuePlayers = new HashSet<ICuePlayer>();
        /// <summary>
        /// Always emits the same OperationStatus instance held in operationStatus. Subscribers
        /// receive that reference after each change, not a separate copy of it.
        /// </summary>
        readonly SubjectWithValue<OperationStatus> operationStatusSubject;
        readonly SubjectWithValue<OutputTypes> outputTypeSubject = new SubjectWithValue<OutputTypes>(OutputTypes.None);
        /// <summary>
        /// True from StartPreview until StopRecord or FinishRecord. GetCurrentOperationStatus reads
        /// it to report ArmingRecorder or Recording. SyncInputPipelines reads it to keep a pipeline
        /// for the record port type even when routing does not need one.
        /// </summary>
        readonly SubjectWithValue<bool> recordActiveSubject = new SubjectWithValue<bool>(false);
        /// <summary>
        /// Carries the receive clock, the frame count and the sequence error count. Only the
        /// pipeline whose port type equals recordPortType feeds it. RecordFromPreview pushes (null,
        /// 0, 0) so a new take starts its display from zero.
        /// </summary>
        readonly Subject<(Milliseconds? ReceiveClockMS, long NumFrames, int SequenceErrors)> recorderProgressSubject = new Subject<(Milliseconds? ReceiveClockMS, long NumFrames, int SequenceErrors)>();
        /// <summary>
        /// Fed only by TriggerRecorder and exposed as RecordTrigger. Nothing else in this class
        /// reads it.
        /// </summary>
        readonly Subject<bool> recordTriggerSubject = new Subject<bool>();

        // Receive pipelines. Live routing and the recorder both pull frames from shared
        // network receivers, and a receiver can only deliver to one pipeline, so each
        // stream port type has exactly one input pipeline that feeds the routing mappings
        // and/or the record writer. inputLock guards pipeline creation and mapping updates.
        readonly object inputLock = new object();
        /// <summary>
        /// Keyed by port type, so there is never more than one pipeline per type. Changes happen
        /// only inside methods that hold inputLock, apart from the RecordPipeline reads in the
        /// public recorder queries.
        /// </summary>
        readonly Dictionary<StreamPortTypes, InputPipeline> inputPipelines = new Dictionary<StreamPortTypes, InputPipeline>();
        /// <summary>
        /// Path of the staging file most recently created by CreateDataWriter. FinishRecord reads
        /// it to decide whether the take holds data.
        /// </summary>
        string tempRecorderFilename;
        /// <summary>
        /// Reset to false by StartPreview. Set by FinishRecord: true when the staged file is kept,
        /// false when a file under 100 bytes is deleted.
        /// </summary>
        bool hasRecordedData;
        readonly IOutputManager outputManager;
        readonly IAudioManager audioManager;
        readonly StreamRouter streamRouter;
        readonly FixturePlayer fixturePlayer;
        readonly ChannelOverridePlayer channelOverridePlayer;
        /// <summary>
        /// Set only by StartRouting and StopRouting, and mirrored into
        /// outputManager.RoutingEnabled. While it is true, every received frame goes to
        /// streamRouter and live preview is skipped.
        /// </summary>
        bool routingEnabled;
        /// <summary>
        /// Universe mapping per port type. Every assignment goes through Normalize, so no value is
        /// ever null. SyncInputPipelines only builds a routing pipeline for a port type whose
        /// mapping has at least one entry.
        /// </summary>
        IReadOnlyDictionary<StreamPortTypes, IDictionary<int, int>> inputMappings = new Dictionary<StreamPortTypes, IDictionary<int, int>>();
        /// <summary>
        /// Selects which pipeline counts as the record pipeline. Its setter resyncs the pipelines
        /// straight away, so changing it while armed moves the recorder to the other port type's
        /// pipeline.
        /// </summary>
        StreamPortTypes? recordPortType;
        /// <summary>
        /// Stored by StartPreview. ApplyMonitorInputTrigger pushes it onto the record pipeline's
        /// stream only, and clears it (null) on every other stream.
        /// </summary>
        int? monitorInputTriggerId;
        readonly OperationStatus operationStatus;
        /// <summary>
        /// One dictionary instance, handed by reference to every new cue player, to fixturePlayer
        /// and to outputManager. UpdateCueFadeMasks clears and refills this same instance rather
        /// than replacing it.
        /// </summary>
        readonly Dictionary<int, bool[]> cueFadeMaskCache = new Dictionary<int, bool[]>();
        /// <summary>
        /// Bumped with Interlocked.Increment, so concurrent player creation still gets distinct
        /// ids, starting at 1.
        /// </summary>
        int playerId;
        /// <summary>
        /// Master dimmer given to each new cue player at creation. The FilePlayerMasterDimmer
        /// setter also pushes a new value to every existing player.
        /// </summary>
        double filePlayerDimmer = 1.0;

        /// <summary>
        /// Needs timers named "OUTPUT" and "SCHEDULE" in masterTimers; First throws
        /// InvalidOperationException if either is missing. The first drives the scheduler and the
        /// second drives the timeline player. The final UpdateCurrentOperationStatus call makes the
        /// status subject hold a computed value before anyone subscribes.
        /// </summary>
        public PortOperationManager(ILoggerFactory loggerFactory, IOutputManager outputManager, IAudioManager audioManager, IEnumerable<IHighAccuracyTimer> masterTimers, IMasterClock masterClock)
        {
            log = loggerFactory.CreateLogger<PortOperationManager>();
            this.loggerFactory = loggerFactory;
            operationStatus = new OperationStatus(loggerFactory.CreateLogger<OperationStatus>());
            this.outputManager = outputManager;
            this.audioManager = audioManager;
            operationStatusSubject = new SubjectWithValue<OperationStatus>(operationStatus, false);

            // masterTimerOutput is stored because SetOutputPeriodMS later changes its period
            // together with the scheduler's.
            masterTimerOutput = masterTimers.First(x => x.Name == "OUTPUT");
            var masterTimerSchedule = masterTimers.First(x => x.Name == "SCHEDULE");
            scheduler = new StreamScheduler(loggerFactory.CreateLogger<StreamScheduler>(), masterTimerOutput, masterClock, outputManager);
            // Scheduler and audio activity both feed UpdateOutputType, since the output type is
            // derived from the two flags together. Each change also refreshes the operation
            // status.
            scheduler.OutputActive.Subscribe(v =>
            {
                UpdateOutputType();
                UpdateCurrentOperationStatus();
            });
            this.audioManager.OutputActive.Subscribe(v =>
            {
                UpdateOutputType();
                UpdateCurrentOperationStatus();
            });
            fixturePlayer = new FixturePlayer(loggerFactory, scheduler);
            fixturePlayer.PlaybackActive.Subscribe(_ => { UpdateCurrentOperationStatus(); });

            // Keep the scheduled-data indicator in step with the recorder arming or taking
            // over output, and with the playing state of every data source.
            recordActiveSubject.Subscribe(_ => { UpdateCurrentOperationStatus(); });
            scheduler.StreamSourcesChanged.Subscribe(_ => { UpdateCurrentOperationStatus(); });
            streamRouter = new StreamRouter(loggerFactory, scheduler);
            // The override player reports its blackout-exempt channels back through this callback,
            // which forwards them to outputManager.
            channelOverridePlayer = new ChannelOverridePlayer(loggerFactory, scheduler,
                exemptChannels => outputManager.SetBlackoutExemptChannels(exemptChannels));
            streamRouter.Streaming.Subscribe(_ => { UpdateCurrentOperationStatus(); });

            timelinePlayer = new TimelinePlayer(loggerFactory, masterTimerSchedule, fixturePlayer, masterClock);
            // Each timeline status tuple goes to the three-argument PlaybackActiveUpdated, which
            // ends the timeline's entry in the status once it stops or completes.
            timelinePlayer.PlaybackActive.Subscribe(v => { PlaybackActiveUpdated(v.instanceId, v.timelineId, v.status); });

            UpdateCurrentOperationStatus();
        }

        /// <summary>
        /// Sets the timer and the scheduler to the same period, so the ticks and the scheduler's
        /// frame period stay in step.
        /// </summary>
        public void SetOutputPeriodMS(Milliseconds periodMS)
        {
            masterTimerOutput.PeriodMS = periodMS;
            scheduler.PeriodMS = periodMS;
        }

        /// <summary>
        /// Combines the two activity flags into one of four values. Light and sound active gives
        /// LightSound, light only gives Light, sound only gives Sound, and neither gives None. The
        /// result is always emitted, even when unchanged.
        /// </summary>
        void UpdateOutputType()
        {
            var outputType = OutputTypes.None;
            if (scheduler.OutputActive.Value)
            {
                if (audioManager.OutputActive.Value)
                {
                    outputType = OutputTypes.LightSound;
                }
                else
                {
                    outputType = OutputTypes.Light;
                }
            }
            else
            {
                if (audioManager.OutputActive.Value)
                {
                    outputType = OutputTypes.Sound;
                }
                else
                {
                    outputType = OutputTypes.None;
                }
            }
            outputTypeSubject.OnNext(outputType);
        }

        bool isRecorderActive;

        public bool IsRecorderActive
        {
            get { return isRecorderActive; }
        }

        bool? isRecorderActiveAndLocal;

        /// <summary>
        /// isLocal is kept only while the recorder is active; inactive stores null.
        /// GetCurrentOperationStatus reads HasValue to report Arming. ProcessReceivedData needs the
        /// value to be true before it forwards live preview. Example: SetRecorderActive(true,
        /// false) stores false, so the status can show Arming but no preview is forwarded.
        /// </summary>
        public void SetRecorderActive(bool isActive, bool isLocal)
        {
            isRecorderActive = isActive;
            if (isActive)
            {
                isRecorderActiveAndLocal = isLocal;
            }
            else
            {
                isRecorderActiveAndLocal = null;
            }
            UpdateCurrentOperationStatus();
        }

        readonly TimelinePlayer timelinePlayer;
        readonly IHighAccuracyTimer masterTimerOutput;

        /// <summary>
        /// Acts only when the timeline carries an internal id. Stopped and Complete end the
        /// Timeline entry in the status and recompute it; every other status is ignored here.
        /// </summary>
        void PlaybackActiveUpdated(int timelineInstanceId, int? internalId, PlayerStatuses v)
        {
            if (internalId.HasValue)
            {
                switch (v)
                {
                    case PlayerStatuses.Stopped:
                    case PlayerStatuses.Complete:
                        operationStatus.EndPlaying(PlayingDataTypes.Timeline, internalId.Value);
                        UpdateCurrentOperationStatus();
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the status stream of each cue player, subscribed at creation. Only Stopped and
        /// Complete matter; they remove the player and release it.
        /// </summary>
        void PlaybackActiveUpdated(ICuePlayer player, PlayerStatuses v)
        {
            switch (v)
            {
                case PlayerStatuses.Stopped:
                case PlayerStatuses.Complete:
                    // Remove the player from the list AFTER all the other status updates apply
                    lock (lockObject)
                    {
                        // Removing it from both collections under the lock means status checks and
                        // id lookups stop seeing a player that has already finished.
                        cuePlayers.Remove(player);
                        directCuePlayers.Remove(player);
                        if (player.InternalCueId.HasValue)
                        {
                            operationStatus.EndPlaying(PlayingDataTypes.Cue, player.InternalCueId.Value);
                        }
                    }
                    // Unload the file and dispose the player off the calling thread.
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        // Exceptions from unloading or disposing are logged here. An unhandled
                        // exception in a thread-pool work item would end the process.
                        try
                        {
                            (player as FilePlayer)?.InternalUnloadFile();
                            player.Dispose();
                        }
                        catch (Exception ex)
                        {
                            log.LogError(ex, "Exception during UnloadFile in FilePlayer: {Message}", ex.Message);
                        }
                    });
                    break;
            }
        }

        /// <summary>
        /// Copies the input into the shared cache, then pushes the cache to every cue player and to
        /// fixturePlayer under lockObject, and finally to outputManager as its blackout masks.
        /// Players created later receive the same cache in GetNewFilePlayer or GetNewStaticPlayer.
        /// </summary>
        public void UpdateCueFadeMasks(IDictionary<int, bool[]> input)
        {
            cueFadeMaskCache.Clear();
            foreach (var item in input)
            {
                cueFadeMaskCache[item.Key] = item.Value;
            }

            lock (lockObject)
            {
                foreach (ICuePlayer cuePlayer in cuePlayers)
                {
                    cuePlayer.SetCueFadeMask(cueFadeMaskCache);
                }
                fixturePlayer.SetCueFadeMask(cueFadeMaskCache);
            }

            outputManager.SetBlackoutMasks(cueFadeMaskCache);
        }

        public void UpdateChannelRules(ChannelRuleSet channelRules)
        {
            scheduler.ChannelRules = channelRules;
        }

        /// <summary>
        /// Recomputes the status, the recorder locality and the fixture flag on the shared
        /// instance, then re-emits it. Nearly every state change in this class ends here.
        /// </summary>
        public void UpdateCurrentOperationStatus()
        {
            operationStatus.Status = GetCurrentOperationStatus();
            operationStatus.RecorderIsLocal = isRecorderActiveAndLocal;
            // The fixture flag is only true while output is playing (Playback, Cue) or Streaming
            // and some fixture is enabled; recording and Idle always show it off.
            operationStatus.PlayingFixture = (operationStatus.Status == OperationStatuses.Playback || operationStatus.Status == OperationStatuses.Streaming)
                && fixturePlayer.HasAnyEnabledFixtures;
            operationStatusSubject.OnNext(operationStatus);
        }

        /// <summary>
        /// Emits only when OperationStatus.UpdateScheduleData returns true. Otherwise subscribers
        /// are not notified for this call.
        /// </summary>
        public void UpdateCurrentOperationStatusScheduleData(IEnumerable<ScheduleData> scheduleData)
        {
            if (operationStatus.UpdateScheduleData(scheduleData))
            {
                operationStatusSubject.OnNext(operationStatus);
            }
        }

        /// <summary>
        /// Checks states in a fixed order of priority: an active cue player, recorder armed or
        /// recording, remote recorder active, live streaming, then Idle or Playback. Example: a
        /// paused cue while the recorder is armed reports Cue, because the cue check comes first.
        /// </summary>
        OperationStatuses GetCurrentOperationStatus()
        {
            lock (lockObject)
            {
                // Started, Looping and Paused all count as a running cue. Stopped or Complete
                // players may still be listed briefly before their removal and are not counted.
                if (cuePlayers.Any(x => x.PlaybackActive.Value == PlayerStatuses.Started ||
                                        x.PlaybackActive.Value == PlayerStatuses.Looping ||
                                        x.PlaybackActive.Value == PlayerStatuses.Paused))
                {
                    return OperationStatuses.Cue;
                }
            }

            if (recordActiveSubject.Value)
            {
                // Armed (waiting for data) until the recorder takes over the output.
                return RecordPipeline?.Processor.DataWriter != null
                    ? OperationStatuses.Recording
                    : OperationStatuses.ArmingRecorder;
            }

            // The recorder is active, but not recording through this engine.
            if (isRecorderActiveAndLocal.HasValue)
            {
                return OperationStatuses.Arming;
            }

            // Both conditions are needed: routing switched on, and the router reporting that it is
            // streaming.
            if (routingEnabled && streamRouter.IsStreaming)
            {
                return OperationStatuses.Streaming;
            }

            // With nothing above active, the scheduler's output flag alone decides between Idle
            // and Playback.
            if (!scheduler.OutputActive.Value)
            {
                return OperationStatuses.Idle;
            }

            return OperationStatuses.Playback;
        }

        /// <summary>
        /// The DMX recorder instance. It pulls from the shared input pipeline while recording,
        /// which the routing mappings may also need. Null when nothing is recording.
        /// </summary>
        public IDmxRecorder DmxRecorder
        {
            // Prefers the record pipeline's stream. With no pipeline, it asks outputManager for
            // the record port type's input stream. It is null only when no record port type is set
            // or no stream resolves.
            get { return RecordPipeline?.Stream ?? (recordPortType.HasValue ? ResolveInputStream(recordPortType.Value) : null); }
        }

        public StreamScheduler StreamScheduler
        {
            get { return scheduler; }
        }

        /// <summary>
        /// The override is written to scheduler.EndOfDataOperation before anything stops, so the
        /// stop uses it. Players stop before the scheduler output.
        /// </summary>
        public void StopAll(EndOfDataOperations? endOfDataOverride = null)
        {
            if (endOfDataOverride.HasValue)
                scheduler.EndOfDataOperation = endOfDataOverride.Value;

            StopAllPlayers();
            scheduler.StopOutput();
        }

        /// <summary>
        /// Reads only outputManager's flag, but a set applies to both the light and audio outputs.
        /// </summary>
        public bool Blackout
        {
            get { return outputManager.Blackout; }
            set
            {
                outputManager.Blackout = value;
                audioManager.Blackout = value;
            }
        }

        /// <summary>
        /// Returns true when output has ended, either already or within timeoutMS. Example: with
        /// the default 5000, output still active after five seconds returns false and logs a
        /// warning.
        /// </summary>
        public bool HaltOutput(int timeoutMS = 5000, bool parkRouting = true)
        {
            // Park live routing so frames that keep arriving from the triggered stream cannot
            // restart the scheduler while the halt waits. The stream stays active, so the
            // operator sees data ready to resume at any time. parkRouting = false waits the
            // routed stream out before returning, for contexts wanting every stream stopped.
            if (parkRouting)
            {
                streamRouter.Park();
                channelOverridePlayer.Park();  
            }
            else if ((routingEnabled && !streamRouter.Parked) || channelOverridePlayer.IsActive)
            {
                // Nothing will be parked, so the halt also ends the routed and override streams.
                StopAll(EndOfDataOperations.StopOutput);
                return true;
            }

            // The subscription is made before StopAll, so an inactive transition cannot be missed.
            // The Value check after StopAll returns at once when output was already off.
            using (var outputInactive = new ManualResetEventSlim(false))
            using (scheduler.OutputActive.Subscribe(active =>
            {
                if (!active) outputInactive.Set();
            }))
            {
                StopAll(EndOfDataOperations.StopOutput);

                var halted = !scheduler.OutputActive.Value || outputInactive.Wait(timeoutMS);
                if (!halted)
                    log.LogWarning("Output did not end within {TimeoutMS} ms after a halt was requested", timeoutMS);

                // Runs whether or not the wait succeeded, so outputManager always learns of the
                // stop.
                outputManager.OutputStopped();

                return halted;
            }
        }

        public StreamRouter StreamRouter
        {
            get { return streamRouter; }
        }

        public bool RoutingEnabled
        {
            get { return routingEnabled; }
        }

        public bool RoutingParked
        {
            get { return streamRouter.Parked; }
        }

        /// <summary>
        /// Logs at Information on the first enable and at Debug when mappings are reapplied while
        /// already enabled. Under inputLock it stores the mappings and syncs, creating a pipeline
        /// for every port type with a non-empty mapping and dropping pipelines that are no longer
        /// needed.
        /// </summary>
        public void StartRouting(IReadOnlyDictionary<StreamPortTypes, IDictionary<int, int>> mappingsByPortType, bool parked = false)
        {
            var normalized = Normalize(mappingsByPortType);
            log.Log(routingEnabled ? LogLevel.Debug : LogLevel.Information,
                "Stream routing enabled with {ProtocolCount} input protocol(s), {MappingCount} universe mapping(s){Parked}",
                normalized.Count, normalized.Sum(x => x.Value.Count), parked ? ", parked" : string.Empty);

            lock (inputLock)
            {
                inputMappings = normalized;
                routingEnabled = true;
                outputManager.RoutingEnabled = true;
                SyncInputPipelines();
            }

            // Park before the router reacts to the first arriving frame, so a parked
            // resume (e.g. reload while a real-time playback is rolling) is already in
            // effect and no DMX ever leaks onto the shared universes in between.
            if (parked)
                streamRouter.Park();
            else
                streamRouter.Resume();

            UpdateCurrentOperationStatus();
        }

        /// <summary>
        /// A no-op when routing is already off. Otherwise the router is cleared and the sync drops
        /// pipelines that are no longer needed, keeping the record port's pipeline while the
        /// recorder is armed.
        /// </summary>
        public void StopRouting()
        {
            if (!routingEnabled)
                return;

            log.LogInformation("Stream routing disabled");

            lock (inputLock)
            {
                routingEnabled = false;
                outputManager.RoutingEnabled = false;
                streamRouter.Clear();
                SyncInputPipelines();
            }

            UpdateCurrentOperationStatus();
        }

        /// <summary>
        /// Applies a new input universe mapping while streaming is active, without a full
        /// stop and restart. Existing pipelines for the same port type keep their trigger
        /// state, so the stream status is not reset.
        /// </summary>
        public void SetInputMapping(IReadOnlyDictionary<StreamPortTypes, IDictionary<int, int>> mappingsByPortType)
        {
            // routingEnabled is left as it is. With routing off the new mappings are only stored,
            // and at most the record port's pipeline can be rebuilt by the sync.
            lock (inputLock)
            {
                inputMappings = Normalize(mappingsByPortType);
                SyncInputPipelines();
            }
        }

        public StreamPortTypes? RecordPortType
        {
            get { return recordPortType; }
            set
            {
                lock (inputLock)
                {
                    // Changed under inputLock and followed by a sync, so RecordPipeline and the
                    // monitor trigger follow the new port type at once.
                    recordPortType = value;
                    SyncInputPipelines();
                }
            }
        }

        /// <summary>
        /// Rebuilds the input pipelines from the current settings. Called after the shared
        /// receivers have been recreated, which discards the pipelines' trigger state.
        /// </summary>
        public void RefreshInputStreams()
        {
            lock (inputLock)
            {
                SyncInputPipelines();
            }
        }

        /// <summary>
        /// Parks even when routing is off. ResumeRouting below only resumes while routing is
        /// enabled.
        /// </summary>
        public void ParkRouting()
        {
            streamRouter.Park();
        }

        public void ResumeRouting()
        {
            if (!routingEnabled)
                return;
            streamRouter.Resume();
        }

        /// <summary>
        /// These override members forward to channelOverridePlayer unchanged. A key passed here is
        /// the one ClearChannelOverride takes to remove that entry.
        /// </summary>
        public void SetChannelOverride(string key, int cosmosId, int channel, byte value, bool ignoreBlackout = false)
        {
            channelOverridePlayer.Set(key, cosmosId, channel, value, ignoreBlackout); 
        }

        public void SetChannelOverride(string key, int cosmosId, int startChannel, IReadOnlyList<byte> values, bool ignoreBlackout = false)
        {
            channelOverridePlayer.Set(key, cosmosId, startChannel, values, ignoreBlackout);
        }

        public bool ClearChannelOverride(string key)
        {
            return channelOverridePlayer.Clear(key);
        }

        public void ClearChannelOverrides()
        {
            channelOverridePlayer.ClearAll();
        }

        public IReadOnlyDictionary<string, ChannelOverride> GetChannelOverrides()
        {
            return channelOverridePlayer.GetOverrides();
        }

        public void ParkChannelOverrides() 
        {
            channelOverridePlayer.Park();
        }

        public void ResumeChannelOverrides() 
        {
            channelOverridePlayer.Resume();
        }

        /// <summary>
        /// Copies the outer map into a new dictionary: null input gives an empty map, and a null
        /// inner map becomes an empty one. The inner dictionaries that are present are stored as
        /// the same references, not copied.
        /// </summary>
        static IReadOnlyDictionary<StreamPortTypes, IDictionary<int, int>> Normalize(
            IReadOnlyDictionary<StreamPortTypes, IDictionary<int, int>> mappingsByPortType)
        {
            var normalized = new Dictionary<StreamPortTypes, IDictionary<int, int>>();
            if (mappingsByPortType != null)
            {
                foreach (var item in mappingsByPortType)
                {
                    normalized[item.Key] = item.Value ?? new Dictionary<int, int>();
                }
            }
            return normalized;
        }

        /// <summary>
        /// Compares two mappings by their key and value pairs, so the order of insertion does not
        /// matter. Example: {1:5, 2:6} equals {2:6, 1:5}, while {1:5} and {1:7} differ. A null
        /// against a non-null mapping compares unequal.
        /// </summary>
        static bool SameMapping(IDictionary<int, int> a, IDictionary<int, int> b)
        {
            if (ReferenceEquals(a, b))
                return true;

            if (a == null || b == null || a.Count != b.Count)
                return false;

            foreach (var pair in a)
            {
                if (!b.TryGetValue(pair.Key, out var value) || value != pair.Value)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Returns an empty mapping for a port type needed only by the recorder, so the pipeline's
        /// processor still gets a non-null mapping.
        /// </summary>
        IDictionary<int, int> MappingFor(StreamPortTypes portType)
        {
            return inputMappings.TryGetValue(portType, out var mapping)
                ? mapping
                : new Dictionary<int, int>();
        }

        IDmxRecorder ResolveInputStream(StreamPortTypes portType)
        {
            return outputManager.GetInputStream(portType);
        }

        /// <summary>
        /// Null when no record port type is set or no pipeline exists for it, for example before
        /// StartPreview while routing is off.
        /// </summary>
        InputPipeline RecordPipeline =>
            recordPortType.HasValue && inputPipelines.TryGetValue(recordPortType.Value, out var pipeline)
                ? pipeline
                : null;

        /// <summary>
        /// Brings <see cref="inputPipelines"/> in line with the current routing and recording
        /// demand. Must be called under <see cref="inputLock"/>.
        /// </summary>
        void SyncInputPipelines()
        {
            // First works out the set of needed port types: each routed type with a non-empty
            // mapping, plus the record port type while recording is armed.
            var needed = new HashSet<StreamPortTypes>();
            if (routingEnabled)
            {
                foreach (var item in inputMappings)
                {
                    if (item.Value.Count > 0)
                        needed.Add(item.Key);
                }
            }
            // While the recorder is armed or recording, its port type needs a pipeline too.
            if (recordActiveSubject.Value && recordPortType.HasValue)
                needed.Add(recordPortType.Value);

            // The keys are copied with ToList because DropInputPipeline removes entries, which
            // would break enumeration over the live key collection.
            foreach (var portType in inputPipelines.Keys.ToList())
            {
                if (!needed.Contains(portType))
                    DropInputPipeline(portType);
            }

            foreach (var portType in needed)
            {
                // When a needed port type has no receiver, any old pipeline for it is dropped
                // rather than left on a stale stream.
                var stream = ResolveInputStream(portType);
                if (stream == null)
                {
                    DropInputPipeline(portType);
                    continue;
                }

                var mapping = MappingFor(portType);
                if (inputPipelines.TryGetValue(portType, out var existing))
                {
                    // The same receiver with an equal mapping keeps its existing pipeline, so the
                    // trigger state on the stream survives the sync.
                    if (ReferenceEquals(existing.Stream, stream) && SameMapping(existing.Mapping, mapping))
                        continue;

                    // While a take is being written, the pipeline is left alone even though its
                    // mapping changed, so the recording is not cut.
                    if (existing.Processor.IsWritingToFile)
                    {
                        log.LogDebug("Input mapping changed during a recording; the {PortType} recording keeps its mapping", portType);
                        continue;
                    }

                    // Rebuild: the receiver or the universe mapping changed.
                    log.LogDebug("The {PortType} input changed, rebuilding its pipeline", portType);
                    DropInputPipeline(portType);
                }

                CreateInputPipeline(portType, stream, mapping);
            }

            // Run after every sync, because pipelines may have been replaced and a new stream
            // would lack the monitor trigger id.
            ApplyMonitorInputTrigger();
        }

        /// <summary>
        /// Builds a processor for the mapping, wires its progress and received data, and starts it
        /// reading the stream. The pipeline is then stored under its port type, replacing any entry
        /// that was there.
        /// </summary>
        void CreateInputPipeline(StreamPortTypes portType, IDmxRecorder stream, IDictionary<int, int> mapping)
        {
            var processor = new OutputProcessor(loggerFactory, mapping);
            processor.Progress.Subscribe(v =>
            {
                // recordPortType is read when each event fires, not when the pipeline is created.
                // Changing the record port therefore redirects progress reports without rebuilding
                // this subscription.
                if (recordPortType != portType)
                    return;

                // No progress is reported until the stream has a receive clock. The error count
                // falls back to 0 when the statistics are unavailable.
                if (stream.ReceiveClockMS.HasValue)
                {
                    var statistics = processor.GetStatistics?.Invoke();
                    recorderProgressSubject.OnNext((stream.ReceiveClockMS.Value, v, statistics?.SequenceErrors ?? 0));
                }
            });
            // Every received frame goes to ProcessReceivedData, which passes it to routing or to
            // live preview.
            processor.ReceivedData.Subscribe(ProcessReceivedData);
            processor.GetStatistics = () => stream.GetInputStatistics();

            // Nothing is written until the processor's DataWriter is set, so creating the
            // pipeline is safe while the recorder is idle.
            processor.StartRecord(stream);

            inputPipelines[portType] = new InputPipeline(portType, stream, processor, mapping);
            log.LogDebug("Input pipeline started for {PortType} with {MappingCount} universe mapping(s)", portType, mapping.Count);
        }

        /// <summary>
        /// Does nothing when no pipeline exists for the type. Otherwise the entry is removed first
        /// and then disposed, which stops the stream's recording and disposes the processor.
        /// </summary>
        void DropInputPipeline(StreamPortTypes portType)
        {
            if (!inputPipelines.Remove(portType, out var pipeline))
                return;

            pipeline.Dispose();
        }

        /// <summary>
        /// Only streams that implement IDmxInputTrigger are touched. The record port's stream gets
        /// monitorInputTriggerId and every other stream gets null.
        /// </summary>
        void ApplyMonitorInputTrigger()
        {
            foreach (var pipeline in inputPipelines.Values)
            {
                if (pipeline.Stream is IDmxInputTrigger trigger)
                    trigger.MonitorInputTriggerId = pipeline.PortType == recordPortType ? monitorInputTriggerId : null;
            }
        }

        /// <summary>
        /// Stops the fixture playback, every cue player under lockObject, all timelines and all
        /// audio players, in that order.
        /// </summary>
        void StopAllPlayers()
        {
            fixturePlayer.StopPlayback();
            lock (lockObject)
            {
                foreach (var cuePlayer in cuePlayers)
                {
                    cuePlayer.StopPlayback();
                }
            }
            timelinePlayer.StopAll();
            audioManager.StopAllPlayers();
        }

        public void StopAllTimelines()
        {
            timelinePlayer.StopAll();
        }

        /// <summary>
        /// AsObservable hides the subject, so callers can subscribe but cannot push values.
        /// </summary>
        public IObservable<(Milliseconds? ReceiveClockMS, long NumFrames, int SequenceErrors)> InputProgress
        {
            get { return recorderProgressSubject.AsObservable(); }
        }

        public IObservable<bool> RecordTrigger
        {
            get
            {
                return recordTriggerSubject.AsObservable();
            }
        }

        public FixturePlayer FixturePlayer
        {
            get
            {
                return fixturePlayer;
            }
        }

        /// <summary>
        /// Resumes whatever should keep producing output: enabled fixtures, enabled routing and the
        /// override player. Example: with no enabled fixtures, routing off and no active override,
        /// nothing is left outputting and StopAll runs.
        /// </summary>
        public void RestartOutput()
        {
            var areOutputting = false;
            if (fixturePlayer.HasAnyEnabledFixtures)
            {
                fixturePlayer.RestartOutput();
                areOutputting = true;
            }

            if (routingEnabled)
            {
                streamRouter.Resume();
                areOutputting = true;
            }

            channelOverridePlayer.Resume();
            if (channelOverridePlayer.IsActive)
            {
                areOutputting = true;
            }

            if (!areOutputting)
                StopAll();

            UpdateCurrentOperationStatus();
        }

        public EndOfDataOperations EndOfDataOperation
        {
            get { return scheduler.DefaultEndOfDataOperation; }
            set { scheduler.DefaultEndOfDataOperation = value; }
        }

        public MergeModes MergeMode
        {
            get { return scheduler.MergeMode; }
            set { scheduler.MergeMode = value; }
        }

        public byte FixtureControlPriority
        {
            // Reads as 100 when the fixture player has no merge priority set.
            get { return fixturePlayer.MergePriority ?? (byte)100; }
            set { fixturePlayer.MergePriority = value; }
        }

        /// <summary>
        /// Drops the input pipelines first, then disposes the timeline, fixture, router and
        /// override players. The scheduler goes last, since every one of them was built on it.
        /// </summary>
        public void Dispose()
        {
            // Stop the receive callbacks before the engine they feed is torn down.
            lock (inputLock)
            {
                foreach (var portType in inputPipelines.Keys.ToList())
                    DropInputPipeline(portType);
            }

            timelinePlayer.Dispose();
            fixturePlayer.Dispose();
            streamRouter.Dispose();
            channelOverridePlayer.Dispose();
            scheduler.Dispose();
            GC.SuppressFinalize(this);
        }

        public void PlayFixture(Action<long, double> getDataAction)
        {
            // Quiesce the cue and timeline engines first: StopAllPlayers() would also stop the
            // fixture playback itself, so the cues are stopped directly instead and the fixture
            // playback is then opened in real-time mode.
            List<ICuePlayer> players;
            lock (lockObject)
            {
                // The list is copied under the lock and the players are stopped outside it.
                // Stopping removes players from cuePlayers, which would change the list during
                // iteration.
                players = cuePlayers.ToList();
            }
            foreach (var player in players)
            {
                player.StopPlayback();
            }
            timelinePlayer.StopAll();

            fixturePlayer.PlayRealtime(getDataAction);
        }

        public IObservableWithValue<OperationStatus> OperationStatus
        {
            get { return operationStatusSubject.AsObservableWithValue(); }
        }

        public IObservableWithValue<bool> RecordActive
        {
            get { return recordActiveSubject.AsObservableWithValue(); }
        }

        public IObservableWithValue<OutputTypes> OutputType
        {
            get { return outputTypeSubject.AsObservableWithValue(); }
        }

        /// <summary>
        /// Stops one existing player so a new one can take the cap (the cap is 32).
        /// Preference: a player that has already ended, then the newest one that is
        /// awaiting its scheduled start or neither started nor paused, then the
        /// oldest. Called under <see cref="lockObject"/>.
        /// </summary>
        void StopPlayerOverCap()
        {
            // Example: with no ended players and the listed players started, paused and awaiting a
            // start, the newest awaiting one is chosen. When every player is started or paused and
            // none is awaiting, First picks the oldest. First cannot hit an empty list, since the
            // caller only runs this when more than 32 players are listed.
            var target = cuePlayers.FirstOrDefault(x =>
                               x.PlaybackActive.Value == PlayerStatuses.Complete ||
                               x.PlaybackActive.Value == PlayerStatuses.Stopped)
                ?? cuePlayers.LastOrDefault(x => x.AwaitingScheduledStart ||
                               (x.PlaybackActive.Value != PlayerStatuses.Started &&
                                x.PlaybackActive.Value != PlayerStatuses.Paused))
                ?? cuePlayers.First();

            log.LogInformation("Over the cue player cap, stopping cuePlayer {PlayerId} ({Status})", target.Id, target.PlaybackActive.Value);
            target.StopPlayback();
        }

        /// <summary>
        /// The new player gets a unique id, the current master dimmer, a status subscription and
        /// the shared fade masks. Only then is it added under the lock. When more than 32 players
        /// are already listed, one is stopped first.
        /// </summary>
        FilePlayer GetNewFilePlayer(int? internalCueId)
        {
            var id = Interlocked.Increment(ref playerId);
            var filePlayer = new FilePlayer(loggerFactory, scheduler, id, internalCueId);
            log.LogDebug("Setting master dimmer to {MasterDimmer:P0} for new FilePlayer {PlayerId}",
                filePlayerDimmer, id);
            filePlayer.MasterDimmer = filePlayerDimmer;
            // This subscription removes and disposes the player once it reports Stopped or
            // Complete.
            filePlayer.PlaybackActive.Subscribe(v => PlaybackActiveUpdated(filePlayer, v));
            filePlayer.SetCueFadeMask(cueFadeMaskCache);
            lock (lockObject)
            {
                if (cuePlayers.Count > 32) // failsafe; no scenario so far wants more than a few in parallel
                    StopPlayerOverCap();
                cuePlayers.Add(filePlayer);
            }
            return filePlayer;
        }

        /// <summary>
        /// Same steps as GetNewFilePlayer, for a player that holds static DMX frames instead of
        /// reading a file.
        /// </summary>
        StaticPlayer GetNewStaticPlayer(int? internalCueId)
        {
            var id = Interlocked.Increment(ref playerId);
            var staticPlayer = new StaticPlayer(loggerFactory, scheduler, id, internalCueId);
            log.LogDebug("Setting master dimmer to {MasterDimmer:P0} for new static cuePlayer {PlayerId}",
                filePlayerDimmer, id);
            staticPlayer.MasterDimmer = filePlayerDimmer;
            staticPlayer.PlaybackActive.Subscribe(v => PlaybackActiveUpdated(staticPlayer, v));
            staticPlayer.SetCueFadeMask(cueFadeMaskCache);
            lock (lockObject)
            {
                if (cuePlayers.Count > 32) // failsafe; no scenario so far wants more than a few in parallel
                    StopPlayerOverCap();
                cuePlayers.Add(staticPlayer);
            }
            return staticPlayer;
        }

        /// <summary>
        /// Sound returns the sound player's values, or Undefined when the player is absent. Cue
        /// returns a position only while the player is Started or Paused. Timeline is delegated.
        /// Every other case gives (null, null, Undefined).
        /// </summary>
        public (Milliseconds? PositionMS, int? SeekId, PlayerStatuses) GetPlayerPositionMS(PlayingDataTypes type, int internalId)
        {
            switch (type)
            {
                case PlayingDataTypes.Sound:
                    {
                        var soundPlayer = audioManager.GetSoundPlayer(internalId);
                        return (soundPlayer?.PositionMS, soundPlayer?.SeekId, soundPlayer?.PlaybackActive.Value ?? PlayerStatuses.Undefined);
                    }

                case PlayingDataTypes.Cue:
                    {
                        var cuePlayer = GetCuePlayer(internalId);
                        if (cuePlayer != null && (cuePlayer.PlaybackActive.Value == PlayerStatuses.Started || cuePlayer.PlaybackActive.Value == PlayerStatuses.Paused))
                        {
                            return (cuePlayer.NonLoopPositionMS, cuePlayer.SeekId, cuePlayer.PlaybackActive.Value);
                        }
                    }
                    break;

                case PlayingDataTypes.Timeline:
                    return timelinePlayer.GetPositionMSFromInternalId(internalId);
            }

            return (null, null, PlayerStatuses.Undefined);
        }

        /// <summary>
        /// Drives the fixture fade dimmer from its current value up to 1.0 on the given fader. With
        /// no fader it jumps to 1.0 at once. Playback is paused while the fade is set up and
        /// resumed afterwards. Returns the linked fader, or null.
        /// </summary>
        ILinkedFader FadeInFixture(IFader fader)
        {
            var v = fixturePlayer.PlayerFadeDimmer;
            fixturePlayer.PausePlayback();

            ILinkedFader linkedFader = null;

            if (fader != null)
            {
                linkedFader = fixturePlayer.AddLinkedFader(fader, "CUE_INTENSITY", p =>
                {
                    fixturePlayer.PlayerFadeDimmer = p;
                }, v, 1.0);
            }
            else
            {
                fixturePlayer.PlayerFadeDimmer = 1.0;
            }
            fixturePlayer.ResumePlayback(Milliseconds.Zero, false);
            return linkedFader;
        }

        /// <summary>
        /// A fade is made only when the duration exceeds Consts.MinimumFadeDuration; a null
        /// duration fails that comparison. When fixtures are enabled and the dimmer is below 1.0,
        /// the fade starts from the current value. Otherwise a plain 0-to-1 fader with no callback
        /// is made, which FadeOutCue still uses to time its linked cue fades.
        /// </summary>
        IFader FadeInFixture(Milliseconds? fadeInDuration)
        {
            var v = fixturePlayer.PlayerFadeDimmer;
            fixturePlayer.PausePlayback();

            IFader fader = null;

            if (fadeInDuration > Consts.MinimumFadeDuration)
            {
                if (v != 1.0 && fixturePlayer.HasAnyEnabledFixtures)
                {
                    fader = fixturePlayer.AddFader("CUE_INTENSITY", null, fadeInDuration.Value, p =>
                    {
                        fixturePlayer.PlayerFadeDimmer = p;
                    }, v, 1.0);
                }
                else
                {
                    fader = fixturePlayer.AddFader("CUE_INTENSITY", null, fadeInDuration.Value, null, 0.0, 1.0);
                }
            }
            else
            {
                fixturePlayer.PlayerFadeDimmer = 1.0;
            }
            fixturePlayer.ResumePlayback(Milliseconds.Zero, false);
            return fader;
        }

                /// <summary>
                /// Returns null while the recorder is active, or when the timeline has zero
                /// duration or no events. Otherwise it loads a new instance, stops the other
                /// instances of the same timeline except the new one, and plays it. The status
                /// entry's key is "TimeL" plus the instance id.
                /// </summary>
                public async Task<int?> PlayTimeline(int internalTimelineId, string code, string name, Timeline timeline, int loop, Milliseconds? startPos = null)
        {
            if (isRecorderActive)
                return null;

            if (timeline.DurationMS == Milliseconds.Zero || timeline.Events.Count == 0)
                return null;

            log.LogInformation("Play timeline {TimelineCode}, internal id {TimelineId}", code, internalTimelineId);
            var timelineInstanceId = await this.timelinePlayer.Load(timeline, startPos, false);
            StopTimeline(internalTimelineId, true, timelineInstanceId);
            var hasPlayed = this.timelinePlayer.Play(timelineInstanceId, loop);
            if (!hasPlayed)
                return null;

            operationStatus.StartPlaying(PlayingDataTypes.Timeline, internalTimelineId, code, name, timeline.DurationMS, timeline.HasLightEvents, timeline.HasSoundEvents, false, $"TimeL{timelineInstanceId}");
            UpdateCurrentOperationStatus();
            return timelineInstanceId;
        }

        /// <summary>
        /// Loads a timeline without starting it, so that <see cref="PlayArmedTimeline"/> can
        /// start it later. Returns the instance id.
        /// </summary>
        public async Task<int?> ArmTimeline(int internalTimelineId, string code, string name, Timeline timeline, Milliseconds? startPos = null)
        {
            if (isRecorderActive)
                return null;

            if (timeline.DurationMS == Milliseconds.Zero || timeline.Events.Count == 0)
                return null;

            log.LogInformation("Arm timeline {TimelineCode}, internal id {TimelineId} at {StartPosMS:N0} ms", code, internalTimelineId, (startPos ?? Milliseconds.Zero).InternalValue);
            return await timelinePlayer.Load(timeline, startPos ?? Milliseconds.Zero, true);
        }

        /// <summary>
        /// Fires an armed timeline: displaces any live run of the same timeline, then starts
        /// the run on the armed instance. Returns false if the instance has expired.
        /// </summary>
        public bool PlayArmedTimeline(int instanceId, int internalTimelineId, string code, string name, Timeline timeline, int loop)
        {
            StopTimeline(internalTimelineId, true, instanceId);

            if (!timelinePlayer.Play(instanceId, loop))
                return false;

            operationStatus.StartPlaying(PlayingDataTypes.Timeline, internalTimelineId, code, name, timeline.DurationMS, timeline.HasLightEvents, timeline.HasSoundEvents, false, $"TimeL{instanceId}");
            UpdateCurrentOperationStatus();
            return true;
        }

        /// <summary>
        /// Discards an armed timeline that will not be played.
        /// </summary>
        public void DiscardArmedTimeline(int instanceId)
        {
            timelinePlayer.StopInstance(instanceId, true);
        }

        /// <summary>
        /// Capture cues open the file through FileFormatProber, build an index file when none
        /// exists yet, then load it into a new FilePlayer. DmxSnapshot cues read JSON frames into a
        /// new StaticPlayer. Any other cue type throws NotImplementedException. The player joins
        /// cuePlayers in both supported branches, before its data is loaded.
        /// </summary>
        public async Task<ICuePlayer> LoadPlayer(string fullCueFilename, Milliseconds? filePeriodMS, Milliseconds? maxDurationMS, int? internalCueId,
            CueTypes cueType, bool bounce = false, int channelOffset = 0, Milliseconds? inPoint = null, Milliseconds? outPoint = null)
        {
            if (cueType == CueTypes.Capture)
            {
                var filename = fullCueFilename;
                var reader = FileFormatProber.ProbeAndOpenFile(filename);
                if (reader == null)
                    throw new ArgumentException("Unknown file format");

                var inputReader = new InputReader(loggerFactory.CreateLogger<InputReader>(), reader, inPoint, outPoint, 40, false);
                var indexFilename = IndexBuilder.GetIndexFilename(fullCueFilename);

                if (!File.Exists(indexFilename))
                {
                    log.LogInformation("Build index");

                    inputReader.Rewind();
                    var context = new ProcessorContext()
                    {
                        Log = log,
                        SourceFilename = fullCueFilename,
                    };
                    var processor = new BuildIndex();
                    await processor.Execute(context, inputReader);
                }

                // A failure to open the index is logged and loading continues; the index step is
                // not required to get a player.
                try
                {
                    inputReader.SetIndexFile(indexFilename);
                }
                catch (Exception ex)
                {
                    log.LogError(ex, "Failed to open index: {Message}", ex.Message);
                }
                // The file period defaults to 25 ms when none is given.
                inputReader.SetFileDetails(filePeriodMS ?? Milliseconds.FromMS(25));
                var filePlayer = GetNewFilePlayer(internalCueId);
                // Bounce doubles the play duration, and maxDurationMS then caps it. Example: a
                // 10000 ms play with bounce gives 20000, and a cap of 15000 brings it to 15000.
                var totalDurationMS = inputReader.PlayDurationMS + (bounce ? inputReader.PlayDurationMS : Milliseconds.Zero);
                if (maxDurationMS.HasValue && totalDurationMS > maxDurationMS.Value)
                    totalDurationMS = maxDurationMS.Value;
                filePlayer.LoadFile(inputReader, filePeriodMS, totalDurationMS, channelOffset);
                return filePlayer;
            }
            else if (cueType == CueTypes.DmxSnapshot)
            {
                var staticPlayer = GetNewStaticPlayer(internalCueId);
                var jsonData = File.ReadAllText(fullCueFilename);
                // Expects a JSON object keyed by integer id, with one byte array per key. Each
                // entry becomes background DMX on the static player, shifted by the channel
                // offset.
                var dmxDatas = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<int, byte[]>>(jsonData);
                if (dmxDatas != null)
                {
                    foreach (var item in dmxDatas)
                    {
                        staticPlayer.SetBackgroundDmx(item.Key, item.Value, channelOffset, maxDurationMS);
                    }
                }
                return staticPlayer;
            }
            else
            {
                throw new NotImplementedException();
            }                
        }

        /// <summary>
        /// Returns null while the recorder is active unless the caller allows it, and throws when
        /// internalCueId is missing. Otherwise it loads the player, applies zone, layer, priority
        /// and dimmers, and sets up the fade-in. It then stops or fades out conflicting players,
        /// starts playback and records the cue in the status.
        /// </summary>
        public async Task<ICuePlayer> PlayCue(string fullCueFilename, Milliseconds? filePeriodMS, Milliseconds? fileDurationMS, int loop, int? internalCueId,
            string code, string name, CueTypes cueType, bool cueHasSound, double dimmer, Milliseconds? fadeInDuration = null, Milliseconds? fadeOutDuration = null,
            bool bounce = false, int channelOffset = 0, int playbackLayer = 0, ISyncItem syncItem = null,
            Milliseconds? inPoint = null, Milliseconds? outPoint = null, Milliseconds? startPos = null,
            int? zoneId = null, byte? priorityOverride = null, IReadOnlySet<int> expectedCosmosIds = null, bool allowWhileRecorderActive = false, double? faderLevel = null)
        {
            // Armed, recording or output halted: the recorder owns the output or has the input, so
            // the preview cue is ignored. allowWhileRecorderActive lets in-session cues through.
            if (isRecorderActive && !allowWhileRecorderActive)
                return null;

            if (!internalCueId.HasValue)
                throw new ArgumentNullException(nameof(internalCueId));

            if (fileDurationMS == Milliseconds.Zero)
                fileDurationMS = null;

            log.LogInformation("Play cue {Code}, internal id {CueId} with channel offset {ChannelOffset}", code, internalCueId, channelOffset);
            // Passes no max duration, so a capture cue plays its full, possibly bounced, length.
            var cuePlayer = await LoadPlayer(fullCueFilename, filePeriodMS, null, internalCueId, cueType, bounce, channelOffset, inPoint, outPoint);

            lock (lockObject)
            {
                // Marks the player as directly played, so the fader-level and StopDirectCue
                // methods can reach it.
                directCuePlayers.Add(cuePlayer);
            }

            cuePlayer.ZoneId = zoneId;
            cuePlayer.PlaybackLayer = playbackLayer;
            cuePlayer.PriorityOverride = priorityOverride;
            cuePlayer.ControllerDimmer2 = dimmer;
            // Clamped to the 0..1 range. Example: 1.4 becomes 1.0, and a null level counts as 1.0.
            // The same value goes to the sync item's sound fader.
            var cueFaderLevel = Math.Clamp(faderLevel ?? 1.0, 0.0, 1.0);
            cuePlayer.ControllerDimmer = cueFaderLevel;
            if (syncItem is ISoundPlayer cueSoundPlayer)
                cueSoundPlayer.FaderLevel = cueFaderLevel;

            if (cuePlayer is FilePlayer fp && expectedCosmosIds != null)
                fp.ExpectedCosmosIds = expectedCosmosIds;

            log.LogDebug("Setting internal cue {CueId}", internalCueId);

            IFader faderIn = null;
            // With a real fade-in, the sync item starts silent and fades to full through the
            // fader's callback. The fixture dimmer is linked to fade from its current value to 0,
            // and the fixture is paused at the end. Without one, the sync item starts at full and
            // the fixture pauses at once.
            if (fadeInDuration.HasValue && fadeInDuration.Value > Consts.MinimumFadeDuration)
            {
                syncItem?.SetInitialDimmer(0.0);
                faderIn = cuePlayer.AddFadeInDimmer(null, fadeInDuration.Value, () =>
                {
                    syncItem?.FadeTo(fadeInDuration.Value, 1.0);     
                });

                if (fixturePlayer.HasAnyEnabledFixtures)
                {
                    fixturePlayer.AddLinkedFader(faderIn, "CUE_INTENSITY", p =>
                    {
                        fixturePlayer.PlayerFadeDimmer = p;
                    }, fixturePlayer.PlayerFadeDimmer, 0.0, null, () =>
                    {
                        fixturePlayer.PausePlayback();
                    });
                }
            }
            else
            {
                syncItem?.SetInitialDimmer(1.0);
                fixturePlayer.PausePlayback();
            }

            // Runs after the fade-in exists, so conflicting players can be linked to the same
            // fader and fade out while this cue fades in.
            StopConflictingPlayers(cuePlayer, faderIn, fadeInDuration);

            cuePlayer.SyncItem = syncItem;
            // Re-emits the current status so subscribers see it after the cue's wiring is
            // complete; before the start, so a stale status never overwrites the player's own.
            cuePlayer.PlaybackActive.OnNextCurrent();

            if (cuePlayer is FilePlayer cuePlayerFp)
            {
                // When the file cue later fades out, the fixture playback fades back in on that
                // same fader.
                cuePlayerFp.SetFadeOut(fadeOutDuration, (fader) =>
                {
                    FadeInFixture(fader);
                });
                cuePlayerFp.RestartPlayback(true, bounce, loop, default(Milliseconds), startPos)?.Set();
            }
            else if (cuePlayer is StaticPlayer cuePlayerSp)
            {
                cuePlayerSp.ResumePlayback(true);
            }
            // Recorded after the start, with the player's id as the entry key. The light flag is
            // always true; cueHasSound supplies the sound flag.
            operationStatus.StartPlaying(PlayingDataTypes.Cue, internalCueId.Value, code, name, cuePlayer.DurationMS, true, cueHasSound, false, cuePlayer.Id);
            return cuePlayer;
        }

        /// <summary>
        /// True for players a conflicting new cue may stop or fade out: started or paused,
        /// and not awaiting a scheduled start.
        /// </summary>
        internal static bool IsExcludable(ICuePlayer player)
        {
            if (player.PlaybackActive.Value != PlayerStatuses.Started &&
                player.PlaybackActive.Value != PlayerStatuses.Paused)
                return false;

            return !player.AwaitingScheduledStart;
        }

        /// <summary>
        /// Stops, or fades out along with <paramref name="faderIn"/>, the other cue players on
        /// the same channel offset, zone and playback layer as <paramref name="newPlayer"/>.
        /// </summary>
        public void StopConflictingPlayers(ICuePlayer newPlayer, IFader faderIn, Milliseconds? fadeDuration)
        {
            // Matches players with the same channel offset, zone and playback layer, skipping the
            // new player itself. IsExcludable then lets only started or paused players through
            // that are not waiting for a scheduled start.
            lock (lockObject)
            {
                foreach (var player in cuePlayers.Where(x =>
                    x != newPlayer &&
                    x != null &&
                    x.ChannelOffset == newPlayer.ChannelOffset &&
                    x.ZoneId == newPlayer.ZoneId &&
                    x.PlaybackLayer == newPlayer.PlaybackLayer))
                {
                    if (!IsExcludable(player))
                        continue;

                    // With a fade-in, each conflicting player's fade dimmer is linked from its
                    // current value to 0. The first callback fades the player's sync item out and
                    // the second stops the player. Without a fade-in the player stops at once.
                    if (faderIn != null && fadeDuration.HasValue)
                    {
                        player.AddLinkedFader(faderIn, "CUE_INTENSITY", p =>
                        {
                            player.ControllerFadeDimmer = p;
                        }, player.ControllerFadeDimmer, 0.0, () =>
                        {
                            player.SyncItem?.FadeOut(fadeDuration.Value);
                        }, () =>
                        {
                            player.StopPlayback();
                        });
                    }
                    else
                    {
                        player.StopPlayback();
                    }
                }
            }
        }

        /// <summary>
        /// Both preset updates re-emit the status unconditionally, unlike the schedule-data update.
        /// </summary>
        public void UpdateActiveTempPresetCodes(IReadOnlyList<string> codes)
        {
            operationStatus.UpdateActiveTempPresetCodes(codes);
            operationStatusSubject.OnNext(operationStatus);
        }

        public void UpdateActiveAmbientPresetCodes(IReadOnlyList<string> codes)
        {
            operationStatus.UpdateActiveAmbientPresetCodes(codes);
            operationStatusSubject.OnNext(operationStatus);
        }

        /// <summary>
        /// Directory for the recorder's staging file, which can reach gigabytes. Null/empty falls
        /// back to the OS temp dir. Should sit on a drive with room for the whole take.
        /// </summary>
        public string RecorderTempFolder { get; set; }


        /// <summary>
        /// When true, a recording is saved in its compressed (.cap.zst) form.
        /// </summary>
        public Func<bool> RecorderSaveKeepsCompressed { get; set; }

        /// <summary>
        /// Bytes a recording still needs to write out when it is saved, or 0 when none
        /// are outstanding.
        /// </summary>
        public long GetPendingRecordingMaterializeBytes()
        {
            // Only a PCapFileWriter reports pending bytes; any other writer, or no writer, gives
            // 0.
            var writer = RecordPipeline?.Processor.DataWriter as PCapFileWriter;
            if (writer == null)
                return 0;

            // A compressed save uses the staged file as it is.
            if (RecorderSaveKeepsCompressed?.Invoke() ?? false)
                return 0;

            return writer.PendingMaterializeBytes;
        }

        /// <summary>
        /// The recording's uncompressed size in bytes, or null when nothing is recording
        /// through a cap writer.
        /// </summary>
        public long? GetRecordingUncompressedBytes()
        {
            return (RecordPipeline?.Processor.DataWriter as PCapFileWriter)?.UncompressedBytes;
        }

        /// <summary>
        /// Free space on the volume the in-progress recording will be written to — the same
        /// resolution CreateDataWriter uses for the temp file — or null when it cannot be read.
        /// </summary>
        public long? GetRecordingLocationFreeSpace()
        {
            // Resolves the folder the same way CreateDataWriter does. CreateDirectory may create
            // the folder as a side effect. Any failure, such as a bad path or an unreadable drive,
            // returns null.
            try
            {
                var folder = !string.IsNullOrEmpty(RecorderTempFolder) ? RecorderTempFolder : Path.GetTempPath();
                Directory.CreateDirectory(folder);
                return new DriveInfo(folder).AvailableFreeSpace;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Builds the writer for the recording's staging file, in <see cref="RecorderTempFolder"/>
        /// when one is set, otherwise in a new temp file.
        /// </summary>
        public IFileWriter CreateDataWriter(FileOutputOptions fileOutputOption, Guid acnSourceId, string acnSourceName)
        {
            // The configured folder gets a unique name built from a GUID in "N" form. The fallback
            // uses Path.GetTempFileName, which creates an empty file with a .tmp extension. Either
            // path is stored for FinishRecord.
            if (!string.IsNullOrEmpty(RecorderTempFolder))
            {
                Directory.CreateDirectory(RecorderTempFolder);
                tempRecorderFilename = Path.Combine(RecorderTempFolder, $"recording-{Guid.NewGuid():N}.cap.zst");
            }
            else
            {
                // No folder configured — fall back to the OS default temp dir.
                tempRecorderFilename = Path.GetTempFileName();
            }
            return OutputProcessor.CreateDataWriter(
                fileOutputOption, tempRecorderFilename, acnSourceId, acnSourceName, true);
        }

        /// <summary>
        /// Starts (or restarts, clearing the previous take) recording frames arriving on the
        /// recorder's input stream from this point.
        /// </summary>
        public void RecordFromPreview(FileOutputOptions fileOutputOption, Guid acnSourceId, string acnSourceName)
        {
            // A no-op without a record pipeline, for example when StartPreview found no stream.
            var pipeline = RecordPipeline;
            if (pipeline == null)
                return;

            // Restart the input clock for the new take.
            pipeline.Stream.ResetClockOffset();

            // Once the writer is attached the status computes as Recording. The processor counters
            // restart, so the frame count begins at zero for this take.
            pipeline.Processor.DataWriter = CreateDataWriter(fileOutputOption, acnSourceId, acnSourceName);
            pipeline.Processor.ResetCounters();
            operationStatus.Status = GetCurrentOperationStatus();
            operationStatusSubject.OnNext(operationStatus);
            recorderProgressSubject.OnNext((null, 0, 0));
        }

        public IDictionary<int, byte[]> GetSnapshotData(IDictionary<int, IOutputProcessor.UniverseInfo> data)
        {
            // Needs a record pipeline; without one RecordPipeline is null and this call throws.
            return RecordPipeline.Processor.GetSnapshotData(data);
        }

        public bool HasRecordedData
        {
            get { return hasRecordedData; }
        }

        /// <summary>
        /// Null whenever there is no record pipeline.
        /// </summary>
        public OutputProcessor OutputProcessor => RecordPipeline?.Processor;

        public void StopRecord()
        {
            // Detach the destination writer first: the OutputProcessor stops framing on its
            // next frame, so the writer is closed afterwards without racing the record path.
            lock (inputLock)
            {
                var pipeline = RecordPipeline;
                if (pipeline != null)
                    pipeline.Processor.DataWriter = null;
            }

            // Cleared before the resync, so the record port no longer counts as needed and its
            // pipeline is dropped unless routing still maps it.
            recordActiveSubject.OnNext(false);

            lock (inputLock)
            {
                // Un-recorded routed protocols still need their pipelines.
                SyncInputPipelines();
            }
        }

        /// <summary>
        /// Returns the staged file path and the receive-clock duration when the take holds data.
        /// tempFilename stays null when there is no record pipeline or the file is too small.
        /// </summary>
        public void FinishRecord(out string tempFilename, out Milliseconds? durationMS)
        {
            tempFilename = null;

            InputPipeline pipeline;
            lock (inputLock)
            {
                pipeline = RecordPipeline;
                // The duration is read before the writer is detached, from the stream's receive
                // clock.
                durationMS = pipeline?.Stream.ReceiveClockMS;

                // Detach the writer; the pipelines are synced again below.
                if (pipeline != null)
                    pipeline.Processor.DataWriter = null;
            }

            if (pipeline == null)
            {
                lock (inputLock)
                {
                    SyncInputPipelines();
                }
                return;
            }

            try
            {
                if (tempRecorderFilename != null)
                {
                    // A file under 100 bytes holds no recorded data.
                    var fileInfo = new FileInfo(tempRecorderFilename);
                    // Example: a 60-byte staged file is deleted, hasRecordedData becomes false and
                    // tempFilename stays null. The finally block still runs on that return.
                    if (fileInfo.Length < 100)
                    {
                        try { File.Delete(tempRecorderFilename); } catch { }
                        hasRecordedData = false;
                        return;
                    }
                }

                hasRecordedData = true;
                tempFilename = tempRecorderFilename;
            }
            finally
            {
                // Runs on every exit from the try, so recording is always disarmed and the
                // pipelines resynced.
                recordActiveSubject.OnNext(false);
                lock (inputLock)
                {
                    // Un-recorded routed protocols still need their pipelines.
                    SyncInputPipelines();
                }
            }
        }

        public void TriggerRecorder(bool value)
        {
            recordTriggerSubject.OnNext(value);
        }

        /// <summary>
        /// Needs a record port type and a resolvable recorder stream. The monitor id is stored and
        /// recording armed before the sync, so the sync includes the record port and applies the
        /// trigger id to it.
        /// </summary>
        public void StartPreview(IReadOnlyDictionary<StreamPortTypes, IDictionary<int, int>> mappingsByPortType, int? monitorInputTriggerId)
        {
            if (recordPortType.HasValue == false || DmxRecorder == null)
                return;

            this.monitorInputTriggerId = monitorInputTriggerId;
            hasRecordedData = false;
            recordActiveSubject.OnNext(true);

            lock (inputLock)
            {
                inputMappings = Normalize(mappingsByPortType);

                // Without routing, the record pipeline is rebuilt from scratch for the preview.
                if (!routingEnabled)
                    DropInputPipeline(recordPortType.Value);
                SyncInputPipelines();

                var pipeline = RecordPipeline;
                if (pipeline == null)
                    return;

                pipeline.Processor.ResetCounters();
            }
        }

        /// <summary>
        /// Routing takes every frame while it is enabled. Otherwise frames are mirrored only when
        /// LivePreview is on and the recorder is both active and local.
        /// </summary>
        void ProcessReceivedData(RawDmxData input)
        {
            if (routingEnabled)
            {
                streamRouter.OnFrame(input);
                return;
            }

            if (LivePreview && isRecorderActiveAndLocal.GetValueOrDefault())
                ForwardLivePreview(input);
        }

        void ForwardLivePreview(RawDmxData input)
        {
            // Live preview: mirror the received frame to the outputs, except to the
            // universe it was received on.
            if (input.DataOwner == null)
            {
                // A frame with no data owner sends only a sync, to every port type other than the
                // one it came from.
                outputManager.SendSync(scheduler.MasterClockMS, pt => input.PortType != pt);
                return;
            }

            // Example: a frame received on universe 3 of port type X goes to every output except
            // universe 3 of X.
            outputManager.SendDmx(scheduler.MasterClockMS, input.CosmosId, input.DataOwner.Memory, input.Priority,
                (pt, oid) => input.PortType != pt || input.UniverseId != oid, null);
        }

        // When true, frames received while the recorder is active and local are forwarded
        // to the outputs.
        public bool LivePreview { get; set; }

        // Fades out all cue players, or only onlyPlayer when it is set, while the fixture
        // playback fades back in.
        public void FadeOutCue(Milliseconds? fadeOutDuration, IPlayer onlyPlayer = null)
        {
            lock (lockObject)
            {
                // Returns early when no players exist, or when onlyPlayer is not one of them.
                if (cuePlayers.Count == 0)
                    return;

                if (onlyPlayer != null && !cuePlayers.Contains<IPlayer>(onlyPlayer))
                    return;
            }

            var fader = FadeInFixture(fadeOutDuration);
            // The fader is non-null only when fadeOutDuration had a value above the minimum, so
            // the Value read in the callback always has one. Each matching player's pending
            // fade-out is cleared and replaced by a link to this fader.
            if (fader != null)
            {
                lock (lockObject)
                {
                    foreach (var player in cuePlayers)
                    {
                        if (onlyPlayer != null && player != onlyPlayer)
                            continue;

                        (player as FilePlayer)?.ClearFadeOut();

                        player.AddLinkedFader(fader, "CUE_INTENSITY", p =>
                        {
                            player.ControllerFadeDimmer = p;
                        }, player.ControllerFadeDimmer, 0.0, () =>
                        {
                            player.SyncItem?.FadeOut(fadeOutDuration.Value);
                        }, () =>
                        {
                            (player as FilePlayer)?.EndPlaybackEarly();
                            (player as StaticPlayer)?.StopPlayback();
                        });
                    }
                }
                return;
            }

            // Without a fader, onlyPlayer stops at once. Otherwise StopFilePlayer(true) stops
            // every cue player and all timelines.
            if (onlyPlayer != null)
            {
                onlyPlayer.StopPlayback();
            }
            else
            {
                StopFilePlayer(true);
            }
        }

        public double FilePlayerMasterDimmer
        {
            get
            {
                return filePlayerDimmer;
            }
            set
            {
                // Stored first, so players created after this call also pick up the new value.
                filePlayerDimmer = value;
                lock (lockObject)
                {
                    foreach (var player in cuePlayers)
                    {
                        player.MasterDimmer = value;
                    }
                }
            }
        }

        public double FixturePlayerMasterDimmer
        {
            get
            {
                return fixturePlayer.MasterDimmer;
            }
            set
            {
                fixturePlayer.MasterDimmer = value;
            }
        }

        public void StopFilePlayer(bool forceSendBlackout, int? cueId = null)
        {
            List<ICuePlayer> cuePlayers2;
            lock (lockObject)
            {
                // Without fixtures to take over, a forced stop adds a blackout to the end-of-data
                // action: RepeatLast becomes Blackout and StopOutput becomes BlackoutAndStop.
                if (forceSendBlackout && !fixturePlayer.HasAnyEnabledFixtures)
                {
                    // Any other default end-of-data operation is left unchanged.
                    switch (scheduler.DefaultEndOfDataOperation)
                    {
                        case EndOfDataOperations.RepeatLast:
                            scheduler.EndOfDataOperation = EndOfDataOperations.Blackout;
                            break;

                        case EndOfDataOperations.StopOutput:
                            scheduler.EndOfDataOperation = EndOfDataOperations.BlackoutAndStop;
                            break;
                    }
                }

                // Snapshot the matching players: stopping a player removes it from cuePlayers.
                cuePlayers2 = cuePlayers.Where(player => !cueId.HasValue || player.InternalCueId == cueId).ToList();
            }

            // Stops outside the lock, from the snapshot. Timelines stop in every case, even when
            // only one cue id was given.
            foreach (var cuePlayer in cuePlayers2)
            {
                cuePlayer.StopPlayback();
            }
            timelinePlayer.StopAll();

            // Bring the fixture playback back when all cues were stopped.
            if (!cueId.HasValue && fixturePlayer.HasAnyEnabledFixtures)
            {
                fixturePlayer.ControllerFadeDimmer = 1.0;
                fixturePlayer.ResumePlayback(Milliseconds.Zero, true);
            }
        }

        public void SetBackgroundDmx(int cosmosId, byte[] dmxData)
        {
            fixturePlayer.SetBackgroundDmx(cosmosId, dmxData);
        }

        public bool IsCuePlaying(int internalCueId, int channelOffset, int? zoneId, int playbackLayer)
        {
            lock (lockObject)
            {
                // Matches players in any status, including one that has stopped but not yet been
                // removed.
                return cuePlayers.Any(x => x.InternalCueId == internalCueId && x.ChannelOffset == channelOffset && x.ZoneId == zoneId && x.PlaybackLayer == playbackLayer);
            }
        }

        public void GetCuePlayData(int internalCueId, int channelOffset, int? zoneId, int playbackLayer, out bool isActive, out bool isPaused)
        {
            lock (lockObject)
            {
                // Reports the first match, and paused only when that player's status is Paused.
                var player = cuePlayers.FirstOrDefault(x => x.InternalCueId == internalCueId && x.ChannelOffset == channelOffset && x.ZoneId == zoneId && x.PlaybackLayer == playbackLayer);
                if (player != null)
                {
                    isActive = true;
                    isPaused = player.PlaybackActive.Value == PlayerStatuses.Paused;
                }
                else
                {
                    isActive = false;
                    isPaused = false;
                }
            }
        }

        ICuePlayer GetCuePlayer(int internalId)
        {
            lock (lockObject)
            {
                // Returns the oldest match when several players share the cue id.
                return cuePlayers.FirstOrDefault(x => x.InternalCueId == internalId);
            }
        }

        public (bool success, int? seekId) JumpToPosition(PlayingDataTypes type, int internalId, Milliseconds positionMS, bool pause = false)
        {
            log.LogDebug("Jump to position {PosMS:N0} ms for {Type} with id {IntId}, pause {Pause}", positionMS.InternalValue, type, internalId, pause);
            int? seekId = null;
            // Only Cue and Sound can jump; any other type returns false with no seek id.
            switch (type)
            {
                case PlayingDataTypes.Cue:
                    {
                        var cuePlayer = GetCuePlayer(internalId);
                        if (cuePlayer != null)
                        {
                            cuePlayer.JumpToPosition(positionMS);
                            seekId = cuePlayer.SeekId;
                            return (true, seekId);
                        }
                    }
                    break;

                case PlayingDataTypes.Sound:
                    {
                        var soundPlayer = audioManager.GetSoundPlayer(internalId);
                        if (soundPlayer != null)
                        {
                            soundPlayer.JumpToPosition(positionMS);
                            seekId = soundPlayer.SeekId;
                            return (true, seekId);
                        }
                    }
                    break;
            }
            return (false, seekId);
        }

        public bool Pause(PlayingDataTypes type, int internalId)
        {
            try
            {
                // The finally block recomputes the status on every return. The Timeline case falls
                // through to return false whatever PauseByTimelineId did.
                switch (type)
                {
                    case PlayingDataTypes.Sound:
                        {
                            var soundPlayer = audioManager.GetSoundPlayer(internalId);
                            if (soundPlayer != null)
                            {
                                soundPlayer.Pause();
                                return true;
                            }
                        }
                        break;

                    case PlayingDataTypes.Cue:
                        {
                            var cuePlayer = GetCuePlayer(internalId);
                            if (cuePlayer != null)
                            {
                                cuePlayer.Pause();
                                return true;
                            }
                        }
                        break;

                    case PlayingDataTypes.Timeline:
                        timelinePlayer.PauseByTimelineId(internalId);
                        log.LogDebug("Pause completed for internal id {TimelineId}", internalId);
                        break;
                }
            }
            finally
            {
                UpdateCurrentOperationStatus();
            }
            return false;
        }

        public bool Resume(PlayingDataTypes type, int internalId)
        {
            // As in Pause, the status is recomputed in finally; here the Timeline case returns the
            // timeline player's result.
            try
            {
                switch (type)
                {
                    case PlayingDataTypes.Sound:
                        {
                            var soundPlayer = audioManager.GetSoundPlayer(internalId);
                            if (soundPlayer != null)
                            {
                                soundPlayer.Resume();
                                return true;
                            }
                        }
                        break;

                    case PlayingDataTypes.Cue:
                        {
                            var cuePlayer = GetCuePlayer(internalId);
                            if (cuePlayer != null)
                            {
                                cuePlayer.Resume();
                                return true;
                            }
                        }
                        break;

                    case PlayingDataTypes.Timeline:
                        return timelinePlayer.ResumeByTimelineId(internalId);
                }
            }
            finally
            {
                UpdateCurrentOperationStatus();
            }
            return false;
        }

        /// <summary>Holds a running timeline at its current position until released (see TimelinePlayer.PauseByTimelineId).</summary>
        public bool HoldTimeline(int internalId)
        {
            try
            {
                return timelinePlayer.PauseByTimelineId(internalId, PauseModes.Sustained);
            }
            finally
            {
                UpdateCurrentOperationStatus();
            }
        }

        /// <summary>Releases a hold, passing the optional sustain fade-out and waitForSustained on to the timeline player.</summary>
        public bool ReleaseTimelineHold(int internalId, Milliseconds? sustainFadeOut = null, bool waitForSustained = false)
        {
            try
            {
                return timelinePlayer.ResumeByTimelineId(internalId, sustainFadeOut, waitForSustained);
            }
            finally
            {
                UpdateCurrentOperationStatus();
            }
        }

        /// <summary>True when the timeline has a live instance currently held by HoldTimeline.</summary>
        public bool IsTimelineHolding(int internalId)
        {
            // Reads the status element of the position tuple for the timeline's internal id.
            return timelinePlayer.GetPositionMSFromInternalId(internalId).Item3 == PlayerStatuses.Held;
        }

        public IObservable<(int timelineInstanceId, int? internalId, PlayerStatuses status)> TimelinePlaybackActive
        {
            get { return timelinePlayer.PlaybackActive; }
        }

        public IObservable<(Milliseconds positionMS, TriggerDataOperations data, object value)> GetTimelineDataOperator(int timelineInstanceId)
        {
            return timelinePlayer.GetDataOperator(timelineInstanceId);
        }

        public bool Stop(PlayingDataTypes type, int internalId)
        {
            // Sound and Cue stop the first matching player. Timeline stops by id, with
            // internalStop passed as false.
            switch (type)
            {
                case PlayingDataTypes.Sound:
                    {
                        var soundPlayer = audioManager.GetSoundPlayer(internalId);
                        if (soundPlayer != null)
                        {
                            soundPlayer.StopPlayback();
                            return true;
                        }
                    }
                    break;

                case PlayingDataTypes.Cue:
                    {
                        var cuePlayer = GetCuePlayer(internalId);
                        if (cuePlayer != null)
                        {
                            cuePlayer.StopPlayback();
                            return true;
                        }
                    }
                    break;

                case PlayingDataTypes.Timeline:
                    return timelinePlayer.StopByTimelineId(internalId, false);
            }
            return false;
        }

        public void SetDigitalOutput(byte port, bool value)
        {
            outputManager.SetDigitalOutput(port, value);
        }

        public void UpdateCueDimmer(int cueId, double dimmer)
        {
            // Only the first matching player gets the dimmer, whereas SetCueFaderLevel reaches
            // every direct instance.
            var player = GetCuePlayer(cueId);
            if (player != null)
            {
                player.ControllerDimmer2 = dimmer;
            }
        }

        // The operator's fader level for a cue: linear 0..1, mirrored to the player's
        // ControllerDimmer and, for sound cues, into the audio fader level. Targets every
        // directly played instance of the cue that has not stopped or completed.
        public void SetCueFaderLevel(int cueId, double level)
        {
            level = Math.Clamp(level, 0.0, 1.0);
            foreach (var cuePlayer in GetPlayingCuePlayers(cueId))
            {
                // The cast gives access to ControllerDimmer and SyncItem, which are set here
                // through the IPlayer type.
                var player = (IPlayer)cuePlayer;
                player.ControllerDimmer = level;
                if (player.SyncItem is ISoundPlayer soundPlayer)
                    soundPlayer.FaderLevel = level;
            }
        }

        // The cue's current fader level (already clamped on write), or null when the cue
        // is not playing. Several instances share the cue's control, so the first is read.
        public double? GetCueFaderLevel(int cueId)
        {
            return GetPlayingCuePlayers(cueId).FirstOrDefault()?.ControllerDimmer;
        }

        // Stops the players that PlayCue started for this cue.
        public void StopDirectCue(int cueId)
        {
            foreach (var cuePlayer in GetPlayingCuePlayers(cueId))
            {
                cuePlayer.StopPlayback();
            }
        }

        /// <summary>
        /// Filters to direct players of the cue that are not Stopped, Stopping or Complete. A
        /// copied list is returned under the lock, so callers iterate without holding it.
        /// </summary>
        List<ICuePlayer> GetPlayingCuePlayers(int internalId)
        {
            lock (lockObject)
            {
                return cuePlayers.Where(x => x.InternalCueId == internalId && directCuePlayers.Contains(x) &&
                    x.PlaybackActive.Value != PlayerStatuses.Stopped && x.PlaybackActive.Value != PlayerStatuses.Stopping &&
                    x.PlaybackActive.Value != PlayerStatuses.Complete).ToList();
            }
        }

        public void StopTimeline(int timelineId, bool internalStop, int excludeInstanceId)
        {
            // Stops every instance of the timeline except excludeInstanceId.
            timelinePlayer.StopByTimelineId(timelineId, internalStop, excludeInstanceId);
        }

        /// <summary>
        /// Ties a port type, its receiver, the processor reading it and the mapping it was built
        /// with. None of them change for the pipeline's lifetime. The stored mapping lets
        /// SyncInputPipelines detect when a rebuild is needed.
        /// </summary>
        sealed class InputPipeline : IDisposable
        {
            public InputPipeline(StreamPortTypes portType, IDmxRecorder stream, OutputProcessor processor, IDictionary<int, int> mapping)
            {
                PortType = portType;
                Stream = stream;
                Processor = processor;
                Mapping = mapping;
            }

            public StreamPortTypes PortType { get; }

            public IDmxRecorder Stream { get; }

            public OutputProcessor Processor { get; }

            public IDictionary<int, int> Mapping { get; }

            public void Dispose()
            {
                // A failure to stop the stream is ignored, so the processor is still disposed.
                try
                {
                    Stream.StopRecord();
                }
                catch
                {
                }
                Processor.Dispose();
            }
        }
    }
}
