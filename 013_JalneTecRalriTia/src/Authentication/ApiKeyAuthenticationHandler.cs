using System.Security.Claims;
using System.Text.Encodings.Web;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Integration;
using JalneTec.RalriTia.Interfaces;
using Microsoft.AspNetCore.Authentication;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using Microsoft.Extensions.Options;

namespace JalneTec.RalriTia.Authentication;

/// <summary>
/// The "ApiKey" scheme: a raw API key sent as "Authorization: Bearer {key}" on the Integration,
/// MCP and Linked Units paths, checked against the stored Api rows. The principal is named
/// "API{id}" and carries api_id, api_name and the api_type claims the policies of WebStartup
/// require: the key's own type, and LinkedUnit and Satellite for an approved Satellite Unit key.
/// </summary>
public class ApiKeyAuthenticationHandler : AuthenticationHandler<AuthenticationSchemeOptions>
{
    // Paths on which a bearer value that is not a JWT is an API key.
    private static readonly string[] ApiKeyPaths = [IntegrationApi.RoutePrefix, "/mcp", "/api/linkedunits"];

    private readonly IStorageManager storageManager;

    public ApiKeyAuthenticationHandler(IOptionsMonitor<AuthenticationSchemeOptions> options, ILoggerFactory logger, UrlEncoder encoder, IStorageManager storageManager)
        : base(options, logger, encoder)
    {
        this.storageManager = storageManager;
    }

    /// <summary>
    /// True when the request is this scheme's to authenticate: an API-key path whose bearer value
    /// is not a JWT (three dot-separated parts), so the JWT handler must not fail it first.
    /// </summary>
    public static bool ShouldSkipJwtBearer(PathString path, string? authorizationHeader) =>
        ApiKeyPaths.Any(p => path.StartsWithSegments(p, StringComparison.OrdinalIgnoreCase))
        && ReadBearer(authorizationHeader) is { } value
        && value.Split('.').Length != 3;

    protected override async Task<AuthenticateResult> HandleAuthenticateAsync()
    {
        var key = ReadBearer(Request.Headers.Authorization.ToString());
        if (key == null)
        {
            return AuthenticateResult.NoResult();
        }

        var api = await storageManager.TryAuthenticateApi(key);
        // A Satellite Unit key counts only once it has been approved on this Main Unit.
        if (api == null || (api.IsSatelliteUnit && !api.Approved))
        {
            return AuthenticateResult.Fail("Invalid API key");
        }

        await storageManager.RecordApiKeyUse(api.ApiId);

        var claims = new List<Claim>
        {
            new(ClaimTypes.Name, "API" + api.ApiId),
            new("api_id", api.ApiId.ToString()),
            new("api_name", api.Name ?? string.Empty),
            new("api_type", api.Type.ToString()),
        };
        if (api.IsSatelliteUnit)
        {
            claims.Add(new("api_type", ApiTypes.LinkedUnit.ToString()));
            claims.Add(new("api_type", ApiTypes.Satellite.ToString()));
        }

        var principal = new ClaimsPrincipal(new ClaimsIdentity(claims, Scheme.Name));
        return AuthenticateResult.Success(new AuthenticationTicket(principal, Scheme.Name));
    }

    private static string? ReadBearer(string? authorizationHeader)
    {
        const string prefix = "Bearer ";
        if (authorizationHeader == null || !authorizationHeader.StartsWith(prefix, StringComparison.OrdinalIgnoreCase))
        {
            return null;
        }
        var value = authorizationHeader[prefix.Length..].Trim();
        return value.Length == 0 ? null : value;
    }
}
