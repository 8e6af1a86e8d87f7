/*
 * Turns a bound absolute file path into an ImageBrush that fills its target with the image,
 * cropping to keep the aspect ratio; any other value yields null.
 */
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using System;

namespace JalneTec.RalriTia
{
	public class ImageToBrushConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, string language)
		{
			// The checks short-circuit in order: a non-empty string, parsed as an absolute URI,
			// whose local path names an existing file.
			if (value is string imagePath && !string.IsNullOrEmpty(imagePath) && Uri.TryCreate(imagePath, UriKind.Absolute, out var imageUri) && System.IO.File.Exists(imageUri.LocalPath))
			{
				var imageBrush = new ImageBrush
				{
					ImageSource = new Microsoft.UI.Xaml.Media.Imaging.BitmapImage(new Uri(imagePath)),
					Stretch = Stretch.UniformToFill
				};
				return imageBrush;
			}
			return null;
		}

		public object ConvertBack(object value, Type targetType, object parameter, string language)
		{
			throw new NotImplementedException();
		}
	}
}
