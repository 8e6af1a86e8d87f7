namespace JalneTec.WelvaLio;

using System.Diagnostics;
using ManagedBass;

using JalneTec.WelvaLio.Contract;

using Microsoft.Extensions.Logging;

using System.Reactive.Subjects;
using System.Runtime.InteropServices;

/// <summary>
/// Analyzes audio for the show designer's audio-reactive preview.
/// </summary>
/// <remarks>
/// Two sources: the engine's active BASS playback channels (FFT per channel, combined by
/// maximum magnitude - they all play the same song) or a BASS recording input device. The
/// analysis loop ticks every 25 ms so the feature follower sees a uniform frame rate.
/// </remarks>
internal class BassAudioAnalysisService : IDisposable
{
    private const int TickMs = 25;

    /// <summary>
    /// Sample rate assumed for a playback channel whose frequency can not be queried.
    /// </summary>
    private const int DefaultSampleRate = 44100;

    private const int RecordChannels = 2;

    private const int RecordPeriodMs = 20;

    private const int RingSize = 16384;

    /// <summary>
    /// Float samples of 32-bit recording input clip at digital full scale, not at exactly 1.0.
    /// </summary>
    private const float ClipLevel = 0.999f;

    /// <summary>
    /// An input lost within this time after opening is only logged at debug level.
    /// </summary>
    private const double SettlingMs = 3000d;

    private const double MinInputGain = 0.05;

    private const double MaxInputGain = 20d;

    /// <summary>
    /// Length of the playback audio read per tick for the beat tracker.
    /// </summary>
    private const double PlaybackReadSeconds = 0.1;

    /// <summary>
    /// Fixed sample rates tried when opening the recording device, after the device's
    /// reported rate and its current rate.
    /// </summary>
    private static readonly int[] CommonRecordRates = [44100, 48000, 96000, 32000, 16000];

    private readonly ILogger log;

    private readonly Func<IEnumerable<int>> getActivePlaybackHandles;

    private readonly Subject<AudioAnalysisFrame> frameSubject = new();

    private readonly Subject<AudioBeat> beatSubject = new();

    private readonly BeatTrackerFeed beatFeed;

    /// <summary>
    /// The playback channel the beat feed is tracking, 0 while streaming from the record
    /// ring; a channel change restarts the feed.
    /// </summary>
    private int beatHandle;

    private readonly float[] beatScratch = new float[RingSize];

    // one read of PlaybackReadSeconds at up to 96 kHz and 8 channels
    private readonly float[] playbackData = new float[76800];

    private readonly float[] playbackMono = new float[9600];

    private readonly AudioAnalyzer analyzer = new();

    private readonly object ringLock = new();

    private readonly float[] combinedMagnitudes = new float[AudioAnalyzer.BinCount];

    private readonly float[] channelMagnitudes = new float[AudioAnalyzer.BinCount];

    // 8192 = 4096 frames of 2 channels
    private readonly float[] recordScratch = new float[8192];

    private readonly float[] ringBuffer = new float[RingSize];

    private readonly object recordLock = new();

    private readonly RecordInputWatchdog watchdog = new(RecordInputWatchdog.DefaultTimeout, Stopwatch.Frequency);

    private readonly float[] sampleScratch = new float[AudioAnalyzer.FftSize];

    private readonly RadixTwoFft fft = new(AudioAnalyzer.FftSize);

    private readonly double[] fftRe = new double[AudioAnalyzer.FftSize];

    private readonly double[] fftIm = new double[AudioAnalyzer.FftSize];

    private readonly double[] hannWindow = new double[AudioAnalyzer.FftSize];

    private Thread? analysisThread;

    private CancellationTokenSource? cts;

    private AudioAnalysisSources source = AudioAnalysisSources.Playback;

    private volatile AudioAnalysisStates state = AudioAnalysisStates.Stopped;

    private volatile string? error;

    private string? recordDeviceName;

    private float inputGain = 1f;

    private int recordDevice = -1;

    private int recordSampleRate = DefaultSampleRate;

    private int recordChannelCount = RecordChannels;

    private int recordHandle;

    // held for the recording's lifetime so the GC can not collect the delegate
    private RecordProcedure? recordProcedure;

    // write position and total samples written; mutated on the BASS callback thread, read on
    // the analysis thread - always under ringLock
    private int ringWritePos;

