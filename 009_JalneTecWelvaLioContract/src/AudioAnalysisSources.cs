/*
 * Two-member enum picking the analysis source; Playback is zero, the default.
 */
namespace JalneTec.WelvaLio.Contract;

public enum AudioAnalysisSources
{
    Playback,
    RecordInput
}
