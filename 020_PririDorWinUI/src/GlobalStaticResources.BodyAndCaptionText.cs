/*
 * Builds text styles and one button style as plain objects, each returned by its own private Get_
 * method in the nested resource dictionary class. Eight methods create a Style targeting
 * TextBlock. Each sets a font size and a character spacing, and three of them also set medium font
 * weight and a font family looked up under the key MaterialMediumFontFamily. Each of these eight
 * then chains onto the style found under MaterialBaseTextBlockStyle through BasedOn. The last
 * method builds a Button style with a fixed square size, fully rounded corners and a control
 * template tied to the resource owner it receives. Every setter, style and template passes through
 * GlobalStaticResources.__PreserveProperties, and the methods read __ParseContext_ and the static
 * resource resolver but keep no state of their own.
 */
#pragma warning disable 1591 // Ignore missing XML comment warnings
#pragma warning disable 114 // hides inherited member 'x'. To make the current member override that implementation, add the override keyword. Otherwise, add the new keyword.
#pragma warning disable 108 // hides inherited member 'x'. To make the current member override that implementation, add the override keyword. Otherwise, add the new keyword.

namespace PririDor.WinUI
{
	public  sealed partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns the size 20, medium weight TextBlock style. The two attributes silence
			/// trimming warnings IL2026 and IL2111 for this method body, and the same pair sits on
			/// every method below.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_232(global::System.Object __ResourceOwner_1)
			{
				#pragma warning disable CS0618
				// CharacterSpacing is measured in thousandths of an em, so 7.5 at font size 20
				// gives 7.5 / 1000 × 20 = 0.15 pixels of extra space per character. The font
				// family setter gets its Value through the lambda, which resolves
				// MaterialMediumFontFamily when it runs rather than holding a fixed font.
				var __rootInstance2 = new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
				{
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty, Value = (double)20}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty, Value = global::Microsoft.UI.Text.FontWeights.Medium}),
					GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}, __p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMediumFontFamily", typeof(global::System.Object), __ParseContext_))),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty, Value = (double)7.5 })}};
				return GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__rootInstance2, __p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
				#pragma warning restore CS0618
			}
			/// <summary>
			/// Returns a size 16 TextBlock style with default weight and no font family setter of
			/// its own, so both come from the base style.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_233(global::System.Object __ResourceOwner_1)
			{
				#pragma warning disable CS0618
				// 9.375 thousandths of an em at size 16 is 9.375 / 1000 × 16 = 0.15 pixels, the
				// same absolute spacing as the size 20 style above.
				var __rootInstance3 = new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
				{
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty, Value = (double)16}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty, Value = (double)9.375 })}};
				// Chains onto MaterialBaseTextBlockStyle exactly as the previous method does, so
				// changing that key affects all eight text styles at once.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__rootInstance3, __p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
				#pragma warning restore CS0618
			}
			/// <summary>
			/// Returns a size 14, medium weight TextBlock style that repeats the pattern of the
			/// first method at a smaller size.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_234(global::System.Object __ResourceOwner_1)
			{
				#pragma warning disable CS0618
				// 7.143 at size 14 gives 7.143 / 1000 × 14 ≈ 0.1 pixels per character. The medium
				// font family is resolved by key here too, so all three medium styles switch
				// together if that resource changes.
				var __rootInstance4 = new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
				{
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty, Value = (double)14}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty, Value = global::Microsoft.UI.Text.FontWeights.Medium}),
					GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}, __p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMediumFontFamily", typeof(global::System.Object), __ParseContext_))),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty, Value = (double)7.143 })}};
				// Sets BasedOn after the setter collection is filled. The resolved base supplies
				// every property these four setters leave out.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__rootInstance4, __p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
				#pragma warning restore CS0618
			}
			/// <summary>
			/// Returns a size 16 TextBlock style whose only difference from the second method is a
			/// wider spacing value.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_235(global::System.Object __ResourceOwner_1)
			{
				#pragma warning disable CS0618
				// 31.25 at size 16 gives 31.25 / 1000 × 16 = 0.5 pixels per character, more than
				// three times the 0.15 of the other size 16 style.
				var __rootInstance5 = new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
				{
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty, Value = (double)16}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty, Value = (double)31.25 })}};
				// Without this BasedOn link the style would carry only size and spacing, and every
				// other text property would fall back to the TextBlock defaults.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__rootInstance5, __p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
				#pragma warning restore CS0618
			}
			/// <summary>
			/// Returns a size 14 TextBlock style in default weight, set apart from the other size
			/// 14 styles by its spacing.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_236(global::System.Object __ResourceOwner_1)
			{
				#pragma warning disable CS0618
				// 17.857 at size 14 gives 17.857 / 1000 × 14 ≈ 0.25 pixels per character.
				var __rootInstance6 = new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
				{
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty, Value = (double)14}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty, Value = (double)17.857 })}};
				// The resource is looked up with typeof(Style) as the expected type, and the
				// result is cast to Style before it is assigned to BasedOn.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__rootInstance6, __p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
				#pragma warning restore CS0618
			}
			/// <summary>
			/// Returns a size 14, medium weight TextBlock style with the widest spacing of the size
			/// 14 group.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_237(global::System.Object __ResourceOwner_1)
			{
				#pragma warning disable CS0618
				// 89.286 at size 14 gives 89.286 / 1000 × 14 ≈ 1.25 pixels per character, over
				// twelve times the spacing of the other medium size 14 style.
				var __rootInstance7 = new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
				{
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty, Value = (double)14}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty, Value = global::Microsoft.UI.Text.FontWeights.Medium}),
					GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty}, __p1 => __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialMediumFontFamily", typeof(global::System.Object), __ParseContext_))),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty, Value = (double)89.286 })}};
				// Like the other medium styles, it sets font family and weight itself, so the base
				// style's values for those two properties are overridden.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__rootInstance7, __p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
				#pragma warning restore CS0618
			}
			/// <summary>
			/// Returns a size 12 TextBlock style with default weight and its own spacing.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_238(global::System.Object __ResourceOwner_1)
			{
				#pragma warning disable CS0618
				// 33.333 at size 12 gives 33.333 / 1000 × 12 ≈ 0.4 pixels per character.
				var __rootInstance8 = new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
				{
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty, Value = (double)12}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty, Value = (double)33.333 })}};
				// Each call to this method builds a new Style and new setters, and it resolves the
				// base style again.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__rootInstance8, __p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
				#pragma warning restore CS0618
			}
			/// <summary>
			/// Returns the smallest TextBlock style, at size 10, which has the largest relative
			/// spacing of the group.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_239(global::System.Object __ResourceOwner_1)
			{
				#pragma warning disable CS0618
				// 150 thousandths of an em at size 10 gives 150 / 1000 × 10 = 1.5 pixels per
				// character. Unlike the other spacing values, this literal carries no (double)
				// cast.
				var __rootInstance9 = new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock), Setters = 
				{
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty, Value = (double)10}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty, Value = 150 })}};
				// The last of the eight text styles. It is chained to the same base key as the
				// rest.
				return GlobalStaticResources.__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__rootInstance9, __p1 => __p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
				#pragma warning restore CS0618
			}
			/// <summary>
			/// Returns a Button style. This is the only method here that uses __ResourceOwner_1,
			/// which it passes on when the control template is created.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_242(global::System.Object __ResourceOwner_1)
			{
				#pragma warning disable CS0618
				// Height and width are both 44 and the corner radius is 22, half of the side, so
				// the corners meet and the button is drawn as a circle. The template comes from
				// MarkupHelper.CreateControlTemplate, given the owner and the builder method
				// Build_ResDicΞ241_StyΞ3_Set_ValΞ0_ConTem cast to FrameworkTemplateBuilder.
				// Changing either size alone without halving it into the radius would no longer
				// give a circle.
				var __rootInstance10 = new global::Microsoft.UI.Xaml.Style(){TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button), Setters = 
				{
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty, Value = (double)44}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty, Value = (double)44}),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty, Value = new global::Microsoft.UI.Xaml.CornerRadius( (double)22) }),
					GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter{Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate((__ResourceOwner_1), (global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ241_StyΞ3_Set_ValΞ0_ConTem))})}};
				// No BasedOn is set and nothing is resolved by key, so the style is returned
				// straight after __PreserveProperties, without going through XamlApply.
				return GlobalStaticResources.__PreserveProperties(__rootInstance10);
				#pragma warning restore CS0618
			}
		}
	}
}
