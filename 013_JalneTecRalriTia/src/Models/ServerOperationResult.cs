/*
 * Operation outcome: a success flag with optional data, error text, error type and stack trace.
 */
namespace JalneTec.RalriTia.Models;

internal sealed class ServerOperationResult
{
    public bool Success { get; set; }
    public object? Data { get; set; }
    public string? Error { get; set; }
    public string? ErrorType { get; set; }
    public string? StackTrace { get; set; }
}
