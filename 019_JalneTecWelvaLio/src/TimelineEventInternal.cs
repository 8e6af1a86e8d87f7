/*
 * Defines three internal timeline markers: an end marker that runs an optional callback with the
 * timeline instance, a fade-out marker, and a preload check that returns its callback's task.
 */
namespace JalneTec.WelvaLio;

internal class TimelineEventInternalEnd : TimelineEvent
{
    private readonly Action<TimelineInstance>? extraTrigger;

    public TimelineEventInternalEnd(Action<TimelineInstance>? extraTrigger)
    {
        Name = "InternalEnd";
        this.extraTrigger = extraTrigger;
    }

    public void Trigger(TimelineInstance instance, Milliseconds timestampMS)
    {
        extraTrigger?.Invoke(instance);
    }
}

internal class TimelineEventInternalFadeOut : TimelineEvent, ITimelineEventTrigger
{
    public TimelineEventInternalFadeOut()
    {
        Name = "InternalFadeOut";
    }

    public void Trigger(Milliseconds timestampMS)
    {
        // Parent is set when the event is added to a timeline; this marker's own timestamp becomes
        // the fade start, and the duration is null.
        Parent!.FadeOut(null, timestampMS);
    }
}

internal class TimelineEventInternalPreloadCheck : TimelineEvent
{
    private readonly Func<TimelineInstance, Task> action;

    public TimelineEventInternalPreloadCheck(Func<TimelineInstance, Task> action)
    {
        Name = "InternalPreloadCheck";
        this.action = action;
    }

    public Task TriggerAsync(TimelineInstance instance, Milliseconds timestampMS)
    {
        return action(instance);
    }
}
