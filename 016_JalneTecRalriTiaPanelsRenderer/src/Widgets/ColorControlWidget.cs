/*
 * Shows and edits one color stored as hex text in the widget's state, keeping it locally as hue in
 * degrees plus saturation and brightness from 0 to 1. Build reads the state and then lays out a
 * chip, a slider set or a wheel depending on the record's mode. Each layout stores a repaint
 * action in `update`. User drags change the HSV fields, repaint, and send the new hex through the
 * shared state. Incoming state changes re-read the fields and repaint both the main view and any
 * open picker sheet, except while a drag is in progress.
 */
using Windows.UI;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using JalneTec.RalriTia.Panels.Renderer.Theming;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

// A color controller. `wheel`/`sliders` edit locally and push changes through
// the shared state; `chip` is a tappable swatch that routes bound taps or
// opens a wheel picker sheet.
public sealed class ColorControlWidget : PanelWidgetView
{
    /// <summary>
    /// Shared by all three layouts; hue is kept in [0, 360), the other two in [0, 1], and these
    /// defaults stand until a hex value parses.
    /// </summary>
    private double hue;
    private double saturation = 1;
    private double brightness = 1;
    /// <summary>
    /// Set on pointer press in WireDrag and cleared on release, cancel or capture loss; it is one
    /// flag for every element wired for dragging.
    /// </summary>
    private bool dragging;
    /// <summary>
    /// Repaint action of the current layout's main view; each Build assigns it afresh.
    /// </summary>
    private Action? update;
    /// <summary>
    /// Paint action of the wheel inside an open picker sheet, non-null only while that sheet is
    /// showing.
    /// </summary>
    private Action? sheetUpdate;

    public ColorControlWidget(PanelWidget record, PanelContext context)
        : base(record, context)
    {
    }

    /// <summary>
    /// Any value other than "chip" or "sliders", including a missing one, falls through to the
    /// wheel in Build.
    /// </summary>
    private string Mode => Record.GetString("mode") ?? "wheel";

    public override bool IsInteractive
    {
        get
        {
            var b = Record.Binding;
            // A binding with only some other member, or no binding at all, counts as not
            // interactive.
            return b is not null && (b.Continuous is not null || b.Tap is not null
                || b.Local is not null);
        }
    }

    public override void OnStateChanged()
    {
        if (dragging)
        {
            return; // don't fight the user's drag
        }

        // Both painters run after the fields are refreshed, so the chip and the open sheet's wheel
        // move together.
        ReadState();
        update?.Invoke();
        sheetUpdate?.Invoke();
    }

    private void ReadState()
    {
        // Live state text wins over the record's preview text; if neither parses, the HSV fields
        // keep their previous values.
        if (PanelTheme.TryParseHex(State.Text ?? Record.GetString("previewText"), out var color))
        {
            (hue, saturation, brightness) = PanelColorMath.ToHsv(color);
        }
    }

    /// <summary>
    /// Recomputed from the three fields on every read, so it always reflects the latest drag or
    /// state change.
    /// </summary>
    private Color Current => PanelColorMath.FromHsv(hue, saturation, brightness);

    private void Send()
    {
        // Fire-and-forget: the returned task is discarded, and the hex of the current color is
        // sent under this record's id.
        _ = Context.State.SetColorAsync(Record.Id, PanelColorMath.ToHex(Current));
    }

    protected override void Build()
    {
        // Drops the delegate from an earlier build, which would paint elements no longer shown,
        // before the new layout assigns its own.
        update = null;
        ReadState();
        switch (Mode)
        {
            case "chip":
                BuildChip();
                break;
            case "sliders":
                BuildSliders();
                break;
            default:
                BuildWheel();
                break;
        }

        // Initial paint, so the freshly built elements show the color read just above.
        update?.Invoke();
    }

    // --- chip --------------------------------------------------------------

    private void BuildChip()
    {
        // The chip is a square sized to the smaller frame side, made round in PaintChip.
        var px = D(Math.Min(FrameW, FrameH));
        var chip = new Border
        {
            Width = px,
            Height = px,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };

        update = () =>
        {
            PaintChip(chip, pressed: false);
        };

        Children.Add(Surfaces.WithShadow(
            chip, Context, LayoutScale, "shadow.button", false));
        // ChipTap is handed over as the tap action, and the last lambda repaints the chip with
        // whatever pressed flag it receives.
        WirePress(
            chip,
            chip,
            PanelSurfaceVariant.Flat,
            () => false,
            ChipTap,
            null,
            true,
            false,
            pressed => PaintChip(chip, pressed));
    }

