/*
 * Follows a shared playback through dimmer level changes, fade requests, timeline data operations,
 * and pause and resume calls.
 */
namespace JalneTec.WelvaLio.Contract
{
    public interface ISyncItem
    {
        void SetInitialDimmer(double value);

        void DimmerChanged(double value);

        void FadeCompleted();

        void FadeTo(Milliseconds duration, double endValue);

        void FadeOut(Milliseconds duration);

        void DataOperation(Milliseconds position, TriggerDataOperations operation);

        void Pause();

        void Resume();
    }
}
