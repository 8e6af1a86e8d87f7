/*
 * Plays a loaded capture-cue player as a timeline event in two phases. Preload awaits the loader,
 * caps the player's duration, and wires the player's status and data streams and the event's
 * dimmers to an Instance. It then either lets the timeline instance apply its state or schedules
 * the start on the master clock, and finally releases the preload wait. TriggerAsync blocks until
 * that release, adds fades and exclusion, and sets the start signal. The Instance owns the player
 * and the subscriptions, and the timeline uses it to pause, resume, stop and sustain playback.
 */
using System.Reactive.Disposables;
using System.Reactive.Linq;

namespace JalneTec.WelvaLio;

/// <summary>
/// Plays a capture-cue file.
/// </summary>
public class TimelineEventCaptureCue(Func<Task<FilePlayer>> loader, int loop = 1, bool bounce = false) : DimmableTimelineEvent, ITimelineEventHasPreload
{
    public TimelineEventCaptureCue(string name, Func<Task<FilePlayer>> loader, int loop = 1, bool bounce = false) : this(loader, loop, bounce)
    {
        Name = name;
    }

    public override TimelineEventMainTypes MainType => TimelineEventMainTypes.Cue;

    public Action<ICuePlayer, IFader?, Milliseconds?>? ApplyExclusion { get; set; }

    public ITimelinePreloadInstance CreateInstance()
    {
        return new Instance
        {
            Parent = this
        };
    }

    public class Instance : ITimelinePreloadInstance, Contract.ITimelineEventBackground, IDisposable
    {
        public FilePlayer? Player { get; internal set; }

        /// <summary>
        /// Set at the end of Preload; TriggerAsync blocks on it so it never reads Player before the
        /// wiring is done.
        /// </summary>
        private readonly ManualResetEvent preloadEvent = new(false);
        public WaitHandle PreloadWaitHandle => preloadEvent;

        /// <summary>
        /// Set when playback completes, when TriggerAsync finds no player, or on Dispose.
        /// </summary>
        private readonly ManualResetEvent finished = new(false);
        public ManualResetEvent Finished => finished;

        /// <summary>
        /// Returns default(Milliseconds) while no player is loaded.
        /// </summary>
        public Milliseconds MasterClockMS => Player?.MasterClock ?? default;
        public Milliseconds? MasterClockOffset { get; set; }

        public Milliseconds? MaxDurationMS { get; set; }

        internal Milliseconds? ScheduledTriggerMS { get; set; }

        internal ManualResetEvent? StartSignal { get; set; }

        /// <summary>The event's dimmer and player subscriptions made in preload; they end with the instance.</summary>
        internal CompositeDisposable Subscriptions { get; } = new();

        internal void InternalFinished()
        {
            finished.Set();
        }

        internal void PreloadComplete()
        {
            preloadEvent.Set();
        }

        internal void WaitForPreload()
        {
            preloadEvent.WaitOne();
        }

        public void Dispose()
        {
            // Finished is set first so anything waiting on it is released before the subscriptions
            // and the player are torn down.
            InternalFinished();
            Subscriptions.Dispose();
            Player?.Dispose();
        }

        public void Stop()
        {
            Player?.StopPlayback();
        }

        public void SetMasterClockOffset(Milliseconds masterClockOffset)
        {
            MasterClockOffset = masterClockOffset;
            // Only an instance scheduled in Preload is moved, and the new start is offset plus
            // trigger time; for example, 2000 + 1500 = 3500.
            if (ScheduledTriggerMS.HasValue)
            {
                Player?.RescheduleStartIfNotStarted(masterClockOffset + ScheduledTriggerMS.Value);
            }
        }

        public void Pause()
        {
            Player?.Pause();
        }

        public void Resume()
        {
            Player?.Resume();
        }

        internal TimelineEventCaptureCue? Parent { get; set; }
        /// <summary>
        /// True only when the parent's loop count is not 1 and a player is loaded that is no longer
        /// waiting for its scheduled start.
        /// </summary>
        public bool SustainsThroughHold => Parent is { loop: not 1 } && Player is { } && !Player.AwaitingScheduledStart;
        public void BeginSustain()
        {
            var p = Player;
            if (p == null) return;
            // Clearing the forced cap lets a looping player run past its preload duration limit
            // while it is held.
            p.ForcedMaxDurationMS = null;
        }
        public void StopSustained(Milliseconds? fadeOutDuration)
        {
            var p = Player;
            if (p == null) return;
            // A null or too-short duration skips the fade, because the lifted comparison with null
            // is false.
            if (fadeOutDuration > Consts.MinimumFadeDuration) p.SetFadeOut(fadeOutDuration, null);
            p.StopAtCompletion();
        }
    }

    private readonly Func<Task<FilePlayer>> loader = loader;
    private readonly bool bounce = bounce;
    private readonly int loop = loop;

