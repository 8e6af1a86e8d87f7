/*
 * Turns per-frame audio analysis into a smoothed 0..1 activity score, an energy band, a
 * Silent/Ambient/Beat state and one-shot events. Process is called once per frame with a rising
 * clock. It measures level, updates decaying onset and kick rates, blends four components into
 * activity, runs the state machine, then feeds quarter-second blocks into a spectral novelty
 * detector. Drop and Breakdown tagging, novelty-driven section changes and silence handling share
 * the lastChange, stateSince and watch-window fields, so the step order inside Process matters.
 * Results are read from properties after each call, and Events holds only that frame's events.
 */
using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;
using System;
using System.Runtime.CompilerServices;

namespace JalneTec.RalriTia.Models;

public sealed class MusicSignalTracker
{
    /// <summary>
    /// Times below are in seconds, levels in dB, and activity-style values on a 0..1 scale.
    /// </summary>
    private const double LoudnessLogK = 9.0;
    private const double OnsetRateTauSeconds = 2.0;
    private const double BusyOnsetRate = 4.0;
    private const double FullKickRate = 2.0;
    /// <summary>
    /// The four weights sum to 1.0, so the composite stays within 0..1 when each component does.
    /// </summary>
    private const double LoudnessWeight = 0.1;
    private const double DynamicsWeight = 0.3;
    private const double DensityWeight = 0.3;
    private const double KickWeight = 0.3;
    private const double DynamicsFastSeconds = 1.0;
    private const double DynamicsPeakRiseSeconds = 2.0;
    private const double DynamicsPeakFallDbPerSecond = 0.1;
    private const double DynamicsSpanDb = 4.0;
    private const double ActivityAttackSeconds = 1.0;
    private const double ActivityReleaseSeconds = 4.0;
    private const double RangeInitial = 0.8;
    private const double RangeFloor = 0.8;
    private const double RangeRiseSeconds = 10.0;
    private const double RangeFallHalfLifeSeconds = 180.0;
    private const double RangeTarget = 0.9;
    public const double MinActivityGain = -1.0;
    public const double MaxActivityGain = 1.0;
    /// <summary>
    /// Bands climb as soon as Activity reaches an edge but fall only once it drops this far below
    /// the lower edge.
    /// </summary>
    private const double BandHysteresis = 0.05;
    public const double DefaultSilenceFloorDb = -50.0;
    public const double MeasuredFloorMarginDb = 6.0;
    public const double MeasuredRoomPercentile = 0.95;
    public const double MinSilenceFloorDb = -54.0;
    public const double MaxSilenceFloorDb = -10.0;
    /// <summary>
    /// Music counts as audible again only this many dB above the silence floor, which leaves a gap
    /// between the enter and exit thresholds.
    /// </summary>
    private const double SilenceHysteresisDb = 4.0;
    private const double LevelSmoothingSeconds = 0.3;
    private const double MinLevelDb = -120.0;
    private const double SilenceEnterSeconds = 3.0;
    private const double SilenceExitSeconds = 1.0;
    private const double KickRateTauSeconds = 2.0;
    private const double KickWindowSeconds = 3.0;
    private const int KickEnterCount = 3;
    private const int KickExitCount = 1;
    private const double KickEnterHoldSeconds = 1.0;
    private const double KickExitHoldSeconds = 1.5;
    private const int KickRingSize = 32;
    private const double DropActivityJump = 0.2;
    private const double BreakdownActivityFall = 0.2;
    private const double DropWatchSeconds = 4.0;
    private const double BreakdownWatchSeconds = 6.0;
    private const int ActivityHistoryBlocks = 32;
    private const double TagBaselineSettleSeconds = 4.0;
    private const double MinTaggedStateSeconds = 5.0;
    private const double DropMaxBaseline = 0.6;
    private const double BlockSeconds = 0.25;
    private const int RecentBlocks = 16;
    private const int OlderBlocks = 32;
    private const int HistoryBlocks = 48;
    private const int FeatureCount = 7;
    private const double NoveltyThresholdMin = 0.12;
    private const double NoveltyAdaptiveFactor = 1.25;
    private const double NoveltyMeanTauSeconds = 30.0;
    private const double NoveltyRearmFraction = 0.7;
    private const double SectionRefractorySeconds = 6.0;
    private const double SectionHoldSeconds = 6.0;
    private const double KickPausePendingSeconds = 0.75;
    private const double MaxFrameGapSeconds = 1.0;
    private const double MaxStepSeconds = 0.1;
    private const int MaxEventsPerFrame = 4;

