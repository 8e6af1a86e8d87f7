/*
 * Four end-of-data choices, numbered zero to three; RepeatLast is the default.
 */
namespace JalneTec.WelvaLio.Contract;

public enum EndOfDataOperations
{
    RepeatLast,
    Blackout,
    StopOutput,
    BlackoutAndStop
}
