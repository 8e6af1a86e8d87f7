namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of POST: /api/apikey
/// </summary>
public class CreateApiKeyRequest
{
	public string Name { get; set; }
	/// <summary>
	/// Free string; this model fixes no allowed values for it.
	/// </summary>
	public string Type { get; set; }
}
