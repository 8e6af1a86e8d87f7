/*
 * Types that describe and drive a plugin's output protocol. A descriptor record holds the
 * protocol's identity, port type, update and refresh settings, and the mapping fields it asks for.
 * A mapping config places output at a universe and channel offset, with an optional destination
 * address and string options. The interface uses that config to report a channel count and to open
 * sessions.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace JalneTec.PluginSdk;

public sealed record OutputProtocolDescriptor
{
    public required string Id { get; init; }
    public required string DisplayName { get; init; }
    public required string PortType { get; init; }
    public string? PortTypeDisplayName { get; init; }
    /// <summary>
    /// Takes the value 20 when an initializer leaves it unset; nothing here checks the range.
    /// </summary>
    public int MaxUpdatesPerSecond { get; init; } = 20;
    public TimeSpan? RefreshInterval { get; init; }
    public IReadOnlyList<PluginSettingDescriptor> MappingFields { get; init; } = Array.Empty<PluginSettingDescriptor>();
    public bool SupportsDestinationDiscovery { get; init; }
    public string? SuggestedProfileCode { get; init; }
    public string? SuggestedPersonality { get; init; }
}

public sealed record PluginOutputDestinationOption(string Value, string Label)
{
    public IReadOnlyDictionary<string, string>? Options { get; init; }
}

public sealed record PluginOutputMappingConfig
{
    public string? DestinationAddress { get; init; }
    public required int ChannelOffset { get; init; }
    public required int UniverseId { get; init; }
    /// <summary>
    /// A config built without Options gets a fresh empty dictionary rather than null.
    /// </summary>
    public IReadOnlyDictionary<string, string> Options { get; init; } = new Dictionary<string, string>();
}

public interface IPluginOutputProtocol
{
    int GetChannelCount(PluginOutputMappingConfig config);
    Task<IPluginOutputSession> OpenSessionAsync(PluginOutputMappingConfig config, CancellationToken cancellationToken);
    /// <summary>
    /// The default interface body ignores refresh and the token and returns an already completed
    /// task whose result is null; an implementing class can replace it.
    /// </summary>
    Task<IReadOnlyList<PluginOutputDestinationOption>?> GetDestinationOptionsAsync(bool refresh, CancellationToken cancellationToken)
        => Task.FromResult<IReadOnlyList<PluginOutputDestinationOption>?>(null);
}
