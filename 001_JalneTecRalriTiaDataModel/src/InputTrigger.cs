/*
 * Plain entity for one input trigger row, with no behaviour of its own; besides its scalar columns
 * it holds two optional links, each kept as a nullable id beside a reference of the linked type
 * (TriggerAction and ContinuousAction), so a trigger may carry either, both or neither.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the InputTrigger table; the compiled model binds each property by its backing field.
/// </summary>
public class InputTrigger
{
    [Key]
    public int InputTriggerId { get; set; }
    public string Name { get; set; }
    public string Code { get; set; }
    public bool Enabled { get; set; }
    public string Type { get; set; }
    public string? Address { get; set; }
    public string? StartPayload { get; set; }
    public string? StopPayload { get; set; }
    public int Port { get; set; }
    public int UniverseId { get; set; }
    public int Channel { get; set; }
    /// <summary>
    /// A byte, so the stored threshold is limited to 0–255.
    /// </summary>
    public byte Threshold { get; set; }
    public string? ExternalId { get; set; }
    public int? SatelliteUnitApiId { get; set; }
    public string Mode { get; set; }
    public double InputMin { get; set; }
    public double InputMax { get; set; }
    public string? InputJsonPath { get; set; }
    public string? ValueTransformScriptCode { get; set; }
    public string DmxTriggerMode { get; set; }
    public int? TriggerActionId { get; set; }
    public int? ContinuousActionId { get; set; }
    /// <summary>
    /// Created is required, while LastModified and Deleted are nullable and so may be absent on a
    /// row.
    /// </summary>
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public TriggerAction? TriggerAction { get; set; }
    public ContinuousAction? ContinuousAction { get; set; }
}
