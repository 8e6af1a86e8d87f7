using JalneTec.WelvaLio.Contract;

namespace JalneTec.WelvaLio;

/// <summary>A bounded one-shot capture buffer; callers provide synchronization.</summary>
internal sealed class AudioCaptureWindow
{
    /// <summary>
    /// Upper bound on a requested duration, keeping the buffer size bounded.
    /// </summary>
    public const double MaxSeconds = 30;

    readonly double seconds;
    readonly List<AudioCaptureClip> clips = [];
    readonly TaskCompletionSource<AudioInputCapture> completion =
        new(TaskCreationOptions.RunContinuationsAsynchronously);
    float[]? samples;
    int count;
    int clippedSamples;
    int clipStart = -1;
    long nextFrame = -1;

    public AudioCaptureWindow(double seconds, AudioAnalysisSources source, string deviceName, int sampleRate = 0)
    {
        // Non-finite durations fall back to 5 s; the result lies between 0.01 s and 30 s.
        this.seconds = Math.Clamp(double.IsFinite(seconds) ? seconds : 5, 0.01, MaxSeconds);
        Source = source;
        DeviceName = deviceName;
        if (sampleRate > 0) SetRate(sampleRate);
    }

    public AudioAnalysisSources Source { get; }
    public string DeviceName { get; private set; }
    public int SampleRate { get; private set; }
    /// <summary>Allocated sample capacity; zero until the capture rate is known.</summary>
    public int Length => samples?.Length ?? 0;
    /// <summary>Samples appended so far.</summary>
    public int Count => count;
    public bool IsComplete => completion.Task.IsCompleted;
    public Task<AudioInputCapture> Result => completion.Task;

    /// <summary>Sizes the bounded buffer once capture starts; later calls are ignored.</summary>
    public void SetRate(int sampleRate, string? deviceName = null)
    {
        // The buffer is sized only once, so a later rate or device name cannot resize a capture in
        // progress.
        if (samples is not null || sampleRate <= 0) return;
        SampleRate = sampleRate;
        if (deviceName is not null) DeviceName = deviceName;
        // E.g. 5 s at 48 kHz gives 240 000 samples; at least one slot even for tiny products.
        samples = new float[Math.Max(1, (int)Math.Round(seconds * sampleRate))];
    }

    /// <summary>Appends one sample; true once the bounded window is complete.</summary>
    public bool Append(float sample, bool clipped)
    {
        // Before the rate is known samples are dropped; after completion further input is ignored.
        if (samples is null || IsComplete) return IsComplete;
        // A clip run starts at its first clipped sample and closes at the next clean one or when
        // capture finishes.
        if (clipped) { if (clipStart < 0) clipStart = count; clippedSamples++; }
        else CloseClip();
        samples[count++] = sample;
        if (count == samples.Length) { Finish(true); return true; }
        return false;
    }

    /// <summary>
    /// Appends a contiguous, ascending-ordered frame slice that begins at
    /// <paramref name="firstFrame"/>; a batch overlapping delivered frames contributes only
    /// its unseen tail.
    /// </summary>
    public bool AppendFrom(ReadOnlySpan<float> mono, long firstFrame)
    {
        if (samples is null || IsComplete) return IsComplete;
        var skip = 0;
        // A batch that partly overlaps delivered frames is trimmed to its new tail; one lying
        // wholly inside already-delivered frames is dropped. Gaps are not padded.
        if (nextFrame >= 0 && firstFrame < nextFrame && nextFrame - firstFrame < mono.Length)
            skip = (int)(nextFrame - firstFrame);
        else if (nextFrame >= 0 && firstFrame < nextFrame)
            return false;
        for (var i = skip; i < mono.Length; i++)
        {
            var sample = mono[i];
            // Full-scale magnitude, 1.0 or more, is counted as clipped.
            if (Append(sample, Math.Abs(sample) >= 1f)) return true;
        }
        nextFrame = firstFrame + mono.Length;
        return false;
    }

    public void Abort() => Finish(false);

    void CloseClip()
    {
        if (clipStart < 0) return;
        clips.Add(new AudioCaptureClip(clipStart, count - clipStart));
        clipStart = -1;
    }

    void Finish(bool complete)
    {
        if (IsComplete) return;
        CloseClip();
        // A full buffer is handed over as is; a shorter capture is copied out to the appended
        // count.
        var result = samples is null ? [] : count == samples.Length ? samples : samples[..count];
        // TrySetResult plus the IsComplete check make Finish run at most once, whether completed
        // or aborted.
        completion.TrySetResult(new AudioInputCapture(
            result, SampleRate, Source, DeviceName, [.. clips], clippedSamples, complete));
    }
}
