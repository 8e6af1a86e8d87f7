namespace JalneTec.RalriTia.WebModel
{

    /// <summary>
    ///   Defines a response model for the recorder status.
    /// </summary>
    public class GetRecorderStatusResponse : BaseResponse
    {

        /// <summary>
        ///   Gets or sets a value indicating whether the recorder is actively recording or not.
        /// </summary>
        public bool IsActive { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the recorded playback engine is currently busy or not.
        /// </summary>
        /// <remarks>
        ///   Busy indicates that a show has been loaded, and is queued, or is playing.
        /// </remarks>
        public bool IsPlayerBusy { get; set; }

        /// <summary>
        ///   Gets or sets the UniverseId being monitored&#160;during recording, if any.
        /// </summary>
        public int? MonitorUniverseId { get; set; }

        /// <summary>
        ///   Gets or sets a friendly title name for the recording universe being monitored&#160;during recording, if any.
        /// </summary>
        public string MonitorTitle { get; set; }

        /// <summary>
        ///   Gets or sets the last DynamicCueId saved to the database, if any.
        /// </summary>
        public int? LastSavedDynamicCueId { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether a test playback is actively running.
        /// </summary>
        public bool IsTestPlaying { get; set; }

        /// <summary>
        ///   Gets or sets a value indicating whether the current test playback is paused in preview mode.
        /// </summary>
        public bool IsTestPaused { get; set; }
    }
}
