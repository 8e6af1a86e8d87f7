/*
 * Styles a Border's corners, border thickness and brushes from theme tokens by surface variant and
 * by the pressed, active and opaque states. It also wraps widget content in whatever shadow the
 * effect set selects. In prerendered mode, WithShadow reads a Border's corner radius back, so
 * Style should run on that border first for the shadow to match its corners.
 */
using System;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

// Surface styling shared by the widgets: corner radius, the variant brushes and gradients,
// and the mode-aware shell shadow.
public static class Surfaces
{
    /// <summary>
    /// Design sizes such as radiusDesign are multiplied by scale. The accent string completes a
    /// theme accent key. rawColor affects only the filled variant, and opaque affects only glass.
    /// </summary>
    public static void Style(Border border, PanelContext context, double scale, PanelSurfaceVariant variant, string accent, bool active,
                             bool pressed, double radiusDesign, Windows.UI.Color? rawColor = null, bool opaque = false)
    {
        JalneTec.RalriTia.Panels.Renderer.Theming.PanelTheme theme = context.Theme;
        border.CornerRadius = new CornerRadius(radiusDesign * scale);
        // The thickness is clamped so it never drops below 1. For example, a 0.5 token at scale 1
        // still gives 1.
        border.BorderThickness = new Thickness(Math.Max(1, theme.Double("size.border") * scale));
        switch (variant)
        {
            case PanelSurfaceVariant.Filled:
                // A raw colour takes precedence over the active gradient. When pressed, the colour
                // is lightened 15% toward white. The border is a 25% lighter tint, unless the
                // surface is active, in which case it uses the primary text brush.
                if (rawColor is Windows.UI.Color color)
                {
                    border.Background = new SolidColorBrush(pressed ? Lighten(color, 0.15) : color);
                    border.BorderBrush = active ? theme.Brush("color.text.primary") : new SolidColorBrush(Lighten(color, 0.25));
                }
                else if (active)
                {
                    border.Background = theme.Gradient("gradient.accent");
                    border.BorderBrush = theme.Brush("color.accent." + accent);
                }
                else
                {
                    border.Background = theme.Brush(pressed ? "color.surface.filledPressed" : "color.surface.filled");
                    border.BorderBrush = theme.Brush("color.surface.glassBorder");
                }
                break;
            case PanelSurfaceVariant.Outline:
                // Pressed takes precedence over active, so a pressed active outline shows the
                // pressed glass brush rather than the active gradient.
                border.Background = pressed ? theme.Brush("color.surface.glassPressed") : (active ? theme.Gradient("gradient.glassActive") : new SolidColorBrush(Microsoft.UI.Colors.Transparent));
                border.BorderBrush = active ? theme.Brush("color.accent." + accent) : theme.Brush("color.surface.outline");
                break;
            case PanelSurfaceVariant.Ghost:
                border.Background = pressed ? theme.Brush("color.surface.glassPressed") : new SolidColorBrush(Microsoft.UI.Colors.Transparent);
                border.BorderBrush = new SolidColorBrush(Microsoft.UI.Colors.Transparent);
                break;
            default: // Glass
                if (opaque)
                {
                    border.Background = pressed ? theme.Brush("color.surface.filledPressed")
                                                : theme.Brush("color.surface.opaque");
                }
                else
                {
                    border.Background = pressed ? theme.Brush("color.surface.glassPressed")
                                         : (active ? theme.Gradient("gradient.glassActive") : theme.Gradient("gradient.glass"));
                }
                border.BorderBrush = active ? theme.Brush("color.accent." + accent) : theme.Brush("color.surface.glassBorder");
                break;
        }
    }

