namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Drives a digital output on a streaming endpoint; the value is a bool, so only on or off can be
/// set.
/// </summary>
public interface IHasDigitalOutput
{
    /// <summary>
    /// Set digital output for the streaming endpoint
    /// </summary>
    /// <param name="port">Port index</param>
    /// <param name="value">Value to set (0 or 1)</param>
    void SetDigitalOutput(byte port, bool value);
}
