
namespace JalneTec.PluginSdk;

/// <summary>
/// A platform control surface that an action can drive, declared by a plugin action.
/// </summary>
public sealed record PluginActionTarget
{
    /// <summary>The stable id that <see cref="ActionTargetMapping"/> keys resolve against.</summary>
    public required string Id { get; init; }

    /// <summary>The short display name a host shows for the surface.</summary>
    public required string Label { get; init; }

    /// <summary>
    /// An optional group the host lays the surface out under; <see langword="null"/> places it at the
    /// top level.
    /// </summary>
    public string? Group { get; init; }
}
