namespace JalneTec.RalriTia.Services;

/// <summary>Where a timecode chase is: not following, following the received timecode, holding on a pause, running free through a dropout, or uncoupled from the stream.</summary>
public enum TimecodeChaseStates
{
    Idle,
    Locked,
    PausedHold,
    Freerun,
    Uncoupled,
}

/// <summary>What the chase asks the playback to do.</summary>
public enum TimecodeChaseActions
{
    None,
    PlayAt,
    Pause,
    Stop,
}
