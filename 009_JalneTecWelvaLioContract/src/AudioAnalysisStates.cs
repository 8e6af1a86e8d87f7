namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Four analysis states; Stopped is zero and so the default value.
/// </summary>
public enum AudioAnalysisStates
{
    Stopped,
    Running,
    InputLost,
    Failed
}
