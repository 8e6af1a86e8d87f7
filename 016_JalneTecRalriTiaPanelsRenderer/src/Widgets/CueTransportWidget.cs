/*
 * Draws a cue transport card with a play/pause button, a stop button, a title, an optional text
 * readout and a thin progress track along the bottom. Build reads the widget state once and lays
 * everything out in a four-column, two-row grid. Both buttons and Activate send their action
 * through InvokePart. The play/pause icon and part name depend on whether the state is active. The
 * progress fill is sized from the state's value each time the track's size changes.
 */
namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

using PanelModel;
using State;

/// <summary>Play/pause and stop for a cue, with a thin progress track.</summary>
public sealed class CueTransportWidget : PanelWidgetView
{
    public CueTransportWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    /// <summary>Needs something to trigger: a tap, or a press part.</summary>
    public override bool IsInteractive => Record.Binding is { Tap: { } } or { Parts.Count: > 0 };

    public override void Activate()
    {
        // Picks the same part the primary button would send, so activating the widget and tapping
        // play/pause behave the same way.
        InvokePart(State.Active ? "pause" : "play");
    }

    protected override void Build()
    {
        var state = State;
        var content = Theme.Brush("color.text.primary");

        var border = new Border { Padding = new Thickness(D(14), D(10), D(14), D(10)) };
        Surfaces.Style(border, Context, LayoutScale, Record.Style.Variant, Accent, state.Active, false, RadiusFor(Record.Style.Variant), null, Opaque);

        // Columns are play/pause, stop, the stretching title and the readout. Row 0 holds the
        // controls and row 1 holds the track, which spans all four columns.
        var grid = new Grid { ColumnSpacing = D(10), RowSpacing = D(8) };
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
        grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
        grid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
        grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });

        // The smaller of the theme's minimum touch size and the frame height less 38 is used.
        // Math.Max keeps it at least 1 when the frame is so short that the second term reaches
        // zero or goes negative.
        var buttonSize = Math.Max(1, Math.Min(D(Theme.Double("size.touchMin")), D(FrameH - 38)));
        // Button is a local function declared below; it captures buttonSize and grid, so it has to
        // be called after both are set.
        Button(state.Active ? "pause" : "play", state.Active ? "pause" : "play", true, 0);
        Button("square", "stop", false, 1);

        var label = Record.GetString("label");

        // An empty or missing label falls back to the first item's label, and to an empty string
        // when there are no items.
        var title = (label == null || label.Length == 0) ? (state.Items is { Count: > 0 } items ? items[0].Label : "") : label;
        var titleBlock = MainText(title, "typography.label", content, TextAlignment.Left);

        titleBlock.HorizontalAlignment = HorizontalAlignment.Stretch;
        Grid.SetColumn(titleBlock, 2);
        grid.Children.Add(titleBlock);

        // The readout is added only for non-empty state text; otherwise the Auto column 3 has no
        // content.
        if (!string.IsNullOrEmpty(state.Text))
        {
            var readout = Text(state.Text, "typography.caption", Theme.Brush("color.text.secondary"), TextAlignment.Right);
            Grid.SetColumn(readout, 3);
            grid.Children.Add(readout);
        }

        // Three quarters of the themed track thickness, but never below 2.
        var trackHeight = Math.Max(2, D(Theme.Double("size.trackThickness")) * 0.75);

        var track = new Grid { Height = trackHeight };
        track.Children.Add(new Border { Background = Theme.Brush("color.surface.track"), CornerRadius = new CornerRadius(trackHeight / 2) });

        // A missing value counts as 0, and values are clamped to 0..1, so 1.4 fills the whole
        // track.
        var progress = Math.Clamp(state.Value ?? 0, 0, 1);

        var fill = new Border { Background = Theme.Gradient("gradient.accent"), CornerRadius = new CornerRadius(trackHeight / 2), HorizontalAlignment = HorizontalAlignment.Left };
        track.Children.Add(fill);
        // The fill width cannot be known until the track is laid out, so it is set on every size
        // change. The progress value is captured once, so a new value only shows after Build runs
        // again.
        track.SizeChanged += (_, e) => fill.Width = e.NewSize.Width * progress;

        Grid.SetRow(track, 1);
        Grid.SetColumnSpan(track, 4);
        grid.Children.Add(track);

        border.Child = grid;
        Children.Add(Surfaces.WithShadow(border, Context, LayoutScale, "shadow.card", state.Active));

        Border Button(string icon, string part, bool primary, int column)
        {
            var content = Theme.Brush(primary ? "color.text.onFilled" : "color.text.primary");
            var glyph = Icon(icon, IconSize(PanelWidgetSize.Medium), content);
            glyph.HorizontalAlignment = HorizontalAlignment.Center;
            glyph.VerticalAlignment = VerticalAlignment.Center;

            var button = new Border { Width = buttonSize, Height = buttonSize, Child = glyph, VerticalAlignment = VerticalAlignment.Center };
            // Applies the unpressed style before the press handling is wired, so the button is
            // styled from the start.
            SetPressed(false);

            // The lambda sends this button's own part name, and SetPressed is handed over as the
            // restyling callback.
            WirePress(button, button, PanelSurfaceVariant.Filled, () => primary, () => InvokePart(part), null, false, false, SetPressed);
            Grid.SetColumn(button, column);
            grid.Children.Add(button);

            return button;

            void SetPressed(bool pressed)
            {
                // The primary flag takes the slot that state.Active fills for the card, so
                // play/pause gets the accented fill and stop does not.
                Surfaces.Style(button, Context, LayoutScale, PanelSurfaceVariant.Filled, Accent, primary, pressed, PillRadius(buttonSize));
            }
        }
    }
}
