using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// The result of checking an edited profile: errors block the save; Modes and Impact are only
/// filled when there are none.
/// </summary>
public class FixtureProfileValidationModel
{
	public List<string> Errors { get; set; } = new List<string>();
	public List<string> Warnings { get; set; } = new List<string>();
	public List<FixtureProfileModeFunctionsModel> Modes { get; set; }
	public FixtureProfileImpactModel Impact { get; set; }
}
