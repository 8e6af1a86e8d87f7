/*
 * Builds and connects the status page's visual tree. A bindings helper refreshes resource values
 * on forty components stored on the page. One shared set of element initializers attaches data
 * bindings and grid placement to each named element. A factory builds the card border style. The
 * factory stores its two theme-keyed setters in the page's _component_0 and _component_1, so the
 * resource refresh pass also reaches those setters.
 */
using Common;
using JalneTec.WelvaLio.DataModel;
using JalneTec.RalriTia.UnoHost;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Uno.UI;
using Uno.UI.Extensions;
using Uno.UI.Helpers.Xaml;
using Uno.UI.Toolkit;
using Windows.UI;
using Windows.UI.Text;

namespace JalneTec.RalriTia.Views;

public sealed partial class StatusPage : PageBase, global::Uno.Extensions.Navigation.IForceBindingsUpdate
{
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
	[global::System.Diagnostics.DebuggerNonUserCode]
	private class StatusPage_Bindings : IStatusPage_Bindings
	{
		private StatusPage Owner { get; set; }

		/// <summary>
		/// Calls UpdateResourceBindings on each stored component, _component_0 through
		/// _component_39, in index order. A component that is not listed here is not refreshed. The
		/// first two entries are the card style's background and border-brush setters, which
		/// CardStyleFactory stores.
		/// </summary>
		void StatusPage.IStatusPage_Bindings.UpdateResources()
		{
			var that = Owner;
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_0);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_1);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_2);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_3);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_4);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_5);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_6);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_7);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_8);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_9);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_10);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_11);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_12);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_13);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_14);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_15);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_16);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_17);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_18);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_19);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_20);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_21);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_22);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_23);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_24);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_25);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_26);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_27);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_28);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_29);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_30);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_31);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_32);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_33);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_34);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_35);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_36);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_37);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_38);
			global::Uno.UI.Xaml.BindingHelper.UpdateResourceBindings(that._component_39);
		}

		void StatusPage.IStatusPage_Bindings.StopTracking()
		{
			var that = Owner;
		}
	}

	/// <summary>
	/// Holds no state, so the single Instance is shared by every element. Each method takes an
	/// element that already exists, sets its attached layout properties and bindings, and then
	/// finishes it through Complete.
	/// </summary>
	private sealed class ElementInitializers
	{
		public static readonly ElementInitializers Instance = new();

		internal void InitLogoImage(Image image)
		{
			// OneWay means the image follows changes to LogoPath on the data context but never
			// writes back to it.
			BindingOperations.SetBinding(image, Image.SourceProperty, new Binding { Path = new PropertyPath("LogoPath"), Mode = BindingMode.OneWay });
			// If StaticLogoVisible cannot be resolved or yields null, the string "Visible" is
			// used, so the logo shows by default.
			BindingOperations.SetBinding(image, UIElement.VisibilityProperty, new Binding { Path = new PropertyPath("StaticLogoVisible"), Mode = BindingMode.OneWay, FallbackValue = "Visible", TargetNullValue = "Visible" });
			Complete(image);
		}

		internal void InitHeaderGrid(Grid grid)
		{
			Complete(grid);
		}

		internal void InitHeaderTextPanel(StackPanel panel)
		{
			// Puts the text panel in the header grid's second column (index 1). Elements with no
			// SetColumn call stay in column 0.
			Grid.SetColumn(panel, 1);
			Complete(panel);
		}

		internal void InitTopRowGrid(Grid grid)
		{
			// The top, middle and bottom row grids take rows 0, 1 and 2, so their order on screen
			// comes from these indexes.
			Grid.SetRow(grid, 0);
			Complete(grid);
		}

		internal void InitAdapterList(ItemsControl list)
		{
			// No Mode is given, so this binding uses Binding's default mode, unlike the OneWay
			// image bindings.
			BindingOperations.SetBinding(list, ItemsControl.ItemsSourceProperty, new Binding { Path = new PropertyPath("Adapters") });
			Complete(list);
		}

		internal void InitAdapterPanel(StackPanel panel)
		{
			Complete(panel);
		}

		internal void InitInfoPanel(StackPanel panel)
		{
			Complete(panel);
		}

		internal void InitDetailsPanel(StackPanel panel)
		{
			Complete(panel);
		}

		internal void InitDetailsValuePanel(StackPanel panel)
		{
			Grid.SetColumn(panel, 1);
			Complete(panel);
		}

		internal void InitDetailsGrid(Grid grid)
		{
			Complete(grid);
		}

		internal void InitVpnLabelPanel(StackPanel panel)
		{
			Complete(panel);
		}

		internal void InitVpnPanel(StackPanel panel)
		{
			Grid.SetColumn(panel, 1);
			// This binds Visibility to BalenaVpnVisible with no fallback or null value, so unlike
			// the logo nothing forces it to Visible.
			BindingOperations.SetBinding(panel, UIElement.VisibilityProperty, new Binding { Path = new PropertyPath("BalenaVpnVisible") });
			Complete(panel);
		}

		internal void InitVpnGrid(Grid grid)
		{
			Complete(grid);
		}

		internal void InitQrLabelPanel(StackPanel panel)
		{
			Complete(panel);
		}

		internal void InitQrGrid(Grid grid)
		{
			Grid.SetColumn(grid, 1);
			Complete(grid);
		}

		internal void InitQrCodeImage(Image image)
		{
			// The QR image follows QrCodeImage one way, so changing that property on the data
			// context replaces the displayed code.
			BindingOperations.SetBinding(image, Image.SourceProperty, new Binding { Path = new PropertyPath("QrCodeImage"), Mode = BindingMode.OneWay });
			Complete(image);
		}

		internal void InitQrBorder(Border border)
		{
			Complete(border);
		}

		internal void InitAssociatePanel(StackPanel panel)
		{
			// Whether the associate panel shows depends on AssociateVisible. Its content panel is
			// set up separately and has no binding of its own.
			BindingOperations.SetBinding(panel, UIElement.VisibilityProperty, new Binding { Path = new PropertyPath("AssociateVisible"), Mode = BindingMode.OneWay });
			Complete(panel);
		}

		internal void InitAssociateContentPanel(StackPanel panel)
		{
			Complete(panel);
		}

		internal void InitMiddleRowGrid(Grid grid)
		{
			Grid.SetRow(grid, 1);
			Complete(grid);
		}

		internal void InitBottomRowGrid(Grid grid)
		{
			Grid.SetRow(grid, 2);
			Complete(grid);
		}

		internal void InitContentGrid(Grid grid)
		{
			Complete(grid);
		}

		internal void InitRootGrid(Grid grid)
		{
			Complete(grid);
		}

		internal void InitPage(PageBase page)
		{
			// Required keeps this page instance in the navigation cache, so returning to it reuses
			// the same elements and bindings. IsTabStop false keeps the page itself out of
			// keyboard tab order.
			page.NavigationCacheMode = NavigationCacheMode.Required;
			page.IsTabStop = false;
		}

		/// <summary>
		/// Gives the element the page's base URI, then calls CreationComplete. Every initializer
		/// except InitPage ends here.
		/// </summary>
		private static void Complete(FrameworkElement element)
		{
			FrameworkElementHelper.SetBaseUri(element, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
			element.CreationComplete();
		}
	}

	/// <summary>
	/// Builds the card style. Owner is the page that receives the theme-keyed setters.
	/// </summary>
	private sealed class CardStyleFactory
	{
		public StatusPage Owner;
		public StatusPage Target;

		/// <summary>
		/// Returns a Border style with five setters: background, border brush, a 1-pixel border, a
		/// corner radius of 16, and padding of Thickness(28, 22), which gives 28 left and right and
		/// 22 top and bottom.
		/// </summary>
		internal object CreateCardStyle(object resourceOwner)
		{
			var style = new Style { TargetType = typeof(Border) };

			// The setter is tagged with its theme key before ApplyCardBackground resolves its
			// first value, and it is added to the style only after both steps.
			var background = new Setter { Property = Border.BackgroundProperty }
				.ApplyThemeResourceUpdateValues("CardBackgroundBrush", GlobalStaticResources.__ParseContext_, true, false);
			ApplyCardBackground(background);
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(background));

			var borderBrush = new Setter { Property = Border.BorderBrushProperty }
				.ApplyThemeResourceUpdateValues("ChromeBorderBrush", GlobalStaticResources.__ParseContext_, true, false);
			ApplyCardBorderBrush(borderBrush);
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(borderBrush));

			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new Setter { Property = Border.BorderThicknessProperty, Value = new Thickness(1) }));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new Setter { Property = Border.CornerRadiusProperty, Value = new CornerRadius(16) }));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new Setter { Property = Border.PaddingProperty, Value = new Thickness(28, 22) }));
			return GlobalStaticResources.__PreserveProperties(style);
		}

		internal void ApplyCardBackground(Setter setter)
		{
			// Stores the setter on the page before resolving its value, so later resource
			// refreshes can find it through _component_0.
			Owner._component_0 = setter;
			setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardBackgroundBrush", typeof(object), GlobalStaticResources.__ParseContext_);
		}

		internal void ApplyCardBorderBrush(Setter setter)
		{
			// Does the same as ApplyCardBackground for the border brush, using _component_1 and
			// the ChromeBorderBrush key.
			Owner._component_1 = setter;
			setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ChromeBorderBrush", typeof(object), GlobalStaticResources.__ParseContext_);
		}
	}
}
