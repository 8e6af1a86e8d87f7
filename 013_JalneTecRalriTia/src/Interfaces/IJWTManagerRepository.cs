using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Issues tokens for the three sign-in routes declared here: user credentials, an already-verified
/// user id, and an API client.
/// </summary>
public interface IJWTManagerRepository
{
    /// <summary>
    /// Credential-based sign-in for a user model; the int overload delegates here for non-zero user
    /// ids.
    /// </summary>
    TokenData Authenticate(AuthUserModel user);
    /// <summary>
    /// Build a <see cref="TokenData"/> directly for a trusted, already-authorised
    /// user (post passkey verify or redeem). Callers that pass
    /// <c>userId == 0</c> receive a ServerHelper-level token; non-zero userIds
    /// run <see cref="Authenticate(AuthUserModel)"/> against the corresponding
    /// user record.
    /// </summary>
    TokenData Authenticate(int userId);

    /// <summary>
    /// Build a <see cref="TokenData"/> for a local user who has already been
    /// authenticated by the hardware PIN through the service's
    /// deviceBound path. Bypasses the cloud email+PIN verification but still
    /// resolves the user's role from the local DB so JWT claims (Role, FixtureUser
    /// flag, nav menus) match what the user can actually do. Only intended for
    /// call sites where the underlying local credential has been verified —
    /// the 8870 ServerController.LoginLocal path.
    /// </summary>
    TokenData AuthenticateLocalOnly(int userId);

    /// <summary>
    /// Build a <see cref="TokenData"/> for an API client.
    /// </summary>
    TokenData Authenticate(AuthApiModel api);
}
