/*
 * Builds the Style objects that make up one shared resource dictionary: a PasswordBox style, two
 * ProgressBar styles and two ProgressRing styles. Each Get_ method creates a fresh Style for its
 * target control type and adds Setters one by one. Fixed values such as thicknesses, sizes and
 * alignments are written inline. Theme values are looked up by resource key through
 * ResourceResolverSingleton with the shared __ParseContext_ field. The setters, and every finished
 * style, pass through __PreserveProperties before they are added or returned, so a caller receives
 * a new Style object each time one of these methods runs.
 */
using System;
using Uno.UI.Extensions;
using Uno.UI;
using Uno.UI.Xaml;
using Uno.UI.Resources;
using Uno.UI.DataBinding;
using Uno.UI.Helpers.Xaml;
using Uno.Extensions;
using Uno.Disposables;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Media.Media3D;
using Windows.Foundation;
using Windows.UI;
using Windows.UI.Text;
using Microsoft.UI.Input;
using Microsoft.UI.Dispatching;
using WinRT;
using Windows.UI.Xaml.Interop;
using Windows.ApplicationModel.DataTransfer;
using Microsoft.UI;
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Builds a PasswordBox style with font, colours, border, alignment, padding, fixed
			/// height and a control template. The trimming suppressions silence warnings IL2026 and
			/// IL2111 for the whole method body, which includes the typeof targets and the template
			/// builder delegate.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			global::System.Object Get_203(global::System.Object __ResourceOwner_1)
			{
				// The style applies only to PasswordBox and its subclasses, while the setters
				// below name properties declared on Control or FrameworkElement, which PasswordBox
				// inherits.
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.PasswordBox) };
				// Setters that depend on the theme set Value inside the lambda passed to
				// XamlApply. The lambda resolves the key "MaterialRegularFontFamily" and asks for
				// System.Object, so the resource is used as found, with no type conversion.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(global::System.Object), __ParseContext_); }))));
				// A new Transparent SolidColorBrush is made whenever this method runs, so styles
				// built by separate calls do not share one brush instance.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent)
				})));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxLabelDefaultColorBrush", typeof(global::System.Object), __ParseContext_); }))));
				// Thickness(1) puts a 1-pixel border on all four sides. The brush and corner
				// radius for that border come from the lookups that follow.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty, Value = new global::Microsoft.UI.Xaml.Thickness(1)
				})));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxFilledIndicatorColorBrush", typeof(global::System.Object), __ParseContext_); }))));
				// The key is written exactly as "TextBoxOutlinedCorderRadius", and only that
				// spelling is looked up here, so the resource must be defined under this same key.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxOutlinedCorderRadius", typeof(global::System.Object), __ParseContext_); }))));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left
				})));
				// Text inside the box is centred vertically, so it stays in the middle of the box
				// when the fixed height below is taller than the content.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center
				})));
				// With the two-argument Thickness constructor, the first value sets left and right
				// and the second sets top and bottom. (0, 12) adds 12 pixels above and below the
				// text and none at the sides.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0, 12)
				})));
				// Fixes the height at 50 pixels. The d suffix makes the value a double, the type
				// HeightProperty holds. An int boxed as object here would not match that type.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty, Value = 50d
				})));
				// Sets the attached Icon property from Uno.Themes explicitly to null, so this
				// style gives the control no icon of its own.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Uno.Themes.ControlExtensions.IconProperty, Value = null
				})));
				// The template is made through MarkupHelper.CreateControlTemplate from the owner
				// object and the Build_ResDicΞ202_StyΞ11_Set_ValΞ0_ConTem builder method. The
				// method is passed as a delegate, not as a finished element tree. Because this
				// setter comes after the others, a new template-building step belongs at the end
				// of this list.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ202_StyΞ11_Set_ValΞ0_ConTem))
				})));
				// The finished style is returned as System.Object, so callers must cast it back to
				// Style.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(e);
			}

			/// <summary>
			/// Builds a ProgressBar style in primary colours: the primary brush for the filled part
			/// and the low-emphasis primary brush for the track.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			global::System.Object Get_204(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar) };
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(global::System.Object), __ParseContext_); }))));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryLowBrush", typeof(global::System.Object), __ParseContext_); }))));
				// Width is fixed at 250 pixels, again as a double, so a bar using this style
				// ignores stretch alignment from its parent.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty, Value = 250d
				})));
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(e);
			}

			/// <summary>
			/// Builds the same ProgressBar layout as Get_204 with a 250-pixel width, but resolves
			/// the secondary brushes "MaterialSecondaryBrush" and "MaterialSecondaryLowBrush". A
			/// layout change made to one of these two styles must be copied to the other by hand.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			global::System.Object Get_205(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressBar) };
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(global::System.Object), __ParseContext_); }))));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryLowBrush", typeof(global::System.Object), __ParseContext_); }))));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty, Value = 250d
				})));
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(e);
			}

			/// <summary>
			/// Builds a ProgressRing style in primary colours. Both animation sources and both
			/// brushes come from resource lookups, with no fixed values.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			global::System.Object Get_206(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing) };
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					// DeterminateSource and IndeterminateSource are separate ProgressRing
					// properties. The ring uses the first when it shows a known value and the
					// second when IsIndeterminate is true, so the two keys are resolved
					// independently.
					Property = global::Microsoft.UI.Xaml.Controls.ProgressRing.DeterminateSourceProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDeterminateAnimation_Uno", typeof(global::System.Object), __ParseContext_); }))));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.ProgressRing.IndeterminateSourceProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialIndeterminateAnimation_Uno", typeof(global::System.Object), __ParseContext_); }))));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(global::System.Object), __ParseContext_); }))));
				// Background takes the low-emphasis primary brush, the same pair of brushes the
				// primary ProgressBar style in Get_204 uses.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryLowBrush", typeof(global::System.Object), __ParseContext_); }))));
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(e);
			}

			/// <summary>
			/// Builds the secondary-colour ProgressRing. It resolves the same two animation keys as
			/// Get_206 and differs only in the Foreground and Background brush keys.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			global::System.Object Get_207(global::System.Object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style e = new global::Microsoft.UI.Xaml.Style() { TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ProgressRing) };
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.ProgressRing.DeterminateSourceProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialDeterminateAnimation_Uno", typeof(global::System.Object), __ParseContext_); }))));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.ProgressRing.IndeterminateSourceProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialIndeterminateAnimation_Uno", typeof(global::System.Object), __ParseContext_); }))));
				// This setter and the next are the only ones that differ from Get_206, so
				// replacing an animation key affects both ring styles only if both methods are
				// edited.
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(global::System.Object), __ParseContext_); }))));
				e.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties((new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
				}
				.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__p1 => { __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryLowBrush", typeof(global::System.Object), __ParseContext_); }))));
				// Returns this last style in the same wrapped form as the other four methods.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(e);
			}
		}
	}
}
