using UnitsNet;

namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Device status information for remote monitoring.
/// </summary>
/// <remarks>
/// Temperature values are nullable because not all devices have temperature sensors.
/// A null value indicates the sensor doesn't exist or isn't available.
/// This allows UI to show "N/A" instead of misleading zero values.
/// </remarks>
public class DeviceStatus
{
    public string HostName { get; set; } = null!;
    public double SysCpuUsage { get; set; }
    public double AppCpuUsage { get; set; }
    public int SysMemoryUsageMB { get; set; }
    public int SysMemoryTotalMB { get; set; }
    public int AppMemoryUsageMB { get; set; }
    public int StorageUsageMB { get; set; }
    public int StorageTotalMB { get; set; }
    public int? NetworkSpeedMbit { get; set; }
    public Temperature? CpuTemperature { get; set; }
    public Temperature? BoardTemperature { get; set; }
    public TimeSpan AppUpTime { get; set; }
    public TimeSpan SystemUpTime { get; set; }

    /// <summary>
    /// Percent of total, rounded to one decimal; a zero or negative total gives 0 instead of
    /// dividing by zero. 512 of 2048 MB gives 25.0.
    /// </summary>
    public double SysMemoryUsage => SysMemoryTotalMB <= 0 ? 0.0 : Math.Round((double) SysMemoryUsageMB / SysMemoryTotalMB * 100, 1);
    public double StorageUsage => StorageTotalMB <= 0 ? 0.0 : Math.Round((double) StorageUsageMB / StorageTotalMB * 100, 1);

    public static string GetTemperatureString(Temperature? temperature)
    {
        // A missing sensor shows "N/A"; otherwise both scales are shown with one decimal each,
        // e.g. 21.5°C 70.7°F.
        if (temperature == null) return "N/A";
        return $"{temperature.Value.DegreesCelsius:N1}°C {temperature.Value.DegreesFahrenheit:N1}°F";
    }
}
