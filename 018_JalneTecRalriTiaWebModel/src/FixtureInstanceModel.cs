using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// A patched fixture as the web edits it. DimmerCurve is the curve's wire name, null for the
/// profile's own.
/// </summary>
public class FixtureInstanceModel
{
	public int FixtureInstanceId { get; set; }
	public int FixtureProfileId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public bool Enabled { get; set; }
	public int StartChannel { get; set; }
	public int CosmosId { get; set; }
	public string Personality { get; set; }
	public int Copies { get; set; }
	public int? ZoneId { get; set; }
	public List<string> HiddenFunctions { get; set; }
	public List<double> IntensityTrims { get; set; }
	public string DimmerCurve { get; set; }

	/// <summary>
	/// Set by the server on reads only: slot, plugin mapping and trim warnings, and how many
	/// single-copy siblings of the same split code could be combined with this one.
	/// </summary>
	public List<string> Warnings { get; set; }
	public int CombinableCount { get; set; }

	/// <summary>
	/// The universe range a new fixture claims; checked against the last one in use.
	/// </summary>
	public int FirstCosmosId { get; set; }
	public int LastCosmosId { get; set; }
}
