/*
 * Builds Material-style SolidColorBrush resources, with one factory method per brush; each call
 * constructs a new brush. Every factory creates a SolidColorBrush and passes it, together with a
 * lambda, to MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply. Inside that lambda,
 * ResourceResolverSingleton.Instance fills the brush's Color from a named color key and, for most
 * brushes, its Opacity from a named opacity key. Color keys are resolved as theme resources and
 * opacity keys as plain resources, so the two properties follow different lookup rules. All
 * factories resolve through the shared __ParseContext_ and pass their result through
 * __PreserveProperties before returning it.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Media.Imaging;
using Uno.UI.Helpers.Xaml;
using Uno.UI.Xaml;
using Uno.UI.Xaml.Core;
using Uno.UI.Xaml.Controls;
using Uno.UI.Xaml.Documents;
using Uno.UI.Xaml.Input;
using Uno.UI.Xaml.Media;
using Uno.UI.Xaml.Media.Animation;
using Uno.UI.Xaml.Shapes;
using _Windows = Windows;

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__MaterialColors_68402cf07d1fc7322bb23e31d0629d0e : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Get_26 combines MaterialSecondaryColor with MaterialDraggedOpacity. The two
			/// attributes suppress the trimming analyzer warnings IL2026 and IL2111 for this method
			/// only, so a trimmed build does not report them here; every factory below carries the
			/// same pair.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_26(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// The Color step passes isThemeResourceExtension true, so MaterialSecondaryColor
				// is looked up the way a ThemeResource reference is rather than as a one-time
				// value. The cast gives ApplyResource the DependencyObject it works on, which a
				// SolidColorBrush is.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialSecondaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// Opacity is a separate property from Color, so this step and the one above do not
				// overwrite each other, and swapping their order would not change the brush.
				// MaterialDraggedOpacity is looked up with isThemeResourceExtension false, as a
				// plain resource reference.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialDraggedOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_27 keeps the same color key as Get_26 but swaps the opacity key for
			/// MaterialSelectedOpacity. The two brushes differ only in that key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_27(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Same theme-resource color lookup as in Get_26. Both factories therefore follow
				// MaterialSecondaryColor when the resolver reports a different value for the
				// current theme.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialSecondaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialSelectedOpacity replaces the dragged key here; changing this string
				// alone is enough to give the brush a different transparency.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialSelectedOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_28 sets only the color. Brush.Opacity defaults to 1.0 in WinUI, so this brush
			/// draws MaterialOnPrimaryColor fully opaque, just like the factories that set Opacity
			/// = 1D explicitly.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_28(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// MaterialOnPrimaryColor is resolved as a theme resource. With no opacity key, the
				// opacity stays at the default of 1.0, so only this lookup shapes the brush.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnPrimaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_29 starts the run of factories built on MaterialOnPrimaryColor. Get_29 through
			/// Get_35 share that color and vary only the opacity key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_29(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// The theme-resource color lookup is identical across the MaterialOnPrimaryColor
				// factories. Changing the key in one of them leaves the others untouched, because
				// each factory has its own lambda.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnPrimaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialMediumOpacity is applied as a plain resource on top of the color set
				// just above. Both steps land on the same fresh brush instance.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialMediumOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_30 pairs MaterialOnPrimaryColor with MaterialLowOpacity and otherwise matches
			/// Get_29 step for step.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_30(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// The color key is again passed with isThemeResourceExtension true.
				// __ParseContext_ is the same shared value every factory hands to the resolver.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnPrimaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialLowOpacity sets this brush's Opacity. Because the brush is created new
				// on each call, this value never leaks into brushes returned by other calls.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialLowOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_31 pairs MaterialOnPrimaryColor with MaterialHoverOpacity and follows the same
			/// create, resolve color, resolve opacity sequence as its neighbours.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_31(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Theme-resource lookup of the shared MaterialOnPrimaryColor key.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnPrimaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialHoverOpacity is resolved as a plain resource, with isHotReloadSupported
				// false, as in every other call in this file.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialHoverOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_32 pairs MaterialOnPrimaryColor with MaterialFocusedOpacity; it differs from
			/// Get_31 only in that opacity key.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_32(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// The color is resolved first, like every other color step in this file.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnPrimaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialFocusedOpacity sets the Opacity through Brush.OpacityProperty, a
				// property the SolidColorBrush inherits from Brush.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialFocusedOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_33 pairs MaterialOnPrimaryColor with MaterialPressedOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_33(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Theme-resource color lookup, identical to the other MaterialOnPrimaryColor
				// factories.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnPrimaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialPressedOpacity sets the opacity; this is the only line that
				// distinguishes Get_33 from Get_32.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialPressedOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_34 pairs MaterialOnPrimaryColor with MaterialDraggedOpacity, the same opacity
			/// key Get_26 uses with MaterialSecondaryColor.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_34(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// The color comes from MaterialOnPrimaryColor rather than MaterialSecondaryColor;
				// that color key is what separates this brush from Get_26.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnPrimaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialDraggedOpacity is shared with Get_26, so a change to that one resource
				// affects the opacity of both brushes.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialDraggedOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_35 pairs MaterialOnPrimaryColor with MaterialSelectedOpacity and closes the
			/// MaterialOnPrimaryColor run that began at Get_28.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_35(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Theme-resource lookup of MaterialOnPrimaryColor, unchanged from the previous
				// factories.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnPrimaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialSelectedOpacity is shared with Get_27; the two brushes differ only in
				// their color key.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialSelectedOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_36 sets Opacity = 1D in the object initializer, before the lambda runs, and
			/// resolves no opacity key. The brush therefore ends fully opaque, matching Get_28's
			/// default-opacity result by a different route.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_36(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush() {Opacity = 1D}, (__p1) =>
			{
				// Only the color is resolved here, from MaterialOnSecondaryColor as a theme
				// resource. Nothing in the lambda touches the opacity set in the initializer.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnSecondaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_37 pairs MaterialOnSecondaryColor with MaterialMediumOpacity; here the opacity
			/// comes from a resource rather than a literal.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_37(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Theme-resource lookup of MaterialOnSecondaryColor, the same key Get_36 uses.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnSecondaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialMediumOpacity is resolved as a plain resource. Get_29 and Get_41 use the
				// same opacity key with their own color keys.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialMediumOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_38 pairs MaterialOnSecondaryColor with MaterialLowOpacity and is the last
			/// factory for that color.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_38(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// The color step is unchanged from Get_37; only the opacity key below differs.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnSecondaryColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialLowOpacity is the same key used by Get_30, Get_39 and Get_42, so all
				// four brushes share one resolved transparency.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialLowOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_39 is the only factory here built on MaterialSurfaceColor, paired with
			/// MaterialLowOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_39(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// MaterialSurfaceColor is resolved as a theme resource, the same way as every
				// other color key.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialSurfaceColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// Applies MaterialLowOpacity to the surface-colored brush.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialLowOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_40 mirrors Get_36: it sets Opacity = 1D in the initializer, resolves only a
			/// color, and so returns an opaque MaterialOnSurfaceColor brush.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_40(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush() {Opacity = 1D}, (__p1) =>
			{
				// MaterialOnSurfaceColor is resolved as a theme resource. This key is also shared
				// by Get_41 through Get_45.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnSurfaceColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_41 pairs MaterialOnSurfaceColor with MaterialMediumOpacity and starts the run of
			/// translucent variants of that color.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_41(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Theme-resource lookup of MaterialOnSurfaceColor.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnSurfaceColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialMediumOpacity is resolved as a plain resource onto this brush.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialMediumOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_42 pairs MaterialOnSurfaceColor with MaterialLowOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_42(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Color is resolved before opacity, as throughout the file.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnSurfaceColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialLowOpacity sets the opacity of this MaterialOnSurfaceColor brush.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialLowOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_43 pairs MaterialOnSurfaceColor with MaterialHoverOpacity, the same opacity key
			/// Get_31 uses with MaterialOnPrimaryColor.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_43(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Theme-resource lookup of MaterialOnSurfaceColor, identical to the other
				// factories in this run.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnSurfaceColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialHoverOpacity is applied as a plain resource.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialHoverOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_44 pairs MaterialOnSurfaceColor with MaterialFocusedOpacity.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_44(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Same color step as Get_43; only the opacity key below differs.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnSurfaceColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialFocusedOpacity is shared with Get_32 and sets this brush's opacity.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialFocusedOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));

			/// <summary>
			/// Get_45 pairs MaterialOnSurfaceColor with MaterialPressedOpacity and is the last
			/// factory in this class.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_45(object __ResourceOwner_1) => __PreserveProperties(MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), (__p1) =>
			{
				// Theme-resource lookup of MaterialOnSurfaceColor, following the same pattern as
				// each other factory.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,
					"MaterialOnSurfaceColor",
					isThemeResourceExtension: true,
					isHotReloadSupported: false,
					__ParseContext_
				);

				// MaterialPressedOpacity is shared with Get_33, so changing that resource changes
				// both brushes' opacity.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(
					(global::Microsoft.UI.Xaml.DependencyObject)__p1,
					global::Microsoft.UI.Xaml.Media.Brush.OpacityProperty,
					"MaterialPressedOpacity",
					isThemeResourceExtension: false,
					isHotReloadSupported: false,
					__ParseContext_
				);
			}));
		}
	}
}
