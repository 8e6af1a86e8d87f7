namespace JalneTec.RalriTia.Common;

/// <summary>
/// Domain helpers for shortlink generation.
/// </summary>
public static class ShortlinkUrlHelper
{
    /// <summary>
    /// Base URL for JalneTec shortlinks.
    /// </summary>
    public const string BaseUrl = "https://link.showlight.example";

    /// <summary>
    /// Help center path. This only points to the Help Center home page and does not imply a specific tip exists.
    /// </summary>
    public const string HelpPath = "r/help";

    /// <summary>
    /// Documentation center path.
    /// </summary>
    public const string DocsPath = "r/docs";

    /// <summary>
    /// Short support URL for getting-started flows.
    /// </summary>
    public const string GettingStartedPath = "r/getting-started";

    /// <summary>
    /// JalneTec website path.
    /// </summary>
    public const string WwwPath = "r/www";

    /// <summary>
    /// Shortlink for the JalneTec help center.
    /// </summary>
    public static string HelpUrl => BuildUrl(HelpPath);

    /// <summary>
    /// Shortlink for the getting-started support.
    /// </summary>
    public static string GettingStartedUrl => BuildUrl(GettingStartedPath);

    /// <summary>
    /// Shortlink for the JalneTec website.
    /// </summary>
    public static string WwwUrl => BuildUrl(WwwPath);

    /// <summary>
    /// Builds a JalneTec shortlink URL for the specified path.
    /// </summary>
    /// <param name="path">Shortlink path without leading or trailing slash requirements.</param>
    /// <returns>Complete shortlink URL.</returns>
    public static string BuildUrl(string path)
    {
        // Null, empty or whitespace paths throw ArgumentException.
        ArgumentException.ThrowIfNullOrWhiteSpace(path);
        // Leading and trailing slashes are stripped so the join has exactly one: "/r/help/"
        // becomes BaseUrl + "/r/help".
        return $"{BaseUrl}/{path.Trim('/')}";
    }

    /// <summary>
    /// Builds a JalneTec documentation shortlink for the specified page without verifying that the page exists.
    /// </summary>
    /// <param name="page">Documentation page or section identifier.</param>
    /// <returns>Complete documentation shortlink URL.</returns>
    public static string BuildDocsUrl(string page)
    {
        ArgumentException.ThrowIfNullOrWhiteSpace(page);
        // The page is slash-trimmed and then percent-encoded, so inner slashes become %2F.
        return $"{BuildUrl(DocsPath)}?page={Uri.EscapeDataString(page.Trim('/'))}";
    }

    /// <summary>
    /// Builds a v1 shortlink URL with hardware and source parameters.
    /// </summary>
    public static string BuildShortlinkUrl(string path, string hwid, string src) =>
        $"{BuildUrl(path)}?hwid={Uri.EscapeDataString(hwid)}&src={src}&v=1";

    /// <summary>
    /// True if <paramref name="url"/> is a legacy vby.io support URL that should be upgraded to Help Center.
    /// </summary>
    public static bool IsLegacyVbyIoSupportUrl(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
            return false;

        var trimmed = url.Trim().TrimEnd('/');

        return trimmed.Equals("https://vby.io/699601", StringComparison.OrdinalIgnoreCase)
               || trimmed.Equals("http://vby.io/699601", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// True if <paramref name="url"/> is a legacy marketing-site URL that should be upgraded to the website shortlink.
    /// </summary>
    public static bool IsLegacyMarketingUrl(string url)
    {
        if (string.IsNullOrWhiteSpace(url))
            return false;

        // Only the bare host matches; any path after the domain is not a legacy marketing URL.
        var trimmed = url.Trim().TrimEnd('/');

        return trimmed.Equals("https://showlight.example", StringComparison.OrdinalIgnoreCase)
               || trimmed.Equals("http://showlight.example", StringComparison.OrdinalIgnoreCase)
               || trimmed.Equals("https://www.showlight.example", StringComparison.OrdinalIgnoreCase)
               || trimmed.Equals("http://www.showlight.example", StringComparison.OrdinalIgnoreCase);
    }
}
