/*
 * Passes a bound string to IconHelper.GetThemeBasedIcon with the current dark-mode flag; other
 * values, including null, pass through unchanged.
 */
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;

namespace JalneTec.RalriTia
{
	public class ThemeBasedUriConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, string language)
		{
			if (value is string uriString)
			{
				var isDarkMode = IsDarkMode;
				return Extensions.IconHelper.GetThemeBasedIcon(uriString, isDarkMode);
			}

			return value;
		}

		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}

		/// <summary>
		/// Shared by all instances, and read only when Convert runs; setting it raises no change
		/// notification.
		/// </summary>
		internal static bool IsDarkMode { get; set; }
	}
}
