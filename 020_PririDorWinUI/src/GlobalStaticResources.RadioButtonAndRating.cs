/*
 * Builds the style and brush resources for radio buttons, rating controls, ripple feedback
 * surfaces, a slider track color and thumbs, one object per getter call. Each getter takes the
 * resource owner and creates a new Style or brush. It fills that object from literal values and
 * from resources looked up by key through the shared resolver, passing the same parse context
 * every time, and returns it as an object. No template is built here: each template setter wraps a
 * separate builder method that creates the visual tree when the template is used. Derived styles
 * name their parent by key through BasedOn rather than calling another getter.
 */
using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Media;
using Uno.Themes;

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_213(object __ResourceOwner_1)
			{
				// Base radio button style. Every brush and font here is resolved once by key at
				// creation, so these setters hold fixed values. The rating styles below also
				// register their keys for theme updates.
				var style = new Style();
				style.TargetType = typeof(RadioButton);
				style.Setters.Add(new Setter
				{
					Property = Control.FontFamilyProperty,
					Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_),
				});
				style.Setters.Add(new Setter
				{
					Property = Control.BackgroundProperty,
					Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_),
				});
				style.Setters.Add(new Setter
				{
					Property = Control.ForegroundProperty,
					Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnBackgroundBrush", typeof(object), __ParseContext_),
				});
				style.Setters.Add(new Setter
				{
					Property = Control.BorderBrushProperty,
					Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRadioButtonBorderBrush", typeof(object), __ParseContext_),
				});
				// Only the left side is padded: Thickness(8, 0, 0, 0) puts 8 units between the
				// check area and the content, with nothing on the top, right or bottom.
				style.Setters.Add(new Setter { Property = Control.PaddingProperty, Value = new Thickness(8d, 0d, 0d, 0d) });
				style.Setters.Add(new Setter { Property = FrameworkElement.HorizontalAlignmentProperty, Value = HorizontalAlignment.Left });
				style.Setters.Add(new Setter { Property = FrameworkElement.VerticalAlignmentProperty, Value = VerticalAlignment.Stretch });
				style.Setters.Add(new Setter { Property = Control.HorizontalContentAlignmentProperty, Value = HorizontalAlignment.Left });
				style.Setters.Add(new Setter { Property = Control.VerticalContentAlignmentProperty, Value = VerticalAlignment.Center });
				// A radio button is never laid out narrower than 120 units, even when its content
				// is shorter.
				style.Setters.Add(new Setter { Property = FrameworkElement.MinWidthProperty, Value = 120d });
				// The minimum height reuses the check area size resource, so the row cannot shrink
				// below the circle it draws.
				style.Setters.Add(new Setter
				{
					Property = FrameworkElement.MinHeightProperty,
					Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("RadioCheckAreaSize", typeof(object), __ParseContext_),
				});
				// System focus visuals are turned off here, so any focus indication must come from
				// the template built below.
				style.Setters.Add(new Setter { Property = UIElement.UseSystemFocusVisualsProperty, Value = false });
				// The owner is passed along with the builder, and the builder produces the
				// template's elements each time the template is applied.
				style.Setters.Add(new Setter
				{
					Property = Control.TemplateProperty,
					Value = global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ212_StyΞ12_Set_ValΞ0_ConTem)),
				});
				return style;
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_214(object __ResourceOwner_1)
			{
				var style = new Style();
				style.TargetType = typeof(RadioButton);
				style.Setters.Add(new Setter
				{
					Property = Control.BackgroundProperty,
					Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_),
				});
				// BasedOn is assigned after the setters and resolved by key, so this style changes
				// only Background to the secondary brush. Every other property comes from the
				// style stored under that key.
				style.BasedOn = (Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRadioButtonStyle", typeof(Style), __ParseContext_);
				return style;
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_215(object __ResourceOwner_1)
			{
				var style = new Style();
				style.TargetType = typeof(RatingControl);
				style.Setters.Add(new Setter { Property = FrameworkElement.HeightProperty, Value = 32d });

				// For theme-aware setters the key is registered with the setter first, then the
				// current value is resolved and assigned. Without the second step the setter would
				// start with no value.
				var foreground = new Setter { Property = Control.ForegroundProperty };
				global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(foreground, "MaterialPrimaryBrush", __ParseContext_, true, false);
				foreground.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_);
				style.Setters.Add(foreground);

				// Unlike the brushes, focus visuals are resolved once from a resource rather than
				// set to a literal, so this value follows whatever the resource holds when the
				// style is created.
				style.Setters.Add(new Setter
				{
					Property = UIElement.UseSystemFocusVisualsProperty,
					Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("UseSystemFocusVisuals", typeof(object), __ParseContext_),
				});

				var fontFamily = new Setter { Property = Control.FontFamilyProperty };
				global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(fontFamily, "SymbolThemeFontFamily", __ParseContext_, true, false);
				fontFamily.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SymbolThemeFontFamily", typeof(object), __ParseContext_);
				style.Setters.Add(fontFamily);

				// ItemInfo takes the default font info resource, which works with the symbol font
				// family set just above to describe how each rating item is drawn.
				var itemInfo = new Setter { Property = RatingControl.ItemInfoProperty };
				global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(itemInfo, "MUX_RatingControlDefaultFontInfo", __ParseContext_, true, false);
				itemInfo.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MUX_RatingControlDefaultFontInfo", typeof(object), __ParseContext_);
				style.Setters.Add(itemInfo);

				style.Setters.Add(new Setter
				{
					Property = Control.TemplateProperty,
					Value = global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ214_StyΞ5_Set_ValΞ0_ConTem)),
				});
				return style;
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_216(object __ResourceOwner_1)
			{
				var style = new Style();
				style.TargetType = typeof(RatingControl);

				// Foreground uses the same register-then-resolve pair as the base rating style,
				// but with the secondary brush key.
				var foreground = new Setter { Property = Control.ForegroundProperty };
				global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(foreground, "MaterialSecondaryBrush", __ParseContext_, true, false);
				foreground.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_);
				style.Setters.Add(foreground);

				// This style supplies its own template builder, so it replaces the parent's
				// template as well as its foreground.
				style.Setters.Add(new Setter
				{
					Property = Control.TemplateProperty,
					Value = global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ215_StyΞ1_Set_ValΞ0_ConTem)),
				});
				// The parent rating style is found by key, so Height, font family, ItemInfo and
				// focus visuals come from whichever style is registered under that name.
				style.BasedOn = (Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRatingControlStyle", typeof(Style), __ParseContext_);
				return style;
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_217(object __ResourceOwner_1)
			{
				var style = new Style();
				style.TargetType = typeof(Ripple);
				style.Setters.Add(new Setter { Property = FrameworkElement.HorizontalAlignmentProperty, Value = HorizontalAlignment.Stretch });
				style.Setters.Add(new Setter { Property = FrameworkElement.VerticalAlignmentProperty, Value = VerticalAlignment.Stretch });
				// A transparent background leaves the area visible to hit testing while drawing
				// nothing over the content beneath it.
				style.Setters.Add(new Setter { Property = Control.BackgroundProperty, Value = new SolidColorBrush(Colors.Transparent) });
				// Feedback takes the background brush resource, resolved once when the style is
				// created.
				style.Setters.Add(new Setter
				{
					Property = Ripple.FeedbackProperty,
					Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBackgroundBrush", typeof(object), __ParseContext_),
				});
				// IsTabStop is false, so keyboard focus skips the ripple and lands on the control
				// that hosts it.
				style.Setters.Add(new Setter { Property = UIElement.IsTabStopProperty, Value = false });
				style.Setters.Add(new Setter
				{
					Property = Control.TemplateProperty,
					Value = global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ216_StyΞ5_Set_ValΞ0_ConTem)),
				});
				return style;
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_218(object __ResourceOwner_1)
			{
				// Returns a brush rather than a bare color. The resolver applies the track color
				// key to the brush's Color property, so consumers get a brush tied to that key.
				var brush = new SolidColorBrush();
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(brush, SolidColorBrush.ColorProperty, "MaterialSliderTrackColor", true, false, __ParseContext_);
				return brush;
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_223(object __ResourceOwner_1)
			{
				var style = new Style();
				style.TargetType = typeof(Thumb);
				// Thickness(0) clears the border on all four sides of the thumb before the
				// template is applied.
				style.Setters.Add(new Setter { Property = Control.BorderThicknessProperty, Value = new Thickness(0d) });
				style.Setters.Add(new Setter
				{
					Property = Control.TemplateProperty,
					Value = global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new global::Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ222_StyΞ1_Set_ValΞ0_ConTem)),
				});
				return style;
			}
		}
	}
}
