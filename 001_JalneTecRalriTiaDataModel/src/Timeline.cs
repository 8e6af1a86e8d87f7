/*
 * Entity for one timeline row and parent of two child collections, Events and Tracks;
 * TimelineEvent and TimelineTrack each carry a TimelineId and a Parent reference back to it. The
 * other columns are playback settings: durations and fades in milliseconds as doubles, loop count,
 * dimmer, priority, and a group of timecode settings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Timeline table; the compiled model binds each property by its backing field.
/// </summary>
public class Timeline
{
    [Key]
    public int TimelineId { get; set; }
    /// <summary>
    /// Starts as an empty list, as does Tracks, so a new timeline can take children without a null
    /// check.
    /// </summary>
    public ICollection<TimelineEvent> Events { get; set; } = new List<TimelineEvent>();
    public string Code { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string? Description { get; set; }
    public double Dimmer { get; set; }
    public double DurationMS { get; set; }
    public string? ExternalId { get; set; }
    public double FadeInDurationMS { get; set; }
    public double FadeOutDurationMS { get; set; }
    public bool Favorite { get; set; }
    public int GroupId { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public int Loop { get; set; }
    public string Name { get; set; }
    public bool OnlyAdmin { get; set; }
    public byte Priority { get; set; }
    public string TimecodeChaseMode { get; set; }
    public double TimecodeFreewheelMS { get; set; }
    public double TimecodeOffsetMS { get; set; }
    public string TimecodeOnDropout { get; set; }
    public string TimecodeOnReturn { get; set; }
    public string TimecodeOnStart { get; set; }
    public int TimecodeStreamId { get; set; }
    public ICollection<TimelineTrack> Tracks { get; set; } = new List<TimelineTrack>();
}
