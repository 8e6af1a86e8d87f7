using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the FixtureProfile table; the compiled model binds each property by its backing field.
/// </summary>
public class FixtureProfile
{
    [Key]
    public int FixtureProfileId { get; set; }
    public string Content { get; set; }
    public string? ContentType { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string ExternalId { get; set; }
    public string Manufacturer { get; set; }
    public string Name { get; set; }
    public ICollection<FixtureInstance> FixtureInstances { get; set; } = new List<FixtureInstance>();
}
