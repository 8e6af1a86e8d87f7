/*
 * The scope of a preset: fixture, global or zone, with Unknown as 0.
 */
namespace JalneTec.WelvaLio.Contract;

public enum PresetTypes
{
    Unknown = 0,

    Fixture = 1,

    Global = 2,

    Zone = 3
}