    /// <summary>
    /// Lower edges of bands 1 through 4; activity below 0.15 is band 0.
    /// </summary>
    private static readonly double[] BandEdges = new double[] { 0.15, 0.4, 0.65, 0.85 };

    /// <summary>
    /// Reused every frame; Process clears the count before collecting new events.
    /// </summary>
    private readonly MusicEventKinds[] events = new MusicEventKinds[MaxEventsPerFrame];
    /// <summary>
    /// Ring buffer of recent kick times; kickPos is the next write slot and kickCount saturates at
    /// the capacity.
    /// </summary>
    private readonly double[] kickTimes = new double[KickRingSize];
    private readonly double[] activityHistory = new double[ActivityHistoryBlocks];
    private readonly double[] activityHistoryTimes = new double[ActivityHistoryBlocks];
    /// <summary>
    /// Flattened ring of per-block feature averages, laid out as block index times FeatureCount
    /// plus feature index.
    /// </summary>
    private readonly double[] featureHistory = new double[HistoryBlocks * FeatureCount];
    private readonly double[] blockSums = new double[FeatureCount];

    private int eventCount;
    private bool started;
    private double lastNow;
    private double activityGain;
    private double gainFactor = 1.0;
    private int kickCount;
    private int kickPos;
    private double lastKickTime = double.NegativeInfinity;
    private double onsetRate;
    private double kickRate;
    /// <summary>
    /// Fast and slow dB followers for the dynamics component; NaN until the first audible frame
    /// seeds both.
    /// </summary>
    private double fastLevelDb = double.NaN;
    private double slowLevelDb = double.NaN;
    private double smoothedComposite;
    /// <summary>
    /// Divisor that normalises activity; it tracks the highest recent composite and never decays
    /// below RangeFloor.
    /// </summary>
    private double rangeReference = RangeInitial;
    private double smoothedLevelDb = double.NaN;
    private double silenceFloorDb = DefaultSilenceFloorDb;
    /// <summary>
    /// The "since" timestamps are NaN while their condition is not running.
    /// </summary>
    private double belowFloorSince = double.NaN;
    private double audibleSince = double.NaN;
    private double kickEnterSince = double.NaN;
    private double kickExitSince = double.NaN;
    private double stateSince;
    /// <summary>
    /// Negative infinity means no drop or breakdown watch is open, since any real now exceeds it.
    /// </summary>
    private double dropWatchUntil = double.NegativeInfinity;
    private double breakdownWatchUntil = double.NegativeInfinity;
    private double dropBaseline;
    private double breakdownBaseline;
    private int activityHistoryCount;
    private int activityHistoryPos;
    /// <summary>
    /// NaN until the first block starts; ClearNoveltyHistory sets it back so a new block starts on
    /// the next frame.
    /// </summary>
    private double blockStart = double.NaN;
    private int blockFrames;
    private int historyCount;
    private int historyPos;
    private double noveltyMean;
    private bool noveltyArmed = true;
    /// <summary>
    /// Time of the last drop, breakdown or accepted section change; it gates the section refractory
    /// and hold periods.
    /// </summary>
    private double lastChange = double.NegativeInfinity;
    private bool sectionChangePending;

    public double ActivityGain
    {
        get => activityGain;
        set
        {
            // Non-finite input falls back to zero gain; the factor 2^gain scales activity from
            // 0.5x at -1 to 2x at +1.
            double clampedGain = double.IsFinite(value) ? Math.Clamp(value, MinActivityGain, MaxActivityGain) : 0.0;
            this.activityGain = clampedGain;
            this.gainFactor = Math.Pow(2.0, clampedGain);
        }
    }

