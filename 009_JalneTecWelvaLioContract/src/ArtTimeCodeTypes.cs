/*
 * Byte-sized enum naming four time code types, numbered zero to three.
 */
namespace JalneTec.WelvaLio.Contract;

public enum ArtTimeCodeTypes : byte
{
    Film,
    Ebu,
    DropFrame,
    Smpte
}
