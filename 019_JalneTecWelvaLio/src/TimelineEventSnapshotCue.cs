using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

public partial class TimelineEventSnapshotCue : DimmableTimelineEvent, ITimelineEventHasPreload
{
    public TimelineEventSnapshotCue(string name, Func<Task<StaticPlayer>> loader) : this(loader)
    {
        Name = name;
    }

    public TimelineEventSnapshotCue(Func<Task<StaticPlayer>> loader)
    {
        this.loader = loader;
    }

    public override TimelineEventMainTypes MainType => TimelineEventMainTypes.Cue;

    /// <summary>
    /// Optional hook run on trigger with the loaded player; null skips it.
    /// </summary>
    public Action<ICuePlayer, IFader?, Milliseconds?>? ApplyExclusion { get; set; }

    public ITimelinePreloadInstance CreateInstance()
    {
        return new Instance();
    }

    public async Task Preload(ITimelinePreloadInstance preloadInstance, Milliseconds triggerMS, ITimelineInstance timelineInstance, Milliseconds scrubOffset)
    {
        var instance = preloadInstance as Instance ?? throw new ArgumentException("Invalid preload instance", nameof(preloadInstance));

        // Load the player
        var player = await loader();

        // Apply max duration from the preload instance
        if (instance.MaxDurationMS != null && (player.MaxDurationMS == null || instance.MaxDurationMS < player.MaxDurationMS))
        {
            // The player keeps the shorter of its own limit and the instance limit.
            player.MaxDurationMS = instance.MaxDurationMS;
        }

        // Subscribe to the player status, as we need to turn off the timeline when the player does
        instance.Subscriptions.Add(player.PlaybackActive.Where(x => x == PlayerStatuses.Ended || x == PlayerStatuses.Stopped).Subscribe(_ =>
        {
            // Waits for the player to wind down before the timeline instance is told the event
            // finished.
            player.WaitForCompletion();
            instance.InternalFinished();
        }));

        // Subscribe to changes in dims
        instance.Subscriptions.Add(Dimmer.Subscribe(v => player.ControllerDimmer = v));
        instance.Subscriptions.Add(EventDimmer.Subscribe(v => player.ControllerDimmer2 = v));
        instance.Subscriptions.Add(ControllerFadeDimmer.Subscribe(v => player.ControllerFadeDimmer = v));

        // Cause dims to be pushed to the player, in the event that they are set before the cue is loaded from the trigger data
        Dimmer.OnNextCurrent();
        EventDimmer.OnNextCurrent();
        ControllerFadeDimmer.OnNextCurrent();

        // Set before fades and playback start so the trigger can find the player once preload is
        // released.
        instance.Player = player;

        // Fade In
        var fadeInDuration = FadeInDuration;
        if (fadeInDuration != null && fadeInDuration > Consts.MinimumFadeDuration)
        {
            // Fades shorter than the engine minimum are treated as none.
            player.AddFadeInDimmer(null, fadeInDuration.Value, null, null);
        }
        var fadeOutDuration = FadeOutDuration;
        if (fadeOutDuration != null && fadeOutDuration > Consts.MinimumFadeDuration)
        {
            player.SetFadeOut(fadeOutDuration.Value, null);
        }

        // Subscribe to data operations for mid-playback property changes
        instance.Subscriptions.Add(player.DataOperator.Subscribe(t => timelineInstance.TriggerDataOperation(t)));

        // Immediately start the player as close as possible to the trigger time.
        player.ResumePlayback(false, triggerMS, preloadInstance.MasterClockOffset);

        // Apply accumulated timeline state (properties, fades, triggers, sequence) that was set
        // during preload while the player didn't exist yet
        (timelineInstance as TimelineInstance)?.ApplyStateToPreloaded(instance);

        instance.PreloadComplete();
    }

    public Task TriggerAsync(ITimelinePreloadInstance preloadInstance, Milliseconds timestampMS, Milliseconds scrubOffset)
    {
        // check this is the correct instance
        var instance = preloadInstance as Instance ?? throw new ArgumentException("Invalid preload instance", nameof(preloadInstance));

        // Wait for preload to complete - we need to check if Player is set
        instance.WaitForPreload();

        var player = instance.Player;
        // With no player, the event completes at once instead of playing.
        if (player == null)
        {
            instance.InternalFinished();
            return Task.CompletedTask;
        }

        player.WarnIfEndedBeforeItPlayed(Name);

        ApplyExclusion?.Invoke(player, null, null);

        return Task.CompletedTask;
    }

    // ITimelineEventHasPreload
    string ITimelineEventHasPreload.Name => Name;
    int ITimelineEventHasPreload.Track => Track;
}
