/*
 * Holds an optional name and description; either may be null.
 */
namespace JalneTec.PluginSdk;

public sealed record PluginCueImportResult
{
    public string? Name { get; init; }
    public string? Description { get; init; }
}
