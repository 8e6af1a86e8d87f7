/*
 * Immutable record holding a required, read-only list of entity models.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.Integration;
public sealed record IntegrationCatalogModel
{
    public required IReadOnlyList<IntegrationEntityModel> Entities { get; init; }
}
