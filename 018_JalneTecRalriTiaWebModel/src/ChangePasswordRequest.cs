namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of PUT: /api/auth/changePassword
/// </summary>
public class ChangePasswordRequest
{
	/// <summary>
	/// The current password travels in the same body as the new one.
	/// </summary>
	public string CurrentPassword { get; set; }
	public string NewPassword { get; set; }
}
