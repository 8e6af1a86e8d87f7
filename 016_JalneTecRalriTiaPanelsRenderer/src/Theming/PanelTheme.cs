/*
 * Resolves a theme reference into token lookups backed by a generated XAML resource dictionary.
 * Load picks a built-in id, falling back to "dark-glass", and takes the dictionary for that id
 * from a cache shared by all instances. It then applies the reference's colour, gradient and glow
 * overrides, keeping only paths the theme defines. Each lookup converts a dotted path through
 * KeyOf and reads it through Get, which throws when the key is absent or null. Brushes, gradients
 * and fonts are cached per instance, and overrides take precedence over baked values.
 */
using JalneTec.RalriTia.Panels.Theming;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using System.Globalization;
using Windows.UI;
using Windows.UI.Text;

namespace JalneTec.RalriTia.Panels.Renderer.Theming
{
    /// <summary>
    /// A theme's tokens: the resource dictionary generated for the theme's file
    /// plus any per-instance overrides. Lookups go by dotted token path
    /// (e.g. "surface.base.Fill", "shadow.glow.Color").
    /// </summary>
    public sealed class PanelTheme
    {
        /// <summary>
        /// Keyed by resolved id. The first Load of an id builds its dictionary, and every later
        /// Load of that id reuses the same object.
        /// </summary>
        private static readonly Dictionary<string, ResourceDictionary> Loaded = new(StringComparer.Ordinal);

        private readonly ResourceDictionary tokens;
        private readonly Dictionary<string, Color> colorOverrides = new(StringComparer.Ordinal);
        private readonly Dictionary<string, IReadOnlyList<PanelGradientStop>> gradientOverrides = new(StringComparer.Ordinal);
        /// <summary>
        /// Holds both plain brushes and gradients, which are told apart by a "gradient:" key
        /// prefix. An entry is built on the first request, so overrides must already be in place,
        /// as Load ensures.
        /// </summary>
        private readonly Dictionary<string, Brush> brushCache = new(StringComparer.Ordinal);
        private readonly Dictionary<string, FontFamily> fontCache = new(StringComparer.Ordinal);
        /// <summary>
        /// Read only by Shadow, and only for the exact path "shadow.glow".
        /// </summary>
        private Color? glowOverride;

        /// <summary>
        /// Instances come only from Load, and Id is the resolved id rather than the one requested.
        /// </summary>
        private PanelTheme(string id, ResourceDictionary tokens)
        {
            this.Id = id;
            this.tokens = tokens;
        }

        public string Id { get; }

        /// <summary>The theme's colour family as an element theme.</summary>
        public ElementTheme ElementTheme => Id == "light" ? ElementTheme.Light : ElementTheme.Dark;

        public static PanelTheme Load(Theming.PanelThemeRef themeRef)
        {
            var id = Theming.PanelThemes.IsBuiltIn(themeRef.Id) ? themeRef.Id : "dark-glass";
            if (!Loaded.TryGetValue(id, out var dictionary))
            {
                dictionary = new ResourceDictionary
                {
                    Source = new Uri("ms-appx:///PanelRenderer/Themes/Generated/PanelTheme" + FileStem(id) + ".xaml")
                };
                Loaded[id] = dictionary;
            }
            var theme = new PanelTheme(id, dictionary);
            if (themeRef.Overrides is { Count: > 0 } overrides)
            {
                // ThemeColor and ThemeGradient are passed as callbacks, so the resolver can read
                // this theme's baked values at override paths.
                var resolved = PanelColorOverrides.Resolve(overrides, theme.ThemeColor, theme.ThemeGradient);
                foreach (var (path, argb) in resolved.Colors)
                    if (theme.Has(path)) theme.colorOverrides[path] = ToColor(argb);
                foreach (var (path, stops) in resolved.Gradients)
                    if (theme.Has(path)) theme.gradientOverrides[path] = stops;
                if (resolved.Glow is { } glow) theme.glowOverride = ToColor(glow);
            }
            return theme;
        }

