/*
 * Shows a named icon at a fixed square size. Construction, each registered property change and any
 * Foreground change all go through Rebuild. Rebuild sets Width and Height to Size and then
 * replaces Content: null for an empty name, a panel glyph when AppIcons.Exists accepts the name,
 * and otherwise an Image from ImageSourceCache at the rounded pixel size. CreateFontIcon is a
 * separate static helper that builds Lucide font icons from one shared FontFamily.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI;
using JalneTec.RalriTia.Extensions;
using JalneTec.RalriTia.Panels.Renderer.Icons;
using JalneTec.RalriTia.Panels.Icons;

namespace JalneTec.RalriTia.Views;
public sealed partial class AppIcon : ContentControl
{
    public static readonly DependencyProperty IconProperty =
        DependencyProperty.Register(nameof(Icon), typeof(string), typeof(AppIcon),
            new PropertyMetadata(null, OnChanged));

    public static readonly DependencyProperty SizeProperty =
        DependencyProperty.Register(nameof(Size), typeof(double), typeof(AppIcon),
            new PropertyMetadata(40.0, OnChanged));

    /// <summary>
    /// Optional explicit glyph size. If not set (NaN), defaults to 80% of <see cref="Size"/>.
    /// </summary>
    public static readonly DependencyProperty GlyphSizeProperty =
        DependencyProperty.Register(nameof(GlyphSize), typeof(double), typeof(AppIcon),
            new PropertyMetadata(double.NaN, OnChanged));

    /// <summary>
    /// Glyph opacity (0..1). Use e.g. 0.53 for 135/255.
    /// </summary>
    public static readonly DependencyProperty GlyphOpacityProperty =
        DependencyProperty.Register(nameof(GlyphOpacity), typeof(double), typeof(AppIcon),
            new PropertyMetadata(1.0, OnChanged));


    public AppIcon()
    {
        IsTabStop = false;
        HorizontalContentAlignment = HorizontalAlignment.Center;
        VerticalContentAlignment = VerticalAlignment.Center;

        // Repaint monochrome panel glyphs when foreground changes (e.g. light/dark tinting)
        RegisterPropertyChangedCallback(Control.ForegroundProperty,
            (sender, _) => ((AppIcon)sender).Rebuild());

        // Runs once with the defaults, so a fresh control already has Size 40 applied as its Width
        // and Height even with no Icon set.
        Rebuild();
    }

    public string Icon
    {
        get => (string)GetValue(IconProperty);
        set => SetValue(IconProperty, value);
    }

    public double Size
    {
        get => (double)GetValue(SizeProperty);
        set => SetValue(SizeProperty, value);
    }

    /// <summary>
    /// Optional explicit glyph size. If not set, it defaults to 80% of <see cref="Size"/>.
    /// </summary>
    public double GlyphSize
    {
        get => (double)GetValue(GlyphSizeProperty);
        set => SetValue(GlyphSizeProperty, value);
    }

    /// <summary>
    /// Glyph opacity (0..1). Use e.g. 0.53 for 135/255.
    /// </summary>
    public double GlyphOpacity
    {
        get => (double)GetValue(GlyphOpacityProperty);
        set => SetValue(GlyphOpacityProperty, value);
    }


    private static FontFamily lucideFont;

    public static FontIcon CreateFontIcon(string name) {
        // The font family is created on first use and then shared by every icon this helper
        // returns.
        if (lucideFont == null)
        {
            lucideFont = new FontFamily("ms-appx:///Assets/Fonts/Lucide/lucide-jalnetec.ttf#lucide");
        }
        // A name missing from LucideIcons.Glyphs yields an icon with an empty glyph rather than an
        // exception.
        return new FontIcon
        {
            FontFamily = lucideFont,
            Glyph = LucideIcons.Glyphs.TryGetValue(name, out var c) ? c.ToString() : string.Empty
        };
    }

    private static void OnChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        => ((AppIcon)d).Rebuild();

    private void Rebuild()
    {
        // Force the container to the desired size (keeps inline icons consistent)
        Width = Size;
        Height = Size;

        var name = Icon;
        // Width and Height are already set at this point, so an empty name still reserves the
        // square space while showing nothing.
        if (string.IsNullOrEmpty(name))
        {
            Content = null;
            return;
        }

        // 1) Panel icon via PanelIcons
        if (AppIcons.Exists(name))
        {
            // NaN marks GlyphSize as unset, and the glyph is then 80 percent of Size, rounded:
            // Size 42 gives 33.6, which rounds to 34.
            double glyphPx = double.IsNaN(GlyphSize) ? Math.Round(Size * 0.8) : GlyphSize;
            // Gray is used only when Foreground is null, and the Foreground callback in the
            // constructor rebuilds this glyph when the tint changes.
            var icon = PanelIcons.Create(name, glyphPx, Foreground ?? new SolidColorBrush(Colors.Gray));
            icon.Opacity = GlyphOpacity;
            Content = icon;
            return;
        }

        // 2) Fallback: asset icon (local asset or URL) via ImageSourceCache
        int px = (int)Math.Round(Size);
        Content = new Image
        {
            Source = ImageSourceCache.Get(name, px, px),
            Width = Size,
            Height = Size,
            Stretch = Stretch.Uniform
        };
    }
}
