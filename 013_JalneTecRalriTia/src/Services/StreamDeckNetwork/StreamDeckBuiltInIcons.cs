using System.Collections.Concurrent;

using JalneTec.RalriTia.Panels.Icons;

using SkiaSharp;

namespace JalneTec.RalriTia.Services.StreamDeckNetwork;

/// <summary>
/// Vector source for built-in skin glyphs on Stream Deck keys: a name resolves through
/// <see cref="AppIcons"/> to its <see cref="LucideIcons"/> SVG path geometry, parsed once and cached.
/// </summary>
public static class StreamDeckBuiltInIcons
{
    /// <summary>
    /// Unknown names are cached as null as well, so repeated misses skip re-resolving and
    /// re-parsing. The cached SKPath instances are shared across all callers.
    /// </summary>
    private static readonly ConcurrentDictionary<string, SKPath?> Cache =
        new(StringComparer.Ordinal);

    /// <summary>
    /// The vector glyph for a skin built-in name (an optional ".png" suffix is ignored), or null
    /// when the name is unknown here.
    /// </summary>
    public static SKPath? Find(string iconName)
    {
        var key = NormalizeName(iconName);

        // An empty key, whether from blank input or a rejected path-like name, returns null
        // without touching the cache.
        return key.Length == 0 ? null : Cache.GetOrAdd(key, Load);
    }

    /// <summary>Trims the requested name and strips the optional ".png" extension; names with path segments come back empty.</summary>
    internal static string NormalizeName(string iconName)
    {
        var name = (iconName ?? string.Empty).Trim();

        if (name.EndsWith(".png", StringComparison.OrdinalIgnoreCase))
            name = name[..^4];

        // No path segments, folders, or traversal.
        return name.IndexOfAny(['/', '\\']) >= 0 || name.Contains("..", StringComparison.Ordinal)
            ? string.Empty
            : name;
    }

    private static SKPath? Load(string key)
    {
        var builtIn = AppIcons.ResolveName(key);

        // Assumes every name AppIcons resolves has an entry in LucideIcons.Geometry; a missing
        // entry throws inside GetOrAdd, and nothing is cached for it.
        return builtIn is not null ? SKPath.ParseSvgPathData(LucideIcons.Geometry[builtIn]) : null;
    }
}
