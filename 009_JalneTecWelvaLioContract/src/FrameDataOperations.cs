/*
 * Eight distinct frame operations; every member after PlayerTerminating is an alias sharing one of
 * their values, so code cannot tell an alias from its target.
 */
namespace JalneTec.WelvaLio.Contract;

public enum FrameDataOperations
{
    Normal,
    LastFrame,
    LoopAround,
    Scrub,
    End,
    DropDestinations,
    Heartbeat,
    PlayerTerminating,
    Copy = Normal,
    Send = Normal,
    EndOfData = End,
    JumpToEvent = Scrub,
    SeekClearData = Scrub,
    LoopClearData = LoopAround,
    ResetClock = LoopAround,
    ResetDmxBuffer = LoopAround,
    Stop = LastFrame
}