    private long ringTotalWritten;

    // peak of the input since the last analysis tick, under ringLock
    private float inputPeakSinceTick;

    // the window accumulating for an input check (CaptureAsync), under ringLock
    private AudioCaptureWindow? capture;

    /// <summary>capture bookkeeping published with each callback's ring write, under ringLock</summary>
    private long callbackTotal, callbackTimestamp;

    public BassAudioAnalysisService(ILogger log, Func<IEnumerable<int>> getActivePlaybackHandles)
    {
        this.log = log;
        this.getActivePlaybackHandles = getActivePlaybackHandles;
        beatFeed = new BeatTrackerFeed(beat => beatSubject.OnNext(beat), Stopwatch.Frequency);

        for (var i = 0; i < AudioAnalyzer.FftSize; i++)
        {
            // Symmetric Hann window over 2048 points, 0 at both ends and 1 at the middle.
            hannWindow[i] = 0.5 * (1 - Math.Cos(2 * Math.PI * i / (AudioAnalyzer.FftSize - 1)));
        }
    }

    /// <summary>
    /// Live frames, one per <see cref="TickMs"/> while the analysis runs.
    /// </summary>
    public IObservable<AudioAnalysisFrame> Frames => frameSubject;

    /// <summary>Beat events the tracker detects.</summary>
    public IObservable<AudioBeat> Beats => beatSubject;

    public bool Running => analysisThread != null;

    public AudioAnalysisStates State => state;

    /// <summary>
    /// Why <see cref="State"/> is <see cref="AudioAnalysisStates.Failed"/> (or why starting
    /// failed), otherwise null.
    /// </summary>
    public string? Error
    {
        get => error;
        set => error = value;
    }

    /// <summary>
    /// Perceptual sensitivity, 0..1.
    /// </summary>
    public double Sensitivity
    {
        get => analyzer.Sensitivity;
        set => analyzer.Sensitivity = Math.Clamp(value, 0, 1);
    }

    /// <summary>Linear gain applied to record input before analysis, 1.0 is unity.</summary>
    public double InputGain
    {
        get => Volatile.Read(ref inputGain);
        // Non-finite gains fall back to unity, and the result is held to 0.05..20.
        set => Volatile.Write(ref inputGain, (float)Math.Clamp(double.IsFinite(value) ? value : 1, MinInputGain, MaxInputGain));
    }

    /// <summary>
    /// Start producing frames for the given source; previously running analysis is stopped
    /// first. Record input opens the given recording device.
    /// </summary>
    public bool Start(AudioAnalysisSources analysisSource, int recordDeviceIndex)
    {
        // Start always stops first, so one service never has two analysis threads or two
        // recordings.
        Stop();

        if (analysisSource == AudioAnalysisSources.RecordInput && !StartRecording(recordDeviceIndex))
        {
            return false;
        }

        source = analysisSource;
        // The beat feed and beatHandle are reset before the thread starts so the first tick begins
        // a fresh grid.
        beatFeed.Reset();
        beatHandle = 0;
        error = null;

        state = AudioAnalysisStates.Running;
        cts = new CancellationTokenSource();
        var token = cts.Token;
        analysisThread = new Thread(() => RunAnalysisLoop(token)) { Name = "AudioAnalysis", IsBackground = true };
        analysisThread.Start();

        if (analysisSource == AudioAnalysisSources.RecordInput)
        {
            log.LogInformation("Audio analysis started, source {Source}, device {Device} (driver {Driver}) at {SampleRate} Hz, {Channels} channels",
                analysisSource, recordDeviceName, GetDriverName(recordDevice), recordSampleRate, recordChannelCount);
        }
        else
        {
            log.LogInformation("Audio analysis started, source {Source}", analysisSource);
        }

        return true;
    }

    public void Stop()
    {
        var thread = analysisThread;
        if (thread is null)
        {
            return;
        }

        // A state other than Running here means the input was lost and the device already closed;
        // only the log level differs.
        var wasRunning = state == AudioAnalysisStates.Running;
        cts?.Cancel();
        // The join waits up to 2 seconds; the recording is freed afterwards, so a tick still
        // running will normally not be reading the ring.
        thread.Join(TimeSpan.FromSeconds(2));
        analysisThread = null;
        cts?.Dispose();
        cts = null;

        StopRecording();
        AbortCapture();
        state = AudioAnalysisStates.Stopped;

        if (wasRunning)
        {
            log.LogInformation("Audio analysis stopped");
        }
        else
        {
            log.LogDebug("Audio analysis stopped (input was lost)");
        }
    }

