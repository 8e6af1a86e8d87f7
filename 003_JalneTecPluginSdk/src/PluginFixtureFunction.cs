/*
 * Channel functions a dynamic fixture profile can assign.
 */
namespace JalneTec.PluginSdk;

/// <summary>Stable fixture functions available to dynamic profiles.</summary>
public enum PluginFixtureFunction
{
    Intensity,
    Red,
    Green,
    Blue,
    White,
    CoolWhite,
    WarmWhite,
    Amber,
    UltraViolet,
    Lime,
    ColorTemperature,
    /// <summary>
    /// The Fine members repeat the eleven functions above in the same order, each with a Fine
    /// suffix.
    /// </summary>
    IntensityFine,
    RedFine,
    GreenFine,
    BlueFine,
    WhiteFine,
    CoolWhiteFine,
    WarmWhiteFine,
    AmberFine,
    UltraVioletFine,
    LimeFine,
    ColorTemperatureFine
}