    public async Task Preload(ITimelinePreloadInstance preloadInstance, Milliseconds triggerMS, Contract.ITimelineInstance timelineInstance, Milliseconds scrubOffset)
    {
        var instance = preloadInstance as Instance ?? throw new ArgumentException("Invalid preload instance", nameof(preloadInstance));
        var player = await this.loader();

        Milliseconds? combinedMaxDuration = null;
        if (instance.MaxDurationMS != null)
        {
            combinedMaxDuration = instance.MaxDurationMS;
        }
        // Because the lifted comparison with a null combined value is false, the player's own
        // limit is used only when it is shorter than the instance limit. For example, instance
        // 5000 and player 3000 give 3000, instance 5000 and player 8000 give 5000, and no instance
        // limit forces nothing.
        if (player.MaxDurationMS is not null && player.MaxDurationMS < combinedMaxDuration)
        {
            combinedMaxDuration = player.MaxDurationMS;
        }
        if (combinedMaxDuration is not null)
        {
            player.ForcedMaxDurationMS = combinedMaxDuration;
        }

        // For each matching status value, the handler blocks in WaitForCompletion before marking
        // the instance finished.
        instance.Subscriptions.Add(player.PlaybackActive.Where(x => x == PlayerStatuses.WaitingForCompletion || x == PlayerStatuses.WaitingForTrigger).Subscribe(v =>
        {
            player.WaitForCompletion();
            instance.InternalFinished();
        }));

        instance.Subscriptions.Add(player.DataOperator.Subscribe(v =>
        {
            timelineInstance.TriggerDataOperation(v);
        }));

        // The returned start signal is set later, either below when the start is scheduled or in
        // TriggerAsync.
        instance.StartSignal = player.RestartPlayback(true, bounce, loop, startPos: scrubOffset);

        instance.Subscriptions.Add(Dimmer.Subscribe(v => player.ControllerDimmer = v));
        instance.Subscriptions.Add(EventDimmer.Subscribe(v => player.ControllerDimmer2 = v));
        instance.Subscriptions.Add(ControllerFadeDimmer.Subscribe(v => player.ControllerFadeDimmer = v));

        // Seed all three outputs with the current source values.
        Dimmer.OnNextCurrent();
        EventDimmer.OnNextCurrent();
        ControllerFadeDimmer.OnNextCurrent();

        instance.Player = player;

        // When the timeline instance applies its own state to the preloaded player, no scheduling
        // happens here.
        if (timelineInstance is TimelineInstance { } && ((TimelineInstance)timelineInstance).ApplyStateToPreloaded(instance))
        {
            // Did some stuff in ApplyStateToPreloaded
        }
        else if (instance.MasterClockOffset != null && scrubOffset <= Milliseconds.Zero
            // If capture has fade-in, deadline-setting logic in TimelineInstance can't catch it.
            // TimelineInstance will not know this player was paused and won't set a pause point.
            // Workaround: if a fade in is needed, make it start/behave like a normal audio/capture event
            //   (normal FilePlayers with fadein are started by TimelineInstance so inputed deadlines are enough there).
            && !(FadeInDuration > Consts.MinimumFadeDuration)
            )
        {
            instance.ScheduledTriggerMS = triggerMS;
            // The start time is master clock offset plus trigger time, for example 1000 + 2500 =
            // 3500, and setting the start signal now hands the timing to that schedule.
            player.ScheduleStart(instance.MasterClockOffset.Value + triggerMS);
            _ = instance.StartSignal?.Set();
        }

        // Runs after Player is assigned, and TriggerAsync can proceed only from this point.
        instance.PreloadComplete();
    }

    public Task TriggerAsync(ITimelinePreloadInstance preloadInstance, Milliseconds timestampMS, Milliseconds scrubOffset)
    {
        var instance = preloadInstance as Instance ?? throw new ArgumentException("Invalid preload instance", nameof(preloadInstance));
        instance.WaitForPreload();
        var player = instance.Player;
        // A missing player counts as finished at once so that waiters are not left blocked.
        if (player is null)
        {
            instance.InternalFinished();
            return Task.CompletedTask;
        }

        IFader? fader = null;
        var fadeInDuration = FadeInDuration;
        // A null duration or one at or below the minimum gives no fade-in and passes a null fader
        // to the exclusion callback.
        if (fadeInDuration > Consts.MinimumFadeDuration)
        {
            fader = player.AddFadeInDimmer(null, fadeInDuration.Value);
        }

        if (FadeOutDuration > Consts.MinimumFadeDuration)
        {
            player.SetFadeOut(FadeOutDuration, null);
        }

        player.WarnIfEndedBeforeItPlayed(Name);

        ApplyExclusion?.Invoke(player, fader, fadeInDuration);
        // Setting an already-set event again, as happens when Preload scheduled the start, has no
        // further effect.
        _ = instance.StartSignal?.Set();
        return Task.CompletedTask;
    }

    string? ITimelineEventHasPreload.Name => Name;
    int ITimelineEventHasPreload.Track => Track;
}
