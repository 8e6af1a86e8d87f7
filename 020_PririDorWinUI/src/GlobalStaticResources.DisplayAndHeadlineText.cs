/*
 * Builds six TextBlock styles, one per display and headline size, each on request. Each Get_
 * method creates a fresh Style and sets TargetType to TextBlock. It then adds setters for font
 * family, weight and size, plus character spacing in the first method only. Each setter's value is
 * looked up by string key through the shared resource resolver with the class's __ParseContext_.
 * The finished style is chained through BasedOn to the style resolved under
 * MaterialBaseTextBlockStyle and returned as object.
 */
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using Uno;
using Uno.Foundation.Logging;
using PririDor;
using Windows.UI;
using Windows.UI.Text;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Shapes;
using System.CodeDom.Compiler;
#pragma warning disable CS0109
namespace PririDor.WinUI
{
	[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
	[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
	[global::System.CodeDom.Compiler.GeneratedCode("Uno.UI.SourceGenerators.XamlGenerator.XamlCodeGeneration", "7.0")]
	[global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Never)]
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44
			: global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns the display-large TextBlock style. It is the only one of the six styles here
			/// with four setters, adding CharacterSpacing after family, weight and size. Every call
			/// builds a new Style with new setters, so two calls yield two distinct instances.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code") ]
			private object Get_172(object __ResourceOwner_1)
			{
				// The local holds the style while setters are added. It is only handed back after
				// BasedOn is assigned in the final statement.
				global::Microsoft.UI.Xaml.Style __rootInstance_2;
				__rootInstance_2 = new global::Microsoft.UI.Xaml.Style();
				// TargetType is set before any setter is added, so every setter below names a
				// dependency property declared on the TextBlock type that this style targets.
				__rootInstance_2.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				// Each setter goes through the same chain. A Setter is created with only Property
				// set. ApplyThemeResourceUpdateValues then records the key
				// "DisplayLargeFontFamily" with __ParseContext_ and the flags true and false. The
				// apply helper receives a handler that assigns Value by resolving that same key as
				// object, and __PreserveProperties wraps the result before it is added. The key
				// appears twice, so renaming it means changing both literals.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}, "DisplayLargeFontFamily", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplayLargeFontFamily", typeof(object), __ParseContext_);}))));
				// FontWeightProperty is filled from "DisplayLargeFontWeight". The lookup asks for
				// typeof(object), so no type check happens at this point and whatever the resolver
				// returns is what the handler stores in Value.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}, "DisplayLargeFontWeight", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplayLargeFontWeight", typeof(object), __ParseContext_);}))));
				// FontSizeProperty takes its value from "DisplayLargeFontSize". As with the other
				// setters, the registration string and the handler string must stay identical, or
				// the setter would be registered under one key and filled from another.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}, "DisplayLargeFontSize", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplayLargeFontSize", typeof(object), __ParseContext_);}))));
				// Only this method sets CharacterSpacing. The other two display styles and all
				// three headline styles leave spacing to the base style or to the TextBlock's own
				// value.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty}, "DisplayLargeCharacterSpacing", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplayLargeCharacterSpacing", typeof(object), __ParseContext_);}))));
				// BasedOn is assigned inside a handler given to the apply helper, not directly on
				// the local. The resolved object is cast to Style, so a null result leaves BasedOn
				// null, while a non-Style object throws InvalidCastException at this cast. The
				// style then passes through __PreserveProperties and is returned typed as object.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance_2, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(	(global::Microsoft.UI.Xaml.Style __p1) => {               __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}))); 
			}

			/// <summary>
			/// Returns the display-medium TextBlock style, with three setters for family, weight
			/// and size and no spacing setter. For example, its FontSize setter gets its Value by
			/// resolving "DisplayMediumFontSize" with __ParseContext_.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code") ]
			private object Get_173(object __ResourceOwner_1)
			{
				// A fresh local per call, so changes a caller makes to one returned style do not
				// reach styles returned by later calls.
				global::Microsoft.UI.Xaml.Style __rootInstance_2;
				__rootInstance_2 = new global::Microsoft.UI.Xaml.Style();
				// The target type matches the other five styles here, which lets them all share
				// the same base style key.
				__rootInstance_2.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				// The font family comes from "DisplayMediumFontFamily". The Setter is constructed
				// inside this call, so no setter object is shared between styles built by separate
				// calls.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}, "DisplayMediumFontFamily", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplayMediumFontFamily", typeof(object), __ParseContext_);}))));
				// The weight setter uses "DisplayMediumFontWeight". It is added second, after
				// family and before size, the same order every method here follows.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}, "DisplayMediumFontWeight", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplayMediumFontWeight", typeof(object), __ParseContext_);}))));
				// The size setter, keyed "DisplayMediumFontSize", is the last one added. Unlike
				// the large display style, nothing for CharacterSpacing follows it.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}, "DisplayMediumFontSize", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplayMediumFontSize", typeof(object), __ParseContext_);}))));
				// The base style is looked up by name on every call, not held in a field. So each
				// returned style gets whatever "MaterialBaseTextBlockStyle" resolves to at the
				// moment of the call.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance_2, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(	(global::Microsoft.UI.Xaml.Style __p1) => {               __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}))); 
			}

			/// <summary>
			/// Returns the display-small TextBlock style. It has the same three-setter shape as the
			/// medium one, but each setter is keyed with the DisplaySmall prefix.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code") ]
			private object Get_174(object __ResourceOwner_1)
			{
				// The style is built up on this local and is not exposed until the return
				// statement completes.
				global::Microsoft.UI.Xaml.Style __rootInstance_2;
				__rootInstance_2 = new global::Microsoft.UI.Xaml.Style();
				// Setting the target type first keeps this method in step with the other builders,
				// which all assign TargetType before touching Setters.
				__rootInstance_2.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				// The font family is resolved from "DisplaySmallFontFamily". That string goes to
				// ApplyThemeResourceUpdateValues along with __ParseContext_, and the same string
				// is used again in the handler that fills Value.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}, "DisplaySmallFontFamily", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplaySmallFontFamily", typeof(object), __ParseContext_);}))));
				// The weight is resolved from "DisplaySmallFontWeight". The resolver is asked for
				// object, so the setter accepts the stored value as it comes back.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}, "DisplaySmallFontWeight", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplaySmallFontWeight", typeof(object), __ParseContext_);}))));
				// The size is resolved from "DisplaySmallFontSize". This is the third and final
				// setter, since small display text gets no spacing setter.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}, "DisplaySmallFontSize", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DisplaySmallFontSize", typeof(object), __ParseContext_);}))));
				// The return statement chains this style to "MaterialBaseTextBlockStyle" through
				// the same cast-to-Style handler. Properties not set by the three setters above
				// fall to that base style.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance_2, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(	(global::Microsoft.UI.Xaml.Style __p1) => {               __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}))); 
			}

			/// <summary>
			/// Returns the headline-large TextBlock style. Its three setters mirror the display
			/// builders, but every key starts with HeadlineLarge; for example, the family comes
			/// from "HeadlineLargeFontFamily".
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code") ]
			private object Get_175(object __ResourceOwner_1)
			{
				// The local is typed as Style even though the method returns object. Callers
				// receive it through the object return and must cast it back.
				global::Microsoft.UI.Xaml.Style __rootInstance_2;
				__rootInstance_2 = new global::Microsoft.UI.Xaml.Style();
				// TextBlock is the target here too, so the headline styles can share
				// "MaterialBaseTextBlockStyle" as their base with the display styles.
				__rootInstance_2.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				// The family setter is keyed "HeadlineLargeFontFamily" both where it is registered
				// with __ParseContext_ and where its Value is resolved.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}, "HeadlineLargeFontFamily", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HeadlineLargeFontFamily", typeof(object), __ParseContext_);}))));
				// The weight setter for this size is keyed "HeadlineLargeFontWeight". The flags
				// passed with it, true then false, match every other setter in this class.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}, "HeadlineLargeFontWeight", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HeadlineLargeFontWeight", typeof(object), __ParseContext_);}))));
				// The size setter is keyed "HeadlineLargeFontSize" and closes the setter list for
				// this style.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}, "HeadlineLargeFontSize", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HeadlineLargeFontSize", typeof(object), __ParseContext_);}))));
				// The headline style gets the same base style as the display styles. Changing the
				// "MaterialBaseTextBlockStyle" resource therefore affects all six styles built
				// here.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance_2, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(	(global::Microsoft.UI.Xaml.Style __p1) => {               __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}))); 
			}

			/// <summary>
			/// Returns the headline-medium TextBlock style. It has three setters keyed with the
			/// HeadlineMedium prefix, then the shared base style.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code") ]
			private object Get_176(object __ResourceOwner_1)
			{
				// Like every builder here, this one allocates its own Style. Nothing is cached by
				// the shown code between calls.
				global::Microsoft.UI.Xaml.Style __rootInstance_2;
				__rootInstance_2 = new global::Microsoft.UI.Xaml.Style();
				// The target type is assigned before the first Setters.Add, in line with the other
				// methods.
				__rootInstance_2.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				// The family value comes from resolving "HeadlineMediumFontFamily" through
				// ResourceResolverSingleton.Instance with __ParseContext_.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}, "HeadlineMediumFontFamily", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HeadlineMediumFontFamily", typeof(object), __ParseContext_);}))));
				// The weight value comes from "HeadlineMediumFontWeight". It is added between the
				// family and size setters, keeping the common order.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}, "HeadlineMediumFontWeight", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HeadlineMediumFontWeight", typeof(object), __ParseContext_);}))));
				// The size value comes from "HeadlineMediumFontSize". As the last setter, it
				// leaves spacing unset for this style.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}, "HeadlineMediumFontSize", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HeadlineMediumFontSize", typeof(object), __ParseContext_);}))));
				// BasedOn points at the style resolved for "MaterialBaseTextBlockStyle". A
				// resolved object that is not a Style would throw at the cast inside this handler.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance_2, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(	(global::Microsoft.UI.Xaml.Style __p1) => {               __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}))); 
			}

			/// <summary>
			/// Returns the headline-small TextBlock style, the last of the six. For example, its
			/// FontWeight setter is filled by resolving "HeadlineSmallFontWeight".
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code") ]
			private object Get_177(object __ResourceOwner_1)
			{
				// This local is the only reference to the new style until the final statement
				// returns it.
				global::Microsoft.UI.Xaml.Style __rootInstance_2;
				__rootInstance_2 = new global::Microsoft.UI.Xaml.Style();
				// The TextBlock target type again, set before any setter is attached.
				__rootInstance_2.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				// The family comes from "HeadlineSmallFontFamily". The key is written once for
				// registration and once inside the handler, and both must change together.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}, "HeadlineSmallFontFamily", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HeadlineSmallFontFamily", typeof(object), __ParseContext_);}))));
				// The weight setter resolves "HeadlineSmallFontWeight" as object and stores the
				// result in Value.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty}, "HeadlineSmallFontWeight", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HeadlineSmallFontWeight", typeof(object), __ParseContext_);}))));
				// The size setter resolves "HeadlineSmallFontSize". It is the last setter, so this
				// style, like the medium and small display styles, carries three setters in all.
				__rootInstance_2.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
					new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty}, "HeadlineSmallFontSize", __ParseContext_, true, false),
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0(	(global::Microsoft.UI.Xaml.Setter __p1) => {__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HeadlineSmallFontSize", typeof(object), __ParseContext_);}))));
				// Returns the finished style after chaining it to "MaterialBaseTextBlockStyle",
				// the same base style shared by all six builders in this class.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
					mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(__rootInstance_2, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1(	(global::Microsoft.UI.Xaml.Style __p1) => {               __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);}))); 
			}
		}
	}
}
