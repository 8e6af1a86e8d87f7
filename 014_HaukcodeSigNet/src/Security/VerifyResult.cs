namespace Haukcode.SigNet.Security;

/// <summary>
/// The outcome of verifying a received Sig-Net packet.
/// </summary>
public enum VerifyResult
{
    /// <summary>Authenticated and fresh: deliver the payload.</summary>
    Accepted = 0,

    /// <summary>Did not parse.</summary>
    Malformed,

    /// <summary>The security mode is not supported.</summary>
    UnsupportedSecurityMode,

    /// <summary>A beacon.</summary>
    Beacon,

    /// <summary>Open (unauthenticated) mode was rejected.</summary>
    OpenModeRejected,

    /// <summary>Not addressed to the Sig-Net resource space.</summary>
    NotSigNet,

    /// <summary>Unrecognised URI version.</summary>
    UnsupportedVersion,

    /// <summary>Wrong scope.</summary>
    WrongScope,

    /// <summary>Addressed to a different device.</summary>
    NotForThisDevice,

    /// <summary>No key for the sender's role.</summary>
    NoKey,

    /// <summary>Sender epoch counter went backwards.</summary>
    EpochRegression,

    /// <summary>Sequence number not strictly greater.</summary>
    SequenceReplay,

    /// <summary>Sender table full.</summary>
    TableSaturated,

    /// <summary>HMAC comparison failed.</summary>
    HmacFailure,

    /// <summary>The payload was malformed.</summary>
    MalformedPayload,

    /// <summary>Rejected by a configuration lockout.</summary>
    ConfigurationLockout,
}
