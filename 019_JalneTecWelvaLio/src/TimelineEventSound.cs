/*
 * Plays a sound as a timeline event in two steps: Preload gets a player from the supplied loader,
 * ties its volume to the product of three dimmers and the per-event volume, then signals
 * completion. TriggerAsync waits for that signal, adjusts the seek for scrubbing, and starts
 * playback with fades and the loop count. The preload instance carries the player, scrub offset
 * and subscriptions between the two calls.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

public partial class TimelineEventSound : DimmableTimelineEvent, ITimelineEventHasPreload
{
	private readonly Func<Milliseconds?, Task<ISoundPlayer?>> loader;
	private readonly int loop;

	public double Pan { get; set; }

	public int? PlaybackLayer { get; set; }

	public Action<ISoundPlayer, Milliseconds?>? ApplyExclusion { get; set; }

	public TimelineEventSound(string name, Func<Milliseconds?, Task<ISoundPlayer?>> loader, int loop = 1)
		: this(loader, loop)
	{
		Name = name;
	}

	/// <summary>Per-event volume (0–1), applied in addition to dimmer/fades.</summary>
	public Haukcode.Reactive.Subjects.ISubjectWithValue<double> Volume { get; } = new Haukcode.Reactive.Subjects.SubjectWithValue<double>(1, false);

	public TimelineEventSound(Func<Milliseconds?, Task<ISoundPlayer?>> loader, int loop = 1)
	{
		this.loader = loader;
		this.loop = loop;
	}

	public override TimelineEventMainTypes MainType => TimelineEventMainTypes.Sound;

	public ITimelinePreloadInstance CreateInstance()
	{
		return new Instance { Parent = this };
	}

	public async Task Preload(ITimelinePreloadInstance preloadInstance, Milliseconds triggerMS, ITimelineInstance timelineInstance, Milliseconds scrubOffset)
	{
		if (preloadInstance is not Instance instance)
			throw new ArgumentException("Invalid preload instance", nameof(preloadInstance));

		// Negative scrub offsets are clamped to zero, so TriggerAsync only ever seeks forward.
		instance.ScrubOffset = scrubOffset > Milliseconds.Zero ? scrubOffset : Milliseconds.Zero;

		try
		{
		var player = await loader.Invoke(instance.MaxDurationMS).ConfigureAwait(false);
		if (player != null)
		{
			instance.Subscriptions.Add(player.DonePlayingObservable.Subscribe(_ => instance.InternalFinished()));
			instance.Subscriptions.Add(Dimmer.Subscribe(_ => SetVolume(player)));
			instance.Subscriptions.Add(EventDimmer.Subscribe(_ => SetVolume(player)));
			instance.Subscriptions.Add(ControllerFadeDimmer.Subscribe(_ => SetVolume(player)));
			instance.Subscriptions.Add(Volume.Subscribe(_ => SetVolume(player)));
			// Re-emitting the current values sets the player's volume right away instead of
			// waiting for the next change.
			Dimmer.OnNextCurrent();
			EventDimmer.OnNextCurrent();
			ControllerFadeDimmer.OnNextCurrent();
			Volume.OnNextCurrent();
			player.PlaybackLayer = PlaybackLayer;
			instance.Player = player;
		}
		}
		finally
		{
			// Runs in finally so that a throwing or null loader still releases WaitForPreload in
			// TriggerAsync.
			instance.PreloadComplete();
		}
	}

	private void SetVolume(ISoundPlayer player)
	{
		// Example: dimmers 0.5, 1 and 0.8 with volume 0.5 give a player volume of 0.2.
		player.Volume = Dimmer.Value * EventDimmer.Value * ControllerFadeDimmer.Value * Volume.Value;
	}

	public Task TriggerAsync(ITimelinePreloadInstance preloadInstance, Milliseconds timestampMS, Milliseconds scrubOffset)
	{
		if (preloadInstance is not Instance instance)
			throw new ArgumentException("Invalid preload instance", nameof(preloadInstance));

		instance.WaitForPreload();

		var player = instance.Player;
		if (player == null)
		{
			instance.InternalFinished();
			return Task.CompletedTask;
		}

		var seekTo = instance.ScrubOffset;
		if (seekTo > Milliseconds.Zero)
		{
			var dur = player.DurationMS;
			if (dur != null && dur.Value > Milliseconds.Zero)
			{
				// An offset past the end finishes the event without playing. With loop 1 it is
				// compared with one duration; with a larger loop it is compared with the total, so
				// 3 loops of 2000 ms end at 6000.
				if (loop == 1 ? seekTo >= dur.Value : loop > 1 && seekTo >= dur.Value * loop)
				{
					instance.InternalFinished();
					return Task.CompletedTask;
				}
				// For looping sounds the seek wraps into a single pass, so 4500 ms into a 2000 ms
				// clip becomes 500.
				if (loop != 1)
					seekTo = Milliseconds.FromMS(seekTo.InternalValue % dur.Value.InternalValue);
			}
		}

		var fadeInDuration = FadeInDuration;
		// Starts silent so the fade-in rises from zero; fades at or below the minimum are ignored.
		if (fadeInDuration is { } fadeMs && fadeMs > Consts.MinimumFadeDuration)
			player.SetInitialDimmer(0);

		player.Pan = Pan;

		// The exclusion receives the fade length only when it exceeds the minimum, otherwise null.
		ApplyExclusion?.Invoke(player, fadeInDuration is { } fd && fd > Consts.MinimumFadeDuration ? fd : null);

		player.Play(loop, fadeInDuration, FadeOutDuration, seekTo);

		return Task.CompletedTask;
	}

	string ITimelineEventHasPreload.Name => Name;
	int ITimelineEventHasPreload.Track => Track;
}
