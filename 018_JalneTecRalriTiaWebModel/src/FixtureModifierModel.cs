namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// One adjustable function of a fixture, preset entry or scope: Id is the function id (upper-case
/// name for the built-in ones), Type the function name that parses back to it, Value its level.
/// </summary>
public class FixtureModifierModel
{
	public string Id { get; set; }
	public string Name { get; set; }
	public string Type { get; set; }
	public double Value { get; set; }
}
