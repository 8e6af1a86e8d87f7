namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Effect summary for a line of the effect list.
/// </summary>
public class SearchEffectModel
{
	public int EffectId { get; set; }
	public string Name { get; set; }
	public string Code { get; set; }
	/// <summary>
	/// Free text, not an enum key like Affects.
	/// </summary>
	public string Generator { get; set; }

	/// <summary>
	/// EEffectTypes key driving the effect (visual vs audio).
	/// </summary>
	public string Affects { get; set; }
}
