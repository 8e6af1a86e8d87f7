/*
 * Error frame whose Type is always "error"; the Error text is required and Code is optional.
 */
namespace JalneTec.RalriTia.Integration;

public sealed record IntegrationErrorFrame
{
    public string Type => "error";
    public required string Error { get; init; }
    public string? Code { get; init; }
}
