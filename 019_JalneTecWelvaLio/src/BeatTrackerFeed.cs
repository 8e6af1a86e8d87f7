using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

/// <summary>
/// Beat/bar/tempo analysis of a cue's audio, streamed through
/// <see cref="BeatTracker"/> as playback (or scrubbing) reaches each new part of
/// the file, with the grid placed on the device clock by relating file samples
/// to the device ticks they were observed at.
/// </summary>
internal sealed class BeatTrackerFeed
{
	/// <summary>
	/// How far the clock offset may rise per device tick between observations; a lower offset is taken at once.
	/// </summary>
	private const double DriftAllowance = 0.0005;

	private readonly Action<AudioBeat> publish;
	private readonly double ticksPerSecond;
	private readonly BeatTracker tracker = new();

	private long nextSample = -1;                      // first file sample the tracker has not seen; -1 before the first feed
	private long streamStart;                          // file sample the tracker clock starts at, for timestamping
	private int sampleRate;
	private bool hasOffset;
	private double offsetTicks;                        // device ticks minus audio ticks, by the observations so far
	private long lastObservation;

	public BeatTrackerFeed(Action<AudioBeat> publish, double ticksPerSecond)
	{
		this.publish = publish;
		this.ticksPerSecond = ticksPerSecond;
		tracker.BeatEmitted = OnBeat;
	}

	public BeatTracker Tracker => tracker;

	/// <summary>File sample after the last one analysed, or -1 while the feed is empty.</summary>
	public long NextSample => nextSample;

	/// <summary>The grid's current state on the device clock, or an empty beat grid when there is no tempo to report or no clock to place it on.</summary>
	public AudioBeatGrid Grid => tracker.HasTempo && hasOffset
		? new AudioBeatGrid(tracker.Locked, tracker.Confidence, tracker.BarConfidence, tracker.Bpm, tracker.PeriodSeconds,
			ToTimestamp(tracker.NextBeatTime), tracker.NextBeatInBar)
		: default;

	public void Reset()
	{
		tracker.Reset();
		nextSample = -1;
		hasOffset = false;
	}

	/// <summary>Pushes cached samples starting at <paramref name="firstSample"/>. A gap, a jump back of more than a second, or a sample rate change restarts the analysis; samples already analysed are skipped.</summary>
	public void Feed(ReadOnlySpan<float> samples, long firstSample, int rate)
	{
		if (samples.IsEmpty || rate <= 0) return;

		if (nextSample >= 0)
		{
			long end = firstSample + samples.Length;
			// Restarts on a rate change, on a gap ahead of the analysed audio, or when the block
			// ends more than one second (rate samples) before it.
			if (rate != sampleRate || firstSample > nextSample || end < nextSample - rate) { Reset(); }
			else
			{
				// The block was analysed already.
				if (end <= nextSample) return;
				// Drops the overlap, so each file sample reaches the tracker only once.
				if (firstSample < nextSample) { samples = samples[(int)(nextSample - firstSample)..]; firstSample = nextSample; }
			}
		}

		// A new stream's clock relation is unknown until the next clock observation.
		if (nextSample < 0) { streamStart = firstSample; sampleRate = rate; hasOffset = false; }
		tracker.Process(samples, rate);
		nextSample = firstSample + samples.Length;
	}

	/// <summary>Relates a file sample to the device tick it was observed at; the offset follows lower observations at once and rises only by the drift allowance.</summary>
	public void ObserveClock(long sample, long timestamp)
	{
		if (nextSample < 0 || sampleRate <= 0) return;

		// The file position is turned into device ticks from the stream start and subtracted from
		// the observed tick.
		double offsetNow = timestamp - (double)(sample - streamStart) / sampleRate * ticksPerSecond;
		if (!hasOffset) { offsetTicks = offsetNow; hasOffset = true; }
		else
		{
			double allowance = Math.Max(0, timestamp - lastObservation) * DriftAllowance;
			// The lowest offset seen is trusted, since late observations push it up; it may rise
			// by only 0.0005 ticks per tick elapsed.
			offsetTicks = Math.Min(offsetNow, offsetTicks + allowance);
		}
		lastObservation = timestamp;
	}

	/// <summary>Device tick the given time in the analysed audio falls at, by the current clock relation.</summary>
	public long ToTimestamp(double audioSeconds) => (long)(offsetTicks + audioSeconds * ticksPerSecond);

	private void OnBeat(TrackedBeat beat)
	{
		// Beats are dropped until a clock observation can place them on the device clock.
		if (!hasOffset) return;
		publish(new AudioBeat(ToTimestamp(beat.Time), beat.BeatInBar, beat.Locked, beat.Confidence,
			beat.BarConfidence, beat.PeriodSeconds));
	}
}
