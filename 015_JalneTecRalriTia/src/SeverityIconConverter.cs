/*
 * Maps an IssueSeverities value to an icon name string, with "circle-help" for unknown values or
 * any non-severity input.
 */
using JalneTec.RalriTia.BusinessObject;
using Microsoft.UI.Xaml.Data;
using System;

namespace JalneTec.RalriTia
{
	public class SeverityIconConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, string language)
		{
			// Casting the fallback to object gives both conditional branches one common type.
			return value is IssueSeverities severity
				? severity switch
				{
					IssueSeverities.Success => "circle-check",
					IssueSeverities.Information => "info",
					IssueSeverities.Warning => "triangle-alert",
					IssueSeverities.Error => "circle-alert",
					_ => "circle-help"
				}
				: (object)"circle-help";
		}

		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}
	}
}
