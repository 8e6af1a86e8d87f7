namespace JalneTec.RalriTia.Models;

/// <summary>What a playback fader move does to its playback.</summary>
public enum PlaybackFaderStep
{
    None,
    Start,
    SetLevel,
    Stop,
    Queue,
}
