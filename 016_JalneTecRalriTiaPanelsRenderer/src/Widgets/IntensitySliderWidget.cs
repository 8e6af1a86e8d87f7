using System;
using System.Globalization;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

/// <summary>The continuous verb — a bounded horizontal or vertical level bar with an accent thumb, exposed to switches as an
/// adjustable element. A frame taller than it is wide runs the bar upward; the readout follows the long axis.</summary>
public sealed class IntensitySliderWidget : PanelWidgetView
{
    private const long KnobHoldMs = 700;
    // A switch-step writes through to the shared record, then read-back state arrives a poll later. Steps that
    // follow within the hold time build on the last written level rather than on the stale read-back value.
    private double? knobValue;
    private long knobTicks;

    public IntensitySliderWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    // A narrow frame runs the bar upward: the drawn size decides the axis, so the control fills the
    // widget it was given instead of floating a horizontal bar with dead space on either side.
    private bool Vertical => FrameH > FrameW;

    private Canvas? track;
    private Border? trackBar, fill;
    private FrameworkElement? thumbHost;
    private double thumbSize;
    private TextBlock? readout;
    private double? dragValue;
    /// <summary>
    /// An active drag shows its own value ahead of the shared state; missing state reads as zero.
    /// </summary>
    private double Value => dragValue ?? State.Value ?? 0;
    public override bool CanAdjust => true;
    public override void OnStateChanged() => UpdateVisual();

    public override bool AdjustBy(double delta)
    {
        var now = Environment.TickCount64;
        // Within the hold window the last written level is the base; after it, the read-back or
        // dragged value is. The result is clamped to 0..1, so repeated steps at an end stop there.
        double next = Math.Clamp(((now - knobTicks < KnobHoldMs ? knobValue : null) ?? Value) + delta, 0d, 1d);
        knobValue = next; knobTicks = now;
        // The write is not awaited; the display updates when state comes back through
        // OnStateChanged.
        _ = Context.State.SetValueAsync(Record.Id, next);
        return true;
    }

    protected override void Build()
    {
        string? icon = Record.GetString("icon");
        string label = Record.GetString("label") ?? "";
        Brush ink = Theme.Brush("color.text.primary");
        // A short horizontal bar trims its vertical padding so the level spends the frame on itself rather
        // than on air above and below the heading and the track.
        bool shortSpan = !Vertical && FrameH < 76;

        // Short bars use 4 top and bottom padding instead of 10.
        var card = new Border { Padding = new(D(14), D(shortSpan ? 4 : 10), D(14), D(shortSpan ? 4 : 10)) };
        Surfaces.Style(card, Context, LayoutScale, Record.Style.Variant, Accent, false, false, RadiusFor(Record.Style.Variant), default, Opaque);

        readout = Text("", "typography.readout", ink, TextAlignment.Right);

        // One track for both axes: an invisible Canvas spanning the frame holds the three layers
        // absolutely; SizeChanged reflows them.
        track = new Canvas { Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent) };
        double trackThickness = D(Theme.Double("size.trackThickness")), radius = trackThickness / 2;
        trackBar = new Border { Background = Theme.Brush("color.surface.track"), CornerRadius = new(radius) };
        fill = new Border { Background = Theme.Gradient("gradient.accent"), CornerRadius = new(radius) };
        thumbSize = D(Theme.Double("size.thumb"));
        var knob = new Ellipse { Fill = Theme.Brush("color.surface.thumb"), Width = thumbSize, Height = thumbSize, IsHitTestVisible = false };
        thumbHost = Surfaces.WithShadow(knob, Context, LayoutScale, "shadow.button", false);
        track.Children.Add(trackBar);
        track.Children.Add(fill);
        track.Children.Add(thumbHost);
        // Actual sizes are zero until layout, so the layers are placed again once the canvas gets
        // its size.
        track.SizeChanged += (_, _) => UpdateVisual();
        track.PointerPressed += OnPressed;
        track.PointerMoved += OnMoved;
        track.PointerReleased += OnReleased;
        // Capture loss and cancel end the drag like a release, so a lost pointer never leaves
        // dragValue stuck.
        track.PointerCaptureLost += OnReleased;
        track.PointerCanceled += OnReleased;

