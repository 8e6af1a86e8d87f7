/*
 * Pairs a loaded panel document with an optional scene name.
 */
namespace JalneTec.RalriTia.Panels;

public sealed record PanelDesignLoad(PanelDocument Document, string? Scene);
