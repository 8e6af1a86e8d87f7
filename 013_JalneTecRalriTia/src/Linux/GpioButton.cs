using System.Device.Gpio;

namespace JalneTec.RalriTia.Linux;

/// <summary>
/// A button whose input can also be read directly, so that an edge the debounced events missed
/// can be put right by <see cref="Resync"/>. Press, release and debounce come from the IoT
/// bindings' button.
/// </summary>
public abstract class ButtonBase : Iot.Device.Button.ButtonBase
{
    protected ButtonBase(TimeSpan debounceTime)
        : base(TimeSpan.FromMilliseconds(1500), TimeSpan.FromMilliseconds(2000), debounceTime)
    {
    }

    /// <summary>Whether the input reads pressed right now, without debounce.</summary>
    public abstract bool IsPhysicallyPressed { get; }

    /// <summary>Raised when <see cref="Resync"/> corrected the state; the argument is the new state.</summary>
    public event EventHandler<bool>? StateResynced;

    /// <summary>
    /// Reads the input and, where it differs from <see cref="Iot.Device.Button.ButtonBase.IsPressed"/>,
    /// raises the missed ButtonDown or ButtonUp.
    /// </summary>
    public void Resync()
    {
        bool pressed = IsPhysicallyPressed;
        if (pressed == IsPressed)
            return;

        if (pressed)
            HandleButtonPressed();
        else
            HandleButtonReleased();

        if (pressed == IsPressed)
            StateResynced?.Invoke(this, pressed);
    }
}

/// <summary>
/// A button or digital input on a GPIO pin. With activeLow the input counts as pressed while the
/// pin reads low, otherwise while it reads high.
/// </summary>
public class GpioButton : ButtonBase
{
    private readonly GpioController gpio;
    private readonly int pin;
    private readonly bool activeLow;

    public GpioButton(int pin, GpioController gpio, bool activeLow, PinMode mode, TimeSpan debounceTime)
        : base(debounceTime)
    {
        this.pin = pin;
        this.gpio = gpio;
        this.activeLow = activeLow;

        gpio.OpenPin(pin, mode);
        gpio.RegisterCallbackForPinValueChangedEvent(pin, PinEventTypes.Falling | PinEventTypes.Rising, PinStateChanged);
    }

    public override bool IsPhysicallyPressed => (gpio.Read(pin) == PinValue.Low) == activeLow;

    private void PinStateChanged(object sender, PinValueChangedEventArgs e)
    {
        if ((e.ChangeType == PinEventTypes.Falling) == activeLow)
            HandleButtonPressed();
        else
            HandleButtonReleased();
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && gpio.IsPinOpen(pin))
        {
            gpio.UnregisterCallbackForPinValueChangedEvent(pin, PinStateChanged);
            gpio.ClosePin(pin);
        }

        base.Dispose(disposing);
    }
}
