using System;
using System.Collections.Generic;

namespace JalneTec.RalriTia.WebModel;

/// <summary>
/// Token is an opaque, expiring JWT; clients must not parse its
/// structure.
/// </summary>
public class LoginResponse
{
	public AuthUserModel User { get; set; }
	/// <summary>
	/// A token is expired once TokenExpiresSec has passed on the client's clock, whatever the token
	/// contains.
	/// </summary>
	public string Token { get; set; }
	/// <summary>
	/// For example, a token issued at 10:00 server time with TokenExpiresSec 3600 has TokenExpires
	/// 11:00. A browser whose clock reads 09:55 at login should expire it at 10:55 by its own
	/// clock.
	/// </summary>
	public DateTimeOffset TokenExpires { get; set; }
	
	/// <summary>
	/// TokenExpires as a lifetime, sent alongside the absolute date
	/// so a client whose clock and the server's disagree - notably a
	/// browser against a boot-time server on a panel with no RTC -
	/// computes expiry from its own clock instead of comparing two
	/// clocks that disagree.
	/// </summary>
	public int TokenExpiresSec { get; set; }

	/// <summary>
	/// Every 'any'-scoped permission the user holds (MVP: the
	/// union across all their roles - no per-zone/cosmos
	/// narrowing is computed server-side). Client-side hints
	/// only; the server re-checks on every action.
	/// </summary>
	public IList<string> Permissions { get; set; }

	/// <summary>
	/// How long an idle session lasts before auto-logout, in
	/// minutes (configuration: user-auto-logoff). 0 = never; the
	/// client tracks its own inactivity timer from this.
	/// </summary>
	public int AutoLogOffMinutes { get; set; }

	/// <summary>
	/// How this session was established ("Pin", "Password" or
	/// "Card" for user logins, "ApiKey" for satellites); client
	/// audit only.
	/// </summary>
	public string AuthMethod { get; set; }

	/// <summary>
	/// True when the session may only be used from the machine
	/// itself (Panel sign-in request / PIN reset completion): the
	/// always-on console should not outlive its owner, so the
	/// web interface pins this session to loopback.
	/// </summary>
	public bool LocalOnly { get; set; }
}
