// Stand-in for the DeviceId.Windows package (not served by any registry): the Windows components
// of a device ID, read through WMI.
using System.Management;
using System.Runtime.Versioning;
using DeviceId.Components;

namespace DeviceId;

[SupportedOSPlatform("windows")]
public class WindowsDeviceIdBuilder
{
    private readonly DeviceIdBuilder builder;

    public WindowsDeviceIdBuilder(DeviceIdBuilder builder)
    {
        this.builder = builder;
    }

    public WindowsDeviceIdBuilder AddProcessorId()
    {
        builder.AddComponent("ProcessorId", new DeviceIdComponent(() => Query("Win32_Processor", "ProcessorId")));
        return this;
    }

    public WindowsDeviceIdBuilder AddMotherboardSerialNumber()
    {
        builder.AddComponent("MotherboardSerialNumber", new DeviceIdComponent(() => Query("Win32_BaseBoard", "SerialNumber")));
        return this;
    }

    // The values of one property over all instances of a WMI class, joined; null when unreadable.
    private static string Query(string className, string propertyName)
    {
        try
        {
            using var searcher = new ManagementObjectSearcher($"SELECT {propertyName} FROM {className}");
            var values = searcher.Get().Cast<ManagementBaseObject>()
                .Select(x => x[propertyName]?.ToString())
                .Where(x => !string.IsNullOrWhiteSpace(x))
                .OrderBy(x => x, StringComparer.Ordinal);
            var joined = string.Join(",", values);
            return joined.Length > 0 ? joined : null;
        }
        catch (ManagementException)
        {
            return null;
        }
    }
}

public static class WindowsDeviceIdBuilderExtensions
{
    /// <summary>Adds the Windows components when running on Windows.</summary>
    public static DeviceIdBuilder OnWindows(this DeviceIdBuilder builder, Action<WindowsDeviceIdBuilder> windowsBuilderConfiguration)
    {
        if (OperatingSystem.IsWindows())
            windowsBuilderConfiguration?.Invoke(new WindowsDeviceIdBuilder(builder));
        return builder;
    }
}
