#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace PririDor.WinUI
{
    public sealed partial class GlobalStaticResources
    {
        internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
        {
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_22(object __ResourceOwner_1)
            {
                return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
						Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Style() { TargetType =  typeof(global::Microsoft.UI.Xaml.Controls.CalendarView)
						}, __p1 =>
						{
							__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("DefaultMaterialCalendarViewStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
							return;
						}));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_30(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
						Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Style
						{
							TargetType =  typeof(global::Microsoft.UI.Xaml.Controls.CheckBox)
						}, __p1 => { __p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty
						}, setter => { setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRegularFontFamily", typeof(object), __ParseContext_);
						})));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
						}, setter => { setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_);
						})));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
						}, setter => { setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnBackgroundBrush", typeof(object), __ParseContext_);
						})));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty
						}, setter => { setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCheckBoxBorderBrush", typeof(object), __ParseContext_);
						})));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty, Value = new global::Microsoft.UI.Xaml.Thickness(2d) }));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(8d, 0d, 0d, 0d) }));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left }));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch }));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left }));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center }));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.MinWidthProperty, Value = 0d }));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty
						}, setter => { setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CheckAreaSize", typeof(object), __ParseContext_);
						})));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty, Value = false }));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ29_StyΞ13_Set_ValΞ0_ConTem)) }));
					}));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_31(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
						Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Style
						{
							TargetType =  typeof(global::Microsoft.UI.Xaml.Controls.CheckBox)
						}, __p1 => { __p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty
						}, setter => { setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_);
						})));
						__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
						}, setter => { setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnSecondaryBrush", typeof(object), __ParseContext_);
						})));
						__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCheckBoxStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
					}));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_35(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Uno.Themes.FromNullToValueConverter>(
						Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Uno.Themes.FromNullToValueConverter(), __p1 =>
						{
							__p1.NotNullValue = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxPlaceholderFocusedThemeBrush", typeof(object), __ParseContext_);
							__p1.NullValue = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("ComboBoxPlaceholderForegroundThemeBrush", typeof(object), __ParseContext_);
							return;
						}));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_47(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Media.SolidColorBrush>(
						Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Media.SolidColorBrush
						{
							Opacity = 0.74d
						}, __p1 =>
						{
							Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "MaterialOnBackgroundColor", isThemeResourceExtension: true, isHotReloadSupported: false, __ParseContext_);
						}));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_50(object __ResourceOwner_1)
			{
				return GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
						Uno.UI.Helpers.Xaml.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Style
				{
					TargetType =  typeof(global::Microsoft.UI.Xaml.Controls.ComboBoxItem)
				}, __p1 => { __p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent) }));
					__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.VerticalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center }));
					__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.HorizontalContentAlignmentProperty, Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch }));
					__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty, Value = new global::Microsoft.UI.Xaml.Thickness(0d) }));
					__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty, Value = 50d }));
					__p1.Setters.Add(GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter() { Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty, Value = GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ49_StyΞ5_Set_ValΞ0_ConTem)) }));
				}));
			}
		}
	}
}
