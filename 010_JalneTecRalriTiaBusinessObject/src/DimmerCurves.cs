namespace JalneTec.RalriTia.BusinessObject;

/// <summary>
/// Applies a <see cref="DimmerCurve"/> to a 0..1 intensity: 0..1 in, 0..1 out. Also provides
/// parsing and wire-name helpers for <see cref="DimmerCurve"/>.
/// </summary>
public static class DimmerCurves
{
	private const int GammaSegments = 4096;

	// Gamma 2.2 sampled for linear interpolation. This avoids a Pow on every enabled effect pixel/frame.
	private static readonly double[] gamma22Table = BuildGammaTable(2.2);

	/// <summary>Wire name for the curve (its enum name upper-cased; <see cref="DimmerCurve.Linear"/> "LINEAR").</summary>
	public static string ToWireName(this DimmerCurve curve) => curve.ToString().ToUpperInvariant();

	/// <summary>
	/// Case-insensitive, whitespace-trimmed lookup of a <see cref="DimmerCurve"/> by name; null
	/// when <paramref name="value"/> is null/empty/unknown.
	/// </summary>
	public static DimmerCurve? Parse(string? value)
	{
		if (string.IsNullOrWhiteSpace(value))
			return null;

		// IsDefined rejects numeric strings such as "7", which TryParse accepts for any integer.
		return Enum.TryParse(value.Trim(), ignoreCase: true, out DimmerCurve curve) && Enum.IsDefined(curve)
			? curve
			: null;
	}

	/// <summary>Applies the dimmer curve to a 0..1 intensity, returning 0..1.</summary>
	/// <param name="curve">The curve to apply.</param>
	/// <param name="value">Linear intensity in 0..1.</param>
	/// <returns>The dimmer-corrected intensity in 0..1.</returns>
	public static double Apply(DimmerCurve curve, double value)
	{
		if (curve == DimmerCurve.Linear) return value;
		// Written as !(value > 0) so that NaN and negative inputs both map to 0.
		if (!(value > 0)) return 0;
		if (value >= 1) return 1;

		switch (curve)
		{
			case DimmerCurve.SquareLaw:
				return value * value;

			case DimmerCurve.Gamma22:
				// Here value is below 1, so index is at most 4095 and index + 1 stays inside the
				// table. For example, 0.5 gives p 2048 and fraction 0.
				double p = value * GammaSegments;
				int index = (int) p;
				double fraction = p - index;
				double[] table = gamma22Table;
				return table[index] + (table[index + 1] - table[index]) * fraction;

			case DimmerCurve.SCurve:
				return value * value * (3 - 2 * value);

			default:
				return value;
		}
	}

	private static double[] BuildGammaTable(double gamma)
	{
		double[] table = new double[GammaSegments + 1];
		for (int i = 0; i <= GammaSegments; i++)
			table[i] = Math.Pow((double) i / GammaSegments, gamma);

		// The endpoints are pinned so the curve returns exactly 0 and 1.
		table[0] = 0;
		table[GammaSegments] = 1;
		return table;
	}
}
