namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Playback, device details, conversion and beat analysis for the audio device.
/// </summary>
public interface IAudioManager
{
    void Initialize(bool disableAudio, string deviceId, int frequency, bool hasAudioBoard);
    bool Available { get; }
    bool MasterMute { get; set; }
    bool Blackout { get; set; }
    string DeviceName { get; }
    string DriverName { get; }

    int SampleRate { get; }
    int Resolution { get; }
    int SpeakerCount { get; }
    IList<Speakers> SpeakerOptions { get; }
    string DeviceDetails { get; }
    double MasterVolume { get; set; }
    IList<AudioDevice> GetAudioDevices(bool includeDefault);
    /// <summary>
    /// speakers defaults to Default, which SoundOutputs.FromSpeakers maps to every output.
    /// volumeAdjustment defaults to 1.
    /// </summary>
    ISoundPlayer LoadSound(string fullSoundFilename, int? internalSoundId, string? code, string? name, double initialVolume, Milliseconds syncItemOffset = default, double volumeAdjustment = 1, Speakers speakers = Speakers.Default, int? syncItemLoop = null, Milliseconds? inPoint = null, Milliseconds? outPoint = null,
                            Milliseconds? maxDuration = null, bool restartAtNewInstance = false, AudioRouting? routing = null);
    void FadeOutAllPlayers(Milliseconds? fadeOutDuration, int? exceptPlayerId = null, Speakers? onlyForSpeakers = null);
    void StopConflictingPlayers(ISoundPlayer newPlayer, Milliseconds? fadeOutDuration);
    void StopAllPlayers(int? internalSoundId = null);
    bool IsPlaying(int internalSoundId, Speakers? speakers = null);
    /// <summary>
    /// outputs uses the SoundOutputs layout, where bit n-1 stands for output n.
    /// </summary>
    bool IsPlayingOnOutputs(int internalSoundId, ulong outputs);
    void FadeOutOverlappingPlayers(ISoundPlayer newPlayer, Milliseconds? fadeOutDuration);
    ISoundPlayer? GetLastActiveSoundPlayer();
    ISoundPlayer? GetSoundPlayer(int internalId);
    IList<ISoundPlayer> GetStandaloneSoundPlayers(int internalSoundId);
    Haukcode.Reactive.Linq.IObservableWithValue<bool> OutputActive { get; }
    SoundData GetDataFromSound(string filename);
    /// <summary>
    /// The defaults are 500 buckets per second and at most 1024 * 1024 = 1,048,576 buckets, which
    /// covers about 35 minutes at that rate.
    /// </summary>
    WaveformPeaks GetWaveformPeaks(string filename, int bucketsPerSecond = 500, int maxBucketCount = 1024 * 1024, bool includeChannels = false);
    void ConvertToWAV(string inputFile, string outputFile);
    void ConvertToFLAC(string inputFile, string outputFile);

    #region Audio analysis (beat tracking for audio-reactive playback)

    /// <summary>
    /// Capture-capable inputs for picking a <see cref="AudioAnalysisSources.RecordInput"/> analysis
    /// source.
    /// </summary>
    IList<AudioDevice> GetRecordDevices();

    /// <summary>
    /// (Re)build and start the analysis pipeline against the given source.
    /// Returns false on failure; the reason is in <see cref="AnalysisError"/>.
    /// </summary>
    bool StartAnalysis(AudioAnalysisSources source, string? recordDeviceId = null);

    /// <summary>
    /// Stop and tear down the analysis pipeline.
    /// </summary>
    void StopAnalysis();

    /// <summary>
    /// True while the analysis pipeline is capturing.
    /// </summary>
    bool AnalysisRunning { get; }

    /// <summary>
    /// Whether analysis is currently capturing, and if not, why.
    /// </summary>
    AudioAnalysisStates AnalysisState { get; }

    /// <summary>
    /// Human-readable reason set when <see cref="AnalysisState"/> is <see cref="AudioAnalysisStates.InputLost"/>.
    /// </summary>
    string AnalysisError { get; }

    /// <summary>
    /// Onset sensitivity, 0.0 (sluggish) – 1.0 (twitchy).
    /// </summary>
    double AnalysisSensitivity { get; set; }

    /// <summary>
    /// Input gain in dB applied to the analysis capture. 0 = unity.
    /// </summary>
    double AnalysisInputGain { get; set; }

    /// <summary>
    /// Analysis frames from the analysis pipeline.
    /// </summary>
    IObservable<AudioAnalysisFrame> AnalysisFrames { get; }

    /// <summary>
    /// Each detected beat.
    /// </summary>
    IObservable<AudioBeat> AnalysisBeats { get; }

    /// <summary>
    /// Capture the analysis source into an <see cref="AudioInputCapture"/> for
    /// <paramref name="seconds"/> seconds.
    /// </summary>
    Task<AudioInputCapture> CaptureAnalysisInput(double seconds, CancellationToken cancellationToken = default);

    #endregion
}
