/*
 * Builds a card-header data template whose TextBlock shows its data context once, taking the
 * application's "TitleMedium" style when present.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;

namespace JalneTec.RalriTia.Views
{
	partial class HomePage
	{
		private static DataTemplate CreateCardHeaderContentTemplate()
		{
			return new DataTemplate(() =>
			{
				var headerText = new TextBlock
				{
					Margin = new Thickness(16, 10, 16, 0),
				};

				// With no Path, the binding reads the whole data context, and later changes are
				// not shown.
				headerText.SetBinding(TextBlock.TextProperty, new Binding
				{
					Mode = BindingMode.OneTime,
				});

				// A missing resource or a non-Style value keeps the default look.
				if (Application.Current?.Resources.TryGetValue("TitleMedium", out var style) == true && style is Style titleStyle)
				{
					headerText.Style = titleStyle;
				}

				return headerText;
			});
		}
	}
}
