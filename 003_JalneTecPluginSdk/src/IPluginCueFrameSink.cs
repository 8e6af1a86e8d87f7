/*
 * Accepts one frame at a time: a double timestamp plus a list of universe frames.
 */
namespace JalneTec.PluginSdk;

public interface IPluginCueFrameSink
{
    Task WriteFrameAsync(double timestampMS, IReadOnlyList<PluginDmxFrame> universes, CancellationToken cancellationToken = default);
}
