using System.Buffers;

namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Per-player queue: frames are staged, then queued to the send thread at their timestamps.
    /// </summary>
    public interface IStreamStager : IDisposable
    {
        /// <summary>
        /// Empties the send queue; the synchronizer is used to wait for the send thread.
        /// </summary>
        void ClearSendQueue(IThreadSynchronizer threadSynchronizer);

        /// <summary>
        /// Marks the end of data so EndOfData is signalled once the queue drains.
        /// </summary>
        void QueueEndOfData();

        IThreadSynchronizer GetEventWaiter(string name);

        /// <summary>
        /// localClockOffset shifts the player's own clock when it restarts.
        /// </summary>
        void ResetPlayerClock(Milliseconds localClockOffset = default(Milliseconds));

        /// <summary>
        /// Set master clock. Applies offset to staged timestamps before queueing.
        /// </summary>
        /// <param name="masterClockOffset">Master clock offset. Set to NULL to get independent time using period.</param>
        void SetMasterClockOffset(Milliseconds? masterClockOffset);

        /// <summary>
        /// Frames staged before the start timestamp are held until it arrives.
        /// </summary>
        void ScheduleStart(Milliseconds startTimestampMS);
        
        void SetFillEvent();
        
        /// <summary>
        /// Frames are only staged; nothing is sent until QueueStagedData is called. The channel
        /// mask limits which channels are written.
        /// </summary>
        void StageData(Milliseconds timestampMS, int cosmosId, IMemoryOwner<byte> dmxData, FrameDataOperations operation, DmxDebugData debugData, SyncModes syncMode = SyncModes.Timestamp, byte? priority = null, int loopCount = 0, int? zoneId = null, byte? mergePriority = null, bool[]? channelMask = null);

        /// <summary>
        /// Moves everything staged into the send queue as one step.
        /// </summary>
        void QueueStagedData();

        /// <summary>
        /// Null returns to the scheduler period.
        /// </summary>
        void SetSourcePeriodMS(Milliseconds? periodMS);

        /// <summary>
        /// Signalled when the queue wants more data; EndOfData is signalled after QueueEndOfData
        /// drains.
        /// </summary>
        WaitHandle FillBuffer { get; }

        WaitHandle EndOfData { get; }

        /// <summary>
        /// Paused stops the stager; PlayerPaused is the player's transport pause; StartPending
        /// holds output until the start.
        /// </summary>
        bool Paused { get; set; }
        bool PlayerPaused { get; set; }
        bool StartPending { get; set; }
        /// <summary>True while a scheduled-moments future start is still pending. Unlike <see cref="StartPending"/> and <see cref="Paused"/>, this implies video must be held active (the stager is queueing ahead for a moment that hasn't arrived yet).</summary>
        bool AwaitingScheduledStart { get; }
        /// <summary>
        /// True while any fader is running.
        /// </summary>
        bool AnyFaders { get; }
        int SendQueueLength { get;  }
        bool Disabled { get; set; }

        /// <summary>
        /// Observable of position, operation and extra data for loop, scrub, mark and fade events.
        /// </summary>
        IObservable<(Milliseconds position, TriggerDataOperations operation, object extra)> DataOperator { get; }

        /// <summary>
        /// Get trigger position in milliseconds. Null if not started
        /// </summary>
        Milliseconds? PositionMS { get; }

        /// <summary>
        /// Position without loop wrap-around; PositionMS restarts on each loop.
        /// </summary>
        Milliseconds? NonLoopPositionMS { get; }

        int LoopCount { get; }

        /// <summary>
        /// Null means no limit on duration.
        /// </summary>
        Milliseconds? MaxDurationMS { get; set; }

        int SeekId { get; }

        /// <summary>
        /// True when the stager has fallen behind the given clock.
        /// </summary>
        bool IsStale(Milliseconds clock);

        /// <summary>
        /// The action gets values from startValue to endValue over the duration; startTimestampMS
        /// null starts now.
        /// </summary>
        IFader AddFader(string key, Milliseconds? startTimestampMS, Milliseconds duration, Action<double> action, double startValue, double endValue, Action? preAction = null, Action? postAction = null);

        IFader AddFader(string key, Milliseconds? startTimestampMS, Milliseconds duration, IList<FaderData> data, Action? preAction = null, Action? postAction = null);

        /// <summary>
        /// The linked fader follows the parent's progress with its own value range.
        /// </summary>
        ILinkedFader AddLinkedFader(IFader parentFader, string key, Action<double> action, double startValue, double endValue, Action? preAction = null, Action? postAction = null);

        void CancelFaders();

        /// <summary>
        /// Cancels only the fader with this key; CancelFaders cancels all of them.
        /// </summary>
        void CancelFader(string key);
        void TriggerDataOperator(Milliseconds position, TriggerDataOperations operation, object? extra = null);

        /// <summary>
        /// Raises a Mark data operation when playback reaches the position within the given loop.
        /// </summary>
        void AddMarkTrigger(Milliseconds position, int loopCount);
    }
}
