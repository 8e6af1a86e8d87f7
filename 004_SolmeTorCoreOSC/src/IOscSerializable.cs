/*
 * Declares one contract for turning an object into a byte array.
 */
namespace SolmeTor.CoreOSC;

public interface IOscSerializable
{
    byte[] ToBytes();
}
