using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// The defaults applied to a new scene, mirrored from the server
/// configs. A fade of 0 is an instant change.
/// </summary>
public class PresetDefaultsModel
{
	/// <summary>
	/// Milliseconds, as the MS suffix says; for example, 1500 is a 1.5 s fade.
	/// </summary>
	public int PresetFadeDurationMS { get; set; }
	public int EffectFadeDurationMS { get; set; }
}

public class PresetModel : DataEntityModel
{
	public int PresetId { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }
	public bool OnlyAdmin { get; set; }
	public bool Favorite { get; set; }

	/// <summary>
	/// Show mode: ReleaseAtEnd hands the scene's faders back to
	/// the programmer when it finishes; IsAmbient keeps it
	/// running while everything else preempts it.
	/// </summary>
	public bool ReleaseAtEnd { get; set; }
	public bool IsAmbient { get; set; }

	/// <summary>
	/// Show style presentation: which styles deck this scene and
	/// where in its order, plus the colour that identifies it.
	/// SceneType is the legacy key; the picker sends the style
	/// code. Sort 0 on a style means "not in this style".
	/// </summary>
	public bool AvailableAsScene { get; set; }
	/// <summary>
	/// Because 0 means "not in this style", real positions start at 1.
	/// </summary>
	public int SceneSortOrder { get; set; }
	public string SceneColor { get; set; }

	/// <summary>
	/// Master dimmer state; Entries is the captured look.
	/// </summary>
	public double Dimmer { get; set; } = 1.0;
	/// <summary>
	/// Starts empty rather than null, so a new scene serializes with no entries.
	/// </summary>
	public List<PresetEntryModel> Entries { get; set; } = new();
}

public class PresetEntryModel
{
	/// <summary>
	/// GLOBAL, ZONE, TYPE, PERSONALITY, SIZE or INSTANCE.
	/// </summary>
	public string ScopeType { get; set; } = "GLOBAL";
	/// <summary>
	/// Names the target within ScopeType. It has no default, which fits the GLOBAL default where
	/// nothing needs naming.
	/// </summary>
	public string ScopeCode { get; set; }
	/// <summary>
	/// No initializer, so this is null unless the sender fills it, unlike ExcludeCategories.
	/// </summary>
	public List<FixtureModifierModel> Modifiers { get; set; }
	public string ColorPaletteCode { get; set; }
	/// <summary>
	/// Nullable: null means no stop is chosen, which is distinct from stop 0.
	/// </summary>
	public int? ColorPaletteStop { get; set; }

	/// <summary>
	/// Categories deliberately left out of this entry's capture.
	/// </summary>
	public string[] ExcludeCategories { get; set; } = System.Array.Empty<string>();

	/// <summary>
	/// Effect code and depth blended over the entry.
	/// </summary>
	public string EffectCode { get; set; }
	/// <summary>
	/// Defaults to 1.0, full depth, like the master Dimmer. A body that omits it keeps 1.0 rather
	/// than 0.
	/// </summary>
	public double EffectDimmer { get; set; } = 1.0;
}
