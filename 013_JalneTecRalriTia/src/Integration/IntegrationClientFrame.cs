/*
 * Incoming frame in which every member is nullable, so any field left absent stays null; it has
 * the same fields as IntegrationExecuteRequest plus a settable Type.
 */
namespace JalneTec.RalriTia.Integration;

public sealed record IntegrationClientFrame
{
    public string? Type { get; init; }
    public string? Code { get; init; }
    public string? Command { get; init; }
    public double? Level { get; init; }
    public string? Choice { get; init; }
    public double? Number { get; init; }
    public int? Loop { get; init; }
    public int? FadeInMs { get; init; }
    public int? FadeOutMs { get; init; }
}
