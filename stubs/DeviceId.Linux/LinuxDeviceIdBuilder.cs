// Stand-in for DeviceId.Linux: OnLinux and the Linux components of a device id. It reads the
// machine id, the stable lines of /proc/cpuinfo and the DMI board serial, as the real package does.
using System.Runtime.InteropServices;
using DeviceId.Components;

namespace DeviceId
{
    public static class LinuxDeviceIdBuilderExtensions
    {
        /// <summary>Runs the configuration only when the process runs on Linux.</summary>
        public static DeviceIdBuilder OnLinux(this DeviceIdBuilder builder, Action<LinuxDeviceIdBuilder> linuxBuilderConfiguration)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
                linuxBuilderConfiguration(new LinuxDeviceIdBuilder(builder));
            return builder;
        }
    }

    public class LinuxDeviceIdBuilder
    {
        private readonly DeviceIdBuilder baseBuilder;

        public LinuxDeviceIdBuilder(DeviceIdBuilder baseBuilder)
        {
            this.baseBuilder = baseBuilder;
        }

        public LinuxDeviceIdBuilder AddMachineId()
        {
            baseBuilder.AddComponent("MachineID", new FileContentsDeviceIdComponent(["/var/lib/dbus/machine-id", "/etc/machine-id"], false));
            return this;
        }

        /// <summary>The CPU's identifying lines; clock speeds and counters are left out, as they change.</summary>
        public LinuxDeviceIdBuilder AddCpuInfo()
        {
            baseBuilder.AddComponent("CPUInfo", new DeviceIdComponent(() =>
            {
                string[] keys = ["vendor_id", "model name", "cpu family", "model", "Hardware", "Serial", "CPU implementer", "CPU part"];
                try
                {
                    return string.Join(";", File.ReadLines("/proc/cpuinfo")
                        .Select(line => line.Split(':', 2))
                        .Where(parts => parts.Length == 2 && keys.Contains(parts[0].Trim()))
                        .Select(parts => parts[0].Trim() + "=" + parts[1].Trim())
                        .Distinct());
                }
                catch (IOException)
                {
                    return string.Empty;
                }
            }));
            return this;
        }

        public LinuxDeviceIdBuilder AddMotherboardSerialNumber()
        {
            baseBuilder.AddComponent("MotherboardSerialNumber", new FileContentsDeviceIdComponent("/sys/class/dmi/id/board_serial", false));
            return this;
        }
    }
}
