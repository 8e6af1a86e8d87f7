using Serilog.Core;
using Serilog.Events;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Adds the unit's identity to every log event: an id for this run of the process, the hardware
/// id, the release version and, on balenaOS, the device name. Values not known yet are left out.
/// </summary>
public class BalenaInfoEnricher : ILogEventEnricher
{
    public string ProcessId { get; } = ShortUniqueIdGenerator.GenerateUniqueId();
    public string? HardwareId { get; set; }
    public string? ReleaseVersion { get; set; }
    public string? BalenaDeviceName { get; set; }

    public void Enrich(LogEvent logEvent, ILogEventPropertyFactory propertyFactory)
    {
        logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty(nameof(ProcessId), ProcessId));
        Add(logEvent, propertyFactory, nameof(HardwareId), HardwareId);
        Add(logEvent, propertyFactory, nameof(ReleaseVersion), ReleaseVersion);
        Add(logEvent, propertyFactory, nameof(BalenaDeviceName), BalenaDeviceName);
    }

    private static void Add(LogEvent logEvent, ILogEventPropertyFactory propertyFactory, string name, string? value)
    {
        if (!string.IsNullOrEmpty(value))
            logEvent.AddPropertyIfAbsent(propertyFactory.CreateProperty(name, value));
    }
}
