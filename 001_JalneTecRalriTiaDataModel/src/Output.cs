/*
 * Entity for one output row with no navigation properties; ZoneId is a bare nullable id, so no
 * zone object travels with the output and one must be looked up by that id.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the Output table; the compiled model binds each property by its backing field.
/// </summary>
public class Output
{
    [Key]
    public int OutputId { get; set; }
    public int ChannelOffset { get; set; }
    public string Code { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public string? Destination { get; set; }
    public string? DestinationAddress { get; set; }
    public string? DeviceId { get; set; }
    public bool Enabled { get; set; }
    public string Name { get; set; }
    public string? Options { get; set; }
    public string? OutputProtocol { get; set; }
    public string? OutputType { get; set; }
    public string? PortId { get; set; }
    public int ProtocolVersion { get; set; }
    /// <summary>
    /// A byte, so send priority ranges 0–255.
    /// </summary>
    public byte SendPriority { get; set; }
    public bool SendSync { get; set; }
    public DateTimeOffset? SourceCreatedUtc { get; set; }
    public string? SourceDeviceKey { get; set; }
    public string? SourceSelector { get; set; }
    /// <summary>
    /// StartCosmosId is a nullable int while StartUniverseId below it is a ushort (0–65535), so the
    /// two start ids have different ranges and only this one can be absent.
    /// </summary>
    public int? StartCosmosId { get; set; }
    public ushort StartUniverseId { get; set; }
    public int SubPort { get; set; }
    public int UniverseCount { get; set; }
    public int? ZoneId { get; set; }
}
