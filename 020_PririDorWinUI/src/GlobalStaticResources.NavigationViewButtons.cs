/*
 * Builds two Button styles as fresh Style objects whose colours, sizes and corner radius come from
 * resource keys such as NavigationViewButtonForeground and MaterialNavigationViewButtonHeight.
 * Both getters follow the same path: create a Style targeting Button, add setters whose values are
 * either fixed literals or looked up by key through the Uno resource resolver with
 * __ParseContext_, then add a Template setter built from a template-builder method, and return the
 * Style typed as object. Every setter and the finished Style pass through __PreserveProperties
 * before use. The two styles differ in font family, focus visuals, padding, sizing and template.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// These attributes silence the IL2026 and IL2111 trimming warnings for the whole of
			/// Get_125; they change no runtime behaviour. The method returns a Style for Button
			/// with fixed Height and Width taken from resources, zero padding, the symbol font
			/// family and a template from Build_ResDicΞ124_StyΞ13_Set_ValΞ0_ConTem.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_125(object __ResourceOwner_1)
			{
				// Each call builds a new Style and new setters, so two calls never hand back the
				// same Style instance from this method.
				var style = new global::Microsoft.UI.Xaml.Style();
				style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				// Resource-backed setters use two steps: the setter and its key go to
				// ApplyThemeResourceUpdateValues, and the XamlApply handler then assigns Value by
				// resolving that key through ResolveResourceStatic.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, "NavigationViewButtonForeground", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							// This key must stay identical to the one passed to
							// ApplyThemeResourceUpdateValues above; if only one is renamed, the
							// setter is tied to one resource but gets its value from another.
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewButtonForeground", typeof(object), __ParseContext_);
						}))));
				// FontFamily comes from the SymbolThemeFontFamily key; this is the only style here
				// that sets a font family.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty }, "SymbolThemeFontFamily", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SymbolThemeFontFamily", typeof(object), __ParseContext_);
						}))));
				// The font size key is shared with Get_126, so changing that resource affects both
				// button styles.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty }, "MaterialNavigationViewButtonIconSymbolFontSize", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewButtonIconSymbolFontSize", typeof(object), __ParseContext_);
						}))));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "NavigationViewButtonBackground", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewButtonBackground", typeof(object), __ParseContext_);
						}))));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty }, "MaterialNavigationViewButtonCornerRadius", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewButtonCornerRadius", typeof(object), __ParseContext_);
						}))));
				// These three setters are fixed literals rather than resource lookups:
				// Thickness(0.0) puts 0 on all four sides, so border, margin and padding stay zero
				// whatever resources are loaded.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0.0) }));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0.0) }));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0.0) }));
				// Height and Width here set exact sizes from the resources, so content larger than
				// those sizes does not make this button grow; Get_126 uses MinHeight and MinWidth
				// instead.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty }, "MaterialNavigationViewButtonHeight", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewButtonHeight", typeof(object), __ParseContext_);
						}))));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty }, "MaterialNavigationViewButtonWidth", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewButtonWidth", typeof(object), __ParseContext_);
						}))));
				// Left and Top alignment keep the button at its own size in the top-left of its
				// slot instead of being stretched by the parent's layout.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left }));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Top }));
				// Unlike the other resource-backed setters, this one skips
				// ApplyThemeResourceUpdateValues: its Value is only resolved from the
				// UseSystemFocusVisuals key in the handler.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty },
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("UseSystemFocusVisuals", typeof(object), __ParseContext_);
						}))));
				// The Template setter is built in separate steps because its value is a
				// ControlTemplate created from a builder delegate, not a literal or a resource
				// key.
				var templateSetter = new global::Microsoft.UI.Xaml.Setter();
				templateSetter.Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// CreateControlTemplate receives __ResourceOwner_1, the method's only use of its
				// parameter, and a FrameworkTemplateBuilder wrapping
				// Build_ResDicΞ124_StyΞ13_Set_ValΞ0_ConTem, which supplies the template content;
				// pointing at another builder changes the button's visual tree.
				templateSetter.Value = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ124_StyΞ13_Set_ValΞ0_ConTem)));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(templateSetter));
				// The Style is returned as object, so callers must cast it to Style before use.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(style);
			}

			/// <summary>
			/// Same trimming-warning suppression as Get_125. Get_126 builds a second Button style
			/// with the same foreground, background, corner radius and symbol font size keys, but
			/// it sets no FontFamily, uses padding of 12 on three sides, treats the size resources
			/// as minimums and uses the template from Build_ResDicΞ125_StyΞ11_Set_ValΞ0_ConTem.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_126(object __ResourceOwner_1)
			{
				// As in Get_125, a new Style and new setters are created on every call.
				var style = new global::Microsoft.UI.Xaml.Style();
				style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, "NavigationViewButtonForeground", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewButtonForeground", typeof(object), __ParseContext_);
						}))));
				// No FontFamily setter comes before this one, so this style leaves the font family
				// to whatever the button otherwise inherits or is given.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty }, "MaterialNavigationViewButtonIconSymbolFontSize", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewButtonIconSymbolFontSize", typeof(object), __ParseContext_);
						}))));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "NavigationViewButtonBackground", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewButtonBackground", typeof(object), __ParseContext_);
						}))));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty }, "MaterialNavigationViewButtonCornerRadius", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewButtonCornerRadius", typeof(object), __ParseContext_);
						}))));
				// Border thickness and margin are zero on all four sides, the same as in Get_125.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0.0) }));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0.0) }));
				// Thickness takes left, top, right, bottom, so this is 12 on the left, top and
				// right and 0 at the bottom: content sits 12 below the top edge and can reach the
				// bottom edge.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(12.0, 12.0, 12.0, 0.0) }));
				// MinHeight takes the same MaterialNavigationViewButtonHeight key that Get_125
				// uses for Height; here the value is only a floor, so taller content makes the
				// button taller.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty }, "MaterialNavigationViewButtonHeight", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewButtonHeight", typeof(object), __ParseContext_);
						}))));
				// MinWidth from MaterialNavigationViewButtonWidth is likewise a floor rather than
				// an exact width; for example, wide content plus the 12 left and 12 right padding
				// can push the button past that width.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
						global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty }, "MaterialNavigationViewButtonWidth", __ParseContext_, true, false),
						new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(setter =>
						{
							setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewButtonWidth", typeof(object), __ParseContext_);
						}))));
				// With Left and Top alignment and only minimum sizes, the button sizes to its
				// content but never drops below the resource height and width.
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left }));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Top }));
				// This style adds no UseSystemFocusVisuals setter, so the Template setter follows
				// the alignment setters directly.
				var templateSetter = new global::Microsoft.UI.Xaml.Setter();
				templateSetter.Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// The template comes from Build_ResDicΞ125_StyΞ11_Set_ValΞ0_ConTem, a different
				// builder from Get_125's, and again receives __ResourceOwner_1 as the owner.
				templateSetter.Value = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ125_StyΞ11_Set_ValΞ0_ConTem)));
				style.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(templateSetter));
				// As with Get_125, the finished Style passes through __PreserveProperties and is
				// returned typed as object.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(style);
			}
		}
	}
}
