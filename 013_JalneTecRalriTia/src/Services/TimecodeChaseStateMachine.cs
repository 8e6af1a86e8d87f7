using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// One step of the chase state machine. <see cref="TimecodeChaseActions.PlayAt"/>
/// carries the timeline position the sequence should play from.
/// </summary>
public readonly record struct TimecodeChaseTick(TimecodeChaseActions Action, double? PositionMS = null);

/// <summary>
/// The chase behaviour between the ArtTimeCode input and the playback engine, as
/// pure, synchronous state transitions so the rules can be unit tested
/// without a running sequence. The host owns the real timers; this never
/// blocks and never talks to playback, it only returns what should happen.
/// </summary>
public sealed class TimecodeChaseStateMachine
{
    /// <summary>
    /// A timeline position must jump back by more than this much to count as
    /// an actual rewind rather than frame to frame arrival jitter.
    /// </summary>
    public const double RewindThresholdMS = 100;

    /// <summary>
    /// A timeline position must jump forward by more than this much to count
    /// as a skip rather than ordinary arrival jitter.
    /// </summary>
    public const double ForwardJumpThresholdMS = 1000;

    /// <summary>
    /// How close the playhead must sit to the received timecode before the
    /// chase trusts it has retaken the beat after running free.
    /// </summary>
    public const double InStepToleranceMS = 500;

    /// <summary>Where the chase currently is; starts out <see cref="TimecodeChaseStates.Idle"/>.</summary>
    public TimecodeChaseStates State { get; private set; } = TimecodeChaseStates.Idle;

    /// <summary>What the chase does once the stream stops for longer than the dropout timeout.</summary>
    public TimecodeOnDropout OnDropout { get; set; }

    /// <summary>What the chase does when the stream returns after a drop or a hold.</summary>
    public TimecodeOnReturn OnReturn { get; set; }

    /// <summary>What the chase does when the stream starts and stops.</summary>
    public TimecodeOnStart OnStart { get; set; } = TimecodeOnStart.Ignore;

    /// <summary>Pushes a sequence's chase settings in.</summary>
    public void ApplySettings(TimecodeOnDropout onDropout, TimecodeOnReturn onReturn, TimecodeOnStart onStart)
    {
        // Taken before the settings are overwritten, because the reset below depends on what the
        // dropout setting was.
        TimecodeOnDropout before = OnDropout;
        OnDropout = onDropout;
        OnReturn = onReturn;
        OnStart = onStart;

        // Leaving stop-and-release can strand a chase that is uncoupled and waiting for play; a
        // live state keeps its course, anything else is reset to idle and re-armed so the stream
        // can start it again.
        if (before == TimecodeOnDropout.StopAndDerelease && onDropout != TimecodeOnDropout.StopAndDerelease)
        {
            TimecodeChaseStates s = State;
            if (s == TimecodeChaseStates.Locked || s == TimecodeChaseStates.PausedHold || s == TimecodeChaseStates.Freerun)
                return;
            State = TimecodeChaseStates.Idle;
            WaitForPlay = false;
            AutoJoinArmed = true;
        }
    }

    /// <summary>True after the stream stopped and the next play should follow it rather than start wherever the clock was left.</summary>
    public bool WaitForPlay { get; private set; }

    /// <summary>True while the playhead is frozen by a hold.</summary>
    public bool IsHolding { get; private set; }

    /// <summary>
    /// True while the next in-range frame, with nothing playing, may start the
    /// sequence by itself. Cleared once that chance is taken, or when the
    /// playback ends or is stopped.
    /// </summary>
    public bool AutoJoinArmed { get; private set; } = true;

    /// <summary>
    /// Playback started. Locks at once when the timecode is live and in range;
    /// otherwise the sequence runs on its own clock until the timecode takes it back.
    /// </summary>
    public TimecodeChaseTick OnPlay(bool tcLiveMatchingStream, double timelinePositionMS, bool inRange)
    {
        // A play clears every wait left by a stop, a pause or a hold, and re-arms the automatic
        // start for the run that follows.
        WaitForPlay = false;
        AutoJoinArmed = true;
        IsHolding = false;
        if (tcLiveMatchingStream && inRange)
            return Lock(timelinePositionMS);

        // A live stream that is still before the start plays from the top
        State = TimecodeChaseStates.Uncoupled;
        // Only a live stream sitting before zero gives a position worth playing from; it starts at
        // 0 but stays uncoupled, so the first in-range frame locks it.
        if (tcLiveMatchingStream && timelinePositionMS < 0)
            return new(TimecodeChaseActions.PlayAt, 0);
        return new(TimecodeChaseActions.None);
    }

