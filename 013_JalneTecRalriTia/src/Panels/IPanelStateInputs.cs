namespace JalneTec.RalriTia.Panels;

using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Models;
using JalneTec.WelvaLio.Contract;

/// <summary>
/// The live inputs the Panel state machine evaluates against: rather like the condition engine (which keeps no
/// state of its own beyond playback-engine delegates), the state machine keeps no copies - it reads through this
/// seam, so a value it is waiting on changes without anyone having to push the change in.
/// </summary>
public interface IPanelStateInputs {

    /// <summary>Whether a Controlled output (a Fixture, or a Zone creating the state itself) is active (overriding the NORMAL output).</summary>
    bool IsActionActive(TriggerActionBase action);

    /// <summary>A Continuous action's active-state value (dimmer 0..1; colour temperature in Kelvin, hue in degrees; mix 0..1).</summary>
    double ReadContinuous(ContinuousAction action);

    /// <summary>The current value of Control Value <paramref name="code"/>, or <see langword="null"/> (no such code).</summary>
    ControlValueStatus? ControlValue(string code);

    /// <summary>
    /// These flags are read through on each evaluation rather than copied, so a Panel waiting on
    /// blackout or mute sees the change without anything pushing it in.
    /// </summary>
    bool Blackout { get; }
    /// <summary>
    /// Output mute and master mute are separate inputs; a Panel can follow either one alone.
    /// </summary>
    bool OutputMute { get; }
    /// <summary>
    /// No default body is given here, unlike PlaybackDetails, so every implementation has to answer
    /// all three flags.
    /// </summary>
    bool MasterMute { get; }

    /// <summary>The Blackout Dimmer (0..1) - the level a dimmed Zone's normal output holds to.</summary>
    double MasterDimmer { get; }

    /// <summary>Whether the playback item (<paramref name="type"/>, <paramref name="code"/>) is playing, and (for a schedule) the fraction elapsed.</summary>
    (bool Playing, double? Elapsed) Playback(PlayingDataTypes type, string code);

    /// <summary>
    /// The playback item's details (name, elapsed, duration) for a Panel's playback configuration, or
    /// <see langword="null"/> when unknown. Optional - the default is <see langword="null"/>; only an engine surface
    /// that knows the catalogue's details answers (the Playback log does not).
    /// </summary>
    PanelPlayback? PlaybackDetails(PlayingDataTypes type, string code) => null;
}

/// <summary>One Panel playback item's details, as a Panel's playback configuration shows it.</summary>
/// <param name="Name">The item's name (or code, when none).</param>
/// <param name="Elapsed">Running time.</param>
/// <param name="Duration">Total length - <see langword="null"/> for a preset, whose length is open-ended.</param>
public sealed record PanelPlayback(string Name, TimeSpan Elapsed, TimeSpan? Duration);

/// <summary>
/// The codes a Panel's actions target, so <see cref="PanelDefinition.Validate" /> can say a Panel points at nothing
/// rather than failing silently as the state machine ignores a target it cannot find on the Rallara (e.g. a project
/// saved without contributing its JalneTec metadata - the engine's own save carries none).
/// </summary>
public sealed class PanelCatalog {

    /// <summary>Nothing known - target code sets go unchecked, and no preset, cue or schedule is found.</summary>
    public static readonly PanelCatalog Empty = new();

    /// <summary>Zone codes a Continuous action may target (<see langword="null"/> - not checked).</summary>
    public IReadOnlySet<string>? ZoneCodes { get; init; }

    /// <summary>Fixture codes a Continuous action may target (<see langword="null"/> - not checked).</summary>
    public IReadOnlySet<string>? FixtureCodes { get; init; }

    /// <summary>Zone codes that can hold a colour temperature (<see langword="null"/> - not checked).</summary>
    public IReadOnlySet<string>? ColorTemperatureZoneCodes { get; init; }

    /// <summary>Fixture codes that can hold a colour temperature (<see langword="null"/> - not checked).</summary>
    public IReadOnlySet<string>? ColorTemperatureFixtureCodes { get; init; }

    /// <summary>Zone codes that can hold hue and saturation (<see langword="null"/> - not checked).</summary>
    public IReadOnlySet<string>? RgbZoneCodes { get; init; }

    /// <summary>Fixture codes that can hold hue and saturation (<see langword="null"/> - not checked).</summary>
    public IReadOnlySet<string>? RgbFixtureCodes { get; init; }

    /// <summary>Control Value definitions by code.</summary>
    public IReadOnlyDictionary<string, ControlValue> ControlValues { get; init; } = new Dictionary<string, ControlValue>(System.StringComparer.OrdinalIgnoreCase);

    /// <summary>Preset definitions available to preset actions.</summary>
    public IReadOnlyList<Preset> Presets { get; init; } = [];

    /// <summary>Cue definitions available to cue actions.</summary>
    public IReadOnlyList<Cue> Cues { get; init; } = [];

    /// <summary>Schedule definitions available to schedule actions.</summary>
    public IReadOnlyList<Schedule> Schedules { get; init; } = [];

    /// <summary>True when this catalogue was really loaded - so being empty means "nothing in this project" rather than just "not loading yet" (lets validation speak only against a cached one).</summary>
    public bool Loaded { get; init; }

    /// <summary>The preset with <paramref name="code"/> (case-insensitive), or none.</summary>
    public bool HasPreset(string code) => Presets.Any(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));

    /// <summary>The cue with <paramref name="code"/> (case-insensitive), or none.</summary>
    public bool HasCue(string code) => Cues.Any(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));

    /// <summary>The schedule with <paramref name="code"/> (case-insensitive), or none.</summary>
    public Schedule? Schedule(string code) => Schedules.FirstOrDefault(x => string.Equals(x.Code, code, StringComparison.OrdinalIgnoreCase));

    /// <summary>Whether a Continuous action's target exists and has the capability it asks for.</summary>
    public bool HasTarget(ContinuousAction action) => action.Target switch {
        ContinuousActionTarget.Zone => In(ZoneCodes, action.TargetCode),
        ContinuousActionTarget.ZoneColorTemperature => In(ZoneCodes, action.TargetCode) && In(ColorTemperatureZoneCodes, action.TargetCode),
        ContinuousActionTarget.ZoneHue or ContinuousActionTarget.ZoneSaturation or ContinuousActionTarget.ZoneRgbSaturation => In(ZoneCodes, action.TargetCode) && In(RgbZoneCodes, action.TargetCode),
        ContinuousActionTarget.Fixture => In(FixtureCodes, action.TargetCode),
        ContinuousActionTarget.FixtureColorTemperature => In(FixtureCodes, action.TargetCode) && In(ColorTemperatureFixtureCodes, action.TargetCode),
        ContinuousActionTarget.FixtureHue or ContinuousActionTarget.FixtureSaturation or ContinuousActionTarget.FixtureRgbSaturation => In(FixtureCodes, action.TargetCode) && In(RgbFixtureCodes, action.TargetCode),
        _ => true
    };

    /// <summary>
    /// A null set means the catalogue does not know that kind of code, so every code passes. A
    /// known set still rejects a null or empty code. The set's own comparer decides matching, so
    /// its case rules are whatever the catalogue was built with; with ZoneCodes null and
    /// ColorTemperatureZoneCodes holding "Z1", a ZoneColorTemperature action on "z1" passes only if
    /// that set ignores case.
    /// </summary>
    private static bool In(IReadOnlySet<string>? codes, string? code) => codes is null || (code is { Length: > 0 } && codes.Contains(code));
}
