/*
 * Flat script summary of settable properties, with no logic or defaults.
 */
namespace JalneTec.RalriTia.WebModel;

public class SearchScriptModel
{
	public int ScriptId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public bool Enabled { get; set; }
	public string Description { get; set; }
}
