namespace JalneTec.PluginSdk;

/// <summary>
/// Describes a named custom trigger exposed by a plugin.
/// </summary>
/// <remarks>
/// Each custom trigger exposes one Home Assistant MQTT Device Trigger entity
/// (<c>device_automation</c> component). The user selects the exact JalneTec
/// device that will fire the event inside Home Assistant, so a single
/// descriptor cannot disambiguate between JalneTec instances itself.
/// </remarks>
public sealed record PluginTriggerDescriptor
{
    /// <summary>
    /// Stable, plugin-local code. JalneTec exposes the trigger as
    /// <c>plugin/{plugin-id}/trigger/{code}</c>. Must be lowercase alphanumeric
    /// with underscores and stable across plugin updates — Home Assistant keys
    /// triggers by subtype, and renaming the code orphans every deployed
    /// automation that references it. Maximum 64 characters.
    /// </summary>
    public required string Code { get; init; }

    /// <summary>
    /// Short human-readable label shown in Home Assistant (e.g. <c>Fire</c>).
    /// </summary>
    public required string Label { get; init; }

    /// <summary>
    /// Optional longer description shown as the entity tooltip in Home Assistant.
    /// </summary>
    public string? Description { get; init; }
}
