/*
 * Builds TextBlock, Button and ContentDialog styles, one resource per private getter. Each getter
 * creates a fresh Style for a target type, adds Setter objects to its Setters collection one after
 * another, fills in their values and returns the style through __PreserveProperties. Values that
 * come from other resources (font families, dialog button styles and BasedOn parents) are looked
 * up by key through Uno's ResourceResolverSingleton with the shared __ParseContext_. The XamlApply
 * extension from the aliased StyleOverride type is handed the target object together with a lambda
 * that stores the looked-up value. Literal sizes, thicknesses and booleans are assigned directly,
 * with no lookup.
 */
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;
using Uno;
using Uno.UI;
using Uno.UI.Xaml;
using Windows.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Navigation;
using StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions = JalneTec.RalriTia.AppStyleOverwrite.XamlGlobalStaticResources.StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions;
namespace JalneTec.RalriTia.UnoHost
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__StyleOverride_59625892321d49ec48cff4c0032264e4
			: global::Uno.UI.IXamlResourceDictionaryProvider
		{
#pragma warning disable 169, 414, 649
			/// <summary>
			/// Silences the IL2026 and IL2111 trimming warnings for the getter below; the same pair
			/// precedes each getter in this class. Get_6 yields a TextBlock style whose font family
			/// comes from the MaterialMediumFontFamily resource and whose weight is fixed at
			/// Normal.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_6(object __ResourceOwner_1)
			{
				// A new Style is constructed on every call, so two calls give two separate
				// instances unless the caller keeps the first one.
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					// TargetType ties the style to TextBlock, so it can be applied only to
					// TextBlock elements or types derived from it.
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock),
				};

				// __owner_1 is the same object as __rootStyle, so every setter below lands in the
				// root style's Setters collection.
				var __owner_1 = __rootStyle;
				// The setter is created with only its Property; its Value is supplied after the
				// setter is already in the collection.
				var __setter_8 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
				};
				__owner_1.Setters.Add(__setter_8);
				// __PreserveProperties is called on each setter right after it is added; its
				// return value is dropped here, so only the call's own effect matters.
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_8);

				// TextBlock.FontFamily: Resource
				var __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_10 =
					global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMediumFontFamily", typeof(object), __ParseContext_);
				// The resource was resolved into the local above, while the style was being built,
				// and the lambda only copies that captured value into the setter (__p1), so the
				// key lookup is not repeated when the lambda runs.
				StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
					__setter_8,
					(__p1) =>
						{
							__p1.Value = __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_10;
					}
				);

				// The second setter follows the same create, add and preserve sequence, this time
				// for FontWeight.
				var __setter_11 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
				};
				__owner_1.Setters.Add(__setter_11);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_11);

				// TextBlock.FontWeight: Normal
				{
					// FontWeights.Normal is weight 400, so the weight stays regular and the
					// visible face depends only on the family resource; Get_6 to Get_9 differ only
					// in that key.
					__setter_11.Value = global::Microsoft.UI.Text.FontWeights.Normal;
				}
				// The style goes through __PreserveProperties and that call's result is what this
				// getter returns.
				return __PreserveProperties(__rootStyle);
			}

			/// <summary>
			/// Get_7 has the same shape as Get_6 but resolves MaterialBoldFontFamily; the weight
			/// setter is again Normal.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_7(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock),
				};

				var __owner_1 = __rootStyle;
				var __setter_13 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
				};
				__owner_1.Setters.Add(__setter_13);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_13);

				// TextBlock.FontFamily: Resource
				var __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_15 =
					global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBoldFontFamily", typeof(object), __ParseContext_);
				// The setter and a lambda that writes the resolved MaterialBoldFontFamily value
				// into it are passed to XamlApply.
				StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
					__setter_13,
					(__p1) =>
						{
							__p1.Value = __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_15;
					}
				);

				var __setter_16 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
				};
				__owner_1.Setters.Add(__setter_16);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_16);

				// TextBlock.FontWeight: Normal
				{
					// The weight stays Normal here as well, so the bold appearance must come from
					// the family resource itself.
					__setter_16.Value = global::Microsoft.UI.Text.FontWeights.Normal;
				}
				return __PreserveProperties(__rootStyle);
			}

			/// <summary>
			/// Get_8 repeats the TextBlock pattern with the MaterialExtraBoldFontFamily key and a
			/// Normal weight.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_8(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock),
				};

				var __owner_1 = __rootStyle;
				var __setter_18 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
				};
				__owner_1.Setters.Add(__setter_18);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_18);

				// TextBlock.FontFamily: Resource
				var __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_20 =
					global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialExtraBoldFontFamily", typeof(object), __ParseContext_);
				// The lambda captures the local resolved just above, so changing the key string
				// alters only this style.
				StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
					__setter_18,
					(__p1) =>
						{
							__p1.Value = __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_20;
					}
				);

				var __setter_21 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
				};
				__owner_1.Setters.Add(__setter_21);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_21);

				// TextBlock.FontWeight: Normal
				{
					__setter_21.Value = global::Microsoft.UI.Text.FontWeights.Normal;
				}
				return __PreserveProperties(__rootStyle);
			}

			/// <summary>
			/// Get_9 repeats the TextBlock pattern once more with the MaterialBlackFontFamily key
			/// and a Normal weight.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_9(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock),
				};

				var __owner_1 = __rootStyle;
				var __setter_23 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
				};
				__owner_1.Setters.Add(__setter_23);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_23);

				// TextBlock.FontFamily: Resource
				var __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_25 =
					global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBlackFontFamily", typeof(object), __ParseContext_);
				// The lambda's only action is to assign the captured MaterialBlackFontFamily value
				// to the setter's Value.
				StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
					__setter_23,
					(__p1) =>
						{
							__p1.Value = __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_25;
					}
				);

				var __setter_26 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
				};
				__owner_1.Setters.Add(__setter_26);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_26);

				// TextBlock.FontWeight: Normal
				{
					__setter_26.Value = global::Microsoft.UI.Text.FontWeights.Normal;
				}
				return __PreserveProperties(__rootStyle);
			}

			/// <summary>
			/// Get_10 builds the same two setters as Get_7, with MaterialBoldFontFamily and a
			/// Normal weight, and also sets a BasedOn parent.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_10(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock),
				};

				var __owner_1 = __rootStyle;
				var __setter_28 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty,
				};
				__owner_1.Setters.Add(__setter_28);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_28);

				// TextBlock.FontFamily: Resource
				var __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_30 =
					global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBoldFontFamily", typeof(object), __ParseContext_);
				// The font family is resolved before XamlApply receives the setter, just as in the
				// other TextBlock getters.
				StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
					__setter_28,
					(__p1) =>
						{
							__p1.Value = __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_30;
					}
				);

				var __setter_31 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
				};
				__owner_1.Setters.Add(__setter_31);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_31);

				// TextBlock.FontWeight: Normal
				{
					__setter_31.Value = global::Microsoft.UI.Text.FontWeights.Normal;
				}
				// BasedOn is attached last, through XamlApply on the root style, and XamlApply's
				// return value is what gets preserved and returned. Setters in this style override
				// the matching ones inherited from TitleLarge, so a TextBlock using it takes
				// TitleLarge's other setters but gets MaterialBoldFontFamily and Normal weight.
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
						StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
							__rootStyle,
							(__p2) =>
				{
					{
						// The parent is resolved as a Style and cast directly, so a TitleLarge
						// resource of another type would make this cast throw when the style is
						// built.
						__p2.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TitleLarge", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
					}
				}));
			}

			/// <summary>
			/// Get_11 styles Button with padding, a minimum height and a font size, and has no
			/// BasedOn parent.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_11(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
				};

				var __owner_1 = __rootStyle;
				var __setter_35 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				};
				__owner_1.Setters.Add(__setter_35);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_35);

				// Button.Padding: 4,12
				{
					// Left and right are 4 and top and bottom are 12, so padding takes 8
					// horizontally and 24 vertically.
					__setter_35.Value = new global::Microsoft.UI.Xaml.Thickness(
						left: (double)4,
						top: (double)12,
						right: (double)4,
						bottom: (double)12
					);
				}

				var __setter_36 = new global::Microsoft.UI.Xaml.Setter()
				{
					// MinHeight comes from FrameworkElement and is only a lower bound, so taller
					// content can still grow the button.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
				};
				__owner_1.Setters.Add(__setter_36);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_36);

				// Button.MinHeight: 56
				{
					// With 24 of vertical padding, content up to 32 tall (56 − 24, ignoring any
					// border) fits within the minimum. The d suffix boxes a double, which the
					// property requires, rather than an int.
					__setter_36.Value = 56d;
				}

				var __setter_37 = new global::Microsoft.UI.Xaml.Setter()
				{
					// FontSize is the Control-level property, so the setter targets
					// Control.FontSizeProperty even though the style targets Button.
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
				};
				__owner_1.Setters.Add(__setter_37);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_37);

				// Button.FontSize: 18
				{
					// 18d is boxed as a double for the same reason as MinHeight above.
					__setter_37.Value = 18d;
				}
				return __PreserveProperties(__rootStyle);
			}

			/// <summary>
			/// Get_12 styles ContentDialog by pointing its three button-style properties at one
			/// shared resource and turning on an attached property.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_12(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ContentDialog),
				};

				var __owner_1 = __rootStyle;
				var __setter_39 = new global::Microsoft.UI.Xaml.Setter()
				{
					// PrimaryButtonStyle receives a Style object, so the resolved
					// DialogButtonStyle resource is stored in the setter as is.
					Property = global::Microsoft.UI.Xaml.Controls.ContentDialog.PrimaryButtonStyleProperty,
				};
				__owner_1.Setters.Add(__setter_39);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_39);

				// ContentDialog.PrimaryButtonStyle: Resource
				var __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_44 =
					global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DialogButtonStyle", typeof(object), __ParseContext_);
				// Primary, secondary and close buttons all use the DialogButtonStyle key, but each
				// setter resolves it separately into its own local, so the lookup runs three
				// times.
				StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
					__setter_39,
					(__p1) =>
						{
							__p1.Value = __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_44;
					}
				);

				var __setter_46 = new global::Microsoft.UI.Xaml.Setter()
				{
					// The secondary button follows the same sequence as the primary one, with its
					// own setter and its own resolved local.
					Property = global::Microsoft.UI.Xaml.Controls.ContentDialog.SecondaryButtonStyleProperty,
				};
				__owner_1.Setters.Add(__setter_46);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_46);

				// ContentDialog.SecondaryButtonStyle: Resource
				var __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_51 =
					global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DialogButtonStyle", typeof(object), __ParseContext_);
				StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
					__setter_46,
					(__p1) =>
						{
							__p1.Value = __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_51;
					}
				);

				var __setter_53 = new global::Microsoft.UI.Xaml.Setter()
				{
					// The close button's style setter completes the trio; all three dialog buttons
					// end up with the same key.
					Property = global::Microsoft.UI.Xaml.Controls.ContentDialog.CloseButtonStyleProperty,
				};
				__owner_1.Setters.Add(__setter_53);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_53);

				// ContentDialog.CloseButtonStyle: Resource
				var __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_58 =
					global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DialogButtonStyle", typeof(object), __ParseContext_);
				StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
					__setter_53,
					(__p1) =>
						{
							__p1.Value = __global_Uno_UI_ResourceResolverSingleton_Instance_ResolveResourceStatic_out_58;
					}
				);

				var __setter_60 = new global::Microsoft.UI.Xaml.Setter()
				{
					// The property is registered on MessageDialogTouchButtons in the app's
					// Extensions namespace; because a Setter takes any DependencyProperty, this
					// style can set it on each dialog it is applied to.
					Property = global::JalneTec.RalriTia.Extensions.MessageDialogTouchButtons.IsEnabledProperty,
				};
				__owner_1.Setters.Add(__setter_60);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_60);

				// MessageDialogTouchButtons.IsEnabled: True
				{
					// A boxed true is stored, so every ContentDialog using this style gets
					// MessageDialogTouchButtons.IsEnabled set to true.
					__setter_60.Value = true;
				}
				return __PreserveProperties(__rootStyle);
			}

			/// <summary>
			/// Get_13 returns a Button style that holds only its target type, with no setters and
			/// no BasedOn.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_13(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
				};

				// The Setters collection is still empty when the style is preserved and returned.
				return __PreserveProperties(__rootStyle);
			}

			/// <summary>
			/// Get_14 builds a fixed-size Button style based on FilledButtonStyle, with rounded
			/// corners and no padding.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_14(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
				};

				var __owner_1 = __rootStyle;
				var __setter_62 = new global::Microsoft.UI.Xaml.Setter()
				{
					// Width and Height are set directly rather than as minimums, so the button's
					// size does not follow its content.
					Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty,
				};
				__owner_1.Setters.Add(__setter_62);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_62);

				// Button.Width: 84
				{
					// The button measures 84 wide regardless of what its content would ask for.
					__setter_62.Value = 84d;
				}

				var __setter_63 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
				};
				__owner_1.Setters.Add(__setter_63);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_63);

				// Button.Height: 58
				{
					// With the height of 58, the button occupies an 84 by 58 box before any margin
					// from elsewhere.
					__setter_63.Value = 58d;
				}

				var __setter_64 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
				};
				__owner_1.Setters.Add(__setter_64);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_64);

				// Button.CornerRadius: 5
				{
					// CornerRadius(5) gives all four corners the same radius of 5.
					__setter_64.Value = new global::Microsoft.UI.Xaml.CornerRadius(5);
				}

				var __setter_65 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				};
				__owner_1.Setters.Add(__setter_65);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_65);

				// Button.Padding: 0
				{
					// The object initializer sets every side to 0, the same as Thickness(0),
					// leaving the whole 84 by 58, less any border, for content.
					__setter_65.Value = new global::Microsoft.UI.Xaml.Thickness()
					{
						Bottom = (double)0,
						Left = (double)0,
						Right = (double)0,
						Top = (double)0,
					};
				}
				// FilledButtonStyle is the parent, and this style's Width, Height, CornerRadius
				// and Padding override any matching setters it contains.
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
						StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
							__rootStyle,
							(__p2) =>
				{
					{
						__p2.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
					}
				}));
			}

			/// <summary>
			/// Get_15 builds a smaller FilledButtonStyle-based button, 55 by 50 with a margin of 2,
			/// which neither takes Tab focus nor gains focus when pressed.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_15(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
				};

				var __owner_1 = __rootStyle;
				var __setter_71 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty,
				};
				__owner_1.Setters.Add(__setter_71);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_71);

				// Button.Width: 55
				{
					// A fixed width of 55 keeps the button independent of its content width.
					__setter_71.Value = 55d;
				}

				var __setter_72 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
				};
				__owner_1.Setters.Add(__setter_72);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_72);

				// Button.Height: 50
				{
					__setter_72.Value = 50d;
				}

				var __setter_73 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
				};
				__owner_1.Setters.Add(__setter_73);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_73);

				// Button.CornerRadius: 5
				{
					// The corner radius matches Get_14 and Get_16, so these three button styles
					// differ only in size, margin and focus settings.
					__setter_73.Value = new global::Microsoft.UI.Xaml.CornerRadius(5);
				}

				var __setter_74 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty,
				};
				__owner_1.Setters.Add(__setter_74);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_74);

				// Button.Margin: 2
				{
					// Thickness(2) puts 2 on every side, so the button's layout slot is 59 by 54
					// (55 + 2 + 2 wide, 50 + 2 + 2 high).
					__setter_74.Value = new global::Microsoft.UI.Xaml.Thickness(2);
				}

				var __setter_75 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				};
				__owner_1.Setters.Add(__setter_75);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_75);

				// Button.Padding: 0
				{
					// Padding is zeroed so the content gets the full 55 by 50.
					__setter_75.Value = new global::Microsoft.UI.Xaml.Thickness()
					{
						Bottom = (double)0,
						Left = (double)0,
						Right = (double)0,
						Top = (double)0,
					};
				}

				var __setter_76 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty,
				};
				__owner_1.Setters.Add(__setter_76);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_76);

				// Button.IsTabStop: False
				{
					// IsTabStop false keeps the button out of keyboard Tab navigation.
					__setter_76.Value = false;
				}

				var __setter_77 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.AllowFocusOnInteractionProperty,
				};
				__owner_1.Setters.Add(__setter_77);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_77);

				// Button.AllowFocusOnInteraction: False
				{
					// AllowFocusOnInteraction false lets a click or tap invoke the button without
					// moving focus to it, so focus stays on the element that already had it.
					__setter_77.Value = false;
				}
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
						StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
							__rootStyle,
							(__p2) =>
				{
					{
						// BasedOn is set last, as in Get_14, and local setters take precedence
						// over FilledButtonStyle's.
						__p2.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
					}
				}));
			}

			/// <summary>
			/// Get_16 follows Get_15 with larger dimensions: 80 by 75, a margin of 3, zero padding
			/// and the same focus settings.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_16(object __ResourceOwner_1)
			{
				var __rootStyle = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
				};

				var __owner_1 = __rootStyle;
				var __setter_87 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty,
				};
				__owner_1.Setters.Add(__setter_87);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_87);

				// Button.Width: 80
				{
					// Width 80 is fixed, so the content does not widen the button.
					__setter_87.Value = 80d;
				}

				var __setter_88 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
				};
				__owner_1.Setters.Add(__setter_88);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_88);

				// Button.Height: 75
				{
					// Height 75 makes this the tallest of the three FilledButtonStyle-based
					// buttons.
					__setter_88.Value = 75d;
				}

				var __setter_89 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty,
				};
				__owner_1.Setters.Add(__setter_89);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_89);

				// Button.CornerRadius: 5
				{
					__setter_89.Value = new global::Microsoft.UI.Xaml.CornerRadius(5);
				}

				var __setter_90 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty,
				};
				__owner_1.Setters.Add(__setter_90);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_90);

				// Button.Margin: 3
				{
					// Thickness(3) adds 3 on each side, so the slot is 86 by 81 (80 + 6, 75 + 6).
					__setter_90.Value = new global::Microsoft.UI.Xaml.Thickness(3);
				}

				var __setter_91 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				};
				__owner_1.Setters.Add(__setter_91);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_91);

				// Button.Padding: 0
				{
					// Zero padding on all sides gives the content the full 80 by 75.
					__setter_91.Value = new global::Microsoft.UI.Xaml.Thickness()
					{
						Bottom = (double)0,
						Left = (double)0,
						Right = (double)0,
						Top = (double)0,
					};
				}

				var __setter_92 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty,
				};
				__owner_1.Setters.Add(__setter_92);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_92);

				// Button.IsTabStop: False
				{
					// As in Get_15, Tab navigation skips buttons that use this style.
					__setter_92.Value = false;
				}

				var __setter_93 = new global::Microsoft.UI.Xaml.Setter()
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.AllowFocusOnInteractionProperty,
				};
				__owner_1.Setters.Add(__setter_93);
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(__setter_93);

				// Button.AllowFocusOnInteraction: False
				{
					// Pressing the button leaves focus where it was, because the button does not
					// take focus on interaction.
					__setter_93.Value = false;
				}
				return global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties(
						StyleOverride_59625892321d49ec48cff4c0032264e4XamlApplyExtensions.StyleOverride_59625892321d49ec48cff4c0032264e4_XamlApply(
							__rootStyle,
							(__p2) =>
				{
					{
						// The same FilledButtonStyle parent is resolved and cast; a resource of
						// another type under that key would make the cast throw.
						__p2.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("FilledButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
					}
				}));
			}
		}
	}
}
