/*
 * Exception carrying an optional server-side error type and stack trace alongside the message;
 * both may stay null.
 */
namespace JalneTec.RalriTia.Models;

public class ServerException : Exception
{
    public string? ErrorType { get; set; }
    public string? ServerStackTrace { get; set; }

    public ServerException() { }

    public ServerException(string message, string? errorType, string? serverStackTrace)
        : base(message)
    {
        ErrorType = errorType;
        ServerStackTrace = serverStackTrace;
    }
}
