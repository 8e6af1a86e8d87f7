#pragma warning disable 436

using Uno;

#pragma warning disable CS0105 // Disable "The using directive for '___' appeared previously in this namespace" when using both implicit and explicit usings.
#pragma warning restore CS0105

#pragma warning disable 8019
#pragma warning disable 168, 219
#pragma warning disable 1591 // No doc comment warnings
#pragma warning disable 1998
#pragma warning disable 618 // Some things may be obsolete if IS_UNO is false

namespace PririDor.WinUI
{
	#pragma warning disable 1591
	#pragma warning disable 1998
	#pragma warning disable 8019
	#pragma warning disable 8305 // Using obsolete APIs from WinUI namespaces.

	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_12(object __ResourceOwner_1)
			{
				return __PreserveProperties(new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
					Setters = 
					{
						__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.ForegroundProperty
						}, (__p1) =>
						{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialPrimaryBrush", typeof(object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.BackgroundProperty,
							Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Transparent)
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.BorderThicknessProperty,
							Value = new global::Microsoft.UI.Xaml.Thickness(0)
						}),
						__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.PaddingProperty
						}, "MaterialButtonPadding", __ParseContext_, true, false), (__p1) =>
						{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialButtonPadding", typeof(object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.MinHeightProperty,
							Value = 40d
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.FontWeightProperty,
							Value = Microsoft.UI.Text.FontWeights.Medium
						}),
						__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.FontFamilyProperty
						}, (__p1) =>
						{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMediumFontFamily", typeof(object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.CharacterSpacingProperty,
							Value = (int)89.286
						}),
						__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.FontSizeProperty
						}, "MaterialButtonFontSize", __ParseContext_, true, false), (__p1) =>
						{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialButtonFontSize", typeof(object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
							Value = true
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Uno.Themes.ControlExtensions.IconProperty,
							Value = default(global::Microsoft.UI.Xaml.Controls.IconElement)
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
							Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ11_StyΞ11_Set_ValΞ0_ConTem))
						})
					}
				});
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_13(object __ResourceOwner_1)
			{
				return __PreserveProperties(new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
					Setters = 
					{
						__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.ForegroundProperty
						}, (__p1) =>
						{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialSecondaryBrush", typeof(object), __ParseContext_);
						}))
					}
				}.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply((__p1) =>
				{
					__p1.BasedOn = (global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialTextButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
				}));
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_14(object __ResourceOwner_1)
			{
				return __PreserveProperties(new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
					Setters = 
					{
						__PreserveProperties(mergedpages_v1_c15678b9f7eb6ae0d4e176be633434faXamlApplyExtensions.mergedpages_v1_c15678b9f7eb6ae0d4e176be633434fa_XamlApply(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.ForegroundProperty
						}, (__p1) =>
						{
							__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialOnSurfaceBrush", typeof(object), __ParseContext_);
						})),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.BackgroundProperty,
							Value = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Transparent)
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.BorderThicknessProperty,
							Value = new global::Microsoft.UI.Xaml.Thickness(0)
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.MinHeightProperty,
							Value = 40d
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.MinWidthProperty,
							Value = 40d
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty,
							Value = true
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.HorizontalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.VerticalContentAlignmentProperty,
							Value = global::Microsoft.UI.Xaml.VerticalAlignment.Center
						}),
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
							Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ13_StyΞ8_Set_ValΞ0_ConTem))
						})
					}
				});
			}

			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			private object Get_15(object __ResourceOwner_1)
			{
				return __PreserveProperties(new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button),
					Setters = 
					{
						__PreserveProperties(new global::Microsoft.UI.Xaml.Setter()
						{
							Property = global::Microsoft.UI.Xaml.Controls.Button.TemplateProperty,
							Value = __PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ14_StyΞ0_Set_ValΞ0_ConTem))
						})
					}
				});
			}
		}
	}

	#pragma warning restore 1591
	#pragma warning restore 1998
	#pragma warning restore 8019
}