    public double SilenceFloorDb
    {
        get => this.silenceFloorDb;
        set
        {
            // Non-finite values restore the default floor; others are clamped to the -54..-10 dB
            // range.
            this.silenceFloorDb = double.IsFinite(value)
                ? Math.Clamp(value, MinSilenceFloorDb, MaxSilenceFloorDb)
                : DefaultSilenceFloorDb;
        }
    }

    public double Level
    {
        get
        {
            // Converts smoothed dB back to linear amplitude, so -20 dB gives 0.1; returns zero
            // before any frame or at the -120 dB floor.
            return !double.IsNaN(this.smoothedLevelDb) && this.smoothedLevelDb > -120.0
                ? Math.Pow(10.0, this.smoothedLevelDb / 20.0)
                : 0.0;
        }
    }

    public double LevelDb => !double.IsNaN(this.smoothedLevelDb) ? this.smoothedLevelDb : -120.0;

    public double Activity { get; private set; }

    public MusicEnergyBands EnergyBand { get; private set; }

    public MusicStates State { get; private set; }

    public DateTimeOffset Timestamp { get; private set; }

    /// <summary>
    /// The span views the shared events buffer, so its contents are replaced by the next Process
    /// call.
    /// </summary>
    public ReadOnlySpan<MusicEventKinds> Events => new ReadOnlySpan<MusicEventKinds>(this.events, 0, this.eventCount);

    public double OnsetRate => this.onsetRate;

    public (double Loudness, double Dynamics, double Density, double Kick) Components { get; private set; }

    public double KickRate => this.kickRate;

    public int KicksInWindow { get; private set; }

    public double Novelty { get; private set; }

    public double LastNoveltyCrossing { get; private set; } = double.NaN;

    public double RangeReference => this.rangeReference;

    /// <summary>
    /// Packs the current readings into a MusicState with a default beat grid.
    /// </summary>
    public MusicState Snapshot(bool listening)
    {
        return new MusicState(
            this.Activity,
            this.EnergyBand,
            this.State,
            listening,
            this.Timestamp,
            this.Level,
            default(BeatGrid));
    }

    /// <summary>
    /// Levels at or below 1e-6 map to the -120 dB floor; for example 0.1 gives -20 dB.
    /// </summary>
    public static double ToDb(double level) => level <= 1E-06 ? -120.0 : 20.0 * Math.Log10(level);

    /// <summary>
    /// Returns per-run state to its start; activity gain, silence floor and range reference are
    /// kept, so normalisation survives a restart.
    /// </summary>
    public void Reset()
    {
        this.eventCount = 0;
        this.started = false;
        this.kickCount = 0;
        this.kickPos = 0;
        this.lastKickTime = double.NegativeInfinity;
        this.onsetRate = 0.0;
        this.kickRate = 0.0;
        this.fastLevelDb = double.NaN;
        this.slowLevelDb = double.NaN;
        this.smoothedComposite = 0.0;
        this.smoothedLevelDb = double.NaN;
        this.belowFloorSince = double.NaN;
        this.audibleSince = double.NaN;
        this.kickEnterSince = double.NaN;
        this.kickExitSince = double.NaN;
        this.stateSince = 0.0;
        this.dropWatchUntil = double.NegativeInfinity;
        this.breakdownWatchUntil = double.NegativeInfinity;
        this.activityHistoryCount = 0;
        this.activityHistoryPos = 0;
        this.ClearNoveltyHistory();
        this.noveltyMean = 0.0;
        this.lastChange = double.NegativeInfinity;
        this.Activity = 0.0;
        this.EnergyBand = default;
        this.State = MusicStates.Silent;
        this.KicksInWindow = 0;
        this.Novelty = 0.0;
    }

