namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Lifecycle state of a player.
/// </summary>
public enum PlayerStatuses
{
    /// <summary>
    /// Unknown is the default value zero.
    /// </summary>
    Unknown,

    NotStarted,

    Active,

    /// <summary>
    /// Fader was 0, crossfade was started while in this mode
    /// </summary>
    StoppedBeforeComplete,

    /// <summary>
    /// The content played through to its end.
    /// </summary>
    RanToCompletion,

    /// <summary>
    /// We are in the pre-load phase where files are being loaded from disk
    /// </summary>
    Loading,

    /// <summary>
    /// Media player is paused (read-only indicator of timeline or sound effects transport state)
    /// </summary>
    Paused,

    /// <summary>
    /// Shutdown time - disposing player
    /// </summary>
    Disposing,

    /// <summary>
    /// File has ended but timeline is in a hold loop (player keeps playing the frame(s))
    /// </summary>
    Holding,
    AutoRestarting,
    Cancelled,
    Errored,
    Fading,
    Idle,
    Looping,
    StartedButWaitingToStart,
    Stopped,
    Stopping,
    Unloading,
    Waiting,
    WaitingForCompletion,
    WaitingForTrigger,
    Complete = RanToCompletion,
    Completed = RanToCompletion,
    Ended = RanToCompletion,
    Cued = NotStarted,
    Initial = NotStarted,
    Initializing = Loading,
    Preloading = Loading,
    Held = Holding,
    PausedWithAudioHeld = Holding,
    Played = Holding,
    Paused_By_User = Paused,
    Playing = Active,
    Running = Active,
    Started = Active,
    Undefined = Unknown
}
