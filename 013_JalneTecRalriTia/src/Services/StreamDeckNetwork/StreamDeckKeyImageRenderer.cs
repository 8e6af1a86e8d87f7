using JalneTec.RalriTia.BusinessObject;
using JalneTec.RalriTia.Common;
using JalneTec.RalriTia.Extensions;
using Microsoft.Extensions.Logging;
using SkiaSharp;
using System.Collections.Concurrent;
using System.Drawing;

namespace JalneTec.RalriTia.Services.StreamDeckNetwork
{
    /// <summary>
    /// Renders JPEG key/LCD background images for Stream Deck devices.
    /// The bank defaults apply only when the appearance leaves a background
    /// cell empty.
    /// </summary>
    public static class StreamDeckKeyImageRenderer
    {
        /// <summary>
        /// Resolves the per-cell background colors against the bank default.
        /// A cell without its own color uses the bank color; the cell's own
        /// color wins once the user picks one.
        /// </summary>
        public static (string BackgroundActive, string BackgroundInactive) ResolveBackgroundColors(ButtonAppearance appearance, ControlSurfaceBank bank)
        {
            // A null or empty cell colour takes the bank default. A null appearance takes both
            // bank colours, and a null bank yields null for any missing cell colour.
            string active = string.IsNullOrEmpty(appearance?.BackgroundColorActive) ? bank?.DefaultIndicatorColorActive : appearance.BackgroundColorActive;
            string inactive = string.IsNullOrEmpty(appearance?.BackgroundColorInactive) ? bank?.DefaultIndicatorColorInactive : appearance.BackgroundColorInactive;
            return (active, inactive);
        }

        /// <summary>
        /// Returns a copy of the appearance with both background colors resolved from the
        /// bank where the cell has none, so the resolved value can be cached
        /// and compared like any other piece of cell appearance.
        /// </summary>
        public static EffectiveAppearance ResolveEffectiveAppearance(ButtonAppearance appearance, ControlSurfaceBank bank)
        {
            ArgumentNullException.ThrowIfNull(appearance);

            var (backgroundActive, backgroundInactive) = ResolveBackgroundColors(appearance, bank);

            // Only the listed properties are carried into the copy. Any other appearance field is
            // not part of the effective appearance.
            return new EffectiveAppearance(
                new ButtonAppearance
                {
                    Icon = appearance.Icon,
                    FontSize = appearance.FontSize,
                    BackgroundColorActive = backgroundActive,
                    BackgroundColorInactive = backgroundInactive,
                    IndicatorColorActive = appearance.IndicatorColorActive,
                    IndicatorColorInactive = appearance.IndicatorColorInactive
                },
                backgroundActive,
                backgroundInactive);
        }

        /// <summary>
        /// Everything about a cell's appearance that can change the rendered image, with
        /// the bank colors already resolved into the two background colors.
        /// </summary>
        public readonly record struct EffectiveAppearance(ButtonAppearance Appearance, string BackgroundActive, string BackgroundInactive);

        private const float IconFraction = 0.58f;

        // Roboto is shipped as an application asset, so the Stream Deck view draws all
        // button text in it directly instead of resolving a family name through the
        // operating system. Falls back to Uno's vendored package.
        private static SKTypeface? appRobotoRegularTypeface;
        private static SKTypeface? appRobotoBoldTypeface;
        private static bool appRobotoInitialized;
        private static readonly object AppFontLock = new object();