    private void ChipTap()
    {
        // Bound taps and local bindings route through Tap; otherwise the
        // wheel picker sheet opens.
        var b = Record.Binding;
        // A binding with only a continuous member does not take this branch, so it opens the
        // picker.
        if (b?.Tap is not null || b?.Local is not null)
        {
            Tap();
            return;
        }

        _ = OpenPickerAsync();
    }

    private async Task OpenPickerAsync()
    {
        // A null or empty label both fall back to the default title.
        var title = Record.GetString("label");
        if (string.IsNullOrEmpty(title))
        {
            title = "Color";
        }

        await Context.ShowSheetAsync(new PanelSheet(title, 320, scale =>
        {
            // The local `update` shadows the field, hence `this.update`; picking in the sheet
            // repaints the chip behind it through that field.
            var (disc, update) = CreateWheel(260 * scale, () => this.update?.Invoke());
            // Stored so OnStateChanged also moves the sheet's marker while the sheet is open.
            sheetUpdate = update;
            update();
            return disc;
        }));
        // Runs once the sheet's task completes, so later state changes stop painting a wheel that
        // is no longer shown.
        sheetUpdate = null;
    }

    private void PaintChip(Border chip, bool pressed)
    {
        // Half the width as corner radius turns the square border into a circle.
        chip.CornerRadius = new CornerRadius(chip.Width / 2);
        chip.BorderThickness = new Thickness(Math.Max(1, D(2)));
        chip.BorderBrush = Theme.Brush("color.surface.glassBorder");
        // While pressed, the fill is the current color lightened by 0.15.
        chip.Background = new SolidColorBrush(pressed ? Surfaces.Lighten(Current, 0.15) : Current);
    }

    // --- wheel (hue around, saturation out) --------------------------------

    private void BuildWheel()
    {
        var size = D(Math.Min(FrameW, FrameH));
        var shell = new Border
        {
            Width = size,
            Height = size,
            HorizontalAlignment = HorizontalAlignment.Center,
            VerticalAlignment = VerticalAlignment.Center,
        };
        Surfaces.Style(
            shell, Context, LayoutScale, Record.Style.Variant, Accent,
            false, false,
            RadiusFor(Record.Style.Variant), null, Opaque);
        // The main wheel needs no extra callback after a pick, so none is passed.
        var (disc, update) = CreateWheel(size, null);
        this.update = update;
        shell.Child = disc;
        Children.Add(Surfaces.WithShadow(
            shell, Context, LayoutScale, "shadow.card", false));
    }

