/*
 * Builds, in code, the visuals for universe tiles and the small layout and binding helpers used on
 * the record page. The item template makes each tile an 84×50 bordered box holding a three-row
 * grid: an address-type caption, the universe id, and a coloured bar. Every binding names only a
 * path, so each one reads from the tile's DataContext. The panel template arranges the tiles in a
 * wrap panel.
 */
using JalneTec.RalriTia.Services;
using CommunityToolkit.WinUI.UI.Controls;
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;

namespace JalneTec.RalriTia.Views {
    public sealed partial class RecordPage : Page, IFocusableItemsProvider {
        private DataTemplate CreateUniverseItemTemplate() {
            // The factory builds a new element tree each time it runs, so every tile gets its own
            // tap subscription.
            return new DataTemplate(() => {
                var tile = new Border {
                    BorderThickness = new Thickness(1),
                    BorderBrush = new SolidColorBrush(Colors.Gray),
                    Height = 50,
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    Width = 84
                };
                // The handler sits on the outer Border, so taps on any of the three rows go to the
                // same handler.
                tile.Tapped += ActiveUniverse_Tapped;

                var tileGrid = new Grid();
                // The rows are 12 px, star and 10 px. Inside the 50 px tile, less 1 px of border
                // top and bottom, the middle row gets 50 − 2 − 12 − 10 = 26 px.
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(12, GridUnitType.Pixel) });
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });
                tileGrid.RowDefinitions.Add(new RowDefinition { Height = new GridLength(10, GridUnitType.Pixel) });

                var addressTypeText = new TextBlock {
                    HorizontalTextAlignment = TextAlignment.Left,
                    VerticalAlignment = VerticalAlignment.Top,
                    Padding = new Thickness(0),
                    Margin = new Thickness(4, 2, 0, 0),
                    FontSize = 10
                };
                Grid.SetRow(addressTypeText, 0);
                addressTypeText.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("AddressTypeDisplay") });
                tileGrid.Children.Add(addressTypeText);

                // Clip with NoWrap cuts a long id at the tile's inner width of 82 px instead of
                // wrapping it.
                var universeIdText = new TextBlock {
                    HorizontalTextAlignment = TextAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center,
                    Padding = new Thickness(0),
                    Margin = new Thickness(0),
                    TextTrimming = TextTrimming.Clip,
                    TextWrapping = TextWrapping.NoWrap
                };
                Grid.SetRow(universeIdText, 1);
                universeIdText.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("UniverseIdDisplay") });
                tileGrid.Children.Add(universeIdText);

                var averageDataBar = new Border();
                Grid.SetRow(averageDataBar, 2);
                // The bar has no size of its own and fills the 10 px row. A null brush leaves it
                // unfilled.
                averageDataBar.SetBinding(Border.BackgroundProperty, new Binding { Path = new PropertyPath("AverageDataBrush") });
                tileGrid.Children.Add(averageDataBar);

                tile.Child = tileGrid;
                return tile;
            });
        }

        private static ItemsPanelTemplate CreateUniverseItemsPanelTemplate() {
            // Tiles sit edge to edge across each line, with a 2 px gap between wrapped lines.
            return new ItemsPanelTemplate(() => new WrapPanel {
                VerticalSpacing = 2,
                HorizontalSpacing = 0
            });
        }

        /// <summary>
        /// Only the attached properties are set, so they take effect only when the panel is a child
        /// of a Grid.
        /// </summary>
        private static void PlaceInFirstColumn(StackPanel panel, int row) {
            Grid.SetColumn(panel, 0);
            Grid.SetRow(panel, row);
        }

        private static void BindSelectedTriggerText(TextBlock textBlock) {
            textBlock.SetBinding(TextBlock.TextProperty, new Binding { Path = new PropertyPath("SelectedTriggerText") });
        }
    }
}
