/*
 * Stores a preset and reads it back as a runtime Preset. Saving writes only the id, name, code and
 * entries, so State, State2, PresetType and EffectCode stay null on new data. GetPreset reads the
 * entries if there are any, otherwise State2, otherwise State. Either legacy state is first turned
 * into a runtime FixtureState and then split into scoped entries by MigrateToEntries, which uses
 * PresetType to decide the scope.
 */
using JalneTec.WelvaLio.Contract;

namespace JalneTec.RalriTia.BusinessObject.Storage;

public class PresetVersion1
{
    public int PresetId { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public string? PresetType { get; set; }
    public FixtureStateVersion1 State { get; set; }
    public FixtureStateVersion2 State2 { get; set; }
    public string? EffectCode { get; set; }

    /// <summary>
    /// Versioned preset entries. Present on v2 presets; null on v1 presets.
    /// </summary>
    public List<PresetEntryVersion3>? Entries { get; set; }

    public PresetVersion1()
    {
    }

    public PresetVersion1(Preset input)
    {
        PresetId = input.PresetId;
        Name = input.Name;
        Code = input.Code;
        // input.Entries must be non-null, or Select throws.
        Entries = input.Entries.Select(e => new PresetEntryVersion3(e)).ToList();
    }

    public Preset GetPreset()
    {
        Preset preset = new()
        {
            Name = Name,
            Code = Code
        };

        // Prefer entries-based deserialization (v3); fall back to legacy FixtureState paths.
        if (Entries != null && Entries.Count > 0)
        {
            // An empty Entries list counts as missing and falls through to the legacy states.
            preset.Entries = Entries.Select(e => e.GetPresetEntry()).ToList();
        }
        else if (State2 != null)
        {
            // When both legacy states are present, State2 takes priority over State.
            preset.Entries = MigrateToEntries(State2.GetFixtureState(), PresetType, EffectCode);
        }
        else if (State != null)
        {
            preset.Entries = MigrateToEntries(State.GetFixtureState(), PresetType, EffectCode);
        }

        return preset;
    }

    /// <summary>
    /// Converts a legacy, scope-mixed FixtureState (storage version 1 or 2) into the
    /// ordered <see cref="PresetEntry"/> list that Preset.Entries uses.
    /// The scope type is read from the legacy discriminator field.
    /// </summary>
    private static List<PresetEntry> MigrateToEntries(FixtureState state, string? presetType, string? effectCode)
    {
        List<PresetEntry> entries = new();
        // The comparison ignores case, so "zone" and "Zone" both become "ZONE", and a null type
        // defaults to GLOBAL.
        string scopeKind = presetType?.ToUpperInvariant() ?? "GLOBAL";
        // Keys come from the intensity modifiers when there are any, otherwise from the color
        // modifiers, otherwise none. For example, empty intensity and color {"Z1","Z2"} give the
        // keys Z1 and Z2.
        List<string> modifierKeys = state.IntensityModifiers?.Count > 0
            ? state.IntensityModifiers.Keys.ToList()
            : state.ColorModifiers?.Keys.ToList() ?? [];

        // A single empty-string key makes one Global entry even when the type is ZONE or FIXTURE.
        // A GLOBAL type with no keys still yields one entry looked up under "".
        if (scopeKind == "GLOBAL" || (modifierKeys.Count == 1 && modifierKeys[0] == string.Empty))
        {
            PresetEntry entry = new PresetEntry { ScopeType = PresetScopeType.Global };
            string key = modifierKeys.FirstOrDefault() ?? string.Empty;
            PopulateEntryFromState(state, key, entry);
            entry.EffectCode = effectCode;
            entries.Add(entry);
        }
        else if (scopeKind == "ZONE")
        {
            foreach (string zoneCode in modifierKeys)
            {
                PresetEntry entry = new PresetEntry
                {
                    ScopeType = PresetScopeType.Zone,
                    ScopeCode = zoneCode
                };
                PopulateEntryFromState(state, zoneCode, entry);
                // Only the first entry gets the preset-wide effect code. With keys Z1 and Z2, Z1
                // carries it and Z2 does not, and with no keys the effect code is dropped.
                if (entries.Count == 0)
                {
                    entry.EffectCode = effectCode;
                }
                entries.Add(entry);
            }
        }
        else
        {
            // Fixture scope (or unrecognised type)
            foreach (string fixtureCode in modifierKeys)
            {
                PresetEntry entry = new PresetEntry
                {
                    ScopeType = PresetScopeType.Fixture,
                    ScopeCode = fixtureCode
                };
                // ScopeType is set in the initializer before this call, which matters because
                // PopulateEntryFromState copies custom modifiers only for Fixture scope.
                PopulateEntryFromState(state, fixtureCode, entry);
                if (entries.Count == 0)
                {
                    entry.EffectCode = effectCode;
                }
                entries.Add(entry);
            }
        }

        return entries;
    }

    /// <summary>
    /// Copies per-key modifier and custom-modifier values from a legacy FixtureState into an entry.
    /// </summary>
    private static void PopulateEntryFromState(FixtureState state, string key, PresetEntry entry)
    {
        if (state.IntensityModifiers?.TryGetValue(key, out LightIntensityModifier intensity) == true)
        {
            // Assigns the runtime modifier instance itself, without copying it.
            entry.IntensityModifier = intensity;
        }
        if (state.ColorModifiers?.TryGetValue(key, out ColorModifier color) == true)
        {
            entry.ColorModifier = color;
        }
        // Custom modifiers apply only at Fixture scope, so Global and Zone entries never receive
        // one, even when the state has a match.
        if (entry.ScopeType == PresetScopeType.Fixture &&
            state.CustomModifiers?.TryGetValue(key, out CustomModifier custom) == true)
        {
            entry.CustomModifier = custom;
        }
    }
}
