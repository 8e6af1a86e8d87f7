namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Pause/release behavior for cue/timeline DMX playback.
/// </summary>
public enum PauseModes
{
    /// <summary>
    /// Freeze playback while paused; resume continues from the paused position. Default and backward compatible.
    /// </summary>
    Normal = 0,

    /// <summary>
    /// While paused, run input sustain fades to 0 so the timeline roll self-releases; on release,
    /// restore sustain since resume intent is known (user pressed Release while paused).
    /// </summary>
    SustainLoops = 1,
    AnchorAudio = Normal,
    Freeze = Normal,
    HoldAudio = 4,
    Sustained = HoldAudio
}
