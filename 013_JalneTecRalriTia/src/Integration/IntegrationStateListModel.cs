/*
 * Immutable record holding a required, read-only list of entity states.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.Integration;
public sealed record IntegrationStateListModel
{
    public required IReadOnlyList<IntegrationStateModel> States { get; init; }
}
