namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of PUT: /api/auth/changePin
/// </summary>
public class ChangePinRequest
{
	/// <summary>
	/// Strings, not numbers, so a PIN keeps any leading zeros, for example "0042".
	/// </summary>
	public string CurrentPin { get; set; }
	public string NewPin { get; set; }
}
