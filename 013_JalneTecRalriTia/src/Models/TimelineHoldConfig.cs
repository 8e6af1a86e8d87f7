/*
 * Immutable options for one timeline hold; a null ReleaseTriggerCode makes it an unnamed hold.
 */
namespace JalneTec.RalriTia.Models;

public class TimelineHoldConfig
{
    public double? TimeoutMS { get; init; }
    public double? ReleaseFadeMS { get; init; }

    public bool CompleteLoopOnRelease { get; init; }

    public string? ReleaseTriggerCode { get; init; }
}
