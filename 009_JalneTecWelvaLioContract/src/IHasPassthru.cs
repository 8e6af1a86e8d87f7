namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Serial passthru control for endpoints with two serial ports.
/// </summary>
public interface IHasPassthru
{
    /// <summary>
    /// Indication that this streaming endpoint supports passthru
    /// </summary>
    bool SupportsPassthru { get; }

    /// <summary>
    /// Get/set the serial passthru direction
    /// </summary>
    SerialPassthruFunctions SerialPassthruFunction { get; set; }

    /// <summary>
    /// Indication whether the serial input stream is receiving a signal
    /// </summary>
    bool ReceivingSignal { get; }
}
