/*
 * Builds the home page's visual tree in code: a three-row grid whose top row stacks a tappable
 * logo area, an empty-home call-to-action panel and a play-details panel, each shown or hidden by
 * a bound visibility flag, with schedule text, a config-issue link and the footer below.
 */
using JalneTec.RalriTia.UnoHost;
using CommunityToolkit.Mvvm.ComponentModel;
using JalneTec.RalriTia.Controls;
using JalneTec.RalriTia.Services;
using Serilog;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using Uno.UI.Helpers.Xaml;

#pragma warning disable 108, 114

namespace JalneTec.RalriTia.Views
{
    public sealed partial class HomePage : global::JalneTec.RalriTia.Views.PageBase, global::JalneTec.RalriTia.Services.IFocusableItemsProvider, global::System.ComponentModel.INotifyPropertyChanged, global::Uno.Extensions.Navigation.IForceBindingsUpdate
    {
        /// <summary>
        /// After building the tree, creates HomePage_Bindings and hooks Loading and Unloaded, so
        /// bindings and resources refresh when the page loads.
        /// </summary>
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
        [global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
        private void InitializeComponent()
        {
            global::Microsoft.UI.Xaml.NameScope.SetNameScope(this, __nameScope);
            var __that = this;
            this.IsParsing = true;
            var rootGrid = new global::Microsoft.UI.Xaml.Controls.Grid()
            {
                IsParsing = true,
                RowDefinitions =
                {
                    new global::Microsoft.UI.Xaml.Controls.RowDefinition() { Height = new global::Microsoft.UI.Xaml.GridLength(1, global::Microsoft.UI.Xaml.GridUnitType.Star) },
                    new global::Microsoft.UI.Xaml.Controls.RowDefinition() { Height = new global::Microsoft.UI.Xaml.GridLength(1, global::Microsoft.UI.Xaml.GridUnitType.Auto) },
                    new global::Microsoft.UI.Xaml.Controls.RowDefinition() { Height = new global::Microsoft.UI.Xaml.GridLength(1, global::Microsoft.UI.Xaml.GridUnitType.Auto) }
                },
                Children =
                {
                    new global::Microsoft.UI.Xaml.Controls.Button()
                    {
                        IsParsing = true,
                        Resources =
                        {
                            ["FilledButtonBackgroundPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
                                this,
                                __ResourceOwner_1 => new global::Microsoft.UI.Xaml.Media.SolidColorBrush().HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(SolidColorBrush =>
                                {
                                    __that._component_0 = SolidColorBrush;
                                    global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(SolidColorBrush, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "ApplicationPageBackgroundThemeBrush", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                })
                            ),
                            ["FilledButtonForegroundPointerOver"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
                                this,
                                __ResourceOwner_1 => new global::Microsoft.UI.Xaml.Media.SolidColorBrush() { Color = global::Microsoft.UI.Colors.Black }
                            ),
                            ["FilledButtonBackgroundPressed"] = new global::Uno.UI.Xaml.WeakResourceInitializer(
                                this,
                                __ResourceOwner_1 => new global::Microsoft.UI.Xaml.Media.SolidColorBrush().HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(SolidColorBrush =>
                                {
                                    __that._component_2 = SolidColorBrush;
                                    global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(SolidColorBrush, global::Microsoft.UI.Xaml.Media.SolidColorBrush.ColorProperty, "ApplicationPageBackgroundThemeBrush", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                })
                            ),
                        },
                        Background = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(
                            global::Microsoft.UI.Colors.Transparent
                        ),
                        Foreground = new global::Microsoft.UI.Xaml.Media.SolidColorBrush(
                            global::Microsoft.UI.Colors.Transparent
                        ),
                        CornerRadius = new global::Microsoft.UI.Xaml.CornerRadius(
                            0
                        ),
                        IsTabStop = false,
                        VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Stretch,
                        HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Stretch,
                        Content = new global::Microsoft.UI.Xaml.Controls.StackPanel()
                        {
                            IsParsing = true,
                            Orientation = global::Microsoft.UI.Xaml.Controls.Orientation.Vertical,
                            Children =
                            {
                                new global::Microsoft.UI.Xaml.Controls.Grid()
                                {
                                    IsParsing = true,
                                    HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
                                    VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Top,
                                    Margin = new global::Microsoft.UI.Xaml.Thickness(0, 16, 0, 0),
                                    Width = 800,
                                    Height = 300,
                                    Children =
                                    {
                                        new global::Microsoft.UI.Xaml.Controls.Image()
                                        {
                                            IsParsing = true
                                        }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(Image =>
                                        {
                                            __that._component_3 = Image;
                                            // Processing Image
                                            global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                                Image,
                                                global::Microsoft.UI.Xaml.Controls.Image.SourceProperty,
                                                new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime }.BindingApply(__that, (___b, ___t) =>
                                                    global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                                    {
                                                        var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                                        if (ctx == null)
                                                        {
                                                            return (false, null);
                                                        }
                                                        if (!TryGetInstance_xBind_1(ctx, out var nctx))
                                                        {
                                                            return (false, null);
                                                        }
                                                        return (true, nctx);
                                                    }, null, null))
                                            );
                                            global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                                Image,
                                                global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                                                new global::Microsoft.UI.Xaml.Data.Binding
                                                {
                                                    Path = "StaticLogoVisible",
                                                    Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay,
                                                    FallbackValue = "Visible",
                                                    TargetNullValue = "Visible",
                                                }
                                            );
                                            global::Uno.UI.FrameworkElementHelper.SetBaseUri(Image, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                            Image.CreationComplete();
                                        }),
                                        new global::JalneTec.RalriTia.Controls.AnimatedLogo()
                                        {
                                            IsParsing = true,
                                            Name = "HomeLogoAnimation",
                                            IsHitTestVisible = false
                                        }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(AnimatedLogo =>
                                        {
                                            __nameScope.RegisterName("HomeLogoAnimation", AnimatedLogo);
                                            __that.HomeLogoAnimation = AnimatedLogo;
                                            // Processing AnimatedLogo
                                            global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                                AnimatedLogo,
                                                global::JalneTec.RalriTia.Controls.AnimatedLogo.SourceProperty,
                                                new global::Microsoft.UI.Xaml.Data.Binding { Path = "AnimatedLogoPath", Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay, }
                                            );
                                            global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                                AnimatedLogo,
                                                global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                                                new global::Microsoft.UI.Xaml.Data.Binding
                                                {
                                                    Path = "AnimatedLogoVisible",
                                                    Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay,
                                                    FallbackValue = "Collapsed",
                                                    TargetNullValue = "Collapsed",
                                                }
                                            );
                                            global::Uno.UI.FrameworkElementHelper.SetBaseUri(AnimatedLogo, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                            AnimatedLogo.CreationComplete();
                                        })
                                    }
                                }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(Grid =>
                                {
                                    global::Uno.UI.FrameworkElementHelper.SetBaseUri(Grid, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                    Grid.CreationComplete();
                                }),
                                new global::Microsoft.UI.Xaml.Controls.TextBlock()
                                {
                                    IsParsing = true,
                                    HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
                                    VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
                                    FontSize = 24
                                }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(TextBlock =>
                                {
                                    __that._component_4 = TextBlock;
                                    // Processing TextBlock
                                    global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(TextBlock, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnBackgroundColor", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                    global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                        TextBlock,
                                        global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty,
                                        new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime }.BindingApply(__that, (___b, ___t) =>
                                            global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                            {
                                                var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                                if (ctx == null)
                                                {
                                                    return (false, null);
                                                }
                                                if (!TryGetInstance_xBind_2(ctx, out var nctx))
                                                {
                                                    return (false, null);
                                                }
                                                return (true, nctx);
                                            }, null, null))
                                    );
                                    global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                        TextBlock,
                                        global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                                        new global::Microsoft.UI.Xaml.Data.Binding
                                        {
                                            FallbackValue = "Collapsed",
                                            TargetNullValue = "Collapsed",
                                            Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime,
                                        }.BindingApply(__that, (___b, ___t) =>
                                            global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                            {
                                                var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                                if (ctx == null)
                                                {
                                                    return (false, null);
                                                }
                                                if (!TryGetInstance_xBind_3(ctx, out var nctx))
                                                {
                                                    return (false, null);
                                                }
                                                return (true, nctx);
                                            }, null, null))
                                    );
                                    global::Uno.UI.FrameworkElementHelper.SetBaseUri(TextBlock, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                    TextBlock.CreationComplete();
                                }),
                                new global::Microsoft.UI.Xaml.Controls.TextBlock()
                                {
                                    IsParsing = true,
                                    HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
                                    VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
                                    FontSize = 16
                                }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(TextBlock =>
                                {
                                    __that._component_5 = TextBlock;
                                    // Processing TextBlock
                                    global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(TextBlock, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnBackgroundColor", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                    global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                        TextBlock,
                                        global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty,
                                        new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime }.BindingApply(__that, (___b, ___t) =>
                                            global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                            {
                                                var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                                if (ctx == null)
                                                {
                                                    return (false, null);
                                                }
                                                if (!TryGetInstance_xBind_4(ctx, out var nctx))
                                                {
                                                    return (false, null);
                                                }
                                                return (true, nctx);
                                            }, null, null))
                                    );
                                    global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                        TextBlock,
                                        global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                                        new global::Microsoft.UI.Xaml.Data.Binding
                                        {
                                            FallbackValue = "Collapsed",
                                            TargetNullValue = "Collapsed",
                                            Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime,
                                        }.BindingApply(__that, (___b, ___t) =>
                                            global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                            {
                                                var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                                if (ctx == null)
                                                {
                                                    return (false, null);
                                                }
                                                if (!TryGetInstance_xBind_5(ctx, out var nctx))
                                                {
                                                    return (false, null);
                                                }
                                                return (true, nctx);
                                            }, null, null))
                                    );
                                    global::Uno.UI.FrameworkElementHelper.SetBaseUri(TextBlock, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                    TextBlock.CreationComplete();
                                })
                            }
                        }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(StackPanel =>
                        {
                            global::Uno.UI.FrameworkElementHelper.SetBaseUri(StackPanel, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                            StackPanel.CreationComplete();
                        })
                    }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(Button =>
                    {
                        __that._component_1 = Button;
                        var ____TemplateCloser = new global::JalneTec.RalriTia.Views.HomePage.__HomePage_ebc2483dec075805faca428c69b706a2.__PagBasΞ0_GriΞ0_But_Tap_Tapped_Handler(((global::Uno.UI.DataBinding.IWeakReferenceProvider)this).WeakReference);
                        Button.Tapped += ____TemplateCloser.Invoke;
                        // Processing Button
                        global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                            Button,
                            global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                            new global::Microsoft.UI.Xaml.Data.Binding
                            {
                                Path = "LogoVisible",
                                Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay,
                                FallbackValue = "Visible",
                                TargetNullValue = "Visible",
                            }
                        );
                        global::Uno.UI.FrameworkElementHelper.SetBaseUri(Button, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                        Button.CreationComplete();
                    }),
                    new global::Microsoft.UI.Xaml.Controls.StackPanel()
                    {
                        IsParsing = true,
                        Orientation = global::Microsoft.UI.Xaml.Controls.Orientation.Vertical,
                        VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
                        HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
                        MaxWidth = 560,
                        Spacing = 12,
                        Padding = new global::Microsoft.UI.Xaml.Thickness(24, 0, 24, 0),
                        Children =
                        {
                            new global::Microsoft.UI.Xaml.Controls.Image()
                            {
                                IsParsing = true,
                                HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
                                Width = 800,
                                Height = 105
                            }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(Image =>
                            {
                                __that._component_6 = Image;
                                // Processing Image
                                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                    Image,
                                    global::Microsoft.UI.Xaml.Controls.Image.SourceProperty,
                                    new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime }.BindingApply(__that, (___b, ___t) =>
                                        global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                        {
                                            var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                            if (ctx == null)
                                            {
                                                return (false, null);
                                            }
                                            if (!TryGetInstance_xBind_6(ctx, out var nctx))
                                            {
                                                return (false, null);
                                            }
                                            return (true, nctx);
                                        }, null, null))
                                );
                                global::Uno.UI.FrameworkElementHelper.SetBaseUri(Image, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                Image.CreationComplete();
                            }),
                            new global::Microsoft.UI.Xaml.Controls.TextBlock()
                            {
                                IsParsing = true,
                                HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
                                FontSize = 22
                            }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(TextBlock =>
                            {
                                __that._component_7 = TextBlock;
                                // Processing TextBlock
                                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(TextBlock, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnBackgroundColor", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                    TextBlock,
                                    global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty,
                                    new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime }.BindingApply(__that, (___b, ___t) =>
                                        global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                        {
                                            var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                            if (ctx == null)
                                            {
                                                return (false, null);
                                            }
                                            if (!TryGetInstance_xBind_7(ctx, out var nctx))
                                            {
                                                return (false, null);
                                            }
                                            return (true, nctx);
                                        }, null, null))
                                );
                                global::Uno.UI.FrameworkElementHelper.SetBaseUri(TextBlock, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                TextBlock.CreationComplete();
                            }),
                            new global::Microsoft.UI.Xaml.Controls.TextBlock()
                            {
                                IsParsing = true,
                                Text = "This window is the operator display. Set up cues, fixtures, and the rest of your show in the Web UI.",
                                TextWrapping = global::Microsoft.UI.Xaml.TextWrapping.Wrap,
                                TextAlignment = global::Microsoft.UI.Xaml.TextAlignment.Center,
                                FontSize = 16
                            }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(TextBlock =>
                            {
                                __that._component_8 = TextBlock;
                                // Processing TextBlock
                                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(TextBlock, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnBackgroundColor", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                global::Uno.UI.FrameworkElementHelper.SetBaseUri(TextBlock, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                TextBlock.CreationComplete();
                            }),
                            new global::JalneTec.RalriTia.Controls.LinkButton()
                            {
                                IsParsing = true,
                                Name = "OpenWebUiButton",
                                Content = "Open Web UI",
                                FontSize = 20,
                                Padding = new global::Microsoft.UI.Xaml.Thickness(8, 4, 8, 4),
                                HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center
                            }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(LinkButton =>
                            {
                                __that._component_9 = LinkButton;
                                __nameScope.RegisterName("OpenWebUiButton", LinkButton);
                                __that.OpenWebUiButton = LinkButton;
                                // Processing LinkButton
                                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                    LinkButton,
                                    global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty,
                                    new global::Microsoft.UI.Xaml.Data.Binding { Path = "OpenWebUiCommand", }
                                );
                                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(LinkButton, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "JalneTecLinkButtonStyle", false, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                global::Uno.UI.FrameworkElementHelper.SetBaseUri(LinkButton, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                LinkButton.CreationComplete();
                            }),
                            new global::JalneTec.RalriTia.Controls.LinkButton()
                            {
                                IsParsing = true,
                                Name = "GettingStartedButton",
                                Content = "Getting started",
                                FontSize = 16,
                                Padding = new global::Microsoft.UI.Xaml.Thickness(8, 4, 8, 4),
                                HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center
                            }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(LinkButton =>
                            {
                                __that._component_10 = LinkButton;
                                __nameScope.RegisterName("GettingStartedButton", LinkButton);
                                __that.GettingStartedButton = LinkButton;
                                // Processing LinkButton
                                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                    LinkButton,
                                    global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty,
                                    new global::Microsoft.UI.Xaml.Data.Binding { Path = "GettingStartedCommand", }
                                );
                                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                    LinkButton,
                                    global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                                    new global::Microsoft.UI.Xaml.Data.Binding
                                    {
                                        Path = "GettingStartedVisible",
                                        Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay,
                                        FallbackValue = "Collapsed",
                                        TargetNullValue = "Collapsed",
                                    }
                                );
                                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(LinkButton, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "JalneTecLinkButtonStyle", false, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                global::Uno.UI.FrameworkElementHelper.SetBaseUri(LinkButton, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                LinkButton.CreationComplete();
                            })
                        }
                    }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(StackPanel =>
                    {
                        global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                            StackPanel,
                            global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                            new global::Microsoft.UI.Xaml.Data.Binding
                            {
                                Path = "EmptyHomeCtaVisible",
                                Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay,
                                FallbackValue = "Collapsed",
                                TargetNullValue = "Collapsed",
                            }
                        );
                        global::Uno.UI.FrameworkElementHelper.SetBaseUri(StackPanel, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                        StackPanel.CreationComplete();
                    }),
                    new global::Microsoft.UI.Xaml.Controls.StackPanel()
                    {
                        IsParsing = true,
                        Orientation = global::Microsoft.UI.Xaml.Controls.Orientation.Vertical,
                        Children =
                        {
                            new global::Microsoft.UI.Xaml.Controls.Image()
                            {
                                IsParsing = true,
                                HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
                                VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Top,
                                Margin = new global::Microsoft.UI.Xaml.Thickness(0, 12, 0, 0),
                                Width = 800,
                                Height = 105
                            }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(Image =>
                            {
                                __that._component_11 = Image;
                                // Processing Image
                                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                    Image,
                                    global::Microsoft.UI.Xaml.Controls.Image.SourceProperty,
                                    new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime }.BindingApply(__that, (___b, ___t) =>
                                        global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                        {
                                            var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                            if (ctx == null)
                                            {
                                                return (false, null);
                                            }
                                            if (!TryGetInstance_xBind_8(ctx, out var nctx))
                                            {
                                                return (false, null);
                                            }
                                            return (true, nctx);
                                        }, null, null))
                                );
                                global::Uno.UI.FrameworkElementHelper.SetBaseUri(Image, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                Image.CreationComplete();
                            }),
                            new global::Microsoft.UI.Xaml.Controls.TextBlock()
                            {
                                IsParsing = true,
                                HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
                                VerticalAlignment = global::Microsoft.UI.Xaml.VerticalAlignment.Center,
                                FontSize = 13
                            }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(TextBlock =>
                            {
                                __that._component_12 = TextBlock;
                                // Processing TextBlock
                                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(TextBlock, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnBackgroundColor", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                    TextBlock,
                                    global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty,
                                    new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime }.BindingApply(__that, (___b, ___t) =>
                                        global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                        {
                                            var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                            if (ctx == null)
                                            {
                                                return (false, null);
                                            }
                                            if (!TryGetInstance_xBind_9(ctx, out var nctx))
                                            {
                                                return (false, null);
                                            }
                                            return (true, nctx);
                                        }, null, null))
                                );
                                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                    TextBlock,
                                    global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                                    new global::Microsoft.UI.Xaml.Data.Binding
                                    {
                                        FallbackValue = "Collapsed",
                                        TargetNullValue = "Collapsed",
                                        Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime,
                                    }.BindingApply(__that, (___b, ___t) =>
                                        global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                        {
                                            var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                            if (ctx == null)
                                            {
                                                return (false, null);
                                            }
                                            if (!TryGetInstance_xBind_10(ctx, out var nctx))
                                            {
                                                return (false, null);
                                            }
                                            return (true, nctx);
                                        }, null, null))
                                );
                                global::Uno.UI.FrameworkElementHelper.SetBaseUri(TextBlock, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                TextBlock.CreationComplete();
                            }),
                            new global::Uno.Toolkit.UI.Card()
                            {
                                IsParsing = true,
                                HeaderContent = "Player Details",
                                MaxWidth = 540,
                                HeaderContentTemplate = global::Uno.UI.Helpers.MarkupHelper.CreateDataTemplate(this, new global::Uno.UI.FrameworkTemplateBuilder(Build_PagBasΞ0_GriΞ2_StaPanΞ2_Car_HeaConTemΞ0_DatTem)),
                                SubHeaderContentTemplate = global::Uno.UI.Helpers.MarkupHelper.CreateDataTemplate(this, new global::Uno.UI.FrameworkTemplateBuilder(Build_PagBasΞ0_GriΞ2_StaPanΞ2_Car_SubHeaConTemΞ0_DatTem))
                            }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(Card =>
                            {
                                __that._component_13 = Card;
                                // Processing Card
                                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                                    Card,
                                    global::Uno.Toolkit.UI.Card.SubHeaderContentProperty,
                                    new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime }.BindingApply(__that, (___b, ___t) =>
                                        global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                        {
                                            var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                            if (ctx == null)
                                            {
                                                return (false, null);
                                            }
                                            if (!TryGetInstance_xBind_11(ctx, out var nctx))
                                            {
                                                return (false, null);
                                            }
                                            return (true, nctx);
                                        }, null, null))
                                );
                                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(Card, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "JalneTecOutlinedCardStyle", false, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                                var ____TemplateCloser = new global::JalneTec.RalriTia.Views.HomePage.__HomePage_ebc2483dec075805faca428c69b706a2.__PagBasΞ0_GriΞ2_StaPanΞ2_Car_Tap_Tapped_Handler(((global::Uno.UI.DataBinding.IWeakReferenceProvider)this).WeakReference);
                                Card.Tapped += ____TemplateCloser.Invoke;
                                global::Uno.UI.FrameworkElementHelper.SetBaseUri(Card, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                                Card.CreationComplete();
                            })
                        }
                    }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(StackPanel =>
                    {
                        global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                            StackPanel,
                            global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                            new global::Microsoft.UI.Xaml.Data.Binding
                            {
                                Path = "PlayDetailsVisible",
                                Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay,
                                FallbackValue = "Collapsed",
                                TargetNullValue = "Collapsed",
                            }
                        );
                        global::Uno.UI.FrameworkElementHelper.SetBaseUri(StackPanel, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                        StackPanel.CreationComplete();
                    }),
                    new global::Microsoft.UI.Xaml.Controls.TextBlock()
                    {
                        IsParsing = true,
                        HorizontalTextAlignment = global::Microsoft.UI.Xaml.TextAlignment.Center,
                        Margin = new global::Microsoft.UI.Xaml.Thickness(0, 0, 0, 8),
                        FontSize = 20
                    }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(TextBlock =>
                    {
                        __that._component_14 = TextBlock;
                        global::Microsoft.UI.Xaml.Controls.Grid.SetRow(TextBlock, 1);
                        // Processing TextBlock
                        global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                            TextBlock,
                            global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty,
                            new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay }.BindingApply(__that, (___b, ___t) =>
                                global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                {
                                    var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                    if (ctx == null)
                                    {
                                        return (false, null);
                                    }
                                    if (!TryGetInstance_xBind_12(ctx, out var nctx))
                                    {
                                        return (false, null);
                                    }
                                    return (true, nctx);
                                }, null, new[] { "ViewModel.ScheduleInfo" }))
                        );
                        global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                            TextBlock,
                            global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                            new global::Microsoft.UI.Xaml.Data.Binding
                            {
                                Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay,
                                FallbackValue = "Collapsed",
                                TargetNullValue = "Collapsed",
                            }.BindingApply(__that, (___b, ___t) =>
                                global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                {
                                    var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                    if (ctx == null)
                                    {
                                        return (false, null);
                                    }
                                    if (!TryGetInstance_xBind_13(ctx, out var nctx))
                                    {
                                        return (false, null);
                                    }
                                    return (true, nctx);
                                }, null, new[] { "ViewModel.ScheduleInfoVisible" }))
                        );
                        global::Uno.UI.FrameworkElementHelper.SetBaseUri(TextBlock, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                        TextBlock.CreationComplete();
                    }),
                    new global::JalneTec.RalriTia.Controls.LinkButton()
                    {
                        IsParsing = true,
                        Name = "ConfigIssueButton",
                        Margin = new global::Microsoft.UI.Xaml.Thickness(0, 0, 0, 8),
                        Padding = new global::Microsoft.UI.Xaml.Thickness(16, 0, 16, 0),
                        HorizontalAlignment = global::Microsoft.UI.Xaml.HorizontalAlignment.Center,
                        UseSystemFocusVisuals = false,
                        FontSize = 14
                    }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(LinkButton =>
                    {
                        __that._component_15 = LinkButton;
                        __nameScope.RegisterName("ConfigIssueButton", LinkButton);
                        __that.ConfigIssueButton = LinkButton;
                        global::Microsoft.UI.Xaml.Controls.Grid.SetRow(LinkButton, 1);
                        // Processing LinkButton
                        global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                            LinkButton,
                            global::Microsoft.UI.Xaml.Controls.Primitives.ButtonBase.CommandProperty,
                            new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneTime }.BindingApply(__that, (___b, ___t) =>
                                global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                {
                                    var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                    if (ctx == null)
                                    {
                                        return (false, null);
                                    }
                                    if (!TryGetInstance_xBind_14(ctx, out var nctx))
                                    {
                                        return (false, null);
                                    }
                                    return (true, nctx);
                                }, null, null))
                        );
                        global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                            LinkButton,
                            global::Microsoft.UI.Xaml.Controls.ContentControl.ContentProperty,
                            new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay }.BindingApply(__that, (___b, ___t) =>
                                global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                {
                                    var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                    if (ctx == null)
                                    {
                                        return (false, null);
                                    }
                                    if (!TryGetInstance_xBind_15(ctx, out var nctx))
                                    {
                                        return (false, null);
                                    }
                                    return (true, nctx);
                                }, null, new[] { "ViewModel.ConfigIssueLinkText" }))
                        );
                        global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                            LinkButton,
                            global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
                            new global::Microsoft.UI.Xaml.Data.Binding { Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay }.BindingApply(__that, (___b, ___t) =>
                                global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                {
                                    var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                    if (ctx == null)
                                    {
                                        return (false, null);
                                    }
                                    if (!TryGetInstance_xBind_16(ctx, out var nctx))
                                    {
                                        return (false, null);
                                    }
                                    return (true, nctx);
                                }, null, new[] { "ViewModel.ConfigIssueLinkBrush" }))
                        );
                        global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(LinkButton, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "JalneTecLinkButtonStyle", false, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                        global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(
                            LinkButton,
                            global::Microsoft.UI.Xaml.UIElement.VisibilityProperty,
                            new global::Microsoft.UI.Xaml.Data.Binding
                            {
                                Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay,
                                FallbackValue = "Collapsed",
                                TargetNullValue = "Collapsed",
                            }.BindingApply(__that, (___b, ___t) =>
                                global::Uno.UI.Xaml.BindingHelper.SetBindingXBindProvider(___b, ___t, ___ctx =>
                                {
                                    var ctx = ___ctx as global::JalneTec.RalriTia.Views.HomePage;
                                    if (ctx == null)
                                    {
                                        return (false, null);
                                    }
                                    if (!TryGetInstance_xBind_17(ctx, out var nctx))
                                    {
                                        return (false, null);
                                    }
                                    return (true, nctx);
                                }, null, new[] { "ViewModel.ConfigIssueLinkVisible" }))
                        );
                        global::Uno.UI.FrameworkElementHelper.SetBaseUri(LinkButton, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                        LinkButton.CreationComplete();
                    }),
                    new FooterControl()
                    {
                        IsParsing = true,
                        Name = "Footer",
                        AdminVisibility = global::Microsoft.UI.Xaml.Visibility.Visible,
                        BackButtonIcon = new AppIcon()
                        {
                            IsParsing = true,
                            Icon = "menu",
                            Size = 30
                        }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(AppIcon =>
                        {
                            __that._component_16 = AppIcon;
                            // Processing AppIcon
                            global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(AppIcon, global::Microsoft.UI.Xaml.Controls.Control.ForegroundProperty, "ChromeForegroundBrush", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                            global::Uno.UI.FrameworkElementHelper.SetBaseUri(AppIcon, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                            AppIcon.CreationComplete();
                        })
                    }.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(FooterControl =>
                    {
                        __nameScope.RegisterName("Footer", FooterControl);
                        __that.Footer = FooterControl;
                        global::Microsoft.UI.Xaml.Controls.Grid.SetRow(FooterControl, 2);
                        global::Uno.UI.FrameworkElementHelper.SetBaseUri(FooterControl, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                        FooterControl.CreationComplete();
                    })
                }
            };
            this.Content = rootGrid.HomePage_ebc2483dec075805faca428c69b706a2_XamlApply(Grid =>
            {
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(Grid, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
                Grid.CreationComplete();
            });
            this.NavigationCacheMode = global::Microsoft.UI.Xaml.Navigation.NavigationCacheMode.Required;
            __that._component_17 = this;
            // Processing PageBase
            global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(this, global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, "ApplicationPageBackgroundThemeBrush", true, false, global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
            global::Uno.UI.FrameworkElementHelper.SetBaseUri(this, __baseUri_HomePage_ebc2483dec075805faca428c69b706a2);
            this.CreationComplete();
            Bindings = new HomePage_Bindings(this);
            this.Loading += __UpdateBindingsAndResources;
            this.Unloaded += __StopTracking;
        }
    }
}

#pragma warning restore 108, 114
