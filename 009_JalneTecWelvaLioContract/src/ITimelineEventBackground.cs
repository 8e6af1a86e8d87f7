/*
 * Contract for a background task with a Finished wait handle. By default it does not sustain,
 * BeginSustain does nothing, and StopSustained just calls Stop.
 */
using System.Threading;
namespace JalneTec.WelvaLio.Contract;

public interface ITimelineEventBackground
{
    ManualResetEvent Finished { get; }

    void Pause();

    void Resume();

    void Stop();
    bool SustainsThroughHold => false;
    void BeginSustain() { }
    void StopSustained(Milliseconds? fadeOutDuration) => Stop();
}
