using System.Drawing;

using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;

using Microsoft.Extensions.Logging;

using SkiaSharp;

namespace JalneTec.RalriTia.Services.StreamDeckNetwork;

/// <summary>
/// A hold-to-trigger key's cached background state: the base image is rendered once and every
/// hold tick composites only the progress fill onto it.
/// </summary>
public sealed class StreamDeckHoldVisual : IDisposable
{
    private readonly bool rotate180;
    private readonly Color backColor;

    private SKBitmap baseImage;
    private readonly object gate = new();

    private StreamDeckHoldVisual(SKBitmap baseImage, bool rotate180, Color backColor)
    {
        this.baseImage = baseImage;
        this.rotate180 = rotate180;
        this.backColor = backColor;
    }

    /// <summary>
    /// Renders the base for the assignment's current state; null when rendering fails (the caller
    /// keeps the current face).
    /// </summary>
    public static StreamDeckHoldVisual TryCreate(
        ILogger log,
        string imageFolder,
        ControlSurfaceAssignment assignment,
        ControlSurfaceBank activeBank,
        int width,
        int height,
        bool buttonState,
        bool rotate180,
        string valueText = null)
    {
        // No appearance means there is no base to cache, so the caller keeps the current face.
        if (assignment.Appearance is null)
            return null;

        try
        {
            var effective = StreamDeckKeyImageRenderer.ResolveEffectiveAppearance(assignment.Appearance, activeBank);
            // The fill's background uses the colour of the current button state; an unparsable
            // colour falls back to black.
            var backColor = ColorHelper.GetColor(buttonState ? effective.BackgroundActive : effective.BackgroundInactive) ?? Color.Black;
            var baseImage = StreamDeckKeyImageRenderer.Render(
                log, imageFolder, effective.Appearance,
                assignment.Label ?? string.Empty,
                width, height, buttonState, valueText);

            return new StreamDeckHoldVisual(baseImage, rotate180, backColor);
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Failed to render hold base for assignment {Id}: {Message}", assignment.ControlSurfaceAssignmentId, ex.Message);

            return null;
        }
    }

    /// <summary>The full button JPEG for one progress frame (0..1), or null when already disposed.</summary>
    public byte[] TryRenderFrame(double progress)
    {
        lock (gate)
        {
            // Dispose may run while hold ticks are still arriving; after that, frames return null
            // rather than touching a freed bitmap.
            if (baseImage is null)
                return null;

            // The base bitmap is left unchanged; each tick draws onto a fresh copy that is
            // disposed after encoding.
            using var composed = StreamDeckKeyImageRenderer.DrawHoldProgress(baseImage, progress, backColor, rotate180);

            // JPEG quality 90. rotate180 is passed again so the encoder can rotate the finished
            // image.
            return StreamDeckKeyImageRenderer.EncodeJpeg(composed, 90, rotate180);
        }
    }

    public void Dispose()
    {
        lock (gate)
        {
            // Under the same lock as TryRenderFrame, so a frame never reads the bitmap
            // mid-dispose. A second Dispose call does nothing.
            baseImage?.Dispose();
            baseImage = null;
        }
    }
}
