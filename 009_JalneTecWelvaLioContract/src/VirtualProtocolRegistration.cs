namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// What an outside agent uses to register a virtual-protocol output.
/// </summary>
public sealed class VirtualProtocolRegistration
{
    /// <summary>
    /// Canonical string id the engine keys this protocol on.
    /// </summary>
    public required string ProtocolId { get; init; }

    /// <summary>
    /// Unique name used to register the port type. Engine-internal.
    /// </summary>
    public required string PortTypeName { get; init; }

    /// <summary>
    /// Operator-facing label shown in the port UI.
    /// </summary>
    public string? DisplayName { get; init; }

    /// <summary>
    /// Engine rate-limits per-output sends so each virtual output is invoked at most this often.
    /// Defaults to 20.
    /// </summary>
    public int MaxCallsPerSecond { get; init; } = 20;

    /// <summary>
    /// When non-null, the interval of a periodic background refresh.
    /// </summary>
    public TimeSpan? RefreshInterval { get; init; }

    /// <summary>
    /// Required: given a port config, returns the number of channels the output expects.
    /// </summary>
    public required Func<StreamPortOutput, int> GetChannelCount { get; init; }

    /// <summary>
    /// Factory for the output of a given port config. Implementors can
    /// return null to opt out of output for a given config.
    /// </summary>
    public required Func<StreamPortOutput, IVirtualProtocolOutput?> CreateOutput { get; init; }
}
