namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of POST: /api/auth/loginApi
/// </summary>
public class LoginApiRequest
{
	/// <summary>
	/// The raw key as issued. LoginApiResponse returns a Token for the calls that follow.
	/// </summary>
	public string ApiKey { get; set; }
}

public class LoginApiResponse
{
	public AuthApiModel Api { get; set; }
	public string Token { get; set; }
}
