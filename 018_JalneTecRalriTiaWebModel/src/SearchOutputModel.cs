namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Output summary for a line of the list; InError is set only for an enabled output that is not
/// connected.
/// </summary>
public class SearchOutputModel
{
	public int OutputId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public string Type { get; set; }
	public bool Enabled { get; set; }
	public string DescriptionText { get; set; }
	public bool InError { get; set; }
}
