/*
 * Builds a read-only text widget once, in Build: the title, subtitle, icon and alignment come from
 * the record, with the subtitle taken from the widget state first. An icon sits in an auto-width
 * first column and the title and subtitle stack in a star column. The whole view is wrapped in a
 * padded, styled card only when the record asks for one on a Glass or Flat variant.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

/// <summary>A text widget — a title with an optional subtitle (state text takes precedence over the authored one) and an
/// optional icon, optionally framed as a card.</summary>
public sealed class LabelWidget : PanelWidgetView
{
    public LabelWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    protected override void Build()
    {
        var text = Record.GetString("text") ?? "";
        // `??` only falls back on null, so state text of "" still wins over the authored subtitle
        // and then hides the subtitle line at the IsNullOrEmpty check below.
        var subtitle = State.Text ?? Record.GetString("subtitle");
        var icon = Record.GetString("icon");
        var align = Record.GetString("align") ?? "left";
        // A framed, padded card paints its fill and wears its shadow like every other raised surface.
        var inkIconSize = IconSize(Record.Style.Size);
        // Any align value other than "center" or "right", including a missing one, maps to left.
        TextAlignment alignment = align == "center" ? TextAlignment.Center : align == "right" ? TextAlignment.Right : TextAlignment.Left;
        HorizontalAlignment horizontal = align == "center" ? Microsoft.UI.Xaml.HorizontalAlignment.Center : align == "right" ? Microsoft.UI.Xaml.HorizontalAlignment.Right : Microsoft.UI.Xaml.HorizontalAlignment.Left;
        var inkBrush = Theme.Brush("color.text.primary");
        // The "card" flag is honoured only for the Glass and Flat variants. Otherwise the frame
        // keeps zero padding and gets no surface styling or shadow.
        bool framed = Record.Style.Variant is PanelSurfaceVariant.Glass or PanelSurfaceVariant.Flat && Record.GetBool("card", false);
        var frame = new Border { Padding = framed ? new(D(14), D(8), D(14), D(8)) : new(0) };
        if (framed) Surfaces.Style(frame, Context, LayoutScale, Record.Style.Variant, Accent, false, false, SurfaceRadius(Theme.Double("radius.card")), default, false);
        var view = new Grid { ColumnSpacing = D(10), IsHitTestVisible = false };
        view.ColumnDefinitions.Add(new() { Width = GridLength.Auto });
        view.ColumnDefinitions.Add(new() { Width = new(1, GridUnitType.Star) });
        if (icon != null) view.Children.Add(Icon(icon, inkIconSize, AccentBrush));
        var stack = new StackPanel { Orientation = Microsoft.UI.Xaml.Controls.Orientation.Vertical, Spacing = D(2), VerticalAlignment = VerticalAlignment.Center };
        var title = MainText(text, "typography.body", inkBrush, alignment);
        title.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Stretch;
        stack.Children.Add(title);
        if (!string.IsNullOrEmpty(subtitle))
        {
            var subtitleText = Text(subtitle, "typography.caption", Theme.Brush("color.text.secondary"), alignment);
            subtitleText.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Stretch;
            stack.Children.Add(subtitleText);
        }
        Grid.SetColumn(stack, 1);
        // Without an icon the stack spans the row and each text block's own alignment places the
        // text. With an icon the stack itself is placed by align.
        stack.HorizontalAlignment = icon == null ? Microsoft.UI.Xaml.HorizontalAlignment.Stretch : horizontal;
        view.Children.Add(stack);
        frame.Child = view;
        Children.Add(framed ? Surfaces.WithShadow(frame, Context, LayoutScale, "shadow.card", false) : frame);
    }
}
