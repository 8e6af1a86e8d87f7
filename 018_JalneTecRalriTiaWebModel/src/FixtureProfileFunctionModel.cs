using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One function of a fixture mode: Type is "SINGLE" or "MULTI"; Channel, Channels and Beams are
/// 1-based, and Beams is null when the function is not per beam.
/// </summary>
public class FixtureProfileFunctionModel
{
	public string Id { get; set; }
	public string Name { get; set; }
	public string Type { get; set; }
	public int Channel { get; set; }
	public List<int> Channels { get; set; }
	public List<int> Beams { get; set; }
}
