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
    Complete,
    Completed,
    Cued,
    Ended,
    Errored,
    Fading,
    Held,
    Idle,
    Initial,
    Initializing,
    Looping,
    PausedWithAudioHeld,
    Paused_By_User,
    Played,
    Playing,
    Preloading,
    Running,
    Started,
    StartedButWaitingToStart,
    Stopped,
    Stopping,
    Undefined,
    Unloading,
    Waiting,
    WaitingForCompletion,
    WaitingForTrigger
}
