namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Version 0 storage format for FixtureState: modifiers are keyed by fixture instance id
/// (0 for every fixture) and zone dimmers by zone id.
/// </summary>
public class FixtureStateVersion0
{
    public double MasterDimmer { get; set; }
    public double? EffectDimmer { get; set; }
    public Dictionary<int, FixtureModifierVersion1> Modifiers { get; set; }
    public Dictionary<int, double> ZoneDimmers { get; set; }

    /// <summary>
    /// Turns the ids into codes with the lookups and reads the result as version 1; entries whose
    /// id has no code are dropped.
    /// </summary>
    public FixtureState GetFixtureState(Func<int, string> fixtureInstanceIdToCodeFunc, Func<int, string> zoneIdToCodeFunc)
    {
        var modifiers = new Dictionary<string, FixtureModifierVersion1>();
        foreach (var (id, modifier) in Modifiers ?? new())
        {
            string code = id == 0 ? string.Empty : fixtureInstanceIdToCodeFunc(id);
            if (code != null)
                modifiers[code] = modifier;
        }

        var zoneDimmers = new Dictionary<string, double>();
        foreach (var (id, dimmer) in ZoneDimmers ?? new())
        {
            if (zoneIdToCodeFunc(id) is { } code)
                zoneDimmers[code] = dimmer;
        }

        return new FixtureStateVersion1
        {
            MasterDimmer = MasterDimmer,
            EffectDimmer = EffectDimmer,
            Modifiers = modifiers,
            ZoneDimmers = zoneDimmers
        }.GetFixtureState();
    }
}
