#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
#pragma warning disable 162 // statement is unreachable
#pragma warning disable 219 // variable assigned but not used
#pragma warning disable 414 // private field assigned but not used
#pragma warning disable 649 // field never assigned
#pragma warning disable CS0105 // The using directive appeared previously in this namespace
#pragma warning disable CS0109 // The member 'Class<T>.Member' does not hide an inherited member; the 'new' keyword is not required (CS0109)
#pragma warning disable CS1591 // Missing XML comment for publicly visible type or member 'Type_or_Member'
#pragma warning disable CS1998 // This async method lacks 'await' operators and will run synchronously
#pragma warning disable CS0436 // The type 'System.Diagnostics.CodeAnalysis.ExperimentalAttribute' in '.../ExperimentalAttribute.cs' conflicts with the imported type 'System.Diagnostics.CodeAnalysis.ExperimentalAttribute' in 'Uno.Foundation, Version=7.0.0.0, Culture=neutral, PublicKeyToken=null'. Using the type defined in '.../ExperimentalAttribute.cs'.
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Builds the Title Large text style, made of a family, a weight and a size setter with
			/// TitleLarge keys on top of the shared base style. The two suppression attributes only
			/// silence the IL2026 and IL2111 trimming analyzer warnings for this method and change
			/// nothing at run time. The return type is object, so a caller that needs the Style has
			/// to cast the result.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_178(object __ResourceOwner_1)
			{
				// Read this expression from the inside out. The Style is created with TargetType
				// TextBlock. Its Setters block is a collection initializer on an existing
				// property, so each setter is added to the collection the Style already owns and
				// no new collection is assigned. Each setter is then wrapped with its own handler,
				// and the finished Style is passed to _XamlApply with the BasedOn handler. Each
				// key string appears twice per setter. Keep both copies identical, or the theme
				// update path and the static lookup will read different resources.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
					{
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty }.ApplyThemeResourceUpdateValues("TitleLargeFontFamily", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleLargeFontFamily", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty }.ApplyThemeResourceUpdateValues("TitleLargeFontWeight", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleLargeFontWeight", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty }.ApplyThemeResourceUpdateValues("TitleLargeFontSize", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleLargeFontSize", typeof(object), __ParseContext_); })
						))
					} },
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((global::Microsoft.UI.Xaml.Style __p1) => { __p1.BasedOn = (Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); })
				));
			}

			/// <summary>
			/// Builds the Title Medium text style. It has the same three setters and the same base
			/// style as the Title Large getter, and only the keys differ, each with the TitleMedium
			/// prefix. Because the getters share no local state, editing one style's keys or
			/// setters leaves the other four untouched.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_179(object __ResourceOwner_1)
			{
				// The BasedOn handler resolves MaterialBaseTextBlockStyle and casts the result to
				// Style. If the lookup returns null, the cast yields null, so the style has no
				// base and only the setters below apply. If the lookup returns an object of
				// another type, the cast throws InvalidCastException when the handler runs.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
					{
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty }.ApplyThemeResourceUpdateValues("TitleMediumFontFamily", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleMediumFontFamily", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty }.ApplyThemeResourceUpdateValues("TitleMediumFontWeight", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleMediumFontWeight", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty }.ApplyThemeResourceUpdateValues("TitleMediumFontSize", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleMediumFontSize", typeof(object), __ParseContext_); })
						))
					} },
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((global::Microsoft.UI.Xaml.Style __p1) => { __p1.BasedOn = (Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); })
				));
			}

			/// <summary>
			/// Builds the Title Small text style, with TitleSmall keys for family, weight and size
			/// over MaterialBaseTextBlockStyle. Like the other title getters, it sets no
			/// CharacterSpacing, so that value comes from the base style or from the TextBlock
			/// itself.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_180(object __ResourceOwner_1)
			{
				// The setter lookups ask ResolveResourceStatic for typeof(object), so whatever the
				// key holds is stored in Value as it is. The BasedOn lookup instead asks for
				// typeof(Style). All of these lookups pass __ParseContext_, the one context shared
				// by every getter in this class.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
					{
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty }.ApplyThemeResourceUpdateValues("TitleSmallFontFamily", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleSmallFontFamily", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty }.ApplyThemeResourceUpdateValues("TitleSmallFontWeight", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleSmallFontWeight", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty }.ApplyThemeResourceUpdateValues("TitleSmallFontSize", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleSmallFontSize", typeof(object), __ParseContext_); })
						))
					} },
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((global::Microsoft.UI.Xaml.Style __p1) => { __p1.BasedOn = (Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); })
				));
			}

			/// <summary>
			/// Builds the Label Large text style. It is the first getter here with a fourth setter,
			/// for CharacterSpacing, keyed LabelLargeCharacterSpacing. TextBlock measures
			/// CharacterSpacing in thousandths of an em. For example, a resource value of 50 at a
			/// font size of 14 adds 50 / 1000 × 14 = 0.7 pixels between characters.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_181(object __ResourceOwner_1)
			{
				// Setters are added in the order family, weight, size, then spacing. Each Setter
				// gets its target property in the object initializer before
				// ApplyThemeResourceUpdateValues is called on it, so the key is registered against
				// a setter whose Property is already known. The boolean arguments are the same,
				// true and false, for every setter in this class.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
					{
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty }.ApplyThemeResourceUpdateValues("LabelLargeFontFamily", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontFamily", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty }.ApplyThemeResourceUpdateValues("LabelLargeFontWeight", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontWeight", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty }.ApplyThemeResourceUpdateValues("LabelLargeFontSize", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontSize", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty }.ApplyThemeResourceUpdateValues("LabelLargeCharacterSpacing", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeCharacterSpacing", typeof(object), __ParseContext_); })
						))
					} },
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((global::Microsoft.UI.Xaml.Style __p1) => { __p1.BasedOn = (Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); })
				));
			}

			/// <summary>
			/// Builds the Label Medium text style, mirroring the Label Large getter with
			/// LabelMedium keys for family, weight, size and character spacing. All five getters
			/// name MaterialBaseTextBlockStyle as their base, so changing that resource changes
			/// every one of these styles. Any value that a getter's own setters do not override
			/// comes from that base style.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_182(object __ResourceOwner_1)
			{
				// To add a property to this style, copy one whole
				// __PreserveProperties(_XamlApply(...)) setter entry and change three things: the
				// dependency property, the key in ApplyThemeResourceUpdateValues, and the key in
				// the handler. Keep the entries separated by commas inside the Setters
				// initializer. The style-level BasedOn handler stays the last argument to the
				// outer _XamlApply call.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
					new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
					{
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty }.ApplyThemeResourceUpdateValues("LabelMediumFontFamily", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelMediumFontFamily", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty }.ApplyThemeResourceUpdateValues("LabelMediumFontWeight", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelMediumFontWeight", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty }.ApplyThemeResourceUpdateValues("LabelMediumFontSize", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelMediumFontSize", typeof(object), __ParseContext_); })
						)),
						GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
							new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty }.ApplyThemeResourceUpdateValues("LabelMediumCharacterSpacing", __ParseContext_, true, false),
							new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0((global::Microsoft.UI.Xaml.Setter __p1) => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelMediumCharacterSpacing", typeof(object), __ParseContext_); })
						))
					} },
					new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1((global::Microsoft.UI.Xaml.Style __p1) => { __p1.BasedOn = (Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); })
				));
			}
		}
	}
}