    public void Dispose()
    {
        Stop();
        frameSubject.Dispose();
        beatSubject.Dispose();
    }

    /// <summary>
    /// Name of the recording device's driver (its DLL file name), null when not available.
    /// </summary>
    private static string? GetDriverName(int device) =>
        Bass.RecordGetDeviceInfo(device, out var info) ? info.Driver : null;

    /// <summary>
    /// Open the recording device and start recording on it, trying the candidate sample
    /// rates in turn.
    /// </summary>
    private bool StartRecording(int deviceIndex)
    {
        lock (recordLock)
        {
            // A failed init leaves nothing open, so nothing is released here; the error text is
            // kept for Error.
            if (!Bass.RecordInit(deviceIndex))
            {
                error = $"Unable to open the input device ({Bass.LastError})";
                log.LogDebug("Failed to initialize recording device {Device}: {Error}", deviceIndex, Bass.LastError);
                return false;
            }

            recordDevice = Bass.CurrentRecordingDevice;
            recordDeviceName = Bass.RecordGetDeviceInfo(recordDevice, out var deviceInfo) ? deviceInfo.Name : null;
            // The delegate is stored in a field before RecordStart so it outlives the native
            // callback registration.
            recordProcedure = OnRecordData;
            recordChannelCount = RecordChannels;

            var recordInfo = default(RecordInfo);
            var startedRate = 0;
            foreach (var rate in GetRecordRateCandidates(Bass.RecordGetInfo(ref recordInfo) ? recordInfo.Frequency : 0))
            {
                startedRate = rate;
                // A rate of 0 asks BASS for the device's current rate; the first rate that starts
                // wins.
                recordHandle = Bass.RecordStart(rate, RecordChannels, BassFlags.Float, RecordPeriodMs, recordProcedure, IntPtr.Zero);
                if (recordHandle != 0)
                {
                    break;
                }

                log.LogDebug("Recording on {Device} at {SampleRate} failed ({Error})",
                    recordDeviceName, rate == 0 ? "the device's current rate" : $"{rate} Hz", Bass.LastError);
            }

            if (recordHandle == 0)
            {
                error = $"Unable to start recording ({Bass.LastError})";
                log.LogDebug("Failed to start recording on {Device}: {Error}", recordDeviceName, Bass.LastError);
                Bass.RecordFree();
                recordDevice = -1;
                recordDeviceName = null;
                recordProcedure = null;
                return false;
            }

            var channelInfo = Bass.ChannelGetInfo(recordHandle);
            // The rate the channel reports is preferred; if it reports none, the requested rate is
            // used, and for a rate of 0 the default 44100.
            recordSampleRate = channelInfo.Frequency > 0 ? channelInfo.Frequency : startedRate > 0 ? startedRate : DefaultSampleRate;
            recordChannelCount = Math.Max(channelInfo.Channels, 1);

            // Ring state is cleared after the channel starts, under the same lock the callback
            // takes, so the analysis thread never reads totals from an earlier recording.
            lock (ringLock)
            {
                Array.Clear(ringBuffer);
                ringWritePos = 0;
                ringTotalWritten = 0;
                inputPeakSinceTick = 0f;
                callbackTotal = 0;
                callbackTimestamp = 0;
            }

            // The watchdog counts from the open, so the settling window and the staleness timeout
            // start now.
            watchdog.Reset(Stopwatch.GetTimestamp());
            return true;
        }
    }

    /// <summary>
    /// Sample rates to try when starting a recording: the device's reported rate (when
    /// known), then 0 for the device's current rate, then the common fixed rates.
    /// </summary>
    internal static IReadOnlyList<int> GetRecordRateCandidates(int reportedRate)
    {
        var rates = new List<int>(7);
        if (reportedRate > 0)
        {
            rates.Add(reportedRate);
        }

        rates.Add(0);
        foreach (var rate in CommonRecordRates)
        {
            // The reported rate and the fixed rates are not repeated; with a reported 48000 the
            // list is 48000, 0, 44100, 96000, 32000, 16000.
            if (!rates.Contains(rate))
            {
                rates.Add(rate);
            }
        }

        return rates;
    }

