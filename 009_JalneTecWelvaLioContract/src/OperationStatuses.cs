namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Overall engine status shown to the user.
/// </summary>
public enum OperationStatuses
{
    /// <summary> Not known </summary>
    Unknown,

    /// <summary> No output - user need to config output in web user interface</summary>
    NoOutput,
    
    /// <summary> Player is stopped </summary>
    Stopped,

    /// <summary> Input data is being transfered directly to output </summary>
    Routing,

    /// <summary> A cue is being played </summary>
    Playing,

    /// <summary> A preview is in progress (a file is read from disk and played) </summary>
    Previewing,

    /// <summary> An input recording is in progress (receiving acn and saving to file) </summary>
    Recording,

    /// <summary>
    /// The recorder is claimed but not yet previewing or recording.
    /// </summary>
    RecorderActive,
    Error,
    Arming = RecorderActive,
    ArmingRecorder = RecorderActive,
    Cue = Playing,
    Idle = Stopped,
    Playback = Playing,
    Streaming = Routing
}
