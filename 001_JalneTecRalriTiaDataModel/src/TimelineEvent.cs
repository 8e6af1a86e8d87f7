/*
 * Entity for one event on a timeline: TimelineId and the Parent reference tie it to its Timeline,
 * while TimelineTrackId and Track are nullable, so an event may sit on no track. It also holds
 * optional type-specific fields for playback, control values and output events.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the TimelineEvent table; the compiled model binds each property by its backing field.
/// </summary>
public class TimelineEvent
{
    [Key]
    public int TimelineEventId { get; set; }
    public string? AudioRouting { get; set; }
    public bool CompleteLoopOnRelease { get; set; }
    public string? ControlValueOperation { get; set; }
    public string? ControlValueSetValue { get; set; }
    public double? ControlValueStepAmount { get; set; }
    public double Dimmer { get; set; }
    /// <summary>
    /// Nullable here, unlike the required double DurationMS of the Timeline.
    /// </summary>
    public double? DurationMS { get; set; }
    public bool Enabled { get; set; }
    public string? Extra { get; set; }
    public double FadeInDurationMS { get; set; }
    public double FadeOutDurationMS { get; set; }
    public int? InPointMS { get; set; }
    public int Loop { get; set; }
    public string Name { get; set; }
    public int? OutPointMS { get; set; }
    public string? OutputEventOperation { get; set; }
    public double Pan { get; set; }
    public string? PlayCode { get; set; }
    public int? PlaybackLayer { get; set; }
    public int TimelineId { get; set; }
    public int? TimelineTrackId { get; set; }
    /// <summary>
    /// Position on the timeline in whole milliseconds as an int.
    /// </summary>
    public int TimestampMS { get; set; }
    public string Type { get; set; }
    public Timeline? Parent { get; set; }
    public TimelineTrack? Track { get; set; }
}
