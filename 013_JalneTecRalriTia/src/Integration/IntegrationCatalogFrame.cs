/*
 * Immutable frame with a fixed "catalog" Type that carries a required list of entities.
 */
namespace JalneTec.RalriTia.Integration;

public sealed record IntegrationCatalogFrame
{
    public string Type => "catalog";
    public required IReadOnlyList<IntegrationEntityModel> Entities { get; init; }
}
