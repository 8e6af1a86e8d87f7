namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// One zone of a music show: the looks it can run and the presets it chooses among.
/// </summary>
public class MusicZone
{
    public string ZoneCode { get; set; }
    public MusicZoneRoles Role { get; set; }
    /// <summary>Looks this show defines for the zone.</summary>
    public List<MusicLook> Looks { get; set; } = new();
    /// <summary>State x band presets.</summary>
    public List<MusicEffectPreset> EffectPresets { get; set; } = new();
    /// <summary>Moving-spot presets.</summary>
    public List<string> MoverPresetCodes { get; set; } = new();
    /// <summary>Minimum seconds on one mover preset.</summary>
    public double MoverDwellSeconds { get; set; } = DefaultMoverDwellSeconds;
    /// <summary>Default mover dwell in seconds.</summary>
    public const double DefaultMoverDwellSeconds = 16;
    /// <summary>
    /// Whether this zone takes part in a music blackout.
    /// </summary>
    public bool AllowMusicBlackout { get; set; }
    /// <summary>
    /// Whether this zone is allowed to take the blinder and strobe accents.
    /// </summary>
    public bool AllowBlinder { get; set; } = true;
    /// <summary>
    /// Blinder and strobe default to allowed, while AllowMusicBlackout and BlackoutOnSilence
    /// default to false. A new zone therefore takes accents but never blacks out until one of those
    /// is turned on.
    /// </summary>
    public bool AllowStrobe { get; set; } = true;
    /// <summary>Whether this zone goes to blackout on silence.</summary>
    public bool BlackoutOnSilence { get; set; }
}

/// <summary>
/// One program of the set, with the cue conditions the resolver reads.
/// </summary>
public class MusicLook
{
    public string Name { get; set; }
    /// <summary>
    /// The energy band this look is meant for.
    /// </summary>
    public MusicEnergyBands Band { get; set; }
    /// <summary>
    /// Layer order is the preset first, then EffectCode's color effect, then PaletteCode's palette;
    /// a null effect or palette skips that layer.
    /// </summary>
    public string PresetCode { get; set; }
    /// <summary>Color effect overlaid on the preset's channels. Null = none.</summary>
    public string? EffectCode { get; set; }
    /// <summary>Palette overlaid after the preset and its color effect. Null = none.</summary>
    public string? PaletteCode { get; set; }
    /// <summary>Whether the look's palette comes from the show's palette group.</summary>
    public bool PaletteFromGroup { get; set; }
    /// <summary>
    /// Per-look level, defaulting to full (1).
    /// </summary>
    public double Brightness { get; set; } = 1;
    /// <summary>Optional overrides of the show-level audio style scaling. Unset = the show's values.</summary>
    public double? Background { get; set; }
    public double? EnergyToSpeed { get; set; }
    public double? EnergyToAmount { get; set; }
}

/// <summary>
/// A preset for a song state and energy band.
/// </summary>
public class MusicEffectPreset
{
    /// <summary>Null = any state.</summary>
    public MusicStates? State { get; set; }
    /// <summary>Null = any band.</summary>
    public MusicEnergyBands? Band { get; set; }
    /// <summary>Preset code.</summary>
    public string PresetCode { get; set; }
}
