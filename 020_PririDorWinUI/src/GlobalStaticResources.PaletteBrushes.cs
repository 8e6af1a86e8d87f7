/*
 * Builds solid color brushes for a resource dictionary class that implements Uno's
 * IXamlResourceDictionaryProvider, with one private Get_N method per brush. Every method creates a
 * new SolidColorBrush, hands it and a setup lambda to the XamlApply helper, and returns the result
 * through GlobalStaticResources.__PreserveProperties. Inside the lambda,
 * ResourceResolverSingleton.Instance.ApplyResource binds the brush's Color to a named color key.
 * From Get_14 onward it also binds Opacity to a named opacity key. All methods pass the shared
 * __ParseContext_ field as the resolution context, and none of them writes any field between
 * calls.
 */
#pragma warning disable
using System;
using Uno.UI;
using Uno.UI.Xaml;
using Microsoft.UI.Xaml;

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__MaterialColors_68402cf07d1fc7322bb23e31d0629d0e : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Returns a brush whose Color follows the MaterialSecondaryColor key. The two
			/// UnconditionalSuppressMessage attributes only stop the trimmer from reporting IL2026
			/// and IL2111 for this method. Removing them brings those warnings back but does not
			/// change what the method returns. The same pair sits on every Get_N below for the same
			/// reason.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_5(global::System.Object __ResourceOwner_1)
			{
				// A new brush is made on every call, so two lookups of this entry return separate
				// objects, and changing one brush's Color or Opacity does not affect the other.
				// The object that XamlApply gives back is what __PreserveProperties receives and
				// what the caller gets.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													// __p1 is the brush created just above. The key is a
													// plain string, so a misspelled key is not caught at
													// compile time. isThemeResourceExtension true means
													// the color is resolved as a {ThemeResource}
													// reference, not a {StaticResource} one.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSecondaryColor", isThemeResourceExtension: true, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Same shape as Get_5; only the color key differs, here
			/// MaterialSecondaryVariantDarkColor. No opacity is set, so the brush keeps the Opacity
			/// a new SolidColorBrush starts with.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_6(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													// Theme-resource resolution, as in Get_5. Renaming
													// this key here without renaming the entry it points
													// to would leave the brush's Color unresolved.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSecondaryVariantDarkColor", isThemeResourceExtension: true, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Light counterpart of Get_6: a color-only brush bound to
			/// MaterialSecondaryVariantLightColor, built the same way as Get_5.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_7(global::System.Object __ResourceOwner_1)
			{
				// As in every Get_N, the result is typed object, so callers that need the brush
				// must cast it back to SolidColorBrush.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSecondaryVariantLightColor", isThemeResourceExtension: true, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Color-only brush bound to MaterialBackgroundColor. It follows the
			/// single-ApplyResource pattern of Get_5 through Get_13.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_8(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													// Only ColorProperty is written here, so any opacity
													// applied to this brush has to come from whoever
													// uses it.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialBackgroundColor", isThemeResourceExtension: true, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Color-only brush bound to MaterialSurfaceColor, with the same construction path as
			/// the methods above.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_9(global::System.Object __ResourceOwner_1)
			{
				// Each call builds its own brush; the nesting order is fixed by the call:
				// construct, configure inside XamlApply, then pass through __PreserveProperties.
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSurfaceColor", isThemeResourceExtension: true, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Color-only brush bound to MaterialErrorColor.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_10(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													// Theme-resource color lookup against
													// __ParseContext_, the context shared by every
													// method in this class.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialErrorColor", isThemeResourceExtension: true, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Color-only brush bound to MaterialOnErrorColor. It is paired by name with Get_10,
			/// but the code gives the two methods no link beyond the similar key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_11(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnErrorColor", isThemeResourceExtension: true, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Color-only brush bound to MaterialOnBackgroundColor.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_12(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnBackgroundColor", isThemeResourceExtension: true, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Color-only brush bound to MaterialOverlayColor. It is the last of the methods that
			/// set Color alone; every method after it also sets Opacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_13(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOverlayColor", isThemeResourceExtension: true, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// First of seven brushes that all take MaterialPrimaryColor and differ only in their
			/// opacity key (Medium, Low, Hover, Focused, Pressed, Dragged, Selected, from Get_14 to
			/// Get_20). Each is a separate instance, so one state's opacity never leaks into
			/// another.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_14(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													// Color uses the theme-resource path, as in the
													// color-only methods.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													// Opacity is defined on the base Brush type, so it
													// is set through Brush.OpacityProperty. The flag is
													// false here, so MaterialMediumOpacity is resolved
													// as a {StaticResource} reference while the color
													// above stays a {ThemeResource}. Each call targets a
													// different property, so neither value overwrites
													// the other.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialMediumOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Primary color paired with MaterialLowOpacity; otherwise identical to Get_14.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_15(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													// Static opacity lookup. Swapping this key is the
													// only change needed to give the brush a different
													// opacity.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialLowOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Primary color paired with MaterialHoverOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_16(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													// A static-resource lookup of the hover opacity key.
													// isThemeResourceExtension stays false for every
													// opacity key in this class.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialHoverOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Primary color paired with MaterialFocusedOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_17(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialFocusedOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Primary color paired with MaterialPressedOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_18(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialPressedOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Primary color paired with MaterialDraggedOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_19(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialDraggedOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Primary color paired with MaterialSelectedOpacity, the last of the primary set.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_20(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													// The same MaterialPrimaryColor key appears in all
													// seven primary brushes, so redefining that key
													// changes the color of all seven while each keeps
													// its own opacity.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialSelectedOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// First of five brushes that take MaterialSecondaryColor with an opacity key: Medium,
			/// Low, Hover, Focused and Pressed, from Get_21 to Get_25. It is built the same way as
			/// the primary set.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_21(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													// Same color key as the color-only Get_5, but this
													// method returns a different brush object and also
													// sets Opacity.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSecondaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													// Medium opacity resolved as a static resource,
													// matching the key used by Get_14 for the primary
													// color.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialMediumOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Secondary color paired with MaterialLowOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_22(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSecondaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialLowOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Secondary color paired with MaterialHoverOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_23(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSecondaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialHoverOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Secondary color paired with MaterialFocusedOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_24(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSecondaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialFocusedOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}

			/// <summary>
			/// Secondary color paired with MaterialPressedOpacity, the last brush built here.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_25(global::System.Object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (global::Microsoft.UI.Xaml.Media.SolidColorBrush __p1) =>
												{
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialSecondaryColor", isThemeResourceExtension: true, context: __ParseContext_);
													// Same two-step setup as the other opacity brushes:
													// theme-resolved color first, then a statically
													// resolved opacity on the same brush before it is
													// returned.
													global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty, "MaterialPressedOpacity", isThemeResourceExtension: false, context: __ParseContext_);
												}));
			}
		}
	}
}
