// Stand-in for the DeviceId.Linux package (not served by any registry): the Linux components of a
// device ID, read from the files the kernel and the init system keep.
using DeviceId.Components;

namespace DeviceId;

public class LinuxDeviceIdBuilder
{
    private readonly DeviceIdBuilder builder;

    public LinuxDeviceIdBuilder(DeviceIdBuilder builder)
    {
        this.builder = builder;
    }

    /// <summary>The machine ID the init system keeps.</summary>
    public LinuxDeviceIdBuilder AddMachineId()
    {
        builder.AddComponent("MachineID", new FileContentsDeviceIdComponent(new[] { "/var/lib/dbus/machine-id", "/etc/machine-id" }, false));
        return this;
    }

    // The lines of /proc/cpuinfo that name the processor; clock speeds and counters change from
    // read to read, so they are left out.
    private static readonly string[] CpuInfoKeys = ["vendor_id", "model name", "cpu family", "model", "Hardware", "Serial", "CPU implementer", "CPU part"];

    /// <summary>The processor's identifying lines.</summary>
    public LinuxDeviceIdBuilder AddCpuInfo()
    {
        builder.AddComponent("CPUInfo", new DeviceIdComponent(() =>
        {
            try
            {
                return string.Join(";", File.ReadLines("/proc/cpuinfo")
                    .Select(line => line.Split(':', 2))
                    .Where(parts => parts.Length == 2 && CpuInfoKeys.Contains(parts[0].Trim()))
                    .Select(parts => parts[0].Trim() + "=" + parts[1].Trim())
                    .Distinct());
            }
            catch (IOException)
            {
                return null;
            }
        }));
        return this;
    }

    public LinuxDeviceIdBuilder AddMotherboardSerialNumber()
    {
        builder.AddComponent("MotherboardSerialNumber", new FileContentsDeviceIdComponent("/sys/class/dmi/id/board_serial", false));
        return this;
    }
}

public static class LinuxDeviceIdBuilderExtensions
{
    /// <summary>Adds the Linux components when running on Linux.</summary>
    public static DeviceIdBuilder OnLinux(this DeviceIdBuilder builder, Action<LinuxDeviceIdBuilder> linuxBuilderConfiguration)
    {
        if (OperatingSystem.IsLinux())
            linuxBuilderConfiguration?.Invoke(new LinuxDeviceIdBuilder(builder));
        return builder;
    }
}
