using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// A scene's state sent for sandboxed rendering: either a whole
/// show (Type null) or one picker entry (Type GLOBAL, ZONE, TYPE
/// or INSTANCE), as collected by the scene editor's collectState.
/// </summary>
public class PresetPreviewRequest
{
	public string Type { get; set; }
	/// <summary>
	/// Nothing here has a default, so any field the editor omits arrives as null.
	/// </summary>
	public Dictionary<string, List<FixtureModifierModel>> Modifiers { get; set; }
	public string EffectCode { get; set; }
	/// <summary>
	/// Nullable, unlike PresetEntryModel.EffectDimmer, so an omitted depth stays distinguishable
	/// from 1.0.
	/// </summary>
	public double? EffectDimmer { get; set; }
	public List<PresetEntryModel> Entries { get; set; }
	/// <summary>The preview's fade; null takes the default fade.</summary>
	public int? FadeDurationMS { get; set; }
}
