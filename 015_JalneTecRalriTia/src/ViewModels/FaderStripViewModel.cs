using CommunityToolkit.Mvvm.ComponentModel;
using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Interfaces;
using JalneTec.RalriTia.Models;
using System.Windows.Input;
using System.Drawing;
using Windows.UI;

namespace JalneTec.RalriTia.ViewModels;

/// <summary>
/// One continuous-value fader (group or control value) for the connected
/// control surface.
///
/// Level is 0..100 and displayed integral. Writes are throttled independently
/// of reads: a position is written at most once every 25 ms and the last one is
/// always sent.
/// </summary>
[Microsoft.UI.Xaml.Data.Bindable]
public class FaderStripViewModel : ObservableObject, IDisposable
{
    private static readonly TimeSpan WriteInterval = TimeSpan.FromMilliseconds(25);
    private static readonly TimeSpan LocalTrust = TimeSpan.FromMilliseconds(300);
    private static readonly TimeSpan StaleHold = TimeSpan.FromSeconds(30);

    private readonly IControlSurfaceManager controlSurfaceManager;
    private readonly Func<Windows.UI.Color?>? chipColor;
    private readonly Func<(string Text, Windows.UI.Color Color)?>? status;

    private readonly object writeLock = new();
    private readonly Timer writeTimer;
    private double? pendingWrite;

    private double level;
    private bool isDragging;
    private Microsoft.UI.Xaml.Visibility mutedVisibility = Microsoft.UI.Xaml.Visibility.Collapsed;

    private DateTime lastWriteUtc = DateTime.MinValue;
    private DateTime lastLocalChangeUtc = DateTime.MinValue;
    private double stripWidth = 100;

    public FaderStripViewModel(
        IControlSurfaceManager controlSurfaceManager,
        ContinuousAction action,
        string header,
        string colorString,
        Func<Windows.UI.Color?>? chipColor = null,
        Func<(string Text, Windows.UI.Color Color)?>? status = null,
        bool hasSound = false)
    {
        this.controlSurfaceManager = controlSurfaceManager;
        this.chipColor = chipColor;
        this.status = status;
        Action = action;
        Header = header;
        SpeakerVisibility = hasSound ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;

        Microsoft.UI.Xaml.Media.SolidColorBrush? colorBrush = null;
        if (!string.IsNullOrEmpty(colorString))
        {
            // An unparsable colour string falls back to the default brushes below instead of
            // failing construction.
            try
            {
                System.Drawing.Color c = ColorTranslator.FromHtml(colorString);
                colorBrush = new Microsoft.UI.Xaml.Media.SolidColorBrush(Windows.UI.Color.FromArgb(c.A, c.R, c.G, c.B));
            }
            catch (Exception) { }
        }

        SliderForeground = colorBrush
            ?? new Microsoft.UI.Xaml.Media.SolidColorBrush(Windows.UI.Color.FromArgb(255, 124, 132, 255));
        SliderBackground = colorBrush != null
            ? MakeLighter(colorBrush, 0.3)
            : new Microsoft.UI.Xaml.Media.SolidColorBrush(Windows.UI.Color.FromArgb(128, 128, 128, 128));

        // Created disarmed; QueueWrite arms it as a one-shot whenever a write is deferred.
        writeTimer = new Timer(_ => FlushPendingWrite(), null, Timeout.Infinite, Timeout.Infinite);
        // Assigned to the field so that constructing the strip sends no write to the console.
        level = ReadLevel();
        RefreshChip();
    }

    public ContinuousAction Action { get; }

    public string Header { get; }

    /// <summary>
    /// Control value code when this fader edits a control value, otherwise
    /// null.
    /// </summary>
    public string? ControlValueCode =>
        Action.Target == ContinuousActionTarget.ControlValueEdit ? Action.TargetCode : null;

    public Microsoft.UI.Xaml.Media.Brush SliderForeground { get; }

    public Microsoft.UI.Xaml.Media.Brush SliderBackground { get; }

    /// <summary>The fader position, 0..100, rounded to an integer.</summary>
    public double Level
    {
        get => level;
        set
        {
            // Clamp and round before the equality check. Sub-percent slider jitter, such as 42.3
            // and then 42.4, becomes the same 42 and sends no write.
            value = Math.Round(Math.Clamp(value, 0, 100));
            if (level == value) return;
            level = value;
            // Stamp the local change so that Refresh leaves this value alone for the trust window.
            lastLocalChangeUtc = DateTime.UtcNow;
            OnPropertyChanged(nameof(Level));
            OnPropertyChanged(nameof(LevelText));
            // The console takes a 0..1 value, so 42% is sent as 0.42.
            QueueWrite(value / 100);
        }
    }

