namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Plugin auto-update policy values, kept as strings.
/// </summary>
public static class PluginUpdatePolicies
{
    public const string Notify = "NOTIFY";
    public const string Auto = "AUTO";
    public const string Off = "OFF";

    /// <summary>
    /// Validate checks against this list case-sensitively, so "notify" is reset to NOTIFY.
    /// </summary>
    public static readonly string[] All = [Notify, Auto, Off];
}
