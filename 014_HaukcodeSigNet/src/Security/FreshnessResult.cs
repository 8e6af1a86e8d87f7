namespace Haukcode.SigNet.Security;

/// <summary>
/// Classification of a received message's freshness, ahead of authentication.
/// </summary>
public enum FreshnessResult
{
    /// <summary>Fresh on the expected epoch.</summary>
    Fresh = 0,

    /// <summary>First message from this sender.</summary>
    Bootstrap,

    /// <summary>The sender's epoch counter went backwards.</summary>
    EpochRegression,

    /// <summary>The sequence number was not strictly greater than the last accepted one.</summary>
    SequenceReplay,

    /// <summary>The sender is not in the table and the table is full.</summary>
    TableSaturated,
}
