/*
 * Builds five Button styles for a resource dictionary provider, each returned as an object from
 * its own Get_ method. Get_79 and Get_80 each build a complete style: brushes, font, content
 * alignment, corner radius, padding, a cleared icon and a control template. Get_81, Get_82 and
 * Get_83 each add only Background and Foreground setters and take every other setter from a
 * BasedOn style looked up under the key "MaterialFabStyle". Every theme value is fetched through
 * ResourceResolverSingleton using the shared __ParseContext_. Every setter and every finished
 * style is passed through __PreserveProperties before it is added or returned.
 */
#pragma warning disable
using Microsoft.UI.Xaml;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Text;
using Uno.Disposables;
using Uno.Extensions;
using Uno.UI.Controls;
using Uno.UI.Converters;
using Uno.UI.DataBinding;
using Uno.UI.Parsing;
using Uno.UI.Helpers;
using Uno.UI.Xaml.Wrappers;
using Uno.UI.Xaml.Input;
using Uno.UI.Xaml.Controls;
using Uno.UI.Xaml;
using Uno.UI.Xaml.Media;
using Uno.UI.Xaml.Documents;
using Uno.UI.Xaml.Internal;
using Uno.UI.Xaml.Markup;

namespace PririDor.WinUI
{
	[global::System.CodeDom.Compiler.GeneratedCode("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
	public sealed partial class GlobalStaticResources
	{
[global::System.CodeDom.Compiler.GeneratedCode("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
{
	/// <summary>
	/// Builds a style that has no BasedOn, so every property it styles must be set here.
	/// __ResourceOwner_1 is used only when the control template is created at the end.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
	private object Get_79(object __ResourceOwner_1)
	{

			var style = new global::Microsoft.UI.Xaml.Style();
			// Control properties such as BackgroundProperty are valid in a Button style because
			// Button derives from Control, so these setters apply to any Button that uses this
			// style.
			style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
			// The initializer sets only Property. XamlApply then runs the lambda on the new setter
			// to assign Value. The lookup by key runs once, when this method runs, and its result
			// is stored in the setter.
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// The key must match a resource name exactly. The lookup asks for typeof(object),
				// so the value is stored without any conversion to a brush type.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// Foreground uses the "On" brush that is paired with the background brush set just
				// above. Changing one without the other can leave text that cannot be read.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnPrimaryBrush", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// Like the other keyed lookups, this string is resolved at run time, so a
				// misspelled key surfaces only when the style is built.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMediumFontFamily", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// The font size comes from a resource rather than a literal, so every style that
				// uses this key changes size together.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabFontSize", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				// Literal values such as FontWeights.SemiBold need no resource lookup, so Value is
				// set directly in the initializer and XamlApply is not used.
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty,
				Value = global::Microsoft.UI.Text.FontWeights.SemiBold,
			}));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				// Together with the vertical setter below, this centers the button content on both
				// axes within the padding.
				Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
				Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
			}));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
				Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
			}));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// The key is spelled "MaterialFabLargeCorderRadius" and must stay that way for the
				// lookup to find the resource. Get_80 uses the matching Small key instead.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabLargeCorderRadius", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// The padding key is paired with the corner radius key above. Both come from the
				// Large set, while Get_80 takes both from the Small set.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabLargePadding", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				// Setting Value to null explicitly gives the attached Icon property no icon for
				// buttons using this style, rather than leaving it unset.
				Property = global::Uno.Themes.ControlExtensions.IconProperty,
				Value = null,
			}));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				// CreateControlTemplate takes the owner and the builder method
				// Build_ResDicΞ78_StyΞ10_Set_ValΞ0_ConTem. The builder produces the visual tree
				// when the template is applied.
				Property = global::Microsoft.UI.Xaml.Controls.Button.TemplateProperty,
				Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ78_StyΞ10_Set_ValΞ0_ConTem))
			}));
			// The style is returned as object, so callers must cast it to Style.
			return GlobalStaticResources.__PreserveProperties(style);

	}

	/// <summary>
	/// Mirrors Get_79 setter for setter, with two differences. The corner radius and padding keys
	/// are the Small ones instead of the Large ones, and the template builder is
	/// Build_ResDicΞ79_StyΞ10_Set_ValΞ0_ConTem.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
	private object Get_80(object __ResourceOwner_1)
	{

			var style = new global::Microsoft.UI.Xaml.Style();
			style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnPrimaryBrush", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMediumFontFamily", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabFontSize", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty,
				Value = global::Microsoft.UI.Text.FontWeights.SemiBold,
			}));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
				Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
			}));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
				Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
			}));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// This is the first difference from Get_79: the Small corner radius key, spelled
				// "Corder" like its Large counterpart.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabSmallCorderRadius", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// The padding follows the same Small choice as the corner radius above.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabSmallPadding", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Uno.Themes.ControlExtensions.IconProperty,
				Value = null,
			}));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				// Each full style passes its own builder, so changes to this template's visuals do
				// not affect the style built by Get_79.
				Property = global::Microsoft.UI.Xaml.Controls.Button.TemplateProperty,
				Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ79_StyΞ10_Set_ValΞ0_ConTem))
			}));
			return GlobalStaticResources.__PreserveProperties(style);

	}

	/// <summary>
	/// Builds a variant that sets only Background and Foreground to the Secondary pair. Font,
	/// alignment, corner radius, padding, icon and template come from the base style.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
	private object Get_81(object __ResourceOwner_1)
	{

			var style = new global::Microsoft.UI.Xaml.Style();
			style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// Setters in a derived style override any base setter for the same property, so
				// only these two brushes differ from the base.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnSecondaryBrush", typeof(object), __ParseContext_);
			})));
			// BasedOn is assigned through XamlApply after both setters are added. The resolved
			// value is cast to Style: a resource of another type throws InvalidCastException,
			// while null leaves the style without a base.
			return GlobalStaticResources.__PreserveProperties(style.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__Style =>
			{
				__Style.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			}));

	}

	/// <summary>
	/// Swaps the colors used in Get_79: the background takes MaterialOnPrimaryBrush and the
	/// foreground takes MaterialPrimaryBrush. The rest is inherited from "MaterialFabStyle".
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
	private object Get_82(object __ResourceOwner_1)
	{

			var style = new global::Microsoft.UI.Xaml.Style();
			style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// Background and foreground use the two keys from Get_79 in reverse, so the
				// contrast between them is kept while the roles are inverted.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnPrimaryBrush", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_);
			})));
			// It resolves the same base key as Get_81, so a change to that base style reaches all
			// three variants.
			return GlobalStaticResources.__PreserveProperties(style.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__Style =>
			{
				__Style.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			}));

	}

	/// <summary>
	/// Builds a variant with MaterialBackgroundBrush behind MaterialSecondaryBrush content. Like
	/// Get_81 and Get_82, it defines only these two setters.
	/// </summary>
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
	[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
	private object Get_83(object __ResourceOwner_1)
	{

			var style = new global::Microsoft.UI.Xaml.Style();
			style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button);
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				// This background key comes from the Background brush set rather than one of the
				// Primary or Secondary brushes used by the other styles.
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBackgroundBrush", typeof(object), __ParseContext_);
			})));
			style.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
			}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p_Setter =>
			{
				__p_Setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_);
			})));
			// The base style is resolved when this method runs, so the resource under
			// "MaterialFabStyle" must be resolvable by then for the variant to inherit its layout
			// and template.
			return GlobalStaticResources.__PreserveProperties(style.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__Style =>
			{
				__Style.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFabStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			}));

	}
}
	}
}
