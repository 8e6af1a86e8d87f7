/*
 * Immutable, value-compared record of hardware and runtime facts; each member is nullable so an
 * unknown figure stays null instead of a default.
 */
namespace JalneTec.RalriTia.Common
{
    public record HardwareProfileInfo
    {
        public string? BoardModel { get; init; }
        public string? CpuModel { get; init; }
        public string? OsDescription { get; init; }
        public string? OsArchitecture { get; init; }
        public int? ProcessorCount { get; init; }
        public int? TotalMemoryMb { get; init; }
        public string? RuntimeVersion { get; init; }
        public string? Hypervisor { get; init; }
        public string? CpuFeatures { get; init; }
        public string? InstructionSets { get; init; }
        public bool? CpuHasLse { get; init; }
    }
}
