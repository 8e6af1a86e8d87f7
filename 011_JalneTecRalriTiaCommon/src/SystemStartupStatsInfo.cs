/*
 * Immutable record that carries the values SystemStartupStats.Collect gathers, with memory and
 * drive sizes in whole megabytes and zero where a reading failed.
 */
using System;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Snapshot of host resources and runtime information for the startup log.
/// </summary>
public record SystemStartupStatsInfo
{
    public string OsDescription { get; init; } = string.Empty;
    public string OsArchitecture { get; init; } = string.Empty;
    public string? CpuModel { get; init; }
    public int ProcessorCount { get; init; }
    public int TotalMemoryMb { get; init; }
    public int AvailableMemoryMb { get; init; }
    /// <summary>
    /// Null when swap figures came from no /proc/meminfo reading.
    /// </summary>
    public int? SwapTotalMb { get; init; }
    public int? SwapUsedMb { get; init; }
    public int DataDriveTotalMb { get; init; }
    public int DataDriveFreeMb { get; init; }
    public TimeSpan SystemUptime { get; init; }
}