        public bool Has(string path) => tokens.ContainsKey(KeyOf(path));

        /// <summary>
        /// The cast throws InvalidCastException when the token is not a Color, and Get throws when
        /// the token is absent.
        /// </summary>
        public Color Color(string path) => colorOverrides.TryGetValue(path, out var c) ? c : (Color)Get(KeyOf(path));

        public double Double(string path) => Convert.ToDouble(Get(KeyOf(path)), CultureInfo.InvariantCulture);

        /// <summary>
        /// The fallback covers only an absent key; a present value that cannot convert to a number
        /// still throws.
        /// </summary>
        public double DoubleOr(string path, double fallback) => Has(path) ? Double(path) : fallback;

        public bool Bool(string path) => (bool)Get(KeyOf(path));

        public Brush Brush(string path)
        {
            if (!brushCache.TryGetValue(path, out var brush))
            {
                // A colour override yields a new SolidColorBrush. Otherwise the sibling key with
                // ".Brush" is read, so "surface.base.Fill" reads "Panel.Surface.Base.Fill.Brush".
                brush = colorOverrides.TryGetValue(path, out var c) ? new SolidColorBrush(c) : (Brush)Get(KeyOf(path) + ".Brush");
                brushCache[path] = brush;
            }
            return brush;
        }

        public Brush Gradient(string path)
        {
            var key = "gradient:" + path;
            if (!brushCache.TryGetValue(key, out var brush))
            {
                brush = (Brush)Get(KeyOf(path));
                // A gradient override applies only when the baked brush is a LinearGradientBrush.
                // A fresh brush copies just its start and end points, so the shared dictionary's
                // brush is never changed.
                if (gradientOverrides.TryGetValue(path, out var stops) && brush is LinearGradientBrush baked)
                {
                    var overridden = new LinearGradientBrush
                    {
                        StartPoint = baked.StartPoint,
                        EndPoint = baked.EndPoint
                    };
                    foreach (var stop in stops)
                        overridden.GradientStops.Add(new GradientStop { Color = ToColor(stop.Color), Offset = stop.Offset });
                    brush = overridden;
                }
                brushCache[key] = brush;
            }
            return brush;
        }

        public PanelShadowToken Shadow(string path)
        {
            var key = KeyOf(path);
            // Reads six sibling keys under one prefix, so a theme defining a shadow needs all of
            // them.
            var color = path == "shadow.glow" && glowOverride is { } glow ? glow : (Color)Get(key + ".Color");
            return new PanelShadowToken(
                color,
                Convert.ToDouble(Get(key + ".Opacity"), CultureInfo.InvariantCulture),
                Convert.ToDouble(Get(key + ".OffsetX"), CultureInfo.InvariantCulture),
                Convert.ToDouble(Get(key + ".OffsetY"), CultureInfo.InvariantCulture),
                Convert.ToDouble(Get(key + ".Blur"), CultureInfo.InvariantCulture),
                Convert.ToDouble(Get(key + ".Spread"), CultureInfo.InvariantCulture));
        }

        public PanelTypographyToken Typography(string path)
        {
            var key = KeyOf(path);
            return new PanelTypographyToken(
                (string)Get(key + ".FontFamily"),
                Convert.ToDouble(Get(key + ".FontWeight"), CultureInfo.InvariantCulture),
                Convert.ToDouble(Get(key + ".FontSize"), CultureInfo.InvariantCulture),
                Convert.ToDouble(Get(key + ".LetterSpacing"), CultureInfo.InvariantCulture));
        }

        /// <summary>
        /// The embedded font family for a weight, cached by its source.
        /// </summary>
        public FontFamily Font(string family, double weight)
        {
            // Keyed by face URI, so weights in the same band share one FontFamily; 350 and 400
            // both resolve to Roboto-Regular.
            var source = FontSource(weight);
            if (!fontCache.TryGetValue(source, out var font))
            {
                font = new FontFamily(source);
                fontCache[source] = font;
            }
            return font;
        }

