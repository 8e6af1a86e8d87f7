/*
 * Loads panel images from one folder on disk by file name. It returns null when
 * PanelBundle.SafeFileName rejects the name or the file is not there, and otherwise a BitmapImage
 * that points at the file.
 */
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

namespace JalneTec.RalriTia.Panels.Renderer;

/// <summary>
/// Serves assets from a directory on disk.
/// </summary>
public sealed class FolderPanelAssetSource : IPanelAssetSource
{
    private readonly string folder;

    public FolderPanelAssetSource(string folder) => this.folder = folder;

    public Task<ImageSource?> LoadAsync(string fileName, int pixelWidth, int pixelHeight, CancellationToken cancellationToken = default)
    {
        var safe = PanelBundle.SafeFileName(fileName);
        var path = safe is null ? "" : Path.Combine(folder, safe);
        if (safe is null || !File.Exists(path))
            return Task.FromResult<ImageSource?>(null);

        // The width is clamped so that a negative request such as -5 becomes 0, and a BitmapImage
        // decodes at its natural width when DecodePixelWidth is 0.
        return Task.FromResult<ImageSource?>(new BitmapImage
        {
            DecodePixelWidth = Math.Max(0, pixelWidth),
            UriSource = new Uri(path),
        });
    }
}