    public void Process(in AudioAnalysisFrame frame, double now)
    {
        // dt stays zero on the first frame; a backward clock or a gap over one second resets the
        // tracker, and steps are capped at 0.1 s, so frames 0.5 s apart advance the filters by
        // only 0.1 s.
        double dt = 0.0;
        if (this.started && now >= this.lastNow && now - this.lastNow <= 1.0)
            dt = Math.Min(now - this.lastNow, 0.1);
        else if (this.started)
            this.Reset();
        this.eventCount = 0;
        this.started = true;
        this.lastNow = now;
        this.Timestamp = frame.Timestamp;
        this.UpdateLevel(in frame, dt);
        // With the default -50 dB floor, silence starts counting below -50 dB and audibility needs
        // -46 dB or more.
        bool belowFloor = this.LevelDb < this.silenceFloorDb;
        bool aboveExit = this.LevelDb >= this.silenceFloorDb + 4.0;
        // Rates and the kick count must be current before UpdateActivity and UpdateState read
        // them.
        this.UpdateOnsetRates(in frame, dt);
        if (frame.LowOnsetDetected)
            this.AddKick(now);
        this.KicksInWindow = this.CountKicks(now);
        // Activity sees the state from the previous frame, since UpdateState runs afterwards.
        this.UpdateActivity(in frame, dt, belowFloor);
        this.UpdateEnergyBand();
        this.UpdateState(belowFloor, aboveExit, now);
        // Tagging runs after UpdateState so fresh baselines and watch windows apply, and before
        // section resolution so a tag can cancel a deferred change.
        bool tagged = this.UpdateDropBreakdown(now);
        this.UpdateBlocks(in frame, now);
        this.ResolvePendingSectionChange(now, tagged);
    }

    private void UpdateLevel(in AudioAnalysisFrame frame, double dt)
    {
        // The raw RMS is divided by a fixed scale before conversion to dB.
        double levelDb = ToDb(frame.RawRms / 0.6123724356957945);
        // The first frame seeds the smoother directly instead of ramping up from nothing.
        if (double.IsNaN(this.smoothedLevelDb))
        {
            this.smoothedLevelDb = levelDb;
            return;
        }
        if (dt > 0.0)
            this.smoothedLevelDb += (levelDb - this.smoothedLevelDb) * (1.0 - Math.Exp(-dt / LevelSmoothingSeconds));
    }

    private void UpdateOnsetRates(in AudioAnalysisFrame frame, double dt)
    {
        // Leaky counters: each onset adds 1/tau and the total decays with time constant tau, so a
        // steady 2 onsets per second settles near 2.
        this.onsetRate *= Math.Exp(-dt / OnsetRateTauSeconds);
        if (frame.OnsetDetected)
            this.onsetRate += 1.0 / OnsetRateTauSeconds;
        this.kickRate *= Math.Exp(-dt / KickRateTauSeconds);
        if (frame.LowOnsetDetected)
            this.kickRate += 1.0 / KickRateTauSeconds;
    }

    private void AddKick(double now)
    {
        this.lastKickTime = now;
        this.kickTimes[this.kickPos] = now;
        this.kickPos = (this.kickPos + 1) % KickRingSize;
        // Once the ring is full, the oldest entry is overwritten and the count stays at 32.
        if (this.kickCount < KickRingSize)
            this.kickCount++;
    }

    private int CountKicks(double now)
    {
        int count = 0;
        double windowStart = now - KickWindowSeconds;
        // Slot order does not matter, because every valid slot is checked against the three-second
        // window.
        for (int i = 0; i < this.kickCount; i++)
        {
            if (this.kickTimes[i] > windowStart)
                count++;
        }
        return count;
    }

