namespace JalneTec.WelvaLio.Contract;

/// <summary>One beat reported by the audio effect (either tracker).</summary>
/// <param name="Timestamp"><see cref="DateTimeOffset.ToUnixTimeMilliseconds"/> of the beat</param>
/// <param name="BeatInBar">Beat within the bar, 1..N</param>
/// <param name="Locked">True once the tempo is locked</param>
/// <param name="Confidence">Tempo confidence, 0..1</param>
/// <param name="BarConfidence">Bar-position confidence, 0..1</param>
/// <param name="PeriodSeconds">Beat period in seconds, 0 until a tempo has been found</param>
public readonly record struct AudioBeat(
    long Timestamp,
    int BeatInBar,
    bool Locked,
    double Confidence,
    double BarConfidence,
    double PeriodSeconds);
