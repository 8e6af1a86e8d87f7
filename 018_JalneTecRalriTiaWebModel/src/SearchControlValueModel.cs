namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Control value summary for a line of the list; both Drives fields are null when it drives
/// nothing.
/// </summary>
public class SearchControlValueModel
{
	public int ControlValueId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public bool Enabled { get; set; }
	public string Kind { get; set; }
	public string DescriptionText { get; set; }
	public string DrivesTarget { get; set; }
	public string DrivesTargetCode { get; set; }
}
