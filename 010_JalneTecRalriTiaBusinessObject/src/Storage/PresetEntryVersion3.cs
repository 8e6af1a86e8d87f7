using JalneTec.WelvaLio.Contract;
using Newtonsoft.Json;

namespace JalneTec.RalriTia.BusinessObject.Storage;

/// <summary>
/// Storage model for a single preset entry at one scope level.
/// Identifies the scope by ScopeType (Global, Zone, or Fixture) and ScopeCode.
/// Modifiers use the version 2 storage format (percent values).
/// Codes are used instead of database IDs for portability across systems.
/// </summary>
public class PresetEntryVersion3
{
    /// <summary>
    /// Scope type string: "Global", "Zone", or "Fixture".
    /// </summary>
    public string ScopeType { get; set; } = "Global";

    /// <summary>
    /// Code identifying the specific fixture or zone. Empty string for Global scope.
    /// </summary>
    public string ScopeCode { get; set; } = string.Empty;

    /// <summary>
    /// Modifier category exclusion flags.
    /// </summary>
    public int ExcludeCategories { get; set; }

    /// <summary>
    /// Per-fixture custom DMX override for fixture-scope entries.
    /// </summary>
    public Dictionary<string, double>? CustomModifier { get; set; }

    /// <summary>
    /// Intensity modifier (percent 0–100) captured for this scope entry.
    /// Null if this entry does not carry an intensity modifier.
    /// </summary>
    public LightIntensityModifierVersion2? IntensityModifier { get; set; }

    /// <summary>
    /// Color modifier (percent 0–100 per channel) captured for this scope entry.
    /// Null if this entry does not carry a color modifier.
    /// </summary>
    public ColorModifierVersion2? ColorModifier { get; set; }

    /// <summary>
    /// Palette code for color selection from a ColorPalette, if any.
    /// </summary>
    [JsonProperty(NullValueHandling = NullValueHandling.Ignore)]
    public string? ColorPaletteCode { get; set; }

    /// <summary>
    /// Zero-based stop index within the referenced palette.
    /// </summary>
    [JsonProperty(DefaultValueHandling = DefaultValueHandling.Ignore)]
    public int ColorPaletteStop { get; set; }

    /// <summary>
    /// Effect code of the lighting effect bound at this scope. Null if no effect was active.
    /// </summary>
    public string? EffectCode { get; set; }

    /// <summary>
    /// Effect dimmer (0–1 ratio) captured for this scope entry. Defaults to 1.0 (full).
    /// </summary>
    public double EffectDimmer { get; set; } = 1.0;

    /// <summary>
    /// Parameterless constructor retained for JSON deserialization.
    /// </summary>
    public PresetEntryVersion3()
    {
    }

    /// <summary>
    /// Creates a storage model from a runtime PresetEntry.
    /// </summary>
    public PresetEntryVersion3(PresetEntry source)
    {
        // Scope is stored as the enum name string and parsed back case-insensitively on load.
        this.ScopeType = source.ScopeType.ToString();
        this.ScopeCode = source.ScopeCode;
        this.ExcludeCategories = (int)source.ExcludeCategories;

        if (source.IntensityModifier != null)
        {
            this.IntensityModifier = new LightIntensityModifierVersion2(source.IntensityModifier);
        }

        if (source.ColorModifier != null)
        {
            this.ColorModifier = new ColorModifierVersion2(source.ColorModifier);
        }

        // Palette code and stop are written together, and only when a code exists; a stop of 0 is
        // left out of the JSON by DefaultValueHandling and reads back as 0.
        if (!string.IsNullOrEmpty(source.ColorPaletteCode))
        {
            this.ColorPaletteCode = source.ColorPaletteCode;
            this.ColorPaletteStop = source.ColorPaletteStop;
        }

        // Custom DMX values are kept only for fixture scope; a custom modifier on a Global or Zone
        // entry is dropped on save.
        if (source.CustomModifier != null && source.ScopeType == PresetScopeType.Fixture)
        {
            this.CustomModifier = new Dictionary<string, double>(source.CustomModifier.Values);
        }

        this.EffectCode = source.EffectCode;
        this.EffectDimmer = source.EffectDimmer;
    }

    /// <summary>
    /// Creates a runtime PresetEntry from this storage model.
    /// </summary>
    public PresetEntry GetPresetEntry()
    {
        // The TryParse result is ignored; an unrecognised scope string leaves scopeType at the
        // enum's default value.
        Enum.TryParse<PresetScopeType>(this.ScopeType, true, out PresetScopeType scopeType);
        PresetEntry entry = new()
        {
            ScopeType = scopeType,
            ScopeCode = this.ScopeCode,
            ExcludeCategories = (ModifierCategory)this.ExcludeCategories,
            EffectCode = this.EffectCode,
            EffectDimmer = this.EffectDimmer
        };

        // The stop is applied only together with a non-empty palette code, as on save.
        if (!string.IsNullOrEmpty(this.ColorPaletteCode))
        {
            entry.ColorPaletteCode = this.ColorPaletteCode;
            entry.ColorPaletteStop = this.ColorPaletteStop;
        }

        if (this.IntensityModifier != null)
        {
            entry.IntensityModifier = this.IntensityModifier.GetModifier();
        }

        if (this.ColorModifier != null)
        {
            entry.ColorModifier = this.ColorModifier.GetModifier();
        }

        // Custom values are restored only for fixture scope, matching the save rule.
        if (this.CustomModifier != null && entry.ScopeType == PresetScopeType.Fixture)
        {
            CustomModifier modifier = new();
            foreach (KeyValuePair<string, double> kvp in this.CustomModifier)
            {
                modifier.Values[kvp.Key] = kvp.Value;
            }
            entry.CustomModifier = modifier;
        }

        return entry;
    }
}
