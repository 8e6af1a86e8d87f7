/*
 * Converts fixture state between the runtime FixtureState and its version-2 storage form, in both
 * directions. The intensity, color and custom modifier dictionaries are rebuilt entry by entry
 * through their Version2 wrappers, and a null dictionary stays null. The controller, preset-code,
 * effect and ambient-driver dictionaries are not copied, so the stored object and the runtime
 * state share those instances.
 */
using JalneTec.WelvaLio.Contract;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Version 2 storage format for FixtureState.
/// </summary>
/// <remarks>
/// Non-generic to improve deserializer performance.
/// </remarks>
public class FixtureStateVersion2
{
    /// <summary>
    /// Not written to JSON; the version is fixed by the class itself.
    /// </summary>
    [JsonIgnore]
    public int Version => 2;

    public double MasterDimmer { get; set; }
    public double? EffectDimmer { get; set; }
    public Dictionary<string, LightIntensityModifierVersion2> IntensityModifiers { get; set; }
    public Dictionary<string, ColorModifierVersion2> ColorModifiers { get; set; }
    public Dictionary<string, CustomModifierVersion2> CustomModifiers { get; set; }
    /// <summary>
    /// Starts empty, but deserialized data can still set it to null, so GetFixtureState also guards
    /// against null.
    /// </summary>
    public Dictionary<string, double> ZoneDimmers { get; set; } = new();

    // Controller source tracking per modifier type
    public Dictionary<string, ControlledBy> IntensityControlledBy { get; set; }
    public Dictionary<string, string> IntensityPresetCodes { get; set; }
    public Dictionary<string, ControlledBy> ColorControlledBy { get; set; }
    public Dictionary<string, string> ColorPresetCodes { get; set; }
    public Dictionary<string, ControlledBy> CustomControlledBy { get; set; }
    public Dictionary<string, string> CustomPresetCodes { get; set; }

    public Dictionary<string, int> FixtureEffectIds { get; set; }

    public Dictionary<string, double> FixtureEffectDimmers { get; set; }

    public Dictionary<string, ControlledBy> EffectControlledBy { get; set; }

    public Dictionary<string, string> EffectPresetCodes { get; set; }

    public Dictionary<string, AmbientDriverSnapshot> AmbientDrivers { get; set; }

    /// <summary>
    /// Default constructor retained for serializer.
    /// </summary>
    public FixtureStateVersion2()
    {
    }

    /// <summary>
    /// Creates a storage model from a runtime FixtureState.
    /// </summary>
    public FixtureStateVersion2(FixtureState input)
    {
        // A runtime MasterDimmer of null is stored as 1.0, so a state saved with no master dimmer
        // reads back as 1.0 and not as null.
        this.MasterDimmer = input.MasterDimmer ?? 1.0;
        this.EffectDimmer = input.EffectDimmer;
        // The dictionary copy constructor throws ArgumentNullException if input.ZoneDimmers is
        // null. Copying here means later edits to the runtime zones do not change the stored
        // state.
        this.ZoneDimmers = new Dictionary<string, double>(input.ZoneDimmers);

        // This leaves IntensityModifiers null instead of empty, which GetFixtureState keeps by
        // returning null again.
        if (input.IntensityModifiers != null)
        {
            this.IntensityModifiers = new Dictionary<string, LightIntensityModifierVersion2>();
            foreach (var kvp in input.IntensityModifiers)
            {
                this.IntensityModifiers[kvp.Key] = new LightIntensityModifierVersion2(kvp.Value);
            }
        }

        if (input.ColorModifiers != null)
        {
            this.ColorModifiers = new Dictionary<string, ColorModifierVersion2>();
            foreach (var kvp in input.ColorModifiers)
            {
                this.ColorModifiers[kvp.Key] = new ColorModifierVersion2(kvp.Value);
            }
        }

        if (input.CustomModifiers != null)
        {
            this.CustomModifiers = new Dictionary<string, CustomModifierVersion2>();
            foreach (var kvp in input.CustomModifiers)
            {
                this.CustomModifiers[kvp.Key] = new CustomModifierVersion2(kvp.Value);
            }
        }

        // These assignments copy references only, so changes made through either object show in
        // both.
        this.IntensityControlledBy = input.IntensityControlledBy;
        this.IntensityPresetCodes = input.IntensityPresetCodes;
        this.ColorControlledBy = input.ColorControlledBy;
        this.ColorPresetCodes = input.ColorPresetCodes;
        this.CustomControlledBy = input.CustomControlledBy;
        this.CustomPresetCodes = input.CustomPresetCodes;
        this.AmbientDrivers = input.AmbientDrivers;
        this.FixtureEffectIds = input.FixtureEffectIds;
        this.FixtureEffectDimmers = input.FixtureEffectDimmers;
        this.EffectControlledBy = input.EffectControlledBy;
        this.EffectPresetCodes = input.EffectPresetCodes;
    }

    /// <summary>
    /// Converts this storage model back to a runtime FixtureState.
    /// </summary>
    public FixtureState GetFixtureState()
    {
        // ZoneDimmers comes back as the same instance and not a copy, whereas the modifiers are
        // rebuilt as new runtime objects through GetModifier.
        FixtureState state = new FixtureState
        {
            MasterDimmer = this.MasterDimmer,
            EffectDimmer = this.EffectDimmer,
            ZoneDimmers = this.ZoneDimmers ?? new Dictionary<string, double>(),
            IntensityModifiers = this.IntensityModifiers?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.GetModifier()),
            ColorModifiers = this.ColorModifiers?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.GetModifier()),
            CustomModifiers = this.CustomModifiers?.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.GetModifier()),
            IntensityControlledBy = this.IntensityControlledBy,
            IntensityPresetCodes = this.IntensityPresetCodes,
            ColorControlledBy = this.ColorControlledBy,
            ColorPresetCodes = this.ColorPresetCodes,
            CustomControlledBy = this.CustomControlledBy,
            CustomPresetCodes = this.CustomPresetCodes,
            AmbientDrivers = this.AmbientDrivers,
            FixtureEffectIds = this.FixtureEffectIds,
            FixtureEffectDimmers = this.FixtureEffectDimmers,
            EffectControlledBy = this.EffectControlledBy,
            EffectPresetCodes = this.EffectPresetCodes
        };

        return state;
    }
}
