using System.ComponentModel;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Kind of output a cue drives.
/// </summary>
public enum OutputTypes
{
    /// <summary> Null - no output </summary>
    None,

    /// <summary> Light (DMX) output </summary>
    Light,

    /// <summary> Sound output </summary>
    Sound,

    /// <summary> Both Light and Sound output </summary>
    [Description("Light and Sound")]
    LightSound
}
