using Iot.Device.RotaryEncoder;

namespace JalneTec.RalriTia.Linux;

/// <summary>
/// A quadrature rotary encoder on two GPIO pins, read either directly or through an MCP expander.
/// </summary>
public interface IRotaryEncoder
{
    event EventHandler<RotaryEncoderEventArgs>? PulseCountChanged;

    long PulseCount { get; set; }
    long InterruptCount { get; }
    TimeSpan Debounce { get; set; }
}
