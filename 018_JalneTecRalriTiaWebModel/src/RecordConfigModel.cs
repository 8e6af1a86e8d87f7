namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Where recorder Grab puts captured values: a single user input
/// (PortType is the short name, e.g. "USER"), or empty for the
/// fixture record history. Mirrors the recorder-destination
/// config setting.
/// </summary>
public class RecordConfigModel
{
	/// <summary>
	/// Null or empty selects the fixture record history instead of a user input.
	/// </summary>
	public string PortType { get; set; }
}
