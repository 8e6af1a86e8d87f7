using System.Collections.Generic;

namespace JalneTec.PluginSdk;

/// <summary>
/// Describes a fixture profile supplied by an external-source plugin (e.g. fetched from an
/// online fixture library). <see cref="Code"/> is the stable identity used for re-sync,
/// <see cref="Manufacturer"/> is optional (top-level profiles carry the manufacturer in the
/// code itself).
/// </summary>
public sealed record PluginFixtureProfileDescriptor
{
    /// <summary>
    /// Code is the key used to match profiles again when syncing, so it must stay the same between
    /// fetches.
    /// </summary>
    public required string Code { get; init; }
    public required string Name { get; init; }
    public string? Manufacturer { get; init; }
    /// <summary>
    /// Each personality is a separate mode of the fixture, and the list may be empty.
    /// </summary>
    public required IReadOnlyList<PluginFixturePersonality> Personalities { get; init; }
}

/// <summary>
/// One mode of a plugin-supplied fixture profile: an ordered list of channel functions in a
/// host-neutral shape (no host resource ids, no live session state), bridged into the host's
/// own fixture model by the plugin-profile import service.
/// </summary>
public sealed record PluginFixturePersonality
{
    public required string Name { get; init; }
    /// <summary>
    /// The position of a function in this list is its channel order within the mode.
    /// </summary>
    public required IReadOnlyList<PluginFixtureFunction> Channels { get; init; }
}
