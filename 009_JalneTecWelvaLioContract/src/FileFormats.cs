/*
 * Two enums: six file formats and three output options, with None first.
 */
namespace JalneTec.WelvaLio.Contract;

public enum FileFormats
{
    Binary,
    PCapAcn,
    FSeq,
    PCapArtNet,
    PdRec,
    SPlayCue
}

public enum FileOutputOptions
{
    None,
    PCapAcn,
    PCapArtNet
}
