using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the MonitoredAttribute table; the compiled model binds each property by its backing field.
/// </summary>
public class MonitoredAttribute
{
    [Key]
    public int MonitoredAttributeId { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string DeviceKey { get; set; }
    public bool Enabled { get; set; }
    public string? ExpectedJson { get; set; }
    public string Kind { get; set; }
    public string? Selector { get; set; }
}