    private double UpdateDynamics(in AudioAnalysisFrame frame, double dt, bool belowFloor)
    {
        // Below the floor the followers are left untouched, so their levels carry over the quiet
        // spell.
        if (belowFloor)
            return 0.0;

        // Only the difference between the two followers is used, so the absolute scale of this dB
        // value does not matter.
        double levelDb = 20.0 * Math.Log10(Math.Max(frame.RawRms, 1E-09));
        if (double.IsNaN(this.slowLevelDb))
        {
            this.fastLevelDb = levelDb;
            this.slowLevelDb = levelDb;
        }
        else if (dt > 0.0)
        {
            this.fastLevelDb += (levelDb - this.fastLevelDb) * (1.0 - Math.Exp(-dt / DynamicsFastSeconds));
            // The slow follower acts as a peak: it rises toward the fast level with a 2 s constant
            // but falls only 0.1 dB per second.
            if (this.fastLevelDb > this.slowLevelDb)
                this.slowLevelDb += (this.fastLevelDb - this.slowLevelDb) * (1.0 - Math.Exp(-dt / DynamicsPeakRiseSeconds));
            else
                this.slowLevelDb -= dt * DynamicsPeakFallDbPerSecond;
        }
        return this.DynamicsValue();
    }

    /// <summary>
    /// Gives 1 when the fast level is at or above the peak and 0 when it is 4 dB below; 2 dB below
    /// gives 0.5.
    /// </summary>
    private double DynamicsValue() => Math.Clamp(1.0 + (this.fastLevelDb - this.slowLevelDb) / DynamicsSpanDb, 0.0, 1.0);

    private void UpdateActivity(in AudioAnalysisFrame frame, double dt, bool belowFloor)
    {
        // Maps RMS 0..1 onto 0..1 logarithmically, since log10(1 + 9) is 1.
        double loudness = Math.Log10(1.0 + LoudnessLogK * Math.Clamp(frame.Rms, 0.0, 1.0));
        double density = Math.Min(this.onsetRate / BusyOnsetRate, 1.0);
        double kick = Math.Min(this.kickRate / FullKickRate, 1.0);
        double dynamics = this.UpdateDynamics(in frame, dt, belowFloor);
        // The composite is forced to zero below the floor and in Silent, so activity decays toward
        // zero there.
        double composite = belowFloor || this.State == MusicStates.Silent
            ? 0.0
            : LoudnessWeight * loudness + DynamicsWeight * dynamics + DensityWeight * density + KickWeight * kick;
        this.Components = (loudness, dynamics, density, kick);

        if (dt > 0.0)
        {
            // A rising composite is followed with a 1 s constant and a falling one with 4 s, so
            // activity jumps quickly and settles slowly.
            double tau = composite > this.smoothedComposite ? ActivityAttackSeconds : ActivityReleaseSeconds;
            this.smoothedComposite += (composite - this.smoothedComposite) * (1.0 - Math.Exp(-dt / tau));
            if (this.State != MusicStates.Silent)
            {
                // The reference is frozen during Silent; above it, it chases the composite over 10
                // s, otherwise it halves every 180 s down to 0.8.
                if (this.smoothedComposite > this.rangeReference)
                    this.rangeReference += (this.smoothedComposite - this.rangeReference) * (1.0 - Math.Exp(-dt / RangeRiseSeconds));
                else
                    this.rangeReference = Math.Max(RangeFloor, this.rangeReference * Math.Pow(0.5, dt / RangeFallHalfLifeSeconds));
            }
        }

        // Example: composite 0.4 over reference 0.8 with zero gain gives 0.45, and gain +1 doubles
        // that to 0.9.
        this.Activity = Math.Clamp(this.gainFactor * this.smoothedComposite / this.rangeReference * RangeTarget, 0.0, 1.0);
    }

    private void UpdateEnergyBand()
    {
        // Starting from the current band, both loops apply hysteresis: from band 0 an activity of
        // 0.7 climbs to band 3, and band 2 holds until activity drops below 0.35.
        int band = (int)this.EnergyBand;
        while (band < BandEdges.Length && this.Activity >= BandEdges[band])
            band++;
        while (band > 0 && this.Activity < BandEdges[band - 1] - BandHysteresis)
            band--;
        this.EnergyBand = (MusicEnergyBands)band;
    }