    private void StopRecording()
    {
        lock (recordLock)
        {
            if (recordHandle == 0)
            {
                return;
            }

            Bass.ChannelStop(recordHandle);
            recordHandle = 0;
            // RecordFree frees the current recording device, so it is selected again first in case
            // another device was selected in the meantime.
            Bass.CurrentRecordingDevice = recordDevice;
            Bass.RecordFree();
            recordDevice = -1;
            recordProcedure = null;
        }
    }

    /// <summary>
    /// BASS callback thread. Mixes the recordings to mono, applies the input gain, and
    /// writes them to the ring; tracks the clip value as seen at the device.
    /// </summary>
    private bool OnRecordData(int handle, IntPtr buffer, int length, IntPtr user)
    {
        watchdog.MarkData(Stopwatch.GetTimestamp());

        var channels = recordChannelCount;
        var gain = Volatile.Read(ref inputGain);
        // BASS delivers 32-bit floats here (BassFlags.Float), so a byte length of 3840 is 960
        // samples; a trailing partial float is dropped.
        var remainingFloats = length / 4;

        while (remainingFloats > 0)
        {
            // whole frames: never split one across reads
            var n = Math.Min(remainingFloats, recordScratch.Length - recordScratch.Length % channels);
            Marshal.Copy(buffer, recordScratch, 0, n);

            lock (ringLock)
            {
                var peak = inputPeakSinceTick;
                var window = capture;

                // Only whole frames are mixed: with 2 channels and n = 8192 this makes 4096 mono
                // samples, each the channel average times the gain.
                for (var i = 0; i + channels <= n; i += channels)
                {
                    var sum = 0f;
                    var isClip = false;
                    for (var ch = 0; ch < channels; ch++)
                    {
                        var raw = recordScratch[i + ch];
                        var rawAbs = Math.Abs(raw);
                        // Clipping is judged on the raw device value first, so an input already at
                        // full scale reports a peak of 1 even when the gain is below unity.
                        if (rawAbs >= ClipLevel)
                        {
                            peak = Math.Max(peak, 1f);
                            isClip = true;
                        }
                        else if (rawAbs * gain > peak)
                        {
                            peak = rawAbs * gain;
                        }

                        // A sample can also clip only after gain: raw 0.6 at gain 2 gives 1.2,
                        // which counts as clipped for the capture even though the device did not
                        // clip.
                        if (rawAbs * gain >= 1f)
                        {
                            isClip = true;
                        }

                        sum += raw;
                    }

                    var sample = sum * gain / channels;
                    ringBuffer[ringWritePos] = sample;
                    ringWritePos = (ringWritePos + 1) % RingSize;
                    ringTotalWritten++;

                    // Append returns true once the window is full; clearing capture here stops
                    // later samples from reaching a finished window, and the local copy keeps the
                    // loop from reading the field again.
                    if (window is not null && window.Append(sample, isClip))
                    {
                        capture = window = null;
                    }
                }

                inputPeakSinceTick = peak;
                // The total and timestamp are published together under the lock so the beat feed's
                // clock sees a sample count and the moment it was reached as one consistent pair.
                callbackTotal = ringTotalWritten;
                callbackTimestamp = Stopwatch.GetTimestamp();
            }

            buffer += n * 4;
            remainingFloats -= n;
        }

        return true;
    }

