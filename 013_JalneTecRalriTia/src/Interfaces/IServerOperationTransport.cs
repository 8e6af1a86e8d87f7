using JalneTec.RalriTia.Models;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Transports a named server operation to any local or remote authority.
/// </summary>
public interface IServerOperationTransport
{
    /// <summary>
    /// Sends the envelope to whichever authority handles it and returns the typed result; null
    /// means there was no result to give back.
    /// </summary>
    Task<TResult?> Invoke<TResult>(ServerOperationEnvelope envelope);
}
