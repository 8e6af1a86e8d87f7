namespace JalneTec.RalriTia.Models;

/// <summary>A signed session token and the moment (UTC) it expires.</summary>
public class TokenData
{
    public string Token { get; set; }
    public DateTime TokenExpires { get; set; }
}
