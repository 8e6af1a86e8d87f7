#pragma warning disable 105 // Using directive appeared previously in another file.
using System.Runtime.CompilerServices;
using Uno;
using Uno.UI;
using Uno.UI.Xaml;
using Uno.UI.DataBinding;
using Uno.UI.Helpers.Xaml;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Uno.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Data;
using Windows.Foundation;
using Windows.Storage;
using Windows.Storage.Pickers;
using Windows.UI.Core;
using Windows.ApplicationModel.Activation;
using muxc = Microsoft.UI.Xaml.Controls;
#pragma warning restore 105 // Using directive appeared previously in another file.

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
					internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
					{
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
						private object Get_138(object __ResourceOwner_1) => __PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
				new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = { __PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.OpticalMarginAlignmentProperty, Value = global::Microsoft.UI.Xaml.OpticalMarginAlignment.TrimSideBearings }), __PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.TextWrappingProperty, Value = global::Microsoft.UI.Xaml.TextWrapping.NoWrap }), }},
				s => s.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialTitleSmall", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)
			));
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
						private object Get_139(object __ResourceOwner_1) => __PreserveProperties(
		new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ContentControl), Setters =
		{
			__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty, Value = global::Microsoft.UI.Text.FontWeights.SemiBold }),
			__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty, Value = 28.0 }),
			__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty, Value = new global::Microsoft.UI.Xaml.Media.FontFamily("XamlAutoFontFamily") }),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty },
				"NavigationViewHeaderMargin",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewHeaderMargin", typeof(object), __ParseContext_))),
			__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch }),
		},});
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
						private object Get_140(object __ResourceOwner_1) => __PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
				new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationView), },
				s => s.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)
			));
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
						private object Get_141(object __ResourceOwner_1) => __PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
				new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItem), },
				s => s.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialNavigationViewItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)
			));
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
						private object Get_142(object __ResourceOwner_1) => __PreserveProperties(
		new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button), Setters =
		{
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty },
				"PasswordBoxRevealButtonForeground",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PasswordBoxRevealButtonForeground", typeof(object), __ParseContext_))),
			__PreserveProperties(new global::Microsoft.UI.Xaml.Setter {
				Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
				Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ141_StyΞ1_Set_ValΞ0_ConTem))
			}),
		},});
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
						[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
						private object Get_143(object __ResourceOwner_1) => __PreserveProperties(
		new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.PasswordBox), Setters =
		{
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty },
				"FilledPasswordBoxForeground",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxForeground", typeof(object), __ParseContext_))),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty },
				"FilledPasswordBoxBackground",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxBackground", typeof(object), __ParseContext_))),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty },
				"FilledPasswordBoxBorderBrush",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxBorderBrush", typeof(object), __ParseContext_))),
			__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left }),
			__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center }),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty },
				"FilledPasswordBoxCornerRadius",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxCornerRadius", typeof(object), __ParseContext_))),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty },
				"FilledPasswordBoxPadding",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxPadding", typeof(object), __ParseContext_))),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty },
				"FilledPasswordBoxMinHeight",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxMinHeight", typeof(object), __ParseContext_))),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty },
				"FilledPasswordBoxFontFamily",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxFontFamily", typeof(object), __ParseContext_))),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty },
				"FilledPasswordBoxFontWeight",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxFontWeight", typeof(object), __ParseContext_))),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty },
				"FilledPasswordBoxFontSize",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxFontSize", typeof(object), __ParseContext_))),
			__PreserveProperties(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty },
				"FilledPasswordBoxCharacterSpacing",
				__ParseContext_,
				true,
				false
			).mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s => s.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledPasswordBoxCharacterSpacing", typeof(object), __ParseContext_))),
			__PreserveProperties(new global::Microsoft.UI.Xaml.Setter { Property = global::Uno.Themes.ControlExtensions.IconProperty, Value = default(string) }),
			__PreserveProperties(new global::Microsoft.UI.Xaml.Setter {
				Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
				Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ142_StyΞ13_Set_ValΞ0_ConTem))
			}),
		},});
	}
}
}
