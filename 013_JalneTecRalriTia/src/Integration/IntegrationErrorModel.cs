/*
 * Holds only a required Error message, without the Type or Code of IntegrationErrorFrame.
 */
namespace JalneTec.RalriTia.Integration;

public sealed record IntegrationErrorModel
{
    public required string Error { get; init; }
}
