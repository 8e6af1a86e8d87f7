/*
 * Builds the styles and brushes of a merged resource dictionary: a CommandBar style, a transparent
 * Button style, DatePicker and DatePicker flyout presenter styles, and three solid brushes. Each
 * Get_ method creates a new object and fills it through object initializers. Where a value comes
 * from another resource key, the method fills it through a lambda that receives the new instance
 * as __p1, then returns the result typed as object. Keyed values go through the shared resource
 * resolver with __ParseContext_, so those keys must be resolvable when a method runs. The
 * DatePicker styles form a chain: the header style is based on the DatePicker style, whose flyout
 * uses the presenter style built here.
 */
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources 
	{
		/// <summary>
		/// Local resource dictionary
		/// </summary>
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Every Get_ method carries the same pair of trimming suppressions and takes the
			/// resource owner as its only argument; only the methods that build a control template
			/// pass that owner on, and the others ignore it.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_56(object __ResourceOwner_1)
			{
				// The CommandBar style has no setters of its own, so everything it applies is
				// inherited from BaseMaterialCommandBarStyle. BasedOn is set inside the lambda
				// because the base is looked up by key at build time rather than written as a
				// literal.
				var @CommandBarDefaultStyle = __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Style { TargetType =
						typeof(global::Microsoft.UI.Xaml.Controls.CommandBar)
					}, __p1 => { __p1.BasedOn =
							(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BaseMaterialCommandBarStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); 
					}));
				// The style is returned as object, so callers must cast it back to Style.
				return @CommandBarDefaultStyle;
			}
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_62(object __ResourceOwner_1)
			{
				// The brush's colour is not copied here but applied from the MaterialPrimaryColor
				// key through ApplyResource onto ColorProperty. The resulting brush is that colour
				// at 0.2 opacity, so a fully opaque primary colour renders at one fifth strength.
				var @MaterialSecondaryColorBrush = __PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush { Opacity =
						0.2d
					}, __p1 => { global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", true, false, __ParseContext_); 
					}));
				// What this brush paints is decided by the MaterialPrimaryColor key, not by the
				// local name, so changing that key changes this brush too.
				return @MaterialSecondaryColorBrush;
			}
			/// <summary>
			/// This Button style needs the owner argument because its template is created from it.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_65(object __ResourceOwner_1)
			{
				// The three setters make a button with no visible chrome. The background is a new
				// Transparent brush, padding is zero on all four sides, and the template is built
				// by Build_ResDicΞ64_StyΞ2_Set_ValΞ0_ConTem. Because Template is replaced, any
				// look the button has comes from that builder, not from a default template.
				var @TransparentButtonStyle = __PreserveProperties<global::Microsoft.UI.Xaml.Style>(new global::Microsoft.UI.Xaml.Style { TargetType =
						typeof(global::Microsoft.UI.Xaml.Controls.Button),
					Setters =
					{
						(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, Value =
							new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent) }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value =
							new global::Microsoft.UI.Xaml.Thickness(0) }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value =
							__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1,
							(global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ64_StyΞ2_Set_ValΞ0_ConTem))
								}),
					}});
				return @TransparentButtonStyle;
			}
			/// <summary>
			/// The flyout presenter style is the one the DatePicker style below resolves by key.
			/// The key MaterialDatePickerFlyoutPresenterStyle must therefore stay reachable for the
			/// picker's flyout to use it.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_66(object __ResourceOwner_1)
			{
				// Width and MinWidth are both 296, so the presenter is fixed at 296 wide even if a
				// smaller width is requested later. MaxHeight 398 caps its height while leaving it
				// free to be shorter. IsTabStop false keeps keyboard focus off the presenter
				// itself. Fixed setters hold literals, while font family, background and border
				// thickness are resolved once from keys. The font size, border brush and corner
				// radius setters are also registered through ApplyThemeResourceUpdateValues with
				// their keys, so those three can be refreshed from the theme resource as well as
				// resolved now.
				var @MaterialDatePickerFlyoutPresenterStyle = __PreserveProperties<global::Microsoft.UI.Xaml.Style>(new global::Microsoft.UI.Xaml.Style { TargetType =
						typeof(global::Microsoft.UI.Xaml.Controls.DatePickerFlyoutPresenter),
					Setters =
					{
						(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty, Value =
							296d }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty, Value =
							296d }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.FrameworkElement.MaxHeightProperty,
					Value =
							398d }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty, Value =
							false }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty },
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty, Value =
							global::Microsoft.UI.Text.FontWeights.Normal }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty },
					"ControlContentThemeFontSize", __ParseContext_, true, false),
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ControlContentThemeFontSize", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty },
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDatePickerFlyoutPresenterBackgroundBrush", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Automation.AutomationProperties.AutomationIdProperty,
					Value =
							"DatePickerFlyoutPresenter" }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty },
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDateTimeFlyoutBorderThickness", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty },
					"MaterialDatePickerFlyoutPresenterBorderBrush", __ParseContext_, true, false),
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDatePickerFlyoutPresenterBorderBrush", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty },
					"OverlayCornerRadius", __ParseContext_, true, false),
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OverlayCornerRadius", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value =
							__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1,
							(global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ65_StyΞ12_Set_ValΞ0_ConTem))
								}),
					}});
				// The AutomationId is set to the literal "DatePickerFlyoutPresenter" for every
				// presenter using this style. UI automation lookups by that id will therefore
				// match whichever presenter is open.
				return @MaterialDatePickerFlyoutPresenterStyle;
			}
			/// <summary>
			/// This DatePicker style also needs the owner argument because it creates its template
			/// from it.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_67(object __ResourceOwner_1)
			{
				// Background comes from TextBoxFilledBackgroundColorBrush, and both Foreground and
				// BorderBrush come from the same MaterialPrimaryBrush key. HorizontalAlignment
				// Stretch lets the picker fill the width its parent gives it. Height is fixed at
				// 53. CornerRadius(4,4,0,0) rounds only the two top corners by 4 and leaves the
				// bottom square. FlyoutPresenterStyle is resolved by key to the presenter style
				// above, and the template comes from Build_ResDicΞ66_StyΞ7_Set_ValΞ0_ConTem.
				var @MaterialDatePickerStyle = __PreserveProperties<global::Microsoft.UI.Xaml.Style>(new global::Microsoft.UI.Xaml.Style { TargetType =
						typeof(global::Microsoft.UI.Xaml.Controls.DatePicker),
					Setters =
					{
						(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty },
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxFilledBackgroundColorBrush", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty },
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty },
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,
					Value =
							global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty, Value =
							53d }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
					Value =
							new global::Microsoft.UI.Xaml.CornerRadius(4,4,0,0) }),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.DatePicker.FlyoutPresenterStyleProperty },
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDatePickerFlyoutPresenterStyle", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value =
							__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1,
							(global::Uno.UI.FrameworkTemplateBuilder)Build_ResDicΞ66_StyΞ7_Set_ValΞ0_ConTem))
								}),
					},
				});
				// Because the header style takes this style as its BasedOn, any setter changed
				// here also changes the header variant unless that variant overrides it.
				return @MaterialDatePickerStyle;
			}
			/// <summary>
			/// The header variant only recolours the picker; every other setter is inherited from
			/// its base.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_68(object __ResourceOwner_1)
			{
				// Foreground and BorderBrush are both taken from MaterialSecondaryBrush. These two
				// setters override the MaterialPrimaryBrush values of the base, while Background,
				// alignment, the height of 53, corners, flyout style and template are all
				// inherited. BasedOn is resolved from MaterialDatePickerStyle in the second
				// lambda, so the base must resolve when this method runs.
				var @MaterialDatePickerHeaderStyle = __PreserveProperties<global::Microsoft.UI.Xaml.Style>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Style { TargetType =
						typeof(global::Microsoft.UI.Xaml.Controls.DatePicker),
					Setters =
					{
						(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty },
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_); 
					})),
					(global::Microsoft.UI.Xaml.Setter)__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter { Property =
							global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty },
					__p1 => { __p1.Value =
							global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_); 
					})),
					}}, __p1 => { __p1.BasedOn =
						(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDatePickerStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_); 
					}));
				// Setters and BasedOn are applied in one expression, so the returned style is
				// complete before any caller sees it.
				return @MaterialDatePickerHeaderStyle;
			}
			/// <summary>
			/// This brush has no keyed dependency and is the only brush in this group built
			/// entirely from literals.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_69(object __ResourceOwner_1)
			{
				// The colour is the framework's Transparent value, so anything painted with this
				// brush is invisible and lets the content behind it show through.
				var @MaterialTransparentColorBrush = __PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(new global::Microsoft.UI.Xaml.Media.SolidColorBrush { Color =
						global::Microsoft.UI.Colors.Transparent });
				return @MaterialTransparentColorBrush;
			}
			/// <summary>
			/// The FAB background brush takes its colour from another resource key rather than a
			/// literal.
			/// </summary>
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_70(object __ResourceOwner_1)
			{
				// The brush is created with its default colour, and ApplyResource then applies
				// ButtonFabLowFabBackgroundColor onto ColorProperty inside the lambda. Its visible
				// colour therefore depends entirely on that key.
				var @MaterialFabBackgroundColorBrush = __PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(),
					__p1 => { global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "ButtonFabLowFabBackgroundColor", true, false, __ParseContext_); 
					}));
				// The returned brush is the same instance ApplyResource was given, so the colour
				// applied in the lambda is on the object that callers receive.
				return @MaterialFabBackgroundColorBrush;
			}
		}
	}
}
