/*
 * Builds `Style` objects for Uno Toolkit `Card` controls and for `Grid`, each returned by one
 * private `Get_N` method of this resource dictionary provider. Each style fills its `Setters`
 * collection, with every setter and the finished style passed through `__PreserveProperties`. The
 * `Card` styles also get a `BasedOn` parent, looked up by key through `ResourceResolverSingleton`,
 * so their setters layer on top of the parent's. Background and border-brush setters are
 * registered with their theme resource key and also resolved once right away; the other
 * resource-backed setters are only resolved right away. Every lookup passes the shared
 * `__ParseContext_`, and two `Card` styles build a `ControlTemplate` from `__ResourceOwner_1`.
 */
#pragma warning disable 436

namespace JalneTec.RalriTia.UnoHost
{
	#pragma warning disable 108
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Builds the `Card` style with the AvatarOutlinedCard brushes plus a custom focus
			/// visual. The trimming warnings IL2026 and IL2111 are suppressed for the whole method,
			/// as on every `Get_N` here.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_17(object __ResourceOwner_1)
			{
				// The `Style` is passed to `XamlApply` with all setters already filled in by its
				// initializer, along with a lambda that assigns `BasedOn`; the two steps are kept
				// apart because the parent style comes from a runtime lookup, not a literal value.
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
						StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
							new global::Microsoft.UI.Xaml.Style			{
								// The setters below use properties owned by `Control`,
								// `FrameworkElement` and `UIElement`, which `Card` must inherit
								// for the setters to apply.
								TargetType = typeof(global::Uno.Toolkit.UI.Card),
								Setters =
								{
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
											new global::Microsoft.UI.Xaml.Setter			{
												// The setter is paired with the key
												// "AvatarOutlinedCardBackground" and flagged as a
												// theme resource, so the key stays attached for
												// later theme-driven updates; hot reload is turned
												// off for it.
												Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
											},
											"AvatarOutlinedCardBackground", (object)__ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),
										__p1 =>
										{ 
										// Resolves the same key once now, typed as `object`, so
										// the setter has a value even before any theme update is
										// applied.
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("AvatarOutlinedCardBackground", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
											new global::Microsoft.UI.Xaml.Setter			{
												// Uses the same two-step pattern as the background:
												// the setter is registered under the key for theme
												// updates, then the lambda fills in the current
												// value.
												Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty
											},
											"AvatarOutlinedCardBorderBrush", (object)__ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),
										__p1 =>
										{ 
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("AvatarOutlinedCardBorderBrush", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										new global::Microsoft.UI.Xaml.Setter				{
											// This thickness is not registered with a theme key,
											// unlike the two brushes above; its value comes only
											// from the static lookup in the lambda.
											Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty
										},
										__p1 => 
										{ 
										// "CardBorderThickness" is resolved once here, and the
										// same key serves the `Grid` style in `Get_18`.
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardBorderThickness", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										new global::Microsoft.UI.Xaml.Setter				{
											// The focus brushes use only the static lookup, so
											// they take whatever "MyFocusVisualPrimaryBrush" and
											// "MyFocusVisualSecondaryBrush" resolve to when the
											// style is built.
											Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryBrushProperty
										},
										__p1 => 
										{ 
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MyFocusVisualPrimaryBrush", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										new global::Microsoft.UI.Xaml.Setter				{
											Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryBrushProperty
										},
										__p1 => 
										{ 
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MyFocusVisualSecondaryBrush", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
										// `Thickness` takes left, top, right and bottom. A value
										// of 3 on every side gives the primary (outer) focus ring
										// a uniform 3-pixel stroke.
										Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryThicknessProperty,
										Value = new global::Microsoft.UI.Xaml.Thickness(3.0, 3.0, 3.0, 3.0)
									}) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
										// The secondary (inner) focus ring is 1 pixel thick on all
										// sides, drawn with the secondary brush set above.
										Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryThicknessProperty,
										Value = new global::Microsoft.UI.Xaml.Thickness(1.0, 1.0, 1.0, 1.0)
									}) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
										// A negative margin pushes the focus visual outside the
										// card's bounds: 10 to the left and right and 3 above and
										// below. For example, a 200×40 card gets a focus rectangle
										// of about 220×46.
										Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty,
										Value = new global::Microsoft.UI.Xaml.Thickness(-10.0, -3.0, -10.0, -3.0)
									}) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
										// Turns on the system focus visual; the focus brushes,
										// thicknesses and margin above only shape that visual when
										// it is enabled.
										Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
										Value = (bool)true
									}) /* _DefaultValue_1 */
								}
							}, 
							__p1 => 
							{ 
							// The lookup asks for `typeof(Style)` and casts the result. Setters in
							// this style override any setter for the same property in
							// "JalneTecAvatarFilledCardStyle", while the parent's other setters
							// still apply.
							__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("JalneTecAvatarFilledCardStyle", typeof(global::Microsoft.UI.Xaml.Style), (object)__ParseContext_); 
							} 
							)) /* _RVFS_1 */;
			}
			/// <summary>
			/// Builds a `Grid` style that reuses the outlined-card brush keys, border thickness key
			/// and focus visual settings, so a plain `Grid` can match the outlined card.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_18(object __ResourceOwner_1)
			{
				// This style has no `XamlApply` lambda, so it gets no `BasedOn` parent; every
				// value comes from the setters listed here.
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
					new global::Microsoft.UI.Xaml.Style		{
						// `Grid` is a `Panel`, not a `Control`, so the background and border
						// setters below target `Panel.BackgroundProperty` and
						// `Grid.BorderBrushProperty` and `Grid.BorderThicknessProperty`. Using the
						// `Control` properties from the `Card` styles would not apply to a `Grid`.
						TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Grid),
						Setters =
						{
							global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
							StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
								global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
									new global::Microsoft.UI.Xaml.Setter			{
										// Uses the same theme-key registration plus immediate
										// lookup as the card background, with the
										// "AvatarOutlinedCardBackground" key.
										Property = global::Microsoft.UI.Xaml.Controls.Panel.BackgroundProperty
									},
									"AvatarOutlinedCardBackground", (object)__ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),
								__p1 =>
								{ 
								__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("AvatarOutlinedCardBackground", typeof(object), (object)__ParseContext_); 
								} 
								)) /* _DefaultValue_1 */,
							global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
							StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
								global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
									new global::Microsoft.UI.Xaml.Setter			{
										// The border brush follows the same pattern with
										// "AvatarOutlinedCardBorderBrush".
										Property = global::Microsoft.UI.Xaml.Controls.Grid.BorderBrushProperty
									},
									"AvatarOutlinedCardBorderBrush", (object)__ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),
								__p1 =>
								{ 
								__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("AvatarOutlinedCardBorderBrush", typeof(object), (object)__ParseContext_); 
								} 
								)) /* _DefaultValue_1 */,
							global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
							StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
								new global::Microsoft.UI.Xaml.Setter				{
									// As in `Get_17`, the thickness is only looked up statically
									// through "CardBorderThickness".
									Property = global::Microsoft.UI.Xaml.Controls.Grid.BorderThicknessProperty
								},
								__p1 => 
								{ 
								__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardBorderThickness", typeof(object), (object)__ParseContext_); 
								} 
								)) /* _DefaultValue_1 */,
							global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
							StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
								new global::Microsoft.UI.Xaml.Setter				{
									// The focus brushes use the same keys as the outlined `Card`
									// style, so both draw the same focus colors.
									Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryBrushProperty
								},
								__p1 => 
								{ 
								__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MyFocusVisualPrimaryBrush", typeof(object), (object)__ParseContext_); 
								} 
								)) /* _DefaultValue_1 */,
							global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
							StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
								new global::Microsoft.UI.Xaml.Setter				{
									Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryBrushProperty
								},
								__p1 => 
								{ 
								__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MyFocusVisualSecondaryBrush", typeof(object), (object)__ParseContext_); 
								} 
								)) /* _DefaultValue_1 */,
							global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
								// The ring thicknesses, 3 and 1, match the outlined `Card` style.
								Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryThicknessProperty,
								Value = new global::Microsoft.UI.Xaml.Thickness(3.0, 3.0, 3.0, 3.0)
							}) /* _DefaultValue_1 */,
							global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
								Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryThicknessProperty,
								Value = new global::Microsoft.UI.Xaml.Thickness(1.0, 1.0, 1.0, 1.0)
							}) /* _DefaultValue_1 */,
							global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
								// This margin differs from the card's: 8 outside on the left and
								// right and 6 above and below. For example, a 100×50 grid gets a
								// focus rectangle of about 116×62.
								Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty,
								Value = new global::Microsoft.UI.Xaml.Thickness(-8.0, -6.0, -8.0, -6.0)
							}) /* _DefaultValue_1 */,
							global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
								// Without this setter the focus settings above would not produce a
								// visible system focus rectangle on the grid.
								Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
								Value = (bool)true
							}) /* _DefaultValue_1 */
						}
					} /* _F_A_1 */);
			}
			/// <summary>
			/// Builds a `Card` style with the AvatarFilledCard brushes and its own control
			/// template, layered on "JalneTecAvatarBaseCardStyle".
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_19(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
						StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
							new global::Microsoft.UI.Xaml.Style			{
								TargetType = typeof(global::Uno.Toolkit.UI.Card),
								Setters =
								{
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
											new global::Microsoft.UI.Xaml.Setter			{
												// The background is registered under
												// "AvatarFilledCardBackground" for theme updates and
												// resolved once in the lambda below.
												Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
											},
											"AvatarFilledCardBackground", (object)__ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),
										__p1 =>
										{ 
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("AvatarFilledCardBackground", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
											new global::Microsoft.UI.Xaml.Setter			{
												// The border brush uses the same pattern with
												// "AvatarFilledCardBorderBrush".
												Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty
											},
											"AvatarFilledCardBorderBrush", (object)__ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),
										__p1 =>
										{ 
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("AvatarFilledCardBorderBrush", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
										// `MarkupHelper.CreateControlTemplate` receives
										// `__ResourceOwner_1` and the builder
										// `Build_ResDicΞ18_StyΞ2_Set_ValΞ0_ConTem`; the builder is
										// passed by name, not called here, so the template's
										// visual tree is produced from it later.
										Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
										Value = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, 
											Build_ResDicΞ18_StyΞ2_Set_ValΞ0_ConTem
										))
									}) /* _DefaultValue_1 */
								}
							}, 
							__p1 => 
							{ 
							// The parent is "JalneTecAvatarBaseCardStyle", so the template and
							// brushes set here replace the parent's setters for those same
							// properties.
							__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("JalneTecAvatarBaseCardStyle", typeof(global::Microsoft.UI.Xaml.Style), (object)__ParseContext_); 
							} 
							)) /* _RVFS_1 */;
			}
			/// <summary>
			/// Builds a `Card` style that only supplies the avatar and supporting-content
			/// templates, layered on "JalneTecBaseCardStyle".
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_20(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
						StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
							new global::Microsoft.UI.Xaml.Style			{
								TargetType = typeof(global::Uno.Toolkit.UI.Card),
								Setters =
								{
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										new global::Microsoft.UI.Xaml.Setter				{
											// The supporting-content template is taken from the
											// resource "M3DefaultAvatarSupportingContentTemplate"
											// by a single static lookup, with no theme key
											// registration.
											Property = global::Uno.Toolkit.UI.Card.SupportingContentTemplateProperty
										},
										__p1 => 
										{ 
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("M3DefaultAvatarSupportingContentTemplate", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										new global::Microsoft.UI.Xaml.Setter				{
											// The avatar content template is looked up the same
											// way, from "M3DefaultAvatarContentTemplate".
											Property = global::Uno.Toolkit.UI.Card.AvatarContentTemplateProperty
										},
										__p1 => 
										{ 
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("M3DefaultAvatarContentTemplate", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */
								}
							}, 
							__p1 => 
							{ 
							// With only two setters, every other property of this style comes from
							// "JalneTecBaseCardStyle".
							__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("JalneTecBaseCardStyle", typeof(global::Microsoft.UI.Xaml.Style), (object)__ParseContext_); 
							} 
							)) /* _RVFS_1 */;
			}
			/// <summary>
			/// Builds the plain filled `Card` style: filled brushes, vertical stretch and its own
			/// control template, layered on "JalneTecBaseCardStyle".
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
			private object Get_21(object __ResourceOwner_1)
			{
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
						StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
							new global::Microsoft.UI.Xaml.Style			{
								TargetType = typeof(global::Uno.Toolkit.UI.Card),
								Setters =
								{
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
											new global::Microsoft.UI.Xaml.Setter			{
												// The background is registered under
												// "FilledCardBackground" for theme updates and also
												// resolved once in the lambda.
												Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
											},
											"FilledCardBackground", (object)__ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),
										__p1 =>
										{ 
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledCardBackground", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
									StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
										global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
											new global::Microsoft.UI.Xaml.Setter			{
												// The border brush follows the same pattern with
												// "FilledCardBorderBrush".
												Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty
											},
											"FilledCardBorderBrush", (object)__ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),
										__p1 =>
										{ 
										__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledCardBorderBrush", typeof(object), (object)__ParseContext_); 
										} 
										)) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
										// Stretching the card vertically lets it fill the height
										// its container offers, instead of taking only the height
										// of its content.
										Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,
										Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
									}) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
										// Stretching the content as well lets the content area
										// fill that height inside the card.
										Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
										Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
									}) /* _DefaultValue_1 */,
									global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter			{
										// The template comes from
										// `Build_ResDicΞ20_StyΞ4_Set_ValΞ0_ConTem` through
										// `CreateControlTemplate`, with `__ResourceOwner_1` passed
										// as in `Get_19`.
										Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
										Value = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, 
											Build_ResDicΞ20_StyΞ4_Set_ValΞ0_ConTem
										))
									}) /* _DefaultValue_1 */
								}
							}, 
							__p1 => 
							{ 
							// `Get_20` uses the same parent; setters for the same property in
							// "JalneTecBaseCardStyle" are overridden by the ones listed above.
							__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("JalneTecBaseCardStyle", typeof(global::Microsoft.UI.Xaml.Style), (object)__ParseContext_); 
							} 
							)) /* _RVFS_1 */;
			}
		}
	}
}
#pragma warning restore 108
