namespace JalneTec.RalriTia.WebModel;

public class SearchCueModel
{
	public int CueId { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }

	/// <summary>
	/// Friendly M:SS.s or "slave" or "--"; DurationMS carries the
	/// magnitude seconds-rounded (null for a slave).
	/// </summary>
	public string DurationText { get; set; }
	/// <summary>
	/// For example, an 83.4 s cue shows "1:23.4" and carries 83000 here; a slave shows "slave" and
	/// null.
	/// </summary>
	public double? DurationMS { get; set; }
	public bool HasSound { get; set; }

	/// <summary>
	/// EAssetTypes key to match the client's query filter; the
	/// client resolves display colour/icon from its Asset registry
	/// (asset-visuals.js) rather than carrying them here.
	/// </summary>
	public string CueType { get; set; }
	/// <summary>
	/// In and out points in ms, null when the cue has none.
	/// </summary>
	public int? InPointMS { get; set; }
	public int? OutPointMS { get; set; }
}
