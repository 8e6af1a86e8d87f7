/*
 * Renders a record's state items as a scrollable column of tappable rows under an optional title.
 * When the record is a schedule in "next" mode, it instead renders a compact caption plus a single
 * time line with no rows. Build lays out the surface and, in list mode, keeps the inner StackPanel
 * in the rows field so FillRows can clear and refill just the rows when state changes. Each row
 * tap is marked handled and forwards the item's key to InvokePart. Schedule lists differ from
 * plain lists in their empty-state wording, in keeping active rows unfilled and in drawing a pill
 * that reflects each item's active flag.
 */
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using JalneTec.RalriTia.Panels.Renderer.Theming;
using JalneTec.RalriTia.Panels.State;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

/// <summary>
/// Shows an item list and invokes an action when an item is tapped. Also serves
/// the schedule widget, which is the same thing with an empty state and a mode.
/// </summary>
public sealed class ListWidget : PanelWidgetView
{
    /// <summary>
    /// Set only by Build in list mode and stays null in "next" mode, which makes FillRows a no-op
    /// and sends OnStateChanged to the base handling.
    /// </summary>
    private StackPanel? rows;

    public ListWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    private bool IsSchedule => Record.Type == "schedule";
    /// <summary>
    /// Next mode applies only to schedule records, so a plain list whose mode is "next" still
    /// renders as a list.
    /// </summary>
    private bool IsNext => IsSchedule && Record.GetString("mode") == "next";

    /// <summary>
    /// Next mode has no tappable rows, and a missing or empty item list leaves nothing to tap, so
    /// both report non-interactive.
    /// </summary>
    public override bool IsInteractive => !IsNext && (State.Items?.Count ?? 0) > 0;

    /// <summary>
    /// Left empty because interaction happens only through row taps, which call InvokePart with
    /// each item's key.
    /// </summary>
    public override void Activate() { }

    public override void OnStateChanged()
    {
        // In-place update so a running state doesn't rebuild the whole widget.
        if (rows is null || IsNext) { base.OnStateChanged(); return; }
        FillRows();
    }

    protected override void Build()
    {
        // Cleared first so that a rebuild into next mode keeps no stale container from an earlier
        // list build.
        this.rows = null;

        Border panel = new() { Padding = new Thickness(D(12), D(8), D(12), D(8)) };
        Surfaces.Style(panel, Context, LayoutScale, Record.Style.Variant, Accent,
            false, false, RadiusFor(Record.Style.Variant), opaque: Opaque);

        if (IsNext)
        {
            PanelWidgetState state = State;
            StackPanel column = new()
            {
                Orientation = Orientation.Vertical,
                Spacing = D(2),
                VerticalAlignment = VerticalAlignment.Center,
                IsHitTestVisible = false
            };

            StackPanel caption = new()
            {
                Orientation = Orientation.Horizontal,
                Spacing = D(6)
            };
            caption.Children.Add(Icon(Record.GetString("icon") ?? "calendar-clock",
                IconSize(PanelWidgetSize.Small), Theme.Brush("color.text.secondary")));
            caption.Children.Add(Text(Record.GetString("label") ?? "Next",
                "typography.caption", Theme.Brush("color.text.secondary"),
                TextAlignment.Left));
            column.Children.Add(caption);

            // A missing state text shows "--", and the time uses the primary color only while the
            // state is active, otherwise the secondary color.
            TextBlock time = MainText(state.Text ?? "--", "typography.label",
                Theme.Brush(state.Active ? "color.text.primary" : "color.text.secondary"),
                TextAlignment.Left);
            time.HorizontalAlignment = HorizontalAlignment.Stretch;
            column.Children.Add(time);

            panel.Child = column;
            Children.Add(Surfaces.WithShadow(panel, Context, LayoutScale, "shadow.card", false));
            return;
        }

        // This local Grid shadows the rows field, and the StackPanel stored in this.rows below is
        // the actual row container. Row 0 sizes to the optional header and row 1 takes the
        // remaining height for the scroller.
        Grid rows = new() { RowSpacing = D(6) };
        rows.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
        rows.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

        // Falls back to label when title is absent, and with neither the auto-sized header row
        // stays empty.
        string? header = Record.GetString("title") ?? Record.GetString("label");
        if (!string.IsNullOrEmpty(header))
        {
            rows.Children.Add(Text(header, "typography.title",
                Theme.Brush("color.text.primary"), TextAlignment.Left));
        }

        this.rows = new StackPanel { Orientation = Orientation.Vertical, Spacing = D(6) };
        // Scrolling is vertical only and its bar is hidden, so long lists scroll without widening
        // the panel.
        ScrollViewer scroller = new()
        {
            Content = this.rows,
            HorizontalScrollBarVisibility = ScrollBarVisibility.Disabled,
            VerticalScrollBarVisibility = ScrollBarVisibility.Hidden,
            HorizontalScrollMode = ScrollMode.Disabled
        };
        Grid.SetRow(scroller, 1);
        rows.Children.Add(scroller);

        panel.Child = rows;
        Children.Add(Surfaces.WithShadow(panel, Context, LayoutScale, "shadow.card", false));

        // Rows are filled last, once the container exists, so the same routine serves the first
        // build and later state changes.
        FillRows();
    }

