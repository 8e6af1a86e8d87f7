namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Per-install pre-flight for the Sound To Light and Wave Music modes.
///
/// Refreshed lazily; the underlying check (mic device + Windows mic
/// privacy + golden-WAV probe) is heavy enough that callers should
/// observe <see cref="HiddenChanged"/> rather than poll. The endpoint
/// handler caches the last known value for synchronous reads.
/// </summary>
public interface IMusicFeatureVisibility
{
    /// <summary>
    /// True when <see cref="RefreshAsync"/> last reported at least one
    /// blocker — the setup run aborted OR the quality score came back
    /// <see cref="BusinessObject.MusicQualityGrade.F"/>. False before
    /// the first refresh completes; the service startup runs
    /// <see cref="RefreshAsync"/> in the background.
    /// </summary>
    bool Hidden { get; }

    /// <summary>
    /// Hot observable that fires whenever <see cref="Hidden"/> changes
    /// value during a refresh (i.e. visibility transitioned). Subscribers
    /// should refresh their own state to match.
    /// </summary>
    IObservable<bool> HiddenChanged { get; }

    /// <summary>
    /// Re-run the visibility check and update <see cref="Hidden"/>.
    /// Safe to call from any thread; the implementation serialises and
    /// dedupes overlapping calls.
    /// </summary>
    Task RefreshAsync();
}
