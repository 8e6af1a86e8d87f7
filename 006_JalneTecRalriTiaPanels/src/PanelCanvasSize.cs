/*
 * Immutable width and height in doubles, where record equality compares both values.
 */
namespace JalneTec.RalriTia.Panels;

public sealed record PanelCanvasSize(double Width, double Height);