    // Wrap widget content with the mode's shell shadow: Compositor (or a glow) = a ShadowContainer
    // holding the token shadow and the optional glow, Prerendered = a prerendered shadow drawn
    // BEHIND the content, any other mode leaves the content as it is.
    public static FrameworkElement WithShadow(FrameworkElement content, PanelContext context, double scale, string shadowToken, bool glow)
    {
        JalneTec.RalriTia.Panels.Theming.PanelEffectSet effects = context.Effects;
        bool glowing = glow && effects.Glow;
        FrameworkElement result = content;
        // The container is built for compositor shadows, or for a glow alone in any other mode. In
        // prerendered mode, this container may itself be wrapped further below.
        if (effects.Shadows == JalneTec.RalriTia.Panels.Theming.PanelShadowMode.Compositor || glowing)
        {
            Uno.Toolkit.UI.ShadowCollection collection = new();
            if (effects.Shadows == JalneTec.RalriTia.Panels.Theming.PanelShadowMode.Compositor)
            {
                collection.Add(MakeShadow(context.Theme.Shadow(shadowToken), scale));
            }
            if (glowing)
            {
                collection.Add(MakeShadow(context.Theme.Shadow("shadow.glow"), scale));
            }
            Uno.Toolkit.UI.ShadowContainer container = new() { Content = content, Shadows = collection, IsTabStop = false };
            result = container;
        }
        if (effects.Shadows != JalneTec.RalriTia.Panels.Theming.PanelShadowMode.Prerendered)
        {
            return result;
        }
        // Corner radius follows the same source the Border uses.
        double radius;
        // The radius is converted back to design units because PrerenderedShadow.Create takes
        // scale separately. A non-positive scale would divide by zero, so it yields 0. For
        // example, a Border with CornerRadius 24 at scale 2 gives 12; only the top-left corner is
        // used.
        if (scale <= 0)
        {
            radius = 0;
        }
        else if (content is Border border)
        {
            radius = border.CornerRadius.TopLeft / scale;
        }
        else if (content is Ellipse ellipse)
        {
            // An unset (NaN) width gives 0. A width of 80 at scale 2 gives 80 / 2 / 2 = 20.
            radius = double.IsNaN(ellipse.Width) ? 0 : ellipse.Width / 2 / scale;
        }
        else
        {
            radius = 0;
        }
        double shadowedRadius = radius;
        PrerenderedShadow? first = PrerenderedShadow.Create(context.Theme.Shadow(shadowToken), shadowedRadius, scale, context.PixelRatio);
        if (first is null)
        {
            return result;
        }
        // The shadow sits BEHIND the content; the wrapper takes over the content's size and placement.
        Grid overlay = new()
        {
            Width = result.Width,
            Height = result.Height,
            HorizontalAlignment = result.HorizontalAlignment,
            VerticalAlignment = result.VerticalAlignment,
            Margin = result.Margin,
        };
        // The overlay now carries the margin and alignment, so the content is reset to fill it.
        // Leaving the margin on the content would apply it twice.
        result.Margin = new Thickness(0);
        result.HorizontalAlignment = HorizontalAlignment.Stretch;
        result.VerticalAlignment = VerticalAlignment.Stretch;
        // The shadow is added first so it is drawn beneath the content.
        overlay.Children.Add(first);
        overlay.Children.Add(result);
        return overlay;
    }

    /// <summary>
    /// Colour and opacity pass through unchanged. Offsets, blur and spread are design values
    /// multiplied by scale; for example, blur 8 at scale 1.5 becomes 12.
    /// </summary>
    public static Uno.Toolkit.UI.Shadow MakeShadow(JalneTec.RalriTia.Panels.Renderer.Theming.PanelShadowToken token, double scale)
    {
        return new Uno.Toolkit.UI.Shadow
        {
            Color = token.Color,
            Opacity = token.Opacity,
            OffsetX = token.OffsetX * scale,
            OffsetY = token.OffsetY * scale,
            BlurRadius = token.Blur * scale,
            Spread = token.Spread * scale,
        };
    }

    /// <summary>
    /// Each channel moves toward 255 by the given fraction of its distance, and alpha is kept. For
    /// example, R 100 with 0.15 gives 100 + 155 × 0.15 = 123.25, truncated to 123.
    /// </summary>
    public static Windows.UI.Color Lighten(Windows.UI.Color c, double amount)
    {
        return Windows.UI.Color.FromArgb(c.A, (byte)Math.Min(255, c.R + ((255 - c.R) * amount)), (byte)Math.Min(255, c.G + ((255 - c.G) * amount)), (byte)Math.Min(255, c.B + ((255 - c.B) * amount)));
    }

    /// <summary>
    /// Weighted brightness, from 0 for black to 1 for white. Pure green (0,255,0) gives 0.587.
    /// </summary>
    public static double Luma(Windows.UI.Color c)
    {
        return ((0.299 * c.R) + (0.587 * c.G) + (0.114 * c.B)) / 255d;
    }
}
