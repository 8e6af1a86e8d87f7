using System;
namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Cue fade mask summary for a line of the fade mask list.
/// </summary>

public class SearchCueFadeMaskModel
{
	public int CueFadeMaskId { get; set; }
	public int CosmosId { get; set; }
	public bool Enabled { get; set; }
	/// <summary>
	/// No Name field here, unlike the other search rows.
	/// </summary>
	public String DescriptionText { get; set; }
}
