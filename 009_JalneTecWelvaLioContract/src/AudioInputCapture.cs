namespace JalneTec.WelvaLio.Contract;

/// <summary>Audio captured from the effect's analysis input, for the quality report.</summary>
/// <param name="Samples">Captured samples</param>
/// <param name="SampleRate">Sample rate of the samples</param>
/// <param name="Source">What was captured</param>
/// <param name="DeviceName">Device it was captured from</param>
/// <param name="Clips">Where the captured source had full-scale samples</param>
/// <param name="ClippedSamples">Samples at or over the clip threshold</param>
/// <param name="Complete">
///   True when the capture ended because the clip finished, rather than because it
///   was stopped part-way.
/// </param>
public sealed record AudioInputCapture(
    float[] Samples,
    int SampleRate,
    AudioAnalysisSources Source,
    string DeviceName,
    IReadOnlyList<AudioCaptureClip> Clips,
    int ClippedSamples,
    bool Complete);

/// <summary>Where the captured audio had a full-scale sample, in source frames.</summary>
/// <param name="Start">Frame where the captured run began</param>
/// <param name="Length">Full-scale samples in the run</param>
public readonly record struct AudioCaptureClip(
    int Start,
    int Length);
