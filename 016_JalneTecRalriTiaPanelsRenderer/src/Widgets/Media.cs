/*
 * Holds four simple widget views, each of which builds its visual tree in Build and adds it to
 * Children. The image widget finds an asset by id and loads it in the background at the frame's
 * size. The clock widget fills two text blocks from the local time, on a timer that runs only
 * while it is loaded. The readout widget draws either a pill-shaped status chip or a card with a
 * label and a formatted number; the card switches to one line when the frame is too short. The
 * placeholder widget shows the record's type and an optional label.
 */
namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

using System.Globalization;
using System.Linq;

using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

using PanelModel;

using State;

public sealed class ImageWidget : PanelWidgetView
{
    public ImageWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    protected override void Build()
    {
        var assetId = Record.GetString("asset");
        // When no asset has a matching id, asset is null, nothing is loaded, and the Image stays
        // empty.
        var asset = Context.Document.Assets.FirstOrDefault(a => a.Id == assetId);
        // Any missing or unrecognized value falls back to Uniform.
        var stretch = Record.GetString("stretch") switch
        {
            "fill" => Stretch.Fill,
            "uniformToFill" => Stretch.UniformToFill,
            "none" => Stretch.None,
            _ => Stretch.Uniform,
        };
        var image = new Image { Stretch = stretch, IsHitTestVisible = false };
        Children.Add(image);

        // The load is started and not awaited, so Build returns before the picture arrives. The
        // requested pixel size is the frame size, rounded up.
        if (asset != null) _ = LoadAsync(image, asset.FileName);

        async Task LoadAsync(Image image, string fileName)
        {
            var loaded = await Context.Assets.LoadAsync(fileName, (int)Math.Ceiling(D(FrameW)), (int)Math.Ceiling(D(FrameH)));

            image.Source = loaded;
        }
    }
}

public sealed class ClockWidget : PanelWidgetView
{
    /// <summary>
    /// Build assigns these and Tick reads them; Tick returns early if it runs before Build has
    /// created them.
    /// </summary>
    private TextBlock? time, date;

    private readonly DispatcherTimer timer = new() { Interval = TimeSpan.FromSeconds(1) };

    public ClockWidget(PanelWidget record, PanelContext context) : base(record, context)
    {
        timer.Tick += (_, _) => Tick();

        // The timer runs only while the control is in the tree, so no ticks happen after it is
        // unloaded.
        Loaded += (_, _) => timer.Start();
        Unloaded += (_, _) => timer.Stop();
    }

    protected override void Build()
    {
        // Defaults to true, which gives the clock an elevated, shadowed card; false leaves a bare
        // padded border.
        var card = Record.GetBool("card", true);

        var border = new Border { Padding = new Thickness(D(14), D(8), D(14), D(8)) };

        if (card)
        {
            Surfaces.Style(border, Context, LayoutScale, PanelSurfaceVariant.Elevated, Accent, false, false, SurfaceRadius(Theme.Double("radius.card")));
        }

        // A missing or unknown align value centers the text.
        var col = (Record.GetString("align") ?? "center") switch
        {
            "left" => HorizontalAlignment.Left,
            "right" => HorizontalAlignment.Right,
            _ => HorizontalAlignment.Center,
        };

        var stack = new StackPanel { Orientation = Orientation.Vertical, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = col, Spacing = D(2), IsHitTestVisible = false };
        time = MainText("", "typography.clock", Theme.Brush("color.text.primary"));
        date = Text("", "typography.caption", Theme.Brush("color.text.secondary"));

        // Set on the text blocks as well as the stack so each line lines up the same way inside
        // it.
        time.HorizontalAlignment = col;
        date.HorizontalAlignment = col;

        stack.Children.Add(time);

        // When showDate is false, the date block is not added to the stack, but Tick still updates
        // its text.
        if (Record.GetBool("showDate", true))
        {
            stack.Children.Add(date);
        }

        border.Child = stack;
        Children.Add(card ? Surfaces.WithShadow(border, Context, LayoutScale, "shadow.card", false) : border);
        // Fills the text right away instead of leaving it blank until the first tick, up to a
        // second later.
        Tick();
    }

    private void Tick()
    {
        if (time == null || date == null) return;

        var now = DateTime.Now;

        // Uses local time and the current culture; the default HH:mm shows a zero-padded 24-hour
        // time such as 09:05.
        time.Text = now.ToString(Record.GetString("format") ?? "HH:mm", CultureInfo.CurrentCulture);
        date.Text = now.ToString(Record.GetString("dateFormat") ?? "dddd, MMM d", CultureInfo.CurrentCulture);
    }
}

public sealed class ReadoutWidget : PanelWidgetView
{
    public ReadoutWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    /// <summary>
    /// Chip mode depends only on the record type being exactly "statusChip".
    /// </summary>
    private bool IsChip => Record.Type == "statusChip";

