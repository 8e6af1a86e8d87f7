using Haukcode.Reactive.Linq;

namespace JalneTec.WelvaLio.Contract;

/// <summary>
/// Exposes up to four digital inputs as boolean observables that replay their last value.
/// </summary>
public interface IHasDigitalInput
{
    /// <summary>
    /// Sub input observables (last value replayed on subscribe)
    /// </summary>
    IObservableWithValue<bool> DigitalInput1 { get; }

    IObservableWithValue<bool> DigitalInput2 { get; }

    IObservableWithValue<bool> DigitalInput3 { get; }

    IObservableWithValue<bool> DigitalInput4 { get; }

    /// <summary>
    /// Add a digital input trigger for a specific subPort
    /// </summary>
    /// <param name="instance">Trigger instance</param>
    /// <param name="subPort">SubPort to monitor (1, 2, 3, 4, or 0 for aggregate)</param>
    /// <param name="threshold">Threshold value for triggering</param>
    /// <param name="applyCurrentState">Apply the last stored update to the instance.</param>
    void AddTriggerDigitalInput(ITriggerInstance instance, int subPort, byte threshold, bool applyCurrentState = false);
}
