/*
 * Immutable record that carries the cue code of one cue playback event.
 */
namespace JalneTec.PluginSdk;

public sealed record CuePlaybackEvent(string CueCode);