    /// <summary>
    /// A timecode frame arrived. <paramref name="previousTimelinePositionMS"/>
    /// is the position of the frame before this one, so the gap between
    /// consecutive frames shows whether the timecode moved steadily or jumped.
    /// </summary>
    public TimecodeChaseTick OnTimecode(double timelinePositionMS, bool inRange,
        double? previousTimelinePositionMS = null, double? playheadMS = null)
    {
        // With no previous frame there is no gap, so neither a rewind nor a jump can be seen on
        // the first frame.
        double? gapMS = previousTimelinePositionMS is { } previous
            ? timelinePositionMS - previous
            : null;
        // Example: frames at 5000 then 4950 give a gap of -50, which is jitter; 5000 then 4800
        // gives -200, a rewind.
        bool rewindDetected = gapMS is < -RewindThresholdMS;
        bool forwardJumpDetected = gapMS is > ForwardJumpThresholdMS;

        // A position before zero ends any following run at once, whatever the range and hold
        // checks below would decide.
        if (timelinePositionMS < 0)
        {
            TimecodeChaseStates goneBelow = State;
            if (goneBelow == TimecodeChaseStates.Locked
                || goneBelow == TimecodeChaseStates.PausedHold
                || goneBelow == TimecodeChaseStates.Freerun)
            {
                State = TimecodeChaseStates.Idle;
                WaitForPlay = false;
                AutoJoinArmed = true;
                return new(TimecodeChaseActions.Stop);
            }
        }

        // A hold shields the chase from range loss and rewinds, so a held sequence is never
        // stopped by the stream here.
        if ((!inRange || rewindDetected) && !IsHolding)
        {
            // Out of range, or rewound while not holding: an idle chase resets,
            // and a stopped or held chase set to stop with the stream stops
            if (State == TimecodeChaseStates.Idle)
            {
                // An idle chase not stopped by the user is re-armed whenever the stream leaves
                // range, so the next return into range may start it again.
                if (!WaitForPlay)
                    AutoJoinArmed = true;
            }
            else if (OnStart == TimecodeOnStart.PlayAndStop
                && ((State == TimecodeChaseStates.Uncoupled && WaitForPlay)
                    || (State == TimecodeChaseStates.PausedHold && OnReturn == TimecodeOnReturn.StopAndRewind)))
            {
                State = TimecodeChaseStates.Idle;
                WaitForPlay = false;
                AutoJoinArmed = true;
                return new(TimecodeChaseActions.Stop);
            }
        }

        // In range while nothing is playing: start and lock when the settings
        // allow it and the automatic start is still armed
        if (State == TimecodeChaseStates.Idle
            && OnStart == TimecodeOnStart.PlayAndStop
            && inRange && !WaitForPlay && AutoJoinArmed)
        {
            // Disarmed before locking so this automatic start happens once; only leaving range, a
            // play or a quiet stream re-arms it.
            AutoJoinArmed = false;
            return Lock(timelinePositionMS);
        }

        // In range while a released sequence is running on its own clock: take
        // the timecode back
        if (State == TimecodeChaseStates.Uncoupled && inRange && !WaitForPlay)
            return Lock(timelinePositionMS);

        // Held after a dropout: the stream takes the sequence back once it is
        // in range, when the sequence is set to release to the clock
        if (State == TimecodeChaseStates.PausedHold)
        {
            // The hold is kept while out of range or when the setting does not release to the
            // clock.
            if (OnReturn != TimecodeOnReturn.ReleaseToClock || !inRange)
                return new(TimecodeChaseActions.None);
            return Lock(timelinePositionMS);
        }

        // Running free after a dropout: relock once in range. When the playhead
        // already sits within a step of the timecode only the state changes
        if (State == TimecodeChaseStates.Freerun)
        {
            if (OnReturn != TimecodeOnReturn.ReleaseToClock || !inRange)
                return new(TimecodeChaseActions.None);
            // Example: playhead 10 300 and timecode 10 000 differ by 300, within 500, so the state
            // becomes locked without a seek.
            if (playheadMS is not null
                && Math.Abs(playheadMS.Value - timelinePositionMS) <= InStepToleranceMS)
            {
                State = TimecodeChaseStates.Locked;
                return new(TimecodeChaseActions.None);
            }
            return Lock(timelinePositionMS);
        }

        // While locked, a rewind or a forward jump inside the range relocks to
        // the new position
        if (State == TimecodeChaseStates.Locked && inRange && (rewindDetected || forwardJumpDetected))
            return Lock(timelinePositionMS);

        // Locked frames that move steadily need no action; the playhead is left to run.
        return new(TimecodeChaseActions.None);
    }

