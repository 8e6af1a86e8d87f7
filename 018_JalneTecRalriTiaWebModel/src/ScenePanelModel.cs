/*
 * Request and response shapes for the scene panel. ScenePanelModel lists the scenes and styles,
 * while the small request classes name a scene by PresetId or a style by ShowCode. ScenePanelColor
 * is shared by the per-scene status reply and the adjust request.
 */
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Names, styles and colours only; how a scene is set (now,
/// at-bar) stays the scene page's job.
/// </summary>
public class ScenePanelModel
{
	/// <summary>
	/// Both lists start empty rather than null, so a panel with no scenes or styles still
	/// serializes as empty arrays.
	/// </summary>
	public List<ScenePanelSceneModel> Scenes { get; set; } = new();
	public List<ScenePanelStyleModel> Styles { get; set; } = new();
	public bool CanSave { get; set; }

	/// <summary>
	/// The installer's global style-change fade, ms - shown as
	/// a hint in the style picker.
	/// </summary>
	public int DefaultFadeMS { get; set; }
}

public class ScenePanelStyleModel
{
	public string Code { get; set; }
	public string Name { get; set; }
}

public class ScenePanelStyleRequest
{
	public string ShowCode { get; set; }
}

public class ScenePanelSceneModel
{
	public int PresetId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public int SortOrder { get; set; }
	/// <summary>
	/// Starts at 1.0, so a scene built without an explicit level reads as full brightness.
	/// </summary>
	public double Dimmer { get; set; } = 1.0;
	public List<string> Swatch { get; set; } = new();
	public bool HasColor { get; set; }
	public bool CanDim { get; set; }
	public bool HasEffect { get; set; }
	public bool IsEmpty { get; set; }
	public int UsedBy { get; set; }
}

public class ScenePanelSaveAsRequest
{
	public string Name { get; set; }
}

public class ScenePanelSaveAsResult
{
	public int PresetId { get; set; }
	public string Code { get; set; }
}

public class ScenePanelSceneStatus
{
	public ScenePanelColor Color { get; set; }
	public bool Modified { get; set; }
	public double Dimmer { get; set; } = 1.0;
}

public class ScenePanelColor
{
	public double R { get; set; }
	public double G { get; set; }
	public double B { get; set; }
}

public class ScenePanelToggleRequest
{
	public int PresetId { get; set; }
}

public class ScenePanelAdjustRequest
{
	public int PresetId { get; set; }
	public ScenePanelColor Color { get; set; }
	/// <summary>
	/// Dimmer and FadeMs are nullable, and Color is a reference, so an adjust request may leave out
	/// any of them.
	/// </summary>
	public double? Dimmer { get; set; }
	public int? FadeMs { get; set; }
}
