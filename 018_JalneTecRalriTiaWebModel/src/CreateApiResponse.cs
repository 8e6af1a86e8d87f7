namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Result of registering a satellite: ApiId is the satellite's
/// pairing id, ApiKey its opaque secret (a JWT for the satellite to
/// authenticate its gRPC calls with).
/// </summary>
public class CreateApiResponse
{
	public int ApiId { get; set; }
	/// <summary>
	/// Opaque to the client even though it is a JWT; store it unchanged.
	/// </summary>
	public string ApiKey { get; set; }
}
