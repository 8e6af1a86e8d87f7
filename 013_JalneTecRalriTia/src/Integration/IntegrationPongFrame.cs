/*
 * Carries no data beyond its fixed "pong" Type.
 */
namespace JalneTec.RalriTia.Integration;

public sealed record IntegrationPongFrame
{
    public string Type => "pong";
}
