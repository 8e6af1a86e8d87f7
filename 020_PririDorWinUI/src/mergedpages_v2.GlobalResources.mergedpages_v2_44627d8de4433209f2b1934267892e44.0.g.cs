#nullable disable
#pragma warning disable 108 // new keyword hiding
#pragma warning disable 114 // new keyword hiding
namespace PririDor.WinUI
{
    public sealed partial class GlobalStaticResources
    {
    internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
    {
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        private object Get_9(object __ResourceOwner_1)
        {
			var setter = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "TextButtonForeground", __ParseContext_, true, false);
			setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextButtonForeground", typeof(object), __ParseContext_);
			var setter_1 = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "TextButtonBackground", __ParseContext_, true, false);
			setter_1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextButtonBackground", typeof(object), __ParseContext_);
			var setter_2 = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.PaddingProperty}, "TextButtonPadding", __ParseContext_, true, false);
			setter_2.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextButtonPadding", typeof(object), __ParseContext_);
			var setter_3 = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}, "TextButtonBorderBrush", __ParseContext_, true, false);
			setter_3.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TextButtonBorderBrush", typeof(object), __ParseContext_);
			var __m_4 = new global::Microsoft.UI.Xaml.Style
			{
				TargetType=typeof(global::Microsoft.UI.Xaml.Controls.Button),
				Setters=
				{
					setter,setter_1,setter_2,setter_3,
					new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,Value=Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1,Build_ResDicΞ8_StyΞ4_Set_ValΞ0_ConTem),},
				}
			};
			__m_4.BasedOn=(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			return __m_4;
        }
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        private object Get_10(object __ResourceOwner_1)
        {
			var setter = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "IconButtonForeground", __ParseContext_, true, false);
			setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("IconButtonForeground", typeof(object), __ParseContext_);
			var __m_1 = new global::Microsoft.UI.Xaml.Style
			{
				TargetType=typeof(global::Microsoft.UI.Xaml.Controls.Button),
				Setters=
				{
					setter,
					new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,Value=new global::Microsoft.UI.Xaml.Media.SolidColorBrush(global::Microsoft.UI.Colors.Transparent)},
					new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,Value=Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1,Build_ResDicΞ9_StyΞ2_Set_ValΞ0_ConTem),},
				}
			};
			__m_1.BasedOn=(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialBaseButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			return __m_1;
        }
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        private object Get_11(object __ResourceOwner_1)
        {
			var __m_0 = new global::Microsoft.UI.Xaml.Style
			{
				TargetType=typeof(global::Microsoft.UI.Xaml.Controls.Button),
			};
			__m_0.BasedOn=(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFilledButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			return __m_0;
        }
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        private object Get_12(object __ResourceOwner_1)
        {
			var setter = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty}, "CalendarDatePickerForeground", __ParseContext_, true, false);
			setter.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerForeground", typeof(object), __ParseContext_);
			var setter_1 = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty}, "CalendarDatePickerBackground", __ParseContext_, true, false);
			setter_1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerBackground", typeof(object), __ParseContext_);
			var setter_2 = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty}, "CalendarDatePickerBorderBrush", __ParseContext_, true, false);
			setter_2.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerBorderBrush", typeof(object), __ParseContext_);
			var setter_3 = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty}, "CalendarDatePickerBorderThemeThickness", __ParseContext_, true, false);
			setter_3.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerBorderThemeThickness", typeof(object), __ParseContext_);
			var setter_4 = new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.CalendarDatePicker.CalendarViewStyleProperty};
			setter_4.Value=global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCalendarViewStyle", typeof(object), __ParseContext_);
			var setter_5 = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty}, "CalendarDatePickerHeight", __ParseContext_, true, false);
			setter_5.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerHeight", typeof(object), __ParseContext_);
			var setter_6 = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty}, "IsApplicationFocusVisualKindReveal", __ParseContext_, true, false);
			setter_6.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("IsApplicationFocusVisualKindReveal", typeof(object), __ParseContext_);
			var setter_7 = Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.CornerRadiusProperty}, "CalendarDatePickerCornerRadius", __ParseContext_, true, false);
			setter_7.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CalendarDatePickerCornerRadius", typeof(object), __ParseContext_);
			return new global::Microsoft.UI.Xaml.Style
			{
				TargetType=typeof(global::Microsoft.UI.Xaml.Controls.CalendarDatePicker),
				Setters=
				{
					setter,setter_1,setter_2,setter_3,setter_4,
					new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty,Value=global::Microsoft.UI.Xaml.HorizontalAlignment.Left,},
					new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty,Value=global::Microsoft.UI.Xaml.VerticalAlignment.Center,},
					setter_5,setter_6,setter_7,
					new global::Microsoft.UI.Xaml.Setter{Property=global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty,Value=Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1,Build_ResDicΞ11_StyΞ10_Set_ValΞ0_ConTem),},
				}
			};
        }
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        private object Get_13(object __ResourceOwner_1)
        {
			var __m_0 = new global::Microsoft.UI.Xaml.Style
			{
				TargetType=typeof(global::Microsoft.UI.Xaml.Controls.CalendarDatePicker),
			};
			__m_0.BasedOn=(global::Microsoft.UI.Xaml.Style)global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialCalendarDatePickerStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			return __m_0;
        }
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        private object Get_15(object __ResourceOwner_1)
        {
			var __m_0 = new global::Microsoft.UI.Xaml.Media.SolidColorBrush
			{
				Opacity=(global::System.Double)0.87,
			};
			global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__m_0,global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,"OnSurfaceColor",true,false,__ParseContext_);
			return __m_0;
        }
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        private object Get_16(object __ResourceOwner_1)
        {
			var __m_0 = new global::Microsoft.UI.Xaml.Media.SolidColorBrush
			{
				Opacity=(global::System.Double)0.38,
			};
			global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__m_0,global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty,"OnSurfaceColor",true,false,__ParseContext_);
			return __m_0;
        }
    }
    }
}
namespace PririDor.WinUI.GlobalStaticResources__synthetic
{
#nullable disable
#pragma warning disable 114 // new keyword hiding
    internal sealed partial class mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions
    {
        internal delegate void XamlApplyHandler0(global::Microsoft.UI.Xaml.Setter instance);
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        internal static global::Microsoft.UI.Xaml.Setter mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Microsoft.UI.Xaml.Setter instance, global::System.Delegate xamlApplyHandler)
        {
            ((XamlApplyHandler0)xamlApplyHandler)(instance);
            return instance;
        }
    }
    internal sealed partial class mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions
    {
        internal delegate void XamlApplyHandler1(global::Microsoft.UI.Xaml.Style instance);
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        internal static global::Microsoft.UI.Xaml.Style mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Microsoft.UI.Xaml.Style instance, global::System.Delegate xamlApplyHandler)
        {
            ((XamlApplyHandler1)xamlApplyHandler)(instance);
            return instance;
        }
    }
    internal sealed partial class mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions
    {
        internal delegate void XamlApplyHandler2(global::Microsoft.UI.Xaml.Media.SolidColorBrush instance);
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification="Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification="Generated code")]
        internal static global::Microsoft.UI.Xaml.Media.SolidColorBrush mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Microsoft.UI.Xaml.Media.SolidColorBrush instance, global::System.Delegate xamlApplyHandler)
        {
            ((XamlApplyHandler2)xamlApplyHandler)(instance);
            return instance;
        }
    }
}
