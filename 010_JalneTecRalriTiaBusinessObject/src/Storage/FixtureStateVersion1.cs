/*
 * Reads the legacy version-1 fixture state and turns it into a runtime FixtureState; this class
 * has no constructor that builds it from a runtime state. GetFixtureState splits each combined
 * FixtureModifierVersion1 into separate intensity, color and custom modifiers under the same key.
 * A "LIME" value in Others becomes the Lime color channel and is kept out of the custom modifier.
 * The single per-modifier controller and preset-code dictionaries are copied into both the
 * intensity and the color slots, while the custom slots stay null.
 */
using JalneTec.WelvaLio.Contract;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Version 1 storage format for FixtureState.
/// </summary>
/// <remarks>
/// Non-generic to improve deserializer performance.
/// </remarks>
public class FixtureStateVersion1
{
    /// <summary>
    /// Not written to JSON; the version is fixed by the class itself.
    /// </summary>
    [JsonIgnore]
    public int Version => 1;

    public double MasterDimmer { get; set; }
    public double? EffectDimmer { get; set; }
    public Dictionary<string, FixtureModifierVersion1> Modifiers { get; set; }
    public Dictionary<string, double> ZoneDimmers { get; set; }

    // Controller source tracking per modifier (ordinal -> ControlledBy flags)
    public Dictionary<string, ControlledBy> ModifierControlledBy { get; set; }

    // Palette code tracking per modifier (ordinal -> "{paletteCode}:{stopIndex}")
    public Dictionary<string, string> ModifierPresetCodes { get; set; }

    public Dictionary<string, int> FixtureEffectIds { get; set; }

    public Dictionary<string, double> FixtureEffectDimmers { get; set; }

    public Dictionary<string, ControlledBy> EffectControlledBy { get; set; }

    public Dictionary<string, string> EffectPresetCodes { get; set; }

    /// <summary>
    /// Default constructor retained for serializer.
    /// </summary>
    public FixtureStateVersion1()
    {
    }

    public FixtureState GetFixtureState()
    {
        Dictionary<string, LightIntensityModifier> modifiers1 = new Dictionary<string, LightIntensityModifier>();
        Dictionary<string, ColorModifier> modifiers2 = new Dictionary<string, ColorModifier>();
        Dictionary<string, CustomModifier> modifiers3 = new Dictionary<string, CustomModifier>();

        // Modifiers is enumerated without a null check, so it must be present in the stored data.
        foreach (KeyValuePair<string, FixtureModifierVersion1> keyValuePair in Modifiers)
        {
            FixtureModifier fixtureModifier = keyValuePair.Value.GetFixtureModifier();
            modifiers1[keyValuePair.Key] = new LightIntensityModifier { Intensity = fixtureModifier.Intensity };
            // Receives the "LIME" value when Others has one; without it Lime becomes 0.0. For
            // example, Others {"LIME": 40, "UV2": 10} gives Lime 40 and a custom modifier holding
            // only UV2 = 10.
            double storageCount;
            modifiers2[keyValuePair.Key] = new ColorModifier
            {
                Red = fixtureModifier.Red,
                Green = fixtureModifier.Green,
                Blue = fixtureModifier.Blue,
                Amber = fixtureModifier.Amber,
                White = fixtureModifier.White,
                CoolWhite = fixtureModifier.CoolWhite,
                WarmWhite = fixtureModifier.WarmWhite,
                UltraViolet = fixtureModifier.UltraViolet,
                Lime = fixtureModifier.Others.TryGetValue("LIME", out storageCount) ? storageCount : 0.0
            };
            if (fixtureModifier.Others.Count > 0)
            {
                CustomModifier customModifier = new CustomModifier();
                foreach (KeyValuePair<string, double> keyValuePair1 in fixtureModifier.Others)
                {
                    if (!(keyValuePair1.Key == "LIME"))
                        customModifier.Values[keyValuePair1.Key] = keyValuePair1.Value;
                }
                // A custom modifier is stored only if some non-LIME key is left, so Others that
                // holds only LIME produces no custom entry.
                if (customModifier.Values.Count > 0)
                    modifiers3[keyValuePair.Key] = customModifier;
            }
        }

        // Build separate per-modifier-type controller dictionaries
        Dictionary<string, ControlledBy> intensityControlledBy = null;
        Dictionary<string, string> intensityPresetCodes = null;
        Dictionary<string, ControlledBy> colorControlledBy = null;
        Dictionary<string, string> colorPresetCodes = null;

        if (ModifierControlledBy != null)
        {
            // Version 1 kept one controller map for each modifier key, so it serves both types,
            // and each type gets its own copy so that editing one leaves the other unchanged.
            intensityControlledBy = new Dictionary<string, ControlledBy>(ModifierControlledBy);
            colorControlledBy = new Dictionary<string, ControlledBy>(ModifierControlledBy);
        }

        if (ModifierPresetCodes != null)
        {
            intensityPresetCodes = new Dictionary<string, string>(ModifierPresetCodes);
            colorPresetCodes = new Dictionary<string, string>(ModifierPresetCodes);
        }

        // ZoneDimmers is copied, or replaced by an empty dictionary when null. CustomModifiers
        // becomes null when it has no entries, and the four effect dictionaries are passed on as
        // the same instances.
        return new FixtureState
        {
            MasterDimmer = MasterDimmer,
            EffectDimmer = EffectDimmer,
            ZoneDimmers = ZoneDimmers?.ToDictionary(entry => entry.Key, entry => entry.Value) ?? new Dictionary<string, double>(),
            IntensityModifiers = modifiers1,
            ColorModifiers = modifiers2,
            CustomModifiers = modifiers3.Count > 0 ? modifiers3 : null,
            IntensityControlledBy = intensityControlledBy,
            IntensityPresetCodes = intensityPresetCodes,
            ColorControlledBy = colorControlledBy,
            ColorPresetCodes = colorPresetCodes,
            FixtureEffectIds = FixtureEffectIds,
            FixtureEffectDimmers = FixtureEffectDimmers,
            EffectControlledBy = EffectControlledBy,
            EffectPresetCodes = EffectPresetCodes
        };
    }
}