    /// <summary>
    /// No timecode at all arrived within the dropout timeout, on any stream,
    /// while locked or running free.
    /// </summary>
    public TimecodeChaseTick OnDropoutElapsed()
    {
        // Only a following chase reacts; idle, uncoupled or already held states ignore the
        // timeout.
        if (State != TimecodeChaseStates.Locked && State != TimecodeChaseStates.Freerun)
            return new(TimecodeChaseActions.None);

        switch (OnDropout)
        {
            case TimecodeOnDropout.HoldAtWantedTimecode:
                State = TimecodeChaseStates.PausedHold;
                return new(TimecodeChaseActions.Pause);
            case TimecodeOnDropout.FreerunSequentialClock:
                State = TimecodeChaseStates.Freerun;
                return new(TimecodeChaseActions.None);
            case TimecodeOnDropout.StopAndDerelease:
                State = TimecodeChaseStates.Uncoupled;
                // The next play must follow the stream, so in-range frames do not relock this
                // uncoupled sequence before then.
                WaitForPlay = true;
                return new(TimecodeChaseActions.Stop);
            default:
                return new(TimecodeChaseActions.None);
        }
    }

    /// <summary>A hold switched on; the sequence stops following the timecode.</summary>
    public TimecodeChaseTick OnHoldEngaged()
    {
        // Uncoupled with a wait flag, so frames never relock the sequence while the hold lasts.
        State = TimecodeChaseStates.Uncoupled;
        WaitForPlay = true;
        IsHolding = true;
        return new(TimecodeChaseActions.None);
    }

    /// <summary>The hold switched off.</summary>
    /// <remarks>
    /// When the timecode is live and in range it is taken back at once;
    /// otherwise the sequence stays on its own clock until the timecode comes in range.
    /// </remarks>
    public TimecodeChaseTick OnHoldReleased(bool tcLiveMatchingStream, double timelinePositionMS, bool inRange)
    {
        IsHolding = false;
        // Only a hold that left the chase uncoupled is resumed; a play, stop or end in the
        // meantime wins.
        if (State != TimecodeChaseStates.Uncoupled)
            return new(TimecodeChaseActions.None);

        // With a stopping setting the sequence stays uncoupled until the next play
        if (OnReturn == TimecodeOnReturn.StopAndRewind || OnDropout == TimecodeOnDropout.StopAndDerelease)
            return new(TimecodeChaseActions.None);

        // Clearing the wait lets a later in-range frame relock even when the stream is not live
        // right now.
        WaitForPlay = false;
        if (tcLiveMatchingStream && inRange)
            return Lock(timelinePositionMS);

        return new(TimecodeChaseActions.None);
    }

    /// <summary>The sequence reaches its end on its own.</summary>
    public void OnPlaybackEnded()
    {
        // An end reached while following disarms the automatic start, so frames still in range do
        // not replay the show.
        if (State != TimecodeChaseStates.Idle)
            AutoJoinArmed = false;
        State = TimecodeChaseStates.Idle;
        IsHolding = false;
    }

    /// <summary>
    /// The user stopped the playback; the timecode must not start it again
    /// until the next play.
    /// </summary>
    public void OnUserStop()
    {
        State = TimecodeChaseStates.Idle;
        WaitForPlay = true;
        // Both flags block the automatic start until the next play.
        AutoJoinArmed = false;
        IsHolding = false;
    }

    /// <summary>The timecode stopped on every stream.</summary>
    /// <remarks>
    /// The running sequence is not stopped. The automatic start is re-armed
    /// when nothing is playing.
    /// </remarks>
    public void OnStreamQuiet()
    {
        if (State == TimecodeChaseStates.Idle)
            AutoJoinArmed = true;
    }

    /// <summary>The user paused a lock; the sequence stops following the timecode.</summary>
    public void OnUserPause()
    {
        if (State == TimecodeChaseStates.Locked || State == TimecodeChaseStates.Freerun)
        {
            State = TimecodeChaseStates.Uncoupled;
            WaitForPlay = true;
        }
    }

    /// <summary>
    /// Every lock seeks: the playhead is moved to the timecode position, not just marked locked.
    /// </summary>
    private TimecodeChaseTick Lock(double timelinePositionMS)
    {
        State = TimecodeChaseStates.Locked;
        return new(TimecodeChaseActions.PlayAt, timelinePositionMS);
    }
}
