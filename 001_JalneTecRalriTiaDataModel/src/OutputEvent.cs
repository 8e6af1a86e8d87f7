/*
 * Entity for one output event row, holding addressing columns (Address, Port, UniverseId,
 * Channel), an optional payload and plugin name, and flags; it holds no references to other
 * entities.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the OutputEvent table; the compiled model binds each property by its backing field.
/// </summary>
public class OutputEvent
{
    [Key]
    public int OutputEventId { get; set; }
    public string? Address { get; set; }
    public int Channel { get; set; }
    public string Code { get; set; }
    public DateTimeOffset Created { get; set; }
    public int? CreatedUserId { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string? Destination { get; set; }
    public bool Enabled { get; set; }
    public string? ExternalId { get; set; }
    public bool IgnoreBlackout { get; set; }
    public bool Inverted { get; set; }
    public DateTimeOffset? LastModified { get; set; }
    public string Name { get; set; }
    public string? Payload { get; set; }
    public string? PluginName { get; set; }
    public int Port { get; set; }
    /// <summary>
    /// Pulse width in whole milliseconds as an int, so sub-millisecond widths cannot be stored.
    /// </summary>
    public int PulseWidthMS { get; set; }
    /// <summary>
    /// Nullable, so an event need not name a satellite unit.
    /// </summary>
    public int? SatelliteUnitApiId { get; set; }
    public string Type { get; set; }
    public int UniverseId { get; set; }
}
