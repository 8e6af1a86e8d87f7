/*
 * Builds five Style objects for a resource dictionary on request: two Button styles that pin a
 * button to the right and stretch it vertically on top of named base styles, a full ContentDialog
 * style with colors, corner radius, one shared button style and a control template, a
 * ContentDialog style that only inherits from a named style, and a date picker flyout Button style
 * with its own template. Each Get_ method creates a fresh Style per call and looks up named
 * resources through ResourceResolverSingleton with __ParseContext_, so those keys must resolve in
 * that context. The owner argument is passed on only where a control template is built.
 */
using System.Buffers;
using Uno.UI;
using Uno.UI.Converters;
using Uno.UI.DataBinding;
using Uno.UI.Xaml;
using Uno.UI.Xaml.Core;
using Uno.UI.Xaml.Controls;
using Uno.UI.Xaml.Media;
using Uno.UI.Xaml.Input;
using Uno.UI.Xaml.Documents;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Windows.ApplicationModel.Core;
using Windows.ApplicationModel;
using Windows.Foundation.Diagnostics;
using Windows.Foundation.Collections;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Streams;
using Windows.UI;
using Windows.UI.Text;
using Windows.UI.Xaml.Interop;

#pragma warning disable CS0103 // The name '__ResourceOwner__' does not exist in the context of...
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns a Button style whose own setters only align the button right and stretch it
			/// vertically; everything else comes from the style resolved under
			/// "MaterialTextButtonStyle". __ResourceOwner_1 is not read here.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_44(object __ResourceOwner_1)
			{
				// The alignment setters are constant values in the initializer, while BasedOn
				// needs a lookup and is assigned inside the XamlApply lambda, which receives the
				// new style as __p1.
				global::Microsoft.UI.Xaml.Style __rdValue = __PreserveProperties(new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button), Setters = {__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Right}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch})}}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Style __p1) => {
				// A non-null result under this key that is not a Style makes the explicit cast
				// throw InvalidCastException.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialTextButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				return;
			}));
				return __rdValue;
			}

			/// <summary>
			/// Same shape as Get_44, a right-aligned, vertically stretched Button, but inheriting
			/// from "MaterialFilledButtonStyle"; the two methods differ only in that base key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_45(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style __rdValue = __PreserveProperties(new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button), Setters = {__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Right}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch})}}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Style __p1) => {
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFilledButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				return;
			}));
				return __rdValue;
			}

			/// <summary>
			/// Full ContentDialog style: background, foreground and corner radius come from named
			/// resources, the dialog stretches in both directions, and its visual tree is built by
			/// Build_ResDicΞ45_StyΞ8_Set_ValΞ0_ConTem.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_46(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style __rdValue = __PreserveProperties(new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ContentDialog), Setters = {__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => {
				// Lookups here use typeof(object), so the Setter holds whatever object the key
				// maps to, with no cast.
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialContentDialogBackground", typeof(object), __ParseContext_);
				return;
			})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => {
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialContentDialogContentForeground", typeof(object), __ParseContext_);
				return;
			})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty}.ApplyThemeResourceUpdateValues("MaterialContentDialogCornerRadius", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => {
				// Of the three resource-backed setters above, only the corner radius Setter is
				// also passed to ApplyThemeResourceUpdateValues, with the same key, before
				// XamlApply assigns its value; a renamed key must be changed in both places.
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialContentDialogCornerRadius", typeof(object), __ParseContext_);
				return;
			})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch}), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.ContentDialog.PrimaryButtonStyleProperty}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => {
				// Primary, secondary and close buttons all read the same key, so changing
				// "MaterialContentDialogButtonStyle" restyles all three; each setter still makes
				// its own lookup.
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialContentDialogButtonStyle", typeof(object), __ParseContext_);
				return;
			})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.ContentDialog.SecondaryButtonStyleProperty}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => {
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialContentDialogButtonStyle", typeof(object), __ParseContext_);
				return;
			})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.ContentDialog.CloseButtonStyleProperty}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => {
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialContentDialogButtonStyle", typeof(object), __ParseContext_);
				return;
			})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
				// The builder method is cast to FrameworkTemplateBuilder, so its signature must
				// match that delegate; __ResourceOwner_1 is handed to CreateControlTemplate along
				// with it.
				Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
				Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (Uno.UI.FrameworkTemplateBuilder)(Build_ResDicΞ45_StyΞ8_Set_ValΞ0_ConTem)))
				}
				)}});
				return __rdValue;
			}

			/// <summary>
			/// ContentDialog style with no setters of its own; all appearance comes from the style
			/// resolved under "MaterialContentDialogStyle". __ResourceOwner_1 is not read here.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_47(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style __rdValue = __PreserveProperties(new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ContentDialog)}.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Style __p1) => {
				// The base style is looked up when this lambda runs, so the key must be resolvable
				// from __ParseContext_ at that point.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialContentDialogStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				return;
			}));
				return __rdValue;
			}

			/// <summary>
			/// Button style for the date picker flyout: background and padding come from keys named
			/// after the flyout button, and the visual tree from
			/// Build_ResDicΞ47_StyΞ2_Set_ValΞ0_ConTem; no BasedOn is set, so nothing is inherited
			/// from another named style.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_48(object __ResourceOwner_1)
			{
				// Both background and padding pass through ApplyThemeResourceUpdateValues and then
				// the static lookup with the same key, so each pair of key strings must stay
				// identical when renamed.
				global::Microsoft.UI.Xaml.Style __rdValue = __PreserveProperties(new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button), Setters = {__PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}.ApplyThemeResourceUpdateValues("DatePickerFlyoutButtonBackground", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => {
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DatePickerFlyoutButtonBackground", typeof(object), __ParseContext_);
				return;
			})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter(){Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty}.ApplyThemeResourceUpdateValues("DatePickerFlyoutButtonPadding", __ParseContext_, true, false).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply((global::Microsoft.UI.Xaml.Setter __p1) => {
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DatePickerFlyoutButtonPadding", typeof(object), __ParseContext_);
				return;
			})), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
				// Get_46 and Get_48 are the only methods here that read __ResourceOwner_1, each to
				// build a control template.
				Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
				Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (Uno.UI.FrameworkTemplateBuilder)(Build_ResDicΞ47_StyΞ2_Set_ValΞ0_ConTem)))
				}
				)}});
				// The Style is returned typed as object, so callers receive it untyped and must
				// cast it back to Style.
				return __rdValue;
			}

		}
	}
}
