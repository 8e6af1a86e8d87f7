/*
 * Timeline event base with name, parent, use flag and track; subclasses override MainType, which
 * defaults to Unknown.
 */
namespace JalneTec.WelvaLio.Contract;

public class TimelineEvent
{
    public string? Name { get; set; }
    public ITimeline? Parent { get; set; }
    public bool InUse { get; set; }
    public int Track { get; set; }
    public virtual TimelineEventMainTypes MainType => TimelineEventMainTypes.Unknown;
}