    private void FillRows()
    {
        if (rows is null) return;
        // Clearing first means each call rebuilds every row from the current State.Items rather
        // than appending.
        rows.Children.Clear();

        IReadOnlyList<PanelStateItem> items = State.Items ?? [];
        // A null item list is treated as empty, and the empty message wording depends on whether
        // the record is a schedule.
        if (items.Count == 0)
        {
            rows.Children.Add(Text(IsSchedule ? "No schedules" : "Nothing to show",
                "typography.caption", Theme.Brush("color.text.muted"),
                TextAlignment.Left));
            return;
        }

        // Every row gets the theme's minimum touch height, scaled by D like the other sizes.
        double rowHeight = D(Theme.Double("size.touchMin"));
        foreach (PanelStateItem item in items)
        {
            // Active items get filled styling and on-filled text only in plain lists. Schedule
            // rows keep the normal style and show their active state through the pill.
            Brush text = Theme.Brush(item.Active && !IsSchedule ? "color.text.onFilled" : "color.text.primary");

            // Disabled items are dimmed to 45% opacity and made non-hit-testable, so their Tapped
            // handler is not reached.
            Border row = new()
            {
                Height = rowHeight,
                Padding = new Thickness(D(12), 0, D(12), 0),
                Opacity = item.Enabled ? 1 : 0.45,
                IsHitTestVisible = item.Enabled
            };
            Surfaces.Style(row, Context, LayoutScale, PanelSurfaceVariant.Raised, Accent,
                item.Active && !IsSchedule, false,
                Theme.Double("radius.button"));

            // Non-hit-testable so taps land on the row Border that carries the handler. The
            // columns hold the color dot, the stretching labels and the pill.
            Grid grid = new()
            {
                ColumnSpacing = D(10),
                IsHitTestVisible = false
            };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            // The dot appears only when the item's color parses as hex, and otherwise column 0 has
            // no content.
            if (PanelTheme.TryParseHex(item.Color, out Windows.UI.Color color))
            {
                grid.Children.Add(new Ellipse
                {
                    Width = D(18),
                    Height = D(18),
                    Fill = new SolidColorBrush(color),
                    VerticalAlignment = VerticalAlignment.Center
                });
            }

            StackPanel labels = new() { Orientation = Orientation.Vertical, VerticalAlignment = VerticalAlignment.Center };
            TextBlock label = Text(item.Label, "typography.label", text, TextAlignment.Left);
            label.HorizontalAlignment = HorizontalAlignment.Stretch;
            labels.Children.Add(label);
            if (!string.IsNullOrEmpty(item.Text))
            {
                TextBlock detail = Text(item.Text, "typography.caption",
                    Theme.Brush(item.Active && !IsSchedule ? "color.text.onFilled" : "color.text.secondary"),
                    TextAlignment.Left);
                detail.HorizontalAlignment = HorizontalAlignment.Stretch;
                labels.Children.Add(detail);
            }
            Grid.SetColumn(labels, 1);
            grid.Children.Add(labels);

            if (IsSchedule)
            {
                // A little enabled switch keeps the row recognisable as one.
                double pillWidth = D(44), pillHeight = D(26), knob = D(20);
                Border pill = new()
                {
                    Width = pillWidth,
                    Height = pillHeight,
                    CornerRadius = new CornerRadius(pillHeight / 2),
                    Background = item.Active ? Theme.Gradient("gradient.accent") : Theme.Brush("color.surface.track"),
                    VerticalAlignment = VerticalAlignment.Center
                };
                pill.Child = new Ellipse
                {
                    Width = knob,
                    Height = knob,
                    Fill = Theme.Brush("color.surface.thumb"),
                    HorizontalAlignment = item.Active ? HorizontalAlignment.Right : HorizontalAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Center,
                    Margin = new Thickness(D(3), 0, D(3), 0)
                };
                Grid.SetColumn(pill, 2);
                grid.Children.Add(pill);
            }

            row.Child = grid;

            // Copied into a local so each handler keeps its own item's key.
            string? key = item.Key;
            row.Tapped += (_, e) =>
            {
                // Marked handled so the tap does not also reach Tapped handlers further up the
                // element tree.
                e.Handled = true;
                InvokePart(key);
            };
            this.rows.Children.Add(row);
        }
    }
}
