using System.Numerics;

namespace JalneTec.WelvaLio;

/// <summary>
/// A beat the tracker has placed: its position in the analysed audio, where it
/// falls within the bar, and how sure the follower is of the tempo.
/// </summary>
public readonly record struct TrackedBeat(double Time, int BeatInBar, bool Locked, double Confidence,
    double BarConfidence, double PeriodSeconds);

/// <summary>
/// Beat, bar and tempo tracking on top of <see cref="OnsetStrengthEnvelope"/>:
/// one steady tempo, a beat to count in time with, and a downbeat marking the
/// start of each bar of four.
///
/// Every ten hops the autocorrelation of the last eight seconds of onset
/// strength is scored with a comb (the beat lag and its harmonics) weighted by a
/// tempo prior, and the beat phase is found by combing the recent envelope at
/// that period. Beats are placed on the grid as they fall due, raised through
/// <see cref="BeatEmitted"/>, and afterwards nudged toward the nearest strong
/// onset. A rival tempo must win decisively and persist before it replaces the
/// held one; a sustained phase shift moves the grid; long silence resets
/// everything.
///
/// Confidence combines how far the beats stand above the mean onset strength
/// with how much stronger they are than the off beats between them; the
/// tracker locks once it has stayed confident for a couple of beats and lets
/// go only after a sustained drop.
///
/// Bar position is inferred from per-slot accents: for every beat the low-band
/// strength around it and the spectral level change against the previous beat
/// are measured against their running means, accumulated per slot of the bar,
/// and the slot with the strongest accent is taken as the downbeat.
/// </summary>
public sealed class BeatTracker
{
	/// <summary>Lowest tempo found or followed, in beats per minute.</summary>
	public const double MinBpm = 60.0;

	/// <summary>Highest tempo found or followed, in beats per minute.</summary>
	public const double MaxBpm = 200.0;

	/// <summary>Beats in a bar; the downbeat falls on every fourth.</summary>
	public const int BeatsPerBar = 4;

	private const int Hps = 100;
	private const int HistoryHops = 800;               // eight seconds

	/// <summary>
	/// At 100 hops per second this is 30 hops (200 BPM); MaxLag below is 100 hops (60 BPM).
	/// </summary>
	private const double MinLag = Hps * 60.0 / MaxBpm; // beat period at the fastest supported tempo, in hops
	private const double MaxLag = Hps * 60.0 / MinBpm; // beat period at the slowest supported tempo, in hops
	private const double LagStep = 0.25;               // tempo candidate resolution, 0.25 hops (a beat at 140 BPM is 42.9 hops)
	private const int CombTeeth = 4;                   // harmonics summed when scoring a candidate lag
	private const int MaxAcfLag = 400;                 // autocorrelation lags examined, four seconds - four beats at the slowest tempo
	private const int WarmupHops = 260;                // 2.6 seconds of valid signal before the first estimate
	private const int AcfMinOverlap = 60;              // never correlate over fewer hops than this
	/// <summary>
	/// Also the cadence at which a rival tempo's hold and the phase check are re-evaluated.
	/// </summary>
	private const int EstimateEveryHops = 10;          // how often the estimate runs - tempo cannot change faster in a mix

	private const double PriorBpm = 120.0;             // tempo prior centre
	private const double PriorSigmaOctaves = 0.7;      // prior width, in octaves, for tempos below the centre
	private const double PriorSigmaFastOctaves = 0.35; // and for tempos above it, which are kept closer to the centre

	private const double SameTempoTolerance = 0.05;    // within 5% counts as the same tempo, not an alternative
	private const double TempoFollowRate = 0.2;        // how fast a held tempo follows a confirmed change

	private const double EstimatePullTolerance = 0.015; // a same-tempo comb must differ by this much before its lag may pull the placed grid

	private const double TempoChangeHoldSeconds = 4.0; // a decisively better tempo must persist this long before it is adopted
	private const double OctaveChangeHoldSeconds = 8.0; // a halving or doubling must persist longer, octave errors being the typical tracking mistake
	private const double FailingChangeHoldSeconds = 1.5; // while a locked grid's confidence is failing, a rival is adopted sooner
	private const double UnlockedChangeHoldSeconds = 0.5; // without a lock, a clear alternative that is not an octave shift is adopted quickly
	private const double ReplacedTempoLockDelaySeconds = 3.0; // after a tempo has been replaced, the new one waits this long before it may lock
	private const double TempoKeepFraction = 0.85;     // a challenger must clearly beat the held tempo, and must persist

	private const double ObserveWindowFraction = 0.2;  // the onset search around each placed beat, relative to the period
	private const double PeakSigmaFraction = 0.1;      // Gaussian weighting of a candidate onset around its predicted time
	private const double CorrectionGain = 0.3;         // how fully an observed offset adjusts the next beat
	private const double MaxCorrectionFraction = 0.05; // one beat's shift is capped at this fraction of the period
	private const double PeriodCorrectionGain = 0.06;  // how fully a sustained offset adjusts the beat period (ramp quantisation, hardware drift)
	private const double PeriodCorrectionLimit = 0.004; // per-beat fraction of the period
	private const double HitForCorrection = 1.5;       // an onset must stand 50% above the mean strength to re-anchor the beat

