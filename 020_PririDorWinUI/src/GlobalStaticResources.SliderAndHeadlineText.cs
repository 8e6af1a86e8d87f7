/*
 * Builds XAML Style objects for one resource dictionary: two styles for Slider and six for
 * TextBlock. Each Get_ method creates a Style, sets its TargetType, adds Setters in order, and
 * returns the Style typed as object. Setter values are either literals or objects looked up by
 * string key through ResourceResolverSingleton.ResolveResourceStatic, always with the shared
 * __ParseContext_. Keyed values, and the BasedOn parent where a style has one, are assigned inside
 * a callback handed to the XamlApply extension. Every Setter, template and returned Style is
 * passed through GlobalStaticResources.__PreserveProperties before it is added or returned.
 */
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace PririDor.WinUI
{
	public  sealed partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// These two attributes suppress the trimmer warnings IL2026 and IL2111 for this
			/// method's body only. They do not change what the method does at run time.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::System.Object Get_224(global::System.Object __ResourceOwner_1)
			{
				// Builds the full Slider style: appearance setters first, then focus and corner
				// setters, and the Template setter last. Nothing in it is inherited, because no
				// BasedOn is set.
				global::Microsoft.UI.Xaml.Style n1e = new global::Microsoft.UI.Xaml.Style();
				// Each setter below targets a Control, UIElement or FrameworkElement property, all
				// of which Slider inherits, so every one is valid for this TargetType.
				n1e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Slider);
				// This Setter is created with only its Property. Its Value is filled in by the
				// callback passed to XamlApply, which resolves the brush stored under the key
				// "MaterialSliderTrackBrush".
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
							},
							__p1 =>
								{
									// Passing typeof(object) asks the resolver for an untyped
									// result, so whatever object sits under the key is stored as
									// the Value without any cast.
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"MaterialSliderTrackBrush",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								// Slider's Foreground takes the primary brush here. Get_225
								// overrides only this setter to switch the colour.
								Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
							},
							__p1 =>
								{
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"MaterialPrimaryBrush",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				// A literal value needs no lookup, so this Setter gets its Value directly.
				// Thickness(0d) means a border of zero on all four sides.
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
							Value = new global::Microsoft.UI.Xaml.Thickness(0d),

						}
					)
				);
				// The font family and font size come from the theme keys
				// "ContentControlThemeFontFamily" and "ControlContentThemeFontSize". Both are
				// resolved the same way as the brushes.
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
							},
							__p1 =>
								{
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"ContentControlThemeFontFamily",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
							},
							__p1 =>
								{
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"ControlContentThemeFontSize",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				// ManipulationModes.None is stored as the Value of the UIElement ManipulationMode
				// property for every Slider that uses this style.
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.UIElement.ManipulationModeProperty,
							Value = global::Microsoft.UI.Xaml.Input.ManipulationModes.None,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								// Whether system focus visuals are used is read from the resource
								// named "UseSystemFocusVisuals", not written as a literal.
								Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
							},
							__p1 =>
								{
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"UseSystemFocusVisuals",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				// Thickness(-7d, 0d, -7d, 0d) sets left = -7, top = 0, right = -7 and bottom = 0.
				// The focus visual therefore extends 7 units past the control on each horizontal
				// side and none vertically.
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty,
							Value = new global::Microsoft.UI.Xaml.Thickness(-7d, 0d, -7d, 0d),

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							// Focus engagement is switched on with a plain boxed bool, so no
							// lookup is needed.
							Property = global::Microsoft.UI.Xaml.Controls.Control.IsFocusEngagementEnabledProperty,
							Value = true,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								// The corner radius is shared through the "ControlCornerRadius"
								// resource, so changing that key reshapes every Slider using this
								// style.
								Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
							},
							__p1 =>
								{
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"ControlCornerRadius",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				// rux points to the same Setters collection as n1e.Setters. The Template setter is
				// built in separate steps because its value needs __ResourceOwner_1.
				global::Microsoft.UI.Xaml.SetterBaseCollection rux = n1e.Setters;
				global::Microsoft.UI.Xaml.Setter n225s = new global::Microsoft.UI.Xaml.Setter();
				n225s.Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty;
				// CreateControlTemplate pairs the resource owner with the builder method
				// Build_ResDicΞ223_StyΞ10_Set_ValΞ0_ConTem. The template is wrapped by
				// __PreserveProperties before it becomes the Value, and the Setter is wrapped
				// again when it is added.
				n225s.Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ223_StyΞ10_Set_ValΞ0_ConTem));
				rux.Add(
					GlobalStaticResources.__PreserveProperties(
						n225s
					)
				);
				// The finished Style is returned as object. It has a TargetType, ten setters and a
				// Template setter, and no BasedOn.
				return GlobalStaticResources.__PreserveProperties(
					n1e
				)				;
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::System.Object Get_225(global::System.Object __ResourceOwner_1)
			{
				// Builds a Slider style that changes only the colour. All other setters, including
				// the template, come from the style it is based on.
				global::Microsoft.UI.Xaml.Style n1e = new global::Microsoft.UI.Xaml.Style();
				n1e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Slider);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								// The one local setter sets Foreground to
								// "MaterialSecondaryBrush". Because local setters take precedence
								// over BasedOn setters for the same property, this replaces the
								// parent's Foreground.
								Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
							},
							__p1 =>
								{
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"MaterialSecondaryBrush",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				// BasedOn is set inside the XamlApply callback after the setters have been added.
				// The resolved object is cast to Style, so null passes and becomes no parent,
				// while an object of any other type makes the explicit cast throw
				// InvalidCastException.
				return GlobalStaticResources.__PreserveProperties(
					mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
						n1e,
						__p1 =>
							{
								__p1.BasedOn =
								(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
									"MaterialSliderStyle",
									typeof(global::Microsoft.UI.Xaml.Style),

									__ParseContext_
								);
							}
					)
				)				;
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::System.Object Get_226(global::System.Object __ResourceOwner_1)
			{
				// Builds a TextBlock style with no BasedOn and four literal or keyed setters, so
				// it does not depend on any other style in this dictionary.
				global::Microsoft.UI.Xaml.Style n1e = new global::Microsoft.UI.Xaml.Style();
				n1e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							// Text that does not fit is trimmed with a character ellipsis, and
							// TextWrapping.Wrap lets it break onto further lines.
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.TextTrimmingProperty,
							Value = global::Microsoft.UI.Xaml.TextTrimming.CharacterEllipsis,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.TextWrappingProperty,
							Value = global::Microsoft.UI.Xaml.TextWrapping.Wrap,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							// FontWeights.Normal is set explicitly, so the weight does not depend
							// on any value inherited from the element tree.
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
							Value = global::Microsoft.UI.Text.FontWeights.Normal,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								// The regular-weight family is read from the key
								// "MaterialRegularFontFamily". The headline styles below use
								// "MaterialLightFontFamily" instead.
								Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
							},
							__p1 =>
								{
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"MaterialRegularFontFamily",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				return GlobalStaticResources.__PreserveProperties(
					n1e
				)				;
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::System.Object Get_227(global::System.Object __ResourceOwner_1)
			{
				// Builds the largest TextBlock headline style: size 96, Light weight, the light
				// font family, and tightened letter spacing. The remaining setters come from
				// "MaterialBaseTextBlockStyle".
				global::Microsoft.UI.Xaml.Style n1e = new global::Microsoft.UI.Xaml.Style();
				n1e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							// Font sizes here are double literals (96d), so the boxed Value is a
							// double matching the double-typed FontSize property.
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty,
							Value = 96d,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
							Value = global::Microsoft.UI.Text.FontWeights.Light,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
							},
							__p1 =>
								{
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"MaterialLightFontFamily",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							// CharacterSpacing is measured in thousandths of an em. At size 96,
							// -15.625 / 1000 × 96 = -1.5, so each character gap shrinks by 1.5
							// units.
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty,
							Value = -15.625,

						}
					)
				);
				return GlobalStaticResources.__PreserveProperties(
					mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
						n1e,
						__p1 =>
							{
								// The parent is looked up by the key "MaterialBaseTextBlockStyle"
								// and cast to Style, with the same null and wrong-type behaviour
								// as in Get_225.
								__p1.BasedOn =
								(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
									"MaterialBaseTextBlockStyle",
									typeof(global::Microsoft.UI.Xaml.Style),

									__ParseContext_
								);
							}
					)
				)				;
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::System.Object Get_228(global::System.Object __ResourceOwner_1)
			{
				// This headline style follows the same pattern as Get_227 at size 60: Light
				// weight, the light family and negative spacing, based on
				// "MaterialBaseTextBlockStyle".
				global::Microsoft.UI.Xaml.Style n1e = new global::Microsoft.UI.Xaml.Style();
				n1e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty,
							Value = 60d,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
							Value = global::Microsoft.UI.Text.FontWeights.Light,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
							new global::Microsoft.UI.Xaml.Setter()
							{
								Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
							},
							__p1 =>
								{
									__p1.Value =
									global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
										"MaterialLightFontFamily",
										typeof(global::System.Object),

										__ParseContext_
									);
								}
						)
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							// At size 60, -8.333 / 1000 × 60 ≈ -0.5, so the letters sit half a
							// unit closer than the font's default spacing.
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty,
							Value = -8.333,

						}
					)
				);
				return GlobalStaticResources.__PreserveProperties(
					mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
						n1e,
						__p1 =>
							{
								__p1.BasedOn =
								(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
									"MaterialBaseTextBlockStyle",
									typeof(global::Microsoft.UI.Xaml.Style),

									__ParseContext_
								);
							}
					)
				)				;
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::System.Object Get_229(global::System.Object __ResourceOwner_1)
			{
				// Sets only FontSize = 48. Weight, family, trimming and wrapping all come from the
				// resolved "MaterialBaseTextBlockStyle".
				global::Microsoft.UI.Xaml.Style n1e = new global::Microsoft.UI.Xaml.Style();
				n1e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty,
							Value = 48d,

						}
					)
				);
				return GlobalStaticResources.__PreserveProperties(
					mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
						n1e,
						__p1 =>
							{
								__p1.BasedOn =
								(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
									"MaterialBaseTextBlockStyle",
									typeof(global::Microsoft.UI.Xaml.Style),

									__ParseContext_
								);
							}
					)
				)				;
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::System.Object Get_230(global::System.Object __ResourceOwner_1)
			{
				// Builds a size-34 style. Unlike the larger headlines, its letter spacing is
				// positive, and its weight and family are inherited from the base style.
				global::Microsoft.UI.Xaml.Style n1e = new global::Microsoft.UI.Xaml.Style();
				n1e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty,
							Value = 34d,

						}
					)
				);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							// At size 34, 7.353 / 1000 × 34 ≈ 0.25, so the characters are spread a
							// quarter unit further apart.
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty,
							Value = 7.353,

						}
					)
				);
				return GlobalStaticResources.__PreserveProperties(
					mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
						n1e,
						__p1 =>
							{
								__p1.BasedOn =
								(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
									"MaterialBaseTextBlockStyle",
									typeof(global::Microsoft.UI.Xaml.Style),

									__ParseContext_
								);
							}
					)
				)				;
			}
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private global::System.Object Get_231(global::System.Object __ResourceOwner_1)
			{
				// The smallest style in this group sets only FontSize = 24 and takes everything
				// else from "MaterialBaseTextBlockStyle".
				global::Microsoft.UI.Xaml.Style n1e = new global::Microsoft.UI.Xaml.Style();
				n1e.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock);
				n1e.Setters.Add(
					GlobalStaticResources.__PreserveProperties(
						new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty,
							Value = 24d,

						}
					)
				);
				return GlobalStaticResources.__PreserveProperties(
					mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
						n1e,
						__p1 =>
							{
								// As in the other based-on styles, BasedOn is assigned last inside
								// the callback and the Style is returned boxed as object after
								// passing through __PreserveProperties.
								__p1.BasedOn =
								(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(
									"MaterialBaseTextBlockStyle",
									typeof(global::Microsoft.UI.Xaml.Style),

									__ParseContext_
								);
							}
					)
				)				;
			}
		}
	}
}
