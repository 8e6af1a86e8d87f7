/*
 * Converts between a FixtureModifier's unit-range channels scaled by Intensity and an opaque
 * Color. The reverse direction uses the HSV value as the intensity.
 */
using CommunityToolkit.WinUI.Helpers;
using JalneTec.RalriTia.BusinessObject;
using Windows.UI;

namespace JalneTec.RalriTia.Extensions;

public static class ModifierColor
{
    public static Color GetColor(FixtureModifier input)
    {
        // Example: Red 1.0 at Intensity 0.5 gives 127.5, and the byte cast truncates it to R =
        // 127.
        var red = input.Red * input.Intensity;
        var green = input.Green * input.Intensity;
        var blue = input.Blue * input.Intensity;

        return new Color
        {
            A = 255,
            R = (byte)(red * 255),
            G = (byte)(green * 255),
            B = (byte)(blue * 255)
        };
    }

    public static void SetFromColor(FixtureModifier modifier, Color color)
    {
        var hsv = color.ToHsv();

        // V equals the brightest channel over 255, so dividing scales that channel to 1.0. Black
        // gives V = 0, and all channels are set to 0 instead of dividing.
        modifier.Intensity = hsv.V;
        if (hsv.V > 0)
        {
            modifier.Red = (color.R / 255.0) / hsv.V;
            modifier.Green = (color.G / 255.0) / hsv.V;
            modifier.Blue = (color.B / 255.0) / hsv.V;
        }
        else
            modifier.Red = modifier.Green = modifier.Blue = 0;
    }
}
