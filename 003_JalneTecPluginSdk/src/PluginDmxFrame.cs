/*
 * Pairs a required universe identifier with its required frame data bytes.
 */
namespace JalneTec.PluginSdk;

public sealed record PluginDmxFrame
{
    public required int UniverseId { get; init; }
    public required byte[] Data { get; init; }
}
