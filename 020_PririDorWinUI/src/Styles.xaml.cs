using System.Runtime;
using Microsoft.UI.Text;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Controls.Primitives;
using Uno.Disposables;
#if WINDOWS
using Colors = Microsoft.UI.Colors;
#else
using Colors = Windows.UI.Colors;
#endif

namespace PririDor.WinUI
{
	partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			#pragma warning disable 0436
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_187(object __ResourceOwner_1)
			{
				var rootDictionary = new global::Microsoft.UI.Xaml.Style() {
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button)
				};
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
						Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
					}, "MaterialMUXNavigationViewItemBackground", __ParseContext_, true, false), item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBackground", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
						Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
					}, "MaterialMUXTopNavigationViewItemForeground", __ParseContext_, true, false), item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXTopNavigationViewItemForeground", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
						Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
					}, "MaterialMUXNavigationViewItemBorderBrush", __ParseContext_, true, false), item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBorderBrush", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
				}, item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBorderThickness", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
				}, item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXTopNavigationViewOverflowButtonHeight", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty,
				}, item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXTopNavigationViewOverflowButtonWidth", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left
				}));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Top
				}));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true
				}));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(0D)
				}));
				var setters = rootDictionary.Setters;
				var s = new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ186_StyΞ10_Set_ValΞ0_ConTem))
				};
				setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(s));
				return __PreserveProperties(rootDictionary);
			}
			#pragma warning restore 0436
			#pragma warning disable 0436
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_188(object __ResourceOwner_1)
			{
				var rootDictionary = new global::Microsoft.UI.Xaml.Style() {
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock)
				};
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty,
					Value = global::Microsoft.UI.Text.FontWeights.SemiBold
				}));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.OpticalMarginAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.OpticalMarginAlignment.TrimSideBearings
				}));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.TextBlock.TextWrappingProperty,
					Value = global::Microsoft.UI.Xaml.TextWrapping.NoWrap
				}));
				return __PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(rootDictionary, item => item.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("BaseTextBlockStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_)));
			}
			#pragma warning restore 0436
			#pragma warning disable 0436
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_189(object __ResourceOwner_1)
			{
				var rootDictionary = new global::Microsoft.UI.Xaml.Style() {
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ContentControl)
				};
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontWeightProperty,
					Value = global::Microsoft.UI.Text.FontWeights.SemiLight
				}));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
					Value = 24D
				}));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
				}, item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
						Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty,
					}, "MaterialMUXNavigationViewHeaderMargin", __ParseContext_, true, false), item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewHeaderMargin", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
				}));
				return __PreserveProperties(rootDictionary);
			}
			#pragma warning restore 0436
			#pragma warning disable 0436
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_190(object __ResourceOwner_1)
			{
				var rootDictionary = new global::Microsoft.UI.Xaml.Style() {
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.NavigationView)
				};
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.NavigationView.PaneToggleButtonStyleProperty,
				}, item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewPaneToggleButtonStyle", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.UIElement.IsTabStopProperty,
					Value = false
				}));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
						Property = global::Microsoft.UI.Xaml.Controls.NavigationView.CompactPaneLengthProperty,
					}, "MaterialMUXNavigationViewCompactPaneLength", __ParseContext_, true, false), item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewCompactPaneLength", typeof(object), __ParseContext_))));
				var setters = rootDictionary.Setters;
				var s = new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ189_StyΞ3_Set_ValΞ0_ConTem))
				};
				setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(s));
				return __PreserveProperties(rootDictionary);
			}
			#pragma warning restore 0436
			#pragma warning disable 0436
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_191(object __ResourceOwner_1)
			{
				var rootDictionary = new global::Microsoft.UI.Xaml.Style() {
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Primitives.NavigationViewItemPresenter)
				};
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
						Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
					}, "MaterialMUXNavigationViewItemForeground", __ParseContext_, true, false), item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemForeground", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
						Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
					}, "MaterialMUXNavigationViewItemBackground", __ParseContext_, true, false), item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBackground", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter() {
						Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty,
					}, "MaterialMUXNavigationViewItemBorderBrush", __ParseContext_, true, false), item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBorderBrush", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(global::PririDor.WinUI.GlobalStaticResources.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty,
				}, item => item.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMUXNavigationViewItemBorderThickness", typeof(object), __ParseContext_))));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
					Value = true
				}));
				rootDictionary.Setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty,
					Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch
				}));
				var setters = rootDictionary.Setters;
				var s = new global::Microsoft.UI.Xaml.Setter() {
					Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ190_StyΞ6_Set_ValΞ0_ConTem))
				};
				setters.Add((global::Microsoft.UI.Xaml.Setter)__PreserveProperties(s));
				return __PreserveProperties(rootDictionary);
			}
			#pragma warning restore 0436
		}
	}
}
