using System;
namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Channel rule summary for a line of the rule list. RuleType
/// is an EChannelRuleTypes key; DescriptionText is the
/// first-paragraph rendering of Description (blank when the
/// rule has none).
/// </summary>

public class SearchChannelRuleModel
{
	public int ChannelRuleId { get; set; }
	public String Name { get; set; }
	/// <summary>
	/// Match on the key text, not on a numeric enum value.
	/// </summary>
	public String RuleType { get; set; }
	public int CosmosId { get; set; }
	public bool Enabled { get; set; }
	public String DescriptionText { get; set; }
}
