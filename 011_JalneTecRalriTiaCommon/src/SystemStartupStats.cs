/*
 * Builds a one-time host snapshot for startup logging. Collect reads OS and runtime details
 * directly, calls helpers for memory, data-drive space and CPU model, and packs the results into a
 * SystemStartupStatsInfo. Each helper catches its own exceptions and falls back to zeros or null,
 * so a missing /proc file or an unreadable drive gives partial figures instead of a failed
 * startup.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Captures a point-in-time snapshot of host resource utilisation and configuration
/// for the startup diagnostic log.
/// </summary>
public static class SystemStartupStats
{
    /// <summary>
    /// dataFolder chooses which volume's space is reported; uptime comes from the millisecond tick
    /// count since system start.
    /// </summary>
    public static SystemStartupStatsInfo Collect(string dataFolder)
    {
        var (totalMb, availableMb, swapTotalMb, swapUsedMb) = GetMemoryInfo();

        var (driveTotalMb, driveFreeMb) = GetDriveInfo(dataFolder);

        return new SystemStartupStatsInfo
        {
            OsDescription = RuntimeInformation.OSDescription,
            OsArchitecture = RuntimeInformation.OSArchitecture.ToString(),
            CpuModel = GetCpuModel(),
            ProcessorCount = Environment.ProcessorCount,
            TotalMemoryMb = totalMb,
            AvailableMemoryMb = availableMb,
            SwapTotalMb = swapTotalMb,
            SwapUsedMb = swapUsedMb,
            DataDriveTotalMb = driveTotalMb,
            DataDriveFreeMb = driveFreeMb,
            SystemUptime = TimeSpan.FromMilliseconds(Environment.TickCount64),
        };
    }

    /// <summary>
    /// Returns megabytes. On Linux the /proc/meminfo kB values are divided by 1024, so MemTotal
    /// 8,192,000 kB gives 8000 MB, and swap used is SwapTotal minus SwapFree. Swap stays null under
    /// the GC fallback, and (0, 0, null, null) means both sources failed.
    /// </summary>
    private static (int TotalMb, int AvailableMb, int? SwapTotalMb, int? SwapUsedMb) GetMemoryInfo()
    {
        // Reading accurate memory stats in-process is not portable in .NET.
        // On Linux, /proc/meminfo provides total/available figures.
        if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
        {
            try
            {
                long memTotal = 0, memAvailable = 0, swapTotal = 0, swapFree = 0;
                foreach (var line in File.ReadLines("/proc/meminfo"))
                {
                    if (line.StartsWith("MemTotal:")) memTotal = ParseMemInfoKb(line);
                    else if (line.StartsWith("MemAvailable:")) memAvailable = ParseMemInfoKb(line);
                    else if (line.StartsWith("SwapTotal:")) swapTotal = ParseMemInfoKb(line);
                    else if (line.StartsWith("SwapFree:")) swapFree = ParseMemInfoKb(line);
                }

                // A zero MemTotal means the line was absent or did not parse, so the GC fallback
                // runs instead of reporting zero memory.
                if (memTotal > 0)
                    return (
                        (int)(memTotal / 1024),
                        (int)(memAvailable / 1024),
                        (int)(swapTotal / 1024),
                        (int)((swapTotal - swapFree) / 1024));
            }
            catch { /* ignore */ }
        }

        // Fallback: use GC memory info as a rough approximation
        try
        {
            var info = GC.GetGCMemoryInfo();
            var totalBytes = info.TotalAvailableMemoryBytes;
            var usedBytes = info.MemoryLoadBytes;
            // Clamped at zero so a load above the reported total cannot give negative free memory.
            var availableBytes = Math.Max(0, totalBytes - usedBytes);
            return ((int)(totalBytes / (1024 * 1024)), (int)(availableBytes / (1024 * 1024)), null, null);
        }
        catch { /* ignore */ }

        return (0, 0, null, null);
    }

    /// <summary>
    /// Takes the first whitespace-separated token after the first colon, so "MemFree:   123456 kB"
    /// yields 123456; unparseable text yields 0.
    /// </summary>
    private static long ParseMemInfoKb(string line)
    {
        var parts = line.Split(':', 2);
        if (parts.Length < 2) return 0;
        var value = parts[1].Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries)[0];
        return long.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out var kb) ? kb : 0;
    }

    private static (int TotalMb, int FreeMb) GetDriveInfo(string dataFolder)
    {
        try
        {
            // Space is measured on the volume holding the folder, found through its root such as
            // "/"; with no root the folder path is tried, and any failure returns (0, 0).
            var root = Path.GetPathRoot(Path.GetFullPath(dataFolder)) ?? dataFolder;
            var drive = new DriveInfo(root);
            return ((int)(drive.TotalSize / (1024 * 1024)), (int)(drive.AvailableFreeSpace / (1024 * 1024)));
        }
        catch { /* ignore */ }

        return (0, 0);
    }

    /// <summary>
    /// Linux tries the first "model name" line of /proc/cpuinfo, then the device-tree model;
    /// Windows uses PROCESSOR_IDENTIFIER; other platforms and errors give null.
    /// </summary>
    private static string? GetCpuModel()
    {
        try
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                foreach (var line in File.ReadLines("/proc/cpuinfo"))
                {
                    if (line.StartsWith("model name"))
                        return line.Split(':', 2)[1].Trim();
                }

                // ARM boards (Raspberry Pi, particularly) keep the model in /proc/device-tree
                if (File.Exists("/proc/device-tree/model"))
                {
                    // Device tree strings are NUL-terminated; trailing 0x00 must be stripped.
                    return File.ReadAllText("/proc/device-tree/model").TrimEnd('\0').Trim();
                }
            }
            else if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows))
            {
                return Environment.GetEnvironmentVariable("PROCESSOR_IDENTIFIER");
            }
        }
        catch { /* ignore */ }

        return null;
    }
}
