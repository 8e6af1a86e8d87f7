using System.Security.Claims;
using JalneTec.RalriTia.Authorization;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using JalneTec.RalriTia.WebModel;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace JalneTec.RalriTia.Authentication;

/// <summary>
/// Issues the signed session tokens that the "Bearer" scheme (<see cref="ConfigureJwtBearerOptions"/>)
/// accepts: HMAC-SHA256 over the host's JwtKey, named "USR{id}" for users and "API{id}" for API
/// clients. The token carries no permissions; PermissionAuthorizationFilter reads them from the
/// live user record on every request.
/// </summary>
public class JWTManagerRepository : IJWTManagerRepository
{
    /// <summary>How long a token lasts; the web client rolls it through keepalive.</summary>
    public static readonly TimeSpan TokenLifetime = TimeSpan.FromHours(12);

    private readonly IConfigManager configManager;
    private readonly JsonWebTokenHandler handler = new();

    public JWTManagerRepository(IConfigManager configManager)
    {
        this.configManager = configManager;
    }

    public TokenData Authenticate(AuthUserModel user) => Issue("USR" + user.UserId);

    public TokenData Authenticate(int userId) => Authenticate(new AuthUserModel { UserId = userId });

    public TokenData AuthenticateLocalOnly(int userId) =>
        Issue("USR" + userId, new Claim(LocalSession.ClaimType, "true"));

    public TokenData Authenticate(AuthApiModel api) =>
        Issue("API" + api.ApiId, new Claim("api_id", api.ApiId.ToString()), new Claim("api_name", api.Name ?? string.Empty));

    private TokenData Issue(string name, params Claim[] extraClaims)
    {
        var now = DateTime.UtcNow;
        var expires = now.Add(TokenLifetime);
        var identity = new ClaimsIdentity([new Claim(ClaimTypes.Name, name), .. extraClaims]);
        var key = new SymmetricSecurityKey(Convert.FromBase64String(configManager.CurrentHostConfig!.JwtKey!));
        var token = handler.CreateToken(new SecurityTokenDescriptor
        {
            Subject = identity,
            IssuedAt = now,
            NotBefore = now,
            Expires = expires,
            Issuer = "DMX Core",
            Audience = "DMX Core 100",
            SigningCredentials = new SigningCredentials(key, SecurityAlgorithms.HmacSha256),
        });
        return new TokenData { Token = token, TokenExpires = expires };
    }
}
