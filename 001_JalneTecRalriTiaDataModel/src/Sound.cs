/*
 * Entity for one sound row: descriptive fields, audio format numbers (Bits, SampleRate, Channels,
 * FileFormat), playback settings and optional in and out points, with no references to other
 * entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Sound table; the compiled model binds each property by its backing field.
/// </summary>
public class Sound
{
    [Key]
    public int SoundId { get; set; }
    public string Name { get; set; }
    public string? Description { get; set; }
    public string Code { get; set; }
    /// <summary>
    /// A long, so file sizes above int.MaxValue (2,147,483,647 bytes) fit.
    /// </summary>
    public long Bytes { get; set; }
    public double DurationMS { get; set; }
    public bool OnlyAdmin { get; set; }
    public double Volume { get; set; }
    public int Bits { get; set; }
    public int SampleRate { get; set; }
    public int Channels { get; set; }
    public string? ContentHash { get; set; }
    public string FileFormat { get; set; }
    /// <summary>
    /// InPointMS and OutPointMS are nullable whole milliseconds; an int holds up to 2,147,483,647
    /// ms, about 596 hours.
    /// </summary>
    public int? InPointMS { get; set; }
    public int? OutPointMS { get; set; }
    public bool Favorite { get; set; }
    public string? AudioRouting { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public DateTimeOffset? Deleted { get; set; }
}
