using Iot.Device.RotaryEncoder;
using System.Device.Gpio;
using System.Diagnostics;

namespace JalneTec.RalriTia.Linux;

/// <summary>
/// Decodes quadrature from edges on both pins, holding the 2-bit state A&lt;&lt;1|B between
/// interrupts.
/// </summary>
public class RotaryEncoderMcp : IRotaryEncoder, IDisposable
{
    private readonly bool disposeController = true;
    private readonly GpioController controller;

    private readonly int pinA;
    private readonly int pinB;

    // Debounce Timers für beide Pins
    private readonly Stopwatch debouncerA = Stopwatch.StartNew();
    private readonly Stopwatch debouncerB = Stopwatch.StartNew();

    // MCP2317: Speichert den letzten Zustand der Graycode
    private int lastEncoded;
    private uint debounceMillisec;

    public event EventHandler<RotaryEncoderEventArgs>? PulseCountChanged;

    public long PulseCount { get; set; }

    private long interruptCount;
    public long InterruptCount
    {
        get { return interruptCount; }
    }

    public TimeSpan Debounce
    {
        get
        {
            return debounceMillisec == 0 ? TimeSpan.Zero : TimeSpan.FromMilliseconds(debounceMillisec);
        }
        set
        {
            debounceMillisec = (uint)value.TotalMilliseconds;
        }
    }

    /// <summary>
    /// Initializes a rotary encoder using two pins for an A and B terminal.
    /// </summary>
    /// <param name="pinA">Pin number that the A terminal is connected to.</param>
    /// <param name="pinB">Pin number that the B terminal is connected to.</param>
    /// <param name="controller">The controller for the pins</param>
    /// <param name="shouldDispose">True to dispose the GpioController</param>
    public RotaryEncoderMcp(int pinA, int pinB, GpioController? controller = null, bool shouldDispose = true)
    {
        this.pinA = pinA;
        this.pinB = pinB;
        disposeController = controller == null | shouldDispose;
        this.controller = controller ?? new GpioController();
        debounceMillisec = 5;

        this.controller.OpenPin(this.pinA, PinMode.InputPullUp);
        this.controller.OpenPin(this.pinB, PinMode.InputPullUp);

        // Initialen Zustand lesen (encoded = A << 1 | B)
        int encoderA = (this.controller.Read(this.pinA) == PinValue.High ? 1 : 0);
        int encoderB = (this.controller.Read(this.pinB) == PinValue.High ? 1 : 0);
        // Seeds the state so the first edge is compared with the real resting position.
        lastEncoded = (encoderA << 1) | encoderB;

        this.controller.RegisterCallbackForPinValueChangedEvent(this.pinA, PinEventTypes.Rising | PinEventTypes.Falling, InterruptHandler);
        this.controller.RegisterCallbackForPinValueChangedEvent(this.pinB, PinEventTypes.Rising | PinEventTypes.Falling, InterruptHandler);
    }

    protected virtual void OnPulse(bool blnUp, int milliSecondsSinceLastPulse)
    {
        PulseCount += blnUp ? 1 : -1;
        PulseCountChanged?.Invoke(this, new RotaryEncoderEventArgs(PulseCount));
    }

    private void InterruptHandler(object sender, PinValueChangedEventArgs args)
    {
        interruptCount++;
        int changedPin = args.PinNumber;
        bool goesHigh = args.ChangeType == PinEventTypes.Rising;

        if (changedPin != pinA && changedPin != pinB) return;

        // Aktuellen Zustand aus dem letzten Mal übernehmen
        int currentA = (lastEncoded >> 1) & 0x01;
        int currentB = lastEncoded & 0x01;

        // Wert des neuen Pins berechnen
        int newA = currentA;
        int newB = currentB;
        int milisecSinceLast = 0;

        // DEBOUNCE LOGIK
        if (changedPin == pinA)
        {
            newA = goesHigh ? 1 : 0;
            milisecSinceLast = (int)debouncerA.ElapsedMilliseconds;
            // Per-pin debounce. A rejected edge returns before the restart and before lastEncoded
            // is updated, so the timer always measures from the last accepted edge on that pin.
            if (debounceMillisec > 0 && milisecSinceLast < debounceMillisec) return;
            debouncerA.Restart();
        }
        else if (changedPin == pinB)
        {
            newB = goesHigh ? 1 : 0;
            milisecSinceLast = (int)debouncerB.ElapsedMilliseconds;
            if (debounceMillisec > 0 && milisecSinceLast < debounceMillisec) return;
            debouncerB.Restart();
        }

        // Neuen Gray-Code Zustand (A B) berechnen
        int encoded = (newA << 1) | newB;

        // MCP2317 Methode: State Machine
        // Matrix für Vorwärtsrichtung (im Uhrzeigersinn): 00 -> 01 -> 11 -> 10
        int sum = (lastEncoded << 2) | encoded;

        if (sum == 0b1000 || sum == 0b0111) // Vorwärts ( +1 )
        {
            OnPulse(true, milisecSinceLast);
        }
        else if (sum == 0b0100 || sum == 0b1011) // Rückwärts ( -1 )
        {
            OnPulse(false, milisecSinceLast);
        }

        // Zustand für den nächsten Durchlauf speichern
        lastEncoded = encoded;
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
