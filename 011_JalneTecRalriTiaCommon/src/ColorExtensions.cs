namespace JalneTec.RalriTia.Common;

/// <summary>
/// Colour space conversions for the effects.
/// </summary>
public static class ColorExtensions
{
    /// <summary>
    /// Hue, saturation and lightness (each 0..1, the hue wrapping) to red, green and blue (0..1).
    /// </summary>
    public static (double red, double green, double blue) HSL2RGB_float(double hue, double saturation, double lightness)
    {
        hue -= Math.Floor(hue);
        saturation = Math.Clamp(saturation, 0, 1);
        lightness = Math.Clamp(lightness, 0, 1);
        if (saturation == 0)
            return (lightness, lightness, lightness);

        double q = lightness < 0.5 ? lightness * (1 + saturation) : lightness + saturation - lightness * saturation;
        double p = 2 * lightness - q;
        return (HueToRgb(p, q, hue + 1.0 / 3), HueToRgb(p, q, hue), HueToRgb(p, q, hue - 1.0 / 3));
    }

    private static double HueToRgb(double p, double q, double t)
    {
        if (t < 0) t += 1;
        if (t > 1) t -= 1;
        if (t < 1.0 / 6) return p + (q - p) * 6 * t;
        if (t < 1.0 / 2) return q;
        if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
        return p;
    }
}
