namespace JalneTec.RalriTia.Common
{
    /// <summary>
    /// CPU instruction-set and hypervisor inventory.
    /// </summary>
    public record CpuDiagnosticsInfo
    {
        /// <summary>
        /// Hypervisor vendor.
        /// </summary>
        public string Hypervisor { get; init; }

        /// <summary>
        /// Runtime version string.
        /// </summary>
        public string RuntimeVersion { get; init; } = string.Empty;

        /// <summary>
        /// Supported instruction-set extensions.
        /// </summary>
        public string InstructionSets { get; init; } = string.Empty;

        /// <summary>
        /// CPU feature flags.
        /// </summary>
        public string CpuFlags { get; init; } = string.Empty;

        /// <summary>
        /// Runtime overrides.
        /// </summary>
        public string RuntimeOverrides { get; init; } = string.Empty;
    }
}
