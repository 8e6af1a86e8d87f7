namespace JalneTec.WelvaLio.Contract;

/// <summary>The beat grid the audio analysis follows; default when no tempo has been found.</summary>
/// <param name="Locked">True once the tempo is locked</param>
/// <param name="Confidence">Tempo confidence, 0..1</param>
/// <param name="BarConfidence">Bar-position confidence, 0..1</param>
/// <param name="Bpm">Tempo in beats per minute</param>
/// <param name="PeriodSeconds">Beat period in seconds</param>
/// <param name="NextBeatTimestamp"><see cref="System.Diagnostics.Stopwatch"/> timestamp of the next beat</param>
/// <param name="NextBeatInBar">Beat within the bar of the next beat, 1..N</param>
public readonly record struct AudioBeatGrid(
    bool Locked,
    double Confidence,
    double BarConfidence,
    double Bpm,
    double PeriodSeconds,
    long NextBeatTimestamp,
    int NextBeatInBar)
{
    public bool HasTempo => PeriodSeconds > 0;
}
