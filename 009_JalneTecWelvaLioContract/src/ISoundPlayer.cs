using Haukcode.Reactive.Linq;

namespace JalneTec.WelvaLio.Contract
{
    /// <summary>
    /// Sound effect player that follows timeline dimming through ISyncItem.
    /// </summary>
    public interface ISoundPlayer : ISyncItem, IDisposable
    {
        /// <summary>
        /// Player volume
        /// </summary>
        double Volume { get; set; }

        /// <summary>
        /// Get/set fader level 
        /// </summary>
        double FaderLevel { get; set; }

        /// <summary>
        /// Standalone indication - if marked standalone it will not do any fading at the end of the timeline.
        /// </summary>
        bool Standalone { get; set; }

        /// <summary>
        /// Indication that a fade out is in progress
        /// </summary>
        bool IsFadingOut { get; }
        
        /// <summary>
        /// Get the player id
        /// </summary>
        int PlayerId { get; }

        /// <summary>
        /// Get the code
        /// </summary>
        string Code { get;  }

        /// <summary>
        /// Get name
        /// </summary>
        string Name { get; }

        /// <summary>
        /// Get internal sound id
        /// </summary>
        int? InternalSoundId { get; }

        /// <summary>
        /// Duration of content
        /// </summary>
        Milliseconds? DurationMS { get; }

        /// <summary>
        /// Indication that the player is active (even if paused)
        /// </summary>
        bool IsActive { get; }

        /// <summary>
        /// Event that fires when the player is done playing (stopped by user or file playback is completed)
        /// </summary>
        IObservable<bool> DonePlayingObservable { get; }

        /// <summary>
        /// Observable of the player state, with the current value readable directly.
        /// </summary>
        IObservableWithValue<PlayerStatuses> PlaybackActive { get; }

        /// <summary>
        /// Fade durations are optional; startPos null starts at the beginning.
        /// </summary>
        void Play(int loop = 1, Milliseconds? fadeInDuration = null, Milliseconds? fadeOutDuration = null, Milliseconds? startPos = null);

        void StopPlayback();

        Speakers Speakers { get; }

        /// <summary>
        /// Standalone outputs
        /// </summary>
        ulong Outputs { get; }

        /// <summary>
        /// Gets the actual play position, only while playing
        /// </summary>
        Milliseconds? PositionMS { get; }

        /// <summary>
        /// Identifies the current seek, so late position reports from an earlier seek can be told
        /// apart.
        /// </summary>
        int SeekId { get; }

        /// <summary>
        /// Stereo pan setting for the player.
        /// </summary>
        double Pan { get; set; }

        /// <summary>
        /// Null means no layer is assigned.
        /// </summary>
        int? PlaybackLayer { get; set; }

        /// <summary>
        /// Stops once the current content finishes instead of cutting it short.
        /// </summary>
        void StopAtCompletion();

        void JumpToPosition(Milliseconds positionMS);
    }
}
