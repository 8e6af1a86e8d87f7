/*
 * Builds the values behind a set of XAML resource entries. Each GetN method takes the resource
 * owner and returns one new object wrapped in __PreserveProperties. Get_16 creates a
 * CalendarDatePicker style whose setters mostly take their values from theme resource keys. Get_17
 * creates a second CalendarDatePicker style that adds no setters and inherits from the style
 * resolved under "DefaultMaterialCalendarDatePickerStyle". Get_19 and Get_20 create brushes that
 * share one colour key and differ only in opacity, and every method resolves its keys through the
 * shared __ParseContext_.
 */
using Microsoft.UI.Xaml;
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
using Uno;
using Uno.Disposables;
using Uno.Foundation.Logging;
using PririDor.WinUI;
using Uno.UI.Helpers.Xaml;

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources 
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// The style's setters fall into three kinds: theme-linked resource values, fixed
			/// literal values, and a template built from a separate builder method.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_16(object __ResourceOwner_1)
			{
				return __PreserveProperties(new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CalendarDatePicker),
				Setters = 
				{
					__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					// ApplyThemeResourceUpdateValues ties this setter to the key first, and then
					// the XamlApply lambda resolves that same key and assigns the current value.
					// Both calls use one key string, so renaming a resource means changing it in
					// both places.
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}				.ApplyThemeResourceUpdateValues("CalendarDatePickerForeground", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerForeground", typeof(object), __ParseContext_);
				}				)),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				}				.ApplyThemeResourceUpdateValues("CalendarDatePickerBackground", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerBackground", typeof(object), __ParseContext_);
				}				)),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
				}				.ApplyThemeResourceUpdateValues("CalendarDatePickerBorderBrush", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerBorderBrush", typeof(object), __ParseContext_);
				}				)),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
				}				.ApplyThemeResourceUpdateValues("CalendarDatePickerBorderThemeThickness", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerBorderThemeThickness", typeof(object), __ParseContext_);
				}				)),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					// This setter skips ApplyThemeResourceUpdateValues. Its calendar style is
					// resolved once through the lambda and is not tied to a theme key like the
					// setters above it.
					Property = global::Microsoft.UI.Xaml.Controls.CalendarDatePicker.CalendarViewStyleProperty,
				}				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCalendarViewStyle", typeof(object), __ParseContext_);
				}				)),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					// Literal setters like this one and the next two hold fixed values that need
					// no resource lookup.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left,
				}),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
				}),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					// Height is a double, so the literal is written 53D.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
					Value = 53D,
				}),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					// The key supplies a value for the UseSystemFocusVisuals property, so whatever
					// sits under this key must fit a bool property.
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
				}				.ApplyThemeResourceUpdateValues("IsApplicationFocusVisualKindReveal", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("IsApplicationFocusVisualKindReveal", typeof(object), __ParseContext_);
				}				)),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
				}				.ApplyThemeResourceUpdateValues("ControlCornerRadius", __ParseContext_, true, false).mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ControlCornerRadius", typeof(object), __ParseContext_);
				}				)),
				__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
				{
					// The control template receives the builder method as a delegate, together
					// with the same owner that was passed to Get_16, so the visual tree is built
					// by that method and not here.
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ15_StyΞ10_Set_ValΞ0_ConTem)),
				}),
				}
				});
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_17(object __ResourceOwner_1)
			{
				// The style carries no setters of its own, so everything it does comes from the
				// style it is based on.
				return __PreserveProperties(new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.CalendarDatePicker),
				}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					// BasedOn is resolved with Style as the requested type and then cast. A null
					// result casts to null, and a resolved object that is not a Style throws an
					// InvalidCastException at this line.
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DefaultMaterialCalendarDatePickerStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}				));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_19(object __ResourceOwner_1)
			{
				// The brush gets no Color in its initializer, because the colour is applied from a
				// resource key inside the lambda.
				return __PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// Opacity multiplies the colour's alpha. For a fully opaque colour, 0.87 gives
					// an effective alpha of about 255 × 0.87 ≈ 222.
					Opacity = 0.87D,
				}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					// ApplyResource targets the brush's ColorProperty directly, not a Setter, and
					// passes the same flag pair the style setters use.
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnSurfaceColor", true, false, __ParseContext_);
				}				));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_20(object __ResourceOwner_1)
			{
				return __PreserveProperties(new global::Microsoft.UI.Xaml.Media.SolidColorBrush()
				{
					// This brush matches Get_19 except for opacity. With 0.38, an opaque colour
					// renders at about 255 × 0.38 ≈ 97 alpha, which is much fainter.
					Opacity = 0.38D,
				}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 =>
				{
					// Both brushes read "MaterialOnSurfaceColor", so changing that one key
					// recolours both brushes at once.
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnSurfaceColor", true, false, __ParseContext_);
				}				));
			}
		}
	}
}
