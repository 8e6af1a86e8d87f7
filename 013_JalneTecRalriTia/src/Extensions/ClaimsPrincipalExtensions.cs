using System;
using System.Security.Claims;

namespace JalneTec.RalriTia.Extensions;

public static class ClaimsPrincipalExtensions
{
    /// <summary>
    /// Checks whether the <c>iat</c> (issued at) claim of <paramref name="principal"/> is
    /// equal to or later than <paramref name="credentialsChanged"/>. Tokens issued before
    /// the most recent credential change are considered stale and must not be accepted.
    /// Returns <c>true</c> (valid) when <paramref name="credentialsChanged"/> is null, and
    /// <c>false</c> when the claim is missing or unparseable.
    /// </summary>
    public static bool HasValidCredentialTimestamp(
        this ClaimsPrincipal principal,
        System.DateTimeOffset? credentialsChanged)
    {
        // No recorded credential change means any token is still fresh.
        if (!credentialsChanged.HasValue)
            return true;

        string iatStr = principal.FindFirst("iat")?.Value;
        if (string.IsNullOrEmpty(iatStr) || !long.TryParse(iatStr, out long iatUnix))
            return false;

        // iat is compared in whole Unix seconds, so a token issued in the same second as the
        // change still passes.
        return iatUnix >= credentialsChanged.Value.ToUnixTimeSeconds();
    }
}