        /// <summary>The embedded face behind a font weight (Light/Regular/Medium/Bold only).</summary>
        public static string FontSource(double weight)
        {
            // The bands are at most 300, at most 400, at most 500, and above 500, so 600 maps to
            // Roboto-Bold.
            var face = weight <= 300 ? "Roboto-Light" : weight <= 400 ? "Roboto-Regular" : weight <= 500 ? "Roboto-Medium" : "Roboto-Bold";
            return "ms-appx:///PanelRenderer/Assets/Fonts/" + face + ".ttf#Roboto";
        }

        /// <summary>An effective numeric weight as the element's own FontWeight.</summary>
        public static FontWeight Weight(double weight) => new((ushort)Math.Clamp(weight, 100, 900));

        // -------------------------------------------------------------
        // Colour overrides
        // -------------------------------------------------------------

        /// <summary>The theme's named colour at a token path, or none when unresolvable.</summary>
        private uint? ThemeColor(string path)
        {
            // Returns null when the path is absent or holds a non-Color value, such as a brush.
            if (Has(path) && Get(KeyOf(path)) is Color color) return ToArgb(color);
            return null;
        }

        /// <summary>The theme's gradient stops at a token path, or none when unresolvable.</summary>
        private IReadOnlyList<PanelGradientStop>? ThemeGradient(string path)
        {
            // Returns null unless the token is a LinearGradientBrush.
            if (!Has(path) || Get(KeyOf(path)) is not LinearGradientBrush brush) return null;
            return brush.GradientStops.Select(s => new PanelGradientStop(ToArgb(s.Color), s.Offset)).ToList();
        }

        /// <summary>
        /// Alpha goes in the top byte, so A=FF, R=12, G=34, B=56 packs to 0xFF123456; ToColor
        /// reverses this.
        /// </summary>
        private static uint ToArgb(Color c) => ((uint)c.A << 24) | ((uint)c.R << 16) | ((uint)c.G << 8) | c.B;

        private static Color ToColor(uint argb) => Windows.UI.Color.FromArgb((byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8), (byte)argb);

        /// <summary>Parses RRGGBBAA hex (#RRGGBB reads as opaque); case-insensitive.</summary>
        public static bool TryParseHex(string? hex, out Color color)
        {
            color = default;
            // Every leading '#' is stripped, and null becomes empty, which fails the length check.
            var digits = (hex ?? "").TrimStart('#');
            if (digits.Length == 6) digits += "FF";
            if (digits.Length != 8 || !uint.TryParse(digits, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out var argb)) return false;
            // The input is RRGGBBAA, so alpha is the low byte: "#336699" becomes 0x336699FF,
            // giving A=FF, R=33, G=66 and B=99.
            color = Windows.UI.Color.FromArgb((byte)argb, (byte)(argb >> 24), (byte)(argb >> 16), (byte)(argb >> 8));
            return true;
        }

        /// <summary>"dark-lux" becomes the generated name part "DarkLux".</summary>
        private static string FileStem(string id) =>
            string.Concat(id.Split('-').Select(part => char.ToUpperInvariant(part[0]) + part[1..]));

        /// <summary>Token path "surface.base.Fill" becomes the raw key "Panel.Surface.Base.Fill".</summary>
        private static string KeyOf(string path) =>
            "Panel." + string.Join('.', path.Split('.').Select(part => char.ToUpperInvariant(part[0]) + part[1..]));

        private object Get(string key)
        {
            // A key present with a null value is treated as missing.
            if (tokens.TryGetValue(key, out var value) && value is not null) return value;
            throw new KeyNotFoundException($"Token '{key}' is not in theme '{Id}'.");
        }
    }
}
