using JalneTec.RalriTia.BusinessObject;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// The decision Play reaches on a tick, kept apart from the chase itself.
/// </summary>
public readonly record struct ChasePlayDecision(
    Milliseconds? StartPos,
    int Loop,
    bool Joined,
    bool Refused = false)
{
    /// <summary>
    /// Decides what Play should do on a tick.
    /// </summary>
    public static ChasePlayDecision FromTick(
        TimecodeChaseTick tick,
        Milliseconds? requested,
        int timelineLoop,
        bool inRange)
    {
        // This branch must stay ahead of the next one, which tests the same action and position
        // without the range check; otherwise a joined start is never returned. A joined start
        // always resets the loop to pass 1.
        if (tick.Action == TimecodeChaseActions.PlayAt &&
            tick.PositionMS is { } here &&
            inRange)
        {
            // Play from the tick's position on the first pass, joined to the timecode.
            return new(Milliseconds.FromMS(here), 1, true);
        }

        // Out of range: the position is still used, but the timeline's own loop pass is kept and
        // nothing is joined.
        if (tick.Action == TimecodeChaseActions.PlayAt && tick.PositionMS is { } pos)
        {
            return new(Milliseconds.FromMS(pos), timelineLoop, false);
        }

        // Any other action, or PlayAt without a position, falls back to the requested start, which
        // may be null.
        return new(requested, timelineLoop, false);
    }

    /// <summary>
    /// A refused start: no start position and nothing joined.
    /// </summary>
    public static ChasePlayDecision Refuse(int timelineLoop) =>
        new(null, timelineLoop, false, true);

    /// <summary>
    /// Whether the timeline is timecode only with no live timecode in range.
    /// </summary>
    public static bool IsRefused(TimecodeChaseMode mode, bool liveMatch, bool inRange) =>
        mode == TimecodeChaseMode.TimecodeOnly && !(liveMatch && inRange);

    /// <summary>
    /// The log line Play writes when a timeline is refused.
    /// </summary>
    public static string RefusalText(Timeline timeline, bool liveMatch) =>
        !liveMatch
            ? $"Timeline {timeline.Code} is timecode only and no timecode is being received on stream {timeline.TimecodeStreamId}"
            : $"Timeline {timeline.Code} is timecode only and the incoming timecode is outside its range";
}
