/*
 * Asks macOS for the main screen's backing scale factor by messaging NSScreen for mainScreen and
 * then backingScaleFactor. It returns null off macOS, when a lookup gives nil, when the scale is
 * not positive, or on any exception.
 */
namespace JalneTec.RalriTia;

using System.Runtime.InteropServices;
using System;

internal static class MacScreen
{
	private const string ObjCLibrary = "/usr/lib/libobjc.A.dylib";

	public static double? GetBackingScaleFactor()
	{
		if (!OperatingSystem.IsMacOS())
		{
			return null;
		}

		try
		{
			var nsScreenClass = objc_getClass("NSScreen");
			if (nsScreenClass == nint.Zero)
			{
				return null;
			}

			var selector = sel_registerName("mainScreen");
			var screen = objc_msgSend(nsScreenClass, selector);
			// mainScreen can be nil when no screen is available.
			if (screen == nint.Zero)
			{
				return null;
			}

			selector = sel_registerName("backingScaleFactor");
			// backingScaleFactor returns a CGFloat, a double on 64-bit systems, so it needs a
			// double-returning entry point; a Retina screen gives 2.0.
			var scale = objc_msgSend_Double(screen, selector);
			return scale > 0 ? scale : null;
		}
		catch
		{
			return null;
		}
	}

	[DllImport(ObjCLibrary)]
	private static extern nint objc_getClass(string name);

	[DllImport(ObjCLibrary)]
	private static extern nint sel_registerName(string name);

	[DllImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
	private static extern nint objc_msgSend(nint receiver, nint selector);

	[DllImport(ObjCLibrary, EntryPoint = "objc_msgSend")]
	private static extern double objc_msgSend_Double(nint receiver, nint selector);
}
