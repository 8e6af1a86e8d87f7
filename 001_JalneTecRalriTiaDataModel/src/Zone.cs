using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Zone table; the compiled model binds each property by its backing field.
/// </summary>
public class Zone
{
    [Key]
    public int ZoneId { get; set; }
    public string Code { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string Name { get; set; }
    public ICollection<FixtureInstance> FixtureInstances { get; set; } = new List<FixtureInstance>();
}
