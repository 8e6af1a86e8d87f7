/*
 * Entity for one visualizer view, parent of Placements, whose items point back through
 * VisualizerViewId, and of an Objects collection; the board position and size and the background
 * colour are optional.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the VisualizerView table; the compiled model binds each property by its backing field.
/// </summary>
public class VisualizerView
{
    [Key]
    public int VisualizerViewId { get; set; }
    /// <summary>
    /// Objects and Placements both start as empty lists, so a new view needs no null checks before
    /// adding.
    /// </summary>
    public ICollection<VisualizerObject> Objects { get; set; } = new List<VisualizerObject>();
    public string? BackgroundColor { get; set; }
    public double? BoardHeight { get; set; }
    public double? BoardWidth { get; set; }
    public double? BoardX { get; set; }
    public double? BoardY { get; set; }
    public double CanvasAspect { get; set; }
    public string Code { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string Name { get; set; }
    public double PhotoDarken { get; set; }
    public string? PhotoFileName { get; set; }
    public int SortOrder { get; set; }
    public ICollection<VisualizerPlacement> Placements { get; set; } = new List<VisualizerPlacement>();
}
