/*
 * Resolves an image path to a URI and hands out one shared BitmapImage for each URI and decode
 * size. The bitmap is created on the first request, inside a lock. Clear drops every entry.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Serilog;

using Windows.Foundation;

namespace JalneTec.RalriTia.Extensions;

public static class ImageSourceCache
{
    /// <summary>
    /// Keyed by resolved URI plus decode size, so one URI requested at two sizes yields two
    /// separate bitmaps.
    /// </summary>
    private static readonly Dictionary<string, BitmapImage> cache = new();
    private static readonly object lockObject = new();

    public static ImageSource? Get(string path, int decodePixelWidth = 0, int decodePixelHeight = 0)
    {
        if (string.IsNullOrEmpty(path))
            return null;

        Uri? uri;

        if (!Uri.TryCreate(path, UriKind.Absolute, out uri))
            if (!Uri.TryCreate("ms-appx:///" + path.TrimStart('/'), UriKind.Absolute, out uri))
            {
                Log.Warning("ImageSourceCache: Could not resolve path '{Path}' to a valid URI", path);

                return null;
            }

        string cacheKey = $"{uri}|{decodePixelWidth}x{decodePixelHeight}";

        lock (lockObject)
        {
            if (cache.TryGetValue(cacheKey, out var cachedBitmap))
                return cachedBitmap;

            var bi = new BitmapImage();

            if (decodePixelWidth > 0)
                bi.DecodePixelWidth = decodePixelWidth;
            if (decodePixelHeight > 0)
                bi.DecodePixelHeight = decodePixelHeight;

            bi.ImageFailed += (_, e) => Log.Warning("ImageSourceCache: decode failed for {Key}: {Error}", cacheKey, e.ErrorMessage);
            bi.UriSource = uri;
            // The bitmap is stored before its decode runs, so every later call with this key gets
            // this same instance whatever its decode outcome.
            cache[cacheKey] = bi;

            return bi;
        }
    }

    public static void Clear()
    {
        lock (lockObject)
            cache.Clear();
    }
}
