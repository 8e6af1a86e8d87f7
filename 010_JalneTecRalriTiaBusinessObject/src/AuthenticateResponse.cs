/*
 * Holds pending and output flags, optional server state, and an API key that is left out of
 * destructured logs.
 */
using Destructurama.Attributed;


namespace JalneTec.RalriTia.BusinessObject;

public class AuthenticateResponse
{
	public bool Pending { get; set; }
	[NotLogged]
	public string? ApiKey { get; set; }
	public bool HasOutput { get; set; }
	public CurrentServerState? CurrentServerState { get; set; }
}
