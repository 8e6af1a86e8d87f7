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
}
