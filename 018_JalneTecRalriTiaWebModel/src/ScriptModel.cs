using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// A script and the events it runs on, named in upper case.
/// </summary>
public class ScriptModel : DataEntityModel
{
	public int ScriptId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public bool Enabled { get; set; }
	public string Description { get; set; }
	public string Source { get; set; }
	public int? TimeoutSeconds { get; set; }
	public List<string> RunOn { get; set; }
}
