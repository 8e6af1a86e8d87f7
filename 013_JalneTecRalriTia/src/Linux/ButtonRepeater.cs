using Iot.Device.Gpio;
using System.Device.Gpio;

namespace JalneTec.RalriTia.Linux;

/// <summary>
/// Short press fires Triggered once on release. Holding longer than initialDelay fires at once,
/// then every repeatInterval until release, Dispose or the pin reads released.
/// </summary>
public class ButtonRepeater : IDisposable
{
    private readonly ButtonBase button;
    private readonly TimeSpan initialDelay;
    private readonly TimeSpan repeatInterval;
    private CancellationTokenSource? cts;
    private bool isRepeating;

    public event EventHandler? Triggered;

    public ButtonRepeater(ButtonBase button, TimeSpan initialDelay, TimeSpan repeatInterval)
    {
        this.button = button ?? throw new ArgumentNullException(nameof(button));
        this.initialDelay = initialDelay;
        this.repeatInterval = repeatInterval;

        this.button.ButtonDown += ButtonDownHandler;
        this.button.ButtonUp += ButtonUpHandler;
    }


    private void ButtonDownHandler(object? sender, EventArgs e)
    {
        // Cancel any ongoing Repeat Loop
        cts?.Cancel();
        // Each press gets its own token, so a loop started by an earlier press ends when that
        // press's source is cancelled.
        cts = new CancellationTokenSource();
        isRepeating = false;
        StartRepeatAsync(cts.Token);
    }

    private void ButtonUpHandler(object? sender, EventArgs e)
    {
        // Abort repeating as soon as the button is released
        cts?.Cancel();
        cts = null;

        if (!isRepeating)
        {
            // Normal Click
            Triggered?.Invoke(button, EventArgs.Empty);
        }

        // Reset
        isRepeating = false;
    }

    private async Task StartRepeatAsync(CancellationToken token)
    {
        try
        {
            await Task.Delay(initialDelay, token);
            if (token.IsCancellationRequested) return;

            // Once set, the release handler skips the click, so a held press does not end with one
            // extra trigger.
            isRepeating = true; // From here on, it's a repeat

            while (!token.IsCancellationRequested)
            {
                // Safety Check via Hardwareabfrage
                if (button.IsPhysicallyPressed == false)
                {
                    // Hardware sagt: Taste ist NICHT gedrückt, aber wir haben einen Event - STOP
                    // Requesting a Sync Impulse
                    button.Resync();
                    // The loop also ends here when no ButtonUp arrived but the pin no longer reads
                    // pressed.
                    break;
                }

                Triggered?.Invoke(button, EventArgs.Empty);
                await Task.Delay(repeatInterval, token);
            }
        }
        catch (TaskCanceledException)
        {
            // Normal, wenn abgebrochen wird
        }
    }

    /// <summary>
    /// Stops any running repeat and detaches from the button. The button itself is not disposed.
    /// </summary>
    public void Dispose()
    {
        cts?.Cancel();
        cts = null;

        button.ButtonDown -= ButtonDownHandler;
        button.ButtonUp -= ButtonUpHandler;
    }
}
