using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Timeline holds: a playing timeline waits at a hold until a release trigger or a manual release.
/// </summary>
public interface ITimelineHoldCoordinator
{
    void PrepareTimeline(int timelineId, IEnumerable<string> releaseTriggerCodes);
    void EngageHold(int timelineId, TimelineHoldConfig config);
    bool Release(int timelineId);
    bool ReleaseUnnamed(int timelineId);
    bool IsHolding(int timelineId);
    bool IsHoldingUnnamed(int timelineId);
    void OnTriggerEdge(string triggerCode, bool isRising);
}
