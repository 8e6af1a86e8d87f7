namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// The Basic license tier: Timelines, Music Mode and plugins are unavailable, and a
/// Basic unit gets at most <see cref="BasicMaxOutputUniverses"/> output universes.
/// </summary>
public static class LicenseTiers
{
    /// <summary>
    /// IsBasic matches codes exactly; a set it builds itself compares ordinally and
    /// case-sensitively. A caller's own set uses that set's comparer. Features holding both BASIC
    /// and FULL count as full.
    /// </summary>
    public const string BasicCode = "BASIC";
    /// <summary>
    /// IsLicensed ignores which feature is asked and only reads IsBasicLicense, so Timelines, Music
    /// Mode and Plugins unlock or lock together. Types with no required feature are always
    /// licensed. MaxOutputUniverses gives 8 only on Basic, else null.
    /// </summary>
    public const string FullCode = "FULL";

    /// <summary>The number of output universes a Basic unit keeps.</summary>
    public const int BasicMaxOutputUniverses = 8;

    /// <summary>True when the license features include BASIC and not FULL.</summary>
    public static bool IsBasic(IEnumerable<string> features)
        => (features as IReadOnlySet<string> ?? features.ToHashSet()) is var set && set.Contains(BasicCode) && !set.Contains(FullCode);

    /// <summary>The one place to ask "can this unit use this feature?"</summary>
    public static bool IsLicensed(this Interfaces.IConfigManager configManager, LicensedFeature feature)
        => !configManager.IsBasicLicense;

    /// <summary>The feature a trigger action type needs, or null when it is unrestricted: Timelines start a Timeline; Music, Show Code and Show Name play a Music Mode show.</summary>
    public static LicensedFeature? RequiredFeature(TriggerActionTypes actionType) => actionType switch
    {
        TriggerActionTypes.Timeline => LicensedFeature.Timelines,
        TriggerActionTypes.MusicMode or TriggerActionTypes.ShowCode or TriggerActionTypes.ShowName => LicensedFeature.MusicMode,
        _ => null,
    };

    /// <summary>The feature a trigger type needs, or null when it is unrestricted: Plugin triggers need the Plugins subsystem; Music triggers are a Music Mode feature.</summary>
    public static LicensedFeature? RequiredFeature(TriggerTypes triggerType) => triggerType switch
    {
        TriggerTypes.Plugin => LicensedFeature.Plugins,
        TriggerTypes.Music => LicensedFeature.MusicMode,
        _ => null,
    };

    /// <summary>Whether an action type can be used on this unit.</summary>
    public static bool IsLicensed(this Interfaces.IConfigManager configManager, TriggerActionTypes actionType)
        => RequiredFeature(actionType) is { } feature ? configManager.IsLicensed(feature) : true;

    /// <summary>Whether the unit's license permits a trigger type to fire.</summary>
    public static bool IsLicensed(this Interfaces.IConfigManager configManager, TriggerTypes triggerType)
        => RequiredFeature(triggerType) is { } feature ? configManager.IsLicensed(feature) : true;

    /// <summary>The universe cap of this unit's license, or null when unrestricted.</summary>
    public static int? MaxOutputUniverses(this Interfaces.IConfigManager configManager)
        => configManager.IsBasicLicense ? BasicMaxOutputUniverses : null;
}