    private void UpdateState(bool belowFloor, bool aboveExit, double now)
    {
        // The floor timers restart whenever their condition breaks, so a transition needs an
        // unbroken run.
        if (belowFloor)
        {
            if (double.IsNaN(this.belowFloorSince))
                this.belowFloorSince = now;
        }
        else
        {
            this.belowFloorSince = double.NaN;
        }

        if (aboveExit)
        {
            if (double.IsNaN(this.audibleSince))
                this.audibleSince = now;
        }
        else
        {
            this.audibleSince = double.NaN;
        }

        if (this.State == MusicStates.Silent)
        {
            // Leaving Silent needs one continuous second above the exit threshold and restarts the
            // block history.
            if (!double.IsNaN(this.audibleSince) && now - this.audibleSince >= SilenceExitSeconds)
            {
                this.State = MusicStates.Ambient;
                this.stateSince = now;
                this.kickEnterSince = double.NaN;
                this.kickExitSince = double.NaN;
                this.ClearNoveltyHistory();
                this.AddEvent(MusicEventKinds.MusicStarted);
            }
            return;
        }

        // Entering Silent needs three continuous seconds below the floor and drops stored kicks
        // and open watches.
        if (!double.IsNaN(this.belowFloorSince) && now - this.belowFloorSince >= SilenceEnterSeconds)
        {
            this.State = MusicStates.Silent;
            this.stateSince = now;
            this.kickCount = 0;
            this.kickPos = 0;
            this.kickEnterSince = double.NaN;
            this.kickExitSince = double.NaN;
            this.dropWatchUntil = double.NegativeInfinity;
            this.breakdownWatchUntil = double.NegativeInfinity;
            this.ClearNoveltyHistory();
            this.AddEvent(MusicEventKinds.MusicStopped);
            return;
        }

        // During a shorter quiet spell the kick timers are reset and no beat transition is
        // allowed.
        if (!double.IsNaN(this.belowFloorSince))
        {
            this.kickEnterSince = double.NaN;
            this.kickExitSince = double.NaN;
            return;
        }

        if (this.State == MusicStates.Ambient)
        {
            // Beat needs at least three kicks in the window, held for one second.
            if (this.KicksInWindow < KickEnterCount)
            {
                this.kickEnterSince = double.NaN;
                return;
            }
            if (double.IsNaN(this.kickEnterSince))
                this.kickEnterSince = now;
            if (now - this.kickEnterSince >= KickEnterHoldSeconds)
            {
                this.State = MusicStates.Beat;
                this.kickEnterSince = double.NaN;
                this.kickExitSince = double.NaN;
                // Baselines are taken before stateSince moves, so they cover the settled part of
                // the state being left; a watch opens only if that state lasted five seconds.
                this.dropBaseline = this.ActivityHistoryExtreme(true);
                this.dropWatchUntil = now - this.stateSince >= MinTaggedStateSeconds ? now + DropWatchSeconds : double.NegativeInfinity;
                this.breakdownWatchUntil = double.NegativeInfinity;
                this.stateSince = now;
            }
        }
        else if (this.KicksInWindow <= KickExitCount)
        {
            // Beat falls back to Ambient once at most one kick has stayed in the window for 1.5 s.
            if (double.IsNaN(this.kickExitSince))
                this.kickExitSince = now;
            if (now - this.kickExitSince >= KickExitHoldSeconds)
            {
                this.State = MusicStates.Ambient;
                this.kickEnterSince = double.NaN;
                this.kickExitSince = double.NaN;
                this.breakdownBaseline = this.ActivityHistoryExtreme(false);
                this.breakdownWatchUntil = now - this.stateSince >= MinTaggedStateSeconds ? now + BreakdownWatchSeconds : double.NegativeInfinity;
                this.dropWatchUntil = double.NegativeInfinity;
                this.stateSince = now;
            }
        }
        else
        {
            // Any renewed kicks restart the exit hold.
            this.kickExitSince = double.NaN;
        }
    }

