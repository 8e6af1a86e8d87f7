using System;

namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Thrown when a unique key collides with an existing entry.
/// </summary>
public class DuplicateException : ArgumentException
{
    /// <summary>Initializes a new instance of the <see cref="DuplicateException"/> class.</summary>
    public DuplicateException()
    {
    }

    /// <summary>Initializes a new instance of the <see cref="DuplicateException"/> class with a message.</summary>
    /// <param name="message">The error message.</param>
    /// <param name="paramName">Optional name of the offending argument.</param>
    public DuplicateException(string message, string? paramName = null)
        : base(message, paramName)
    {
    }
}
