/*
 * Static helpers that set up a record page's controls in code. Each Configure method places an
 * element in its parent Grid through the attached Row, Column and ColumnSpan properties, and most
 * also bind a property to a named path through SetPathBinding. These bindings name no Source, so
 * they resolve against the DataContext the element inherits, and values appear only once that
 * context is set. Application resources are looked up by key when a helper runs, so those keys
 * must already be registered. CreateFocusableContentStyle builds a ContentControl style whose
 * focus visuals use application brushes.
 */
using System;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using JalneTec.RalriTia.Services;

namespace JalneTec.RalriTia.Views;

public sealed partial class RecordPage : Page, IFocusableItemsProvider
{
	/// <summary>
	/// Builds a Binding from the path alone. A null converter leaves the binding without one, so
	/// the source value reaches the target property unchanged.
	/// </summary>
	private static void SetPathBinding(DependencyObject target, DependencyProperty property, string path, IValueConverter converter = null)
	{
		var binding = new Binding { Path = new PropertyPath(path) };
		if (converter != null)
		{
			binding.Converter = converter;
		}
		BindingOperations.SetBinding(target, property, binding);
	}

	/// <summary>
	/// This getter repeats the resource lookup on every access, and the cast fails if the stored
	/// resource is not an IValueConverter.
	/// </summary>
	private static IValueConverter StringToVisibilityConverter =>
		(IValueConverter)Application.Current.Resources["StringToVisibilityConverter"];

	private static void ConfigureHeaderRightPanel(StackPanel panel)
	{
		Grid.SetColumn(panel, 1);
		Grid.SetRow(panel, 1);
	}

	private static void ConfigureThirdColumnText(TextBlock textBlock)
	{
		// Grid column indexes start at zero, so 2 is the third column.
		Grid.SetColumn(textBlock, 2);
	}

	private static void ConfigureInputMappingRepeater(ItemsRepeater repeater)
	{
		Grid.SetRow(repeater, 1);
		SetPathBinding(repeater, ItemsRepeater.ItemsSourceProperty, "InputMapping");
	}

	private static void ConfigureContentScrollViewer(ScrollViewer scrollViewer)
	{
		// Turning off horizontal scrolling limits content to the viewport width, and the vertical
		// bar stays visible even when nothing overflows.
		ScrollViewer.SetHorizontalScrollMode(scrollViewer, ScrollMode.Disabled);
		ScrollViewer.SetVerticalScrollBarVisibility(scrollViewer, ScrollBarVisibility.Visible);
	}

	private static void ConfigureStatusLabelText(TextBlock textBlock)
	{
		Grid.SetColumn(textBlock, 0);
	}

	private static void ConfigureSamplesReceivedText(TextBlock textBlock)
	{
		Grid.SetColumn(textBlock, 1);
		SetPathBinding(textBlock, TextBlock.TextProperty, "SamplesReceivedText");
	}

	private static void ConfigureStorageText(TextBlock textBlock)
	{
		Grid.SetColumn(textBlock, 2);
		SetPathBinding(textBlock, TextBlock.TextProperty, "StorageText");
	}

	private static void ConfigureRecorderClockText(TextBlock textBlock)
	{
		Grid.SetColumn(textBlock, 3);
		SetPathBinding(textBlock, TextBlock.TextProperty, "RecorderClockText");
	}

	private static void ConfigureRecordingControlsPanel(StackPanel panel)
	{
		Grid.SetColumn(panel, 0);
		Grid.SetRow(panel, 2);
		// Starting at column 0 with a span of 3, the panel covers columns 0, 1 and 2.
		Grid.SetColumnSpan(panel, 3);
	}

	private static void ConfigureSavedResultText(TextBlock textBlock)
	{
		SetPathBinding(textBlock, TextBlock.TextProperty, "SavedResult");
		// Text and Visibility share the SavedResult path, so both update together. The shared
		// converter decides how a string maps to Visibility.
		SetPathBinding(textBlock, UIElement.VisibilityProperty, "SavedResult", StringToVisibilityConverter);
	}

	private static void ConfigureTestPlaybackPanel(StackPanel panel)
	{
		Grid.SetColumn(panel, 1);
		// No converter is passed here, so TestPlaybackVisible is applied to Visibility as it is.
		SetPathBinding(panel, UIElement.VisibilityProperty, "TestPlaybackVisible");
	}

