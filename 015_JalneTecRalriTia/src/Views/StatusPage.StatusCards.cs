/*
 * Configures the card elements of a status view one element at a time. Each Setup method receives
 * an element that already exists, stores it in a field reached through __that, configures it, and
 * ends with CreationComplete. Value text blocks get a one-way Text binding to a named data-context
 * property and StatusValueStyle. Label text blocks get only StatusLabelStyle, and card borders get
 * StatusCardStyle plus a grid position. Every element gets the same base URI value, one element is
 * also registered by name, and the nested interface lists the operations a bindings object for the
 * page exposes.
 */
#pragma warning disable 114 // new protected member hides inherited member (base class property is virtual)
namespace JalneTec.RalriTia.Views
{
    public sealed partial class StatusPage :
        global::JalneTec.RalriTia.Views.PageBase,
        global::Uno.Extensions.Navigation.IForceBindingsUpdate
    {
        private sealed partial class hx
        {
            /// <summary>
            /// A value text block. Its Text follows SystemUptime one way: changes on the source
            /// reach the block, and nothing flows back. Style and Text are separate properties, and
            /// a local binding takes precedence over style setters, so applying the style after the
            /// binding does not displace the bound text.
            /// </summary>
            internal void Setup_component_23(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                // The field is assigned before any other step, so the reference is already stored
                // if a later step throws.
                __that._component_23 = component;
                // The path is a plain string resolved at run time against the element's
                // DataContext, so a misspelt property name is not caught at build time.
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(component, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding { Path = new global::Microsoft.UI.Xaml.PropertyPath("SystemUptime"), Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay });
                // With isThemeResourceExtension set to false, the key is looked up once as a
                // static resource and does not follow later theme changes.
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                // CreationComplete comes last so the element is marked finished only after its
                // field, binding, style and base URI are in place. Any new setup step belongs
                // above this call.
                component.CreationComplete();
            }

            /// <summary>
            /// A label block with no Text binding set here, only the label style. It sits between
            /// value blocks that each carry a binding.
            /// </summary>
            internal void Setup_component_24(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_24 = component;
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusLabelStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A value block for AppUptime, set up the same way as the SystemUptime block: one-way
            /// binding first, then the value style.
            /// </summary>
            internal void Setup_component_25(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_25 = component;
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(component, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding { Path = new global::Microsoft.UI.Xaml.PropertyPath("AppUptime"), Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay });
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A label block that receives only StatusLabelStyle. Whatever text it shows is not set
            /// in this method.
            /// </summary>
            internal void Setup_component_26(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_26 = component;
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusLabelStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A value block bound one way to CloudStatus. If the source property is renamed, this
            /// path string must change with it.
            /// </summary>
            internal void Setup_component_27(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_27 = component;
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(component, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding { Path = new global::Microsoft.UI.Xaml.PropertyPath("CloudStatus"), Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay });
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A label block that pairs with the value block after it and, like the other labels,
            /// gets only the label style.
            /// </summary>
            internal void Setup_component_28(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_28 = component;
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusLabelStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// The last bound value in this run of label and value blocks. It takes the same value
            /// style as the others, so restyling StatusValueStyle changes all of them together.
            /// </summary>
            internal void Setup_component_29(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_29 = component;
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(component, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding { Path = new global::Microsoft.UI.Xaml.PropertyPath("BalenaVpnStatus"), Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay });
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A card border. Grid.SetRow with 1 places it in the second row, because rows count
            /// from zero. The attached value only has an effect when the border's parent is a Grid,
            /// and the card style is applied after the position.
            /// </summary>
            internal void Setup_component_30(global::Microsoft.UI.Xaml.Controls.Border component)
            {
                __that._component_30 = component;
                global::Microsoft.UI.Xaml.Controls.Grid.SetRow(component, 1);
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusCardStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A title text block for a card. It uses StatusCardTitleStyle, which differs from the
            /// label and value styles, and it has no binding.
            /// </summary>
            internal void Setup_component_31(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_31 = component;
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusCardTitleStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A value block bound one way to LicenseText. It uses the same value style as the
            /// uptime and status values.
            /// </summary>
            internal void Setup_component_32(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_32 = component;
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(component, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding { Path = new global::Microsoft.UI.Xaml.PropertyPath("LicenseText"), Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay });
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A label block that gets only StatusLabelStyle, the same treatment as the other
            /// labels.
            /// </summary>
            internal void Setup_component_33(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_33 = component;
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusLabelStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A value block bound one way to AccountText. As with every binding here, the source
            /// is whatever DataContext the block inherits.
            /// </summary>
            internal void Setup_component_34(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_34 = component;
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(component, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding { Path = new global::Microsoft.UI.Xaml.PropertyPath("AccountText"), Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay });
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// The last label block. It is configured the same way as the earlier labels.
            /// </summary>
            internal void Setup_component_35(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_35 = component;
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusLabelStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A second card border. It sets a column instead of a row: index 2 is the third
            /// column, and its row stays at the default of 0. The card style is shared with the
            /// first border.
            /// </summary>
            internal void Setup_component_36(global::Microsoft.UI.Xaml.Controls.Border component)
            {
                __that._component_36 = component;
                global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(component, 2);
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusCardStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// A footer text block with no named style. Its Foreground comes from
            /// OnSurfaceVariantBrush, looked up as a theme resource (isThemeResourceExtension
            /// true), so the colour can follow the active theme, unlike the static style lookups
            /// above.
            /// </summary>
            internal void Setup_component_37(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_37 = component;
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(component, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding { Path = new global::Microsoft.UI.Xaml.PropertyPath("FooterText"), Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay });
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnSurfaceVariantBrush", isThemeResourceExtension: true, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// Set up the same way as the footer block: bound to ProductName, with the same
            /// theme-resolved foreground brush, so the two lines change colour together.
            /// </summary>
            internal void Setup_component_38(global::Microsoft.UI.Xaml.Controls.TextBlock component)
            {
                __that._component_38 = component;
                global::Microsoft.UI.Xaml.Data.BindingOperations.SetBinding(component, global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty, new global::Microsoft.UI.Xaml.Data.Binding { Path = new global::Microsoft.UI.Xaml.PropertyPath("ProductName"), Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay });
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnSurfaceVariantBrush", isThemeResourceExtension: true, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// The only element here that is registered by name. It is added to the name scope as
            /// "ContentViewbox" so lookups by that name find it, and it is stored in a named field
            /// rather than a numbered one. No style or binding is applied to it.
            /// </summary>
            internal void SetupContentViewbox(global::Microsoft.UI.Xaml.Controls.Viewbox component)
            {
                evx.__nameScope.RegisterName("ContentViewbox", component);
                __that.ContentViewbox = component;
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }

            /// <summary>
            /// Applies the page background to a PageBase element. Background is set through
            /// Control.BackgroundProperty from ApplicationPageBackgroundThemeBrush, resolved as a
            /// theme resource so it tracks the theme. Unlike the text blocks, it gets no style key.
            /// </summary>
            internal void Setup_component_39(global::JalneTec.RalriTia.Views.PageBase component)
            {
                __that._component_39 = component;
                global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(component, global::Microsoft.UI.Xaml.Controls.Control.BackgroundProperty, "ApplicationPageBackgroundThemeBrush", isThemeResourceExtension: true, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
                global::Uno.UI.FrameworkElementHelper.SetBaseUri(component, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
                component.CreationComplete();
            }
        }

        /// <summary>
        /// Declares five operations a bindings object must provide: Initialize, Update,
        /// UpdateResources, StopTracking, and NotifyXLoad, which takes an element name. Only the
        /// signatures are declared here, so what each call does depends on the type that implements
        /// it.
        /// </summary>
        private interface IStatusPage_Bindings
        {
            void Initialize();
            void Update();
            void UpdateResources();
            void StopTracking();
            void NotifyXLoad(string name);
        }
    }
}
