/*
 * Declares one plugin setting by key, label and type, with optional extras.
 */
namespace JalneTec.PluginSdk;

public sealed record PluginSettingDescriptor
{
    public required string Key { get; init; }

    public required string Label { get; init; }

    public required PluginSettingType Type { get; init; }

    public string? Description { get; init; }

    public string? DefaultValue { get; init; }

    public bool Secret { get; init; }

    /// <summary>
    /// Initialized to an empty list, so Choices is not null when left unset.
    /// </summary>
    public IReadOnlyList<PluginSettingChoice> Choices { get; init; } = [];
}
