/*
 * Handshake frame typed "hello"; the four identity strings are required, while ProtocolVersion is
 * optional and is zero when not initialized.
 */
namespace JalneTec.RalriTia.Integration;

public sealed record IntegrationHelloFrame
{
    public string Type => "hello";
    public int ProtocolVersion { get; init; }
    public required string Serial { get; init; }
    public required string ProductName { get; init; }
    public required string DeviceName { get; init; }
    public required string SoftwareVersion { get; init; }
}
