namespace JalneTec.RalriTia;

/// <summary>
/// Outcome of an offline PIN reset. InvalidResponse, ChallengeExpired and Unavailable are the names
/// the web API uses for BadResponse, BadChallenge and NotAvailable.
/// </summary>
public enum PinResetResults
{
    Success,
    BadResponse,
    BadChallenge,
    NotAvailable,
    Failure,
    InvalidResponse = BadResponse,
    ChallengeExpired = BadChallenge,
    Unavailable = NotAvailable,
}
