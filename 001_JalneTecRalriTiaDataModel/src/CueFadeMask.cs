using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the CueFadeMask table; the compiled model binds each property by its backing field.
/// </summary>
public class CueFadeMask
{
    [Key]
    public int CueFadeMaskId { get; set; }
    public byte[] Bitmask { get; set; }
    public int CosmosId { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public bool Enabled { get; set; }
}
