/*
 * IsNetworkOnly returns true for exactly the two listed board types and false for every other
 * value.
 */
namespace JalneTec.RalriTia.BusinessObject;

public static class HardwareBoardTypesExtensions
{
    public static bool IsNetworkOnly(this HardwareBoardTypes board)
    {
        return board switch
        {
            HardwareBoardTypes.WaveshareCm5EthRs485 => true,
            HardwareBoardTypes.WaveshareCm5DualEthBoxB => true,
            _ => false,
        };
    }
}
