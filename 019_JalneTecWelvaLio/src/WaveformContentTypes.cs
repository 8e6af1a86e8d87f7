namespace JalneTec.WelvaLio;

/// <summary>
/// What the peaks of a <see cref="WaveformPeaks"/> measure (its <c>ContentType</c>).
/// </summary>
public static class WaveformContentTypes
{
    /// <summary>
    /// DMX intensity over time, from a cue's frames; audio sample peaks stay at the default 0.
    /// </summary>
    public const int IntensityPeak = 1;
}