    private bool UpdateDropBreakdown(double now)
    {
        bool tagged = false;
        // A Drop needs an open watch, a baseline no higher than 0.6 and a rise of 0.2; with a
        // baseline of 0.35 it fires once activity reaches 0.6.
        if (now <= this.dropWatchUntil
            && this.State == MusicStates.Beat
            && this.dropBaseline <= DropMaxBaseline
            && this.Activity - this.dropBaseline >= DropActivityJump)
        {
            // Closing the watch makes each tag one-shot, and lastChange starts the section
            // refractory period.
            this.dropWatchUntil = double.NegativeInfinity;
            this.lastChange = now;
            this.AddEvent(MusicEventKinds.Drop);
            tagged = true;
        }
        // A Breakdown needs activity 0.2 below the highest settled activity of the Beat state just
        // left.
        if (now <= this.breakdownWatchUntil
            && this.State == MusicStates.Ambient
            && this.breakdownBaseline - this.Activity >= BreakdownActivityFall)
        {
            this.breakdownWatchUntil = double.NegativeInfinity;
            this.lastChange = now;
            this.AddEvent(MusicEventKinds.Breakdown);
            tagged = true;
        }
        return tagged;
    }

    private bool TransitionPending(double now)
    {
        // A change counts as pending while any state timer runs or a tagging watch is open.
        if (!double.IsNaN(this.belowFloorSince)
            || !double.IsNaN(this.kickEnterSince)
            || !double.IsNaN(this.kickExitSince)
            || now <= this.dropWatchUntil
            || now <= this.breakdownWatchUntil)
            return true;
        // In Beat a 0.75 s gap since the last kick, or in Ambient any kick in the window, hints at
        // an upcoming state switch.
        if (this.State == MusicStates.Beat && now - this.lastKickTime >= KickPausePendingSeconds)
            return true;
        return this.State == MusicStates.Ambient && this.KicksInWindow > 0;
    }

    private void ResolvePendingSectionChange(double now, bool tagged)
    {
        if (!this.sectionChangePending)
            return;
        // A tag or silence supersedes the deferred section change.
        if (tagged || this.State == MusicStates.Silent)
        {
            this.sectionChangePending = false;
            return;
        }
        if (!double.IsNaN(this.belowFloorSince))
            return;
        // The deferred event waits while a transition looks pending, but fires once six seconds
        // have passed since the crossing that queued it.
        if (this.TransitionPending(now) && now - this.lastChange < SectionHoldSeconds)
            return;
        this.sectionChangePending = false;
        this.AddEvent(MusicEventKinds.SectionChange);
    }

    private void UpdateBlocks(in AudioAnalysisFrame frame, double now)
    {
        if (double.IsNaN(this.blockStart))
            this.blockStart = now;

        // Only audible, non-silent frames feed the block sums; the seventh feature is the
        // normalised onset density.
        if (this.State != MusicStates.Silent && double.IsNaN(this.belowFloorSince))
        {
            this.blockSums[0] += frame.Bass;
            this.blockSums[1] += frame.LowMid;
            this.blockSums[2] += frame.Mid;
            this.blockSums[3] += frame.HighMid;
            this.blockSums[4] += frame.Treble;
            this.blockSums[5] += frame.Air;
            this.blockSums[6] += Math.Min(this.onsetRate / BusyOnsetRate, 1.0);
            this.blockFrames++;
        }

        if (now - this.blockStart < BlockSeconds)
            return;

        // The next block starts at the current frame time rather than exactly 0.25 s after the
        // last start.
        this.blockStart = now;
        // Activity history is sampled every block, even when no audible frames arrived.
        this.activityHistory[this.activityHistoryPos] = this.Activity;
        this.activityHistoryTimes[this.activityHistoryPos] = now;
        this.activityHistoryPos = (this.activityHistoryPos + 1) % ActivityHistoryBlocks;
        if (this.activityHistoryCount < ActivityHistoryBlocks)
            this.activityHistoryCount++;

        // Empty blocks leave the feature history unchanged.
        if (this.blockFrames == 0)
            return;

        int offset = this.historyPos * FeatureCount;
        for (int feature = 0; feature < FeatureCount; feature++)
        {
            this.featureHistory[offset + feature] = this.blockSums[feature] / this.blockFrames;
            this.blockSums[feature] = 0.0;
        }
        this.blockFrames = 0;
        this.historyPos = (this.historyPos + 1) % HistoryBlocks;
        if (this.historyCount < HistoryBlocks)
            this.historyCount++;
        // Novelty is computed only once all 48 blocks, about 12 s of audible audio, are filled.
        if (this.historyCount < HistoryBlocks)
            return;

        double novelty = this.ComputeNovelty();
        this.Novelty = novelty;
        this.DetectSectionChange(novelty, now);
    }

