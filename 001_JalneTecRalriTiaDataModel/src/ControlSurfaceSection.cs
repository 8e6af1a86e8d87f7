using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ControlSurfaceSection table; the compiled model binds each property by its backing field.
/// </summary>
public class ControlSurfaceSection
{
    [Key]
    public int ControlSurfaceSectionId { get; set; }
    public bool BankScoped { get; set; }
    public int ControlSurfaceId { get; set; }
    public int? GridColumns { get; set; }
    public string InputMode { get; set; }
    public string? Label { get; set; }
    public bool LayoutReversed { get; set; }
    public int Ordinal { get; set; }
    public string WidgetType { get; set; }
    public ControlSurface? ControlSurface { get; set; }
    public ICollection<ControlSurfaceAssignment> Assignments { get; set; } = new List<ControlSurfaceAssignment>();
}
