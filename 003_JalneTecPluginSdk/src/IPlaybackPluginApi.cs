namespace JalneTec.PluginSdk;

/// <summary>Request JalneTec playback through its ordinary command path.</summary>
public interface IPlaybackPluginApi
{
    /// <summary>
    /// Requests travel the same command path as ordinary playback, not a shortcut.
    /// </summary>
    Task PlayPresetAsync(string presetCode, CancellationToken cancellationToken = default);
    /// <summary>
    /// Playback observed by the event handlers below includes requests made here.
    /// </summary>
    Task PlayCueAsync(string cueCode, CancellationToken cancellationToken = default);
    /// <summary>
    /// Stops playback through the same command path.
    /// </summary>
    Task StopAsync(CancellationToken cancellationToken = default);

    /// <summary>Observe cue start events. Events are delivered off the DMX callback.</summary>
    IDisposable OnCueStarted(Func<CuePlaybackEvent, CancellationToken, Task> handler);

    /// <summary>Observe cue end events. Events are delivered off the DMX callback.</summary>
    IDisposable OnCueEnded(Func<CuePlaybackEvent, CancellationToken, Task> handler);
}
