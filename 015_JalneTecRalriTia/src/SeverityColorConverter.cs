/*
 * Maps an IssueSeverities value to a solid brush: green for success, cornflower blue for
 * information, orange for warning, red for error.
 */
using JalneTec.RalriTia.BusinessObject;
using Microsoft.UI;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;

namespace JalneTec.RalriTia
{
	public class SeverityColorConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, string language)
		{
			if (value is IssueSeverities severity)
			{
				// Unlisted enum values and non-severity inputs, null included, both fall back to
				// gray, and each call creates a new brush.
				return severity switch
				{
					IssueSeverities.Success => new SolidColorBrush(Colors.Green),
					IssueSeverities.Information => new SolidColorBrush(Colors.CornflowerBlue),
					IssueSeverities.Warning => new SolidColorBrush(Colors.Orange),
					IssueSeverities.Error => new SolidColorBrush(Colors.Red),
					_ => new SolidColorBrush(Colors.Gray)
				};
			}
			return new SolidColorBrush(Colors.Gray);
		}

		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}
	}
}
