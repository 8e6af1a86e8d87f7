/*
 * Holds a host name and a client key; the key is left out of destructured logs.
 */
using Destructurama.Attributed;


namespace JalneTec.RalriTia.BusinessObject;

public class AuthenticateRequest
{
	[NotLogged]
	public String? ClientKey { get; set; }
	public String? HostName { get; set; }
}
