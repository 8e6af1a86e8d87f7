using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// The audio input that feeds analysis: its source and device, gain and sensitivity, state, and
/// the demand flags that keep analysis running while any consumer needs it.
/// </summary>
public interface IAudioTriggerManager
{
    IObservable<AudioTriggerEvent> Triggers { get; }
    IObservable<AudioAnalysisFrame> Frames { get; }
    IObservable<bool> RecordDevicesChanged { get; }

    AudioAnalysisSources Source { get; }
    AudioTriggerStates State { get; }
    bool Listening { get; }
    string Error { get; }
    string InputDeviceId { get; }
    string ActiveInputDeviceId { get; }
    bool DefaultInputAvailable { get; }
    double Sensitivity { get; set; }
    double InputGain { get; set; }
    bool InputLevelSet { get; set; }

    bool Configure(AudioAnalysisSources newSource, string newRecordDeviceId);
    IList<AudioDevice> GetInputDeviceChoices();
    bool HasRecordDevice();
    Task<AudioInputCapture> CaptureInput(double seconds, CancellationToken cancellationToken);
    void DisableAnalysis();

    void SetDemand(bool required);
    void SetUiDemand(bool required);
    void SetMusicDemand(bool required);
    void SetTriggerDemand(bool required);
    void SetMusicModeDemand(bool required);
}
