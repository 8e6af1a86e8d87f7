/*
 * Defines a rule over a slot's channel range and builds a readable Description for each rule type,
 * with a leading marker when the rule is disabled.
 */
namespace JalneTec.RalriTia.BusinessObject
{
	public class ChannelRule
	{
		public int ChannelRuleId { get; set; }
		public string Name { get; set; }
		public ChannelRuleTypes RuleType { get; set; }
		public int CosmosId { get; set; }
		public int? DestinationCosmosId { get; set; }
		public int? DestinationChannelStart { get; set; }
		public int? DestinationChannelEnd { get; set; }

		/// <summary>
		/// Generieke drempelwaarde: top waarde voor Cap, doelwaarde voor Scale.
		/// </summary>
		public int? Limit { get; set; }
		public int ChannelStart { get; set; } = 1;
		public int ChannelEnd { get; set; } = 1;
		public bool Enabled { get; set; } = true;
		public string Description
		{
			get
			{
				// Disabled rules start with a marker character.
				string disabled = this.Enabled ? string.Empty : "҂";
				// A single channel reads "ch 3", and a range reads "ch 3-6".
				string channelrange = ChannelStart == ChannelEnd ? $"ch {ChannelStart}" : $"ch {ChannelStart}-{ChannelEnd}";

				switch (RuleType)
				{
					case ChannelRuleTypes.Copy:
						int length = ChannelEnd - ChannelStart + 1;
						// The destination end comes from the source length: source 3-6 with
						// destination start 10 gives length 4 and "ch 10-13".
						string destinationrange = length == 1 ? $"ch {DestinationChannelStart}" : $"ch {DestinationChannelStart}-{DestinationChannelStart + length - 1}";
						return $"{disabled}Copy slot {CosmosId} {channelrange} to slot {DestinationCosmosId} {destinationrange}";

					case ChannelRuleTypes.Repeat:
						// Repeat uses the stored destination end, so its destination range may
						// differ in length from the source.
						return $"{disabled}Repeat slot {CosmosId} {channelrange} into slot {DestinationCosmosId} ch {DestinationChannelStart}-{DestinationChannelEnd}";

					case ChannelRuleTypes.Cap:
						return $"{disabled}Cap slot {CosmosId} {channelrange} at {Limit}";

					case ChannelRuleTypes.Scale:
						return $"{disabled}Scale slot {CosmosId} {channelrange} to {Limit}";

					default:
						// Unknown rule types still carry the disabled marker.
						return disabled + "Unknown rule";
				}
			}
		}
	}
}
