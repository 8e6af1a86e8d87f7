namespace JalneTec.RalriTia.WebModel;

public class SearchFixtureInstanceModel
{
	public int FixtureInstanceId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public bool Enabled { get; set; }
	/// <summary>
	/// StartChannel counts within this Cosmos. For example, StartChannel 1 with Copies 3 renders as
	/// "1-3".
	/// </summary>
	public int CosmosId { get; set; }

	/// <summary>
	/// 1-based offset into the Cosmos; the client keeps the
	/// declared-overlap prevention on its edit form.
	/// </summary>
	public int StartChannel { get; set; }

	/// <summary>
	/// Serial copies at consecutive start offsets; the client
	/// table renders the range as e.g. "1-3".
	/// </summary>
	public int Copies { get; set; }

	/// <summary>
	/// Flat display value, client never reconstructs the
	/// zone-group tree.
	/// </summary>
	public string ZoneName { get; set; }
	public string ProfileName { get; set; }
	/// <summary>
	/// Open the profile by this id rather than by ProfileName.
	/// </summary>
	public int FixtureProfileId { get; set; }

	/// <summary>
	/// Personality stream text for the list; null when the
	/// profile has none.
	/// </summary>
	public string Personality { get; set; }
}
