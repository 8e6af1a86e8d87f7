using System;
using System.Device.Gpio;
using System.Reactive.Linq;
using System.Reactive.Subjects;
using JalneTec.RalriTia.BusinessObject.Interfaces;
using JalneTec.RalriTia.Linux;
using Microsoft.Extensions.Logging;

namespace JalneTec.RalriTia;

/// <summary>
/// The Waveshare Industrial Raspberry Pi CM5-ETH-RS485: one relay, one digital input, and a USER0 led.
///
/// The digital I/O pins and their logic levels:
///   IN1    GPIO24  read with a pull-up and a 20 ms debounce
///   RELAY  GPIO25  high energizes the relay, low releases it  opened low, so the relay starts released
///   USER0  GPIO20  the LED is active low: low switches it on, high switches it off  opened high, so it starts unlit
///
/// Opened output pins get their safe level on open, and are written to it on close, so the relay is
/// de-energized once the board is disposed.  A pin that cannot be opened is logged and left unused.
/// </summary>
public sealed class WaveshareCm5EthRs485Board : IBoardDigitalIo, IDisposable
{
    /// <summary>IN1, read with a pull-up.</summary>
    const int Input1Pin = 24;

    /// <summary>Relay coil: high energizes it, low releases it (and starts there).</summary>
    const int RelayPin = 25;

    /// <summary>The user0 led, active low.</summary>
    const int User0LedPin = 20;

    /// <summary>
    /// Shorter than a contact bounce is allowed through as a change; longer holds delay every
    /// reported IN1 edge by this much.
    /// </summary>
    static readonly TimeSpan InputDebounce = TimeSpan.FromMilliseconds(20);

    readonly GpioController gpio;              // not owned, so never disposed here
    readonly ILogger log;

    readonly GpioButton? input1;               // IN1 with its debounce; null if the pin could not be opened

    /// <summary>
    /// Written only in the constructor and under pinLock afterwards; ledOn starts false to match
    /// the pin opened high, so the first SetIdentifyLed(false) writes nothing.
    /// </summary>
    bool relayOpen, ledOpen, ledOn;            // pins successfully opened (so they are re-driven safe on dispose), and the led's last level
    bool disposed;

    readonly Subject<(int port, bool value)> inputChanged = new();

    /// <summary>
    /// Dispose takes this lock before setting disposed, so a relay or led write cannot land after
    /// the pins are driven safe and closed.
    /// </summary>
    readonly object pinLock = new();           // guards every pin write and the disposed flag

    public WaveshareCm5EthRs485Board(GpioController gpio, ILogger log)
    {
        this.gpio = gpio;
        this.log = log;

        // Relay first, since it must start de-energized.  Opened low rather than left floating.
        try
        {
            // Passing the initial value to OpenPin sets the level as the pin becomes an output, so
            // the coil never sees a floating or high moment.
            gpio.OpenPin(RelayPin, PinMode.Output, PinValue.Low);
            relayOpen = true;
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Failed to open the relay pin GPIO{Pin}: {Message}", RelayPin, ex.Message);
        }

        // The led lights on low, so an opened pin leaves it unlit until the device asks for the identify treatment.
        try
        {
            gpio.OpenPin(User0LedPin, PinMode.Output, PinValue.High);
            ledOpen = true;
        }
        catch (Exception ex)
        {
            log.LogWarning(ex, "Failed to open the USER0 LED pin GPIO{Pin}: {Message}", User0LedPin, ex.Message);
        }

        // IN1, pulled up so a released input reads high rather than floating.
        try
        {
            // activeLow true with a pull-up means IsPressed is true only while the pin is pulled low,
            // so a released, unconnected input reads inactive.
            input1 = new GpioButton(Input1Pin, gpio, activeLow: true, PinMode.InputPullUp, InputDebounce);
            input1.ButtonDown += (s, e) => OnInput1Changed(true);
            input1.ButtonUp += (s, e) => OnInput1Changed(false);
            input1.StateResynced += (s, active) => log.LogDebug("IN1 state corrected from a pin read, now {State}", active ? "active" : "inactive");

            // Pick up the level the input is already in.
            input1.Resync();
        }
        catch (Exception ex)
        {
            log.LogError(ex, "Failed to open the IN1 pin GPIO{Pin}: {Message}", Input1Pin, ex.Message);
        }

        log.LogInformation("Waveshare CM5-ETH-RS485 board I/O: IN1 on GPIO{InputPin} ({InputState}), relay on GPIO{RelayPin}",
            Input1Pin, input1 == null ? "unavailable" : "ready", RelayPin);
    }

    public int DigitalInputCount => 1;

    public int DigitalOutputCount => 1;

    /// <summary>
    /// Any port other than 1, or an input that failed to open, reads as false rather than throwing.
    /// </summary>
    public bool GetDigitalInput(int port)
        => port == 1 && input1 != null && input1.IsPressed;

    public IObservable<(int Port, bool Value)> DigitalInputChanged => inputChanged.AsObservable();

    public void SetDigitalOutput(int port, bool value)
    {
        // Ports are 1-based; 0 and anything above DigitalOutputCount are ignored silently.
        if (port != 1)
            return;

        lock (pinLock)
        {
            if (!relayOpen || disposed)
                return;

            try
            {
                gpio.Write(RelayPin, value ? PinValue.High : PinValue.Low);
            }
            catch (Exception ex)
            {
                log.LogError(ex, "Failed to drive the relay: {Message}", ex.Message);
                // Skips the success debug log below, so "energized" is only logged for writes that
                // did not throw.
                return;
            }
        }

        // Logged outside the lock so logging cannot hold up a concurrent Dispose.
        log.LogDebug("Relay {State}", value ? "energized" : "released");
    }

    public void SetIdentifyLed(bool on)
    {
        lock (pinLock)
        {
            // Active low and defaulted unlit: suppressed entirely when the pin did not open, when the board is being
            // torn down, and when the led is already where it should be.
            if (!ledOpen || disposed || ledOn == on)
                return;

            try
            {
                gpio.Write(User0LedPin, on ? PinValue.Low : PinValue.High);
                // Updated only after a successful write, so a failed write is retried on the next
                // call with the same value.
                ledOn = on;
            }
            catch (Exception ex)
            {
                log.LogDebug(ex, "Failed to drive the USER0 LED: {Message}", ex.Message);
            }
        }
    }

    public void Dispose()
    {
        lock (pinLock)
        {
            if (disposed)
                return;

            disposed = true;

            // Relay released before the pins are handed back, so the coil is off once the
            // service using this board has stopped.  User0LedPin's value is the off level, active low as it is.
            TryClose(RelayPin, relayOpen, PinValue.Low);
            TryClose(User0LedPin, ledOpen, PinValue.High);
        }

        // The gpio controller is not owned by this class and so is not closed here.
        input1?.Dispose();

        inputChanged.OnCompleted();
        inputChanged.Dispose();
    }

    void OnInput1Changed(bool active)
    {
        log.LogDebug("IN1 {State}", active ? "active" : "inactive");
        // Runs on GpioButton's callback thread, so subscribers must not assume a particular
        // thread.
        inputChanged.OnNext((1, active));
    }

    void TryClose(int pin, bool isOpen, PinValue finalValue)
    {
        if (!isOpen)
            return;

        try
        {
            // Written before ClosePin because closing hands the pin back without guaranteeing its
            // level; a write failure also skips the close.
            gpio.Write(pin, finalValue);
            gpio.ClosePin(pin);
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Failed to release GPIO{Pin}: {Message}", pin, ex.Message);
        }
    }
}
