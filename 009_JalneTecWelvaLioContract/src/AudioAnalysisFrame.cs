namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// One frame of the live audio analysis: RMS level, band envelopes 0..1 and onset flags.
/// </summary>
public record struct AudioAnalysisFrame(
    double Rms,
    double Peak,
    double Bass,
    double LowMid,
    double Mid,
    double HighMid,
    double Treble,
    double Air,
    bool OnsetDetected,
    double OnsetStrength,
    DateTimeOffset Timestamp,
    double InputPeak,
    bool LowOnsetDetected,
    double LowOnsetStrength,
    double RawRms,
    AudioBeatGrid Beat)
{
    /// <summary>Envelope of one band; Full gives the RMS level.</summary>
    public readonly double GetBand(AudioBands band) => band switch
    {
        AudioBands.Bass => Bass,
        AudioBands.LowMid => LowMid,
        AudioBands.Mid => Mid,
        AudioBands.HighMid => HighMid,
        AudioBands.Treble => Treble,
        AudioBands.Air => Air,
        _ => Rms
    };
}
