/*
 * A mutable data holder for one monitored entry: string fields plus an optional last-check UTC
 * time, with no validation or behavior.
 */
namespace JalneTec.RalriTia.Services;

public class MonitorEventItem
{
    public string Type { get; set; }

    public string PeripheralKey { get; set; }

    public string Name { get; set; }

    public string Selector { get; set; }

    public string AttributeKind { get; set; }

    public string Status { get; set; }

    public string Detail { get; set; }

    public DateTimeOffset? LastCheckUtc { get; set; }

    public string TunnelToken { get; set; }
}