    private (Canvas Disc, Action Update) CreateWheel(double px, Action? picked)
    {
        var center = px / 2;
        // The D(14) inset leaves room for the marker, which is centered on the rim at full
        // saturation.
        var radius = (px / 2) - D(14);

        // Hue sectors: one fully saturated wedge per hue around the disc.
        var disc = new Canvas { Width = px, Height = px, Background = new SolidColorBrush(Colors.Transparent) };
        // Sixty wedges of 6 degrees each approximate the continuous hue circle.
        const int sectors = 60;
        for (var i = 0; i < sectors; i++)
        {
            // Each wedge is widened 0.4 degrees on both sides so neighbors overlap; for i = 0 it
            // spans -0.4 to 6.4 degrees.
            var a0 = (i * 360.0 / sectors - 0.4) * Math.PI / 180;
            var a1 = ((i + 1) * 360.0 / sectors + 0.4) * Math.PI / 180;

            // One wedge per angular sector, full radius; white at center blooms
            // via a radial gradient overlay instead of per-ring geometry.
            var figure = new PathFigure { StartPoint = new Windows.Foundation.Point(center, center), IsClosed = true };
            figure.Segments.Add(new LineSegment
            {
                Point = new Windows.Foundation.Point(center + (radius * Math.Cos(a0)), center + (radius * Math.Sin(a0))),
            });
            figure.Segments.Add(new ArcSegment
            {
                Point = new Windows.Foundation.Point(center + (radius * Math.Cos(a1)), center + (radius * Math.Sin(a1))),
                Size = new Windows.Foundation.Size(radius, radius),
                SweepDirection = SweepDirection.Clockwise,
            });
            var geometry = new PathGeometry();
            geometry.Figures.Add(figure);
            // Each wedge is filled with the hue at its middle, e.g. 3 degrees for i = 0.
            var mid = (((i + 0.5) * 360.0) / sectors);
            disc.Children.Add(new Microsoft.UI.Xaml.Shapes.Path
            {
                Data = geometry,
                Fill = new SolidColorBrush(PanelColorMath.FromHsv(mid, 1, 1)),
                IsHitTestVisible = false,
            });
        }

        // Saturation falloff: white radial overlay from center.
        var fade = new RadialGradientBrush
        {
            Center = new Windows.Foundation.Point(0.5, 0.5),
            RadiusX = 0.5,
            RadiusY = 0.5,
        };
        // Opaque white at the center fading to transparent white at the rim matches saturation 0
        // at the center and 1 at the edge.
        fade.GradientStops.Add(new GradientStop { Color = Colors.White, Offset = 0 });
        fade.GradientStops.Add(new GradientStop
        {
            Color = Color.FromArgb(0, 255, 255, 255),
            Offset = 1,
        });
        var fadeFill = new Ellipse { Width = 2 * radius, Height = 2 * radius, Fill = fade, IsHitTestVisible = false };
        Canvas.SetLeft(fadeFill, center - radius);
        Canvas.SetTop(fadeFill, center - radius);
        disc.Children.Add(fadeFill);

        var markerSize = D(22);
        var marker = new Ellipse
        {
            Width = markerSize,
            Height = markerSize,
            Stroke = new SolidColorBrush(Colors.White),
            StrokeThickness = Math.Max(2, D(3)),
            IsHitTestVisible = false,
        };
        disc.Children.Add(marker);

        void Paint()
        {
            // Screen y grows downward, so angles run clockwise here and in Pick alike, keeping
            // marker and picked hue consistent.
            var rad = hue * Math.PI / 180;
            // The radius is scaled by saturation; hue 90 with saturation 0.5 puts the marker
            // straight below the center, at half the radius.
            Canvas.SetLeft(marker, center + (radius * saturation * Math.Cos(rad)) - (markerSize / 2));
            Canvas.SetTop(marker, center + (radius * saturation * Math.Sin(rad)) - (markerSize / 2));
            // The marker fill always uses brightness 1, like the disc itself.
            marker.Fill = new SolidColorBrush(PanelColorMath.FromHsv(hue, saturation, 1));
        }

        void Pick(PointerRoutedEventArgs e)
        {
            var point = e.GetCurrentPoint(disc).Position;
            var dx = point.X - center;
            var dy = point.Y - center;
            // Atan2 returns -180 to 180 degrees; adding 360 and taking mod 360 maps that to [0,
            // 360), e.g. a point straight above the center gives -90 and then 270.
            hue = ((Math.Atan2(dy, dx) * 180 / Math.PI) + 360) % 360;
            // The distance from the center, as a fraction of the radius, is clamped, so a point
            // outside the rim gives saturation 1.
            saturation = Math.Clamp(Math.Sqrt((dx * dx) + (dy * dy)) / radius, 0, 1);
            // The wheel shows only full-brightness colors, so any pick resets brightness to 1.
            brightness = 1;
            Paint();
            picked?.Invoke();
            Send();
        }

        WireDrag(disc, Pick);
        // The returned Paint serves as the caller's update action.
        return (disc, Paint);
    }

    // --- sliders (hue / saturation / brightness) ---------------------------

