/*
 * Draws a rounded-rectangle shadow as one nine-patch draw of a bitmap taken from
 * PrerenderedShadowCache. Create folds the theme token, corner radius and combined device scale
 * into a key. The constructor derives the patch insets from that key and grows the element outward
 * by them through a negative margin. Each render converts the area to device pixels, fetches a new
 * bitmap only when the core size changes, and stretches it over the whole area.
 */
using JalneTec.RalriTia.Panels.Renderer.Theming;
using JalneTec.RalriTia.Panels.Theming;
using SkiaSharp;
using Uno.WinUI.Graphics2DSK;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

/// <summary>
/// This widget family's prerendered shadow effect: a single nine-patch draw of a cached
/// shadow bitmap (§3.5 2066).
/// </summary>
public sealed class PrerenderedShadow : SKCanvasElement
{
    private readonly PanelShadowKey key;
    private readonly PanelShadowPatch patch;
    private readonly float pixelRatio;
    private PanelShadowBitmapKey bitmapKey;
    private SKImage? image;

    private PrerenderedShadow(PanelShadowKey key, double pixelRatio)
    {
        this.key = key;
        this.patch = PanelShadowPatch.For(key);
        this.pixelRatio = (float)pixelRatio;
        IsHitTestVisible = false;
        // Patch insets are in device pixels, so dividing by the ratio turns them into layout
        // units; the shadow then spills past the slot the element is laid out in.
        Margin = new Thickness(
            -patch.Left / pixelRatio, -patch.Top / pixelRatio,
            -patch.Right / pixelRatio, -patch.Bottom / pixelRatio);
    }

    public static PanelShadowKey KeyFor(PanelShadowToken token, double radiusDesign,
        double layoutScale, double pixelRatio) =>
        PanelShadowKey.For((uint)((token.Color.A << 24) | (token.Color.R << 16)
                | (token.Color.G << 8) | token.Color.B),
            token.Opacity, token.OffsetX, token.OffsetY, token.Blur, token.Spread, radiusDesign,
            layoutScale * pixelRatio);

    public static PrerenderedShadow? Create(PanelShadowToken token, double radiusDesign,
        double layoutScale, double pixelRatio)
    {
        // A fully transparent shadow or an unscaled view gets no element; a non-positive pixel
        // ratio falls back to 1.
        if (token.Opacity <= 0 || token.Color.A == 0 || layoutScale <= 0) return null;
        var ratio = pixelRatio > 0 ? pixelRatio : 1d;
        return new PrerenderedShadow(KeyFor(token, radiusDesign, layoutScale, ratio), ratio);
    }

    protected override void RenderOverride(SKCanvas canvas, Windows.Foundation.Size area)
    {
        if (area.Width <= 0 || area.Height <= 0) return;
        var width = (float)area.Width * pixelRatio;
        var height = (float)area.Height * pixelRatio;
        // Example: a 100×40 area at ratio 2 is 200×80 device px; with 10 px insets on every side
        // the core is 180×60.
        var coreWidth = (int)Math.Round(width) - patch.Left - patch.Right;
        var coreHeight = (int)Math.Round(height) - patch.Top - patch.Bottom;
        if (coreWidth <= 0 || coreHeight <= 0) return;
        var key = PanelShadowBitmapKey.For(this.key, patch, coreWidth, coreHeight);
        // The held image is reused until the bitmap key changes.
        if (image is null || key != bitmapKey)
        {
            bitmapKey = key;
            image = PrerenderedShadowCache.Get(key, patch);
        }
        // The stretchable centre is one pixel in the middle of the key's core, so corners and
        // edges keep their blurred pixels and only that pixel fills the rest.
        var center = patch.Left + key.CoreWidth / 2;
        var middle = patch.Top + key.CoreHeight / 2;
        canvas.Save();
        // Drawing in device pixels maps the bitmap one to one onto the screen.
        canvas.Scale(1f / pixelRatio);
        canvas.DrawImageNinePatch(image,
            new SKRectI(center, middle, center + 1, middle + 1),
            SKRect.Create(0, 0, width, height), SKFilterMode.Linear);
        canvas.Restore();
    }
}
