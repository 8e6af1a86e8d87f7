namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Health of a single output.
/// </summary>
public enum OutputStatuses
{
    /// <summary> Not known </summary>
    Unknown = 0,

    /// <summary> Output is OK </summary>
    Operational,

    /// <summary> When using Art-net, 2 sources is using the same port, priority is set to low</summary>
    Conflict,

    /// <summary> Output is not available but can be configured to operate later when device is available</summary>
    Unavailable,

    /// <summary> Output is not available and may not become available</summary>
    NotOperational,

    /// <summary>
    /// The output conflicts with routed input.
    /// </summary>
    RoutingConflict,
    Duplicate,
    Laps,
    NoInput,
    NotMatched,
    OK = Operational
}
