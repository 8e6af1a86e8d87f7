using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ControlSurfaceBank table; the compiled model binds each property by its backing field.
/// </summary>
public class ControlSurfaceBank
{
    [Key]
    public int ControlSurfaceBankId { get; set; }
    public int BankIndex { get; set; }
    public int ControlSurfaceId { get; set; }
    public string? DefaultIndicatorColorOff { get; set; }
    public string? DefaultIndicatorColorOn { get; set; }
    public string? Label { get; set; }
    public ControlSurface? ControlSurface { get; set; }
    public ICollection<ControlSurfaceAssignment> Assignments { get; set; } = new List<ControlSurfaceAssignment>();
}
