using Haukcode.Reactive.Linq;

namespace JalneTec.RalriTia.Vnc;

/// <summary>
/// Counts the remote screen sessions open at once, up to <see cref="MaxSessions"/>.
/// </summary>
public interface IRemoteScreenSessions
{
    int MaxSessions { get; }
    IObservableWithValue<int> ActiveSessions { get; }

    /// <summary>False when all sessions are taken.</summary>
    bool TryAcquire();
    void Release();
}