	private const int PhaseCombBeats = 8;              // beats of history combed together when fixing the phase
	private const double PhaseCombDecay = 0.8;         // how much each earlier beat counts relative to the one before it
	private const double RephaseFraction = 0.15;       // a sustained shift this large relative to the period re-anchors the grid
	private const double RephaseSalience = 1.4;        // and the combed alternative must stand this far above its neighbours
	private const double RephaseHoldSeconds = 1.5;     // the shift must persist this long before the grid moves
	private const double RephaseAgreeFraction = 0.1;   // a shift within this fraction of the period of the one followed continues the hold

	private const double HitSmoothing = 0.2;           // how fast the hit and off-beat ratios follow each observed beat
	private const double HitRatioFloor = 1.2;          // a typical beat this much above the mean strength starts to count as a hit
	private const double HitRatioSpan = 1.5;           // and counts fully this far above the floor
	private const double OnOffFloor = 1.0;             // contrast counts for nothing unless the beats are this much stronger than the hop between them
	private const double OnOffSpan = 0.6;              // and counts fully this far above it
	private const double ConfidenceFall = 0.5;         // a worse beat pulls the score down at this rate
	private const double ConfidenceRise = 0.25;        // a better one raises it at this rate

	private const double LockConfidence = 0.45;        // confident enough to call the tempo right
	private const int LockBeats = 2;                   // for this many consecutive beats before locking
	private const double UnlockConfidence = 0.25;      // below this a locked track lets go
	private const double UnlockHoldSeconds = 4.0;      // after at least this long, so a single rough stretch cannot unlock a stable song
	private const double SilenceHoldSeconds = 4.0;     // no pause within a song survives this; tempo, grid and confidence reset past it

	private const double MeanStrengthHops = 200.0;     // where the running mean of the onset strength forgets: two seconds

	private const double BarDecay = 0.85;              // each new beat keeps 85% of the accumulated evidence for its slot
	private const double BarLowWeight = 1.0;           // weight of the low-band strength in a beat's accent
	private const double BarChangeWeight = 1.0;        // weight of the spectral level change in a beat's accent
	private const double BarConfidenceScale = 2.0;     // the winner's gap over the other slots' mean, relative to the winner, is scaled by this
	private const double BarSwitchMargin = 0.15;       // a rival slot must stand this much above the current bar's to supersede it
	private const int BarLowSearchHops = 3;            // low-band levels are sampled up to this far from the beat they belong to

	private readonly double[] candidateLag;             // the tempo candidates, in hops
	private readonly double[] candidatePrior;           // the tempo prior of each candidate
	private readonly double[] candidateScore;           // each candidate's weighted comb score in the last estimate

	private readonly OnsetStrengthEnvelope envelope = new();
	/// <summary>
	/// Each ring slot is overwritten 800 hops later, so any read must first check that the hop is
	/// no older than HistoryHops and not newer than now.
	/// </summary>
	private readonly double[] strength = new double[HistoryHops];      // the detection-strength ring, indexed by hop mod 800
	private readonly double[] lowStrength = new double[HistoryHops];    // the low band's own detection function, the same ring
	private readonly float[] linear = new float[HistoryHops];           // the valid hops, mean-removed and in order, for the correlation
	private readonly double[] acf = new double[MaxAcfLag + 1];           // autocorrelation by lag
	/// <summary>
	/// Sized for the longest lag, because CombPhase scores up to ceil(lag) offsets.
	/// </summary>
	private readonly double[] phaseScore = new double[(int)MaxLag + 2]; // the comb score of every candidate beat time
	private readonly double[] barAccent = new double[BeatsPerBar];      // accent evidence accumulated for each slot of the bar
	private readonly double[] profileSum = new double[36]; // running minimum level of every analysis band during the open beat interval
	private readonly double[] previousProfile = new double[36];

	private long now = -1;          // the newest hop scanned; -1 until the first arrives
	private long validHops;         // hops with a signal; ages the running mean of the onset strength separately from the envelope
	private long silentHops;        // consecutive hops of silence, for resetting the track
	private double meanStrength;    // running mean of the strength over valid hops, for the hit ratio
	private bool hasTempo;          // a tempo estimate exists, though the track need not be confidently locked
	private double period;          // the beat period being followed, in hops
	private double challengerPeriod;
	private double tempoSalience;   // the comb salience backing the current tempo
	private long challengerSince = -1; // the hop a consistent better alternative first appeared, -1 when there is none
	private double nextBeat;        // predicted hop of the next beat, fractional
	private double lastEmitted = double.NegativeInfinity; // hop of the last beat actually raised, so an early emission is never repeated
	private bool emitted;           // the next beat has already been raised; cleared when the prediction advances
	private long beatIndex;
	private double rephaseOffset;   // beats the grid is moving toward, accumulated over a rephase hold
	private long rephaseSince = -1;
	private double hitRatio = 1.0;  // typical last beat over the mean strength
	private double offRatio = 1.0;  // typical hop between beats over the mean strength
	private int lockBeats;
	private long lockAllowedFrom;   // a fresh grid waits this long after a tempo has been replaced before it may lock again
	private long lowConfidenceSince = -1;
	private double meanLowAccent = 1.0; // track-wide mean low-band strength, so the accent is measured against typical music
	private double meanChangeAccent = 1.0; // and the mean tracked level change across any band