    private void RunAnalysisLoop(CancellationToken cancellationToken)
    {
        var timer = Stopwatch.StartNew();
        var previousMs = 0d;
        var tickCount = 0L;

        while (!cancellationToken.IsCancellationRequested)
        {
            try
            {
                var elapsedMs = timer.Elapsed.TotalMilliseconds;
                // deltaMs is at least 1 ms so the analyzer never receives a zero or negative step.
                var deltaMs = Math.Max(elapsedMs - previousMs, 1);
                previousMs = elapsedMs;
                var inputPeak = 0d;

                int sampleRate;
                if (source == AudioAnalysisSources.Playback)
                {
                    sampleRate = GatherPlaybackMagnitudes();
                    FeedPlaybackBeats();
                }
                else
                {
                    // The check and the gather test state separately because CheckInputAlive may
                    // set Failed; in that tick the frame then goes out with zero magnitudes
                    // instead of reading a closed ring.
                    if (state == AudioAnalysisStates.Running)
                    {
                        CheckInputAlive();
                    }

                    if (state == AudioAnalysisStates.Running)
                    {
                        sampleRate = GatherRecordMagnitudes(out inputPeak);
                        FeedRecordBeats();
                    }
                    else
                    {
                        Array.Clear(combinedMagnitudes, 0, combinedMagnitudes.Length);
                        sampleRate = recordSampleRate;
                        // While the input is lost the beat feed is held in reset so no beats are
                        // reported from stale samples.
                        beatFeed.Reset();
                    }
                }

                var frame = analyzer.Process(combinedMagnitudes, sampleRate, deltaMs);
                frame.InputPeak = inputPeak;
                frame.Beat = beatFeed.Grid;
                frameSubject.OnNext(frame);
            }
            catch (Exception ex)
            {
                log.LogWarning(ex, "Audio analysis tick failed: {Message}", ex.Message);
            }

            tickCount++;
            // Sleep targets an absolute schedule of tickCount times 25 ms, so a slow tick shortens
            // the next sleep instead of drifting; with ticks 1 and 2 done at 62 ms it sleeps 75 -
            // 62 = 13 ms, and if behind it does not sleep at all.
            var sleepMs = tickCount * TickMs - timer.Elapsed.TotalMilliseconds;
            if (sleepMs > 1)
            {
                Thread.Sleep((int)sleepMs);
            }
        }
    }

    /// <summary>
    /// Record input that stops delivering data, or whose channel has stopped, is treated as
    /// lost: <see cref="State"/> drops to <see cref="AudioAnalysisStates.Failed"/>, the device is
    /// closed, and the loop keeps running with zero magnitudes. A loss within the settling time
    /// after opening is logged at debug level only. Called on the analysis thread.
    /// </summary>
    private void CheckInputAlive()
    {
        var now = Stopwatch.GetTimestamp();
        var stale = watchdog.IsStale(now);
        var handle = recordHandle;
        var channelStopped = handle != 0 && Bass.ChannelIsActive(handle) == PlaybackState.Stopped;

        if (!stale && !channelStopped)
        {
            return;
        }

        // State drops to Failed before the device is closed, so the next loop check sees the loss
        // and stops gathering from the ring.
        state = AudioAnalysisStates.Failed;
        error = "No data from the input device";
        var elapsed = watchdog.MillisecondsSinceReset(now);

        if (elapsed < SettlingMs)
        {
            log.LogDebug("Audio input {Device} dropped {Run:F0} ms after opening{Stopped}, still settling",
                recordDeviceName, elapsed, channelStopped ? " (channel stopped)" : string.Empty);
        }
        else
        {
            log.LogWarning("Audio input lost: no data from recording device {Device} for {Elapsed:F0} ms{Stopped}; levels fall to zero until it returns",
                recordDeviceName, watchdog.MillisecondsSinceData(now), channelStopped ? " (channel stopped)" : string.Empty);
        }

        StopRecording();
        AbortCapture();
    }

    /// <summary>
    /// Hand the newest unseen samples to the beat tracker. If the feed fell behind by more
    /// than the ring holds, it restarts from the newest 2048 samples.
    /// </summary>
    private void FeedRecordBeats()
    {
        long first;
        int count;
        long total, stamp;

        lock (ringLock)
        {
            var totalWritten = ringTotalWritten;
            var next = beatFeed.NextSample;
            // The feed restarts from the newest 2048 samples when its position is unset, ahead of
            // the ring (a new recording reset the totals), or more than RingSize behind; with
            // total 20000 and next 3000 the gap of 17000 exceeds 16384, so next becomes 17952.
            if (next < 0 || next > totalWritten || totalWritten - next > RingSize)
            {
                next = Math.Max(0, totalWritten - 2048);
            }

            // Count is at most RingSize, so it always fits beatScratch, and samples older than
            // RingSize have already been overwritten.
            count = (int)(totalWritten - next);
            for (var i = 0; i < count; i++)
            {
                beatScratch[i] = ringBuffer[(int)((next + i) % RingSize)];
            }

            first = next;
            total = callbackTotal;
            stamp = callbackTimestamp;
        }

        if (count > 0)
        {
            beatFeed.Feed(beatScratch.AsSpan(0, count), first, recordSampleRate);
        }

        // A zero stamp means no callback has written since the recording opened, so there is no
        // clock pair to report yet.
        if (stamp != 0)
        {
            beatFeed.ObserveClock(total, stamp);
        }
    }

