/*
 * Supplies an extension that runs a callback on a SolidColorBrush and returns that same brush, so
 * setup such as theme-resource binding can chain straight onto an object initializer.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding

using System.Runtime.CompilerServices;
using System.Dynamic;
using Windows.UI.Text;
using Microsoft.UI.Text;


namespace PririDor.WinUI
{
	public static class ColorPalette_16269a587d1922e61ed8693a6577ebc2XamlApplyExtensions
	{
		public delegate void XamlApplyHandler0(global::Microsoft.UI.Xaml.Media.SolidColorBrush __that);

		/// <summary>
		/// Runs the handler on the instance and then returns the instance, so the whole call stays
		/// one expression whose value is the configured brush.
		/// </summary>
		public static global::Microsoft.UI.Xaml.Media.SolidColorBrush ColorPalette_16269a587d1922e61ed8693a6577ebc2_XamlApply(this global::Microsoft.UI.Xaml.Media.SolidColorBrush instance, XamlApplyHandler0 handler)
		{
			handler(instance);
			return instance;
		}
	}
}
