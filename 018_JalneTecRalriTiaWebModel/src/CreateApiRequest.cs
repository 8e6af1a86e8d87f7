namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of POST: /api/satellite
/// </summary>
public class CreateApiRequest
{
	public string Name { get; set; }
	/// <summary>
	/// Tells a satellite apart from a plain API client registered through the same body.
	/// </summary>
	public bool IsSatelliteUnit { get; set; }
}
