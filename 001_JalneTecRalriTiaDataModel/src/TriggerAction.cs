/*
 * Entity for one trigger action row, referenced by InputTrigger, Schedule and SatelliteButton
 * through their TriggerAction id and reference; it holds only settings and no references of its
 * own.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the TriggerAction table; the compiled model binds each property by its backing field.
/// </summary>
public class TriggerAction
{
    [Key]
    public int TriggerActionId { get; set; }
    public bool AfterTouchDimmer { get; set; }
    public string ControlValueOperation { get; set; }
    public string? ControlValueSetValue { get; set; }
    public double? ControlValueStepAmount { get; set; }
    public double DimmerScale { get; set; }
    /// <summary>
    /// Fades are whole-millisecond ints here, while TimelineEvent stores its fades as doubles.
    /// </summary>
    public int FadeInDurationMS { get; set; }
    public int FadeOutDurationMS { get; set; }
    /// <summary>
    /// Nullable, so a loop count may be left unset.
    /// </summary>
    public int? Loop { get; set; }
    public string Mode { get; set; }
    public string OutputEventOperation { get; set; }
    public string? PlayCode { get; set; }
    public byte Priority { get; set; }
    public bool RunToCompletion { get; set; }
    public int? TargetBankIndex { get; set; }
    public int? TargetControlSurfaceId { get; set; }
    public string TargetState { get; set; }
    public string Type { get; set; }
    public double Volume { get; set; }
}
