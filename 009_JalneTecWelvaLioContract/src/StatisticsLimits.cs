namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Shared thresholds for output statistics detail rendering.
/// </summary>
public static class StatisticsLimits
{
    /// <summary>
    /// Maximum universes to include in detailed (per-universe) statistics output.
    /// When the universe count exceeds this value, only aggregate counters are persisted.
    /// </summary>
    public const int DetailUniverseThreshold = 10;
}