        var stack = new Grid { RowSpacing = D(shortSpan ? 0.0 : 8.0) };
        if (Vertical)
        {
            // From the top the bar runs: the readout, the track, then the footer — icon over label.
            stack.RowDefinitions.Add(new() { Height = GridLength.Auto });
            stack.RowDefinitions.Add(new() { Height = new(1, GridUnitType.Star) });
            stack.RowDefinitions.Add(new() { Height = GridLength.Auto });
            readout.TextAlignment = TextAlignment.Center;
            readout.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Stretch;
            stack.Children.Add(readout);
            Grid.SetRow(track, 1);
            stack.Children.Add(track);

            var footer = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Vertical, Spacing = D(4), HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Stretch, IsHitTestVisible = false };
            if (icon != null) { var iconHost = new Grid(); iconHost.Children.Add(Icon(icon, IconSize(PanelWidgetSize.Small), ink)); iconHost.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Center; footer.Children.Add(iconHost); }
            footer.Children.Add(MainText(label, "typography.caption", Theme.Brush("color.text.secondary"), TextAlignment.Center));
            Grid.SetRow(footer, 2);
            stack.Children.Add(footer);
        }
        else
        {
            stack.RowDefinitions.Add(new() { Height = GridLength.Auto });
            stack.RowDefinitions.Add(new() { Height = new(1, GridUnitType.Star) });
            var header = new Grid { ColumnSpacing = D(8) };
            header.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
            header.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
            header.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
            if (icon != null) header.Children.Add(Icon(icon, IconSize(PanelWidgetSize.Small), ink));
            var labelText = MainText(label, "typography.label", ink, TextAlignment.Left);
            labelText.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Stretch;
            Grid.SetColumn(labelText, 1);
            header.Children.Add(labelText);
            Grid.SetColumn(readout, 2);
            header.Children.Add(readout);
            stack.Children.Add(header);
            Grid.SetRow(track, 1);
            stack.Children.Add(track);
        }

        card.Child = stack;
        Children.Add(Surfaces.WithShadow(card, Context, LayoutScale, "shadow.card", false));
        UpdateVisual();
    }

    private void UpdateVisual()
    {
        if (track == null || trackBar == null || fill == null || thumbHost == null || readout == null) return;
        double value = Math.Clamp(Value, 0d, 1d);
        // The readout is set before the size check so the percentage shows even before layout.
        readout.Text = (value * 100).ToString("0", CultureInfo.CurrentCulture) + "%";
        double width = track.ActualWidth, height = track.ActualHeight;
        if (width <= 0 || height <= 0) return;   // first layout pass; the SizeChanged reflow finishes it
        double thick = D(Theme.Double("size.trackThickness"));
        if (Vertical)
        {
            double travel = height - thumbSize;
            trackBar.Width = thick; trackBar.Height = height;
            Canvas.SetLeft(trackBar, (width - thick) / 2);
            // The fill adds half the thumb so at zero it still reaches under the thumb's centre;
            // e.g. height 200, thumb 20, value 0.5 gives 10 + 90 = 100.
            double fillHeight = thumbSize / 2 + travel * value;   // always reaches the thumb's centre
            fill.Width = thick; fill.Height = fillHeight;
            Canvas.SetLeft(fill, (width - thick) / 2); Canvas.SetTop(fill, height - fillHeight);
            // The thumb rises from the bottom; value 1 puts its top at 0.
            Canvas.SetLeft(thumbHost, (width - thumbSize) / 2); Canvas.SetTop(thumbHost, height - thumbSize - travel * value);
        }
        else
        {
            double travel = width - thumbSize;
            trackBar.Width = width; trackBar.Height = thick;
            Canvas.SetTop(trackBar, (height - thick) / 2);
            fill.Width = thumbSize / 2 + travel * value; fill.Height = thick;
            Canvas.SetTop(fill, (height - thick) / 2);
            Canvas.SetLeft(thumbHost, travel * value); Canvas.SetTop(thumbHost, (height - thumbSize) / 2);
        }
    }

    private void SetFromPointer(PointerRoutedEventArgs e)
    {
        if (track == null) return;
        var p = e.GetCurrentPoint(track).Position;
        // The pointer is measured from the thumb centre so the thumb sits under the finger; the
        // vertical axis is inverted so up means more.
        double value = Vertical
            ? 1d - (p.Y - thumbSize / 2) / Math.Max(1, track.ActualHeight - thumbSize)
            : (p.X - thumbSize / 2) / Math.Max(1, track.ActualWidth - thumbSize);
        dragValue = Math.Clamp(value, 0d, 1d);
        UpdateVisual();
        // Each move writes straight to shared state; the write is not awaited.
        _ = Context.State.SetValueAsync(Record.Id, dragValue.Value);
    }

    /// <summary>
    /// Capture keeps move and release events coming when the finger leaves the track. Setting
    /// dragValue here is what lets OnMoved act.
    /// </summary>
    private void OnPressed(object sender, PointerRoutedEventArgs e) { NotifyTouched(); track!.CapturePointer(e.Pointer); SetFromPointer(e); e.Handled = true; }
    private void OnMoved(object sender, PointerRoutedEventArgs e) { if (dragValue is null) return; SetFromPointer(e); e.Handled = true; }
    /// <summary>
    /// Clearing dragValue first hands the display back to shared state.
    /// </summary>
    private void OnReleased(object sender, PointerRoutedEventArgs e) { if (dragValue is null) return; dragValue = null; track!.ReleasePointerCapture(e.Pointer); UpdateVisual(); e.Handled = true; }
}
