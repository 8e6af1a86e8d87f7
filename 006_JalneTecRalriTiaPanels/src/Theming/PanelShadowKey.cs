using System;

namespace JalneTec.RalriTia.Panels.Theming;

/// <summary>
/// Everything about one shadow preset that can change the bytes of its mask,
/// quantized so that a drop shadow may be shared by every panel whose styles
/// spell the same one.
/// </summary>
/// <remarks>
/// Lengths are stored in tenths of a pixel and opacity in permille, so that small
/// floating-point differences in the design values map to the same key.
/// </remarks>
public readonly record struct PanelShadowKey(uint Argb, int OpacityPermille, int OffsetX, int OffsetY, int Blur, int Spread, int Radius)
{
	/// <summary>Quantize the renderer's design-space units to tenths of a pixel and the opacity to permille.</summary>
	public static PanelShadowKey For(uint argb, double opacity, double offsetX, double offsetY, double blur, double spread, double radiusDesign, double pixelsPerDesignUnit)
	{
		// Midpoint values round away from zero, so 0.25 becomes 3 and -0.25 becomes -3. The same
		// design value therefore always lands on the same key, whatever its sign.
		static int Tenths(double value) => (int)Math.Round(value * 10, MidpointRounding.AwayFromZero);
		// A zero, negative or NaN scale falls back to one pixel per design unit. This keeps the
		// key finite and non-negative rather than flipped or collapsed.
		double scale = pixelsPerDesignUnit > 0 ? pixelsPerDesignUnit : 1.0;
		return new PanelShadowKey(
			argb,
			(int)Math.Round(Math.Clamp(opacity, 0.0, 1.0) * 1000, MidpointRounding.AwayFromZero),
			Tenths(offsetX * scale),
			Tenths(offsetY * scale),
			Tenths(Math.Max(0.0, blur) * scale),
			Tenths(spread * scale),
			Tenths(Math.Max(0.0, radiusDesign) * scale));
	}

	/// <summary>Horizontal offset in pixels.</summary>
	public double OffsetXPixels => OffsetX / 10.0;
	/// <summary>Vertical offset in pixels.</summary>
	public double OffsetYPixels => OffsetY / 10.0;
	/// <summary>CSS blur radius in pixels.</summary>
	public double BlurPixels => Blur / 10.0;
	/// <summary>CSS spread distance in pixels.</summary>
	public double SpreadPixels => Spread / 10.0;
	/// <summary>Corner radius of the card's rounded rectangle, in pixels.</summary>
	public double RadiusPixels => Radius / 10.0;

	/// <summary>Opacity as a factor; permille loses less than one 8-bit alpha step.</summary>
	public double Opacity => OpacityPermille / 1000.0;
}
