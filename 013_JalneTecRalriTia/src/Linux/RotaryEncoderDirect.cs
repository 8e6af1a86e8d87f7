using Iot.Device.Gpio;
using Iot.Device.RotaryEncoder;
using System.Device.Gpio;
using System.Diagnostics;

namespace JalneTec.RalriTia.Linux;

/// <summary>
/// Describes Rotary Encoders connected directly to the Pi
/// </summary>
public class RotaryEncoderDirect : IRotaryEncoder, IDisposable
{
    private readonly bool disposeController = true;
    private readonly GpioController controller;
    /// <summary>
    /// Measures the time between pulses for the debounce filter
    /// </summary>
    private readonly Stopwatch debouncer = new();
    /// <summary>
    /// Measures the time between impulses for the Anti-Turner filter
    /// </summary>
    private readonly Stopwatch antiTurner = new();

    private int pinA;
    private int pinB;

    private bool lastBlnUp; // true for increase, false for decrease

    private uint debounceMillisec;
    private uint antiTurnerMillisec;

    public event EventHandler<RotaryEncoderEventArgs>? PulseCountChanged;

    public long PulseCount { get; set; }

    public TimeSpan Debounce
    {
        get
        {
            return debounceMillisec == 0 ? TimeSpan.Zero : TimeSpan.FromMilliseconds(debounceMillisec);
        }
        set
        {
            // Fractions of a millisecond are dropped, e.g. 2.9 ms becomes 2. Zero turns the filter
            // off.
            debounceMillisec = (uint)value.TotalMilliseconds;
        }
    }

    public TimeSpan AntiTurn
    {
        get
        {
            return antiTurnerMillisec == 0 ? TimeSpan.Zero : TimeSpan.FromMilliseconds(antiTurnerMillisec);
        }
        set
        {
            antiTurnerMillisec = (uint)value.TotalMilliseconds;
        }
    }

    private bool lastPinValueA;
    private long interruptCount;
    public long InterruptCount
    {
        get { return interruptCount; }
    }

    /// <summary>
    /// Initializes a rotary encoder using two pins for an A and B terminal.
    /// </summary>
    /// <param name="pinA">Pin number that the A terminal is connected to.</param>
    /// <param name="pinB">Pin number that the B terminal is connected to.</param>
    /// <param name="controller">The controller for the pins</param>
    /// <param name="shouldDispose">True to dispose the GpioController</param>
    public RotaryEncoderDirect(int pinA, int pinB, GpioController? controller = null, bool shouldDispose = true)
    {
        // Non-short-circuit OR: a controller created here is always disposed, whatever
        // shouldDispose says.
        disposeController = controller == null | shouldDispose;
        this.controller = controller ?? new GpioController();
        debounceMillisec = 5;
        antiTurnerMillisec = 20;

        this.pinA = pinA;
        this.pinB = pinB;
        this.controller.OpenPin(this.pinA, PinMode.InputPullUp);
        this.controller.OpenPin(this.pinB, PinMode.InputPullUp);

        debouncer.Start();
        antiTurner.Start();

        // Seeds A's level so that an edge reporting the resting level is dropped.
        lastPinValueA = (this.controller.Read(this.pinA) != PinValue.Low);

        void PinChanged(object sender, PinValueChangedEventArgs e)
        {
            interruptCount++;

            bool blnHighValue = e.ChangeType == PinEventTypes.Rising;
            // Drops an edge that repeats A's current level, e.g. two Rising events in a row.
            if (blnHighValue == lastPinValueA)
            {
                return;
            }

            lastPinValueA = blnHighValue;

            // An edge counts only after more than debounceMillisec of quiet on A. The timer
            // restarts on every edge, kept or not, so with 5 ms a bounce every 3 ms stays
            // suppressed.
            if ((debounceMillisec == 0) || (debouncer.ElapsedMilliseconds > debounceMillisec))
            {
                bool blnReadValue = (this.controller.Read(this.pinB) != PinValue.Low);
                // A rising while B is high means up, and A rising while B is low means down.
                bool blnUp = blnHighValue == blnReadValue;
                // The same direction always passes. A reversal passes only if more than
                // antiTurnerMillisec (default 20) has passed since the previous debounced edge.
                if (blnUp == lastBlnUp || antiTurnerMillisec == 0 || antiTurner.ElapsedMilliseconds > antiTurnerMillisec)
                {
                    OnPulse(blnUp);
                    lastBlnUp = blnUp;
                }
                antiTurner.Restart();
            }
            debouncer.Restart();
        }
        // Only A raises interrupts and B is sampled at each A edge, so one full quadrature cycle
        // gives two pulses.
        this.controller.RegisterCallbackForPinValueChangedEvent(this.pinA, PinEventTypes.Rising | PinEventTypes.Falling, PinChanged);
    }

    protected virtual void OnPulse(bool blnUp)
    {
        PulseCount += blnUp ? 1 : -1;
        PulseCountChanged?.Invoke(this, new RotaryEncoderEventArgs(PulseCount));
    }

    public void Dispose()
    {
        controller?.ClosePin(pinA);
        controller?.ClosePin(pinB);
        if (disposeController)
        {
            controller?.Dispose();
        }
    }
}
