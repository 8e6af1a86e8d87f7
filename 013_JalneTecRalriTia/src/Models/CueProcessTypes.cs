namespace JalneTec.RalriTia.Models;

/// <summary>
/// Processing steps that can be run on a recorded cue. Compress and Decompress are the names the
/// web API uses for CompressContent and DecompressContent.
/// </summary>
public enum CueProcessTypes
{
    Analyze,
    BuildCueFadeMask,
    BuildIndex,
    CompressContent,
    DecompressContent,
    GetLoopPoints,
    NormalizeCosmosIds,
    QuantizeTiming,
    RemapCosmosIds,
    TrimBlack,
    Compress = CompressContent,
    Decompress = DecompressContent,
}
