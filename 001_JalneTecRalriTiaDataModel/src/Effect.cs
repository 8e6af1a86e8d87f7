using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Effect table; the compiled model binds each property by its backing field.
/// </summary>
public class Effect
{
    [Key]
    public int EffectId { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public string Generator { get; set; }
    public string Parameters { get; set; }
    public string? Colors { get; set; }
    public string? PaletteCode { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public DateTimeOffset? Deleted { get; set; }
}
