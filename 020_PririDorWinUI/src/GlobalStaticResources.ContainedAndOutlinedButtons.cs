/*
 * Builds four Button styles for a resource dictionary, each on request through a private getter
 * that takes the resource owner and returns a fully populated Style. Get_8 and Get_10 each set the
 * full look of a button: colors, spacing, font, focus visuals, an attached icon and a control
 * template. Get_9 and Get_11 set only the colors and inherit everything else through BasedOn,
 * which names a style by key. Every key-based value is looked up through ResourceResolverSingleton
 * with the same parse context, which the constructor copies from the outer GlobalStaticResources
 * class.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Microsoft.UI.Xaml;
using Windows.Foundation.Metadata;
using Uno;
using Uno.Foundation;
using Uno.UI;
using Uno.UI.Xaml.Core;
using Uno.UI.Xaml;
using Uno.UI.Helpers.Xaml;
using Uno.UI.Xaml.Controls;
using __Windows.UI.Xaml.Build.Tasks;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Markup;

namespace PririDor.WinUI
{
  /// <summary>
  /// GlobalStaticResources.
  /// </summary>
  public sealed partial class GlobalStaticResources
  {
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Casts the shared Instance to this dictionary type and hands back its parse context,
			/// so callers resolve resources against the same context these getters use.
			/// </summary>
			internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext() => ((ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa)Instance).__ParseContext_;		
			/// <summary>
			/// The parse context is copied from the outer class once, at construction, and every
			/// getter below reads this copy.
			/// </summary>
			public ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa()
			{
				// Each ResolveResourceStatic call in the getters passes this context, so it must
				// be set before any getter runs, which construction guarantees.
				__ParseContext_ = GlobalStaticResources.__ParseContext_;
			}
			/// <summary>
			/// These two attributes silence the IL2026 and IL2111 trimming warnings for this method
			/// only, because it touches dependency properties and types in ways trimming analysis
			/// flags.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_8(object __ResourceOwner_1)
			{
				// TargetType is set first, so the setters below are attached to Button properties,
				// and the returned style may only be applied to Button elements.
				var rv = new global::Microsoft.UI.Xaml.Style
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
				};
				// The Foreground value is a key lookup made once, when the setter is built: the
				// lambda runs on the new setter and the setter is passed on to Setters.Add.
				rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnPrimaryBrush", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Thickness(0) removes the border on all four sides, unlike the outlined style
					// in Get_10, which uses 1.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(0),
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Padding is both registered for theme resource updates under its key and
					// resolved statically right away, so the setter starts with a value. In this
					// style, Foreground and Background get only the static lookup.
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				}
			.ApplyThemeResourceUpdateValues("MaterialButtonPadding", __ParseContext_, true).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialButtonPadding", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialButtonCornerRadius", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Written as 40.0 because MinHeight is a double property, and the setter value
					// must be a boxed double rather than a boxed int.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
					Value = 40.0,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty,
					Value = global::Microsoft.UI.Text.FontWeights.Medium,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMediumFontFamily", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// CharacterSpacing is measured in thousandths of an em, so 89.286 is about
					// 0.089 em. At a 14 pixel font size that adds about 1.25 pixels between
					// characters.
					Property = global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty,
					Value = 89.286,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
				}
			.ApplyThemeResourceUpdateValues("MaterialButtonFontSize", __ParseContext_, true).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialButtonFontSize", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Lets the system draw its focus rectangle when a button with this style gets
					// keyboard focus.
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Gives the attached Icon property an explicit null under this style. A value
					// set locally on a button still takes precedence over it.
					Property = global::Uno.Themes.ControlExtensions.IconProperty,
					Value = null,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// The template is made from a builder method and the resource owner, so its
					// visual tree is built when the template is applied, not while this style is
					// being constructed.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ7_StyΞ12_Set_ValΞ0_ConTem)),
				}
			));return __PreserveProperties(rv);
			}
			/// <summary>
			/// This getter is a variant that sets only Foreground and Background, takes the
			/// remaining setters from a base style, and returns it with BasedOn assigned.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_9(object __ResourceOwner_1)
			{
				var rv = new global::Microsoft.UI.Xaml.Style
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
				};
				rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Unlike Get_8, both color setters here are registered for theme resource
					// updates as well as resolved statically, so they can follow a theme change
					// under their keys.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}
			.ApplyThemeResourceUpdateValues("MaterialOnSecondaryBrush", __ParseContext_, true).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnSecondaryBrush", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// After the two setters, BasedOn is resolved by the key
					// MaterialContainedButtonStyle as a Style and set on the new style before it
					// is returned. Setters here override the same properties from that base, and
					// all other properties come from it.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				}
			.ApplyThemeResourceUpdateValues("MaterialSecondaryBrush", __ParseContext_, true).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_); })));return __PreserveProperties(rv.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Style __p1) => { __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialContainedButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); }));
			}
			/// <summary>
			/// This getter is a bordered, outlined variant. Its setter list mirrors Get_8's, except
			/// for the colors, the border and a transparent fill.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_10(object __ResourceOwner_1)
			{
				// Built and filled in the same order as Get_8, so a change to shared values such
				// as MinHeight or spacing has to be made in both getters to keep the two styles
				// consistent.
				var rv = new global::Microsoft.UI.Xaml.Style
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
				};
				rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// A new transparent SolidColorBrush is made each time this getter runs, so
					// styles built by separate calls never share one brush instance.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
					Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent),
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// The border and the text both resolve the key MaterialPrimaryBrush, so the
					// outline and the label share one color.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// The 1 pixel uniform border is what makes the outline visible against the
					// transparent background.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(1),
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Padding and FontSize in this style get only a one-time static lookup, with
					// no theme update registration as in Get_8.
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialButtonPadding", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialButtonCornerRadius", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
					Value = 40.0,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty,
					Value = global::Microsoft.UI.Text.FontWeights.Medium,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMediumFontFamily", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty,
					Value = 89.286,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialButtonFontSize", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Uno.Themes.ControlExtensions.IconProperty,
					Value = null,
				}
			));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Uses its own template builder, separate from the one in Get_8, so each of
					// the two full styles carries its own template.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ9_StyΞ13_Set_ValΞ0_ConTem)),
				}
			));return __PreserveProperties(rv);
			}
			/// <summary>
			/// This getter is a secondary-colored variant of a bordered style. It replaces only the
			/// text and border colors and inherits the rest by key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_11(object __ResourceOwner_1)
			{
				var rv = new global::Microsoft.UI.Xaml.Style
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
				};
				rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Foreground and BorderBrush both resolve MaterialSecondaryBrush, so the label
					// and outline keep the same color. These two setters override the matching
					// ones in the base style.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_); })));rv.Setters.Add(__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// After the setters, BasedOn is resolved by the key
					// MaterialOutlinedButtonStyle, so the background, border thickness, font and
					// template come from that style.
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
				}
			.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_); })));return __PreserveProperties(rv.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((Microsoft.UI.Xaml.Style __p1) => { __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOutlinedButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); }));
			}
		}
  }
}