    public string LevelText => $"{level:0}%";

    /// <summary>
    /// True while the user is manipulating this fader.
    /// </summary>
    public bool IsDragging
    {
        get => isDragging;
        set
        {
            if (isDragging == value) return;
            isDragging = value;
            if (value) lastLocalChangeUtc = DateTime.UtcNow;

            OnPropertyChanged(nameof(IsDragging));

            if (value)
            {
                DragStarted?.Invoke(this);
            }
            else
            {
                // Release sends what the throttle held back, so the
                // console always ends on the user's final position.
                FlushPendingWrite();
            }
        }
    }

    /// <summary>Muted indicator for the speaker badge overlay (group strips only).</summary>
    public Microsoft.UI.Xaml.Visibility MutedVisibility
    {
        get => mutedVisibility;
        private set => SetProperty(ref mutedVisibility, value);
    }

    /// <summary>
    /// True while this fader is being dragged and the last local change is
    /// not older than the stale-hold limit.
    /// </summary>
    public bool IsHeld => isDragging && DateTime.UtcNow - lastLocalChangeUtc < StaleHold;

    /// <summary>The status text; empty when there is none.</summary>
    public string StatusText => statusText ?? string.Empty;
    private string? statusText;

    /// <summary>The status text's brush, or null when there is no status.</summary>
    public Microsoft.UI.Xaml.Media.Brush? StatusBrush => statusBrush;
    private Microsoft.UI.Xaml.Media.SolidColorBrush? statusBrush;

    /// <summary>Speaker badge visibility; present exactly when the group has sound devices.</summary>
    public Microsoft.UI.Xaml.Visibility SpeakerVisibility { get; }

    /// <summary>
    /// The colour chip's opacity; 0 when no chip colour source is given.
    /// </summary>
    public double ChipOpacity => chipColor is not null ? 1 : 0;

    public bool HasChip => chipColor != null;
    public Microsoft.UI.Xaml.Media.Brush ChipBrush => chipBrush;
    private Microsoft.UI.Xaml.Media.SolidColorBrush chipBrush;

