/*
 * Builds five XAML styles on demand, each in its own Get_ method: two for CardContentControl, two
 * for Card and one for Button. Each method creates a Style for a fixed target type, adds its
 * setters, and returns the wrapped result as object. Every setter value except the two fixed
 * alignments and the two templates is looked up by key through
 * ResourceResolverSingleton.Instance.ResolveResourceStatic, using the shared __ParseContext_
 * field. Four of the styles get their BasedOn from the resolver in the same way as the last step
 * before returning; Get_25 has no base. Get_22 and Get_26 also pass their __ResourceOwner_1
 * argument to MarkupHelper.CreateControlTemplate together with a builder method.
 */
#pragma warning disable 169

namespace JalneTec.RalriTia.UnoHost
{
	public sealed partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Creates a CardContentControl style that is layered on
			/// MaterialBaseCardContentControlStyle. Its background and border brush come from the
			/// Filled card content resources, and its template is built by
			/// Build_ResDicΞ21_StyΞ2_Set_ValΞ0_ConTem. The two attributes only silence the trimming
			/// analyzer's IL2026 and IL2111 warnings for this method; they change nothing at run
			/// time.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification="Generated code")]
			private object Get_22(global::System.Object __ResourceOwner_1)
			{
				// Setters are added to __rootInstance one at a time. In this method their order
				// does not change any value, because each setter targets a different property.
				global::Microsoft.UI.Xaml.Style __rootInstance = new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Uno.Toolkit.UI.CardContentControl) };
				// Theme-aware setter: the new Setter names only its Property.
				// ApplyThemeResourceUpdateValues receives it with the key
				// FilledCardContentBackground, __ParseContext_ and the flags true and false. Its
				// result goes to the _XamlApply helper together with a lambda that fills in Value.
				// The key string appears twice, here and in the lambda, so renaming the resource
				// means changing both.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "FilledCardContentBackground", __ParseContext_, true, false), targetObject => {
				// The lambda receives the setter as a plain object. The cast throws
				// InvalidCastException if anything other than a Setter is passed in, and every
				// lambda below repeats this pattern.
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				// The lookup asks for typeof(object), so no type is enforced when the key is
				// resolved; whatever the key maps to becomes the setter's value.
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledCardContentBackground", typeof(object), __ParseContext_);
				})));
				// The border brush uses the same theme-aware pattern, keyed on
				// FilledCardContentBorderBrush in both places.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, "FilledCardContentBorderBrush", __ParseContext_, true, false), targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledCardContentBorderBrush", typeof(object), __ParseContext_);
				})));
				// The template setter gets its Value directly in the initializer rather than
				// through a lambda. CreateControlTemplate receives __ResourceOwner_1, the argument
				// this method was called with, and the builder
				// Build_ResDicΞ21_StyΞ2_Set_ValΞ0_ConTem. The resulting ControlTemplate is wrapped
				// in __PreserveProperties before it is assigned.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ21_StyΞ2_Set_ValΞ0_ConTem))}));
				// The filled-in style goes to the _XamlApply helper with a second lambda, this one
				// setting BasedOn. That outcome is wrapped in __PreserveProperties and returned as
				// object, so callers must cast it back to Style.
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>((global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(__rootInstance, targetObject => {
				global::Microsoft.UI.Xaml.Style targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Style)targetObject;
				// The resolver is asked for typeof(Style) and the result is cast through object. A
				// null result passes the cast and leaves BasedOn null. A resource of any other
				// type under MaterialBaseCardContentControlStyle makes the cast throw
				// InvalidCastException.
				targetObjectAsTargetType.BasedOn = (global::Microsoft.UI.Xaml.Style)(object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseCardContentControlStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}
				)));
			}
			/// <summary>
			/// Builds the outlined variant of the card content style. It replaces only the
			/// background, the border brush and the border thickness. The template and everything
			/// else are inherited from JalneTecFilledCardContentControlStyle, so that key must
			/// resolve to a CardContentControl style.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification="Generated code")]
			private object Get_23(global::System.Object __ResourceOwner_1)
			{
				// Uses the same CardContentControl target as Get_22, and its first two setters
				// follow the same theme-aware pattern with the Outlined card content keys. Each
				// key is written twice, once for ApplyThemeResourceUpdateValues and once in the
				// lambda.
				global::Microsoft.UI.Xaml.Style __rootInstance = new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Uno.Toolkit.UI.CardContentControl) };
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "OutlinedCardContentBackground", __ParseContext_, true, false), targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedCardContentBackground", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, "OutlinedCardContentBorderBrush", __ParseContext_, true, false), targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedCardContentBorderBrush", typeof(object), __ParseContext_);
				})));
				// Unlike the two brush setters, BorderThickness skips
				// ApplyThemeResourceUpdateValues. The Setter goes straight to the _XamlApply
				// helper, and its value comes only from the ResolveResourceStatic call on
				// CardBorderThickness in the lambda. Get_24 reads the same CardBorderThickness
				// key, so changing that resource affects both outlined styles.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardBorderThickness", typeof(object), __ParseContext_);
				})));
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>((global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(__rootInstance, targetObject => {
				global::Microsoft.UI.Xaml.Style targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Style)targetObject;
				// How the layers combine: a CardContentControl using this style takes Background,
				// BorderBrush and BorderThickness from the three setters above, because setters in
				// a derived style win over the base for the same property. If this key resolves to
				// null, the style has no base. If it resolves to an object that is not a Style,
				// the cast throws InvalidCastException.
				targetObjectAsTargetType.BasedOn = (global::Microsoft.UI.Xaml.Style)(object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("JalneTecFilledCardContentControlStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}
				)));
			}
			/// <summary>
			/// Builds the outlined Card style. It takes only the background, the border brush and
			/// the border thickness from outlined resources, and takes everything else from
			/// JalneTecFilledCardStyle.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification="Generated code")]
			private object Get_24(global::System.Object __ResourceOwner_1)
			{
				// The target type here is Card, not CardContentControl. The Background and
				// BorderBrush setters still name the properties declared on Control and follow the
				// theme-aware pattern, with OutlinedCardBackground and OutlinedCardBorderBrush as
				// their keys.
				global::Microsoft.UI.Xaml.Style __rootInstance = new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Uno.Toolkit.UI.Card) };
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "OutlinedCardBackground", __ParseContext_, true, false), targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedCardBackground", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, "OutlinedCardBorderBrush", __ParseContext_, true, false), targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OutlinedCardBorderBrush", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardBorderThickness", typeof(object), __ParseContext_);
				})));
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>((global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(__rootInstance, targetObject => {
				global::Microsoft.UI.Xaml.Style targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Style)targetObject;
				// BasedOn is looked up under JalneTecFilledCardStyle with the same null and cast
				// rules as the other styles. Whatever Card style that key resolves to supplies
				// every value this method does not set, such as sizing, padding and content
				// templates if that style defines them.
				targetObjectAsTargetType.BasedOn = (global::Microsoft.UI.Xaml.Style)(object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("JalneTecFilledCardStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}
				)));
			}
			/// <summary>
			/// Creates a Card style with no BasedOn, so every value a Card gets from it comes from
			/// the ten setters here. Eight setters resolve keys through the lambda pattern without
			/// ApplyThemeResourceUpdateValues, covering size, corner shape, spacing and the four
			/// content templates. The last two setters carry fixed constants.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification="Generated code")]
			private object Get_25(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style __rootInstance = new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Uno.Toolkit.UI.Card) };
				// Sizing setters: MinHeight and MaxWidth are FrameworkElement properties rather
				// than Control ones. Their values come solely from the lambda's
				// ResolveResourceStatic calls on CardMinHeight and CardMaxWidth.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardMinHeight", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.MaxWidthProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardMaxWidth", typeof(object), __ParseContext_);
				})));
				// CornerRadius reads CardCornerRadius. Like every resolved setter in this method,
				// it names its key only once, inside the lambda.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardCornerRadius", typeof(object), __ParseContext_);
				})));
				// Margin is filled from CardElevationMargin, while Padding just below reads
				// CardPadding. The two keys are separate, so outer and inner spacing can be
				// changed independently.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardElevationMargin", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardPadding", typeof(object), __ParseContext_);
				})));
				// Four content-template setters follow, one per Card section: header, sub-header,
				// supporting and media. Each reads its own M3Default key, so replacing one of
				// those resources changes only the matching setter's value.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Uno.Toolkit.UI.Card.HeaderContentTemplateProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("M3DefaultHeaderContentTemplate", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Uno.Toolkit.UI.Card.SubHeaderContentTemplateProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("M3DefaultSubHeaderContentTemplate", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Uno.Toolkit.UI.Card.SupportingContentTemplateProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("M3DefaultSupportingContentTemplate", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property = global::Uno.Toolkit.UI.Card.MediaContentTemplateProperty }, targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("M3DefaultMediaContentTemplate", typeof(object), __ParseContext_);
				})));
				// The last two setters get fixed values in their initializers, with no resource
				// lookup and no lambda. Stretch interacts with MaxWidth: if CardMaxWidth resolved
				// to 400 and the container offered 800, the card would stretch only to 400.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch}));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch}));
				// With no BasedOn to set, the style skips the _XamlApply step. It is only wrapped
				// in __PreserveProperties before it is returned.
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(__rootInstance);
			}
			/// <summary>
			/// Creates a Button style based on MaterialBaseButtonStyle. Its foreground, background
			/// and border brush come from the Filled button resources, and its template is built by
			/// Build_ResDicΞ25_StyΞ3_Set_ValΞ0_ConTem. It is the only style here that sets
			/// Foreground.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessageAttribute("Trimming", "IL2111", Justification="Generated code")]
			private object Get_26(global::System.Object __ResourceOwner_1)
			{
				// The target type is Button from Microsoft.UI.Xaml.Controls. All three brush
				// setters below use the theme-aware pattern, each naming its key twice: once for
				// ApplyThemeResourceUpdateValues and once in the lambda.
				global::Microsoft.UI.Xaml.Style __rootInstance = new global::Microsoft.UI.Xaml.Style { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button) };
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, "FilledButtonForeground", __ParseContext_, true, false), targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledButtonForeground", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, "FilledButtonBackground", __ParseContext_, true, false), targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledButtonBackground", typeof(object), __ParseContext_);
				})));
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty }, "FilledButtonBorderBrush", __ParseContext_, true, false), targetObject => {
				global::Microsoft.UI.Xaml.Setter targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Setter)targetObject;
				targetObjectAsTargetType.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledButtonBorderBrush", typeof(object), __ParseContext_);
				})));
				// As in Get_22, the template is created from __ResourceOwner_1 and a builder
				// method and assigned in the initializer. Because this setter belongs to the
				// derived style, it overrides any Template setter in MaterialBaseButtonStyle for
				// buttons using this style.
				__rootInstance.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ25_StyΞ3_Set_ValΞ0_ConTem))}));
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>((global::JalneTec.RalriTia.UnoHost.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(__rootInstance, targetObject => {
				global::Microsoft.UI.Xaml.Style targetObjectAsTargetType = (global::Microsoft.UI.Xaml.Style)targetObject;
				// The same rules as the other BasedOn lookups apply here. A null result leaves the
				// style without a base, and a resource under MaterialBaseButtonStyle that is not a
				// Style makes the cast throw InvalidCastException.
				targetObjectAsTargetType.BasedOn = (global::Microsoft.UI.Xaml.Style)(object)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}
				)));
			}
		}
	}
}
