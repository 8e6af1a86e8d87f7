using Microsoft.UI.Xaml.Media;

namespace JalneTec.RalriTia.Panels.Renderer
{
    /// <summary>
    /// Supplies a panel file's raster assets by file name.
    /// </summary>
    public interface IPanelAssetSource
    {
        /// <summary>Loads the image for a file name at the given pixel size.</summary>
        Task<ImageSource?> LoadAsync(string fileName, int pixelWidth, int pixelHeight, CancellationToken cancellationToken = default);
    }
}
