/*
 * A timeline event fired synchronously at a given millisecond timestamp.
 */
namespace JalneTec.WelvaLio.Contract
{
    public interface ITimelineEventTrigger
    {
        void Trigger(Milliseconds timestampMS);
    }
}
