/*
 * Entity class for a cue. It holds the cue's type, its millisecond timings, dimmer and sound
 * settings, playback layer and priority, and byte sizes, plus optional ids for a sound and a zone.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Cue table; the compiled model binds each property by its backing field.
/// </summary>
public class Cue
{
    [Key]
    public int CueId { get; set; }
    public bool Bounce { get; set; }
    /// <summary>
    /// Bytes and StoredBytes are long, so sizes beyond int.MaxValue fit.
    /// </summary>
    public long Bytes { get; set; }
    public int? ChannelEnd { get; set; }
    public int? ChannelStart { get; set; }
    public string Code { get; set; }
    public string? ContentHash { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public string CueType { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string? Description { get; set; }
    public double Dimmer { get; set; }
    public double DurationMS { get; set; }
    public string? ExternalId { get; set; }
    public bool Favorite { get; set; }
    /// <summary>
    /// InPointMS and OutPointMS are int? and may be null. DurationMS and PeriodMS are doubles that
    /// start at 0.
    /// </summary>
    public int? InPointMS { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string Name { get; set; }
    public bool OnlyAdmin { get; set; }
    public int? OutPointMS { get; set; }
    public double PeriodMS { get; set; }
    public int PlaybackLayer { get; set; }
    /// <summary>
    /// A byte? limits Priority to values from 0 through 255, or null.
    /// </summary>
    public byte? Priority { get; set; }
    public bool RestartSoundAtLoop { get; set; }
    /// <summary>
    /// SoundId and ZoneId are plain nullable ids, and this class declares no Sound or Zone
    /// navigation for them.
    /// </summary>
    public int? SoundId { get; set; }
    public int SoundLoop { get; set; }
    public int SoundOffsetMS { get; set; }
    public double SoundVolume { get; set; }
    public long StoredBytes { get; set; }
    /// <summary>
    /// This is a non-nullable string with no initializer, so it is null on a new instance until it
    /// is set.
    /// </summary>
    public string UsedCosmosIds { get; set; }
    public int? ZoneId { get; set; }
}
