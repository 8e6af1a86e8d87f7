/*
 * Holds device identity, software version and optional health and usage readings as an immutable
 * record set through object initializers; its four identity strings must be given, and every other
 * property may be left unset.
 */
namespace JalneTec.RalriTia.Integration;

/// <summary>Wire form of the device information.</summary>
public sealed record IntegrationInfoModel
{
    /// <summary>
    /// Not required, so it reads 0 when an initializer leaves it out.
    /// </summary>
    public int ProtocolVersion { get; init; }
    public required string Serial { get; init; }
    public required string ProductName { get; init; }
    public required string DeviceName { get; init; }
    public required string SoftwareVersion { get; init; }
    /// <summary>
    /// Every property from here on is nullable; one left unset stays null, and
    /// IntegrationWire.JsonOptions omits nulls when writing.
    /// </summary>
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
    public bool? AudioAvailable { get; init; }
    public double? AppUpTimeH { get; init; }
    public double? SysUpTimeH { get; init; }
    public string? Recorder { get; init; }
    public string? PlayerName { get; init; }
    public string? PlayerCode { get; init; }
}
