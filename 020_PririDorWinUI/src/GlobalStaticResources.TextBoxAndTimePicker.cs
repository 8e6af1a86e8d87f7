/*
 * Builds four styles and one brush for a resource dictionary class: two TextBox styles, a Button
 * style, a TimePicker style and a SolidColorBrush. Each Get_ method takes the resource owner
 * object, creates a new instance on every call, passes it through __PreserveProperties and returns
 * it as object. A setter whose value comes from another resource is created with only Property
 * set, then handed to the XamlApply helper together with a lambda; the lambda fills Value by
 * looking up a named key through ResourceResolverSingleton, using the class's shared
 * __ParseContext_. Control templates come from MarkupHelper.CreateControlTemplate, which receives
 * the same resource owner the Get_ method was given, plus a Build_ method that builds the
 * template.
 */
using Uno.UI;
using System.Xml.XPath;
using System.CodeDom.Compiler;
using System.Windows.Markup;
using Uno.Extensions;
using Uno.UI.Extensions;
using Uno.UI.Xaml;
using Uno.UI.Media;
using Uno.UI.Controls;
using Uno.UI.Converters;
using Uno.UI.DataBinding;
using Uno.UI.Helpers.Xaml;
using Uno.UI.Xaml.Media;
using Windows.UI;
using Windows.UI.Text;
using Windows.Foundation;
using Microsoft.UI;
using Microsoft.UI.Composition;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Interop;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;
using Uno;
using Uno.Disposables;
using Uno.Foundation.Logging;
using Uno.Runtime;
using Uno.UI.DataBinding;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Input;
using Uno.Extensions.Specialized;
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns a new Style for TextBox. Its font, text colour, placeholder colour,
			/// background and border brush come from resource keys. Content is left aligned and
			/// vertically centred, Icon is cleared, and the template is built by
			/// Build_ResDicΞ242_StyΞ10_Set_ValΞ0_ConTem. The two attributes suppress the trimming
			/// warnings IL2026 and IL2111 for this method only.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_243(object ҭ__ResourceOwner_1)
			{
				// The collection initializer adds each setter to Setters in the order written, and
				// no property appears twice, so order does not change the result. Padding
				// Thickness(0, 16, 0, 16) reads left, top, right, bottom. That gives 16 above and
				// 16 below the text and nothing at the sides. MinHeight 50 lets the box grow
				// taller but not shorter than 50.
				var ҭ__ResDic_2 = new global::Microsoft.UI.Xaml.Style()
				{
					// TargetType restricts the style to TextBox. Every property set here belongs
					// to TextBox, Control or FrameworkElement, apart from Icon, which is the
					// attached property from Uno.Themes.ControlExtensions.
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBox),
					Setters =
					{
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_1) =>
								{
									// This lambda looks up MaterialRegularFontFamily with
									// ResolveResourceStatic when it runs and stores the result as
									// the setter's Value. This is a one-time lookup, unlike the
									// theme-resource binding Get_247 uses for its brush colour.
									_apply_target_1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_4) =>
								{
									// Foreground here and PlaceholderForeground in the next setter
									// both resolve TextBoxLabelDefaultColorBrush. Typed text and
									// placeholder text therefore get the same brush, unless a
									// control overrides one of them locally.
									_apply_target_4.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxLabelDefaultColorBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.TextBox.PlaceholderForegroundProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_5) =>
								{
									// This is the same key as the Foreground setter above.
									// Changing the placeholder colour alone means giving this
									// setter a different key.
									_apply_target_5.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxLabelDefaultColorBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_6) =>
								{
									// Background comes from TextBoxFilledBackgroundColorBrush.
									// Get_244 sets a transparent brush for the same property, and
									// Get_246 reuses this key for the TimePicker background.
									_apply_target_6.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxFilledBackgroundColorBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_7) =>
								{
									// BorderBrush is resolved from
									// TextBoxFilledIndicatorColorBrush. This style sets no
									// BorderThickness, so the border's width comes from the
									// template or the control's defaults.
									_apply_target_7.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxFilledIndicatorColorBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
								Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
								Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
								Value = new Microsoft.UI.Xaml.Thickness(0, 16, 0, 16),
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
								Value = 50d,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Uno.Themes.ControlExtensions.IconProperty,
								Value = null,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
								Value =global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Controls.ControlTemplate>(
									global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(
											ҭ__ResourceOwner_1,
										Build_ResDicΞ242_StyΞ10_Set_ValΞ0_ConTem
									)
								)
							}
						),
					},
				};
				// The finished Style goes through __PreserveProperties once more before it is
				// returned. Because the Style is created with new inside the method, each call
				// returns a distinct object with its own setters.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Style>(ҭ__ResDic_2);
			}
			/// <summary>
			/// Returns a second new TextBox style. It shares font, text and placeholder brushes,
			/// border brush, alignment, padding, MinHeight 50 and the null Icon with Get_243. It
			/// differs in four ways: a transparent Background, a uniform BorderThickness of 1, a
			/// CornerRadius resolved from a resource key, and a template from
			/// Build_ResDicΞ243_StyΞ12_Set_ValΞ0_ConTem. The trimming suppressions match Get_243.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_244(object ҭ__ResourceOwner_1)
			{
				// The setters are built the same way as in Get_243. Resource-backed values go
				// through XamlApply with a lambda, and literal values are assigned directly in the
				// Setter initializer.
				var ҭ__ResDic_2 = new global::Microsoft.UI.Xaml.Style()
				{
					// The target type is again TextBox. Both TextBox styles therefore apply to the
					// same control type, and which one a control receives depends on how each is
					// keyed or referenced where they are used.
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBox),
					Setters =
					{
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_8) =>
								{
									// The font lookup is identical to Get_243.
									// MaterialRegularFontFamily must be resolvable through
									// __ParseContext_ for both styles to get a font.
									_apply_target_8.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
								Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent),
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_10) =>
								{
									// Text colour uses TextBoxLabelDefaultColorBrush, as in
									// Get_243. It is placed after a literal transparent Background
									// setter, but because no property repeats, the order has no
									// effect.
									_apply_target_10.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxLabelDefaultColorBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.TextBox.PlaceholderForegroundProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_11) =>
								{
									// The placeholder colour matches the text colour through the
									// same TextBoxLabelDefaultColorBrush key.
									_apply_target_11.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxLabelDefaultColorBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
								Value = new Microsoft.UI.Xaml.Thickness(1),
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_13) =>
								{
									// The border brush key is shared with Get_243. Here it is
									// paired with Thickness(1), which puts one unit of border on
									// each of the four sides.
									_apply_target_13.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxFilledIndicatorColorBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_14) =>
								{
									// CornerRadius is resolved from the key
									// TextBoxOutlinedCorderRadius exactly as spelled. Resource
									// keys are matched as whole strings, so this string and the
									// resource's key have to change together.
									_apply_target_14.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxOutlinedCorderRadius", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
								Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty,
								Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
								Value = new Microsoft.UI.Xaml.Thickness(0, 16, 0, 16),
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
								Value = 50d,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Uno.Themes.ControlExtensions.IconProperty,
								Value = null,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
								Value =global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Controls.ControlTemplate>(
									global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(
											ҭ__ResourceOwner_1,
										Build_ResDicΞ243_StyΞ12_Set_ValΞ0_ConTem
									)
								)
							}
						),
					},
				};
				// The Style is returned through __PreserveProperties as object, fresh on every
				// call, just like Get_243.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Style>(ҭ__ResDic_2);
			}
			/// <summary>
			/// Returns a new Button style with only three setters. Background is transparent,
			/// Padding is Thickness(0), which is zero on all four sides, and the template comes
			/// from Build_ResDicΞ244_StyΞ2_Set_ValΞ0_ConTem. Every other Button property keeps its
			/// default value or whatever that template assigns.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_245(object ҭ__ResourceOwner_1)
			{
				// Every value here is a literal, so no setter depends on __ParseContext_ or on any
				// resource key resolving.
				var ҭ__ResDic_2 = new global::Microsoft.UI.Xaml.Style()
				{
					// TargetType Button means the style applies only to Button controls.
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
					Setters =
					{
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
								Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent),
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
								Value = new Microsoft.UI.Xaml.Thickness(0),
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
								Value =global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Controls.ControlTemplate>(
									global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(
											ҭ__ResourceOwner_1,
										Build_ResDicΞ244_StyΞ2_Set_ValΞ0_ConTem
									)
								)
							}
						),
					},
				};
				// The Button style is returned as object after passing through
				// __PreserveProperties.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Style>(ҭ__ResDic_2);
			}
			/// <summary>
			/// Returns a new TimePicker style. Background comes from
			/// TextBoxFilledBackgroundColorBrush, the same key as the Get_243 TextBox background.
			/// Foreground and BorderBrush both come from MaterialPrimaryBrush. The picker stretches
			/// horizontally, has a fixed height, rounds only its top corners, and uses the template
			/// from Build_ResDicΞ245_StyΞ6_Set_ValΞ0_ConTem.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_246(object ҭ__ResourceOwner_1)
			{
				// Height is set to 53d, a fixed height rather than the MinHeight the TextBox
				// styles use. Content that needs more than 53 therefore gets no extra room.
				// CornerRadius(4, 4, 0, 0) reads top-left, top-right, bottom-right, bottom-left,
				// so only the top two corners are rounded by 4.
				var ҭ__ResDic_2 = new global::Microsoft.UI.Xaml.Style()
				{
					// TargetType TimePicker. The Stretch setter below is HorizontalAlignment on
					// the control itself, not HorizontalContentAlignment as in the TextBox styles,
					// so it widens the whole picker within its parent.
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TimePicker),
					Setters =
					{
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_17) =>
								{
									// The background key is shared with the Get_243 TextBox style.
									// A change to TextBoxFilledBackgroundColorBrush affects both
									// controls.
									_apply_target_17.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextBoxFilledBackgroundColorBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_19) =>
								{
									// Foreground and, in the next setter, BorderBrush both resolve
									// MaterialPrimaryBrush, so the text and the border get the
									// same brush.
									_apply_target_19.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
								new Microsoft.UI.Xaml.Setter
								{
									Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
								},
								((global::Microsoft.UI.Xaml.Setter _apply_target_20) =>
								{
									// The border brush uses the same key as Foreground above. No
									// BorderThickness is set here, so the visible border width
									// comes from the template or the TimePicker defaults.
									_apply_target_20.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_);
								})
							)
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,
								Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
								Value = 53d,
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
								Value = new Microsoft.UI.Xaml.CornerRadius(4, 4, 0, 0),
							}
						),
						global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(
							new Microsoft.UI.Xaml.Setter
							{
								Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
								Value =global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Controls.ControlTemplate>(
									global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(
											ҭ__ResourceOwner_1,
										Build_ResDicΞ245_StyΞ6_Set_ValΞ0_ConTem
									)
								)
							}
						),
					},
				};
				// The TimePicker style is returned as object after passing through
				// __PreserveProperties.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Style>(ҭ__ResDic_2);
			}
			/// <summary>
			/// Returns a new SolidColorBrush whose Color is tied to the MaterialPrimaryColor
			/// resource instead of being set to a literal colour. It is the only resource in this
			/// class that uses ApplyResource rather than ResolveResourceStatic.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_247(object ҭ__ResourceOwner_1)
			{
				// The brush is created with no colour argument. XamlApply receives it along with a
				// lambda that connects ColorProperty to the resource, and the result passes
				// through __PreserveProperties before being returned.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Media.SolidColorBrush>(
					global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(
						new Microsoft.UI.Xaml.Media.SolidColorBrush(),
						((global::Microsoft.UI.Xaml.Media.SolidColorBrush ҭ__instance_ResDictΞ247_StyΞ28) =>
						{
							// isThemeResourceExtension: true makes this a theme-resource reference
							// to MaterialPrimaryColor rather than a single static lookup like the
							// setter lambdas above. isHotReloadSupported is false for this
							// reference, and the shared __ParseContext_ is passed as the context.
							global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(ҭ__instance_ResDictΞ247_StyΞ28, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, isHotReloadSupported: false,
							context: __ParseContext_);
						})
					)
				);
			}
		}
	}
}
