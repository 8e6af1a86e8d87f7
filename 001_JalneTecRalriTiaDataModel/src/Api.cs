using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Api table; the compiled model binds each property by its backing field.
/// </summary>
public class Api
{
    [Key]
    public int ApiId { get; set; }
    public string ApiKey { get; set; }
    public DateTimeOffset? Approved { get; set; }
    public string ClientKey { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public DateTimeOffset? FirstUsed { get; set; }
    public DateTimeOffset? LastConnect { get; set; }
    public string Name { get; set; }
    public bool RemoteControl { get; set; }
    public string Type { get; set; }
}
