using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ContinuousAction table; the compiled model binds each property by its backing field.
/// </summary>
public class ContinuousAction
{
    [Key]
    public int ContinuousActionId { get; set; }
    public bool Inverted { get; set; }
    public int? Loop { get; set; }
    public double MaxValue { get; set; }
    public double MinValue { get; set; }
    public int Target { get; set; }
    public string? TargetCode { get; set; }
}
