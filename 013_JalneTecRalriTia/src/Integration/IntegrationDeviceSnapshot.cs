/*
 * Immutable record carrying one device snapshot. Every property is nullable and init-only, so any
 * reading may be left unset and no value can change after construction.
 */
namespace JalneTec.RalriTia.Integration;
public sealed record IntegrationDeviceSnapshot
{
    public string? HostName { get; init; }

    public string? ShowName { get; init; }

    public double? CpuTemperatureC { get; init; }

    public double? BoardTemperatureC { get; init; }

    public double? SysCpuUsage { get; init; }

    public double? AppCpuUsage { get; init; }

    public int? SysMemoryUsageMB { get; init; }

    public int? SysMemoryTotalMB { get; init; }

    public int? AppMemoryUsageMB { get; init; }

    public int? StorageUsageMB { get; init; }

    public int? StorageTotalMB { get; init; }

    public int? NetworkSpeedMbit { get; init; }

    /// <summary>
    /// A nullable bool has three states: true, false, or null for not reported.
    /// </summary>
    public bool? AudioAvailable { get; init; }

    public double? AppUpTimeH { get; init; }

    public double? SysUpTimeH { get; init; }

    public string? Recorder { get; init; }

    public string? PlayerName { get; init; }

    public string? PlayerCode { get; init; }
}
