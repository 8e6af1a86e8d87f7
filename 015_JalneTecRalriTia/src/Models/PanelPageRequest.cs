/*
 * Immutable record pairing a code string with a start flag defaulting to false.
 */
namespace JalneTec.RalriTia.Models;

public sealed record PanelPageRequest(string Code, bool IsStart = false);
