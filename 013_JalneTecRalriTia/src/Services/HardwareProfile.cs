using System.Runtime.InteropServices;
using JalneTec.RalriTia.Common;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// One snapshot of the hardware this unit runs on, from the startup statistics, the CPU
/// diagnostics and the device-tree board model.
/// </summary>
public static class HardwareProfile
{
    public static HardwareProfileInfo Collect(string dataFolder)
    {
        var stats = SystemStartupStats.Collect(dataFolder);
        var cpu = CpuDiagnostics.Collect();
        return new HardwareProfileInfo
        {
            BoardModel = RenderBackendSelector.ReadBoardModel(),
            CpuModel = stats.CpuModel,
            OsDescription = stats.OsDescription,
            OsArchitecture = stats.OsArchitecture,
            ProcessorCount = stats.ProcessorCount,
            TotalMemoryMb = stats.TotalMemoryMb > 0 ? stats.TotalMemoryMb : null,
            RuntimeVersion = cpu.RuntimeVersion,
            Hypervisor = cpu.Hypervisor,
            CpuFeatures = cpu.CpuFlags,
            InstructionSets = cpu.InstructionSets,
            // Large System Extensions show as "atomics" in the ARM64 feature list.
            CpuHasLse = RuntimeInformation.ProcessArchitecture == Architecture.Arm64 && cpu.CpuFlags != null
                ? cpu.CpuFlags.Split(' ').Contains("atomics")
                : null,
        };
    }
}
