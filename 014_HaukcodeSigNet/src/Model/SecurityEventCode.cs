namespace Haukcode.SigNet.Model;

/// <summary>
/// The kinds of SecurityEvent report Sig-Net defines.
/// </summary>
public enum SecurityEventCode : ushort
{
    /// <summary>Authentication failure: HMAC verification failed.</summary>
    HmacFailure = 1,

    /// <summary>Replay detected.</summary>
    ReplayDetected = 2,

    /// <summary>Denial-of-service: rate limiting active.</summary>
    DosRateLimiting = 3,

    /// <summary>Unauthorised onboarding.</summary>
    UnauthorisedOnboarding = 4,

    /// <summary>Sender table saturated.</summary>
    SenderTableSaturated = 5,

    /// <summary>Epoch counter regression.</summary>
    EpochRegression = 6,

    /// <summary>Sequence violation.</summary>
    SequenceViolation = 7,

    /// <summary>Failed offboard.</summary>
    FailedOffboard = 8,
}
