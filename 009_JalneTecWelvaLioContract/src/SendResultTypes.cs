/*
 * The outcome returned by SendDmx; NoOutputsMapped and Skipped alias NotMapped and
 * NotSentOptimized.
 */
namespace JalneTec.WelvaLio.Contract;

public enum SendResultTypes
{
    Unknown = 0,

    Sent,

    NotMapped,

    NotSentOptimized,
    DidNotSend,
    NoOutputsMapped = NotMapped,
    Skipped = NotSentOptimized
}
