/*
 * Pairs one timeline event with its timestamp and owning timeline instance, plus a flag for
 * entries meant only for preloading.
 */
namespace JalneTec.WelvaLio;

internal class TimelineEventInstance(Milliseconds timestampMS, TimelineEvent timelineEvent, TimelineInstance instance, bool preloadOnly)
{
    public TimelineEvent Event { get; set; } = timelineEvent;
    public Milliseconds TimestampMS { get; set; } = timestampMS;
    public TimelineInstance Instance { get; set; } = instance;
    public bool PreloadOnly { get; set; } = preloadOnly;
}
