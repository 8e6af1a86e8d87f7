using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace JalneTec.RalriTia.DataModel;

/// <summary>
/// Row of the ChannelRule table; the compiled model binds each property by its backing field.
/// </summary>
public class ChannelRule
{
    [Key]
    public int ChannelRuleId { get; set; }
    public int ChannelEnd { get; set; }
    public int ChannelStart { get; set; }
    public int CosmosId { get; set; }
    public DateTimeOffset Created { get; set; }
    public DateTimeOffset? Deleted { get; set; }
    public int? DestinationChannelEnd { get; set; }
    public int? DestinationChannelStart { get; set; }
    public int? DestinationCosmosId { get; set; }
    public bool Enabled { get; set; }
    public int? Limit { get; set; }
    public string? Name { get; set; }
    public string RuleType { get; set; }
}
