using JalneTec.RalriTia.Services;
using JalneTec.WelvaLio.Contract;
using Timeline = JalneTec.RalriTia.BusinessObject.Timeline;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Timelines that chase incoming timecode: arming, play decisions and holds.
/// </summary>
public interface ITimecodeChaseService
{
    void PrepareTimeline(Timeline timeline);
    void RemoveTimeline(int timelineId);
    ChasePlayDecision ResolvePlay(Timeline timeline, Milliseconds? requested);
    Task<ChaseArmedStart?> TryStartFromArm(int timelineId, Milliseconds? startPos, int loop, bool joined);
    /// <summary>Why a play request is refused for this timeline now, or null when it may play.</summary>
    string GetPlayRefusal(int timelineId);
    bool ShouldJoinOnResume(int timelineId);
    void NotifyHoldEngaged(int timelineId);
    void NotifyHoldReleased(int timelineId);
}
