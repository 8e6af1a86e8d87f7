/*
 * Holds a file of layout vectors, each pairing a document, an optional page id, a viewport size
 * and a size class with the mode, scale, content height, frames, absent ids and order to compare
 * against a layout result.
 */
namespace JalneTec.RalriTia.Panels.Layout;

public sealed class PanelLayoutVectorFile
{
    public string? Description { get; set; }
    public List<PanelLayoutVector> Vectors { get; set; } = [];
}

public sealed class PanelLayoutVector
{
    public string Name { get; set; } = "";
    public PanelDocument Document { get; set; } = new();
    public string? Page { get; set; }
    public double ViewportWidth { get; set; }
    public double ViewportHeight { get; set; }
    public PanelSizeClass SizeClass { get; set; }
    public PanelLayoutMode ExpectedMode { get; set; }
    public double? ExpectedScale { get; set; }
    public double? ExpectedContentHeight { get; set; }
    /// <summary>
    /// Ordinal keys match the comparer the engine uses for its own frames dictionary.
    /// </summary>
    public Dictionary<string, PanelFrame> ExpectedFrames { get; set; } = new(StringComparer.Ordinal);
    public List<string>? ExpectedAbsent { get; set; }
    public List<string>? ExpectedOrder { get; set; }
}
