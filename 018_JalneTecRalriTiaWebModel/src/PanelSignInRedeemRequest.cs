namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Body of POST: /api/auth/panelsignin - redeems a short sign-in
/// code the always-on console mailed open (Settings -> User ->
/// "Code sent - paste it here ..."), for the user behind the code.
/// </summary>
public class PanelSignInRedeemRequest
{
	/// <summary>
	/// The code alone picks the user; no user id travels with it.
	/// </summary>
	public string Code { get; set; }
}
