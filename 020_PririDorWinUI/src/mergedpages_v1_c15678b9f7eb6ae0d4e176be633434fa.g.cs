using Microsoft.UI;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using Microsoft.UI.Xaml.Automation.Provider;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Input;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Text;
using Uno.Disposables;

#pragma warning disable 105 // temporary during migration
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace PririDor.WinUI
{
	/// <summary>
	/// Provides access to globally defined XAML static resources.
	/// </summary>
	public sealed partial class GlobalStaticResources
	{
		/// <summary>
		/// Provides implementation that returns the merged resource dictionary provider singleton.
		/// </summary>
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : Uno.UI.IXamlResourceDictionaryProvider
		{
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_264(object __ResourceOwner_1)
			{
				var __This_2 = new Microsoft.UI.Xaml.Style();
				__This_2.TargetType = typeof(Microsoft.UI.Xaml.Controls.ToggleSwitch);
				__This_2.Setters.Add(GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new Microsoft.UI.Xaml.Setter() { Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty }, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryVariantDarkBrush", typeof(object), __ParseContext_);
				}))));
				__This_2.Setters.Add(GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Setter>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new Microsoft.UI.Xaml.Setter() { Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty }, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler0(__p1 =>
				{
					__p1.Value = Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryVariantLightBrush", typeof(object), __ParseContext_);
				}))));
				return GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Style>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__This_2, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler1(__p1 =>
				{
					__p1.BasedOn = (Microsoft.UI.Xaml.Style)Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialToggleSwitchStyle", typeof(Microsoft.UI.Xaml.Style), __ParseContext_);
				})));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_277(object __ResourceOwner_1)
			{
				var __This_2 = new Microsoft.UI.Xaml.Media.SolidColorBrush();
				__This_2.Opacity = 0.12;
				return GlobalStaticResources.__PreserveProperties<Microsoft.UI.Xaml.Media.SolidColorBrush>(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(__This_2, new mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.XamlApplyHandler2(__p1 =>
				{
					Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "OnSurfaceColor", isThemeResourceExtension: true, isHotReloadSupported: false, context: __ParseContext_);
				})));
			}
		}
	}
}
