/*
 * A data holder for an event: its id, kind and time, one item, and an item list.
 */
namespace JalneTec.RalriTia.Services;

public class MonitorEventPayload
{
    public Guid EventId { get; set; }

    public string Kind { get; set; }

    public DateTimeOffset At { get; set; }

    public MonitorEventItem Item { get; set; }

    public List<MonitorEventItem> Items { get; set; }
}
