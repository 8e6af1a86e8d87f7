/*
 * Runs one recording session against the port operation manager and publishes its progress as a
 * state stream. Enter returns an ActiveRecorder handle, and disposing that handle calls Exit.
 * Between the two, Preview starts input, RecordFromPreview starts capture, and FinishRecord, the
 * record trigger or the free-space check end it. The constructor subscribes to input progress, and
 * that callback updates the counters, the universe cache and the free-space checks on every
 * update. Inside the EnterReady window a test-playback pass can park the routing and channel
 * overrides, and EndTestPlayback restores them. lockObject guards currentRecorder, the
 * test-playback player and watch, and the state check-and-set in the finish paths.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using JalneTec.WelvaLio.Contract;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;
using Microsoft.Extensions.Logging;
using System.Reactive.Concurrency;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using static JalneTec.WelvaLio.Contract.IOutputProcessor;
using static JalneTec.WelvaLio.Contract.RecordStates;

namespace JalneTec.WelvaLio
{
    public class RecordManager : IRecordManager, IDisposable
    {
        /// <summary>
        /// A universe whose last data is older than this is dropped from activeUniverseData. The
        /// same span is passed to HaltOutput.
        /// </summary>
        public const int UniverseExpireMS = 5000;
        /// <summary>
        /// RecordFromPreview checks this before starting a capture; it equals 524,288,000 bytes.
        /// </summary>
        public const long MinimumFreeSpaceToStart = 500L * 1024 * 1024; // 500 MB
        /// <summary>
        /// The floor that stops a running capture. RecorderFreeSpaceBytes also subtracts it, so the
        /// value it reports is headroom above this floor.
        /// </summary>
        public const long MinimumFreeSpaceWhileRecording = 200L * 1024 * 1024; // 200 MB
        /// <summary>
        /// Limits the free-space query in CheckFreeSpaceWhileRecording to at most one per 2000 ms.
        /// </summary>
        private const int FreeSpaceCheckIntervalMS = 2000;
        private readonly ILogger log;
        private readonly PortOperationManager portOperationManager;
        private readonly IScheduler scheduler;
        private Lock lockObject = new Lock();
        /// <summary>
        /// Starts at Off. Enter sets EnterReady, Preview sets PreviewReady, and the first non-empty
        /// universe list sets PreviewActive. RecordFromPreview sets Recording, FinishRecord sets
        /// ConvertingRecording, a trigger or free-space stop sets RecordingFinished, and Exit sets
        /// Off.
        /// </summary>
        private ISubjectWithValue<RecordStates> currentState = new SubjectWithValue<RecordStates>(RecordStates.Off);
        /// <summary>
        /// Non-null from Enter until Exit; IsRecorderAvailable and IsRecorderActive are both
        /// derived from it.
        /// </summary>
        private ActiveRecorder? currentRecorder;
        private readonly ISubjectWithValue<bool> testPlaybackActive = new SubjectWithValue<bool>(false);
        private readonly ISubjectWithValue<bool> testPlaybackPaused = new SubjectWithValue<bool>(false);
        private ICuePlayer? testPlaybackPlayer;
        private IDisposable? testPlaybackWatch;
        /// <summary>
        /// Carries the receive clock only while Recording; otherwise the observation time is null.
        /// </summary>
        private readonly Subject<(Milliseconds? observationTime, long samplesReceived, int sequenceErrors)> recorderProgressSubject = new Subject<(Milliseconds? observationTime, long samplesReceived, int sequenceErrors)>();
        private readonly Subject<bool> recorderFinishedSubject = new Subject<bool>();
        /// <summary>
        /// Holds the constructor's subscriptions so that Dispose can end them.
        /// </summary>
        private readonly IList<IDisposable> disposables = new List<IDisposable>();
        /// <summary>
        /// Set by portOperationManager.FinishRecord. Exit and Reset delete the file it names.
        /// </summary>
        private string? tempRecordedFilename;
        private Milliseconds? recordedDurationMS;
        private StreamPortTypes? recordPortType;
        private readonly IOutputManager outputManager;
        private int? monitorInputTriggerId;
        /// <summary>
        /// Keyed by universe id. Entries are reused and their data is copied in place, so readers
        /// of ActiveUniverseData see the same objects change.
        /// </summary>
        private readonly ConcurrentDictionary<int, InputUniverseData> activeUniverseData = new ConcurrentDictionary<int, InputUniverseData>();
        /// <summary>
        /// Started at construction, so the first free-space check can run as soon as 2000 ms have
        /// passed.
        /// </summary>
        private readonly Stopwatch freeSpaceCheckTimer = Stopwatch.StartNew();
        /// <summary>
        /// The last free-space reading; null means no reading has been taken or the location gave
        /// none.
        /// </summary>
        private long? cachedRecorderFreeSpace;

        public RecordManager(ILogger<RecordManager> logger, PortOperationManager portOperationManager, IScheduler scheduler, IOutputManager outputManager)
        {
            log = logger;
            this.portOperationManager = portOperationManager;
            this.scheduler = scheduler;
            this.outputManager = outputManager;
            // Runs on every input progress update. The sample and error counters are always
            // copied; the branch below depends on whether a capture is running.
            disposables.Add(this.portOperationManager.InputProgress.Subscribe(v =>
            {
                SamplesReceived = v.NumFrames;
                SequenceErrors = v.SequenceErrors;

                if (currentState.Value == Recording)
                {
                    RecorderClock = v.ReceiveClockMS;
                    recorderProgressSubject.OnNext((v.ReceiveClockMS, v.NumFrames, v.SequenceErrors));
                    // Free space is checked only while Recording, so a stop on low space can
                    // happen only during a capture.
                    CheckFreeSpaceWhileRecording();
                }
                else
                {
                    recorderProgressSubject.OnNext((null, v.NumFrames, v.SequenceErrors));

                    // Outside a capture, the universe cache is refreshed from the output
                    // processor, if there is one.
                    var universeList = this.portOperationManager.OutputProcessor?.GetCurrentUniverseData();

                    if (universeList != null)
                    {
                        // Only PreviewReady moves to PreviewActive here, and only once at least
                        // one universe has arrived; every other state is left as it is.
                        if (universeList.Count > 0 && currentState.Value == PreviewReady)
                            currentState.OnNext(PreviewActive);

                        var now = DateTime.UtcNow;

                        foreach (var kvp in universeList)
                        {
                            // For example, a universe last stamped 6000 ms ago exceeds 5000 ms, so
                            // it is removed from the cache and skipped.
                            if ((now - kvp.Value.Timestamp).TotalMilliseconds > UniverseExpireMS)
                            {
                                // remove expired universe
                                if (activeUniverseData.TryGetValue(kvp.Key, out _))
                                {
                                    activeUniverseData.TryRemove(kvp.Key, out _);
                                }
                                continue;
                            }

                            // A universe id not yet cached gets a fresh entry, which the steps
                            // below then fill.
                            if (!activeUniverseData.TryGetValue(kvp.Key, out var target))
                            {
                                log.LogDebug("New data on universe id {UniverseId}", kvp.Key);
                                target = new Contract.InputUniverseData();
                                activeUniverseData.TryAdd(kvp.Key, target);
                            }

                            // When the source has no data, the entry keeps its previous data and
                            // timestamp, but the source fields below are still updated.
                            if (kvp.Value.Data != null)
                            {
                                target.AddressType = kvp.Value.DestinationAddressType;
                                // The timestamp is the local receive time, not the source's own
                                // timestamp.
                                target.Timestamp = DateTime.UtcNow;
                                kvp.Value.Data.CopyTo(target.Data, 0);
                            }

                            target.SourceName = kvp.Value.SourceName;
                            target.SourceIP = kvp.Value.SourceIP;
                            target.SubscribeMode = kvp.Value.SubscribeMode;
                        }

                        // Counted over the whole list from the output processor, not over
                        // activeUniverseData, and only universes whose subscribe mode includes
                        // Preview are counted.
                        UniverseCount = universeList.Where(x => x.Value.SubscribeMode.HasFlag(RawDmxData.SubscribeModes.Preview)).Count();
                    }

                }
            }));

            // A true trigger starts a capture from preview; a false trigger ends it and keeps the
            // data.
            disposables.Add(this.portOperationManager.RecordTrigger.Subscribe(v => OnRecordTrigger(v)));
        }

        /// <summary>
        /// Stored here and forwarded to the recorder when it implements IDmxInputTrigger. Preview
        /// also passes it to StartPreview.
        /// </summary>
        public int? MonitorInputTriggerId
        {
            get => monitorInputTriggerId;
            set
            {
                monitorInputTriggerId = value;
                if (portOperationManager.DmxRecorder is IDmxInputTrigger t)
                    t.MonitorInputTriggerId = monitorInputTriggerId;
            }
        }

        #region Internals

        public IObservableWithValue<RecordStates> CurrentState => currentState.AsObservableWithValue();
        public IObservable<(Milliseconds?, long, int)> InputProgress => recorderProgressSubject.AsObservable();
        public string? RecordedFilename => tempRecordedFilename;
        public Milliseconds? RecordedDurationMS => recordedDurationMS;
        public long SamplesReceived { get;private set; }
        public int UniverseCount { get; private set; }
        public IReadOnlyDictionary<int, InputUniverseData> ActiveUniverseData => activeUniverseData;
        public int SequenceErrors { get; private set; }
        public Milliseconds? RecorderClock { get; private set; }
        public long? RecordedBytes => portOperationManager.GetRecordingUncompressedBytes();
        /// <summary>
        /// Headroom left for capturing. For example, a cached 1,000 MB with 300 MB pending and the
        /// 200 MB floor gives 500 MB. The result never drops below 0 and is null when there is no
        /// cached reading.
        /// </summary>
        public long? RecorderFreeSpaceBytes => cachedRecorderFreeSpace.HasValue ? Math.Max(0, cachedRecorderFreeSpace.Value - portOperationManager.GetPendingRecordingMaterializeBytes() - MinimumFreeSpaceWhileRecording) : null;
        public IObservable<bool> RecorderFinished => recorderFinishedSubject.AsObservable();
        /// <summary>
        /// Busy means any status other than Idle, Stopped or Error.
        /// </summary>
        public bool IsPlayerBusy => portOperationManager.OperationStatus.Value.Status is not (OperationStatuses.Idle or OperationStatuses.Stopped or OperationStatuses.Error);

        /// <summary>
        /// Emits (null, 0, 0) so that InputProgress subscribers are zeroed too. It also clears the
        /// cached free space, so RecorderFreeSpaceBytes is null until the next reading.
        /// </summary>
        private void ResetCounters()
        {
            SamplesReceived = 0;
            SequenceErrors = 0;
            RecorderClock = null;
            UniverseCount = 0;
            activeUniverseData.Clear();
            cachedRecorderFreeSpace = null;
            recorderProgressSubject.OnNext((null, 0, 0));
        }

        public bool IsRecorderAvailable => currentRecorder == null;
        public bool IsRecorderActive => currentRecorder != null;

        public IObservableWithValue<bool> TestPlaybackActive => testPlaybackActive.AsObservableWithValue();
        public IObservableWithValue<bool> TestPlaybackPaused => testPlaybackPaused.AsObservableWithValue();

        public StreamPortTypes? RecordPortType
        {
            get => recordPortType;
            set
            {
                recordPortType = value;
                portOperationManager.RecordPortType = value;
            }
        }

        public bool LivePreview
        {
            get => portOperationManager.LivePreview;
            set => portOperationManager.LivePreview = value;
        }

        /// <summary>
        /// Only one recorder can be active at a time, and a second call throws. Only the
        /// check-and-create is locked; output control and the state change run after the lock is
        /// released. Disposing the returned handle calls Exit and then releaseAction.
        /// </summary>
        public IDisposable Enter(bool isLocal, FileOutputOptions fileOutputOption, Guid acnSourceId, string acnSourceName, Action releaseAction)
        {
            lock (lockObject)
            {
                if (currentRecorder != null)
                    throw new InvalidOperationException("Recorder already activated");

                log.LogInformation("Entering record mode. Local: {IsLocal}, live-preview flag: {LivePreview}, live-preview to output active: {LivePreviewActive}", isLocal, LivePreview, isLocal && LivePreview);

                currentRecorder = new ActiveRecorder(this, fileOutputOption, acnSourceId, acnSourceName, isLocal, releaseAction);
            }

            // The recorder is marked active, and then the current output is halted before any
            // preview begins.
            portOperationManager.SetRecorderActive(true, isLocal);

            portOperationManager.HaltOutput(UniverseExpireMS);

            // Clears the results of any earlier capture, without deleting its file.
            tempRecordedFilename = null;
            recordedDurationMS = null;

            currentState.OnNext(EnterReady);

            return currentRecorder;
        }

        /// <summary>
        /// Puts a prepared cue on air through the recorder routing as an
        /// unrecorded test-playback pass. Only valid once Enter has opened the
        /// recorder window. The previous routing and channel overrides are
        /// parked until the pass ends rather than replaced.
        /// </summary>
        public bool BeginTestPlayback()
        {
            lock (lockObject)
            {
                // Allowed only in EnterReady with an active recorder; in Preview or Recording it
                // returns false and changes nothing.
                if (currentRecorder == null || currentState.Value != EnterReady)
                    return false;
                testPlaybackActive.OnNext(true);
                testPlaybackPaused.OnNext(false);
            }

            // Parking and restoring happen outside the lock; EndTestPlayback reverses both calls.
            portOperationManager.ParkRouting();
            portOperationManager.ParkChannelOverrides();

            log.LogInformation("Recorder test playback started");
            return true;
        }

        public bool PauseTestPlayback()
        {
            ICuePlayer? player;
            lock (lockObject)
            {
                // Requires an open window, a player registered by WatchTestPlayer, and that the
                // pass is not already paused.
                if (!testPlaybackActive.Value || testPlaybackPlayer == null || testPlaybackPaused.Value)
                    return false;
                player = testPlaybackPlayer;
                testPlaybackPaused.OnNext(true);
            }
            // The player is called outside the lock, after the flag is set.
            player.Pause();
            log.LogInformation("Recorder test playback paused");
            return true;
        }

        public bool ResumeTestPlayback()
        {
            ICuePlayer? player;
            lock (lockObject)
            {
                // The mirror of PauseTestPlayback: it acts only when the pass is currently paused.
                if (!testPlaybackActive.Value || testPlaybackPlayer == null || !testPlaybackPaused.Value)
                    return false;
                player = testPlaybackPlayer;
                testPlaybackPaused.OnNext(false);
            }
            player.Resume();
            log.LogInformation("Recorder test playback resumed");
            return true;
        }

        public void EndTestPlayback()
        {
            IDisposable? watch;
            lock (lockObject)
            {
                // Returns only when the window is closed and no player is held. This makes
                // repeated calls harmless, which lets Exit, Preview and Stop call it without
                // checking first.
                if (!testPlaybackActive.Value && testPlaybackPlayer == null)
                    return;
                watch = testPlaybackWatch;
                testPlaybackPlayer = null;
                testPlaybackWatch = null;
                testPlaybackActive.OnNext(false);
                testPlaybackPaused.OnNext(false);
            }

            // The watch is disposed after the lock is released.
            watch?.Dispose();

            // Nothing is captured here, so halt what the pass drove and
            // restore the parked routing and channel overrides.
            portOperationManager.HaltOutput(UniverseExpireMS);
            portOperationManager.ResumeRouting();
            portOperationManager.ResumeChannelOverrides();

            log.LogInformation("Recorder test playback ended");
        }

        /// <summary>
        /// Follows the test-playback cue until it ends by itself, so the
        /// unrecorded routing is handed back when the operator is done.
        /// </summary>
        public void WatchTestPlayer(ICuePlayer player)
        {
            // Ignored unless BeginTestPlayback has opened the window. A new player replaces the
            // previous one, and the old watch is disposed outside the lock.
            IDisposable? previous;
            lock (lockObject)
            {
                if (!testPlaybackActive.Value)
                {
                    log.LogDebug("Ignoring test-playback watch; window is not open");
                    return;
                }

                previous = testPlaybackWatch;
                testPlaybackPlayer = player;
                testPlaybackWatch = player.PlaybackActive.Subscribe(status =>
                {
                    // Keeps the paused flag in step with the player's own status; Running and
                    // Fading both count as not paused.
                    if (status == PlayerStatuses.Paused)
                        testPlaybackPaused.OnNext(true);
                    else if (status == PlayerStatuses.Running || status == PlayerStatuses.Fading)
                        testPlaybackPaused.OnNext(false);
                    else if (status == PlayerStatuses.Stopped || status == PlayerStatuses.Errored)
                    {
                        // Hub state is mutated on a thread-pool thread to
                        // keep any player lock out of reach, and only if
                        // this cue is still the one being watched.
                        ThreadPool.QueueUserWorkItem(_ =>
                        {
                            try
                            {
                                ICuePlayer? current;
                                lock (lockObject)
                                    current = testPlaybackPlayer;
                                // If another player has been watched since, a late Stopped or
                                // Errored status from this one does nothing.
                                if (!ReferenceEquals(current, player))
                                    return;
                                EndTestPlayback();
                            }
                            catch (Exception ex)
                            {
                                log.LogError(ex, "Failed to end recorder test playback after the cue finished");
                            }
                        });
                    }
                });
            }
            previous?.Dispose();
        }

        /// <summary>
        /// Called from ActiveRecorder.Dispose. currentRecorder is cleared first, so
        /// IsRecorderAvailable turns true before the rest of the teardown runs.
        /// </summary>
        protected void Exit()
        {
            lock (lockObject)
            {
                log.LogInformation("Exiting record mode");
                currentRecorder = null;
            }

            // A test-playback pass still owns the engine's unrecorded
            // routing; release it before the preview clears what it drives.
            EndTestPlayback();

            // The temp file is deleted if it still exists when the session ends.
            if (tempRecordedFilename != null)
            {
                if (File.Exists(tempRecordedFilename))
                {
                    File.Delete(tempRecordedFilename);
                }
            }

            tempRecordedFilename = null;
            recordedDurationMS = null;
            cachedRecorderFreeSpace = null;
            // Capture stops, output restarts and the recorder is marked inactive, in that order;
            // Off is published last.
            portOperationManager.StopRecord();
            portOperationManager.RestartOutput();
            portOperationManager.SetRecorderActive(false, false);
            currentState.OnNext(Off);
        }

        /// <summary>
        /// Resets the counters and then takes a fresh free-space reading, so RecorderFreeSpaceBytes
        /// has a value throughout the preview.
        /// </summary>
        public void Preview(IReadOnlyDictionary<StreamPortTypes, IDictionary<int, int>> mappingsByPortType)
        {
            // Anything still driving the unrecorded engine must stop
            // before the preview takes the engine over.
            EndTestPlayback();
            ResetCounters();
            cachedRecorderFreeSpace = portOperationManager.GetRecordingLocationFreeSpace();
            portOperationManager.StartPreview(mappingsByPortType, MonitorInputTriggerId);
            currentState.OnNext(PreviewReady);
        }

        public IDictionary<int,byte[]?> GetSnapshotData()
        {
            // Returns null when there is no output processor or no preview universe; otherwise the
            // capture is passed to the port operation manager.
            var currentData = CaptureSnapshot();
            if (currentData == null || currentData.Count == 0)
                return null;
            return portOperationManager.GetSnapshotData(currentData);
        }

        /// <summary>
        /// Returns to EnterReady without finishing the capture. Any earlier tempRecordedFilename is
        /// left untouched.
        /// </summary>
        public void Stop()
        {
            EndTestPlayback();
            portOperationManager.StopRecord();
            ResetCounters();
            currentState.OnNext(EnterReady);
        }

        public void RecordFromPreview()
        {
            ActiveRecorder? recorder;
            lock (lockObject)
            {
                // Only the handle is read under the lock; its options are used later, outside the
                // lock.
                recorder = currentRecorder ?? throw new InvalidOperationException("Not active recorder");
            }

            var freeSpace = portOperationManager.GetRecordingLocationFreeSpace();
            cachedRecorderFreeSpace = freeSpace;
            // An unknown free space (null) lets the capture start. For example, 400 MB free is
            // below 500 MB, so this throws and the state stays as it was.
            if (freeSpace.HasValue && freeSpace.Value < MinimumFreeSpaceToStart)
            {
                throw new InvalidOperationException($"Not enough free space to start recording: {freeSpace.Value / (1024d * 1024):N0} MB available, {MinimumFreeSpaceToStart / (1024 * 1024):N0} MB required");
            }

            portOperationManager.RecordFromPreview(recorder.FileOutputOption, recorder.AcnSourceId, recorder.AcnSourceName);
            currentState.OnNext(Recording);
        }
        /// <summary>
        /// Requires an active recorder. It discards the temp file and the results, zeroes the
        /// counters and returns to EnterReady.
        /// </summary>
        public void Reset()
        {
            log.LogDebug("Resetting recorder");
            lock (lockObject)
            {
                if (currentRecorder == null)
                    throw new InvalidOperationException("Not active recorder");
            }

            if (tempRecordedFilename != null)
            {
                if (File.Exists(tempRecordedFilename))
                {
                    File.Delete(tempRecordedFilename);
                }
            }

            tempRecordedFilename = null;
            recordedDurationMS = null;

            ResetCounters();

            currentState.OnNext(EnterReady);
        }

        public void FinishRecord()
        {
            lock (lockObject)
            {
                // Acts only in Recording or RecordingFinished; any other state returns without
                // publishing anything.
                if (currentState.Value != Recording && currentState.Value != RecordingFinished)
                    return;

                // ConvertingRecording is published before the finish work, and both run under the
                // lock.
                currentState.OnNext(ConvertingRecording);

                // A capture already finished by FinishRecordingKeepData has its temp filename and
                // recordedDurationMS set and is not finished a second time.
                if (tempRecordedFilename == null)
                {
                    portOperationManager.FinishRecord(out tempRecordedFilename, out recordedDurationMS);
                    log.LogInformation("Finished recording to temp file: {TempFilename} for {DurationMS:N0} ms, {FileSize:N0} bytes", tempRecordedFilename, recordedDurationMS?.InternalValue, tempRecordedFilename == null ? 0 : new FileInfo(tempRecordedFilename).Length);
                }
            }
        }
        #endregion

        #region Preview-capture snapshot

        /// <summary>
        /// Captures the live output processor's current universes that are
        /// subscribed for preview. Returns null when no output processor is
        /// wired up.
        /// </summary>
        public IDictionary<int, IOutputProcessor.UniverseInfo>? CaptureSnapshot()
        {
            // Filters the output processor's current universes to those subscribed for Preview.
            var op = portOperationManager.OutputProcessor;
            if (op == null)
                return null;

            return op.GetCurrentUniverseData()
                .Where(x => x.Value.SubscribeMode.HasFlag(RawDmxData.SubscribeModes.Preview))
                .ToDictionary(x => x.Key, x => x.Value);
        }

        #endregion

        #region Private methods

        private void OnRecordTrigger(bool trigger)
        {
            log.LogInformation("Record trigger: {RecordTrigger}", trigger);

            if (trigger)
            {
                // A true trigger acts only in PreviewReady or PreviewActive; in any other state it
                // is only logged.
                if (currentState.Value == PreviewReady || currentState.Value == PreviewActive)
                {
                    log.LogDebug("Start recording from trigger");
                    try
                    {
                        RecordFromPreview();
                    }
                    catch (InvalidOperationException ex)
                    {
                        // A refusal, such as low free space, is logged as a warning and not passed
                        // back to the trigger source.
                        log.LogWarning("Recording not started from trigger: {Message}", ex.Message);
                    }
                }
            }
            else
            {
                // Does nothing unless Recording.
                FinishRecordingKeepData();
            }
        }

        private void CheckFreeSpaceWhileRecording()
        {
            // The stopwatch restarts before the query, so the interval is measured from each
            // attempt.
            if (freeSpaceCheckTimer.ElapsedMilliseconds < FreeSpaceCheckIntervalMS)
                return;
            freeSpaceCheckTimer.Restart();

            var freeSpace = portOperationManager.GetRecordingLocationFreeSpace();
            cachedRecorderFreeSpace = freeSpace;
            // Without a reading the capture keeps running.
            if (!freeSpace.HasValue)
                return;

            // Recording stops once the free space minus what the capture
            // will materialise at save time reaches the floor, so the
            // capture can be kept.
            var pendingBytes = portOperationManager.GetPendingRecordingMaterializeBytes();
            // For example, 900 MB free minus 750 MB pending leaves 150 MB, which is below 200 MB,
            // so the capture stops and its data is kept.
            if (freeSpace.Value - pendingBytes < MinimumFreeSpaceWhileRecording)
            {
                log.LogWarning("Stopping recording: {FreeSpaceMB:N0} MB free at the capture location with {PendingMB:N0} MB reserved to save the capture (floor is {FloorMB} MB). The data captured so far is kept and can be saved.",
                    freeSpace.Value / (1024d * 1024), pendingBytes / (1024d * 1024), MinimumFreeSpaceWhileRecording / (1024 * 1024));
                FinishRecordingKeepData();
            }
        }

        /// <summary>
        /// Marks writing suspended right away and runs the finish later on the scheduler. State is
        /// checked on entry and again under the lock, because another path may have finished the
        /// capture in the meantime.
        /// </summary>
        private void FinishRecordingKeepData()
        {
            if (currentState.Value != Recording)
                return;

            portOperationManager.DmxRecorder.RecordWritingSuspended = true;

            scheduler.Schedule(() =>
            {
                lock (lockObject)
                {
                    // A FinishRecord, Stop or Reset that ran before this has already taken the
                    // capture out of Recording, so it is not finished a second time.
                    if (currentState.Value != Recording)
                        return;

                    portOperationManager.FinishRecord(out tempRecordedFilename, out recordedDurationMS);
                    log.LogInformation("Finished recording to temp file: {TempFilename}", tempRecordedFilename);
                    // RecordingFinished lets a later FinishRecord move to ConvertingRecording
                    // without a second finish, since tempRecordedFilename is already set.
                    currentState.OnNext(RecordingFinished);
                    recorderFinishedSubject.OnNext(true);
                }
            });
        }

        #endregion

        #region IDisposable implementation

        /// <summary>
        /// Subscriptions are disposed first so that no further progress callbacks run. Disposing
        /// the active recorder then calls Exit and the release action.
        /// </summary>
        public void Dispose()
        {
            foreach (var d in disposables)
                d.Dispose();
            disposables.Clear();

            currentRecorder?.Dispose();
        }

        #endregion

        /// <summary>
        /// The handle returned by Enter; RecordFromPreview reads the file options and source id and
        /// name from it.
        /// </summary>
        protected class ActiveRecorder : IDisposable
        {
            public RecordManager Manager { get; }
            public FileOutputOptions FileOutputOption { get; set; }
            public Guid AcnSourceId { get; set; }
            public string AcnSourceName { get; set; }
            public bool IsLocal { get; set; }
            private Action? releaseAction;

            public ActiveRecorder(RecordManager manager, FileOutputOptions fileOutputOption, Guid acnSourceId, string acnSourceName, bool isLocal, Action? releaseAction)
            {
                Manager = manager;
                FileOutputOption = fileOutputOption;
                AcnSourceId = acnSourceId;
                AcnSourceName = acnSourceName;
                IsLocal = isLocal;
                this.releaseAction = releaseAction;
            }

            public void Dispose()
            {
                // Exit runs before releaseAction, so the manager has been torn down by the time
                // the caller is released.
                Manager.Exit();
                releaseAction?.Invoke();
            }
        }
    }
}
