namespace JalneTec.RalriTia.Models;

/// <summary>What a music zone command sets: a look, a preset, or dark.</summary>
public enum MusicZoneCommandKinds
{
    Look,
    Preset,
    Dark,
}
