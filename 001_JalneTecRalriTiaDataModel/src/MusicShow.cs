using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the MusicShow table; the compiled model binds each property by its backing field.
/// </summary>
public class MusicShow
{
    [Key]
    public int MusicShowId { get; set; }
    public string Code { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public int CrossfadeMS { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string? Description { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string Name { get; set; }
    public string? PaletteGroupCode { get; set; }
    public string Zones { get; set; }
}
