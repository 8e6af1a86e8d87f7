using System.Collections.Concurrent;

namespace JalneTec.RalriTia;

/// <summary>
/// Resolves theme colours from a builder ThemeHint, independent of the host OS theme,
/// so the user setting decides here, not the host.
/// </summary>
public static class ThemeColorProvider
{
    /// <summary>Raised by <see cref="NotifyThemeChanged"/> so cached widgets can re-read their colours.</summary>
    public static event EventHandler? ThemeChanged;

    /// <summary>
    /// Called when <see cref="ThemeBasedUriConverter"/> applies a new theme dictionary, so the
    /// dictionary variants this class reads from have been swapped too.
    /// </summary>
    public static void NotifyThemeChanged()
    {
        // Clear the cache before raising the event, so handlers that re-read their colours get the
        // new theme's values.
        cache.Clear();
        ThemeChanged?.Invoke(null, EventArgs.Empty);
    }

    // Keyed by role and the current theme, so each role is resolved once per theme rather than
    // on every read.
    private static readonly ConcurrentDictionary<(string role, bool isDark), Windows.UI.Color> cache = new();

    /// <summary>The theme colour for a builder ThemeHint role.</summary>
    public static Windows.UI.Color GetColor(string role)
    {
        var isDark = ThemeBasedUriConverter.IsDarkMode;
        // On a concurrent miss, GetOrAdd may resolve the same key more than once. Only one result
        // is stored.
        return cache.GetOrAdd((role, isDark), key => ResolveColor(key.role, key.isDark));
    }

    /// <summary>Theme-resolved solid brush for a builder ThemeHint role, for runtime (non-binding) use.</summary>
    public static Microsoft.UI.Xaml.Media.SolidColorBrush GetBrush(string role) => new(GetColor(role));

    private static Windows.UI.Color ResolveColor(string role, bool isDark)
    {
        var themeKey = isDark ? "Dark" : "Light";
        if (Microsoft.UI.Xaml.Application.Current is not null &&
            TryResolve(Microsoft.UI.Xaml.Application.Current.Resources, themeKey, role + "Color", out var uiColor))
        {
            return uiColor;
        }

        // A missing role throws rather than falling back to a default. Nothing is cached, so the
        // next call tries again.
        throw new ArgumentException($"Theme resource {role}Color not found for theme {themeKey}", nameof(role));
    }

    private static bool TryResolve(Microsoft.UI.Xaml.ResourceDictionary dictionary, string themeKey, string key, out Windows.UI.Color color)
    {
        // Read the requested theme's dictionary first, then walk the merged dictionaries.
        if (dictionary.ThemeDictionaries.TryGetValue(themeKey, out var themeValue) &&
            themeValue is Microsoft.UI.Xaml.ResourceDictionary themeDict &&
            themeDict.TryGetValue(key, out var value))
        {
            // Only a Color or a SolidColorBrush counts. Any other value type falls through to the
            // merged dictionaries.
            if (value is Windows.UI.Color uiColor)
            {
                color = uiColor;
                return true;
            }

            if (value is Microsoft.UI.Xaml.Media.SolidColorBrush brush)
            {
                color = brush.Color;
                return true;
            }
        }

        // Later merged dictionaries override earlier ones, matching static resource lookup order.
        for (var i = dictionary.MergedDictionaries.Count - 1; i >= 0; i--)
        {
            // Recursion means nested merged dictionaries are searched depth-first, each one theme
            // dictionary first.
            if (TryResolve(dictionary.MergedDictionaries[i], themeKey, key, out color))
            {
                return true;
            }
        }

        color = default;
        return false;
    }
}
