/*
 * Describes one channel rule: a source CosmosId with a channel range, an optional destination id
 * and range, and an optional Limit; Enabled defaults to true.
 */
namespace JalneTec.RalriTia.WebModel
{
  public class ChannelRuleModel
  {
    public int ChannelRuleId { get; set; }
    public string Name { get; set; }
    public bool Enabled { get; set; } = true;
    public string RuleType { get; set; }
    public int CosmosId { get; set; }
    public int ChannelStart { get; set; }
    public int ChannelEnd { get; set; }
    public int? DestinationCosmosId { get; set; }
    public int? DestinationChannelStart { get; set; }
    public int? DestinationChannelEnd { get; set; }
    public int? Limit { get; set; }
  }
}
