/*
 * Works out a display scale factor on Linux. A positive value in UNO_DISPLAY_SCALE_OVERRIDE wins
 * outright. Otherwise it opens the default X display, reads its resource manager string and turns
 * Xft.dpi into a scale. Every failure path returns null, so callers can fall back to another
 * source.
 */
namespace JalneTec.RalriTia;

using System.Globalization;
using System.Runtime.InteropServices;
using System;

/// <summary>
/// Detects the Linux display DPI scale at the native X11 level.
/// </summary>
internal static class LinuxScreen
{
	private const string X11Library = "libX11.so.6";

	[DllImport(X11Library)]
	private static extern nint XOpenDisplay(nint displayName);

	[DllImport(X11Library)]
	private static extern int XCloseDisplay(nint display);

	[DllImport(X11Library)]
	private static extern nint XResourceManagerString(nint display);

	/// <summary>
	/// Reads the Xft.dpi X11 resource and converts it to a scale factor.
	/// Returns null if the display is unavailable.
	/// </summary>
	public static double? GetScale()
	{
		if (!OperatingSystem.IsLinux())
		{
			return null;
		}

		// The invariant culture accepts 1.5 whatever the locale; zero, negative or unparsable
		// values fall through to X11.
		if (float.TryParse(
			Environment.GetEnvironmentVariable("UNO_DISPLAY_SCALE_OVERRIDE"),
			NumberStyles.Any,
			CultureInfo.InvariantCulture,
			out var overrideScale) && overrideScale > 0)
		{
			return overrideScale;
		}

		if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("DISPLAY")))
		{
			return null;
		}

		// The outer catch turns a missing libX11 or any other native failure into null.
		try
		{
			var display = XOpenDisplay(nint.Zero);
			if (display == nint.Zero)
			{
				return null;
			}

			try
			{
				// When no resources are set the pointer is zero, PtrToStringAnsi gives null, and
				// the parser returns null.
				var resources = Marshal.PtrToStringAnsi(XResourceManagerString(display));
				return ParseXftDpiScale(resources);
			}
			finally
			{
				// Running this in finally releases the display connection even if parsing throws.
				XCloseDisplay(display);
			}
		}
		catch
		{
			return null;
		}
	}

	internal static double? ParseXftDpiScale(string? resources)
	{
		if (string.IsNullOrEmpty(resources))
		{
			return null;
		}

		foreach (var line in resources.Split('\n'))
		{
			var separatorIndex = line.IndexOf(':');
			// A line counts only when its trimmed key is exactly Xft.dpi, and the first valid
			// match wins.
			if (separatorIndex < 0 || line[..separatorIndex].Trim() != "Xft.dpi")
			{
				continue;
			}

			if (int.TryParse(
				line[(separatorIndex + 1)..].Trim(),
				NumberStyles.Integer,
				CultureInfo.InvariantCulture,
				out var dpi) && dpi > 0)
			{
				// Xft.dpi: 144 gives 144 / 96.0 = 1.5, while a value like 144.5 fails integer
				// parsing and that line is skipped.
				return dpi / 96.0;
			}
		}

		return null;
	}
}