	public BeatTracker()
	{
		// Candidates run from 30 to 100 hops in quarter-hop steps: (100 - 30) / 0.25 + 1 = 281
		// lags.
		int lags = (int)Math.Round((MaxLag - MinLag) / LagStep) + 1;
		candidateLag = new double[lags];
		candidatePrior = new double[lags];
		candidateScore = new double[lags];

		for (int i = 0; i < lags; i++)
		{
			double lag = MinLag + i * LagStep;
			candidateLag[i] = lag;
			// The prior depends only on the lag, so it is computed once here instead of on every
			// estimate.
			candidatePrior[i] = Prior(lag);
		}
	}

	/// <summary>Raised with every beat, at the time it falls on. Set before processing; raised on the thread that pushes samples.</summary>
	public Action<TrackedBeat>? BeatEmitted { get; set; }

	/// <summary>Whether the follower is confident enough to call the tempo right.</summary>
	public bool Locked { get; private set; }

	/// <summary>Whether a tempo estimate exists, whether or not the track is yet confidently locked - the grid is placed from the estimate either way.</summary>
	public bool HasTempo => hasTempo;

	/// <summary>Current beat confidence, 0..1: how prominent the last beats were, weighted by the square root of how distinct they were from the off beats.</summary>
	public double Confidence { get; private set; }

	/// <summary>Confidence that the current downbeat assignment is right: the winning slot's accent gap over the mean of the other slots, relative to the winner.</summary>
	public double BarConfidence { get; private set; }

	/// <summary>Beat period being followed, in seconds. Zero before the first estimate.</summary>
	public double PeriodSeconds => hasTempo ? period / Hps : 0.0;

	/// <summary>Tempo being followed, in beats per minute. Zero before the first estimate.</summary>
	public double Bpm => hasTempo ? Hps * 60.0 / period : 0.0;

	/// <summary>Predicted time of the next beat, in analysed seconds.</summary>
	public double NextBeatTime => hasTempo ? envelope.TimeOfHop(nextBeat) : 0.0;

	/// <summary>One-based position the next beat has within the bar.</summary>
	public int NextBeatInBar => BeatInBar(beatIndex);

	/// <summary>The playhead in analysed seconds, the time of the newest hop analysed. Advances through silence as well.</summary>
	public double Time => envelope.TimeOfHop(now);

	/// <summary>The sample rate the tracker is configured for, or 0 before the first block.</summary>
	public int SampleRate => envelope.SampleRate;

	/// <summary>Comb salience behind the current tempo, relative to the autocorrelation at lag zero.</summary>
	public double TempoSalience => tempoSalience;

	/// <summary>Pushes mono samples in time order; may raise <see cref="BeatEmitted"/> zero or more times. A sample rate change restarts the track.</summary>
	public void Process(ReadOnlySpan<float> samples, int sampleRate)
	{
		if (sampleRate <= 0) return;

		// The first block also lands here, since the envelope reports 0 until it is configured.
		if (sampleRate != envelope.SampleRate)
		{
			envelope.Configure(sampleRate);
			ResetTracking();
			// Hop numbering restarts so that the ring slots and hop times line up with the freshly
			// configured envelope.
			now = -1;
		}

		foreach (var sample in samples)
			if (envelope.Push(sample)) Step();
	}

	/// <summary>Discards the signal history and everything tracked from it.</summary>
	public void Reset()
	{
		// An envelope that was never configured has nothing to discard.
		if (envelope.SampleRate > 0) envelope.Reset();
		ResetTracking();
		now = -1;
	}

	private void ResetTracking()
	{
		Array.Clear(strength);
		Array.Clear(lowStrength);
		validHops = 0;
		silentHops = 0;
		meanStrength = 0;
		hasTempo = false;
		period = 0;
		challengerSince = -1;
		tempoSalience = 0;
		lastEmitted = double.NegativeInfinity;
		emitted = false;
		beatIndex = 0;
		rephaseSince = -1;
		hitRatio = 1.0;
		offRatio = 1.0;
		lockBeats = 0;
		lockAllowedFrom = 0;
		lowConfidenceSince = -1;
		Locked = false;
		Confidence = 0;
		ResetBar();
	}

	private void ResetBar()
	{
		Array.Clear(barAccent);
		Array.Clear(profileSum);
		profileCount = 0;
		hasPreviousProfile = false;
		pendingLowAccent = 0;
		downbeatSlot = 0;
		BarConfidence = 0;
	}

