// Stand-in for the DeviceId.Mac package (not served by any registry): the macOS components of a
// device ID, read from the I/O registry.
using System.Diagnostics;
using DeviceId.Components;

namespace DeviceId;

public class MacDeviceIdBuilder
{
    private readonly DeviceIdBuilder builder;

    public MacDeviceIdBuilder(DeviceIdBuilder builder)
    {
        this.builder = builder;
    }

    /// <summary>The platform serial number of the I/O registry's platform expert device.</summary>
    public MacDeviceIdBuilder AddPlatformSerialNumber()
    {
        builder.AddComponent("PlatformSerialNumber", new DeviceIdComponent(ReadPlatformSerialNumber));
        return this;
    }

    private static string ReadPlatformSerialNumber()
    {
        try
        {
            using var process = Process.Start(new ProcessStartInfo("ioreg", "-c IOPlatformExpertDevice -d 2")
            {
                RedirectStandardOutput = true,
                UseShellExecute = false,
            });
            var output = process!.StandardOutput.ReadToEnd();
            process.WaitForExit();
            // The line reads: "IOPlatformSerialNumber" = "C02XXXXXXXXX"
            var line = output.Split('\n').FirstOrDefault(x => x.Contains("\"IOPlatformSerialNumber\""));
            var parts = line?.Split('"');
            return parts is { Length: >= 4 } ? parts[3] : null;
        }
        catch (System.ComponentModel.Win32Exception)
        {
            return null;
        }
    }
}

public static class MacDeviceIdBuilderExtensions
{
    /// <summary>Adds the macOS components when running on macOS.</summary>
    public static DeviceIdBuilder OnMac(this DeviceIdBuilder builder, Action<MacDeviceIdBuilder> macBuilderConfiguration)
    {
        if (OperatingSystem.IsMacOS())
            macBuilderConfiguration?.Invoke(new MacDeviceIdBuilder(builder));
        return builder;
    }
}
