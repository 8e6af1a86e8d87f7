using Haukcode.HighPerfComm;
using Microsoft.Extensions.Logging;

namespace JalneTec.WelvaLio.StreamIO;

/// <summary>
/// Shared logging for kernel receive clock steps. The kernel clock follows the
/// absolute host clock (e.g. SNTP adjustments), so on a packet sink port it can
/// jump either way while the device clock keeps its monotonic rate, and
/// <c>KernelClock</c> absorbs the jump so recordings stay continuous.
/// A step bigger than what packet reordering explains is the host clock being set
/// backward.
/// </summary>
public static class KernelClockStepLogger
{
    /// <summary>
    /// Kernel time running behind monotonic time by up to this much is packet
    /// reordering (wrap-arounds, local send loops, cross-port transits) and passes as
    /// debug noise; more than that is the host clock being set backward.
    /// </summary>
    private const double ReorderToleranceMS = 10;

    /// <summary>
    /// Every forward step is a warning; a backward step is only a warning when it is more than 10
    /// ms.
    /// </summary>
    public static void Log(ILogger log, string protocolName, KernelClockStep step)
    {
        // Example: kernel delta -4 ms is logged as debug; -25 ms, or any forward step, is logged
        // as a warning.
        var hostClockStep = step.Forward || step.KernelDeltaMS < -ReorderToleranceMS;
        log.Log(
            hostClockStep ? LogLevel.Warning : LogLevel.Debug,
            "{Protocol} kernel receive clock {Direction} step absorbed: {KernelDeltaMS:N1} ms kernel vs {MonotonicDeltaMS:N1} ms monotonic ({Count} total)",
            protocolName,
            step.Forward ? "forward" : "backward",
            step.KernelDeltaMS,
            step.MonotonicDeltaMS,
            step.AbsorbedCount);
    }
}
