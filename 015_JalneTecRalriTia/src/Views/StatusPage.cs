/*
 * Builds the pieces of a status screen: three TextBlock styles and a set of per-element setup
 * routines that store each element on __that, bind it by path to the data context, and give it
 * named styles or brushes. Each style builder (ewg, ewi, ewk) gives its foreground setter to a
 * XamlApply call along with a cached handler (ewh, ewj, ewl). That handler stores the setter on
 * __that and resolves its brush by key. The control routines, from ewn on, each set their bindings
 * and resources first, then SetBaseUri, then CreationComplete. Shared state is the _component_N
 * fields on __that, the cached handler fields ewa, ewb and ewc, and the name scope reached through
 * evx.
 */
#pragma warning disable 114 // new keyword hiding
#pragma warning disable 108 // new keyword hiding
#nullable enable

namespace JalneTec.RalriTia.Views
{
	public sealed partial class StatusPage : PageBase, global::Uno.Extensions.Navigation.IForceBindingsUpdate
	{
		private sealed partial class hx
		{
#pragma warning disable 0169
			/// <summary>
			/// Builds a TextBlock style: theme-tracked foreground from "PrimaryBrush", font size
			/// 22, SemiBold weight and a 12 bottom margin. The __ResourceOwner_1 argument is not
			/// read here.
			/// </summary>
			internal object ewg(object __ResourceOwner_1)
			{
				// TargetType limits the setters below to TextBlock properties; the margin setter
				// still applies because MarginProperty is declared on FrameworkElement, a base of
				// TextBlock.
				var ResourceObject_1 = new global::Microsoft.UI.Xaml.Style
				{ TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock) }
				;

				// Setters_1 is the same collection as ResourceObject_1.Setters, so items added
				// through either name end up in one ordered list, with the foreground setter
				// first.
				var Setters_1 = ResourceObject_1.Setters;

				// The foreground setter gets no Value here. ApplyThemeResourceUpdateValues links
				// it to the "PrimaryBrush" key so the value can be re-resolved when the key's
				// resource changes. The handler passed to XamlApply below fills in the value right
				// away.
				var ThemeSetter_1 = (global::Microsoft.UI.Xaml.Setter)
				global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty }
				, "PrimaryBrush", global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_, _isHotReloadEnabled: true, _isHotReloadSourceGenEnabled: false)
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)Setters_1)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
				global::JalneTec.RalriTia.UnoHost.StatusPage_1c0a08fce3b09e0faa8e713a77e5923fXamlApplyExtensions.StatusPage_1c0a08fce3b09e0faa8e713a77e5923f_XamlApply(
				ThemeSetter_1
				, ewa ??= new global::JalneTec.RalriTia.UnoHost.StatusPage_1c0a08fce3b09e0faa8e713a77e5923fXamlApplyExtensions.XamlApplyHandler0(ewh))
				))
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ResourceObject_1
				.Setters)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty
				, Value = 22d
				}))
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ResourceObject_1
				.Setters)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontWeightProperty
				, Value = global::Microsoft.UI.Text.FontWeights.SemiBold
				}))
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ResourceObject_1
				.Setters)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty
				, Value = new global::Microsoft.UI.Xaml.Thickness(0d, 0d, 0d, 12d)
				}))
				;

				// The style goes back to the caller through __PreserveProperties, the same wrapper
				// used for every setter above, so the caller receives what that call returns.
				return
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
				ResourceObject_1
				)
				;
			}
