namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of POST: /api/auth/loginPin
/// Exactly one of Pin / Password is expected, mirroring the
/// server's GetAllPin semantics (Pin null -> Password path,
/// Pin empty -> Pin path).
/// </summary>
public class LoginPinRequest
{
	/// <summary>
	/// UserId is an int, so an unset id arrives as 0, not null.
	/// </summary>
	public int UserId { get; set; }
	public string Pin { get; set; }
	public string Password { get; set; }
}