	private static void ConfigureIdleResultGrid(Grid grid)
	{
		Grid.SetColumn(grid, 0);
		Grid.SetRow(grid, 3);
		Grid.SetColumnSpan(grid, 3);
		SetPathBinding(grid, UIElement.VisibilityProperty, "IdleResultVisible");
	}

	private static void ConfigureIdleSavedResultText(TextBlock textBlock)
	{
		Grid.SetColumnSpan(textBlock, 2);
		SetPathBinding(textBlock, TextBlock.TextProperty, "SavedResult");
		SetPathBinding(textBlock, UIElement.VisibilityProperty, "SavedResult", StringToVisibilityConverter);
	}

	private static void ConfigureMonitorUniverseTitle(TextBlock textBlock)
	{
		Grid.SetRow(textBlock, 1);
		SetPathBinding(textBlock, TextBlock.TextProperty, "MonitorUniverseTitle");
	}

	private static void ConfigureMonitorImage(Image image)
	{
		SetPathBinding(image, Image.SourceProperty, "MonitorBitmap");
		// Width and Height come from their own bound paths, so the displayed size follows the
		// source and not the bitmap's own dimensions.
		SetPathBinding(image, FrameworkElement.WidthProperty, "PixelImageWidth");
		SetPathBinding(image, FrameworkElement.HeightProperty, "PixelImageHeight");
	}

	private static void ConfigureMonitorPanel(StackPanel panel)
	{
		Grid.SetRow(panel, 2);
	}

	private static void ConfigureUniverseDataTitle(TextBlock textBlock)
	{
		Grid.SetColumn(textBlock, 0);
		SetPathBinding(textBlock, TextBlock.TextProperty, "UniverseDataTitle");
	}

	private static void ConfigureUniverseDataContentGrid(Grid grid)
	{
		Grid.SetColumn(grid, 1);
		Grid.SetRow(grid, 1);
	}

	private static void ConfigureUniverseDataGrid(Grid grid)
	{
		Grid.SetColumn(grid, 0);
		Grid.SetRow(grid, 4);
		Grid.SetColumnSpan(grid, 3);
		SetPathBinding(grid, UIElement.VisibilityProperty, "UniverseDataVisibility");
	}

	private static void ConfigureBodyGrid(Grid grid)
	{
		Grid.SetRow(grid, 1);
	}

	private static void ConfigurePage(Page page)
	{
		// Required keeps this page instance cached across navigations, so its controls and
		// bindings survive a return to the page.
		page.NavigationCacheMode = NavigationCacheMode.Required;
	}

	private static Style CreateFocusableContentStyle()
	{
		// The style targets ContentControl and is meant for ContentControl elements or types
		// derived from it. Its brush resources are read once, when the style is built.
		var style = new Style
		{
			TargetType = typeof(ContentControl),
		};
		style.Setters.Add(new Setter
		{
			Property = FrameworkElement.FocusVisualPrimaryBrushProperty,
			Value = Application.Current.Resources["MyFocusVisualPrimaryBrush"],
		});
		style.Setters.Add(new Setter
		{
			Property = FrameworkElement.FocusVisualSecondaryBrushProperty,
			Value = Application.Current.Resources["MyFocusVisualSecondaryBrush"],
		});
		// The focus outline has a 3-pixel primary line and a 1-pixel secondary line inside it.
		style.Setters.Add(new Setter
		{
			Property = FrameworkElement.FocusVisualPrimaryThicknessProperty,
			Value = new Thickness(3),
		});
		style.Setters.Add(new Setter
		{
			Property = FrameworkElement.FocusVisualSecondaryThicknessProperty,
			Value = new Thickness(1),
		});
		style.Setters.Add(new Setter
		{
			Property = Control.PaddingProperty,
			Value = new Thickness(4),
		});
		style.Setters.Add(new Setter
		{
			Property = Control.HorizontalContentAlignmentProperty,
			Value = HorizontalAlignment.Stretch,
		});
		style.Setters.Add(new Setter
		{
			Property = Control.VerticalContentAlignmentProperty,
			Value = VerticalAlignment.Center,
		});
		// With system focus visuals on, the focus rectangle is drawn with the brushes and
		// thicknesses set above.
		style.Setters.Add(new Setter
		{
			Property = UIElement.UseSystemFocusVisualsProperty,
			Value = true,
		});
		return style;
	}

	private static void ConfigureChromeText(TextBlock textBlock)
	{
		// The brush is fetched once when this runs, so a later change to that resource entry does
		// not reach this TextBlock.
		textBlock.Foreground = (Brush)Application.Current.Resources["ChromeForegroundBrush"];
	}
}
