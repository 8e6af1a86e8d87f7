using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>Live state of the scene panel: the active scenes and the running music show.</summary>
public class ScenePanelStatusModel
{
	public List<string> ActiveCodes { get; set; } = new();
	public string MusicShowCode { get; set; }
	public Dictionary<string, ScenePanelSceneStatus> Scenes { get; set; } = new(StringComparer.OrdinalIgnoreCase);
}
