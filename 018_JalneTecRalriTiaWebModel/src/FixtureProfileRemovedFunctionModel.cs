using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// A function id that a mode loses, with the fixtures that hide it and the presets that set it;
/// both lists start empty.
/// </summary>
public class FixtureProfileRemovedFunctionModel
{
	public string Mode { get; set; }
	public string Id { get; set; }
	public string Name { get; set; }
	public List<string> FixtureCodes { get; set; } = new List<string>();
	public List<string> PresetCodes { get; set; } = new List<string>();
}
