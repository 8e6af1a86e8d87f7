using System;
using Microsoft.UI.Xaml;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

/// <summary>Pure ornament — never taps.</summary>
public sealed class IconWidget : PanelWidgetView
{
    public IconWidget(PanelWidget record, PanelContext context) : base(record, context) { }

    protected override void Build()
    {
        // accent: "text" draws ornament ink — headline glyphs read as titles, not theme accents.
        var tint = Record.Style.Accent == "text" ? Theme.Brush("color.text.primary") : AccentBrush;
        // The glyph scales to whichever axis is shorter.
        double span = Math.Min(FrameW, FrameH);
        // A missing icon name falls back to "circle".
        var host = Icon(Record.GetString("icon") ?? "circle", span, tint);
        host.HorizontalAlignment = Microsoft.UI.Xaml.HorizontalAlignment.Center;
        host.VerticalAlignment = VerticalAlignment.Center;
        Children.Add(host);
    }
}
