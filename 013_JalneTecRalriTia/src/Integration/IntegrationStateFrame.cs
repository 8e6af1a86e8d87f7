/*
 * Frame typed "state" that carries a required, read-only list of state models.
 */
namespace JalneTec.RalriTia.Integration;

public sealed record IntegrationStateFrame
{
    public string Type => "state";
    public required IReadOnlyList<IntegrationStateModel> States { get; init; }
}
