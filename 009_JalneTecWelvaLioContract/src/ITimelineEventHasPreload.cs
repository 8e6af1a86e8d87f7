/*
 * A timeline event whose per-run instance from CreateInstance is passed to Preload ahead of its
 * trigger time, then to TriggerAsync with a scrub offset.
 */
namespace JalneTec.WelvaLio.Contract;

public interface ITimelineEventHasPreload
{
    string Name { get; }

    ITimelinePreloadInstance CreateInstance();

    Task Preload(ITimelinePreloadInstance preloadInstance, Milliseconds triggerMS, ITimelineInstance timelineInstance, Milliseconds scrubOffset);

    Task TriggerAsync(ITimelinePreloadInstance preloadInstance, Milliseconds timestampMS, Milliseconds scrubOffset);

    int Track { get; }

    TimelineEventMainTypes MainType { get; }
}
