#pragma warning disable 1591

namespace PririDor.WinUI
{
    #pragma warning disable CS0105 // Disables warning due to implicit global usings for WinUI
    using Microsoft.UI.Text;
    using Microsoft.UI.Xaml;
    using Microsoft.UI.Xaml.Automation;
    using Microsoft.UI.Xaml.Automation.Peers;
    using Microsoft.UI.Xaml.Automation.Provider;
    using Microsoft.UI.Xaml.Controls;
    using Microsoft.UI.Xaml.Controls.Primitives;
    using Microsoft.UI.Xaml.Data;
    using Microsoft.UI.Xaml.Documents;
    using Microsoft.UI.Xaml.Input;
    using Microsoft.UI.Xaml.Markup;
    using Microsoft.UI.Xaml.Media;
    using Microsoft.UI.Xaml.Media.Animation;
    using Microsoft.UI.Xaml.Media.Imaging;
    using Microsoft.UI.Xaml.Navigation;
    using Microsoft.UI.Xaml.Resources;
    using Microsoft.UI.Xaml.Shapes;
    using Microsoft.UI.Xaml.Documents;
    using Microsoft.UI.Xaml.Media.Animation;
    using System.Diagnostics.CodeAnalysis;
    using Uno.UI;
    using Uno.UI.Helpers.Xaml;
    #pragma warning restore CS0105 // Disables warning due to implicit global usings for WinUI

    #pragma warning disable CS0105
    #pragma warning restore CS0105

