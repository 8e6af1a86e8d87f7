using System.Drawing;
using System.Globalization;

namespace JalneTec.RalriTia.Common;

/// <summary>
/// Reads colours as the user gives them and picks readable text colours for them.
/// </summary>
public static class ColorHelper
{
    /// <summary>
    /// "#RGB", "#RRGGBB", "#AARRGGBB" (the '#' may be left out) or a known colour name such as
    /// "Red"; null for anything else.
    /// </summary>
    public static Color? GetColor(string input)
    {
        if (string.IsNullOrWhiteSpace(input))
            return null;

        string text = input.Trim();
        string hex = text.StartsWith('#') ? text[1..] : text;
        if (hex.Length is 3 or 6 or 8 && uint.TryParse(hex, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out uint value))
        {
            return hex.Length switch
            {
                3 => Color.FromArgb((int)(((value >> 8) & 0xF) * 17), (int)(((value >> 4) & 0xF) * 17), (int)((value & 0xF) * 17)),
                6 => Color.FromArgb((int)((value >> 16) & 0xFF), (int)((value >> 8) & 0xFF), (int)(value & 0xFF)),
                _ => Color.FromArgb((int)value),
            };
        }

        var named = Color.FromName(text);
        return named.IsKnownColor ? named : null;
    }

    /// <summary>
    /// Text colours for a background: white and light grey on a dark one, black and dark grey on
    /// a light one (title, description); both null without a background.
    /// </summary>
    public static (Color? Title, Color? Description) GetForegroundColor(Color? background)
    {
        if (background == null)
            return (null, null);

        var c = background.Value;
        // Perceived brightness (ITU-R BT.601 weights), 0..255.
        double brightness = 0.299 * c.R + 0.587 * c.G + 0.114 * c.B;
        return brightness < 140
            ? (Color.White, Color.LightGray)
            : (Color.Black, Color.DimGray);
    }
}