	private void Step()
	{
		now++;
		// Strengths are written even during silence, so the ring stays continuous in hop time.
		int slot = (int)(now % HistoryHops);
		strength[slot] = envelope.Strength;
		lowStrength[slot] = envelope.LowStrength;

		if (envelope.Silent)
		{
			silentHops++;
			// The validHops/hasTempo guard makes the reset fire once per long silence, not on
			// every further silent hop.
			if (silentHops > SilenceHoldSeconds * Hps && (hasTempo || validHops > 0))
				ResetTracking();
		}
		else
		{
			silentHops = 0;
			validHops++;
			// This is a true average for the first 200 valid hops and an exponential mean with a
			// 1/200 weight after that.
			meanStrength += (envelope.Strength - meanStrength) / Math.Min(validHops, MeanStrengthHops);
			var profile = envelope.BandLevelsDb;
			for (int i = 0; i < profile.Length; i++)
				if (profileCount == 0 || profile[i] < profileSum[i]) profileSum[i] = profile[i];
			profileCount++;
		}

		if (hasTempo)
		{
			// Emission comes first, so the beat is raised on the hop it falls due and only judged
			// later.
			if (!emitted && now >= nextBeat) Emit();
			// Observation waits until the search window after the beat has been scanned, so onsets
			// slightly late are still seen.
			if (emitted && now >= nextBeat + ObserveWindowFraction * period) Observe();
		}

		// Estimation runs only on sounding hops after 2.6 s of signal, and on every tenth hop.
		if (silentHops == 0 && validHops >= WarmupHops && now % EstimateEveryHops == 0)
			Estimate();
	}

	private void Emit()
	{
		emitted = true;
		lastEmitted = nextBeat;
		CloseBeatProfile();
		// The beat is raised at its predicted time, before its onset has been heard; the nudge
		// only moves later beats.
		BeatEmitted?.Invoke(new TrackedBeat(envelope.TimeOfHop(nextBeat), BeatInBar(beatIndex), Locked, Confidence, BarConfidence, period / MaxLag));
	}

	/// <summary>Places the beat at its predicted hop, nudged toward the nearest onset, and judges it.</summary>
	private void Observe()
	{
		double predicted = nextBeat;
		double correction = 0;

		// During silence the beat stays on the prediction and is not judged.
		if (silentHops == 0)
		{
			double window = ObserveWindowFraction * period;
			double sigma = PeakSigmaFraction * period;
			double best = -1;
			long bestHop = -1;
			// The search covers whole hops within ±20% of the period; at a 50-hop period that is
			// ±10 hops.
			for (long hop = (long)Math.Ceiling(predicted - window); hop <= (long)Math.Floor(predicted + window); hop++)
			{
				// Hops not yet scanned, or already overwritten in the ring, are skipped.
				if (hop > now || now - hop >= HistoryHops) continue;
				double d = (hop - predicted) / sigma;
				// The Gaussian weight prefers onsets near the prediction, but the hit ratio below
				// uses the unweighted level.
				double level = Smoothed(hop) * Math.Exp(-0.5 * d * d);
				if (level > best) { best = level; bestHop = hop; }
			}

			double mean = Math.Max(meanStrength, 1e-6);
			double hit = bestHop < 0 ? 0 : Smoothed(bestHop) / mean;
			// The off-beat level is sampled half a period before the prediction, with the same
			// window.
			double off = MaxInWindow(predicted - period / 2, window) / mean;
			hitRatio += (hit - hitRatio) * HitSmoothing;
			offRatio += (off - offRatio) * HitSmoothing;

			// Only a clear onset re-anchors the grid, so quiet passages cannot drag the phase.
			if (bestHop >= 0 && hit >= HitForCorrection)
			{
				double observed = bestHop + ParabolicOffset(Smoothed(bestHop - 1), Smoothed(bestHop), Smoothed(bestHop + 1)) - predicted;
				double limit = MaxCorrectionFraction * period;
				// With a 50-hop period one beat moves at most 2.5 hops, and by 30% of the observed
				// offset.
				correction = Math.Clamp(CorrectionGain * observed, -limit, limit);

				double periodStep = PeriodCorrectionLimit * period;
				// The period moves by at most 0.4% per beat and always stays within the supported
				// tempo range.
				period = Math.Clamp(period + Math.Clamp(PeriodCorrectionGain * observed, -periodStep, periodStep), MinLag, MaxLag);
			}

			// The low band's strength around the beat feeds the bar accent.
			pendingLowAccent = MaxLowNear(predicted);

			UpdateConfidence();
		}

		// Advances from the prediction, not from the onset found, so the grid moves only by the
		// damped correction.
		nextBeat = predicted + correction + period;
		beatIndex++;
		emitted = false;
	}

