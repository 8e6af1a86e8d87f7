using Microsoft.Extensions.Logging;
using SkiaSharp;

namespace JalneTec.RalriTia.Services;

/// <summary>
/// Finds icons and logos in the image folder, scales them to the size asked for and keeps the
/// scaled copies in TEMP/img_cache until the image changes.
/// </summary>
public static class IconHelper
{
    private static readonly string[] Extensions = [".png", ".jpg", ".jpeg", ".webp"];

    private static string CacheFolder => Path.Combine(Path.GetTempPath(), "img_cache");

    /// <summary>
    /// Returns the path of the named image (with or without extension) in the image folder, or of
    /// the default image when there is none, scaled to fit width x height when both are above
    /// zero. Null when neither exists.
    /// </summary>
    public static string? GetIconName(ILogger log, string? name, string imageFolder, int width, int height, string? defaultImage = null)
    {
        string? file = FindImage(imageFolder, name) ?? FindImage(imageFolder, defaultImage) ?? FindImage(AppContext.BaseDirectory, defaultImage);
        if (file == null || width <= 0 || height <= 0)
            return file;

        string cached = Path.Combine(CacheFolder, $"{Path.GetFileNameWithoutExtension(file)}_{width}x{height}.png");
        try
        {
            if (File.Exists(cached) && File.GetLastWriteTimeUtc(cached) >= File.GetLastWriteTimeUtc(file))
                return cached;

            using var source = SKBitmap.Decode(file);
            if (source == null)
                return file;
            var scale = Math.Min((float)width / source.Width, (float)height / source.Height);
            if (scale >= 1)
                return file;

            using var scaled = source.Resize(new SKImageInfo(Math.Max(1, (int)(source.Width * scale)), Math.Max(1, (int)(source.Height * scale))), new SKSamplingOptions(SKFilterMode.Linear));
            using var data = scaled.Encode(SKEncodedImageFormat.Png, 100);
            Directory.CreateDirectory(CacheFolder);
            using (var output = File.Create(cached))
                data.SaveTo(output);
            return cached;
        }
        catch (Exception ex)
        {
            log.LogDebug(ex, "Image {File} could not be scaled: {Message}", file, ex.Message);
            return file;
        }
    }

    /// <summary>
    /// The variant of an image for a dark or light theme (name-dark.png, name-light.png) next to
    /// it, or null when there is none.
    /// </summary>
    public static string? GetThemeBasedIcon(string iconUri, bool dark)
    {
        string variant = Path.Combine(Path.GetDirectoryName(iconUri) ?? string.Empty,
            Path.GetFileNameWithoutExtension(iconUri) + (dark ? "-dark" : "-light") + Path.GetExtension(iconUri));
        return File.Exists(variant) ? variant : null;
    }

    public static Stream GetFileStreamFromUri(string uri)
    {
        string path = Uri.TryCreate(uri, UriKind.Absolute, out var parsed) && parsed.IsFile ? parsed.LocalPath : uri;
        return File.OpenRead(path);
    }

    /// <summary>Drops the scaled copies of one image, or the whole cache when no name is given.</summary>
    public static void ClearImageCache(string? fileName = null)
    {
        if (!Directory.Exists(CacheFolder))
            return;

        string pattern = fileName == null ? "*" : Path.GetFileNameWithoutExtension(fileName) + "_*";
        foreach (var file in Directory.GetFiles(CacheFolder, pattern))
        {
            try { File.Delete(file); } catch (IOException) { }
        }
        // The site icon is built from the logo, so it goes with any image change.
        try { File.Delete(Path.Combine(CacheFolder, "favicon.ico")); } catch (IOException) { }
    }

    private static string? FindImage(string folder, string? name)
    {
        if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty(folder))
            return null;
        if (Path.IsPathRooted(name))
            return File.Exists(name) ? name : null;

        string path = Path.Combine(folder, name);
        if (Path.HasExtension(name) && File.Exists(path))
            return path;
        return Extensions.Select(ext => path + ext).FirstOrDefault(File.Exists);
    }
}