#pragma warning restore 0169
			/// <summary>
			/// Handler run by the XamlApply call in ewg. ewg caches its delegate in ewa through
			/// ??=, so only one delegate is ever created however many times ewg runs.
			/// </summary>
			internal void ewh(global::Microsoft.UI.Xaml.Setter __p1)
			{
				// Keeps a reference to the foreground setter in _component_2 on __that, so the
				// page can reach this setter after the style is built.
				__that._component_2 = __p1;
				// Resolves "PrimaryBrush" once through the shared resolver and the common parse
				// context, and stores the result as the setter's value, typed only as object.
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("PrimaryBrush", typeof(object), global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
			}
#pragma warning disable 0169
			/// <summary>
			/// Builds a second TextBlock style: foreground tied to "CardSecondaryForegroundBrush"
			/// and a font size of 17. It sets no weight, wrapping or margin, so those fall back to
			/// whatever TextBlock would otherwise use.
			/// </summary>
			internal object ewi(object __ResourceOwner_1)
			{
				var ResourceObject_1 = new global::Microsoft.UI.Xaml.Style
				{ TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock) }
				;

				var Setters_1 = ResourceObject_1.Setters;

				// This setter follows the same pattern as in ewg but uses a different brush key.
				// Its value is filled in by ewj, whose delegate is cached in ewb.
				var ThemeSetter_1 = (global::Microsoft.UI.Xaml.Setter)
				global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty }
				, "CardSecondaryForegroundBrush", global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_, _isHotReloadEnabled: true, _isHotReloadSourceGenEnabled: false)
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)Setters_1)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
				global::JalneTec.RalriTia.UnoHost.StatusPage_1c0a08fce3b09e0faa8e713a77e5923fXamlApplyExtensions.StatusPage_1c0a08fce3b09e0faa8e713a77e5923f_XamlApply(
				ThemeSetter_1
				, ewb ??= new global::JalneTec.RalriTia.UnoHost.StatusPage_1c0a08fce3b09e0faa8e713a77e5923fXamlApplyExtensions.XamlApplyHandler0(ewj))
				))
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ResourceObject_1
				.Setters)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty
				, Value = 17d
				}))
				;

				// The wrapped style is returned, holding two setters: the foreground first, then
				// the font size of 17.
				return
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
				ResourceObject_1
				)
				;
			}
#pragma warning restore 0169
			/// <summary>
			/// XamlApply handler for the ewi style. It stores the setter in _component_3 and
			/// resolves its brush by key.
			/// </summary>
			internal void ewj(global::Microsoft.UI.Xaml.Setter __p1)
			{
				__that._component_3 = __p1;
				// The key string must match the one passed to ApplyThemeResourceUpdateValues in
				// ewi; otherwise the first value and later theme updates would come from different
				// resources.
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardSecondaryForegroundBrush", typeof(object), global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
			}
#pragma warning disable 0169
			/// <summary>
			/// Builds the largest of the three text styles: "CardForegroundBrush" foreground, size
			/// 24, wrapping on, and a 12 bottom margin.
			/// </summary>
			internal object ewk(object __ResourceOwner_1)
			{
				var ResourceObject_1 = new global::Microsoft.UI.Xaml.Style
				{ TargetType = typeof(global::Microsoft.UI.Xaml.Controls.TextBlock) }
				;

				var Setters_1 = ResourceObject_1.Setters;

				// Same theme-tracked foreground pattern as ewg and ewi. The handler is ewl, cached
				// in ewc.
				var ThemeSetter_1 = (global::Microsoft.UI.Xaml.Setter)
				global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(
				new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty }
				, "CardForegroundBrush", global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_, _isHotReloadEnabled: true, _isHotReloadSourceGenEnabled: false)
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)Setters_1)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(
				global::JalneTec.RalriTia.UnoHost.StatusPage_1c0a08fce3b09e0faa8e713a77e5923fXamlApplyExtensions.StatusPage_1c0a08fce3b09e0faa8e713a77e5923f_XamlApply(
				ThemeSetter_1
				, ewc ??= new global::JalneTec.RalriTia.UnoHost.StatusPage_1c0a08fce3b09e0faa8e713a77e5923fXamlApplyExtensions.XamlApplyHandler0(ewl))
				))
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ResourceObject_1
				.Setters)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.Controls.TextBlock.FontSizeProperty
				, Value = 24d
				}))
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ResourceObject_1
				.Setters)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.Controls.TextBlock.TextWrappingProperty
				, Value = global::Microsoft.UI.Xaml.TextWrapping.Wrap
				}))
				;

				((global::Microsoft.UI.Xaml.DependencyObjectCollection<global::Microsoft.UI.Xaml.SetterBase>)ResourceObject_1
				.Setters)
				.Add(global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Setter>(new global::Microsoft.UI.Xaml.Setter
				{ Property = global::Microsoft.UI.Xaml.FrameworkElement.MarginProperty
				, Value = new global::Microsoft.UI.Xaml.Thickness(0d, 0d, 0d, 12d)
				}))
				;

				// Returns the wrapped style with four setters, in this order: foreground, font
				// size, wrapping, margin.
				return
				global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__PreserveProperties<global::Microsoft.UI.Xaml.Style>(
				ResourceObject_1
				)
				;
			}