	private void UpdateConfidence(bool restart = false)
	{
		// Prominence is 0 at a hit ratio of 1.2 or less and 1 from 2.7 upward.
		double prominence = Math.Clamp((hitRatio - HitRatioFloor) / HitRatioSpan, 0, 1);
		// Contrast is 0 when beats are no stronger than the off beats, and 1 when they are 1.6
		// times stronger.
		double contrast = Math.Clamp((hitRatio / Math.Max(offRatio, 1e-6) - 1.0) / OnOffSpan, 0, 1);
		// For example, prominence 0.8 with contrast 0.25 gives 0.8 × 0.5 = 0.4, just under the
		// lock threshold.
		double target = prominence * Math.Sqrt(contrast);
		if (restart)
		{
			Confidence = target;
		}
		else
		{
			// The score falls twice as fast as it rises, so a bad stretch shows up sooner than a
			// recovery.
			Confidence += (target - Confidence) * (target < Confidence ? ConfidenceFall : ConfidenceRise);
		}

		if (!Locked)
		{
			lockBeats = Confidence >= LockConfidence ? lockBeats + 1 : 0;
			// A replaced tempo counts its confident beats but may not lock before lockAllowedFrom.
			if (lockBeats >= LockBeats && now >= lockAllowedFrom)
			{
				Locked = true;
				lowConfidenceSince = -1;
			}
		}
		else if (Confidence < UnlockConfidence)
		{
			if (lowConfidenceSince < 0)
			{
				lowConfidenceSince = now;
			}
			else if (now - lowConfidenceSince >= UnlockHoldSeconds * Hps)
			{
				Locked = false;
				lockBeats = 0;
			}
		}
		else if (Confidence >= LockConfidence)
		{
			lowConfidenceSince = -1;
		}
	}

	private void Estimate()
	{
		int count = (int)Math.Min(validHops, HistoryHops);
		// The count never exceeds the hops scanned, so the start index now - count + 1 below is
		// never negative.
		count = (int)Math.Min(count, now + 1);
		int maxLag = Math.Min(MaxAcfLag, count - AcfMinOverlap);
		// Needs at least 62 lags, so that two teeth of the fastest candidate (30 hops) fit inside
		// the autocorrelation.
		if (maxLag < 2 * MinLag + 2) return;

		// Latest `count` strengths in time order, mean removed so an offset in the
		// envelope cannot masquerade as periodicity at long lags, then the
		// autocorrelation by direct dot products.
		double mean = 0;
		for (int i = 0; i < count; i++) mean += strength[(int)((now - count + 1 + i) % HistoryHops)];
		mean /= count;

		for (int i = 0; i < count; i++)
			linear[i] = (float)(strength[(int)((now - count + 1 + i) % HistoryHops)] - mean);
		var signal = linear.AsSpan(0, count);

		for (int shift = 0; shift <= maxLag; shift++)
			acf[shift] = Dot(signal.Slice(shift), signal[..(count - shift)]) / (count - shift);

		// A flat envelope has no periodicity to score.
		if (acf[0] <= 1e-9) return;

		// Score each candidate lag by how well its comb explains the
		// autocorrelation, weighted by the tempo prior.
		int best = -1;
		for (int i = 0; i < candidateLag.Length; i++)
		{
			double score = CombScore(candidateLag[i], maxLag) * candidatePrior[i];
			candidateScore[i] = score;
			if (best < 0 || score > candidateScore[best]) best = i;
		}

		if (best < 0 || candidateScore[best] <= 0) return;

		double lag = RefineLag(candidateLag[best], maxLag);
		double peakScore = candidateScore[best];

		// The first estimate adopts its best candidate whatever its level.
		if (!hasTempo)
		{
			// Salience is scored at the refined lag and measured against the energy at lag zero.
			tempoSalience = CombScore(lag, maxLag) / acf[0];
			AdoptTempo(lag);
			return;
		}

		// The held tempo is scored by the same comb and prior, so the comparison with the peak is
		// like for like.
		double incumbentScore = CombScore(period, maxLag) * Prior(period);
		bool samePeriod = Math.Abs(lag / period - 1.0) < SameTempoTolerance;

		// The placed grid keeps its tempo until an alternative wins decisively
		// and persists. A same-tempo estimate only nudges the period, so one
		// noisy estimate cannot shear off half a second of beats.
		if (samePeriod || incumbentScore >= TempoKeepFraction * peakScore)
		{
			challengerSince = -1;
			tempoSalience = CombScore(period, maxLag) / acf[0]; // against its own period's autocorrelation, not the strongest one's

			// Estimates within 1.5% of the held period leave it alone, so the beat-by-beat
			// corrections are not overridden.
			if (samePeriod && Math.Abs(lag / period - 1.0) > EstimatePullTolerance)
				period = Math.Clamp(period + (lag - period) * TempoFollowRate, MinLag, MaxLag);

			CheckPhase();
			return;
		}

		// A better comb: its period is smoothed between estimates while it stays
		// the same tempo, and the hold restarts when it changes.
		if (challengerSince < 0 || Math.Abs(lag / challengerPeriod - 1.0) >= SameTempoTolerance)
		{
			challengerPeriod = lag;
			challengerSince = now;
		}
		else
		{
			challengerPeriod += (lag - challengerPeriod) * TempoFollowRate;
		}

		double octaveRatio = challengerPeriod / period;
		// A ratio near 2 or near 0.5 counts as an octave shift; the tolerance is narrower on the
		// halving side.
		bool octaveShift = Math.Abs(octaveRatio - 2.0) < 0.1 || Math.Abs(octaveRatio - 0.5) < 0.05;
		// An octave shift waits 8 s and any other change waits 4 s; the cases below shorten these
		// holds.
		double hold = (octaveShift ? OctaveChangeHoldSeconds : TempoChangeHoldSeconds) * Hps;

		// Without a lock, or while a locked grid's confidence is failing, the
		// held tempo has little to defend and a challenger is adopted sooner.
		if (!Locked)
			hold = Math.Min(hold, (octaveShift ? TempoChangeHoldSeconds : UnlockedChangeHoldSeconds) * Hps);
		else if (lowConfidenceSince >= 0 || Confidence < UnlockConfidence)
			hold = Math.Min(hold, 1.5 * Hps);

		if (now - challengerSince >= hold)
		{
			tempoSalience = CombScore(lag, maxLag) / acf[0];
			AdoptTempo(challengerPeriod);
			return;
		}

		CheckPhase();
	}

