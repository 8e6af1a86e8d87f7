/*
 * Wraps either a synchronous or an asynchronous delegate as a timeline event, and each constructor
 * stores only one of them. Trigger therefore does nothing for an async-only event, and
 * TriggerAsync returns a completed task for a sync-only one. The timestamp is ignored.
 */
namespace JalneTec.WelvaLio;

public class TimelineEventCustom : TimelineEvent, ITimelineEventTrigger, ITimelineEventTriggerAsync
{
    private readonly Action? action;
    private readonly Func<Task>? actionAsync;

    public TimelineEventCustom(string name, Action action) : this(action)
    {
        Name = name;
    }

    public TimelineEventCustom(string name, Func<Task> action) : this(action)
    {
        Name = name;
    }

    public TimelineEventCustom(Action action)
    {
        this.action = action;
    }

    public TimelineEventCustom(Func<Task> action)
    {
        this.actionAsync = action;
    }

    public void Trigger(Milliseconds timestampMS)
    {
        action?.Invoke();
    }

    public Task TriggerAsync(Milliseconds timestampMS)
    {
        return actionAsync?.Invoke() ?? Task.CompletedTask;
    }
}
