/*
 * Entity class for a named control value with a Kind, a plugin name and control ids. It also holds
 * counter limits, a step size, wrap flags and an optional link to the ContinuousAction it drives.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ControlValue table; the compiled model binds each property by its backing field.
/// </summary>
public class ControlValue
{
    [Key]
    public int ControlValueId { get; set; }
    public string? ChoicesJson { get; set; }
    public string Code { get; set; }
    public string ControlId { get; set; }
    /// <summary>
    /// CounterMax, CounterMin and CounterStep get no defaults here, so all three are 0 on a new
    /// instance.
    /// </summary>
    public int CounterMax { get; set; }
    public int CounterMin { get; set; }
    public int CounterStep { get; set; }
    public bool CounterWrap { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    /// <summary>
    /// This name is Drives plus ContinuousActionId, the key name of ContinuousAction. That is the
    /// pattern EF Core uses to match a foreign key to the Drives navigation by convention.
    /// </summary>
    public int? DrivesContinuousActionId { get; set; }
    public bool Enabled { get; set; }
    public string Kind { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string? MuteControlId { get; set; }
    public string Name { get; set; }
    public string PluginName { get; set; }
    public string? StatusControlId { get; set; }
    public double StepSize { get; set; }
    public bool UnmuteOnLevelChange { get; set; }
    public bool WrapSelector { get; set; }
    /// <summary>
    /// The Drives navigation stays null until it is loaded or set.
    /// </summary>
    public ContinuousAction? Drives { get; set; }
}
