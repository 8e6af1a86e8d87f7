using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ColorPaletteGroup table; the compiled model binds each property by its backing field.
/// </summary>
public class ColorPaletteGroup
{
    [Key]
    public int ColorPaletteGroupId { get; set; }
    public string Code { get; set; }
    public string Name { get; set; }
    public string PaletteCodes { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public DateTimeOffset? Deleted { get; set; }
}