#pragma warning restore 0169
			/// <summary>
			/// Handler for the ewk style. It records the setter in _component_4 and gives it the
			/// "CardForegroundBrush" value.
			/// </summary>
			internal void ewl(global::Microsoft.UI.Xaml.Setter __p1)
			{
				__that._component_4 = __p1;
				__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("CardForegroundBrush", typeof(object), global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
			}
			/// <summary>
			/// Stores the TranslateTransform in ContentShift and registers it under the same name,
			/// so name lookups on the page find the same object the field holds.
			/// </summary>
			internal void ewm(global::Microsoft.UI.Xaml.Media.TranslateTransform __p1)
			{
				__that.ContentShift = __p1;
				// Registers the name in the scope reached through evx; a second registration under
				// "ContentShift" in that scope would collide with this one.
				evx.__nameScope.RegisterName("ContentShift", __p1);
			}
			/// <summary>
			/// Sets up the animated logo: keeps it in StatusLogoAnimation, registers its name,
			/// binds its source and visibility to the data context, then completes creation.
			/// </summary>
			internal void ewn(global::JalneTec.RalriTia.Controls.AnimatedLogo? __p1)
			{
				__that.StatusLogoAnimation = __p1;
				evx.__nameScope.RegisterName("StatusLogoAnimation", __p1);
				// One-way binding of Source to AnimatedLogoPath, so the logo follows changes in
				// the data context but never writes back to it.
				__p1.SetBinding(global::JalneTec.RalriTia.Controls.AnimatedLogo.SourceProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "AnimatedLogoPath"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				// Visibility follows AnimatedLogoVisible. FallbackValue and TargetNullValue are
				// both "Collapsed", so the logo is hidden both when the path cannot be resolved
				// and when the bound value is null. It is not left visible by default.
				__p1.SetBinding(global::Microsoft.UI.Xaml.UIElement.VisibilityProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "AnimatedLogoVisible"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				, FallbackValue = "Collapsed"
				, TargetNullValue = "Collapsed"
				}
				);
				// The base URI is set before CreationComplete, so anything the logo resolves from
				// a relative path can see it.
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				// CreationComplete comes last, after the bindings and the base URI are in place.
				__p1.CreationComplete();
			}
			/// <summary>
			/// Device name line: its Text is bound one way to DeviceName, and its foreground is the
			/// "OnBackgroundBrush" theme resource.
			/// </summary>
			internal void ewo(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_5 = __p1;
				__p1.SetBinding(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "DeviceName"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				// isThemeResourceExtension is true, so the brush is applied as a theme resource
				// and not as a one-time static lookup, unlike the Style lookups further down.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnBackgroundBrush", isThemeResourceExtension: true, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Host name line. Its Text binding to HostName gives no Mode, so it uses the Binding
			/// default; its visibility is bound one way to HostNameVisible.
			/// </summary>
			internal void ewp(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_6 = __p1;
				__p1.SetBinding(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "HostName"
				}
				);
				// Uses the same "OnSurfaceVariantBrush" theme brush as the clock line in ewq, so
				// the two secondary lines share one look.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnSurfaceVariantBrush", isThemeResourceExtension: true, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				__p1.SetBinding(global::Microsoft.UI.Xaml.UIElement.VisibilityProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "HostNameVisible"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Clock line. Text follows CurrentTime one way, so the display changes only when the
			/// source raises a change for that property.
			/// </summary>
			internal void ewq(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_7 = __p1;
				__p1.SetBinding(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "CurrentTime"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "OnSurfaceVariantBrush", isThemeResourceExtension: true, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				// The ClockVisible binding gives no Mode and no fallback, so it uses the Binding
				// default mode. If the path does not resolve, Visibility keeps its normal value.
				__p1.SetBinding(global::Microsoft.UI.Xaml.UIElement.VisibilityProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "ClockVisible"
				}
				);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Section title with no binding; its whole look comes from the "StatusCardTitleStyle"
			/// resource, looked up by key as a static resource.
			/// </summary>
			internal void ewr(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_8 = __p1;
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusCardTitleStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Value text shown or hidden through NoAdaptersVisible. No Text binding is set in this
			/// routine, so its text must come from somewhere else.
			/// </summary>
			internal void ews(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_9 = __p1;
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				__p1.SetBinding(global::Microsoft.UI.Xaml.UIElement.VisibilityProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "NoAdaptersVisible"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Another card title that uses "StatusCardTitleStyle", stored in _component_10.
			/// </summary>
			internal void ewt(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_10 = __p1;
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusCardTitleStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Shows WebUiUrls one way with the "CardForegroundBrush" theme foreground. No wrapping
			/// is set, so long text is handled by whatever the TextBlock otherwise uses.
			/// </summary>
			internal void ewu(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_11 = __p1;
				__p1.SetBinding(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "WebUiUrls"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "CardForegroundBrush", isThemeResourceExtension: true, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Border placed in Grid column 0 and styled by "StatusCardStyle". The column applies
			/// only if the Border's parent is a Grid.
			/// </summary>
			internal void ewv(global::Microsoft.UI.Xaml.Controls.Border? __p1)
			{
				__that._component_12 = __p1;
				// Grid.SetColumn is an attached property, so calling it before the Border is added
				// to a Grid is fine; the Grid reads it when it lays out.
				global::Microsoft.UI.Xaml.Controls.Grid.SetColumn(__p1, 0);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusCardStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Card title stored in _component_13, styled like the other titles through
			/// "StatusCardTitleStyle".
			/// </summary>
			internal void eww(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_13 = __p1;
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusCardTitleStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Player status text bound one way to PlayerStatus, with a directly applied theme
			/// foreground and no Style.
			/// </summary>
			internal void ewx(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_14 = __p1;
				__p1.SetBinding(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "PlayerStatus"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.Controls.TextBlock.ForegroundProperty, "CardForegroundBrush", isThemeResourceExtension: true, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Now-playing text: bound one way to NowPlaying for its content and to
			/// NowPlayingVisible for whether it shows. It uses the shared "StatusValueStyle".
			/// </summary>
			internal void ewy(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_15 = __p1;
				__p1.SetBinding(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "NowPlaying"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				// The style is applied after the Text binding is set. A Style only supplies values
				// for properties that have no local value, so the bound Text is not overwritten.
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				__p1.SetBinding(global::Microsoft.UI.Xaml.UIElement.VisibilityProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "NowPlayingVisible"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Label with no bound text, styled by "StatusLabelStyle" and stored in _component_16.
			/// </summary>
			internal void ewz(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_16 = __p1;
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusLabelStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Output summary text bound one way to OutputSummary and styled as a value with
			/// "StatusValueStyle".
			/// </summary>
			internal void exa(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_17 = __p1;
				__p1.SetBinding(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "OutputSummary"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Border placed in Grid row 0 with "StatusCardStyle". It uses a row where ewv uses a
			/// column, so the two cards sit in differently arranged grids.
			/// </summary>
			internal void exb(global::Microsoft.UI.Xaml.Controls.Border? __p1)
			{
				__that._component_18 = __p1;
				global::Microsoft.UI.Xaml.Controls.Grid.SetRow(__p1, 0);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusCardStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Card title stored in _component_19, styled like the others through
			/// "StatusCardTitleStyle".
			/// </summary>
			internal void exc(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_19 = __p1;
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusCardTitleStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Static label stored in _component_20 with "StatusLabelStyle".
			/// </summary>
			internal void exd(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_20 = __p1;
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusLabelStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Version text bound one way to Version and styled with "StatusValueStyle".
			/// </summary>
			internal void exe(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_21 = __p1;
				__p1.SetBinding(global::Microsoft.UI.Xaml.Controls.TextBlock.TextProperty
				, new global::Microsoft.UI.Xaml.Data.Binding
				{ Path = "Version"
				, Mode = global::Microsoft.UI.Xaml.Data.BindingMode.OneWay
				}
				);
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusValueStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
			/// <summary>
			/// Label stored in _component_22 and styled with "StatusLabelStyle". Like each control
			/// routine here, it sets the base URI and then calls CreationComplete last.
			/// </summary>
			internal void exf(global::Microsoft.UI.Xaml.Controls.TextBlock? __p1)
			{
				__that._component_22 = __p1;
				global::Uno.UI.ResourceResolverSingleton.Instance.ApplyResource(__p1, global::Microsoft.UI.Xaml.FrameworkElement.StyleProperty, "StatusLabelStyle", isThemeResourceExtension: false, isHotReloadSupported: false, context: global::JalneTec.RalriTia.UnoHost.GlobalStaticResources.__ParseContext_);
				global::Uno.UI.FrameworkElementHelper.SetBaseUri(__p1, __baseUri_StatusPage_1c0a08fce3b09e0faa8e713a77e5923f);
				__p1.CreationComplete();
			}
		}
	}
}
