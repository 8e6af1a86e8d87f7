/*
 * Builds five TextBlock styles, one per typography role: small label, extra-small label, large
 * body, medium body and small body. Each factory creates a fresh Style and adds four setters for
 * font family, weight, size and character spacing, each taking its value from a named resource. It
 * then sets BasedOn to MaterialBaseTextBlockStyle, so every other TextBlock property comes from
 * that shared base. Each setter uses its resource key twice: ApplyThemeResourceUpdateValues
 * registers the key on the setter, and the XamlApply callback fills Value by resolving the same
 * key through ResourceResolverSingleton with the class's __ParseContext_. The factories read that
 * parse context but write no shared state, so they can be called in any order.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.Collections.Specialized;
using global::System.ComponentModel;
using global::System.Diagnostics;
using global::System.Diagnostics.CodeAnalysis;
using global::System.Linq;
using global::System.Runtime.CompilerServices;
using global::System.Runtime.InteropServices;
using global::System.Threading.Tasks;
using global::Windows.Foundation;
using global::Windows.Foundation.Collections;
using global::Windows.UI;
using Uno;
using Uno.Extensions;
using Uno.Foundation.Logging;
using Uno.UI;
using Uno.UI.Xaml;
using Uno.UI.Helpers.Xaml;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Interop;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using FocusState = Microsoft.UI.Xaml.FocusState;

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources 
	{

		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
		/// <summary>
		/// Returns the small-label text style typed as plain object, so a caller that needs a Style
		/// has to cast it. Each call allocates a new Style with new Setters, so two calls give two
		/// distinct instances.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_183(object __ResourceOwner_1)
			{
				var __style = new global::Microsoft.UI.Xaml.Style();
				// Each setter below names a TextBlock dependency property, which matches this
				// TargetType.
				__style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				// The setter is built inside out. The Setter gets its property, and
				// ApplyThemeResourceUpdateValues attaches the LabelSmallFontFamily key. XamlApply
				// then runs the lambda on that same setter and hands it back, and the result
				// passes through __PreserveProperties before Setters.Add.
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}.ApplyThemeResourceUpdateValues("LabelSmallFontFamily", __ParseContext_, true, false), __p1 => 
				{
					// The requested type is object, so the FontFamily setter receives whatever the
					// key resolves to.
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelSmallFontFamily", typeof(object), __ParseContext_);
				})));
				// The key literal appears once in the registration and once in the lambda. Both
				// must stay identical, or the registered key and the resolved value would point at
				// different resources.
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}.ApplyThemeResourceUpdateValues("LabelSmallFontWeight", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelSmallFontWeight", typeof(object), __ParseContext_);
				})));
				// Font size follows the same two-step pattern, keyed LabelSmallFontSize.
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}.ApplyThemeResourceUpdateValues("LabelSmallFontSize", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelSmallFontSize", typeof(object), __ParseContext_);
				})));
				// TextBlock.CharacterSpacing is an integer in thousandths of an em, so the
				// LabelSmallCharacterSpacing resource has to resolve to a value usable as that
				// type.
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty}.ApplyThemeResourceUpdateValues("LabelSmallCharacterSpacing", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelSmallCharacterSpacing", typeof(object), __ParseContext_);
				})));
				// BasedOn is assigned last, inside the return expression, after all four setters
				// exist. Setters on this style take precedence over any setter for the same
				// property in the base style, and all other TextBlock properties fall through to
				// the base.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__style, __p1 => 
				{
					// The explicit cast throws InvalidCastException if the key resolves to
					// something other than a Style. A null result passes the cast and leaves the
					// style with no base.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

		/// <summary>
		/// Extra-small label style, built the same way as Get_183 but with every key prefixed
		/// LabelExtraSmall. For example, the size setter reads LabelExtraSmallFontSize, so changing
		/// that one resource alters extra-small labels without touching small labels.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_184(object __ResourceOwner_1)
			{
				var __style = new global::Microsoft.UI.Xaml.Style();
				__style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				// Keys differ from the small-label factory only in their prefix. Renaming a
				// resource means updating both literals in every affected setter.
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}.ApplyThemeResourceUpdateValues("LabelExtraSmallFontFamily", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelExtraSmallFontFamily", typeof(object), __ParseContext_);
				})));
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}.ApplyThemeResourceUpdateValues("LabelExtraSmallFontWeight", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelExtraSmallFontWeight", typeof(object), __ParseContext_);
				})));
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}.ApplyThemeResourceUpdateValues("LabelExtraSmallFontSize", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelExtraSmallFontSize", typeof(object), __ParseContext_);
				})));
				// The spacing value comes from LabelExtraSmallCharacterSpacing, independently of
				// the small-label spacing.
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty}.ApplyThemeResourceUpdateValues("LabelExtraSmallCharacterSpacing", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelExtraSmallCharacterSpacing", typeof(object), __ParseContext_);
				})));
				// The same base key is used by all five styles in this class, so a change to
				// MaterialBaseTextBlockStyle reaches each of them unless one of the four
				// overridden properties is involved.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__style, __p1 => 
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

		/// <summary>
		/// Large body text style. Traced through, it yields a TextBlock style whose setters are
		/// keyed BodyLargeFontFamily, BodyLargeFontWeight, BodyLargeFontSize and
		/// BodyLargeCharacterSpacing, in that order, followed by the BasedOn assignment.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_185(object __ResourceOwner_1)
			{
				var __style = new global::Microsoft.UI.Xaml.Style();
				__style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}.ApplyThemeResourceUpdateValues("BodyLargeFontFamily", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontFamily", typeof(object), __ParseContext_);
				})));
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}.ApplyThemeResourceUpdateValues("BodyLargeFontWeight", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontWeight", typeof(object), __ParseContext_);
				})));
				// Setters.Add appends, so the collection order is family, weight, size, spacing.
				// Each property appears only once, so that order does not decide which value wins.
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}.ApplyThemeResourceUpdateValues("BodyLargeFontSize", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeFontSize", typeof(object), __ParseContext_);
				})));
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty}.ApplyThemeResourceUpdateValues("BodyLargeCharacterSpacing", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyLargeCharacterSpacing", typeof(object), __ParseContext_);
				})));
				// The style returned here carries the four body-large values over the shared base.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__style, __p1 => 
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

		/// <summary>
		/// Medium body text style, with keys prefixed BodyMedium. It otherwise matches the other
		/// factories step for step.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_186(object __ResourceOwner_1)
			{
				// The four setters are attached to this new instance before BasedOn is assigned,
				// as in every factory here.
				var __style = new global::Microsoft.UI.Xaml.Style();
				__style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}.ApplyThemeResourceUpdateValues("BodyMediumFontFamily", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyMediumFontFamily", typeof(object), __ParseContext_);
				})));
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}.ApplyThemeResourceUpdateValues("BodyMediumFontWeight", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyMediumFontWeight", typeof(object), __ParseContext_);
				})));
				// BodyMediumFontSize supplies the size, so medium and large body text differ only
				// through the resources their keys resolve to.
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}.ApplyThemeResourceUpdateValues("BodyMediumFontSize", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyMediumFontSize", typeof(object), __ParseContext_);
				})));
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty}.ApplyThemeResourceUpdateValues("BodyMediumCharacterSpacing", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodyMediumCharacterSpacing", typeof(object), __ParseContext_);
				})));
				// The BasedOn lookup uses typeof(Style) rather than typeof(object), unlike the
				// setter values, because the result is cast and stored in a Style-typed property.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__style, __p1 => 
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

		/// <summary>
		/// Small body text style, with keys prefixed BodySmall. It is the last of the five
		/// factories and follows the same order: target type, four setters, then base style.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_187(object __ResourceOwner_1)
			{
				var __style = new global::Microsoft.UI.Xaml.Style();
				__style.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}.ApplyThemeResourceUpdateValues("BodySmallFontFamily", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodySmallFontFamily", typeof(object), __ParseContext_);
				})));
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}.ApplyThemeResourceUpdateValues("BodySmallFontWeight", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodySmallFontWeight", typeof(object), __ParseContext_);
				})));
				// BodySmallFontSize feeds FontSizeProperty. If it resolves to a value that is not
				// a number, the failure would surface when the setter is applied, not here.
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}.ApplyThemeResourceUpdateValues("BodySmallFontSize", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodySmallFontSize", typeof(object), __ParseContext_);
				})));
				__style.Setters.Add(GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty}.ApplyThemeResourceUpdateValues("BodySmallCharacterSpacing", __ParseContext_, true, false), __p1 => 
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BodySmallCharacterSpacing", typeof(object), __ParseContext_);
				})));
				// Wrapping the finished style in XamlApply lets BasedOn be set on the very
				// instance that is returned, so the caller receives a style that already has its
				// base attached.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__style, __p1 => 
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}
		}
	}
}