    /// <summary>
    /// Follow the active playback channel for the beat tracker: feed it the channel's audio,
    /// with the position it was read at. A different channel (song change) or no channel
    /// playing restarts the feed.
    /// </summary>
    private void FeedPlaybackBeats()
    {
        var handle = 0;
        foreach (var channel in getActivePlaybackHandles())
        {
            if (Bass.ChannelIsActive(channel) == PlaybackState.Playing)
            {
                handle = channel;
                break;
            }
        }

        // A channel change (or no channel playing, handle 0) resets the feed so samples from two
        // songs never mix in one beat grid.
        if (handle != beatHandle)
        {
            beatFeed.Reset();
            beatHandle = handle;
        }

        if (handle == 0)
        {
            return;
        }

        var info = Bass.ChannelGetInfo(handle);
        var sampleRate = info.Frequency;
        var channels = Math.Max(info.Channels, 1);
        var position = Bass.ChannelGetPosition(handle, PositionFlags.Bytes);
        var stamp = Stopwatch.GetTimestamp();

        if (sampleRate <= 0 || position < 0)
        {
            return;
        }

        // The read position is turned into a sample index at the channel's own rate, so the feed
        // can place each read on the song's timeline.
        var sampleIndex = (long)Math.Round(Bass.ChannelBytes2Seconds(handle, position) * sampleRate);

        // At 48 kHz stereo: min(9600, 4800) frames times 2 channels = 9600 floats; the second
        // clamp keeps whole frames within playbackData.
        var frames = Math.Min(playbackMono.Length, (int)(sampleRate * PlaybackReadSeconds)) * channels;
        frames = Math.Min(frames, playbackData.Length - playbackData.Length % channels);
        // For ChannelGetData the byte count is ORed into the flags argument along with
        // DataFlags.Float.
        var read = Bass.ChannelGetData(handle, playbackData, (int)DataFlags.Float | (frames * 4));
        if (read <= 0)
        {
            return;
        }

        var frameCount = read / 4 / channels;
        for (var f = 0; f < frameCount; f++)
        {
            var sum = 0f;
            for (var ch = 0; ch < channels; ch++)
            {
                sum += playbackData[f * channels + ch];
            }

            playbackMono[f] = sum / channels;
        }

        beatFeed.Feed(playbackMono.AsSpan(0, frameCount), sampleIndex, sampleRate);
        beatFeed.ObserveClock(sampleIndex, stamp);

        // The unlocked check skips the lock on every tick without a capture; the value is read
        // again under the lock because the callback or CaptureAsync may change it.
        if (capture is not null)
        {
            lock (ringLock)
            {
                var window = capture;
                if (window is not null)
                {
                    window.SetRate(sampleRate);
                    if (window.AppendFrom(playbackMono.AsSpan(0, frameCount), sampleIndex))
                    {
                        capture = null;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Capture the running source's input for an input check, covering <paramref name="seconds"/>.
    /// Joins a capture already in progress. Returns null when the analysis is not running; on
    /// timeout or cancellation the capture is aborted and its partial result returned.
    /// </summary>
    public async Task<AudioInputCapture?> CaptureAsync(double seconds, CancellationToken cancellationToken)
    {
        AudioCaptureWindow window;
        lock (ringLock)
        {
            if (analysisThread is null || state != AudioAnalysisStates.Running)
            {
                return null;
            }

            // An existing capture window is joined rather than replaced, so concurrent callers all
            // get the same result regardless of the seconds they asked for.
            window = capture ??= source == AudioAnalysisSources.RecordInput
                ? new AudioCaptureWindow(seconds, source, recordDeviceName, recordSampleRate)
                : new AudioCaptureWindow(seconds, source, null, 0);
        }

        // The wait is capped at 30 seconds plus 2 seconds of margin; asking for 5 seconds waits at
        // most 7.
        var timeout = TimeSpan.FromSeconds(Math.Min(seconds, 30) + 2);
        try
        {
            await window.Result.WaitAsync(timeout, cancellationToken);
        }
        catch (Exception ex) when (ex is TimeoutException or OperationCanceledException)
        {
            lock (ringLock)
            {
                // The abort and the clearing run under ringLock so the callback cannot append to
                // the window between them; capture is only cleared if it still holds this window.
                window.Abort();
                if (capture == window)
                {
                    capture = null;
                }
            }
        }

        // After an abort the result is still awaited, so callers get the partial samples, not an
        // exception.
        var result = await window.Result;
        log.LogDebug("Input check captured {Count} samples at {SampleRate} Hz from {Source}{Incomplete}, {Clipped} clipped",
            result.Samples.Length, result.SampleRate, result.Source, result.Complete ? string.Empty : " (incomplete)", result.ClippedSamples);
        return result;
    }

    private void AbortCapture()
    {
        lock (ringLock)
        {
            capture?.Abort();
            capture = null;
        }
    }

    /// <summary>
    /// Element-wise maximum magnitude across all active playback channels, which all play
    /// the same song. Active channels of a different sample rate than the first one make
    /// their bins wrong - one tick of that at a song change.
    /// </summary>
    private int GatherPlaybackMagnitudes()
    {
        Array.Clear(combinedMagnitudes, 0, combinedMagnitudes.Length);

        var sampleRate = DefaultSampleRate;
        var first = true;
        foreach (var handle in getActivePlaybackHandles())
        {
            if (Bass.ChannelIsActive(handle) != PlaybackState.Playing)
            {
                continue;
            }

            // FFT2048 gives 1024 magnitude bins, matching channelMagnitudes.
            if (Bass.ChannelGetData(handle, channelMagnitudes, (int)DataFlags.FFT2048) < 0)
            {
                continue;
            }

            // The first channel that gives an FFT sets the sample rate for all bins; without any
            // the default 44100 is reported with zero magnitudes.
            if (first)
            {
                // queried once per tick, only when an FFT was read - no cost on the empty path
                sampleRate = Bass.ChannelGetInfo(handle).Frequency;
                first = false;
            }

            for (var n = 0; n < AudioAnalyzer.BinCount; n++)
            {
                if (channelMagnitudes[n] > combinedMagnitudes[n])
                {
                    combinedMagnitudes[n] = channelMagnitudes[n];
                }
            }
        }

        return sampleRate;
    }

    /// <summary>
    /// Magnitude spectrum of the newest samples in the ring. Zeros when fewer than one FFT's
    /// worth of samples has arrived yet.
    /// </summary>
    private int GatherRecordMagnitudes(out double inputPeak)
    {
        lock (ringLock)
        {
            // The peak is read and reset in one locked step, so each callback peak counts in
            // exactly one tick.
            inputPeak = inputPeakSinceTick;
            inputPeakSinceTick = 0;

            // Until 2048 samples exist the older ring slots would be zeros from the clear, so
            // zeros are reported instead of a partial spectrum.
            if (ringTotalWritten < AudioAnalyzer.FftSize)
            {
                Array.Clear(combinedMagnitudes, 0, combinedMagnitudes.Length);
                return recordSampleRate;
            }

            var start = (ringWritePos - AudioAnalyzer.FftSize + RingSize) % RingSize;
            for (var i = 0; i < AudioAnalyzer.FftSize; i++)
            {
                sampleScratch[i] = ringBuffer[(start + i) % RingSize];
            }
        }

        for (var i = 0; i < AudioAnalyzer.FftSize; i++)
        {
            fftRe[i] = sampleScratch[i] * hannWindow[i];
            fftIm[i] = 0;
        }

        fft.Forward(fftRe, fftIm);

        // bin magnitude scaled to BASS's convention: full-scale sine = 1
        for (var n = 0; n < AudioAnalyzer.BinCount; n++)
        {
            var re = fftRe[n];
            var im = fftIm[n];
            // A sine at amplitude 1 puts about 1024 into its bin after the Hann window (coherent
            // gain 0.5), so 2 times 1024 over 2048 gives 1.
            combinedMagnitudes[n] = (float)(2 * Math.Sqrt((re * re) + (im * im)) / AudioAnalyzer.FftSize);
        }

        return recordSampleRate;
    }
}
