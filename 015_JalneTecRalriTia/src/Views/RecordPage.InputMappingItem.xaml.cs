/*
 * Builds, in code, a three-column row showing an item's Value, a right arrow and its Text, each
 * bound to whatever DataContext the row inherits.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using JalneTec.RalriTia.ViewModels;
using JalneTec.RalriTia.Services;
using JalneTec.RalriTia.Utils;

namespace JalneTec.RalriTia.Views {
	public sealed partial class RecordPage : Page, JalneTec.RalriTia.Services.IFocusableItemsProvider {
		private static UIElement CreateInputMappingItem() {
			var grid = new Grid();
			// Fixed widths of 110 and 40 keep the value and arrow lined up from row to row, and
			// the star column takes all remaining width.
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(110) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(40) });
			grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });

			var valueText = new TextBlock {
				FontSize = 16,
				VerticalAlignment = VerticalAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Left
			};
			// With no Source set, this binding reads Value from the inherited DataContext; with no
			// column set, the text sits in column 0.
			valueText.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("Value") });
			grid.Children.Add(valueText);

			var arrow = new AppIcon {
				Icon = "arrow-right",
				Size = 18
			};
			Grid.SetColumn(arrow, 1);
			grid.Children.Add(arrow);

			var labelText = new TextBlock {
				FontSize = 16,
				VerticalAlignment = VerticalAlignment.Center,
				HorizontalTextAlignment = TextAlignment.Left
			};
			Grid.SetColumn(labelText, 2);
			labelText.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("Text") });
			grid.Children.Add(labelText);

			return grid;
		}
	}
}