	private void AdoptTempo(double lag)
	{
		period = lag;
		challengerSince = -1;
		rephaseSince = -1;

		// The phase comes from the comb itself, and the next beat is the first
		// grid position after now.
		double phase = CombPhase(lag, out _);
		double next = phase + lag;
		// Steps forward whole periods until the beat lies after now.
		for (; next <= now; next += lag) ;
		bool firstLock = !hasTempo;
		hasTempo = true;
		SetNextBeat(next);

		// Bar evidence gathered under another tempo measured other intervals;
		// downbeats start clean.
		ResetBar();
		// Ratios restart from the grid the new tempo would have had, not from beats observed under
		// the old one.
		RetrospectiveHits(phase, lag, out hitRatio, out offRatio);
		// The first tempo is judged by how its recent beats would have landed;
		// a replacing tempo has to show its beats land before it locks again.
		if (firstLock)
		{
			UpdateConfidence(restart: true);
			lockAllowedFrom = now;
			if (Confidence >= LockConfidence) lockBeats = 1; // one more confident beat locks it
		}
		else
		{
			UpdateConfidence();
			lockBeats = 0;
			lockAllowedFrom = now + (long)(ReplacedTempoLockDelaySeconds * Hps);
		}
	}

	/// <summary>
	/// The hit and off-beat ratios the recent beats would have had if a grid with this phase and lag had been placed from the start.
	/// </summary>
	private void RetrospectiveHits(double lastBeat, double lag, out double hit, out double off)
	{
		double mean = Math.Max(meanStrength, 1e-6);
		double window = ObserveWindowFraction * lag / 2;
		// Counts only whole beats that fit in the history, leaving one period of margin, capped at
		// eight.
		int beats = (int)Math.Min(8, (Math.Min(validHops, (long)HistoryHops) - lag) / lag);
		hit = 1.0;
		off = 1.0;
		// With fewer than two beats, both ratios stay neutral at 1.
		if (beats < 2) return;

		double hits = 0, offs = 0;
		for (int i = 0; i < beats; i++)
		{
			double at = lastBeat - i * lag;
			hits += MaxInWindow(at, window) / mean;
			offs += MaxInWindow(at - lag / 2, window) / mean;
		}
		hit = hits / beats;
		off = offs / beats;
	}

	/// <summary>
	/// Moves the next unobserved beat if the comb says the beats land elsewhere and keeps saying so for the rephase hold.
	/// </summary>
	private void CheckPhase()
	{
		// Once the next beat is raised, moving it would leave that emission off the grid.
		if (emitted) return;

		double combed = CombPhase(period, out double salience);
		double current = nextBeat - period;
		double gap = combed - current;
		// Wraps the gap into ±half a period, so a shift of a whole beat counts as no shift.
		gap -= Math.Round(gap / period) * period;

		if (Math.Abs(gap) < RephaseFraction * period || salience < RephaseSalience)
		{
			rephaseSince = -1;
			return;
		}

		// A new shift starts the hold; one that keeps agreeing is followed until the hold has passed.
		if (rephaseSince < 0 || Math.Abs(gap - rephaseOffset) > RephaseAgreeFraction * period)
		{
			rephaseSince = now;
			rephaseOffset = gap;
			return;
		}

		rephaseOffset += (gap - rephaseOffset) * CorrectionGain;
		if (now - rephaseSince < RephaseHoldSeconds * Hps) return;

		rephaseSince = -1;
		SetNextBeat(nextBeat + rephaseOffset);
		ResetBar(); // evidence gathered between different beats is no longer one grid's
	}

	/// <summary>
	/// The next beat, moved to the earliest grid position after now that lies at least half a period after the last beat raised.
	/// </summary>
	private void SetNextBeat(double next)
	{
		// Beats are never placed before now, nor within half a period of the last one raised, so
		// no beat is ever doubled.
		for (; next <= now || next - lastEmitted < period / 2; next += period) ;
		// Then steps back while an earlier grid slot still satisfies both rules, giving the
		// earliest valid beat.
		for (; next - period > now && next - period - lastEmitted >= period / 2; next -= period) ;
		nextBeat = next;
		emitted = false;
	}

