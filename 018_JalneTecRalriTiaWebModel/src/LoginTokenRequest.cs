namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of POST: /api/auth/loginToken - logs a user in by their
/// rotating login token (the value written to a changeable card,
/// or pasted into the panel). On a good scan the server also
/// rotates it.
/// </summary>
public class LoginTokenRequest
{
	/// <summary>
	/// Each good scan rotates it, so the same value is not expected to work twice.
	/// </summary>
	public string Token { get; set; }
}
