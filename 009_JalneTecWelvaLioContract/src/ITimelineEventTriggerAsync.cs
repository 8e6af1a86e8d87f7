/*
 * The asynchronous counterpart of a timeline event trigger, awaited at a millisecond timestamp.
 */
namespace JalneTec.WelvaLio.Contract;

public interface ITimelineEventTriggerAsync
{
    Task TriggerAsync(Milliseconds timestampMS);
}
