using System;

namespace JalneTec.RalriTia.Panels.Theming;

/// <summary>
/// Per-edge margins, in pixels, of the mask a shadow preset paints around a card.
/// Blur is infinite in reach -- Gaussian tails never end -- so the extent has to be
/// chosen rather than measured: each margin covers the spread plus
/// <see cref="SigmaReach"/> standard deviations of blur, shifted by the offset.
/// </summary>
public sealed record PanelShadowPatch(int Left, int Top, int Right, int Bottom, int Cap, double Sigma)
{
	/// <summary>Margins, in standard deviations, that the patch extends past the core.</summary>
	public const double SigmaReach = 3.0;

	/// <summary>Side of the square core, i.e. the largest mask any card needs.</summary>
	public int Core => 2 * Cap + 1;

	/// <summary>The core side one card actually uses -- a card is never larger than the core.</summary>
	public int CoreFor(int cardPixels) => Math.Min(Math.Max(1, cardPixels), Core);

	/// <summary>Width of the materialized patch for a core of the given width.</summary>
	public int WidthFor(int coreWidth) => Left + coreWidth + Right;

	/// <summary>Height of the materialized patch for a core of the given height.</summary>
	public int HeightFor(int coreHeight) => Top + coreHeight + Bottom;

	/// <summary>Per-edge extents for one quantized shadow.</summary>
	public static PanelShadowPatch For(PanelShadowKey key)
	{
		double blur = key.BlurPixels / 2.0; // CSS blur radius is twice the standard deviation
		// Negative spread is ignored here, so it never shrinks the margins; only blur and positive
		// spread widen them. For example, blur 8 px gives a sigma of 4, so with spread 2 the pad
		// is 2 + 3 × 4 = 14.
		double pad = Math.Max(0.0, key.SpreadPixels) + SigmaReach * blur;
		// An offset moves the shadow toward one edge. Pad 14 with offset X 5 gives left 9 and
		// right 19, and an offset larger than the pad leaves that margin at zero.
		int left = Margin(pad - key.OffsetXPixels);
		int right = Margin(pad + key.OffsetXPixels);
		int top = Margin(pad - key.OffsetYPixels);
		int bottom = Margin(pad + key.OffsetYPixels);
		// The cap covers the corner radius, the pad and the larger offset, plus one pixel of
		// slack. Radius 6, pad 14 and offsets (5, 3) give ceil(25) + 1 = 26, so the core is 53.
		int cap = (int)Math.Ceiling(key.RadiusPixels + pad + Math.Max(Math.Abs(key.OffsetXPixels), Math.Abs(key.OffsetYPixels))) + 1;
		return new PanelShadowPatch(left, top, right, bottom, cap, blur);
	}

	/// <summary>
	/// Rounding up keeps a fractional reach inside the patch, and the clamp stops a negative margin
	/// from shrinking the bitmap.
	/// </summary>
	private static int Margin(double value) => Math.Max(0, (int)Math.Ceiling(value));
}
