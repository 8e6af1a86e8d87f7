/*
 * Discovered device kind; Unknown is zero, so it is the default.
 */
namespace JalneTec.WelvaLio.Contract;

public enum DiscoverDeviceTypes
{
    Unknown,
    ArtNet,
    sACN
}