    public sealed partial class GlobalStaticResources
    {
        #pragma warning restore 108
        internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : Uno.UI.IXamlResourceDictionaryProvider
        {
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_188(object __ResourceOwner_1)
            {
                global::Microsoft.UI.Xaml.Style element_1;
                var
                local_188_style_1
                =
                element_1
                =
                new
                    global::Microsoft.UI.Xaml.Style
                ()
                {
                    TargetType = typeof(Microsoft.UI.Xaml.Controls.TextBlock)
                };
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty
                }.ApplyThemeResourceUpdateValues("CaptionLargeFontFamily", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionLargeFontFamily}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionLargeFontFamily}" */"CaptionLargeFontFamily",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionLargeFontFamily}" */;
                        })));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty
                }.ApplyThemeResourceUpdateValues("CaptionLargeFontWeight", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionLargeFontWeight}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionLargeFontWeight}" */"CaptionLargeFontWeight",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionLargeFontWeight}" */;
                        })));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty
                }.ApplyThemeResourceUpdateValues("CaptionLargeFontSize", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionLargeFontSize}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionLargeFontSize}" */"CaptionLargeFontSize",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionLargeFontSize}" */;
                        })));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty
                }.ApplyThemeResourceUpdateValues("CaptionLargeCharacterSpacing", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionLargeCharacterSpacing}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionLargeCharacterSpacing}" */"CaptionLargeCharacterSpacing",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionLargeCharacterSpacing}" */;
                        })));
                return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(element_1.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Style __s_) =>
                		{
                			__s_.BasedOn = (Microsoft.UI.Xaml.Style)ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            BasedOn="{StaticResource MaterialBaseTextBlockStyle}" */"MaterialBaseTextBlockStyle",
                                typeof(global::Microsoft.UI.Xaml.Style),
                                __ParseContext_
                            ) /* 
                        BasedOn="{StaticResource MaterialBaseTextBlockStyle}" */;
                        }) /* 
                        <Style
                            TargetType="Microsoft.UI.Xaml.Controls:TextBlock"
                            BasedOn="{StaticResource MaterialBaseTextBlockStyle}"
                            >
                            <Setter
                                Property="FontFamily"
                                Value="{ThemeResource CaptionLargeFontFamily}"
                                />
                            <Setter
                                Property="FontWeight"
                                Value="{ThemeResource CaptionLargeFontWeight}"
                                />
                            <Setter
                                Property="FontSize"
                                Value="{ThemeResource CaptionLargeFontSize}"
                                />
                            <Setter
                                Property="CharacterSpacing"
                                Value="{ThemeResource CaptionLargeCharacterSpacing}"
                                />
                        </Style */);
            }
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_189(object __ResourceOwner_1)
            {
                global::Microsoft.UI.Xaml.Style element_1;
                var
                local_189_style_1
                =
                element_1
                =
                new
                    global::Microsoft.UI.Xaml.Style
                ()
                {
                    TargetType = typeof(Microsoft.UI.Xaml.Controls.TextBlock)
                };
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty
                }.ApplyThemeResourceUpdateValues("CaptionMediumFontFamily", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionMediumFontFamily}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionMediumFontFamily}" */"CaptionMediumFontFamily",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionMediumFontFamily}" */;
                        })));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty
                }.ApplyThemeResourceUpdateValues("CaptionMediumFontWeight", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionMediumFontWeight}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionMediumFontWeight}" */"CaptionMediumFontWeight",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionMediumFontWeight}" */;
                        })));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty
                }.ApplyThemeResourceUpdateValues("CaptionMediumFontSize", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionMediumFontSize}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionMediumFontSize}" */"CaptionMediumFontSize",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionMediumFontSize}" */;
                        })));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty
                }.ApplyThemeResourceUpdateValues("CaptionMediumCharacterSpacing", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionMediumCharacterSpacing}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionMediumCharacterSpacing}" */"CaptionMediumCharacterSpacing",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionMediumCharacterSpacing}" */;
                        })));
                return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(element_1.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Style __s_) =>
                		{
                			__s_.BasedOn = (Microsoft.UI.Xaml.Style)ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            BasedOn="{StaticResource MaterialBaseTextBlockStyle}" */"MaterialBaseTextBlockStyle",
                                typeof(global::Microsoft.UI.Xaml.Style),
                                __ParseContext_
                            ) /* 
                        BasedOn="{StaticResource MaterialBaseTextBlockStyle}" */;
                        }) /* 
                        <Style
                            TargetType="Microsoft.UI.Xaml.Controls:TextBlock"
                            BasedOn="{StaticResource MaterialBaseTextBlockStyle}"
                            >
                            <Setter
                                Property="FontFamily"
                                Value="{ThemeResource CaptionMediumFontFamily}"
                                />
                            <Setter
                                Property="FontWeight"
                                Value="{ThemeResource CaptionMediumFontWeight}"
                                />
                            <Setter
                                Property="FontSize"
                                Value="{ThemeResource CaptionMediumFontSize}"
                                />
                            <Setter
                                Property="CharacterSpacing"
                                Value="{ThemeResource CaptionMediumCharacterSpacing}"
                                />
                        </Style */);
            }
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_190(object __ResourceOwner_1)
            {
                global::Microsoft.UI.Xaml.Style element_1;
                var
                local_190_style_1
                =
                element_1
                =
                new
                    global::Microsoft.UI.Xaml.Style
                ()
                {
                    TargetType = typeof(Microsoft.UI.Xaml.Controls.TextBlock)
                };
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontFamilyProperty
                }.ApplyThemeResourceUpdateValues("CaptionSmallFontFamily", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionSmallFontFamily}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionSmallFontFamily}" */"CaptionSmallFontFamily",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionSmallFontFamily}" */;
                        })));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty
                }.ApplyThemeResourceUpdateValues("CaptionSmallFontWeight", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionSmallFontWeight}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionSmallFontWeight}" */"CaptionSmallFontWeight",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionSmallFontWeight}" */;
                        })));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty
                }.ApplyThemeResourceUpdateValues("CaptionSmallFontSize", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionSmallFontSize}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionSmallFontSize}" */"CaptionSmallFontSize",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionSmallFontSize}" */;
                        })));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.TextBlock.CharacterSpacingProperty
                }.ApplyThemeResourceUpdateValues("CaptionSmallCharacterSpacing", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource CaptionSmallCharacterSpacing}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource CaptionSmallCharacterSpacing}" */"CaptionSmallCharacterSpacing",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource CaptionSmallCharacterSpacing}" */;
                        })));
                return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(element_1.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Style __s_) =>
                		{
                			__s_.BasedOn = (Microsoft.UI.Xaml.Style)ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            BasedOn="{StaticResource MaterialBaseTextBlockStyle}" */"MaterialBaseTextBlockStyle",
                                typeof(global::Microsoft.UI.Xaml.Style),
                                __ParseContext_
                            ) /* 
                        BasedOn="{StaticResource MaterialBaseTextBlockStyle}" */;
                        }) /* 
                        <Style
                            TargetType="Microsoft.UI.Xaml.Controls:TextBlock"
                            BasedOn="{StaticResource MaterialBaseTextBlockStyle}"
                            >
                            <Setter
                                Property="FontFamily"
                                Value="{ThemeResource CaptionSmallFontFamily}"
                                />
                            <Setter
                                Property="FontWeight"
                                Value="{ThemeResource CaptionSmallFontWeight}"
                                />
                            <Setter
                                Property="FontSize"
                                Value="{ThemeResource CaptionSmallFontSize}"
                                />
                            <Setter
                                Property="CharacterSpacing"
                                Value="{ThemeResource CaptionSmallCharacterSpacing}"
                                />
                        </Style */);
            }
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_191(object __ResourceOwner_1)
            {
                global::Microsoft.UI.Xaml.Style element_1;
                var
                local_191_style_1
                =
                element_1
                =
                new
                    global::Microsoft.UI.Xaml.Style
                ()
                {
                    TargetType = typeof(Microsoft.UI.Xaml.Controls.TextBlock)
                };
                return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(element_1.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Style __s_) =>
                		{
                			__s_.BasedOn = (Microsoft.UI.Xaml.Style)ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            BasedOn="{StaticResource MaterialBodyMedium}" */"MaterialBodyMedium",
                                typeof(global::Microsoft.UI.Xaml.Style),
                                __ParseContext_
                            ) /* 
                        BasedOn="{StaticResource MaterialBodyMedium}" */;
                        }) /* 
                    <Style
                        TargetType="Microsoft.UI.Xaml.Controls:TextBlock"
                        BasedOn="{StaticResource MaterialBodyMedium}">
                    </Style */);
            }
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_192(object __ResourceOwner_1)
            {
                global::Microsoft.UI.Xaml.Style element_1;
                var
                local_192_style_1
                =
                element_1
                =
                new
                    global::Microsoft.UI.Xaml.Style
                ()
                {
                    TargetType = typeof(Microsoft.UI.Xaml.Controls.Button)
                };
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty
                }.ApplyThemeResourceUpdateValues("TextBoxDeleteButtonForeground", (object)__ParseContext_, true, false) /* 
                Value="{ThemeResource TextBoxDeleteButtonForeground}" */.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(
                                (global::Microsoft.UI.Xaml.Setter __s_) =>
                		{
                			__s_.Value = ResourceResolverSingleton.Instance.ResolveResourceStatic(  /* 
                            Value="{ThemeResource TextBoxDeleteButtonForeground}" */"TextBoxDeleteButtonForeground",
                                typeof(object),
                                __ParseContext_
                            ) /* 
                        Value="{ThemeResource TextBoxDeleteButtonForeground}" */;
                        })));
                global::Microsoft.UI.Xaml.Setter
                local_192_setter_1
                =
                new
                    global::Microsoft.UI.Xaml.Setter
                {
                    Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty
                };
                local_192_setter_1.Value
                =
                __PreserveProperties<global::Microsoft.UI.Xaml.Controls.ControlTemplate>(Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, new Uno.UI.FrameworkTemplateBuilder(Build_ResDicΞ191_StyΞ1_Set_ValΞ0_ConTem)));
                element_1.Setters.Add(__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(local_192_setter_1));
                return __PreserveProperties<global::Microsoft.UI.Xaml.Style>(element_1);
            }
        }
    }
}
