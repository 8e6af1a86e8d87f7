/*
 * Fetches panel images from a server endpoint with an HTTP GET, sending the clamped size and the
 * escaped file name in the query. It adds a bearer token when one is available. The whole response
 * body is decoded into a BitmapImage, and the method returns null on a non-success status or an
 * HttpRequestException.
 */
using System.IO;
using System.Net.Http.Headers;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;

namespace JalneTec.RalriTia.Panels.Renderer;

/// <summary>
/// Serves a downsampled image from the server by filename, scaled to the requested size.
/// </summary>
public sealed class HttpPanelAssetSource : IPanelAssetSource
{
    private readonly HttpClient httpClient;
    /// <summary>
    /// The token is read once for each LoadAsync call, so each request carries whatever value the
    /// delegate returns at that moment.
    /// </summary>
    private readonly Func<string?> token;
    private readonly string? panelCode;

    /// <param name="panelCode">Optional panel code, sent along with each image request.</param>
    public HttpPanelAssetSource(HttpClient httpClient, Func<string?> token, string? panelCode = null)
    {
        this.httpClient = httpClient;
        this.token = token;
        this.panelCode = panelCode;
    }

    public async Task<ImageSource?> LoadAsync(string fileName, int pixelWidth, int pixelHeight, CancellationToken cancellationToken = default)
    {
        // Negative sizes are sent as 0; for example, (-1, 300) yields w=0&h=300.
        var w = Math.Max(0, pixelWidth);
        var h = Math.Max(0, pixelHeight);
        // The URL is relative, so the HttpClient needs a BaseAddress. The name and code are
        // escaped so that characters such as & or = cannot break the query.
        var url = $"/api/website/panel/image?name={Uri.EscapeDataString(fileName)}&w={w}&h={h}";
        if (!string.IsNullOrEmpty(panelCode))
            url += "&code=" + Uri.EscapeDataString(panelCode);

        using var req = new HttpRequestMessage(HttpMethod.Get, url);
        var t = token();
        // A null or empty token sends the request without an Authorization header.
        if (!string.IsNullOrEmpty(t))
            req.Headers.Authorization = new AuthenticationHeaderValue("Bearer", t);

        // Only HttpRequestException becomes null here; cancellation and decode errors still reach
        // the caller.
        try
        {
            using var resp = await httpClient.SendAsync(req, cancellationToken);
            if (!resp.IsSuccessStatusCode) return null;

            // The body is buffered in full so that it can be wrapped as the random-access stream
            // that SetSourceAsync needs.
            var bytes = await resp.Content.ReadAsByteArrayAsync(cancellationToken);
            var image = new BitmapImage();
            using var ms = new MemoryStream(bytes);
            await image.SetSourceAsync(ms.AsRandomAccessStream());
            return image;
        }
        catch (HttpRequestException)
        {
            return null;
        }
    }
}