    public double StripWidth
    {
        get => stripWidth;
        set => SetProperty(ref stripWidth, value);
    }
    public bool IsFocused
    {
        get => isFocused;
        set
        {
            if (SetProperty(ref isFocused, value))
                OnPropertyChanged(nameof(FocusBorderBrush));
        }
    }
    private bool isFocused;
    public Microsoft.UI.Xaml.Media.Brush FocusBorderBrush =>
        isFocused ? SliderForeground : new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Transparent);


    public ICommand? SelectCommand { get; set; }
    public ICommand? ChipCommand { get; set; }
    public ICommand? NameCommand { get; set; }

    /// <summary>Raised when this fader's user manipulation begins (before it writes).</summary>
    public event Action<FaderStripViewModel>? DragStarted;

    /// <summary>
    /// Re-reads the console value, unless the fader is held, was changed
    /// locally just now, or has a write pending.
    /// </summary>
    public void Refresh()
    {
        RefreshChip();

        // A local change wins over console reads for 300 ms so the slider does not jump back
        // before the console reflects the write. While the fader is dragged, reads are skipped
        // entirely, but only for up to 30 s after the last local change.
        if (IsHeld || DateTime.UtcNow - lastLocalChangeUtc < LocalTrust) return;
        // A queued but unsent position would be overwritten by the older console value, so reads
        // wait until it has been flushed.
        lock (writeLock)
            if (pendingWrite != null) return;

        double value = ReadLevel();
        if (value != level)
        {
            // The field is assigned directly rather than through Level, so a value read from the
            // console is never written back to it.
            level = value;
            OnPropertyChanged(nameof(Level));
            OnPropertyChanged(nameof(LevelText));
        }
    }

    /// <summary>
    /// Applies a control-value status push: the status's Muted flag drives
    /// the speaker overlay, then the strip refreshes. Returns true when
    /// the status targets this strip.
    /// </summary>
    public bool OnStatus(ControlValueStatus status)
    {
        // Codes compare case-insensitively. Strips that do not edit a control value never match.
        if (ControlValueCode == null || !string.Equals(ControlValueCode, status.Code, StringComparison.OrdinalIgnoreCase))
            return false;

        // A status without a Muted value leaves the badge unchanged.
        if (status.Muted.HasValue)
            MutedVisibility = status.Muted.Value ? Microsoft.UI.Xaml.Visibility.Visible : Microsoft.UI.Xaml.Visibility.Collapsed;

        Refresh();
        return true;
    }

    public void Dispose()
    {
        // Send any throttled position before the timer is disposed, because once it is disposed
        // that position would be lost.
        FlushPendingWrite(); // never strand the console on an intermediate position
        writeTimer.Dispose();
    }

    private void RefreshChip()
    {
        RefreshStatus();

        // A null colour keeps the previous chip brush rather than clearing it.
        if (chipColor?.Invoke() is not Windows.UI.Color color) return;
        // Reuse the brush when the colour is unchanged, so no property change is raised.
        if (chipBrush != null && chipBrush.Color == color) return;
        chipBrush = new Microsoft.UI.Xaml.Media.SolidColorBrush(color);
        OnPropertyChanged(nameof(ChipBrush));
    }

    private void RefreshStatus()
    {
        if (status == null) return;

        var current = status();
        // Nothing changes when both the text and the colour match. A null status matches only when
        // the stored text is also null.
        if (current?.Text == statusText && (current == null || statusBrush?.Color == current.Value.Color)) return;

        statusText = current?.Text;
        statusBrush = current.HasValue ? new Microsoft.UI.Xaml.Media.SolidColorBrush(current.Value.Color) : null;
        OnPropertyChanged(nameof(StatusText));
        OnPropertyChanged(nameof(StatusBrush));
    }

    private double ReadLevel()
    {
        // The console reports 0..1, which is scaled to 0..100 and rounded, so 0.424 becomes 42.
        return Math.Round(controlSurfaceManager.ReadContinuousTargetNormalized(Action) * 100);
    }

    // Throttle leading+trailing: a drag streams a write at most every 25 ms
    // and the last position is always sent.
    private void QueueWrite(double normalized)
    {
        lock (writeLock)
        {
            TimeSpan elapsedSinceWrite = DateTime.UtcNow - lastWriteUtc;
            // Write at once only when the interval has passed and nothing is queued. If a write is
            // already queued, a direct write here could be overtaken by the older queued value
            // when the timer fires.
            if (elapsedSinceWrite >= WriteInterval && pendingWrite == null)
            {
                Write(normalized);
                return;
            }

            bool waiting = pendingWrite != null;
            pendingWrite = normalized; // the last position always wins
            // Arm the timer only for the first queued value. Later moves just replace
            // pendingWrite, so the timer fires at the end of the original wait instead of being
            // pushed back on every move.
            if (!waiting)
            {
                // The delay is what remains of the 25 ms window. For example, 10 ms after the last
                // write the timer fires in 15 ms, and after a full 25 ms it fires immediately.
                writeTimer.Change(
                    elapsedSinceWrite >= WriteInterval ? TimeSpan.Zero : WriteInterval - elapsedSinceWrite,
                    Timeout.InfiniteTimeSpan);
            }
        }
    }

    private void FlushPendingWrite()
    {
        lock (writeLock)
        {
            // Both the timer and a drag release call this method. Whichever runs second finds
            // nothing pending and returns, so a position is never sent twice.
            if (pendingWrite is not double normalized) return;
            pendingWrite = null;
            Write(normalized);
        }
    }

    private void Write(double normalized)
    {
        // Stamp the write before applying it so QueueWrite measures the 25 ms interval from this
        // send. Callers hold writeLock, which keeps this stamp consistent with pendingWrite.
        lastWriteUtc = DateTime.UtcNow;
        controlSurfaceManager.ApplyContinuousActionValue(Action, normalized, "WEB");
    }

    private static Microsoft.UI.Xaml.Media.SolidColorBrush MakeLighter(Microsoft.UI.Xaml.Media.SolidColorBrush brush, double factor)
    {
        Windows.UI.Color c = brush.Color;
        return new Microsoft.UI.Xaml.Media.SolidColorBrush(Windows.UI.Color.FromArgb(
            c.A,
            (byte)(c.R + (255 - c.R) * factor),
            (byte)(c.G + (255 - c.G) * factor),
            (byte)(c.B + (255 - c.B) * factor)));
    }
}
