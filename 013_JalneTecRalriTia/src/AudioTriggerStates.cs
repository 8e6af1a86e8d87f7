namespace JalneTec.RalriTia;

/// <summary>
/// State of the audio input that feeds music analysis. Started, Stopped and WidnowFail are the
/// names some readers use for Listening, Idle and Failed.
/// </summary>
public enum AudioTriggerStates
{
    Idle,
    Listening,
    Lost,
    Failed,
    Muted,
    Started = Listening,
    Stopped = Idle,
    WidnowFail = Failed,
}
