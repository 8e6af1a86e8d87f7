using System.Runtime.CompilerServices;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

/// <summary>
/// Timeline event that runs async start and stop actions with fade support.
/// </summary>
public partial class TimelineEventPreset : DimmableTimelineEvent, ITimelineEventHasPreload
{
    /// <summary>
    /// Runs once per trigger after preload; an unskipped trigger always awaits it before any
    /// max-duration timer is scheduled.
    /// </summary>
    private readonly Func<Task> startAction;
    /// <summary>
    /// Shared by every Instance created here; the nullable value is the fade-out length passed
    /// through on stop.
    /// </summary>
    private readonly Action<Milliseconds?> stopAction;

    public TimelineEventPreset(string name, Func<Task> startAction, Action<Milliseconds?> stopAction)
    {
        Name = name;
        this.startAction = startAction;
        this.stopAction = stopAction;
    }

    public override TimelineEventMainTypes MainType => TimelineEventMainTypes.Status;
    public Milliseconds? MaxDurationMS { get; set; }

    public ITimelinePreloadInstance CreateInstance()
    {
        return new Instance(stopAction);
    }

    public Task Preload(ITimelinePreloadInstance preloadInstance, Milliseconds triggerMS, ITimelineInstance timelineInstance, Milliseconds scrubOffset)
    {
        var instance = preloadInstance as Instance ?? throw new ArgumentException("Invalid preload instance", nameof(preloadInstance));

        // Store scrub offset for later use in Trigger
        instance.ScrubOffset = scrubOffset > Milliseconds.Zero ? scrubOffset : Milliseconds.Zero;

        // Check if scrub offset exceeds max duration - skip entirely if so
        var maxDuration = instance.MaxDurationMS;
        // The effective limit is the smaller of the instance and event limits; null on either side
        // means that side imposes none.
        if (MaxDurationMS.HasValue && (maxDuration == null || MaxDurationMS.Value < maxDuration.Value))
            maxDuration = MaxDurationMS;

        // A scrub landing at or past the limit (e.g. offset 5000 with limit 5000) finishes the
        // instance here, so the trigger never runs the start action.
        if (maxDuration.HasValue && instance.ScrubOffset >= maxDuration.Value)
        {
            instance.SkipTrigger = true;
            instance.PreloadComplete();
            instance.InternalFinished();
            return Task.CompletedTask;
        }

        // Subscribe to dimmer changes - stop early if dimmer goes below 1.0
        var fadeOutDuration = FadeOutDuration;
        // Any dimmer value below 1.0 ends the event with the event's fade-out, even after only a
        // slight dim.
        instance.DimmerSubscription = ControllerFadeDimmer.Subscribe(v =>
        {
            if (v < 1.0)
            {
                instance.StopWithFade(fadeOutDuration);
            }
        });

        instance.PreloadComplete();
        return Task.CompletedTask;
    }

    public async Task TriggerAsync(ITimelinePreloadInstance preloadInstance, Milliseconds timestampMS, Milliseconds scrubOffset)
    {
        var instance = preloadInstance as Instance ?? throw new ArgumentException("Invalid preload instance", nameof(preloadInstance));
        // Releases anything waiting on preload even when the trigger comes straight from a skipped
        // preload.
        instance.PreloadComplete();

        // Skip if scrub offset exceeded max duration in Preload
        if (instance.SkipTrigger)
        {
            return;
        }

        // Execute the start action
        await startAction();

        // Calculate remaining max duration based on scrub offset
        var maxDuration = instance.MaxDurationMS;
        if (MaxDurationMS.HasValue && (maxDuration == null || MaxDurationMS.Value < maxDuration.Value))
            maxDuration = MaxDurationMS;

        // Only the time left after the scrub point is waited, e.g. limit 10000 with offset 3000
        // leaves 7000.
        if (maxDuration.HasValue && instance.ScrubOffset > Milliseconds.Zero)
        {
            maxDuration = maxDuration - instance.ScrubOffset;
        }

        if (maxDuration.HasValue && maxDuration.Value > Milliseconds.Zero)
        {
            // Start a task to stop after max duration
            var fadeOutDuration = FadeOutDuration;
            // The cast assumes the remaining duration fits in an int number of milliseconds.
            var delayMs = (int)maxDuration.Value.InternalValue;

            // Adjust delay if fade out is needed
            if (fadeOutDuration.HasValue && fadeOutDuration.Value > Consts.MinimumFadeDuration)
            {
                // Start fade earlier so it completes at max duration
                delayMs = Math.Max(0, delayMs - (int)fadeOutDuration.Value.InternalValue);
            }

            // Cancelling this token abandons the pending stop, so a timeline that ends earlier
            // does not stop the event a second time.
            var ct = instance.DurationCancellationToken;
            // Fire-and-forget so the trigger returns at once; the delay and stop run in the
            // background.
            _ = Task.Run(async () =>
            {
                try
                {
                    // Fades longer than the remaining time start at once, e.g. 2000 left with a
                    // 3000 fade gives a delay of 0.
                    await Task.Delay(delayMs, ct);
                    instance.StopWithFade(fadeOutDuration);
                }
                catch (OperationCanceledException)
                {
                    // Timeline stopped or ended before max duration elapsed
                }
            }, ct);
        }
    }

    // ITimelineEventHasPreload
    string ITimelineEventHasPreload.Name => Name;
    int ITimelineEventHasPreload.Track => Track;
}
