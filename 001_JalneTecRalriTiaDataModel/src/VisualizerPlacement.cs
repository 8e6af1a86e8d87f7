/*
 * Entity for one placement inside a VisualizerView, linked by the required VisualizerViewId and
 * the VisualizerView reference, which the view's Placements collection mirrors.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the VisualizerPlacement table; the compiled model binds each property by its backing field.
/// </summary>
public class VisualizerPlacement
{
    [Key]
    public int VisualizerPlacementId { get; set; }
    public double? ConeLength { get; set; }
    public double? ConeSpread { get; set; }
    public int? CopyIndex { get; set; }
    public DateTimeOffset Created { get; set; }
    public string FixtureCode { get; set; }
    public double IconScale { get; set; }
    public string OverlayKind { get; set; }
    public double Rotation { get; set; }
    public int VisualizerViewId { get; set; }
    public double X { get; set; }
    /// <summary>
    /// X2 and Y2 are nullable, unlike X and Y, so the second coordinate pair is optional.
    /// </summary>
    public double? X2 { get; set; }
    public double Y { get; set; }
    public double? Y2 { get; set; }
    public VisualizerView? VisualizerView { get; set; }
}
