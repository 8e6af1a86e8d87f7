/*
 * Renders a square directional-pad widget. It draws a shadowed backdrop sized to the smaller frame
 * side, four transparent hit areas with chevron icons anchored to its edges, and an optional
 * center button. Each press goes through WirePress to InvokePart with the part name ("up", "down",
 * "left", "right" or "center"). The center button appears only when the record has a "center"
 * string, and shows an icon if PanelIcons knows that name or plain text otherwise. Activate
 * presses the center part when one is configured.
 */
using JalneTec.RalriTia.Panels.Renderer.Icons;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using System;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

public sealed class DPadWidget : PanelWidgetView
{
    public DPadWidget(PanelWidget record, PanelContext context) : base(record, context) { }
    /// <summary>
    /// Interactive when the binding has a tap action or at least one part; a null Binding or null
    /// Parts matches neither pattern, so the widget is then not interactive.
    /// </summary>
    public override bool IsInteractive => Record.Binding is { Tap: not null } or { Parts.Count: > 0 };
    /// <summary>
    /// Programmatic activation only ever fires the center part; with no "center" entry it does
    /// nothing.
    /// </summary>
    public override void Activate() { if (Record.GetString("center") is not null) InvokePart("center"); }

    protected override void Build()
    {
        // Takes the smaller frame side so the pad stays square, e.g. a 120×80 frame gives D(80)
        // for both dimensions.
        var size = D(Math.Min(FrameW, FrameH));
        var grid = new Grid { Width = size, Height = size, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center };
        var back = new Border { Width = size, Height = size };
        Surfaces.Style(back, Context, LayoutScale, Record.Style.Variant, Accent, false, false, PillRadius(size), opaque: Opaque);
        grid.Children.Add(Surfaces.WithShadow(back, Context, LayoutScale, "shadow.card", false));

        var iconTint = Theme.Brush("color.text.primary");
        // Each directional hit area is 30% of the pad side, so a pad of size 100 gets 30-unit
        // round targets, inset 4 units from the backdrop edge by the margin.
        var half = size * 0.30;
        foreach (var (part, icon, horizontal, vertical) in new[]
        {
            ("up", "chevron-up", HorizontalAlignment.Center, VerticalAlignment.Top),
            ("down", "chevron-down", HorizontalAlignment.Center, VerticalAlignment.Bottom),
            ("left", "chevron-left", HorizontalAlignment.Left, VerticalAlignment.Center),
            ("right", "chevron-right", HorizontalAlignment.Right, VerticalAlignment.Center)
        })
        {
            var glyph = PanelIconsFor(icon, size * 0.2, iconTint);
            var hit = new Border
            {
                Width = half, Height = half,
                CornerRadius = new CornerRadius(half / 2),
                Background = new SolidColorBrush(Microsoft.UI.Colors.Transparent),
                HorizontalAlignment = horizontal, VerticalAlignment = vertical,
                Margin = new Thickness(size * 0.04), Child = glyph
            };
            // The last callback swaps this hit area's background: the glass-active gradient while
            // pressed, and transparent again on release.
            WirePress(hit, hit, PanelSurfaceVariant.Glass, () => false, () => InvokePart(part), null, false, true,
                pressed => hit.Background = pressed ? Theme.Gradient("gradient.glassActive") : new SolidColorBrush(Microsoft.UI.Colors.Transparent));
            grid.Children.Add(hit);
        }

        if (Record.GetString("center") is { } center)
        {
            var centerSize = size * 0.34;
            var onFilled = Theme.Brush("color.text.onFilled");
            // Unknown icon names fall back to a text label in the on-filled colour, so a plain
            // caption also works as the center content.
            var centerIcon = PanelIcons.Exists(center) ? PanelIconsFor(center, size * 0.16, onFilled) : Text(center, "typography.label", onFilled);
            centerIcon.HorizontalAlignment = HorizontalAlignment.Center;
            centerIcon.VerticalAlignment = VerticalAlignment.Center;
            var centerFrame = new Border { Width = centerSize, Height = centerSize, HorizontalAlignment = HorizontalAlignment.Center, VerticalAlignment = VerticalAlignment.Center, Child = centerIcon };
            // Restyles the center as a filled accent surface and dims it to 85% while held; it is
            // called once with false so the button has its resting look before any input.
            void Lighting(bool pressed)
            {
                Surfaces.Style(centerFrame, Context, LayoutScale, PanelSurfaceVariant.Accent, Accent, true, pressed, PillRadius(centerSize));
                centerFrame.Opacity = pressed ? 0.85 : 1;
            }
            Lighting(false);
            WirePress(centerFrame, centerFrame, PanelSurfaceVariant.Accent, () => true, () => InvokePart("center"),
                onPressedChanged: Lighting);
            grid.Children.Add(centerFrame);
        }
        Children.Add(grid);
    }

    /// <summary>
    /// Creates a named icon at the given pixel size and centers it in its parent; used for the
    /// chevrons and the center glyph.
    /// </summary>
    private static FrameworkElement PanelIconsFor(string name, double sizePx, Brush tint)
    {
        var icon = PanelIcons.Create(name, sizePx, tint);
        icon.HorizontalAlignment = HorizontalAlignment.Center;
        icon.VerticalAlignment = VerticalAlignment.Center;
        return icon;
    }
}
