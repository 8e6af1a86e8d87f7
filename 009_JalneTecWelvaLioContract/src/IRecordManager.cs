using System.Buffers;
using Haukcode.Reactive.Linq;

namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Drives the recorder state machine: idle, preview, recording, saving and test playback.
    /// </summary>
    public interface IRecordManager
    {
        IObservableWithValue<RecordStates> CurrentState { get; }

        /// <summary>
        /// Entering claims the recorder; disposing the result releases it and runs releaseAction.
        /// </summary>
        IDisposable Enter(bool isLocal, FileOutputOptions fileOutputOption, Guid acnSourceId, String acnSourceName, Action releaseAction);

        /// <summary>
        /// Preview. Move from idle to preview.
        /// </summary>
        void Preview(IReadOnlyDictionary<StreamPortTypes, IDictionary<int, int>> mappingsByPortType);

        /// <summary>
        /// Stop preview
        /// </summary>
        void Stop();

        /// <summary>
        /// Turns the running preview into a recording without restarting the input.
        /// </summary>
        void RecordFromPreview();

        /// <summary>
        /// Reset the preview/recording back to blank state
        /// </summary>
        void Reset();

        /// <summary>
        /// Finish record
        /// </summary>
        void FinishRecord();

        /// <summary>
        /// Captures the current universe data; GetSnapshotData returns the raw channel bytes per
        /// universe.
        /// </summary>
        IDictionary<int, IOutputProcessor.UniverseInfo> CaptureSnapshot();

        IDictionary<int, byte[]> GetSnapshotData();

        /// <summary>
        /// Null until a recording has been saved.
        /// </summary>
        string? RecordedFilename { get; }

        Milliseconds? RecordedDurationMS { get; }

        /// <summary>
        /// Counters for the current session; SequenceErrors counts sequence gaps seen in the input.
        /// </summary>
        long SamplesReceived { get; }

        int SequenceErrors { get; }

        int UniverseCount { get; }

        IReadOnlyDictionary<int, InputUniverseData> ActiveUniverseData { get;  }

        /// <summary>
        /// Clock, size and free space are null when no recorder is running.
        /// </summary>
        public Milliseconds? RecorderClock { get; }

        public long? RecordedBytes { get; }

        public long? RecorderFreeSpaceBytes { get; }
       
        /// <summary>
        /// Progress tuple; duration is null before any data has been timed.
        /// </summary>
        IObservable<(Milliseconds? duration, long size, int sequenceErrors)> InputProgress { get; }
        
        /// <summary>
        /// Indication that the recorder has finished recording (preview only)
        /// </summary>
        IObservable<bool> RecorderFinished { get; }

        /// <summary>
        /// Reads false during test playback until a player is watched, because test playback leaves
        /// CurrentState idle.
        /// </summary>
        bool IsPlayerBusy { get; }

        bool IsRecorderAvailable { get; }

        bool IsRecorderActive { get; }

#region Test Playback

        /// <summary>
        /// Whether a test playback is currently active (enabled via <see cref="BeginTestPlayback"/>
        /// and not yet ended), and the player being watched (if any, see
        /// <see cref="WatchTestPlayer"/>) is actually transmitting — true for as long as that player
        /// is active; false when the cue ends, and on a fresh <see cref="BeginTestPlayback"/> call.
        /// Distinct from <see cref="IsPlayerBusy"/> — see its own doc note: test playback never
        /// changes <see cref="CurrentState"/> off idle, so that flag never sees it.
        /// </summary>
        IObservableWithValue<bool> TestPlaybackActive { get; }

        /// <summary>
        /// Whether the watched test-playback player is currently paused (true for as long as
        /// <see cref="TestPlaybackActive"/> is also true) — what gates the pause/resume button
        /// wired to <see cref="PauseTestPlayback"/>/<see cref="ResumeTestPlayback"/>. False whenever
        /// <see cref="TestPlaybackActive"/> is false (no watched player, not paused), including
        /// before any pause has happened on an active test playback.
        /// </summary>
        IObservableWithValue<bool> TestPlaybackPaused { get; }

        /// <summary>Enables test playback (no effect when not idle). Subsequent <see cref="IsPlayerBusy"/> reads return false until a cue is explicitly watched via <see cref="WatchTestPlayer"/>.</summary>
        bool BeginTestPlayback();

        /// <summary>
        /// Pauses the watched player's DMX output (its timeline/effect clock keeps advancing so
        /// resume returns to the original frame/position) — no-op without an active watched player.
        /// Returns true if it actually paused.
        /// </summary>
        bool PauseTestPlayback();

        /// <summary>Resumes a prior <see cref="PauseTestPlayback"/> — no-op if not currently paused.</summary>
        bool ResumeTestPlayback();

        /// <summary>Ends test playback and resets the recorder back to idle.</summary>
        void EndTestPlayback();

        /// <summary>
        /// Watches one specific cue player for the test playback cycle.
        /// See the TestPlaybackActive/PauseTestPlayback/ResumeTestPlayback entries.
        /// </summary>
        void WatchTestPlayer(ICuePlayer player);

#endregion

        /// <summary>
        /// Port type to select when recording
        /// </summary>
        StreamPortTypes? RecordPortType { get; set; }

        /// <summary>
        /// Indication that this recorder is used to monitor (playback) an existing file
        /// </summary>
        bool LivePreview { get; set; }

        /// <summary>
        /// Null when no input trigger is being monitored.
        /// </summary>
        int? MonitorInputTriggerId { get; set; }
    }
}
