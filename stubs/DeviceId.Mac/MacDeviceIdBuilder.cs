// Stand-in for DeviceId.Mac: OnMac and the platform serial number from the IO registry.
using System.Runtime.InteropServices;
using DeviceId.CommandExecutors;
using DeviceId.Components;

namespace DeviceId
{
    public static class MacDeviceIdBuilderExtensions
    {
        /// <summary>Runs the configuration only when the process runs on macOS.</summary>
        public static DeviceIdBuilder OnMac(this DeviceIdBuilder builder, Action<MacDeviceIdBuilder> macBuilderConfiguration)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
                macBuilderConfiguration(new MacDeviceIdBuilder(builder));
            return builder;
        }
    }

    public class MacDeviceIdBuilder
    {
        private readonly DeviceIdBuilder baseBuilder;

        public MacDeviceIdBuilder(DeviceIdBuilder baseBuilder)
        {
            this.baseBuilder = baseBuilder;
        }

        public MacDeviceIdBuilder AddPlatformSerialNumber()
        {
            baseBuilder.AddComponent("IOPlatformSerialNumber", new CommandComponent(
                "ioreg -l | grep IOPlatformSerialNumber | sed 's/.*= //' | sed 's/\"//g'", CommandExecutor.Bash));
            return this;
        }
    }
}
