using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the InputMapping table; the compiled model binds each property by its backing field.
/// </summary>
public class InputMapping
{
    [Key]
    public int InputMappingId { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public bool Enabled { get; set; }
    public string? PortType { get; set; }
    public int StartCosmosId { get; set; }
    public int StartUniverseId { get; set; }
    public int UniverseCount { get; set; }
}
