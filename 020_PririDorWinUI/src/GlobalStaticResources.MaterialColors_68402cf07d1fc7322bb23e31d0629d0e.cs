/*
 * Provides brushes whose colors follow the active theme's palette. As with the Fonts provider, a
 * static Instance creates the provider on first use, and the constructor captures the shared parse
 * context. Each Get_ method builds a new SolidColorBrush and uses the XamlApply extension to bind
 * its Color to one palette key as a theme resource, passing the captured context. The color
 * therefore comes from whichever theme dictionary defines that key, not from a value set here.
 */
using System.CodeDom.Compiler;
using System.Diagnostics.CodeAnalysis;
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		/// <summary>Dictionary with ms-resource:///Files/Styles/Application/Common/MaterialColors.xaml</summary>
		internal sealed partial class ResourceDictionarySingleton__MaterialColors_68402cf07d1fc7322bb23e31d0629d0e : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Holds the one provider; it stays null until Instance is first read.
			/// </summary>
			private static global::Uno.UI.IXamlResourceDictionaryProvider __that;
			internal static global::Uno.UI.IXamlResourceDictionaryProvider Instance
			{
				get
				{
					// Creates the provider only when none is stored yet.
					if (__that is null)
					{
						__that = new global::PririDor.WinUI.GlobalStaticResources.ResourceDictionarySingleton__MaterialColors_68402cf07d1fc7322bb23e31d0629d0e();
					}

					return __that;
				}
			}
			/// <summary>
			/// Set once in the constructor and passed as the context to every ApplyResource call
			/// below.
			/// </summary>
			private readonly global::Uno.UI.Xaml.XamlParseContext __ParseContext_;
			/// <summary>
			/// Reaching the context through Instance creates the provider first if needed.
			/// </summary>
			internal static global::Uno.UI.Xaml.XamlParseContext GetParseContext() => ((global::PririDor.WinUI.GlobalStaticResources.ResourceDictionarySingleton__MaterialColors_68402cf07d1fc7322bb23e31d0629d0e)Instance).__ParseContext_;

			public ResourceDictionarySingleton__MaterialColors_68402cf07d1fc7322bb23e31d0629d0e()
			{
				__ParseContext_ = global::PririDor.WinUI.GlobalStaticResources.__ParseContext_;
			}

			private global::Microsoft.UI.Xaml.ResourceDictionary _MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_ResourceDictionary;

			/// <summary>
			/// The IL2026 and IL2111 trimming warnings are suppressed for this method alone.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_1(object __ResourceOwner_1)
			{
				// The brush starts with no color set. The callback binds ColorProperty to the key
				// MaterialPrimaryColor with isThemeResourceExtension true, so the color is
				// resolved by key for the current theme.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(global::PririDor.WinUI.MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), __p1 =>
				{
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryColor", isThemeResourceExtension: true, isHotReloadSupported: false, context: __ParseContext_);
				}));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_2(object __ResourceOwner_1)
			{
				// Bound to MaterialPrimaryVariantColor, which the palette sets to (182, 168, 251)
				// under Light and (53, 63, 229) under Default, so this brush changes between those
				// two colors.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(global::PririDor.WinUI.MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), __p1 =>
				{
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryVariantColor", isThemeResourceExtension: true, isHotReloadSupported: false, context: __ParseContext_);
				}));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_3(object __ResourceOwner_1)
			{
				// Bound to MaterialPrimaryVariantDarkColor, which the palette sets to (53, 63,
				// 229) in both Light and Default, so this brush shows one color under either
				// theme.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(global::PririDor.WinUI.MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), __p1 =>
				{
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryVariantDarkColor", isThemeResourceExtension: true, isHotReloadSupported: false, context: __ParseContext_);
				}));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_4(object __ResourceOwner_1)
			{
				// Bound to MaterialPrimaryVariantLightColor, which the palette sets to (182, 168,
				// 251) under Light and (212, 203, 252) under Default.
				return __PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(global::PririDor.WinUI.MaterialColors_68402cf07d1fc7322bb23e31d0629d0eXamlApplyExtensions.MaterialColors_68402cf07d1fc7322bb23e31d0629d0e_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush(), __p1 =>
				{
					global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialPrimaryVariantLightColor", isThemeResourceExtension: true, isHotReloadSupported: false, context: __ParseContext_);
				}));
			}
		}
	}
}
