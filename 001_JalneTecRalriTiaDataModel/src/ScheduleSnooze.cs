using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ScheduleSnooze table; the compiled model binds each property by its backing field.
/// </summary>
public class ScheduleSnooze
{
    [Key]
    public int ScheduleSnoozeId { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTime Until { get; set; }
}
