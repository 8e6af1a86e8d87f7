using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the OscClient table; the compiled model binds each property by its backing field.
/// </summary>
public class OscClient
{
    [Key]
    public int OscClientId { get; set; }
    public bool AnySource { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public bool Enabled { get; set; }
    public int? FeedbackPort { get; set; }
    public int FeedbackTimeoutHours { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string Name { get; set; }
    public bool SendStatusUpdates { get; set; }
    public string SourceIp { get; set; }
}
