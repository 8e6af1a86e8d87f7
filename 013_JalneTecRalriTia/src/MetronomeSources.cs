namespace JalneTec.RalriTia;

/// <summary>What drives the metronome: nothing, a manual tempo, the music analysis or the licensed internal clock.</summary>
public enum MetronomeSources
{
    Off,
    Manual,
    Music,
    Internal,
}

/// <summary>How the metronome follows the music: not following, no audio yet, waiting for a beat grid, or locked to it.</summary>
public enum MetronomeFollowStates
{
    Inactive,
    NoAudio,
    Waiting,
    Grid,
}