	/// <summary>
	/// Comb-filter comparison of every candidate beat time over a window behind now:
	/// a beat sequence should light up onsets at every period multiple before it,
	/// not just the nearest one, so the off-by-half-a-beat grid loses to the
	/// true one even where a single backward correction cannot tell them apart.
	/// Returns the winning candidate's hop, refined to a fractional position.
	/// </summary>
	private double CombPhase(double lag, out double salience)
	{
		// At least one beat is always combed, even when there is too little history for more.
		int beats = (int)Math.Min(PhaseCombBeats, (Math.Min(validHops, (long)HistoryHops) - 2) / lag);
		beats = Math.Max(beats, 1);
		int window = (int)Math.Ceiling(lag);

		double total = 0;
		int best = 0;
		for (int offset = 0; offset < window; offset++)
		{
			double score = 0, weight = 1;
			for (int beat = 0; beat < beats; beat++)
			{
				// Beats are combed at fractional hops, so the teeth do not drift when the lag is
				// not a whole number.
				score += weight * SmoothedAt(now - offset - beat * lag);
				weight *= PhaseCombDecay;
			}

			phaseScore[offset] = score;
			total += score;
			if (score > phaseScore[best]) best = offset;
		}

		double mean = total / window;
		// Salience is the best offset against the mean of all offsets; RephaseSalience asks for at
		// least 1.4 times.
		salience = mean > 1e-9 ? phaseScore[best] / mean : 0;

		double refined = best;
		// An offset at either edge cannot be interpolated and stays a whole hop.
		if (best > 0 && best < window - 1)
			refined += ParabolicOffset(phaseScore[best - 1], phaseScore[best], phaseScore[best + 1]);
		return now - refined;
	}

	/// <summary>
	/// Refines the lag below the candidate resolution: the autocorrelation peak
	/// nearest the highest harmonic that fits is located and interpolated, then
	/// divided back down, so the error shrinks with the harmonic number.
	/// </summary>
	private double RefineLag(double lag, int maxLag)
	{
		int divisor = CombTeeth;
		while (divisor > 1 && divisor * lag + divisor + 1 > maxLag) divisor--;

		int center = (int)Math.Round(divisor * lag);
		int best = center;
		for (int c = Math.Max(center - divisor, 1); c <= Math.Min(center + divisor, maxLag - 1); c++)
			if (acf[c] > acf[best]) best = c;
		if (best <= 0 || best >= maxLag) return lag;

		// A half-hop error at the third harmonic shrinks to about 0.17 hops on the beat lag.
		return Math.Clamp((best + ParabolicOffset(acf[best - 1], acf[best], acf[best + 1])) / divisor, MinLag, MaxLag);
	}

	/// <summary>Mean autocorrelation along the lag's comb - its fundamental and up to three harmonics, each with a little tolerance for jitter - per tooth found.</summary>
	private double CombScore(double lag, int maxLag)
	{
		double total = 0;
		int found = 0;

		for (int tooth = 1; tooth <= CombTeeth; tooth++)
		{
			double target = tooth * lag;
			// The padding grows with the harmonic: 1 hop for the first two teeth, 2 for the third
			// and fourth.
			int pad = (tooth - 1) / 2 + 1;
			int from = (int)Math.Floor(target) - pad + 1;
			int to = (int)Math.Ceiling(target) + pad - 1;
			// Teeth are scanned in order, so once one falls past maxLag the rest would too.
			if (to > maxLag) break;

			double max = double.NegativeInfinity;
			for (int lag2 = Math.Max(from, 0); lag2 <= to; lag2++)
				if (acf[lag2] > max) max = acf[lag2];

			total += max;
			found++;
		}

		// A single tooth is too weak to score, and a negative mean counts as 0.
		return found >= 2 ? Math.Max(total / found, 0) : 0;
	}

	private static double Prior(double lag)
	{
		// 6000 / lag is the BPM. Lag 50 (120 BPM) gives a weight of 1; lag 100 (60 BPM) is one
		// octave slow, so 1 / 0.7 ≈ 1.43 sigma and a weight of about 0.36.
		double octavesFromPrior = Math.Log2(6000.0 / lag / PriorBpm);
		double sigma = octavesFromPrior / (octavesFromPrior > 0 ? PriorSigmaFastOctaves : PriorSigmaOctaves);
		return Math.Exp(-0.5 * sigma * sigma);
	}

