namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// User summary for a line of the user list. Credential stuff
/// (card, password, pin) stays on the edit form.
/// AuthMethod is EAuthMethods' key text, rendered by the time
/// the client has it: the table shows a blank until the
/// results arrive, never a transient enum key.
/// </summary>
public class SearchUserModel
{
	public int UserId { get; set; }
	public string Name { get; set; }
	public string RoleName { get; set; }
	public bool Enabled { get; set; }
	public string AuthMethod { get; set; }
	/// <summary>
	/// Reported as a flag only; this row never carries the PIN itself.
	/// </summary>
	public bool DefaultPin { get; set; }

	/// <summary>
	/// Display-only badge for the console's Changing Cards
	/// page: this user already has a card written (and logs in
	/// without re-writing). Not a login credential - the
	/// edit form keeps the card itself.
	/// </summary>
	public bool AutoLogin { get; set; }
}