    protected override void Build()
    {
        var state = State;
        var label = Record.GetString("label") ?? "";
        var icon = Record.GetString("icon");

        if (IsChip)
        {
            var cap = D(FrameH);
            var chip = new Border { CornerRadius = new CornerRadius(cap / 2), Padding = new Thickness(D(12), 0, D(12), 0) };
            Surfaces.Style(chip, Context, LayoutScale, state.Active ? PanelSurfaceVariant.Filled : PanelSurfaceVariant.Recessed, Accent, state.Active, false, 0);
            // Set again after Surfaces.Style, which was given a radius of 0, so the chip keeps
            // corners of half its height.
            chip.CornerRadius = new CornerRadius(cap / 2);

            var content = state.Active ? Theme.Brush("color.text.onFilled") : Theme.Brush("color.text.secondary");

            var stack = new StackPanel { Orientation = Orientation.Horizontal, Spacing = D(6), HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, IsHitTestVisible = false };

            if (icon != null) stack.Children.Add(Icon(icon, IconSize(PanelWidgetSize.Small), content));

            // Frame width minus the 12-unit padding on each side plus 2, minus the icon and its
            // 6-unit gap when there is an icon.
            var labelWidth = D(FrameW) - D(24 + 2) - (icon == null ? 0 : D(IconSize(PanelWidgetSize.Small)) + D(6));

            stack.Children.Add(LimitWidth(Text(state.Text ?? label, "typography.caption", content), labelWidth));

            chip.Child = stack;
            Children.Add(chip);

            return;
        }

        var format = Record.GetString("format") ?? "0";
        var unit = Record.GetString("unit") ?? "";
        // State text wins. Otherwise the value is multiplied by scale (default 100), formatted and
        // followed by the unit, so 0.42 with format "0" and unit "%" reads "42%". With neither
        // text nor value it shows "--".
        var read = state.Text ?? (state.Value is { } value ? (value * Record.GetDouble("scale", 100)).ToString(format, CultureInfo.CurrentCulture) + unit : "--");

        // The height the label and the number need when stacked, and whether the frame is too
        // short for that; then the two sit on one line instead.
        var needed = (Theme.Typography("typography.caption").FontSize + MainFontSize("typography.readout")) * 1.3 + 2 + 4 * 4;
        // An empty label always uses the stacked layout, however short the frame is.
        var wide = label.Length > 0 && FrameH < needed;

        // The one-line layout drops the vertical padding so it fits the short frame.
        var card = new Border { Padding = wide ? new Thickness(D(10), 0, D(10), 0) : new Thickness(D(14), D(8), D(14), D(8)) };
        Surfaces.Style(card, Context, LayoutScale, Record.Style.Variant, Accent, false, false, RadiusFor(Record.Style.Variant));

        var labelText = Text(label, "typography.caption", Theme.Brush("color.text.secondary"), TextAlignment.Left);
        var numberText = MainText(read, "typography.readout", Theme.Brush("color.text.primary"), TextAlignment.Left);

        if (wide)
        {
            var width = D(FrameW - 20 - 8);

            var grid = new Grid { ColumnSpacing = D(8), VerticalAlignment = VerticalAlignment.Center, IsHitTestVisible = false };
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
            grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });

            labelText.HorizontalAlignment = HorizontalAlignment.Stretch;

            grid.Children.Add(labelText);
            // The number may take at most 60% of the inner width, and the label stretches into
            // what remains in the star column.
            LimitWidth(numberText, width * 0.6);

            Grid.SetColumn(numberText, 1);
            grid.Children.Add(numberText);

            card.Child = grid;
        }
        else
        {
            // Stacked layout: caption label above the readout number.
            var stack = new StackPanel { Orientation = Orientation.Vertical, VerticalAlignment = VerticalAlignment.Center, Spacing = D(2), IsHitTestVisible = false };
            stack.Children.Add(labelText);
            stack.Children.Add(numberText);

            card.Child = stack;
        }
        Children.Add(card);
    }
}

public sealed class PlaceholderWidget : PanelWidgetView
{
    public PlaceholderWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    protected override void Build()
    {
        var card = new Border { Padding = new Thickness(D(8)) };
        // Drawn on a recessed surface with the theme's small radius, with muted text, so it stands
        // apart from working widgets.
        Surfaces.Style(card, Context, LayoutScale, PanelSurfaceVariant.Recessed, Accent, false, false, Theme.Double("radius.small"));

        var stack = new StackPanel { Orientation = Orientation.Vertical, VerticalAlignment = VerticalAlignment.Center, HorizontalAlignment = HorizontalAlignment.Center, Spacing = D(4), IsHitTestVisible = false };
        var muted = Theme.Brush("color.text.muted");

        // The record's type name is always shown, so an unsupported widget can still be
        // identified.
        stack.Children.Add(Text(Record.Type, "typography.caption", muted));

        // Falls back from label to text; when neither is set, only the type line is shown.
        if ((Record.GetString("label") ?? Record.GetString("text")) is { } label)
        {
            stack.Children.Add(Text(label, "typography.label", Theme.Brush("color.text.secondary")));
        }

        card.Child = stack;
        Children.Add(card);
    }
}
