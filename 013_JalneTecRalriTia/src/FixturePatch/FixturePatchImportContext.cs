using System;
using System.Collections.Generic;
using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.FixturePatch;

/// <summary>
/// The knowledge the spreadsheet patch dialog may lean on to match a row against fixture library
/// entries: the installed profiles plus the existing fixtures and zones.
/// </summary>
public class FixturePatchImportContext
{
    /// <summary>
    /// These lists default to empty, never null, so matching code can enumerate them without
    /// checks.
    /// </summary>
    public IList<FixtureProfile> Profiles { get; init; } = new List<FixtureProfile>();
    public IList<FixtureInstance> Fixtures { get; init; } = new List<FixtureInstance>();
    public IList<Zone> Zones { get; init; } = new List<Zone>();

    /// <summary>
    /// Whether a slot has at least one enabled output. Defaults to true for every slot.
    /// </summary>
    public Func<int, bool> SlotHasEnabledOutput { get; init; } = _ => true;

    /// <summary>
    /// Warning lines about plugin mappings for a fixture in a given personality. Empty by default.
    /// </summary>
    public Func<FixtureInstance, Personality, IEnumerable<string>> PluginMappingWarnings { get; init; }
        = (_, _) => Array.Empty<string>();

    public bool CanCreateZones { get; init; } = true;
}
