/*
 * Request with the fields of IntegrationClientFrame except Type; each field stays null when not
 * set, so callers must check it before use.
 */
namespace JalneTec.RalriTia.Integration;

public sealed record IntegrationExecuteRequest
{
    public string? Code { get; init; }
    public string? Command { get; init; }
    public double? Level { get; init; }
    public string? Choice { get; init; }
    public double? Number { get; init; }
    public int? Loop { get; init; }
    public int? FadeInMs { get; init; }
    public int? FadeOutMs { get; init; }
}
