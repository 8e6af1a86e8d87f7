using System;

namespace JalneTec.RalriTia.Services.LinkedUnits;

/// <summary>
/// Thrown when the configured Host cannot be resolved.
/// </summary>
public class HostResolveException : Exception
{
    public HostResolveException(string message) : base(message) { }

    /// <summary>
    /// Keeps the underlying failure as the inner exception.
    /// </summary>
    public HostResolveException(string message, Exception innerException) : base(message, innerException) { }
}
