/*
 * Builds six Style objects as resources: four for Button, one for ColorPicker and one for
 * ColorPickerSlider. Each Get_ method creates a Style with a TargetType, adds setters in order,
 * and returns the Style. Setter values are either literals (brushes, thicknesses, sizes,
 * alignments) or values looked up by key through ResourceResolverSingleton with the shared
 * __ParseContext_. The four button styles end by resolving a base style by key into BasedOn, so
 * any property they do not set comes from that base; the two color-picker styles assign no
 * BasedOn. A style that sets Template gets a control template from a named builder method, tied to
 * the resource owner passed into Get_.
 */
namespace JalneTec.RalriTia.UnoHost;
public sealed partial class GlobalStaticResources
{
	internal sealed partial class ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4 : global::Uno.UI.IXamlResourceDictionaryProvider
	{
		/// <summary>
		/// Get_27 builds a button with no visible chrome. Background and border are transparent,
		/// border, padding and margin are zero, the foreground comes from "TextBlockForeground",
		/// and the template is its own. Because it is based on MaterialBaseButtonStyle, properties
		/// it leaves unset, such as fonts, come from that base.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_27(object __ResourceOwner_1)
		{
			global::Microsoft.UI.Xaml.Style __style = new global::Microsoft.UI.Xaml.Style()
			{
				TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
			};
			// The key "TextBlockForeground" is used twice here. ApplyThemeResourceUpdateValues
			// ties the setter to the key for theme resource updates, and the lambda assigns the
			// value from a static lookup of the same key, so the two strings must stay equal.
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
			}, @"TextBlockForeground", __ParseContext_, true, false), (__p1) =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"TextBlockForeground", typeof(object), __ParseContext_);
			})));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// Transparent background and border brushes, together with the zero
				// BorderThickness below, mean no box is drawn even if a template binds to these
				// properties; each setter creates its own brush instance.
				Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent),
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
				Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent),
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(0),
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(0),
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// A zero margin overrides any margin set by the base style, so the button takes
				// only the space its content needs.
				Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(0),
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// CreateControlTemplate wraps the builder Build_ResDicΞ26_StyΞ6_Set_ValΞ0_ConTem
				// with the resource owner. Setting Template here replaces any template from
				// MaterialBaseButtonStyle, because a derived style's setter wins over its base for
				// the same property.
				Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
				Value = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ26_StyΞ6_Set_ValΞ0_ConTem)),
			}));
			return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(__style, (__p1) =>
			{
				// BasedOn is looked up by key as a Style and then cast. If the key resolves to an
				// object that is not a Style, the cast throws InvalidCastException while the style
				// is being built.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBaseButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			}));
		}
		/// <summary>
		/// Get_28 builds a font-only button style: the family comes from the
		/// "MaterialBoldFontFamily" resource and the weight is pinned to Normal.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_28(object __ResourceOwner_1)
		{
			global::Microsoft.UI.Xaml.Style __style = new global::Microsoft.UI.Xaml.Style()
			{
				TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
			};
			// This setter is not passed through ApplyThemeResourceUpdateValues, unlike the
			// foreground setters, so its value comes only from the lambda's static lookup of
			// "MaterialBoldFontFamily".
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
			}, (__p1) =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MaterialBoldFontFamily", typeof(object), __ParseContext_);
			})));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// An explicit Normal weight overrides any FontWeight the base style sets, so the
				// weight is fixed even when the base style changes.
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty,
				Value = global::Microsoft.UI.Text.FontWeights.Normal,
			}));
			// This style is based on "JalneTecTextLikeButtonStyle" and only adds the font settings
			// shown above; everything else comes from that style.
			return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(__style, (__p1) =>
			{
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"JalneTecTextLikeButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			}));
		}
		/// <summary>
		/// Get_29 builds a left-aligned, vertically centred button. It has 16 px text in
		/// PrimaryColor, zero padding and its own template, and it is based on
		/// JalneTecTextLikeButtonStyle.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_29(object __ResourceOwner_1)
		{
			global::Microsoft.UI.Xaml.Style __style = new global::Microsoft.UI.Xaml.Style()
			{
				TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
			};
			// Foreground follows the same two-part pattern as in Get_27, with "PrimaryColor" as
			// the key: it is registered for theme updates and also resolved statically in the
			// lambda.
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
			}, @"PrimaryColor", __ParseContext_, true, false), (__p1) =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"PrimaryColor", typeof(object), __ParseContext_);
			})));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// 16.0 is written as a double because FontSize is a double property and
				// Setter.Value is typed object; a plain 16 would box an Int32 instead.
				Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
				Value = 16.0,
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(0),
			}));
			// The content alignment setters only take effect if the template built below places
			// its content using HorizontalContentAlignment and VerticalContentAlignment.
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
				Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left,
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
				Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// This style supplies its own template, which overrides the one inherited from
				// "JalneTecTextLikeButtonStyle".
				Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
				Value = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ28_StyΞ5_Set_ValΞ0_ConTem)),
			}));
			return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(__style, (__p1) =>
			{
				// Get_28 uses the same base key, so a change to JalneTecTextLikeButtonStyle
				// affects both styles, except for properties each of them sets itself.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"JalneTecTextLikeButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			}));
		}
		/// <summary>
		/// Get_30 styles the ColorPicker. It turns off the tab stop, takes its corner radius from
		/// "ControlCornerRadius" and supplies its own template, with no base style.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_30(object __ResourceOwner_1)
		{
			global::Microsoft.UI.Xaml.Style __style = new global::Microsoft.UI.Xaml.Style()
			{
				TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ColorPicker),
			};
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// IsTabStop false stops keyboard focus from landing on the ColorPicker control
				// itself; this setter does not change focusable elements inside its template.
				Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty,
				Value = false,
			}));
			// The ColorPicker corner radius goes through ApplyThemeResourceUpdateValues, but the
			// ColorPickerSlider setter in Get_31 does not. Both read "ControlCornerRadius", yet
			// only this one is tied to the key for theme updates.
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
			}, @"ControlCornerRadius", __ParseContext_, true, false), (__p1) =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"ControlCornerRadius", typeof(object), __ParseContext_);
			})));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// The template comes from Build_ResDicΞ29_StyΞ2_Set_ValΞ0_ConTem and replaces the
				// picker's template wherever this style applies.
				Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
				Value = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ29_StyΞ2_Set_ValΞ0_ConTem)),
			}));
			// No BasedOn is assigned, so this style merges in no other style resource; its result
			// is just these setters.
			return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__style);
		}
		/// <summary>
		/// Get_31 styles ColorPickerSlider with only a corner radius and a template, and assigns no
		/// BasedOn.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_31(object __ResourceOwner_1)
		{
			global::Microsoft.UI.Xaml.Style __style = new global::Microsoft.UI.Xaml.Style()
			{
				TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.ColorPickerSlider),
			};
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
			}, (__p1) =>
			{
				// The radius comes from a static lookup of "ControlCornerRadius" in the lambda,
				// with no theme-update registration for this setter.
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"ControlCornerRadius", typeof(object), __ParseContext_);
			})));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// The template comes from Build_ResDicΞ30_StyΞ1_Set_ValΞ0_ConTem and is created
				// with the same resource owner as the style.
				Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
				Value = global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ30_StyΞ1_Set_ValΞ0_ConTem)),
			}));
			return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__style);
		}
		/// <summary>
		/// Get_32 builds a button based on FilledButtonStyle that changes only the keyboard focus
		/// visual: two brushes, two ring thicknesses and an outward margin.
		/// </summary>
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
		[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
		private object Get_32(object __ResourceOwner_1)
		{
			global::Microsoft.UI.Xaml.Style __style = new global::Microsoft.UI.Xaml.Style()
			{
				TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
			};
			// Both focus brushes are resolved statically by key, "MyFocusVisualPrimaryBrush" and
			// "MyFocusVisualSecondaryBrush", and neither setter is registered for theme updates.
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryBrushProperty,
			}, (__p1) =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MyFocusVisualPrimaryBrush", typeof(object), __ParseContext_);
			})));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryBrushProperty,
			}, (__p1) =>
			{
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"MyFocusVisualSecondaryBrush", typeof(object), __ParseContext_);
			})));
			// Thickness(3) means 3 on each of the four sides, so the primary ring is 3 px wide and
			// the secondary ring, set next, is 1 px wide.
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualPrimaryThicknessProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(3),
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualSecondaryThicknessProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(1),
			}));
			__style.Setters.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
			{
				// A negative focus margin moves the focus rectangle outward. With -4 on each side,
				// a 100 by 40 button gets a 108 by 48 focus area, so the 3 px and 1 px rings
				// together fill exactly the 4 px band outside the button's edge.
				Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty,
				Value = new global::Microsoft.UI.Xaml.Thickness(-4),
			}));
			return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(__style, (__p1) =>
			{
				// Resolved last, like the other BasedOn lookups, so FilledButtonStyle supplies
				// every button property except the five focus-visual setters above.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic(@"FilledButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			}));
		}
	}
}
