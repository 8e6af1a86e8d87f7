using Uno.UI;
using Uno.UI.Xaml;
using Uno.UI.Xaml.Core;
using Uno.UI.DataBinding;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using global::Uno.UI.Helpers.Xaml;
using Microsoft.UI.Xaml.Automation;
using Microsoft.UI.Xaml.Automation.Peers;
using global::Windows.UI.Xaml;

namespace PririDor.WinUI
{
    public sealed partial class GlobalStaticResources
    {
        /// <summary>
        /// Returns the singelton instance of the XAML resource dictionary.
        /// </summary>
        internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
        {
            /// <summary>
            /// Gets the XAML resource and parsed context.
            /// </summary>
            /// <param name="__ResourceOwner_1">
            /// Stores the designated owner of this resource value.
            /// </param>
            /// <returns>
            /// The parsed XAML resource.
            /// </returns>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_127(object __ResourceOwner_1)
            {
                global::Microsoft.UI.Xaml.Style __rd1_s1 = new global::Microsoft.UI.Xaml.Style()
                {
                    TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button)
                };

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty

                    }, "SymbolThemeFontFamily", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SymbolThemeFontFamily", typeof(object), __ParseContext_);
                    })
                    ));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty

                    }, "NavigationViewToggleBorderThickness", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewToggleBorderThickness", typeof(object), __ParseContext_);
                    })
                    ));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty

                    }, "NavigationViewItemBackground", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBackground", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty

                    }, "NavigationViewItemForeground", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemForeground", typeof(object), __ParseContext_);
                    })
                    ));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.ContentControl.ContentProperty
                        ,Value = "\uE11A"
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.MinHeightProperty
                        ,Value = 36D
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty
                        ,Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Center
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty
                        ,Value = new global::Microsoft.UI.Xaml.Thickness(-4D, 0D, -4D, 0D)
                    }));
                return GlobalStaticResources.__PreserveProperties(__rd1_s1);
            }

            /// <summary>
            /// Gets the XAML resource and parsed context.
            /// </summary>
            /// <param name="__ResourceOwner_1">
            /// Stores the designated owner of this resource value.
            /// </param>
            /// <returns>
            /// The parsed XAML resource.
            /// </returns>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_128(object __ResourceOwner_1)
            {
                global::Microsoft.UI.Xaml.Style __rd1_s1 = new global::Microsoft.UI.Xaml.Style()
                {
                    TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button)
                };

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty

                    }, "NavigationViewItemBackground", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBackground", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty

                    }, "TopNavigationViewItemForeground", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TopNavigationViewItemForeground", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty

                    }, "NavigationViewItemBorderBrush", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderBrush", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty

                    }, "NavigationViewItemBorderThickness", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderThickness", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty

                    }, "TopNavigationViewOverflowButtonHeight", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TopNavigationViewOverflowButtonHeight", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty

                    }, "TopNavigationViewOverflowButtonWidth", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TopNavigationViewOverflowButtonWidth", typeof(object), __ParseContext_);
                    })
                    ));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty
                        ,Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty
                        ,Value = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty
                        ,Value = true
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty
                        ,Value = new global::Microsoft.UI.Xaml.Thickness(0D, 0D, 0D, 0D)
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty
                        ,Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1,Build_ResDicΞ127_StyΞ10_Set_ValΞ0_ConTem))
                    }));
                return GlobalStaticResources.__PreserveProperties(__rd1_s1);
            }

            /// <summary>
            /// Gets the XAML resource and parsed context.
            /// </summary>
            /// <param name="__ResourceOwner_1">
            /// Stores the designated owner of this resource value.
            /// </param>
            /// <returns>
            /// The parsed XAML resource.
            /// </returns>
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
            [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
            private object Get_129(object __ResourceOwner_1)
            {
                global::Microsoft.UI.Xaml.Style __rd1_s1 = new global::Microsoft.UI.Xaml.Style()
                {
                    TargetType = typeof(global::Microsoft.UI.Xaml.Controls.Button)
                };

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty

                    }, "NavigationViewItemBackground", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBackground", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty

                    }, "TopNavigationViewItemForeground", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TopNavigationViewItemForeground", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.BorderBrushProperty

                    }, "NavigationViewItemBorderBrush", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderBrush", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.BorderThicknessProperty

                    }, "NavigationViewItemBorderThickness", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("NavigationViewItemBorderThickness", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.HeightProperty

                    }, "TopNavigationViewOverflowButtonHeight", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TopNavigationViewOverflowButtonHeight", typeof(object), __ParseContext_);
                    })
                    ));

                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.WidthProperty

                    }, "TopNavigationViewOverflowButtonWidth", __ParseContext_, allowChange: true), (global::Microsoft.UI.Xaml.Setter __p1) =>
                    {
                        __p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("TopNavigationViewOverflowButtonWidth", typeof(object), __ParseContext_);
                    })
                    ));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.HorizontalAlignmentProperty
                        ,Value = global::Microsoft.UI.Xaml.HorizontalAlignment.Left
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.VerticalAlignmentProperty
                        ,Value = global::Microsoft.UI.Xaml.VerticalAlignment.Top
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.UIElement.UseSystemFocusVisualsProperty
                        ,Value = true
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.FrameworkElement.FocusVisualMarginProperty
                        ,Value = new global::Microsoft.UI.Xaml.Thickness(0D, 0D, 0D, 0D)
                    }));
                __rd1_s1.Setters.Add(GlobalStaticResources.__PreserveProperties(
                    new global::Microsoft.UI.Xaml.Setter()
                    {
                        Property = global::Microsoft.UI.Xaml.Controls.Control.TemplateProperty
                        ,Value = GlobalStaticResources.__PreserveProperties(global::Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1,Build_ResDicΞ128_StyΞ10_Set_ValΞ0_ConTem))
                    }));
                return GlobalStaticResources.__PreserveProperties(__rd1_s1);
            }
        }
    }
}
