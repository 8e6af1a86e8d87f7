namespace JalneTec.RalriTia.Services;

/// <summary>
/// Mapping of DMXking Ethernet models to their port layouts:
/// pixel ports first, DMX ports after.
/// </summary>
public static class DmxKingModels
{
	/// <summary>
	/// Port counts per model; pixel ports are always listed before DMX ports.
	/// </summary>
	public readonly record struct ModelPorts(int PixelPorts, int DmxPorts);

	/// <summary>
	/// Match on ModelName or ProductName, most-specific entry first so
	/// e.g. "eDMX4 PRO DIN" wins over "eDMX4 PRO".
	/// </summary>
	private static readonly (string Name, ModelPorts Ports)[] Table =
	[
		("LeDMX4 PRO",         new(4, 1)),
		("LeDMX4 MAX",         new(4, 1)),
		("LeDMX2 MAX",         new(2, 1)),
		("eDMX4 PRO DIN",      new(0, 4)),
		("eDMX4 PRO ISODIN",   new(0, 4)),
		("eDMX4 PRO",          new(0, 4)),
		("eDMX2 PRO",          new(0, 2)),
		("eDMX1 PRO",          new(0, 1)),
		("ultraDMX2 PRO",      new(0, 2)),
		("ultraDMX MAX",       new(0, 1)),
		("eDMX4 MAX ISODIN22", new(0, 4)),
		("eDMX4 MAX ISODIN",   new(0, 4)),
		("eDMX4 MAX DIN",      new(0, 4)),
		("eDMX4 MAX",          new(0, 4)),
		("eDMX2 MAX",          new(0, 2)),
		("eDMX1 MAX DIN",      new(0, 1)),
		("eDMX1 MAX",          new(0, 1)),
		("eDMX8 MAX DIN",      new(0, 8)),
		("eDMX8 MAX",          new(0, 8)),
	];

	/// <summary>
	/// The first table entry contained, case-insensitively, in any candidate wins. Longer names
	/// must come before their prefixes, or "eDMX4 PRO" would match an "eDMX4 PRO DIN" device.
	/// </summary>
	public static ModelPorts? Resolve(params string?[] candidates)
	{
		// The table order has precedence over the candidate order, so a less specific name in
		// ModelName cannot beat a more specific one in Description.
		foreach (var (name, ports) in Table)
		{
			foreach (var c in candidates)
			{
				if (!string.IsNullOrEmpty(c) && c.Contains(name, StringComparison.OrdinalIgnoreCase))
					return ports;
			}
		}
		return null;
	}

	/// <summary>
	/// DMXking wire color-order byte to its display name.
	/// </summary>
	private static readonly string[] ColorOrders =
	[
		"RGB", "RBG", "GRB", "GBR", "BRG", "BGR",
		"Raw 1ch", "Raw 2ch", "Raw 3ch", "Raw 4ch", "Raw 5ch", "2ch swapped",
		"RGBW", "WRGB", "WRBG", "GRBW",
		"Raw Intensity+3ch", "Raw 3ch 16bit", "Raw 4ch 16bit",
		"RGB 16bit", "RGBW 16bit", "RGBWC", "GRBWC", "WC", "CW",
	];

	/// <summary>
	/// Codes outside the table are shown as their decimal number rather than throwing.
	/// </summary>
	public static string ColorOrderName(int code)
		=> code >= 0 && code < ColorOrders.Length ? ColorOrders[code] : code.ToString();
}
