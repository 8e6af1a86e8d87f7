using System.Security.Claims;
using Microsoft.AspNetCore.Http;

namespace JalneTec.RalriTia.Authorization;

/// <summary>
/// Local-only sessions: signed in by a user on this unit itself. Such a session is only admitted on
/// a Satellite Unit and is confined to device pages and device APIs, regardless of the signed-in
/// user's permissions (<see cref="PermissionAuthorizationFilter"/>).
/// </summary>
public static class LocalSession
{
    /// <summary>The claim a browser session is tagged with when it was created by a local sign-in.</summary>
    public const string ClaimType = "local_only";

    /// <summary>Why local sign-in is unavailable for a unit still on its factory-default admin PIN.</summary>
    public const string DisabledForDefaultPinText =
        "Local sign-in is disabled because this unit's admin PIN is the factory default. " +
        "Set this unit's own admin PIN under Users, or use Forgot PIN, then sign in locally.";

    // What a local-only session is confined to.
    private static readonly string[] AllowedPathPrefixes =
    [
        "/api/website/settings",
        "/api/website/main-info",
        "/api/website/dashboard-info",
        "/api/website/login",
        "/api/website/logoff",
        "/api/website/keepalive",
        "/api/website/recorder",
        "/api/website/linkedunits/",
        "/api/website/network/",
        "/api/website/audit/",
        "/api/website/releases",
        "/api/website/log/",
        "/api/website/info/",
        "/api/website/blink",
        "/api/website/restart",
        "/api/website/reboot",
        "/api/website/screenshot",
        "/api/website/factoryreset",
        "/api/website/reinitports",
        "/api/website/cleanupfiles",
        "/api/website/internetpassthrough/",
        "/api/website/vncpassword",
        "/api/website/configissues",
        "/api/website/support/", // diagnostic bundle download
        "/api/vnc/",
        "/api/deviceui/",
        "/api/config/",
        "/api/info/",
        "/api/signalr",
    ];

    /// <summary>Whether this principal carries the <see cref="ClaimType"/> claim.</summary>
    public static bool IsLocalOnly(this ClaimsPrincipal principal) =>
        principal.HasClaim(c => c.Type == ClaimType);

    /// <summary>
    /// Whether a local-only session is allowed to reach <paramref name="path"/>: device pages and
    /// device APIs only. Anything not matching one of the allowed prefixes returns false.
    /// </summary>
    public static bool IsAllowedPath(PathString path) =>
        AllowedPathPrefixes.Any(p => path.StartsWithSegments(p.TrimEnd('/'), StringComparison.OrdinalIgnoreCase));
}
