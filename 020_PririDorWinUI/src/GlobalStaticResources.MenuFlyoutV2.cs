/*
 * Builds four Style objects for the menu flyout family: one for the MenuFlyoutPresenter and one
 * each for the MenuFlyoutItem, ToggleMenuFlyoutItem and RadioMenuFlyoutItem controls. Each style
 * comes from its own Get_ method inside a nested resource dictionary provider. Each method creates
 * a new Style, sets its TargetType, appends setters in order and returns the style after passing
 * it through __PreserveProperties. Setter values come from three sources. Some are resource keys
 * tagged on the setter through ApplyThemeResourceUpdateValues and also resolved by a handler. Some
 * are keys resolved only by a handler through ResolveResourceStatic. The rest are literal values
 * such as a zero thickness or a 4.0 corner radius.
 */
using Microsoft.UI.Xaml;
using Uno.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Automation.Peers;
using Uno.UI.Xaml.Core;
using Uno.UI.Xaml.Media;
using System.CodeDom.Compiler;
namespace PririDor.WinUI
{
	#pragma warning disable CS0105
	#pragma warning restore CS0108
	/// <summary>
	/// GlobalStaticResources
	/// Holds resource generated for the application
	/// </summary>
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Suppresses the IL2026 and IL2111 trimming analyzer warnings for this method; the
			/// same pair of attributes precedes each of the four style factories below.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_79(object __ResourceOwner_1)
			{
				// Each call constructs a distinct Style instance, so any sharing of one instance
				// between controls depends on how the caller stores the returned object.
				var _ = new global::Microsoft.UI.Xaml.Style();
				// TargetType ties the style to MenuFlyoutPresenter; the properties set below are
				// Control and FrameworkElement properties that this type inherits.
				_.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutPresenter);
				// This is the theme-tagged setter pattern. ApplyThemeResourceUpdateValues attaches
				// the key OnSurfaceBrush to the Setter with update: true and
				// isThemeResourceExtension: false, and the XamlApply handler then assigns the
				// value that ResolveResourceStatic finds under the same key and __ParseContext_.
				// The key string appears twice, and both copies must be edited together, or the
				// tagged key and the assigned value would refer to different resources.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "OnSurfaceBrush", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OnSurfaceBrush", typeof(object), __ParseContext_)))));
				// Background uses SurfaceBrush while Foreground uses OnSurfaceBrush, and this same
				// pair of keys is repeated in all three item styles below, so the presenter and
				// its items draw from the same two brush resources.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "SurfaceBrush", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceBrush", typeof(object), __ParseContext_)))));
				// FontSize, FontWeight and FontFamily draw from the three LabelLarge keys through
				// the theme-tagged pattern; in this file these font setters appear only in the
				// presenter style, not among the item styles' setters.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.FontSizeProperty}, "LabelLargeFontSize", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontSize", typeof(object), __ParseContext_)))));
				// Weight follows the same pattern as FontSize, keyed by LabelLargeFontWeight.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.FontWeightProperty}, "LabelLargeFontWeight", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontWeight", typeof(object), __ParseContext_)))));
				// Family is keyed by LabelLargeFontFamily, completing the three LabelLarge
				// typography values.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty}, "LabelLargeFontFamily", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontFamily", typeof(object), __ParseContext_)))));
				// MinWidth differs from the setters above: it goes straight to XamlApply without
				// ApplyThemeResourceUpdateValues, so the setter is not tagged with its key, and
				// its value is whatever the handler's single ResolveResourceStatic call returns
				// for MaterialFlyoutPresenterMinWidth.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty}, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFlyoutPresenterMinWidth", typeof(object), __ParseContext_)))));
				// MaxWidth pairs with MinWidth and uses the same handler-only lookup, so the
				// presenter's width range is decided wherever MaterialFlyoutPresenterMinWidth and
				// MaterialFlyoutPresenterMaxWidth are defined, not by literals here.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.FrameworkElement.MaxWidthProperty}, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFlyoutPresenterMaxWidth", typeof(object), __ParseContext_)))));
				// Corner radius is a literal 4.0 on each of the four corners. Neither a resource
				// lookup nor a theme key affects it, so changing it means editing this value.
				_.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty, Value = new global::Microsoft.UI.Xaml.CornerRadius(){ BottomLeft = 4.0f, BottomRight = 4.0f, TopLeft = 4.0f, TopRight = 4.0f, }}));
				// Margin is a literal zero on all four sides, written as an explicit Thickness.
				_.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.FrameworkElement.MarginProperty, Value = new global::Microsoft.UI.Xaml.Thickness(){ Left = 0.0        , Right = 0.0        , Top = 0.0        , Bottom = 0.0, }}));
				// The finished style is returned as object, after passing through
				// __PreserveProperties like each setter above.
				return __PreserveProperties(_);
			}
			/// <summary>
			/// Same trimming suppressions, here for the MenuFlyoutItem style factory.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_80(object __ResourceOwner_1)
			{
				// Builds the MenuFlyoutItem style; unlike the presenter style, this method uses
				// __ResourceOwner_1, passing it to the template creation below.
				var _ = new global::Microsoft.UI.Xaml.Style();
				// The target is MenuFlyoutItem, whose setters below are all Control or
				// FrameworkElement properties.
				_.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem);
				// Foreground reuses OnSurfaceBrush through the theme-tagged pattern, matching the
				// presenter style.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "OnSurfaceBrush", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OnSurfaceBrush", typeof(object), __ParseContext_)))));
				// Background reuses SurfaceBrush the same way, so an item and the presenter behind
				// it resolve the same brush key.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "SurfaceBrush", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceBrush", typeof(object), __ParseContext_)))));
				// Height comes from MaterialFlyoutMenuItemHeight through a handler-only lookup.
				// The toggle and radio styles use the same key, so that one resource sets the row
				// height of all three item kinds.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.FrameworkElement.HeightProperty}, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFlyoutMenuItemHeight", typeof(object), __ParseContext_)))));
				// Padding is a literal zero thickness on every side.
				_.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(){ Left = 0.0   , Right = 0.0   , Top = 0.0   , Bottom = 0.0, }}));
				// The template is not looked up by key. MarkupHelper.CreateControlTemplate
				// receives __ResourceOwner_1 and a FrameworkTemplateBuilder wrapping
				// Build_ResDicΞ79_StyΞ4_Set_ValΞ0_ConTem, and that builder method supplies the
				// template's content. Changing how a plain menu item looks therefore means
				// changing that builder method, not a resource entry.
				_.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ79_StyΞ4_Set_ValΞ0_ConTem)))}));
				// Returns the completed MenuFlyoutItem style through __PreserveProperties.
				return __PreserveProperties(_);
			}
			/// <summary>
			/// Same trimming suppressions, here for the ToggleMenuFlyoutItem style factory.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_81(object __ResourceOwner_1)
			{
				// Builds the ToggleMenuFlyoutItem style; its first four setters (foreground,
				// background, height, padding) match the MenuFlyoutItem style exactly.
				var _ = new global::Microsoft.UI.Xaml.Style();
				// The target is ToggleMenuFlyoutItem.
				_.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem);
				// Foreground uses the same theme-tagged OnSurfaceBrush setter as the other styles.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "OnSurfaceBrush", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OnSurfaceBrush", typeof(object), __ParseContext_)))));
				// Background uses the same theme-tagged SurfaceBrush setter.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "SurfaceBrush", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceBrush", typeof(object), __ParseContext_)))));
				// Item height again resolves MaterialFlyoutMenuItemHeight, keeping toggle rows the
				// same height as plain items.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.FrameworkElement.HeightProperty}, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFlyoutMenuItemHeight", typeof(object), __ParseContext_)))));
				// Padding is a literal zero on all sides, as in the plain item style.
				_.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(){ Left = 0.0   , Right = 0.0   , Top = 0.0   , Bottom = 0.0, }}));
				// Unlike the plain item, the template is a resource looked up under
				// ToggleMenuFlyoutItemTemplate by a handler-only call, so the setter is not tagged
				// with the key and holds whatever that single lookup returns.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.TemplateProperty}, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ToggleMenuFlyoutItemTemplate", typeof(object), __ParseContext_)))));
				// Returns the completed toggle item style.
				return __PreserveProperties(_);
			}
			/// <summary>
			/// Same trimming suppressions, here for the RadioMenuFlyoutItem style factory.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_82(object __ResourceOwner_1)
			{
				// Builds the RadioMenuFlyoutItem style; apart from TargetType, its setters are the
				// same as those of the toggle item style.
				var _ = new global::Microsoft.UI.Xaml.Style();
				// The target is RadioMenuFlyoutItem.
				_.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem);
				// Foreground uses the theme-tagged OnSurfaceBrush setter.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "OnSurfaceBrush", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OnSurfaceBrush", typeof(object), __ParseContext_)))));
				// Background uses the theme-tagged SurfaceBrush setter.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "SurfaceBrush", __ParseContext_, update: true, isThemeResourceExtension: false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceBrush", typeof(object), __ParseContext_)))));
				// Height resolves MaterialFlyoutMenuItemHeight, so radio rows match the other two
				// item kinds.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.FrameworkElement.HeightProperty}, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFlyoutMenuItemHeight", typeof(object), __ParseContext_)))));
				// Padding is a literal zero thickness.
				_.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(){ Left = 0.0   , Right = 0.0   , Top = 0.0   , Bottom = 0.0, }}));
				// The Template setter resolves the same ToggleMenuFlyoutItemTemplate key as the
				// toggle style, so both item kinds receive whatever template that one resource
				// defines, and editing that resource changes both.
				_.Setters.Add(__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter(){ Property = Microsoft.UI.Xaml.Controls.Control.TemplateProperty}, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(p1 => p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ToggleMenuFlyoutItemTemplate", typeof(object), __ParseContext_)))));
				// Returns the completed radio item style.
				return __PreserveProperties(_);
			}
		}
	}
}
