using System.Reactive.Linq;
using Haukcode.Reactive.Linq;
using Haukcode.Reactive.Subjects;

namespace JalneTec.RalriTia.Vnc;

/// <summary>
/// Allows a small number of remote-screen sessions at a time so several browser tabs can
/// share the local desktop independently. The current session count is published.
/// </summary>
public sealed class RemoteScreenSessions : IRemoteScreenSessions
{
    public const int DefaultMaxSessions = 2;

    public RemoteScreenSessions() : this(DefaultMaxSessions)
    {
    }

    private readonly object lockObject = new();
    private readonly SubjectWithValue<int> activeSessions = new(0, false);

    public RemoteScreenSessions(int maxSessions)
    {
        MaxSessions = maxSessions;
    }

    public int MaxSessions { get; }
    public IObservableWithValue<int> ActiveSessions => activeSessions.AsObservableWithValue();

    /// <summary>
    /// Reserves a session slot. <c>false</c> when <see cref="MaxSessions"/> are already in use.
    /// </summary>
    public bool TryAcquire()
    {
        lock (lockObject)
        {
            // Check and increment happen under one lock, so concurrent callers cannot exceed
            // MaxSessions; with the default 2, a third caller gets false.
            if (activeSessions.Value >= MaxSessions)
            {
                return false;
            }

            activeSessions.OnNext(activeSessions.Value + 1);
            return true;
        }
    }

    public void Release()
    {
        lock (lockObject)
        {
            // Extra Release calls never push the count below zero.
            if (activeSessions.Value > 0)
            {
                activeSessions.OnNext(activeSessions.Value - 1);
            }
        }
    }
}
