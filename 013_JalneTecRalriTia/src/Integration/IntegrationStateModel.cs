/*
 * Immutable record of one entity's state, keyed by a required Code, with every value field
 * optional.
 */
namespace JalneTec.RalriTia.Integration;
public sealed record IntegrationStateModel
{
    public required string Code { get; init; }

    public bool? IsOn { get; init; }

    public double? Level { get; init; }

    public string? Choice { get; init; }

    public string? Text { get; init; }

    public double? Number { get; init; }
}
