using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Script table; the compiled model binds each property by its backing field.
/// </summary>
public class Script
{
    [Key]
    public int ScriptId { get; set; }
    public string Code { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string? Description { get; set; }
    public bool Enabled { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string Name { get; set; }
    public string? RunOnEvents { get; set; }
    public string Source { get; set; }
    public string? StoreJson { get; set; }
    public int? TimeoutSeconds { get; set; }
}
