using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Audit table; the compiled model binds each property by its backing field.
/// </summary>
public class Audit
{
    [Key]
    public int AuditId { get; set; }
    public string? ClientIP { get; set; }
    public DateTimeOffset Created { get; set; }
    public string? Details { get; set; }
    public string Source { get; set; }
    public string Type { get; set; }
    public int? UserId { get; set; }
    public string? UserName { get; set; }
}
