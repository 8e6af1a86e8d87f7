/*
 * Trigger modes with fixed values; UntilInitialHigh is an alias equal to two.
 */
namespace JalneTec.WelvaLio.Contract;

public enum DmxTriggerModes
{
    Unknown = 0,
    AboveThreshold = 1,
    ZeroThenAboveThreshold = 2,
    UntilInitialHigh = ZeroThenAboveThreshold
}
