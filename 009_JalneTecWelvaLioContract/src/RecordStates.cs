/*
 * Recorder states, published through the record manager's current-state observable, with implicit
 * values starting at Unknown = 0.
 */
namespace JalneTec.WelvaLio.Contract
{
    public enum RecordStates
    {
        Unknown,

        Inactive,

        Idle,

        Preview,

        PreviewWithData,

        Recording,

        Saving,
        
        TriggerFinished,
        Off,
        EnterReady,
        PreviewReady,
        PreviewActive,
        RecordingFinished,
        ConvertingRecording
    }
}