        // Missing icons are reported at debug level, so cap the noise to one message per icon.
        private static readonly ConcurrentDictionary<string, bool> LoggedMissingIcons = new(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Renders the face of a button: the Icon (custom image, built-in glyph or the
        /// broken-icon face), the Assignment/Cluster label and the Value text.
        /// <see cref="ButtonAppearance.FontSize" /> is recorded in 72-unit space and scaled
        /// to the shortest side of the surface (0 = label not drawn); negative sizes draw bold.
        /// With an icon, a value is drawn in white on a dark backdrop band at the bottom.
        /// The text color is the <see cref="ColorHelper.GetForegroundColor" /> of the resolved
        /// background color.
        /// Returns an already-flushed bitmap; the caller owns and disposes it.
        /// </summary>
        public static SKBitmap Render(ILogger log, string imageFolder, ButtonAppearance appearance, string? assignmentLabel, int width, int height, bool buttonState, string? valueText = null)
        {
            // Clamped to at least 1 so a zero or negative size still yields a valid bitmap.
            int bitmapWidth = Math.Max(1, width);
            int bitmapHeight = Math.Max(1, height);

            // The foreground is derived from the resolved background, so label text
            // stays legible against it.
            var backColor = ColorHelper.GetColor(buttonState ? appearance.BackgroundColorActive : appearance.BackgroundColorInactive) ?? Color.Black;
            var fgTuple = ColorHelper.GetForegroundColor(backColor).Item1;
            var bg = new SKColor(backColor.R, backColor.G, backColor.B, backColor.A);
            var fg = new SKColor(fgTuple.Value.R, fgTuple.Value.G, fgTuple.Value.B, fgTuple.Value.A);

            var bitmap = new SKBitmap(bitmapWidth, bitmapHeight, SKColorType.Rgba8888, SKAlphaType.Premul);
            using var canvas = new SKCanvas(bitmap);
            canvas.Clear(bg);

            string valueTextTrimmed = string.IsNullOrWhiteSpace(valueText) ? string.Empty : valueText.Trim();
            string assignmentLabelTrimmed = string.IsNullOrWhiteSpace(assignmentLabel) ? string.Empty : assignmentLabel.Trim();
            // A "||" in the label marks a line break.
            assignmentLabelTrimmed = assignmentLabelTrimmed.Replace("||", "\n", StringComparison.Ordinal);

            // Font sizes are stored in 72-unit space and scaled to the shortest side of
            // the surface. Negative sizes draw in bold.
            float unitScale = Math.Min(bitmapWidth, bitmapHeight) / 72f;
            float appearanceFontSize = (float)appearance.FontSize * unitScale;

            if (!string.IsNullOrEmpty(appearance.Icon))
            {
                // The label band is used only when there is no value text, because the value
                // backdrop takes the same bottom strip. A FontSize of 0 hides the label here as
                // well.
                bool showLabelBand = valueTextTrimmed.Length == 0 && assignmentLabelTrimmed.Length > 0 && appearance.FontSize != 0;

                // A custom image is tried first. The built-in set is used only when no file
                // matches or the file cannot be decoded.
                if (DrawCustomIcon(log, canvas, imageFolder, appearance.Icon, bitmapWidth, bitmapHeight))
                {
                    if (showLabelBand)
                    {
                        DrawIconLabelBand(canvas, assignmentLabelTrimmed, appearanceFontSize, bitmapWidth, bitmapHeight);
                    }
                }
                else if (!DrawBuiltInIcon(canvas, appearance.Icon, showLabelBand ? assignmentLabelTrimmed : string.Empty, appearanceFontSize, bitmapWidth, bitmapHeight, fg))
                {
                    LogMissingIcon(log, appearance.Icon);
                    // Receives the raw label because DrawBrokenIcon does its own trimming and
                    // turns "||" into spaces. The broken face draws its own text only when no
                    // value band will cover the bottom.
                    DrawBrokenIcon(canvas, appearance.Icon, assignmentLabel, bitmapWidth, bitmapHeight, fg, valueTextTrimmed.Length == 0);
                }

                // Drawn after the icon so the backdrop and value sit on top of whichever icon face
                // was drawn.
                if (valueTextTrimmed.Length > 0)
                {
                    float bandTop = bitmapHeight * 0.62f;
                    using var backdrop = new SKPaint { Color = new SKColor(0, 0, 0, 150), Style = SKPaintStyle.Fill };
                    canvas.DrawRect(0, bandTop, bitmapWidth, bitmapHeight - bandTop, backdrop);

                    // The footer uses a fixed bold size; a stored FontSize does not feed it.
                    using var valueFont = GetLabelFont(bitmapHeight * 0.26f, bold: true);
                    // The value goes in as one non-bold span and is not parsed, so asterisks in it
                    // are drawn literally. Both fonts are the same bold font anyway.
                    var lines = LayoutText(new List<(string Text, bool Bold)> { (valueTextTrimmed, false) }, valueFont, valueFont, bitmapWidth);
                    DrawLines(canvas, lines, valueFont, SKColors.White, bitmapWidth / 2f, (bandTop + bitmapHeight) / 2f, centerHorizontally: true);
                }
            }
            else if (valueTextTrimmed.Length > 0)
            {
                bool showSecondaryLabel = !string.IsNullOrEmpty(assignmentLabelTrimmed) && appearance.FontSize != 0;

                if (showSecondaryLabel)
                {
                    using var secondaryFont = GetLabelFont(appearanceFontSize, bold: false);
                    // GetLabelFont takes the sign of its size into account. A negative FontSize
                    // therefore makes the "regular" font bold as well, so the whole label is bold,
                    // while Math.Abs keeps the bold font's size positive.
                    using var secondaryBoldFont = GetLabelFont(Math.Abs(appearanceFontSize), bold: true);
                    DrawLabel(canvas, assignmentLabelTrimmed, secondaryFont, secondaryBoldFont, fg, bitmapWidth / 2f, bitmapHeight * 0.28f, bitmapWidth);
                }

                // With a label present the value owns the bottom of the key.
                using var valueFont = GetLabelFont(Math.Max(Math.Abs(appearanceFontSize) * 1.4f, bitmapHeight * 0.28f), bold: true);
                var lines = LayoutText(new List<(string Text, bool Bold)> { (valueTextTrimmed, false) }, valueFont, valueFont, bitmapWidth);
                // With a label shown, the label is centred at 28% of the height and the value at
                // 66%; without one, the value is centred on the key.
                DrawLines(canvas, lines, valueFont, fg, bitmapWidth / 2f, showSecondaryLabel ? bitmapHeight * 0.66f : bitmapHeight / 2f, centerHorizontally: true);
            }
            else if (!string.IsNullOrEmpty(assignmentLabelTrimmed) && appearance.FontSize != 0)
            {
                using var primaryFont = GetLabelFont(appearanceFontSize, bold: false);
                using var primaryBoldFont = GetLabelFont(Math.Abs(appearanceFontSize), bold: true);
                DrawLabel(canvas, assignmentLabelTrimmed, primaryFont, primaryBoldFont, fg, bitmapWidth / 2f, bitmapHeight / 2f, bitmapWidth);
            }

            canvas.Flush();
            return bitmap;
        }

        /// <summary>
        /// Loads the configured Icon from the image folder (or as an absolute URI) and
        /// draws it onto the key. Returns <c>false</c> when no file matches.
        /// </summary>
        private static bool DrawCustomIcon(ILogger log, SKCanvas canvas, string imageFolder, string iconName, int width, int height)
        {
            try
            {
                string? iconUri = IconHelper.GetIconName(log, iconName, imageFolder, width, height);
                if (string.IsNullOrEmpty(iconUri)) return false;

                using var stream = IconHelper.GetFileStreamFromUri(iconUri);
                using var icon = SKBitmap.Decode(stream);
                if (icon == null) return false;
                // Drawn at the origin with no scaling. IconHelper receives the target width and
                // height when it resolves the file.
                canvas.DrawBitmap(icon, 0, 0, new SKSamplingOptions(SKFilterMode.Linear));
                return true;
            }
            catch (Exception ex)
            {
                // Any load failure is logged and treated as no match, so the built-in icons and
                // then the broken face are tried next.
                log.LogDebug(ex, "Stream Deck icon {Icon} could not be loaded: {Message}", iconName, ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Draws an icon from the built-in wireframe set. With a label the glyph
        /// centers on the space above the label, and the label sits at the bottom
        /// of the surface. Without a label, the glyph uses the whole surface.
        /// Returns <c>false</c> when the name is not a built-in icon.
        /// </summary>
        private static bool DrawBuiltInIcon(SKCanvas canvas, string iconName, string label, float fontSize, int width, int height, SKColor fgColor)
        {
            var icon = StreamDeckBuiltInIcons.Find(iconName);
            if (icon == null) return false;

            float iconSide = Math.Min(width, height);
            // Starts as the full height, so an unlabelled glyph is centred on the whole surface.
            // With a label it becomes the bottom of the glyph area, and the translate below
            // centres the glyph on the space above that point.
            float iconCenterY = height;

            if (label.Length > 0)
            {
                using var labelFont = GetLabelFont(fontSize, bold: false);
                using var labelBoldFont = GetLabelFont(Math.Abs(fontSize), bold: true);
                var lines = LayoutIconLabel(label, labelFont, labelBoldFont, width);

                // The label keeps a ~5% margin from the bottom edge and the glyph
                // takes the space above it.
                float bottomMargin = height * 0.05f;
                float labelHeight = lines.Count * labelFont.Spacing;
                // The glyph area never shrinks below 40% of the height, however tall the label
                // block gets. For example, with height 72, a one-line label of spacing 16 and a
                // margin of 3.6, this gives max(28.8, 52.4) = 52.4.
                iconCenterY = Math.Max(height * 0.4f, height - labelHeight - bottomMargin);
                // Keeps the glyph in proportion to its reduced area. Continuing the example:
                // min(72, 52.4 * 1.15) = 60.26, so target = 34.95 and the glyph top lands at (52.4
                // - 34.95) / 2 = 8.7.
                iconSide = Math.Min(width, iconCenterY * 1.15f);

                DrawLines(canvas, lines, labelFont, fgColor, width / 2f, height - bottomMargin - labelHeight / 2f, centerHorizontally: true);
            }

            // The path is authored for a 24-unit glyph and scaled to IconFraction of
            // the icon side.
            float target = iconSide * IconFraction;
            // The canvas scale also scales the 2-unit stroke. With a 72-pixel side, target =
            // 41.76, scale = 1.74, and the stroke draws about 3.5 px wide.
            float scale = target / 24f;

            using var iconPaint = new SKPaint
            {
                Color = fgColor,
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                StrokeWidth = 2f,
                StrokeCap = SKStrokeCap.Round,
                StrokeJoin = SKStrokeJoin.Round
            };

            canvas.Save();
            // Translating before scaling keeps the offset in pixels while the path coordinates
            // stay in 24-unit space. Save/Restore undo both, so later drawing on this canvas is
            // unaffected.
            canvas.Translate((width - target) / 2f, (iconCenterY - target) / 2f);
            canvas.Scale(scale);
            canvas.DrawPath(icon, iconPaint);
            canvas.Restore();
            return true;
        }

        /// <summary>
        /// Draws an Icon label in white on a dark band at the bottom of the key,
        /// like the value backdrop.
        /// </summary>
        private static void DrawIconLabelBand(SKCanvas canvas, string label, float fontSize, int width, int height)
        {
            using var labelFont = GetLabelFont(fontSize, bold: false);
            using (var labelBoldFont = GetLabelFont(Math.Abs(fontSize), bold: true))
            {
                var lines = LayoutIconLabel(label, labelFont, labelBoldFont, width);
                float lineGap = height * 0.04f;
                float bandHeight = lines.Count * labelFont.Spacing + lineGap * 2;
                float bandTop = height - bandHeight;

                using var band = new SKPaint { Color = new SKColor(0, 0, 0, 150), Style = SKPaintStyle.Fill };
                canvas.DrawRect(0, bandTop, width, bandHeight, band);
                DrawLines(canvas, lines, labelFont, SKColors.White, width / 2f, bandTop + bandHeight / 2f, centerHorizontally: true);
            }
        }

        private static List<LayoutLine> LayoutIconLabel(string label, SKFont regularFont, SKFont boldFont, int width)
        {
            var lines = LayoutText(ParseMarkdownSpans(label), regularFont, boldFont, width * 0.94f);
            // Icon labels are capped at two lines, and any further wrapped lines are dropped.
            if (lines.Count > 2)
            {
                lines = lines.Take(2).ToList();
            }
            return lines;
        }

        /// <summary>
        /// The failed-icon fallback face: a rounded image frame crossed out by a red
        /// diagonal. Glyph-only draws it a little lower; with text it sits in the upper
        /// area and the label goes below.
        /// </summary>
        internal static void DrawBrokenIcon(SKCanvas canvas, string iconName, string? assignmentLabel, int width, int height, SKColor fgColor, bool drawText)
        {
            float minSide = Math.Min(width, height);
            float stroke = Math.Max(minSide * 0.04f, 1.5f);
            float iconSide = minSide * 0.42f;
            float centerX = width / 2f;
            // Without text the glyph sits a little lower, at 45% of the height instead of 38%,
            // since nothing is drawn beneath it.
            float centerY = drawText ? height * 0.38f : height * 0.45f;
            // The frame is 42% of the shortest side wide and 80% of that high. On a 72-pixel key
            // it measures 30.2 by 24.2 px.
            var frame = SKRect.Create(centerX - iconSide / 2f, centerY - iconSide * 0.4f, iconSide, iconSide * 0.8f);

            using var framePaint = new SKPaint
            {
                Color = fgColor,
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                StrokeWidth = stroke,
                StrokeJoin = SKStrokeJoin.Round
            };

            canvas.DrawRoundRect(frame, stroke, stroke, framePaint);

            var mountainsBuilder = new SKPathBuilder();
            mountainsBuilder.MoveTo(frame.Left + frame.Width * 0.12f, frame.Bottom - frame.Height * 0.18f);
            mountainsBuilder.LineTo(frame.Left + frame.Width * 0.4f, frame.Top + frame.Height * 0.42f);
            mountainsBuilder.LineTo(frame.Left + frame.Width * 0.62f, frame.Bottom - frame.Height * 0.38f);
            mountainsBuilder.LineTo(frame.Left + frame.Width * 0.74f, frame.Bottom - frame.Height * 0.5f);
            mountainsBuilder.LineTo(frame.Right - frame.Width * 0.12f, frame.Bottom - frame.Height * 0.18f);
            using var mountains = mountainsBuilder.Detach();
            canvas.DrawPath(mountains, framePaint);

            using var sunPaint = new SKPaint { Color = fgColor, IsAntialias = true, Style = SKPaintStyle.Fill };
            canvas.DrawCircle(frame.Right - frame.Width * 0.26f, frame.Top + frame.Height * 0.28f, frame.Height * 0.09f, sunPaint);

            float slashHalf = iconSide * 0.55f;
            using var slashPaint = new SKPaint
            {
                Color = new SKColor(229, 57, 53),
                IsAntialias = true,
                Style = SKPaintStyle.Stroke,
                StrokeWidth = stroke * 1.6f,
                StrokeCap = SKStrokeCap.Round
            };
            // The slash runs from bottom-left to top-right and extends 55% of the icon side from
            // the centre, so it reaches past the frame edges.
            canvas.DrawLine(centerX - slashHalf, centerY + slashHalf, centerX + slashHalf, centerY - slashHalf, slashPaint);

            if (!drawText)
            {
                return;
            }

            // Falls back to the icon name when there is no label. Line breaks become spaces here,
            // so wrapping alone decides the lines.
            string label = string.IsNullOrWhiteSpace(assignmentLabel) ? iconName.Trim() : assignmentLabel.Trim().Replace("||", " ", StringComparison.Ordinal);
            using var labelFont = GetLabelFont(minSide * 0.15f, bold: false);
            using var labelBoldFont = GetLabelFont(minSide * 0.15f, bold: true);
            var lines = LayoutText(ParseMarkdownSpans(label), labelFont, labelBoldFont, width * 0.94f);
            if (lines.Count > 2)
            {
                lines = lines.Take(2).ToList();
            }
            DrawLines(canvas, lines, labelFont, fgColor, centerX, height * 0.8f, centerHorizontally: true);
        }

        private static void LogMissingIcon(ILogger log, string iconName)
        {
            // Keys are trimmed and compared without case, so "Foo" and " foo" log once between
            // them. The set only grows for the life of the process.
            if (LoggedMissingIcons.TryAdd(iconName.Trim(), true))
            {
                log.LogDebug("Stream Deck icon {Icon} not found in the image folder or the built-in icons, showing the broken-icon face", iconName);
            }
        }

        /// <summary>
        /// Progressively shades the key while a hold is accumulating, and overlays a
        /// clockwise arc inside the key edges that fills once around as progress
        /// reaches 1. The returned bitmap is a copy; the source passed in is not modified.
        /// <paramref name="rotate180" /> starts the arc at the bottom instead of the top,
        /// for images that are rotated by 180 degrees when encoded.
        /// </summary>
        public static SKBitmap DrawHoldProgress(SKBitmap source, double progress, Color backColor, bool rotate180 = false)
        {
            ArgumentNullException.ThrowIfNull(source);

            double clamped = Math.Clamp(progress, 0, 1);
            // Works on a copy so the source stays reusable for the next progress frame.
            var bitmap = source.Copy() ?? throw new InvalidOperationException("Failed to copy key image for hold progress.");
            using var canvas = new SKCanvas(bitmap);

            // The shade scales linearly up to alpha 140 at full progress, so progress 0.5 gives
            // alpha 70. At 0 no overlay is drawn.
            byte overlayAlpha = (byte)Math.Clamp(clamped * 140, 0, 140);
            if (overlayAlpha > 0)
            {
                using var overlay = new SKPaint
                {
                    Color = new SKColor(0, 0, 0, overlayAlpha),
                    Style = SKPaintStyle.Fill,
                    IsAntialias = false
                };
                canvas.DrawRect(0, 0, bitmap.Width, bitmap.Height, overlay);
            }

            // The ring colour contrasts with the passed background colour, not with the pixels of
            // the source image. White is used when no foreground colour is returned.
            var fgTuple = ColorHelper.GetForegroundColor(backColor).Item1 ?? Color.White;

            float side = Math.Min(bitmap.Width, bitmap.Height);
            float strokeWidth = Math.Max(2f, side * 0.08f);
            // Inset by half the stroke plus 1 so the stroke is not clipped at the edges. With a
            // 72-pixel side, stroke = 5.76 and inset = 3.88.
            float inset = strokeWidth / 2f + 1f;
            var rect = new SKRect(inset, inset, bitmap.Width - inset, bitmap.Height - inset);

            using var paint = new SKPaint
            {
                Color = new SKColor(fgTuple.R, fgTuple.G, fgTuple.B, 255),
                Style = SKPaintStyle.Stroke,
                StrokeWidth = strokeWidth,
                IsAntialias = true,
                StrokeCap = SKStrokeCap.Round
            };

            // At zero progress a 4-degree sweep still draws a small dot, so the ring is visible
            // from the first frame.
            float sweep = clamped <= 0 ? 4f : (float)(clamped * 360);
            // Skia measures angles clockwise from 3 o'clock, so -90 starts at the top. A start of
            // 90 begins at the bottom, which ends up at the top once the image is rotated 180
            // degrees, and the sweep stays clockwise.
            float startAngle = rotate180 ? 90 : -90; // 90 matches the 180-degree image rotation applied at encode time
            canvas.DrawArc(rect, startAngle, sweep, useCenter: false, paint);
            canvas.Flush();
            return bitmap;
        }

        /// <summary>
        /// Encodes an already-rendered key image as a JPEG payload for a Stream Deck.
        /// The caller owns and disposes <paramref name="image" />; the optional 180-degree
        /// rotation is applied on a copy, leaving the source bitmap unchanged.
        /// </summary>
        public static byte[] EncodeJpeg(SKBitmap image, int quality = 90, bool rotate180 = false)
        {
            if (rotate180)
            {
                // A new bitmap with the same size and format as the source. A 180-degree turn
                // about the centre maps the image exactly onto it.
                using var source = new SKBitmap(image.Width, image.Height, image.ColorType, image.AlphaType);
                using (var rotationCanvas = new SKCanvas(source))
                {
                    rotationCanvas.RotateDegrees(180, image.Width / 2f, image.Height / 2f);
                    // Nearest sampling suits this rotation because every pixel maps onto a whole
                    // pixel, so nothing is resampled.
                    rotationCanvas.DrawBitmap(image, 0, 0, new SKSamplingOptions(SKFilterMode.Nearest));
                    rotationCanvas.Flush();
                }

                using var rotatedImage = SKImage.FromBitmap(source);
                using var rotatedData = rotatedImage.Encode(SKEncodedImageFormat.Jpeg, quality);
                return rotatedData.ToArray();
            }
            else
            {
                using var encodedImage = SKImage.FromBitmap(image);
                using var data = encodedImage.Encode(SKEncodedImageFormat.Jpeg, quality);
                return data.ToArray();
            }
        }

        /// <summary>
        /// Renders an LCD strip JPEG: primary text centered over the strip (for example
        /// the bank number) and, optionally, smaller text on the left half.
        /// White letters on black.
        /// </summary>
        public static byte[] RenderLcdStrip(string text, int width, int height, string? leftText = null)
        {
            int bitmapWidth = Math.Max(1, width);
            int bitmapHeight = Math.Max(1, height);

            using var bitmap = new SKBitmap(bitmapWidth, bitmapHeight, SKColorType.Rgba8888, SKAlphaType.Premul);
            using var canvas = new SKCanvas(bitmap);
            canvas.Clear(SKColors.Black);

            if (!string.IsNullOrWhiteSpace(text))
            {
                using var font = GetLabelFont(bitmapHeight * 0.55f, bold: true);
                var lines = LayoutText(new List<(string Text, bool Bold)> { (text, false) }, font, font, bitmapWidth);
                DrawLines(canvas, lines, font, SKColors.White, bitmapWidth / 2f, bitmapHeight / 2f, centerHorizontally: true);
            }

            if (!string.IsNullOrWhiteSpace(leftText))
            {
                using var font = GetLabelFont(bitmapHeight * 0.22f, bold: true);
                float originX = bitmapHeight * 0.15f;
                // The left text wraps within half the strip width. It is left-aligned, inset by
                // 15% of the height.
                var lines = LayoutText(new List<(string Text, bool Bold)> { (leftText, false) }, font, font, bitmapWidth / 2f);
                DrawLines(canvas, lines, font, SKColors.White, originX, bitmapHeight / 2f, centerHorizontally: false);
            }

            canvas.Flush();
            // The strip is encoded with the default quality and no rotation.
            return EncodeJpeg(bitmap);
        }

        /// <summary>
        /// Renders a Stream Deck LCD strip split into segments separated by a gray
        /// divider, each with an optional dim name above a larger bright value, or
        /// either one alone centered. Sizes and positions are fractions of the strip
        /// height. <paramref name="bankLabel" />, when set, is a small dim text pinned
        /// to the top-left edge.
        /// </summary>
        public static byte[] RenderLcdSegments(IReadOnlyList<(string Name, string? Value)> segments, int width, int height,
            string? bankLabel = null)
        {
            ArgumentNullException.ThrowIfNull(segments);

            int bitmapWidth = Math.Max(1, width);
            int bitmapHeight = Math.Max(1, height);

            using var bitmap = new SKBitmap(bitmapWidth, bitmapHeight, SKColorType.Rgba8888, SKAlphaType.Premul);
            using var canvas = new SKCanvas(bitmap);
            canvas.Clear(SKColors.Black);

            // Guards the division when the list is empty. The loop then draws nothing, and only
            // the bank label can appear.
            int segmentCount = Math.Max(1, segments.Count);
            // The strip is split evenly, so 800 px with 4 segments gives 200 px each. The first
            // divider sits at the left edge of the second segment.
            float segmentWidth = (float)bitmapWidth / segmentCount;

            using var nameFont = GetLabelFont(bitmapHeight * 0.2f, bold: false);
            using var valueFont = GetLabelFont(bitmapHeight * 0.42f, bold: true);
            using var dividerPaint = new SKPaint { Color = new SKColor(70, 70, 70), StrokeWidth = 1, IsAntialias = false };
            SKColor dimColor = new SKColor(200, 200, 200);

            for (int segmentIndex = 0; segmentIndex < segments.Count; segmentIndex++)
            {
                float segmentLeft = segmentIndex * segmentWidth;
                float centerX = segmentLeft + segmentWidth / 2f;

                if (segmentIndex > 0)
                {
                    canvas.DrawLine(segmentLeft, bitmapHeight * 0.15f, segmentLeft, bitmapHeight * 0.85f, dividerPaint);
                }

                var (name, value) = segments[segmentIndex];
                // Leaves 5% of the strip height as padding on each side of a segment.
                float wrapWidth = segmentWidth - bitmapHeight * 0.1f;

                bool hasName = !string.IsNullOrWhiteSpace(name);
                bool hasValue = !string.IsNullOrWhiteSpace(value);

                if (hasName)
                {
                    // A name shown without a value is drawn larger and bold in the centre of the
                    // segment. That font is created here and disposed below, while the shared
                    // nameFont stays open for the whole loop.
                    SKFont? boldNameFont = hasValue ? null : GetLabelFont(bitmapHeight * 0.3f, bold: true);
                    SKFont chosenNameFont = boldNameFont ?? nameFont;

                    // Only the first wrapped line is kept, so text wider than the segment loses
                    // its remaining words.
                    var nameLines = LayoutText(new List<(string Text, bool Bold)> { (name.Trim(), false) }, chosenNameFont, chosenNameFont, wrapWidth).Take(1).ToList();
                    DrawLines(canvas, nameLines, chosenNameFont, hasValue ? dimColor : SKColors.White, centerX, hasValue ? bitmapHeight * 0.26f : bitmapHeight / 2f, centerHorizontally: true);

                    boldNameFont?.Dispose();
                }

                if (hasValue)
                {
                    var valueLines = LayoutText(new List<(string Text, bool Bold)> { (value!.Trim(), false) }, valueFont, valueFont, wrapWidth).Take(1).ToList();
                    DrawLines(canvas, valueLines, valueFont, SKColors.White, centerX, hasName ? bitmapHeight * 0.66f : bitmapHeight / 2f, centerHorizontally: true);
                }
            }

            if (!string.IsNullOrWhiteSpace(bankLabel))
            {
                using var bankFont = GetLabelFont(bitmapHeight * 0.16f, bold: true);
                float bankOriginX = bitmapHeight * 0.06f;
                // The bank label wraps within a quarter of the strip width and keeps only its
                // first line.
                var bankLines = LayoutText(new List<(string Text, bool Bold)> { (bankLabel.Trim(), false) }, bankFont, bankFont, bitmapWidth / 4f).Take(1).ToList();
                DrawLines(canvas, bankLines, bankFont, dimColor, bankOriginX, bitmapHeight * 0.12f, centerHorizontally: false);
            }

            canvas.Flush();
            return EncodeJpeg(bitmap);
        }

        /// <summary>
        /// Draws label text with `*bold*` spans, wrapped at <paramref name="wrapWidth" />
        /// and centered on a point.
        /// </summary>
        internal static void DrawLabel(SKCanvas canvas, string label, SKFont regularFont, SKFont boldFont, SKColor color, float centerX, float centerY, float wrapWidth)
        {
            var spans = ParseMarkdownSpans(label);
            var lines = LayoutText(spans, regularFont, boldFont, wrapWidth);

            DrawLines(canvas, lines, regularFont, color, centerX, centerY, centerHorizontally: true);
        }

        /// <summary>
        /// Word-wraps styled spans into pixel-measured horizontal lines. Words never break:
        /// an overlong word keeps its own line.
        /// </summary>
        private static List<LayoutLine> LayoutText(List<(string Text, bool Bold)> spans, SKFont regularFont, SKFont boldFont, float wrapWidth)
        {
            // Three levels are built here: paragraphs split at '\n', words split at spaces, and
            // styled runs within a word. Text like "a*b*c" forms a single word with three runs,
            // which never breaks.
            var laidOut = new List<List<List<(string Text, SKFont Font)>>>();
            var current = new List<List<(string Text, SKFont Font)>>();
            List<(string Text, SKFont Font)>? currentWord = null;

            foreach (var (spanText, spanBold) in spans)
            {
                var font = spanBold ? boldFont : regularFont;
                for (int index = 0; index < spanText.Length;)
                {
                    char c = spanText[index];
                    if (c == '\n')
                    {
                        // A newline ends the paragraph. Consecutive newlines add empty lines,
                        // which DrawLines skips but still counts in the block height.
                        currentWord = null;
                        laidOut.Add(current);
                        current = new List<List<(string Text, SKFont Font)>>();
                        index++;
                        continue;
                    }
                    if (c == ' ')
                    {
                        currentWord = null;
                        index++;
                        continue;
                    }

                    int end = index;
                    while (end < spanText.Length && spanText[end] != ' ' && spanText[end] != '\n') end++;
                    if (currentWord == null)
                    {
                        currentWord = new List<(string Text, SKFont Font)>();
                        current.Add(currentWord);
                    }
                    // A word that continues across a bold toggle with no space appends to the same
                    // word, so its runs are measured and placed together.
                    currentWord.Add((spanText[index..end], font));
                    index = end;
                }
            }
            laidOut.Add(current);

            // Spaces always use the regular font's width, even between bold words.
            float spaceWidth = regularFont.MeasureText(" ");
            var lines = new List<LayoutLine>();

            foreach (var paragraph in laidOut)
            {
                var line = new List<LayoutSegment>();
                float lineWidth = 0;

                foreach (var word in paragraph)
                {
                    float wordWidth = word.Sum(run => run.Font.MeasureText(run.Text));
                    bool lineHasWords = line.Count > 0;

                    // The first word on a line is always placed, even when it is wider than
                    // wrapWidth, so an overlong word keeps its own line and may overflow.
                    if (lineHasWords && lineWidth + spaceWidth + wordWidth > wrapWidth)
                    {
                        lines.Add(new LayoutLine(line, lineWidth));
                        line = new List<LayoutSegment>();
                        lineWidth = 0;
                        lineHasWords = false;
                    }
                    if (lineHasWords)
                    {
                        line.Add(new LayoutSegment(" ", regularFont, spaceWidth));
                        lineWidth += spaceWidth;
                    }
                    foreach (var (text, font) in word)
                    {
                        float width = font.MeasureText(text);
                        line.Add(new LayoutSegment(text, font, width));
                        lineWidth += width;
                    }
                }
                lines.Add(new LayoutLine(line, lineWidth));
            }

            return lines;
        }

        /// <summary>
        /// Draws laid-out lines around a vertical center line, centering each line
        /// horizontally on <paramref name="originX" /> or left-aligning it there.
        /// </summary>
        private static void DrawLines(SKCanvas canvas, List<LayoutLine> lines, SKFont metricsFont, SKColor color, float originX, float centerY, bool centerHorizontally)
        {
            using var paint = new SKPaint { Color = color, IsAntialias = true };
            float lineHeight = metricsFont.Spacing;
            var metrics = metricsFont.Metrics;
            // The block is centred using the metrics font's spacing for every line, even when some
            // segments use another font.
            float blockHeight = lines.Count * lineHeight;
            float firstTextY = centerY - blockHeight / 2f;

            for (int index = 0; index < lines.Count; index++)
            {
                var line = lines[index];
                // An empty line still takes up its slot, so blank lines from "||" or '\n' keep
                // their vertical space.
                if (line.Segments.Count == 0) continue;

                // Skia's Ascent is negative, so subtracting it moves the baseline down from the
                // top of the line slot.
                float y = firstTextY + index * lineHeight - metrics.Ascent;
                float x = centerHorizontally ? originX - line.Width / 2f : originX;
                foreach (var segment in line.Segments)
                {
                    canvas.DrawText(segment.Text, x, y, SKTextAlign.Left, segment.Font, paint);
                    x += segment.Width;
                }
            }
        }

        /// <summary>
        /// Label font sized by pixel height. Positive size draws the regular
        /// weight and negative size the bold weight. An explicit bold request
        /// keeps the bold weight either way.
        /// </summary>
        private static SKFont GetLabelFont(float size, bool bold = false)
        {
            float pixelSize = Math.Abs(size);
            // Throws when neither face could be loaded. Every label draw depends on the bundled
            // Roboto font.
            return new SKFont(TryGetAppRobotoTypeface(bold || size < 0) ?? throw new InvalidOperationException("Bundled Roboto font could not be loaded from application assets."), pixelSize, 1f, 0f)
            {
                Edging = SKFontEdging.Antialias,
                Subpixel = true
            };
        }

        /// <summary>
        /// Resolves Roboto from bundled application assets rather than from the operating
        /// system: the runtime base folder (AppContext.BaseDirectory) and the application
        /// folder, each with the bundled Assets/Fonts copy and Uno's vendored package.
        /// </summary>
        private static SKTypeface? TryGetAppRobotoTypeface(bool bold)
        {
            EnsureAppRobotoLoaded();
            // A missing face falls back to the other weight.
            return !bold ? (appRobotoRegularTypeface ?? appRobotoBoldTypeface) : (appRobotoBoldTypeface ?? appRobotoRegularTypeface);
        }

        private static void EnsureAppRobotoLoaded()
        {
            // Double-checked locking. The first check avoids taking the lock once loading is done.
            if (appRobotoInitialized) return;

            lock (AppFontLock)
            {
                if (appRobotoInitialized) return;

                try
                {
                    // The bundled copy takes precedence over Uno's vendored package;
                    // Roboto-Thin is the last fallback for the regular face.
                    var basePaths = new[] { AppContext.BaseDirectory, ApplicationPaths.BaseApplicationFolder }
                        .Where(path => !string.IsNullOrWhiteSpace(path))
                        .Distinct();
                    string? regular = null;
                    string? bold = null;

                    foreach (string basePath in basePaths)
                    {
                        string bundledRegular = Path.Combine(basePath, "Assets", "Fonts", "Roboto", "Roboto-Regular.ttf");
                        // The first path found wins, checked base folder by base folder. The
                        // bundled regular face beats the vendored one within the same base folder.
                        if (regular == null && File.Exists(bundledRegular)) regular = bundledRegular;

                        string vendoredRegular = Path.Combine(basePath, "Uno.Fonts.Roboto", "Fonts", "Roboto-Regular.ttf");
                        if (regular == null && File.Exists(vendoredRegular)) regular = vendoredRegular;

                        string bundledThin = Path.Combine(basePath, "Assets", "Fonts", "Roboto", "Roboto-Thin.ttf");
                        if (regular == null && File.Exists(bundledThin)) regular = bundledThin;

                        string bundledBold = Path.Combine(basePath, "Assets", "Fonts", "Roboto", "Roboto-Bold.ttf");
                        if (bold == null && File.Exists(bundledBold)) bold = bundledBold;
                    }

                    if (regular != null) appRobotoRegularTypeface = SKTypeface.FromFile(regular);
                    if (bold != null) appRobotoBoldTypeface = SKTypeface.FromFile(bold);
                }
                catch
                {
                    appRobotoRegularTypeface = null;
                    appRobotoBoldTypeface = null;
                }
                finally
                {
                    // Set in finally, so a failed load is not retried on later renders. Fonts are
                    // resolved once per process.
                    appRobotoInitialized = true;
                }
            }
        }

        /// <summary>
        /// Parses Stream Deck style markdown bold: each asterisk toggles bold and is
        /// not drawn itself; an unmatched asterisk leaves the rest of the text bold.
        /// </summary>
        internal static List<(string Text, bool Bold)> ParseMarkdownSpans(string label)
        {
            var spans = new List<(string Text, bool Bold)>();
            var current = new System.Text.StringBuilder();
            bool bold = false;

            foreach (char c in label)
            {
                if (c == '*')
                {
                    if (current.Length > 0)
                    {
                        spans.Add((current.ToString(), bold));
                        current.Clear();
                    }
                    // Each asterisk flips the bold state and is dropped. "**" produces no span,
                    // and a trailing unmatched asterisk leaves the rest of the text bold.
                    bold = !bold;
                }
                else
                {
                    current.Append(c);
                }
            }
            if (current.Length > 0) spans.Add((current.ToString(), bold));
            return spans;
        }

        private sealed record LayoutSegment(string Text, SKFont Font, float Width);
        private sealed record LayoutLine(List<LayoutSegment> Segments, float Width);
    }
}