    private double ComputeNovelty()
    {
        double total = 0.0;
        for (int feature = 0; feature < FeatureCount; feature++)
        {
            double older = 0.0;
            double recent = 0.0;
            // With the ring full, historyPos is the oldest slot, so the first 32 blocks read form
            // the older span and the last 16 the recent span.
            for (int block = 0; block < HistoryBlocks; block++)
            {
                double value = this.featureHistory[(this.historyPos + block) % HistoryBlocks * FeatureCount + feature];
                if (block < OlderBlocks)
                    older += value;
                else
                    recent += value;
            }
            // Takes the per-feature difference of means and averages it over seven features; a
            // feature moving from 0.2 to 0.5 contributes 0.3 before division.
            total += Math.Abs(recent / RecentBlocks - older / OlderBlocks);
        }
        return total / FeatureCount;
    }

    private void DetectSectionChange(double novelty, double now)
    {
        // The threshold uses the mean from before this block; a mean of 0.16 gives 0.2, and
        // re-arming then needs novelty below 0.14.
        double threshold = Math.Max(NoveltyThresholdMin, NoveltyAdaptiveFactor * this.noveltyMean);
        // The per-block weight is about 0.008, averaging novelty over roughly 30 s.
        this.noveltyMean += (novelty - this.noveltyMean) * (1.0 - Math.Exp(-BlockSeconds / NoveltyMeanTauSeconds));

        if (!this.noveltyArmed)
        {
            if (novelty < threshold * NoveltyRearmFraction)
                this.noveltyArmed = true;
            return;
        }

        if (novelty < threshold)
            return;
        this.noveltyArmed = false;
        this.LastNoveltyCrossing = now;
        // Crossings within six seconds of the last change or tag are recorded but produce no
        // event.
        if (now - this.lastChange < SectionRefractorySeconds)
            return;
        this.lastChange = now;
        // If a state change looks imminent, the event is deferred to ResolvePendingSectionChange.
        if (this.TransitionPending(now))
        {
            this.sectionChangePending = true;
            return;
        }
        this.AddEvent(MusicEventKinds.SectionChange);
    }

    private double ActivityHistoryExtreme(bool lowest)
    {
        // Blocks from the first four seconds of the state are skipped; starting from the current
        // Activity means an empty scan returns it.
        double settledFrom = this.stateSince + TagBaselineSettleSeconds;
        double extreme = this.Activity;
        for (int i = 0; i < this.activityHistoryCount; i++)
        {
            if (this.activityHistoryTimes[i] < settledFrom)
                continue;
            extreme = lowest
                ? Math.Min(extreme, this.activityHistory[i])
                : Math.Max(extreme, this.activityHistory[i]);
        }
        return extreme;
    }

    /// <summary>
    /// noveltyMean is left intact, so the adaptive threshold carries across silence.
    /// </summary>
    private void ClearNoveltyHistory()
    {
        this.historyCount = 0;
        this.historyPos = 0;
        this.blockFrames = 0;
        this.blockStart = double.NaN;
        this.noveltyArmed = true;
        this.sectionChangePending = false;
        Array.Clear(this.blockSums);
    }

    private void AddEvent(MusicEventKinds kind)
    {
        // Events beyond four in one frame are dropped.
        if (this.eventCount < MaxEventsPerFrame)
            this.events[this.eventCount++] = kind;
    }
}
