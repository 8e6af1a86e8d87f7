using System.Runtime.CompilerServices;
using Windows.Foundation;
using Windows.Foundation.Collections;
using Windows.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Documents;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Navigation;
using Microsoft.UI.Xaml.Shapes;

#pragma warning disable 1591

namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_133(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style rux_ = new global::Microsoft.UI.Xaml.Style();
				rux_.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				},"NavigationViewItemForeground", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemForeground", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
				},"NavigationViewItemBackground", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBackground", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty
				},"DefaultFontFamily", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DefaultFontFamily", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty
				},"LabelLargeFontWeight", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontWeight", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty
				},"LabelLargeFontSize", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeFontSize", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.CharacterSpacingProperty
				},"LabelLargeCharacterSpacing", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("LabelLargeCharacterSpacing", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty
				},"NavigationViewItemBorderBrush", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderBrush", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty
				},"NavigationViewItemBorderThickness", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderThickness", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
				}));
				var k_ = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters);
				var rux0_ = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)k_);
				global::Microsoft.UI.Xaml.Setter setter_0 = 
				new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ132_StyΞ10_Set_ValΞ0_ConTem))
				}
				;
				rux0_.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(setter_0));
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(rux_);
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_134(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style rux_ = new global::Microsoft.UI.Xaml.Style();
				rux_.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				},"NavigationViewItemForeground", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemForeground", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
				},"NavigationViewItemBackground", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBackground", typeof(object), __ParseContext_);})));
				var k_14 = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters);
				var rex_ = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)k_14);
				global::Microsoft.UI.Xaml.Setter setter_1 = 
				new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ133_StyΞ2_Set_ValΞ0_ConTem))
				}
				;
				rex_.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(setter_1));
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(rux_);
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_135(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style rux_ = new global::Microsoft.UI.Xaml.Style();
				rux_.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				},"NavigationViewItemForeground", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemForeground", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
				},"NavigationViewItemBackground", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBackground", typeof(object), __ParseContext_);})));
				var k_27 = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters);
				var rex_0 = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)k_27);
				global::Microsoft.UI.Xaml.Setter setter_2 = 
				new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ134_StyΞ2_Set_ValΞ0_ConTem))
				}
				;
				rex_0.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(setter_2));
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(rux_);
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_136(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style rux_ = new global::Microsoft.UI.Xaml.Style();
				rux_.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemHeader);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
				},"NavigationViewItemHeaderForeground", __ParseContext_, isThemeResourceExtension: true, isHotReloadSupported: false),(__p1) => {__p1.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemHeaderForeground", typeof(object), __ParseContext_);})));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.IsEnabledProperty,
					Value = false
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty,
					Value = false
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
					Value = 0d
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Automation.AutomationProperties.AccessibilityViewProperty,
					Value = global::Microsoft.UI.Xaml.Automation.Peers.AccessibilityView.Raw
				}));
				var k_40 = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters);
				var rix_ = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)k_40);
				global::Microsoft.UI.Xaml.Setter setter_3 = 
				new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ135_StyΞ6_Set_ValΞ0_ConTem))
				}
				;
				rix_.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(setter_3));
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(rux_);
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_137(object __ResourceOwner_1)
			{
				global::Microsoft.UI.Xaml.Style rux_ = new global::Microsoft.UI.Xaml.Style();
				rux_.TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationViewItemSeparator);
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.IsEnabledProperty,
					Value = false
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty,
					Value = false
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty,
					Value = 0d
				}));
				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters).Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Automation.AutomationProperties.AccessibilityViewProperty,
					Value = global::Microsoft.UI.Xaml.Automation.Peers.AccessibilityView.Raw
				}));
				var k_45 = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)rux_.Setters);
				var rob_ = ((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)k_45);
				global::Microsoft.UI.Xaml.Setter setter_4 = 
				new global::Microsoft.UI.Xaml.Setter
				{
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ136_StyΞ4_Set_ValΞ0_ConTem))
				}
				;
				rob_.Add((global::Microsoft.UI.Xaml.SetterBase)GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(setter_4));
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(rux_);
			}
		}
	}
}
