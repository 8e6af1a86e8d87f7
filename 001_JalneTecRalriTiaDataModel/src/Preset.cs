/*
 * Entity for one preset row; Content is a required string kept beside an int SerializationVersion,
 * and the rest are scene display fields, flags and the created, modified and deleted stamps.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Preset table; the compiled model binds each property by its backing field.
/// </summary>
public class Preset
{
    [Key]
    public int PresetId { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public bool OnlyAdmin { get; set; }
    public bool Favorite { get; set; }
    public bool ReleaseAtEnd { get; set; }
    public bool IsAmbient { get; set; }
    public bool AvailableAsScene { get; set; }
    /// <summary>
    /// A non-nullable int, so every preset carries a sort order even when AvailableAsScene is
    /// false.
    /// </summary>
    public int SceneSortOrder { get; set; }
    public string? SceneColor { get; set; }
    public double Dimmer { get; set; }
    public string Content { get; set; }
    public int SerializationVersion { get; set; }
    public string? PresetType { get; set; }
    public string? EffectCode { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public DateTimeOffset? Deleted { get; set; }
}
