using System.Net;

namespace JalneTec.PluginSdk;

/// <summary>
/// OSC send and receive through JalneTec's listeners.
/// </summary>
public interface IOscPluginApi
{
    /// <summary>
    /// Whether JalneTec's OSC side is currently running.
    /// </summary>
    bool IsRunning { get; }

    /// <summary>Receive messages matching a bounded OSC address pattern from JalneTec's enabled listeners.</summary>
    IDisposable Subscribe(string addressPattern, Func<OscMessageInfo, CancellationToken, Task> handler);

    /// <summary>
    /// Canonical send; arguments are passed as an explicit array so an empty call need not allocate
    /// a params array.
    /// </summary>
    Task SendAsync(IPEndPoint destination, string address, object?[] arguments, CancellationToken cancellationToken = default);

    // Convenience overload for ordinary literal arguments. The array overload
    // remains canonical because invoking a params-array overload requires an allocation
    // even when no arguments are supplied.
    Task SendAsync(IPEndPoint destination, string address, params object?[] arguments);
}