	// Bar position from per-slot accent evidence: the low-band strength around
	// the beat and the band level change against the previous beat interval,
	// each against its running mean.
	private void CloseBeatProfile()
	{
		// An interval with no sounding hops leaves the bar evidence untouched.
		if (profileCount == 0) return;

		double levelChange = 0;
		for (int i = 0; i < profileSum.Length; i++)
		{
			double level = profileSum[i];
			if (hasPreviousProfile) levelChange += Math.Abs(level - previousProfile[i]);
			previousProfile[i] = level;
			// Clearing is safe because the next interval's first hop reseeds the minimum while
			// profileCount is 0.
			profileSum[i] = 0;
		}
		levelChange /= profileSum.Length;
		profileCount = 0;

		bool hadPrevious = hasPreviousProfile;
		hasPreviousProfile = true;
		// A level change needs two closed intervals, so the first interval only seeds
		// previousProfile.
		if (!hadPrevious || beatIndex == 0) return;

		long closedBeat = beatIndex - 1; // the interval just closed belongs to the previous beat
		// Both accent means follow slowly, with a weight of 0.05 per beat.
		meanLowAccent += (pendingLowAccent - meanLowAccent) * 0.05;
		meanChangeAccent += (levelChange - meanChangeAccent) * 0.05;
		double accent = BarLowWeight * pendingLowAccent / Math.Max(meanLowAccent, 1e-6)
			+ BarChangeWeight * levelChange / Math.Max(meanChangeAccent, 1e-6);

		int slot = (int)(closedBeat % BeatsPerBar);
		barAccent[slot] = barAccent[slot] * BarDecay + accent;

		int rival = 0;
		double total = 0;
		for (int i = 0; i < BeatsPerBar; i++)
		{
			total += barAccent[i];
			if (barAccent[i] > barAccent[rival]) rival = i;
		}
		// Requires a 15% margin, so two nearly equal slots do not swap the downbeat back and
		// forth.
		if (barAccent[rival] > barAccent[downbeatSlot] * (1.0 + BarSwitchMargin)) downbeatSlot = rival;

		double winner = barAccent[downbeatSlot];
		double runnerUp = (total - winner) / (BeatsPerBar - 1);
		// For example, a winner of 4 with others averaging 2 gives (4 - 2) / 4 × 2 = 1.
		BarConfidence = winner <= 1e-9 ? 0 : Math.Clamp((winner - runnerUp) / winner * BarConfidenceScale, 0, 1);
	}

	private double pendingLowAccent;    // strongest low-band detection strength around the last observed beat
	private bool hasPreviousProfile;    // a complete profile preceded the beat interval
	private int profileCount;           // valid hops covered by the current beat interval
	private int downbeatSlot;           // which slot of the bar the past accents picked (0 = beats from the first one)
	/// <summary>
	/// The double modulo keeps the position in 1..4 even when downbeatSlot exceeds the beat index.
	/// </summary>
	private int BeatInBar(long beat) => (int)(((beat - downbeatSlot) % BeatsPerBar + BeatsPerBar) % BeatsPerBar) + 1;

	// Strongest low-band detection strength at hops within BarLowSearchHops of
	// the beat; hops not yet analysed count for nothing.
	private double MaxLowNear(double hop)
	{
		double best = 0;
		for (long h = (long)Math.Round(hop) - BarLowSearchHops; h <= (long)Math.Round(hop) + BarLowSearchHops; h++)
		{
			if (h < 0 || h > now || now - h >= HistoryHops) continue;
			best = Math.Max(best, lowStrength[(int)(h % HistoryHops)]);
		}
		return best;
	}

	/// <summary>Largest smoothed strength over whole hops within the half-width of the center, already-scanned hops only.</summary>
	private double MaxInWindow(double center, double halfWidth)
	{
		double best = 0;
		for (long hop = (long)Math.Ceiling(center - halfWidth); hop <= (long)Math.Floor(center + halfWidth); hop++)
		{
			if (hop < 0 || hop > now || now - hop >= HistoryHops) continue;
			best = Math.Max(best, Smoothed(hop));
		}
		return best;
	}

	private double Smoothed(long hop)
	{
		double at = Raw(hop);
		double lower = hop - 1 >= 0 ? Raw(hop - 1) : at;
		// A hop after now is not yet known, so the centre value stands in for it.
		double past = hop + 1 <= now ? Raw(hop + 1) : at;
		return (lower + 2 * at + past) / 4;
	}

	private double SmoothedAt(double hop)
	{
		long whole = (long)Math.Floor(hop);
		double frac = hop - whole;
		// A whole hop reads only that hop, never the one after it.
		return Smoothed(whole) * (1 - frac) + (frac > 0 ? Smoothed(whole + 1) * frac : 0);
	}

	private double Raw(long hop) => hop < 0 || hop > now || now - hop >= HistoryHops ? 0 : strength[(int)(hop % HistoryHops)];

	/// <summary>Sum of the products, both assumed of equal length.</summary>
	private static double Dot(ReadOnlySpan<float> a, ReadOnlySpan<float> b)
	{
		int i = 0;
		var sum = Vector<float>.Zero;
		// Whole vectors first; the scalar loop below adds the remaining elements.
		for (; i <= a.Length - Vector<float>.Count; i += Vector<float>.Count)
			sum += new Vector<float>(a.Slice(i)) * new Vector<float>(b.Slice(i));

		double total = Vector.Sum(sum);
		for (; i < a.Length; i++) total += a[i] * b[i];
		return total;
	}

	/// <summary>Offset of the three-point parabola's vertex from the center sample, in sample widths, at most half either way.</summary>
	private static double ParabolicOffset(double left, double center, double right)
	{
		double denom = left - 2 * center + right;
		if (Math.Abs(denom) < 1e-12) return 0;
		// Equal neighbours give 0; the vertex is kept within the centre sample's half-width either
		// way.
		return Math.Clamp(0.5 * (left - right) / denom, -0.5, 0.5);
	}
}
