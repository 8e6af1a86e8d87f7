namespace JalneTec.RalriTia.Models;

/// <summary>What a fader strip on a fader page controls.</summary>
public enum FaderStripKinds
{
    Fixture,
    FixtureColor,
    ControlValue,
    Zone,
    Color,
    Master,
    AudioVolume,
    Preset,
    Cue,
    Sound,
}
