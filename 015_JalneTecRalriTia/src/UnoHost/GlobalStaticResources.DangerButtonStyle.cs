/*
 * Builds the styling resources for a critical-colored filled button and two theme-bound brushes,
 * each returned by its own private factory method on a resource dictionary provider. Get_33
 * constructs a Button Style whose single setter attaches a ResourceDictionary through the Uno
 * Toolkit Resources attached property. That dictionary holds, per theme, brushes for the
 * FilledButton background, foreground and border keys in the normal, pointer-over and focused
 * states. Every brush takes its Color as a theme resource, while the style's base is found by a
 * one-time static lookup. Get_34 and Get_35 each return a fresh brush bound to
 * PrimaryContainerColor, and all lookups share __ParseContext_.
 */
namespace JalneTec.RalriTia.UnoHost
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns a newly built Style on every call, with no caching in this method. The
			/// attached dictionary is the only setter, so a button using this style gets its
			/// critical colors by overriding the FilledButton* keys that its base template reads,
			/// not through direct Background or Foreground setters. The trimming suppressions cover
			/// only this method body.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_33(object __ResourceOwner_1)
			{
				// TargetType is Button so that the FocusVisualButton base assigned at the end is
				// compatible; a BasedOn style must target the same type or an ancestor of it.
				var instance = new global::Microsoft.UI.Xaml.Style
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button)
				};
				// This setter is the only entry in Setters; a brush key added here without a
				// matching template lookup in the base style would have no visible effect.
				instance.Setters.Add(GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Setting ResourcesProperty places the dictionary on each styled button
					// instance rather than in application resources, so these FilledButton* keys
					// shadow the global ones only for controls that use this style.
					Property = global::Uno.Toolkit.UI.ResourceExtensions.ResourcesProperty,
					Value = GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.ResourceDictionary
					{
						// IsParsing is set to true while the initializer fills ThemeDictionaries,
						// and CreationComplete is passed as the apply callback at the close of
						// this expression; keep the two paired so the dictionary does not stay
						// flagged as still parsing.
						IsParsing = true,
						ThemeDictionaries =
						{
							["Default"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_1, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
								__ResourceOwner_2 => new global::Microsoft.UI.Xaml.ResourceDictionary
								{
									// Each Default entry is a WeakResourceInitializer that wraps a
									// delegate receiving the owner chain (__ResourceOwner_1, then
									// _2, then _3), so the brush is created inside that delegate
									// rather than at this point. Backgrounds and borders read
									// SystemFillColorCriticalBrush, and foregrounds read
									// SystemFillColorCriticalBackgroundBrush.
									["FilledButtonBackground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// isThemeResourceExtension: true makes Color behave
												// like a ThemeResource reference, so it follows
												// theme switches instead of staying fixed.
												// __ParseContext_ supplies the scope in which the
												// key is resolved.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBackgroundPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush
											{
												// Brush opacity multiplies the alpha of the resolved
												// color. With an opaque critical color, pointer-over
												// renders at 0.9 × 255 ≈ 230 alpha, against 255 for
												// the normal background.
												Opacity = 0.9
											},
											__p1 =>
											{
												// The theme lookup sets only Color, so the Opacity
												// of 0.9 given in the initializer above is kept
												// after the resource is applied.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBackgroundFocused"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush
											{
												// Focus fades further than hover: 0.8 × 255 = 204
												// alpha compared with about 230 on pointer-over.
												// Reordering the two values would make hover appear
												// stronger than focus.
												Opacity = 0.8
											},
											__p1 =>
											{
												// Uses the same key as the normal and pointer-over
												// backgrounds, so the three background states differ
												// only in opacity (1.0, 0.9, 0.8).
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// All three foreground states resolve the same key
												// at full opacity, so pointer-over and focus leave
												// the text color unchanged here.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBackgroundBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonForegroundPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// Identical to the normal foreground entry; a
												// state-specific text color would need its own key
												// value or an Opacity here.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBackgroundBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonForegroundFocused"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// The focused foreground also matches the normal
												// one, which keeps content legible against the
												// 0.8-opacity focused background.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBackgroundBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBorderBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// All three border states use the background key at
												// full opacity. On hover the border therefore stays
												// at alpha 255 while the fill drops to about 230, so
												// the edge can look slightly stronger than the fill.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBorderBrushPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// Unlike the pointer-over background, this brush has
												// no Opacity, so the border does not fade on hover.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBorderBrushFocused"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// The last Default entry; adding a new state key
												// here also requires adding it to the Light
												// dictionary below.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									))
								}
							)),
							["Light"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_1, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
								__ResourceOwner_2 => new global::Microsoft.UI.Xaml.ResourceDictionary
								{
									// The Light entries repeat the Default ones key for key and
									// value for value, including the 0.9 and 0.8 opacities. A
									// change made to one theme must be mirrored in the other, or
									// the two themes will render differently.
									["FilledButtonBackground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// Same critical key as the Default background; each
												// theme builds its own brush instance through its
												// own initializer.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBackgroundPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush
											{
												// Same 0.9 hover opacity as in Default; for an
												// opaque color that gives an alpha of about 230.
												Opacity = 0.9
											},
											__p1 =>
											{
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBackgroundFocused"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush
											{
												// Same 0.8 focus opacity as in Default, which gives
												// an alpha of 204.
												Opacity = 0.8
											},
											__p1 =>
											{
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonForeground"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// Light foregrounds use the same background-named
												// critical key as Default in all three states.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBackgroundBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonForegroundPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBackgroundBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonForegroundFocused"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBackgroundBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBorderBrush"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												// Light borders, like the Default ones, reuse the
												// background key at full opacity in every state.
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBorderBrushPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									)),
									["FilledButtonBorderBrushFocused"] = new global::Uno.UI.Xaml.WeakResourceInitializer(__ResourceOwner_2, new global::Uno.UI.Xaml.WeakResourceInitializer.ResourceInitializerWithOwner(
										__ResourceOwner_3 => GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
											__p1 =>
											{
												global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "SystemFillColorCriticalBrush", isThemeResourceExtension: true, context: __ParseContext_);
											}
										))
									))
								}
							))
						},

					}, __p1 => __p1.CreationComplete())),

				}
				

				));
				// The base style is assigned through the apply callback on the finished instance,
				// after the setter has been added, rather than in the object initializer.
				return GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(instance,
					__p1 =>
					{
						// ResolveResourceStatic performs a single lookup when the style is built
						// and does not follow theme changes, unlike the brush colors. If the
						// lookup yields null, the cast passes null through and the style has no
						// base. A value that is not a Style makes the cast throw
						// InvalidCastException.
						__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FocusVisualButton", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
					}
				));
			}
			
			/// <summary>
			/// Returns a new SolidColorBrush on each call, with its Color theme-bound to
			/// PrimaryContainerColor and Opacity left at its default of 1.0.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_34(object __ResourceOwner_1)
			{
				// Built directly rather than wrapped in a WeakResourceInitializer, so the brush
				// exists as soon as this method runs.
				return GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
					__p1 =>
					{
						// A theme-resource binding, so the brush color changes with the active
						// theme and is not fixed when the brush is created.
						global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "PrimaryContainerColor", isThemeResourceExtension: true, context: __ParseContext_);
					}
				));
			}
			
			/// <summary>
			/// Has the same shape as Get_34 but returns a separate instance, so setting Opacity or
			/// Color locally on one result does not affect the other.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_35(object __ResourceOwner_1)
			{
				// A new brush is created for each call; callers that want one shared brush must
				// keep the returned object themselves.
				return GlobalStaticResources.__PreserveProperties(StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
					__p1 =>
					{
						// Resolves the same key with the same context as Get_34, so both brushes
						// show the same color under any given theme.
						global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "PrimaryContainerColor", isThemeResourceExtension: true, context: __ParseContext_);
					}
				));
			}
		}
	}
}
