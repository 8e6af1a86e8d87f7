/*
 * Maps frame names to nullable string values for the one scene named by SceneId.
 */
namespace JalneTec.RalriTia.Panels;

public sealed record PanelDesignFrames(string SceneId, IReadOnlyDictionary<string, string?> Frames);
