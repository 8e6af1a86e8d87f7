using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using Path = Microsoft.UI.Xaml.Shapes.Path;

namespace JalneTec.RalriTia.Panels.Renderer.Icons
{
    /// <summary>
    /// Renders an icon by name into a FrameworkElement: the Lucide geometry
    /// stroked with the given brush inside a 24-unit box, fitted to the
    /// requested size, with a fallback ("circle") when the name is unknown.
    /// </summary>
    public static class PanelIcons
    {
        /// <summary>Fallback icon when a name is unknown.</summary>
        private static readonly Dictionary<string, string> Fallbacks = new(StringComparer.Ordinal)
        {
            [""] = "circle"
        };

        public static bool Exists(string? name) => name is not null && Panels.Icons.LucideIcons.Geometry.ContainsKey(name);

        public static FrameworkElement Create(string? name, double sizePx, Brush tint)
        {
            // The fallback name must exist in the icon table, or the lookup in GetGeometry throws
            // KeyNotFoundException.
            if (!Exists(name)) name = Fallbacks[""];
            // The geometry is parsed again on every call, and each Path gets its own instance.
            var path = new Path
            {
                Data = GetGeometry(name!),
                Stroke = tint,
                StrokeThickness = 2,
                StrokeLineJoin = PenLineJoin.Round,
                StrokeStartLineCap = PenLineCap.Round,
                StrokeEndLineCap = PenLineCap.Round,
                Width = 24,
                Height = 24,
                Stretch = Stretch.None,
                IsHitTestVisible = false
            };
            return new Viewbox
            {
                Width = sizePx,
                Height = sizePx,
                Stretch = Stretch.Uniform,
                Child = path,
                IsHitTestVisible = false
            };
        }

        private static Geometry GetGeometry(string name) => GeometryParser.Parse(Panels.Icons.LucideIcons.Geometry[name]);
    }
}
