namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Schedule summary for a line of the list; Type is the type of the action it starts.
/// </summary>
public class SearchScheduleModel
{
	public int ScheduleId { get; set; }
	public string Code { get; set; }
	public string Name { get; set; }
	public bool Enabled { get; set; }
	public string Type { get; set; }
	public string DescriptionText { get; set; }
}
