/*
 * Builds the Style objects that a XAML resource dictionary hands out for ripple surfaces, slider
 * thumbs, sliders and text blocks. Each private Get_ method takes the resource owner and returns a
 * fresh Style whose setters are filled in an object initializer, so the methods keep no state of
 * their own beyond the shared __ParseContext_ used for every resource lookup. A resource-backed
 * setter is first registered with ApplyThemeResourceUpdateValues under its resource key, and then
 * given its current value by a XamlApply callback that resolves the same key through
 * ResourceResolverSingleton. Two methods build setter-free styles that inherit everything from a
 * keyed base style, which is looked up once when the style is constructed. Control templates are
 * produced lazily from the resource owner and a builder method, so no template content is created
 * until a control applies it.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.Globalization.NumberFormatting;
using Windows.UI;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Shapes;
using Uno;
using Uno.UI;
using Uno.UI.Helpers;
using Uno.UI.Helpers.Xaml;
using Uno.UI.Xaml;

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Ripple style: stretching on both axes plus a Transparent background lets the ripple
			/// layer cover its whole parent without hiding it. The Feedback setter takes its value
			/// from the "BackgroundBrush" resource. ApplyThemeResourceUpdateValues records that key
			/// on the setter, and the chained XamlApply callback then resolves it once to supply
			/// the initial value. Both steps need the same key string; if only one is changed, the
			/// value shown at load and the value after a theme update will come from different
			/// resources. IsTabStop is false, so keyboard focus skips this control.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_166(object __ResourceOwner_1) => GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(Ripple), Setters = {
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent) }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = Ripple.FeedbackProperty }, "BackgroundBrush", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BackgroundBrush", typeof(object), __ParseContext_); })),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty, Value = false }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ165_StyΞ5_Set_ValΞ0_ConTem)) }),
			} });

			/// <summary>
			/// Style for Ripple that has no setters of its own and copies everything through
			/// BasedOn. The base is looked up by the key "MaterialRippleStyle" when this method
			/// runs and cast to Style. A failed lookup, or a resource of another type, therefore
			/// surfaces here rather than when a Ripple is drawn. Because the base is resolved
			/// eagerly, the keyed style has to be reachable through __ParseContext_ before this
			/// resource is requested.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_167(object __ResourceOwner_1) => GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(Ripple) }.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Style __p1) => { __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRippleStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); }));
			/// <summary>
			/// Thumb style: the Background comes from the "SliderThumbBackground" theme resource,
			/// using the same register-then-resolve pair as the other resource-backed setters. The
			/// border is forced to a uniform zero thickness, so the thumb's size depends only on
			/// its template. The template is handed to CreateControlTemplate as a builder together
			/// with __ResourceOwner_1. Its visual tree is therefore built per control when the
			/// template is applied, not when this style is created.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_168(object __ResourceOwner_1) => GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.Thumb), Setters = {
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "SliderThumbBackground", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SliderThumbBackground", typeof(object), __ParseContext_); })),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0D) }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ167_StyΞ2_Set_ValΞ0_ConTem)) }),
			} });

			/// <summary>
			/// Slider style made up mostly of theme-resource setters, for track fill, value fill,
			/// font family, font size, focus-visual margin and track corner radius. Each pairs an
			/// ApplyThemeResourceUpdateValues registration with an immediate lookup of the same
			/// key. The border thickness is fixed at zero, ManipulationMode is None and
			/// IsFocusEngagementEnabled is true. The UseSystemFocusVisuals setter differs: its
			/// value is resolved once through XamlApply with no ApplyThemeResourceUpdateValues
			/// registration, so it keeps the value found when the style was built. Setters run in
			/// list order, and the Template setter comes last, pointing at its own builder method.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_169(object __ResourceOwner_1) => GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Slider), Setters = {
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "SliderTrackFill", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SliderTrackFill", typeof(object), __ParseContext_); })),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, "SliderTrackValueFill", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SliderTrackValueFill", typeof(object), __ParseContext_); })),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0D) }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty }, "SliderFontFamily", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SliderFontFamily", typeof(object), __ParseContext_); })),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty }, "SliderFontSize", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SliderFontSize", typeof(object), __ParseContext_); })),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.ManipulationModeProperty, Value = global::Microsoft.UI.Xaml.Input.ManipulationModes.None }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty }.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("UseSystemFocusVisuals", typeof(object), __ParseContext_); })),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty }, "SliderFocusVisualMargin", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SliderFocusVisualMargin", typeof(object), __ParseContext_); })),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.IsFocusEngagementEnabledProperty, Value = true }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty }, "SliderTrackCornerRadius", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SliderTrackCornerRadius", typeof(object), __ParseContext_); })),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ168_StyΞ10_Set_ValΞ0_ConTem)) }),
			} });
			
			/// <summary>
			/// Slider style that only inherits, with BasedOn resolved by the key
			/// "MaterialSliderStyle" at construction time. As with the Ripple variant, any change
			/// to how the base style is keyed must be matched here, because this lookup uses a
			/// literal string with no compile-time link to the target resource.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_170(object __ResourceOwner_1) => GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Slider) }.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Style __p1) => { __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSliderStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); }));
			/// <summary>
			/// TextBlock style: CharacterEllipsis trimming is combined with Wrap wrapping, so text
			/// breaks across lines and an ellipsis appears only where the available height still
			/// cuts it off. FontWeight is fixed to Normal. FontFamily follows the
			/// "DefaultFontFamily" theme resource, registered for updates and then resolved for its
			/// first value. This style has no Template setter, because TextBlock is not a templated
			/// control.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_171(object __ResourceOwner_1) => GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = {
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.TextTrimmingProperty, Value = global::Microsoft.UI.Xaml.TextTrimming.CharacterEllipsis }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.TextWrappingProperty, Value = global::Microsoft.UI.Xaml.TextWrapping.Wrap }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty, Value = Microsoft.UI.Text.FontWeights.Normal }),
				GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty }, "DefaultFontFamily", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DefaultFontFamily", typeof(object), __ParseContext_); })),
			} });
		}
	}
}