    private void BuildSliders()
    {
        var shell = new Border
        {
            Padding = new Thickness(D(14), D(10), D(14), D(10)),
        };
        Surfaces.Style(
            shell, Context, LayoutScale, Record.Style.Variant, Accent,
            false, false,
            RadiusFor(Record.Style.Variant), null, Opaque);

        var thumbSize = D(Theme.Double("size.thumb"));
        var thickness = D(Theme.Double("size.trackThickness")) * 1.5;
        var swatch = new Border
        {
            Width = D(28),
            Height = D(28),
            CornerRadius = new CornerRadius(D(14)),
            BorderThickness = new Thickness(Math.Max(1, D(1))),
            BorderBrush = Theme.Brush("color.surface.glassBorder"),
            VerticalAlignment = VerticalAlignment.Center,
        };

        // Column 0 stretches for the title and the tracks; the auto-width column 1 holds the
        // swatch beside the title in row 0.
        var grid = new Grid { RowSpacing = D(4), ColumnSpacing = D(10) };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        Grid.SetColumn(swatch, 1);
        grid.Children.Add(swatch);
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        var title = MainText(
            Record.GetString("label") ?? string.Empty, "typography.label",
            Theme.Brush("color.text.primary"), TextAlignment.Left);
        title.HorizontalAlignment = HorizontalAlignment.Stretch;
        grid.Children.Add(title);

        // The swatch repaints first, then each track's Layout, which Track appends.
        var updates = new List<Action> { () => swatch.Background = new SolidColorBrush(Current) };
        // Each call adds a star-height row holding a canvas with a gradient bar and a knob; `get`
        // and `set` map the field to and from the range 0 to 1.
        void Track(int row, Func<double> get, Action<double> set, Func<Brush> fill)
        {
            grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
            var track = new Canvas { Background = new SolidColorBrush(Colors.Transparent), MinHeight = thumbSize };
            var bar = new Border
            {
                Height = thickness,
                CornerRadius = new CornerRadius(thickness / 2),
                IsHitTestVisible = false,
            };
            var knob = new Ellipse
            {
                Width = thumbSize,
                Height = thumbSize,
                Fill = Theme.Brush("color.surface.thumb"),
                Stroke = Theme.Brush("color.surface.glassBorder"),
                StrokeThickness = Math.Max(1, D(1)),
                IsHitTestVisible = false,
            };
            track.Children.Add(bar);
            track.Children.Add(knob);
            void Layout()
            {
                var width = track.ActualWidth;
                var height = track.ActualHeight;
                // Before layout the width is 0; SizeChanged runs Layout again once the track is
                // measured.
                if (width <= 0)
                {
                    return;
                }

                bar.Width = width;
                bar.Background = fill();
                Canvas.SetTop(bar, (height - thickness) / 2);
                // The knob travels across width minus its own size; width 200, thumb 20 and value
                // 0.5 give a left edge of 90.
                Canvas.SetLeft(knob, (width - thumbSize) * Math.Clamp(get(), 0, 1));
                Canvas.SetTop(knob, (height - thumbSize) / 2);
            }

            track.SizeChanged += (_, _) => Layout();
            updates.Add(Layout);
            WireDrag(track, e =>
            {
                var local = e.GetCurrentPoint(track).Position;
                set(Math.Clamp((local.X - (thumbSize / 2)) / Math.Max(1, track.ActualWidth - thumbSize), 0, 1));
                // Repaints every track, not just this one, because the saturation and brightness
                // gradients depend on the other fields.
                update?.Invoke();
                Send();
            });
            Grid.SetRow(track, row);
            Grid.SetColumnSpan(track, 2);
            grid.Children.Add(track);
        }

        // Seven stops at hues 0, 60, ... 360 close the hue loop across the bar; scaling by 359.99
        // keeps hue below 360.
        Track(1, () => hue / 360, v => hue = v * 359.99,
            () => HBar(Enumerable.Range(0, 7).Select(i => PanelColorMath.FromHsv(i * 60, 1, 1)).ToArray()));
        // The saturation bar runs from zero to full saturation at the current hue and brightness.
        Track(2, () => saturation, v => saturation = v,
            () => HBar(
                PanelColorMath.FromHsv(hue, 0, brightness),
                PanelColorMath.FromHsv(hue, 1, brightness)));
        // The brightness bar runs from black to the current hue and saturation at full brightness.
        Track(3, () => brightness, v => brightness = v,
            () => HBar(Colors.Black, PanelColorMath.FromHsv(hue, saturation, 1)));

        update = () =>
        {
            foreach (var step in updates)
            {
                step();
            }
        };
        shell.Child = grid;
        Children.Add(Surfaces.WithShadow(
            shell, Context, LayoutScale, "shadow.card", false));
    }

    /// <summary>
    /// Press captures the pointer and handles the event at once; moves only count while dragging;
    /// release, cancel and capture loss each end the drag.
    /// </summary>
    private void WireDrag(FrameworkElement element, Action<PointerRoutedEventArgs> handler)
    {
        element.PointerPressed += (_, e) =>
        {
            dragging = true;
            element.CapturePointer(e.Pointer);
            handler(e);
            e.Handled = true;
        };
        element.PointerMoved += (_, e) =>
        {
            if (!dragging)
            {
                return;
            }

            handler(e);
            e.Handled = true;
        };
        void Release(object sender, PointerRoutedEventArgs e)
        {
            // This guard also makes a second arrival through PointerCaptureLost, after
            // ReleasePointerCapture, do nothing.
            if (!dragging)
            {
                return;
            }

            dragging = false;
            element.ReleasePointerCapture(e.Pointer);
        }

        element.PointerReleased += Release;
        element.PointerCanceled += Release;
        element.PointerCaptureLost += Release;
    }

    /// <summary>
    /// Builds a left-to-right gradient with evenly spaced stops, e.g. three colors at offsets 0,
    /// 0.5 and 1; a single color sits at offset 0.
    /// </summary>
    internal static Brush HBar(params Color[] colors)
    {
        var brush = new LinearGradientBrush
        {
            StartPoint = new Windows.Foundation.Point(0, 0.5),
            EndPoint = new Windows.Foundation.Point(1, 0.5),
        };
        for (var i = 0; i < colors.Length; i++)
        {
            brush.GradientStops.Add(new GradientStop
            {
                Color = colors[i],
                Offset = colors.Length == 1 ? 0 : (double)i / (colors.Length - 1),
            });
        }

        return brush;
    }
}
