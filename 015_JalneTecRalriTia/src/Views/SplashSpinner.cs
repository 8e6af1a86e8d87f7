namespace JalneTec.RalriTia.Views
{
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Media;
    using Microsoft.UI.Xaml.Media.Animation;
    using Microsoft.UI.Xaml.Shapes;
    using Windows.Foundation;
    using Windows.UI;

    /// <summary>
    /// Lightweight hand-drawn rotating spinner used on the splash screen.
    ///
    /// Draws a single three-quarter arc stroked as a ring, one visual, and rotates it with a
    /// single Storyboard. The arc's gap is what makes the spin legible; a closed ring would
    /// look unchanged while rotating. The stroke uses a fixed brand colour.
    /// </summary>
    public sealed class SplashSpinner : Grid
    {
        /// <summary>
        /// Round caps reach half the stroke past each arc end, so the visible gap is slightly
        /// narrower than a quarter turn.
        /// </summary>
        private const double Size     = 75;
        private const double Thickness = 6;

        private readonly Storyboard spin = new() { RepeatBehavior = RepeatBehavior.Forever };

        public SplashSpinner()
        {
            Width  = Size;
            Height = Size;

            var accent = Color.FromArgb(0xFF, 0x1F, 0x65, 0x87);

            // Inset by half the stroke so the ring's outer edge lands exactly on the bounds: 34.5
            // + 3 = 37.5, half of 75.
            const double radius = (Size - Thickness) / 2; // 34.5
            var center = new Point(Size / 2, Size / 2);   // 37.5, 37.5

            // Three-quarter arc, drawn clockwise from 12 o'clock round to 9 o'clock. The
            // remaining quarter is left blank so the splash background shows through.
            var figure = new PathFigure
            {
                StartPoint = new Point(center.X, center.Y - radius),
                IsClosed   = false,
                Segments =
                {
                    new ArcSegment
                    {
                        // The end point alone allows both the 90 and the 270 degree arc;
                        // IsLargeArc selects the 270 degree one.
                        Point          = new Point(center.X - radius, center.Y),
                        Size           = new Size(radius, radius),
                        SweepDirection = SweepDirection.Clockwise,
                        IsLargeArc     = true,
                    },
                },
            };

            var geometry = new PathGeometry { Figures = { figure } };
            // The pivot must equal the arc's centre, otherwise the ring wobbles instead of turning
            // in place.
            var spinTransform = new RotateTransform { CenterX = center.X, CenterY = center.Y };

            Children.Add(new Path
            {
                Data      = geometry,
                // Stroked only, not filled, so the gap stays visible while the arc rotates.
                Stroke    = new SolidColorBrush(accent),
                StrokeThickness = Thickness,
                StrokeStartLineCap = PenLineCap.Round,
                StrokeEndLineCap   = PenLineCap.Round,
                RenderTransform    = spinTransform,
            });

            // 0 and 360 are the same angle, so each repeat starts where the last one ended with no
            // visible jump.
            var spinAnim = new DoubleAnimation { From = 0, To = 360, Duration = new Duration(System.TimeSpan.FromSeconds(1)) };
            Storyboard.SetTarget(spinAnim, spinTransform);
            Storyboard.SetTargetProperty(spinAnim, "Angle");
            spin.Children.Add(spinAnim);
            // Starts on entering the visual tree and stops on leaving it, so a removed spinner
            // does not keep animating.
            Loaded   += (_, _) => spin.Begin();
            Unloaded += (_, _) => spin.Stop();
        }
    }
}
