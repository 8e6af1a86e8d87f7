// Stand-in for DeviceId.Windows: OnWindows and the Windows components of a device id, read from
// the processor identification and the BIOS registry key the firmware fills in.
using System.Runtime.InteropServices;
using DeviceId.Components;

namespace DeviceId
{
    public static class WindowsDeviceIdBuilderExtensions
    {
        /// <summary>Runs the configuration only when the process runs on Windows.</summary>
        public static DeviceIdBuilder OnWindows(this DeviceIdBuilder builder, Action<WindowsDeviceIdBuilder> windowsBuilderConfiguration)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
                windowsBuilderConfiguration(new WindowsDeviceIdBuilder(builder));
            return builder;
        }
    }

    public class WindowsDeviceIdBuilder
    {
        private const string BiosKey = @"HKEY_LOCAL_MACHINE\HARDWARE\DESCRIPTION\System\BIOS";

        private readonly DeviceIdBuilder baseBuilder;

        public WindowsDeviceIdBuilder(DeviceIdBuilder baseBuilder)
        {
            this.baseBuilder = baseBuilder;
        }

        public WindowsDeviceIdBuilder AddProcessorId()
        {
            baseBuilder.AddComponent("ProcessorId", new DeviceIdComponent(() => Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER") ?? string.Empty));
            return this;
        }

        public WindowsDeviceIdBuilder AddMotherboardSerialNumber()
        {
            baseBuilder.AddComponent("MotherboardSerialNumber", new DeviceIdComponent(() => OperatingSystem.IsWindows()
                ? string.Join(";", new[] { "BaseBoardManufacturer", "BaseBoardProduct", "SystemSerialNumber" }
                    .Select(name => Microsoft.Win32.Registry.GetValue(BiosKey, name, null)?.ToString() ?? string.Empty))
                : string.Empty));
            return this;
        }
    }
}
