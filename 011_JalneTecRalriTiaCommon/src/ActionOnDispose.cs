using System;
using System.Threading;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Runs an action once, when the token is disposed.
/// </summary>
public sealed class ActionOnDispose : IDisposable
{
    private Action? action;

    public ActionOnDispose(Action action)
    {
        this.action = action;
    }

    public void Dispose()
    {
        Interlocked.Exchange(ref action, null)?.Invoke();
    }
}
