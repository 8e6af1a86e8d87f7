using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the TimelineTrack table; the compiled model binds each property by its backing field.
/// </summary>
public class TimelineTrack
{
    [Key]
    public int TimelineTrackId { get; set; }
    public string Name { get; set; }
    public int SortOrder { get; set; }
    public int TimelineId { get; set; }
    public string Type { get; set; }
    public Timeline? Parent { get; set; }
}
