/*
 * Keeps rendered shadow bitmaps keyed by shadow, core size and patch, shared by every shadow
 * element behind one lock. Get returns a stored image or renders and stores a new one, counting
 * renders in Rendered. Render paints a blurred rounded rectangle into a fresh surface.
 */
using JalneTec.RalriTia.Panels.Theming;
using SkiaSharp;
using Uno.WinUI.Graphics2DSK;

namespace JalneTec.RalriTia.Panels.Renderer.Widgets;

/// <summary>
/// Bounded nine-patch corpora: distinct shadow × core-bucket × ratio-bucket classes, never card area.
/// </summary>
public static class PrerenderedShadowCache
{
    public const int MaxEntries = 256;
    private static readonly Dictionary<PanelShadowBitmapKey, SKImage> Images = new();
    private static readonly object Sync = new();

    public static int Rendered { get; private set; }

    public static int Count
    {
        get { lock (Sync) return Images.Count; }
    }

    public static SKImage Get(PanelShadowBitmapKey key, PanelShadowPatch patch)
    {
        lock (Sync)
        {
            if (Images.TryGetValue(key, out var image)) return image;
            // At the cap the whole dictionary is emptied rather than one entry evicted, so the
            // next distinct keys all render again.
            if (Images.Count >= MaxEntries) Images.Clear();
            image = Render(key, patch);
            Images[key] = image;
            Rendered++;
            return image;
        }
    }

    public static SKImage Render(PanelShadowBitmapKey bitmap, PanelShadowPatch patch)
    {
        var key = bitmap.Shadow;
        var info = new SKImageInfo(patch.WidthFor(bitmap.CoreWidth),
            patch.HeightFor(bitmap.CoreHeight), SKColorType.Rgba8888, SKAlphaType.Premul);
        using var surface = SKSurface.Create(info);
        var canvas = surface.Canvas;
        canvas.Clear(SKColors.Transparent);
        var spread = (float)key.SpreadPixels;
        var core = SKRect.Create(patch.Left, patch.Top, bitmap.CoreWidth, bitmap.CoreHeight);
        // Spread grows the rectangle and the offset shifts it, both within the patch insets.
        core.Inflate(spread, spread);
        core.Offset((float)key.OffsetXPixels, (float)key.OffsetYPixels);
        // The radius is capped at half the shorter core side before spread is added; e.g. radius
        // 12 on a 180×20 core gives 10, plus spread 2 is 12.
        var radius = Math.Max(0f, Math.Min((float)key.RadiusPixels,
            Math.Min(bitmap.CoreWidth, bitmap.CoreHeight) / 2f) + spread);
        // Token alpha times opacity, e.g. 255 × 0.3 rounds to 77.
        var alpha = (byte)Math.Round(((key.Argb >> 24) & 0xFF) * key.Opacity);
        using var paint = new SKPaint
        {
            IsAntialias = true,
            Color = new SKColor((byte)(key.Argb >> 16), (byte)(key.Argb >> 8), (byte)key.Argb, alpha),
        };
        if (patch.Sigma > 0) paint.MaskFilter = SKMaskFilter.CreateBlur(SKBlurStyle.Normal, (float)patch.Sigma);
        // A rectangle shrunk to nothing by negative spread leaves the bitmap transparent.
        if (core.Width > 0 && core.Height > 0) canvas.DrawRoundRect(core, radius, radius, paint);
        return surface.Snapshot();
    }
}
