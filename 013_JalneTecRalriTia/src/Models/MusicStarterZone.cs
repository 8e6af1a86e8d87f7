/*
 * Immutable record pairing a code and name with fixture types, whose entries may be null.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.Models;

public sealed record MusicStarterZone(
    string Code,
    string Name,
    IReadOnlyList<JalneTec.RalriTia.BusinessObject.FixtureType?> FixtureTypes);
