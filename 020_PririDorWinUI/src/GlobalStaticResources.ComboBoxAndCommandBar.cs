#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
using Uno.UI.Helpers.Xaml;

namespace PririDor.WinUI
{
	[global::System.CodeDom.Compiler.GeneratedCodeAttribute("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
	[global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Never)]
	public sealed partial class GlobalStaticResources 
	{
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming","IL2026", Justification="Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming","IL2111", Justification="Generated code")]
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa: global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns the ComboBox style. __ResourceOwner_1 is used only to create the items panel
			/// and control templates, and every other setter ignores it.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming","IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming","IL2111", Justification="Generated code")]
			private object Get_51(object __ResourceOwner_1)
			{
				// The Setters collection initializer adds setters in source order, so a maintainer
				// reordering them changes only the order in which they are stored.
				var _rnt_ = new global::Microsoft.UI.Xaml.Style
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ComboBox),
					Setters =
					{
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The lambda in the XamlApply call sets Value from the
							// "ComboBoxForegroundThemeBrush" key. The same key is also passed to
							// ApplyThemeResourceUpdateValues with ValueHasBeenSet true and
							// UpdateResourceBindings false before that call.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.ForegroundProperty,
							Value = null,
						}.ApplyThemeResourceUpdateValues((string)(@"ComboBoxForegroundThemeBrush"), (object)(__ParseContext_), ValueHasBeenSet:true, UpdateResourceBindings:false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"ComboBoxForegroundThemeBrush", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Like the foreground setter, this one registers its key with
							// ApplyThemeResourceUpdateValues before the lookup, and uses the same
							// flags.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.BackgroundProperty,
							Value = null,
						}.ApplyThemeResourceUpdateValues((string)(@"ComboBoxBackgroundColorBrush"), (object)(__ParseContext_), ValueHasBeenSet:true, UpdateResourceBindings:false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"ComboBoxBackgroundColorBrush", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Unlike the foreground and background setters, the border brush is
							// only resolved by key once, with no ApplyThemeResourceUpdateValues
							// call.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.BorderBrushProperty,
							Value = null,
						}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"ComboBoxBorderBrush", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Thickness(1) is a uniform one-unit border on all four sides.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.BorderThicknessProperty,
							Value = new global::Microsoft.UI.Xaml.Thickness(1),
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Thickness(0) removes all padding, so any spacing must come from the
							// template or the items.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.PaddingProperty,
							Value = new global::Microsoft.UI.Xaml.Thickness(0),
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The literal is written as 50.0 so that the boxed value is a double,
							// the type of MinHeight. An int literal would box as an int and fail
							// to match the property type.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
							Value = 50.0,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// With KeyboardNavigationMode.Once, pressing Tab enters the control a
							// single time and the next Tab leaves it, rather than stepping through
							// each item.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.TabNavigationProperty,
							Value = global::Microsoft.UI.Xaml.Input.KeyboardNavigationMode.Once,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The next six ScrollViewer setters are attached properties set on the
							// ComboBox itself. Horizontal scrolling is turned off in both
							// visibility and mode, while vertical scrolling is left on Auto.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ScrollViewer.HorizontalScrollBarVisibilityProperty,
							Value = global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility.Disabled,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ScrollViewer.VerticalScrollBarVisibilityProperty,
							Value = global::Microsoft.UI.Xaml.Controls.ScrollBarVisibility.Auto,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// This pairs with the Disabled horizontal scroll bar visibility above,
							// so horizontal scrolling is blocked both visually and as an input
							// mode.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ScrollViewer.HorizontalScrollModeProperty,
							Value = global::Microsoft.UI.Xaml.Controls.ScrollMode.Disabled,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ScrollViewer.VerticalScrollModeProperty,
							Value = global::Microsoft.UI.Xaml.Controls.ScrollMode.Auto,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// With the vertical rail enabled, a mostly vertical pan locks to the
							// vertical axis.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ScrollViewer.IsVerticalRailEnabledProperty,
							Value = true,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// False means content scrolls live while the thumb is dragged, instead
							// of updating only when the drag ends.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ScrollViewer.IsDeferredScrollingEnabledProperty,
							Value = false,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// True scrolls a newly focused item into view, for example during
							// keyboard navigation through the list.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ScrollViewer.BringIntoViewOnFocusChangeProperty,
							Value = true,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Both the content and the control itself stretch horizontally, so the
							// ComboBox fills the width its parent gives it.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.HorizontalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.HorizontalAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The item container style is looked up by the
							// "MaterialComboBoxItemStyle" key when this style is created, not when
							// items are realized.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.ItemContainerStyleProperty,
							Value = null,
						}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"MaterialComboBoxItemStyle", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The icon attached property from Uno.Themes is left null by the
							// style. Under dependency property precedence, an icon set locally on
							// an instance overrides this setter.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Uno.Themes.ControlExtensions.IconProperty,
							Value = null,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Build_ResDicΞ50_StyΞ18_Set_ValΞ0_ItePanTem is cast to a
							// FrameworkTemplateBuilder and passed in, not invoked, so the panel is
							// built later by whoever instantiates the template.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.ItemsPanelProperty,
							Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateItemsPanelTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ50_StyΞ18_Set_ValΞ0_ItePanTem)),
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The control template is handled the same way as the items panel: it
							// receives a builder delegate together with the resource owner, and no
							// visual tree is built here.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.ComboBox.TemplateProperty,
							Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ50_StyΞ19_Set_ValΞ0_ConTem)),
						}),
					},
				};
				// The finished style goes through __PreserveProperties, as each setter did, before
				// being returned as object.
				return GlobalStaticResources.__PreserveProperties(_rnt_);
			}
			/// <summary>
			/// Returns the AppBarButton style. Its size is tied to the same height key that the
			/// CommandBar style in Get_55 uses.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming","IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming","IL2111", Justification="Generated code")]
			private object Get_53(object __ResourceOwner_1)
			{
				var _rnt_ = new global::Microsoft.UI.Xaml.Style
				{
					// This style has a TargetType and no key-based lookup of its own, so it does
					// not depend on the order of the resolved keys below.
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.AppBarButton),
					Setters =
					{
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Height and Width both resolve "MaterialCommandBarHeight", so the
							// button is square. For example, a resolved height of 56 gives a 56 by
							// 56 button.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
							Value = null,
						}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"MaterialCommandBarHeight", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// This is the same key as the Height setter above and as the
							// CommandBar height in Get_55, so changing that one resource resizes
							// the bar and its buttons together.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty,
							Value = null,
						}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"MaterialCommandBarHeight", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Each call creates a new transparent brush. A transparent background,
							// unlike a null one, keeps the button's empty areas hit-testable.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.AppBarButton.BackgroundProperty,
							Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent),
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The foreground uses "MaterialOnPrimaryBrush", the same key as the
							// CommandBar foreground in Get_55, so the buttons and the bar text
							// share one brush.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.AppBarButton.ForegroundProperty,
							Value = null,
						}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"MaterialOnPrimaryBrush", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Centering on both axes keeps the fixed-size button in the middle of
							// whatever slot the bar gives it.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.AppBarButton.HorizontalAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.AppBarButton.VerticalAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// IsCompact true shows the button without its label, leaving only the
							// icon.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.AppBarButton.IsCompactProperty,
							Value = true,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The template builder Build_ResDicΞ52_StyΞ7_Set_ValΞ0_ConTem is
							// passed as a delegate together with the resource owner, and the
							// template is created when this style is built.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.AppBarButton.TemplateProperty,
							Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ52_StyΞ7_Set_ValΞ0_ConTem)),
						}),
					},
				};
				return GlobalStaticResources.__PreserveProperties(_rnt_);
			}
			/// <summary>
			/// Returns a standalone control template rather than a style, and contains no setters
			/// and no resource lookups.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming","IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming","IL2111", Justification="Generated code")]
			private object Get_54(object __ResourceOwner_1)
			{
				// The template wraps Build_ResDicΞ53_ConTem. That builder runs only when the
				// template is instantiated, not during this call.
				var _rnt_ = global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ53_ConTem);
				return GlobalStaticResources.__PreserveProperties(_rnt_);
			}
			/// <summary>
			/// Returns the CommandBar style. It fixes the bar's colors and height, turns off
			/// overflow, and swaps in a template found by key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming","IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming","IL2111", Justification="Generated code")]
			private object Get_55(object __ResourceOwner_1)
			{
				var _rnt_ = new global::Microsoft.UI.Xaml.Style
				{
					// Every setter in this style applies to CommandBar instances that pick up this
					// style.
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CommandBar),
					Setters =
					{
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The content starts empty and is shown through the data template set
							// just below.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.CommandBar.ContentProperty,
							Value = @"",
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The data template receives its builder delegate and the resource
							// owner, in the same way as the control templates in the other
							// methods.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.CommandBar.ContentTemplateProperty,
							Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateDataTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ54_StyΞ1_Set_ValΞ0_DatTem)),
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The background and foreground are resolved by key only. Unlike the
							// ComboBox brushes, these setters make no
							// ApplyThemeResourceUpdateValues call.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.CommandBar.BackgroundProperty,
							Value = null,
						}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"MaterialPrimaryBrush", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.CommandBar.ForegroundProperty,
							Value = null,
						}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"MaterialOnPrimaryBrush", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// This key is also the AppBarButton width and height in Get_53, so the
							// bar's height equals each compact button's side length.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
							Value = null,
						}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"MaterialCommandBarHeight", typeof(object), __ParseContext_); })),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Stretch horizontally and align to the top, so the bar spans the full
							// width of its container along the top edge.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Top,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// Content is placed at the left and centered vertically within the
							// bar's height.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.CommandBar.HorizontalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.CommandBar.VerticalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// This setter and the next one work together. The overflow button is
							// hidden, and commands are never moved into the overflow menu when the
							// bar gets narrow.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.CommandBar.OverflowButtonVisibilityProperty,
							Value = global::Microsoft.UI.Xaml.Controls.CommandBarOverflowButtonVisibility.Collapsed,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// With dynamic overflow off, primary commands stay in the bar however
							// narrow it becomes, because Collapsed above leaves no visible
							// overflow menu for them.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.CommandBar.IsDynamicOverflowEnabledProperty,
							Value = false,
						}),
						GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
						{
							// The control template is resolved by the
							// "XamlMaterialCommandBarTemplate" key at style creation, not built
							// from a local builder like the other templates in these methods.
							Property = (global::Microsoft.UI.Xaml.DependencyProperty)global::Microsoft.UI.Xaml.Controls.CommandBar.TemplateProperty,
							Value = null,
						}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic((object)"XamlMaterialCommandBarTemplate", typeof(object), __ParseContext_); })),
					},
				};
				// The style is returned through __PreserveProperties like the other two, so all
				// three Get_ methods that build styles end the same way.
				return GlobalStaticResources.__PreserveProperties(_rnt_);
			}
		}
	}
}
