/*
 * Loads panel images through a host callback that maps a checked file name to a local path.
 * Rejected names, empty results, missing files and cancellation all give null, and a found file
 * gives a BitmapImage that points at it.
 */
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

namespace JalneTec.RalriTia.Panels.Renderer;

/// <summary>
/// Serves a referenced image by resolving its file name to a local file path through a host
/// callback.
/// </summary>
public sealed class ResolvedPanelAssetSource : IPanelAssetSource
{
    private readonly Func<string, CancellationToken, Task<string?>> resolvePath;

    public ResolvedPanelAssetSource(Func<string, CancellationToken, Task<string?>> resolvePath)
        => this.resolvePath = resolvePath;

    public async Task<ImageSource?> LoadAsync(string fileName, int pixelWidth, int pixelHeight, CancellationToken cancellationToken = default)
    {
        var safe = PanelBundle.SafeFileName(fileName);
        if (safe is null) return null;

        string? path;
        // Cancellation inside the callback returns null, but any other exception from it reaches
        // the caller.
        try { path = await resolvePath(safe, cancellationToken); }
        catch (OperationCanceledException) { return null; }
        // The callback may return null or empty, or a path that does not exist, and each of these
        // means no image.
        if (string.IsNullOrEmpty(path) || !File.Exists(path)) return null;

        return new BitmapImage
        {
            DecodePixelWidth = Math.Max(0, pixelWidth),
            UriSource = new Uri(path),
        };
    }
}
