using JalneTec.RalriTia.BusinessObject;

namespace JalneTec.RalriTia.Interfaces;

/// <summary>
/// Client-side decode of the hand-eyeball device-recovery challenge. The single
/// client access to the shared recovery salt is the pinned
/// <c>DeviceRecovery/vendor/dist/recovery-core.cjs</c> bundle; this
/// interface is the thin C# seam over it. Building the challenge and verifying
/// the response need the device PIN.
/// </summary>
public interface IRecoveryManager
{
    /// <summary>
    /// True once the runtime bundle and challenge words loaded. A server that
    /// cannot decode challenges simply never offers recovery.
    /// </summary>
    bool IsAvailable { get; }

    /// <summary>Registered device serial (for the reference number).</summary>
    string? DeviceSerial { get; }

    /// <summary>
    /// Generate the challenge from a fresh nonce and the device PIN. Returns
    /// null when unavailable or no PIN is set.
    /// </summary>
    /// <remarks>
    /// The PIN goes through to the bundle but is never returned or stored;
    /// callers must not log the challenge.
    /// </remarks>
    Task<string?> GetOrCreateChallenge();

    /// <summary>
    /// Verify Rallara's response and apply the new PIN locally on success. The
    /// response PIN is never sent to the cloud or telemetry. The challenge nonce
    /// is kept, so a corrected wrong guess re-verifies against the same
    /// challenge.
    /// </summary>
    Task<PinResetResults> CompleteReset(string responseCode, string newPin);
} // interface IRecoveryManager
