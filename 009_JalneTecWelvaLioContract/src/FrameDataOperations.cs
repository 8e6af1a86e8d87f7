namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Normal is 0, so an unset value reads as Normal.
/// </summary>
public enum FrameDataOperations
{
    Normal,
    LastFrame,
    LoopAround,
    Scrub,
    End,
    Copy,
    DropDestinations,
    EndOfData,
    Heartbeat,
    JumpToEvent,
    LoopClearData,
    PlayerTerminating,
    ResetClock,
    ResetDmxBuffer,
    SeekClearData,
    Send,
    Stop
}
