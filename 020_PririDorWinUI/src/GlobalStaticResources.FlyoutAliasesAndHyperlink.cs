/*
 * Builds the Style objects for menu flyout parts, flyout presenters and HyperlinkButton as methods
 * of a nested resource-dictionary provider class. Each method creates a fresh Style every time it
 * is called. Most methods only set BasedOn to a named Material style, looked up through
 * ResourceResolverSingleton, so the target type takes that style unchanged. The others add their
 * own setters and, in three cases, their own control template. Theme-bound setters are registered
 * through SetterExtensions.ApplyThemeResourceUpdateValues and then get their value at once from
 * the XamlApply handler, while plain setters take literal values. Every lookup passes the shared
 * __ParseContext_ field, and every built object passes through __PreserveProperties before it is
 * added or returned.
 */
#pragma warning disable 105 // Ignores duplicate using during the transition period, can be removed in Uno 5.0
#pragma warning disable 114 // Base member keyword missing (Uno's Page/UserControl have different constructors than those in WUX)
#pragma warning disable 108 // Inherited member new keyword missing (ex: Page.Content)
#pragma warning disable 8019 // Ignores duplicate using during the transition period, can be removed in Uno 6.0
#pragma warning disable 1591 // Compiling msbuild generated files
#pragma warning disable CS0612
#pragma warning disable CS0618
#pragma warning disable CS0169 // Field is never used.
#pragma warning disable CS0414 // Suppress warnings for fields assigned but never used (property-backing fields).
#pragma warning disable 0324 // Enable Uno.SourceGenerators.ImportResourceFromAttribute to generate '__resource' symbols
using System.Collections.Concurrent;
using Microsoft.UI.Xaml.Media;
using Windows.UI;
using RadialCorners = Uno.UI.RadialGradientHelper.RadialCorners;
using RadialGradientCenter = Uno.UI.RadialGradientHelper.RadialGradientCenter;
using RadialGradientEllipseRadii = Uno.UI.RadialGradientHelper.RadialGradientEllipseRadii;
using RadialGradientCircleRadius = Uno.UI.RadialGradientHelper.RadialGradientCircleRadius;
using ColorStop = Uno.UI.RadialGradientHelper.ColorStop;
using ColorStopCollection = Microsoft.UI.Xaml.Media.GradientStopCollection;
using Uno;
using Uno.UI;
using Uno.UI.Xaml;
using Uno.UI.DataBinding;
using Uno.UI.Helpers.Xaml;
using Uno.UI.Xaml.Input;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Media.Imaging;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Controls.Primitives;
using Microsoft.UI.Xaml.Data;
using Microsoft.UI.Xaml.Shapes;
using Microsoft.UI.Xaml.Media;
namespace PririDor.WinUI
{
	public sealed partial class GlobalStaticResources
	{
		internal sealed partial class ResourceDictionarySingleton__mergedpages_v2_44627d8de4433209f2b1934267892e44 : global::Uno.UI.IXamlResourceDictionaryProvider
		{
			/// <summary>
			/// Builds a MenuFlyoutSubItem style with surface colours, a height taken from a
			/// resource, zero padding and its own template. __ResourceOwner_1 is used only as the
			/// owner handed to CreateControlTemplate.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_83(object __ResourceOwner_1)
			{
				// The style starts with only its target type, and setters are appended below.
				// Setters for properties declared on Control and FrameworkElement still apply,
				// because MenuFlyoutSubItem inherits them.
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem),
				};
				// Foreground is a theme resource. ApplyThemeResourceUpdateValues records the key
				// OnSurfaceBrush on the setter so the value can be refreshed when the theme
				// changes. The XamlApply handler then fills Value at once with the current
				// resolution of the same key, so the setter already holds a brush when the style
				// is returned.
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}, "OnSurfaceBrush", __ParseContext_, isThemeResourceExtension:true, isParserLevelOnly:false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0( __p1 => 	__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("OnSurfaceBrush", typeof(object), __ParseContext_)))));
				// Background uses the same record-then-resolve pattern as Foreground, keyed on
				// SurfaceBrush.
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				}, "SurfaceBrush", __ParseContext_, isThemeResourceExtension:true, isParserLevelOnly:false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0( __p1 => 	__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceBrush", typeof(object), __ParseContext_)))));
				// Height skips ApplyThemeResourceUpdateValues, so MaterialFlyoutMenuItemHeight is
				// resolved only here, when the style is built. A later theme switch leaves the
				// height at the value first found.
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(new global::Microsoft.UI.Xaml.Setter
				{
					// The key is looked up with typeof(object), so no target type is requested
					// from the resolver at this point.
					Property = Microsoft.UI.Xaml.FrameworkElement.HeightProperty,
				}, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0( __p1 => 	__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFlyoutMenuItemHeight", typeof(object), __ParseContext_)))));
				// Padding is a literal: Thickness(0) sets all four sides to 0, with no resource
				// lookup.
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(0), 
				}));
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// CreateControlTemplate pairs __ResourceOwner_1 with the builder method
					// Build_ResDicΞ82_StyΞ4_Set_ValΞ0_ConTem. The method is passed as a delegate
					// and is not called here, so the template's visual tree is built later, each
					// time a control instantiates the template.
					Property = Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ82_StyΞ4_Set_ValΞ0_ConTem)), 
				}));
				// Returns the style with all five setters in place, typed as object like every
				// getter shown here.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(s);
			}
			/// <summary>
			/// Builds a MenuFlyoutSeparator style with a theme-bound background, vertical padding
			/// and its own template. Unlike Get_83, it adds no foreground or height setter.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_84(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutSeparator),
				};
				// SurfaceVariantBrush is bound the same way as the brushes in Get_83: recorded for
				// theme updates, then resolved immediately.
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = Microsoft.UI.Xaml.Controls.Control.BackgroundProperty,
				}, "SurfaceVariantBrush", __ParseContext_, isThemeResourceExtension:true, isParserLevelOnly:false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0( __p1 => 	__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SurfaceVariantBrush", typeof(object), __ParseContext_)))));
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// Thickness(0, 8) is the two-value form: left and right are 0, top and bottom
					// are 8. For example, a separator gets 8 units of space above and 8 below, but
					// none at either side.
					Property = Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
					Value = new global::Microsoft.UI.Xaml.Thickness(0, 8), 
				}));
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					// The template comes from Build_ResDicΞ83_StyΞ2_Set_ValΞ0_ConTem and is
					// created through CreateControlTemplate, in the same deferred way as the
					// sub-item template.
					Property = Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ83_StyΞ2_Set_ValΞ0_ConTem)), 
				}));
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(s);
			}
			/// <summary>
			/// Builds an alias style for FlyoutPresenter. It has no setters of its own and takes
			/// everything from MaterialFlyoutPresenterStyle through BasedOn.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_85(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.FlyoutPresenter),
				};
				// XamlApply runs the XamlApplyHandler1 lambda on s and hands s back, so BasedOn is
				// already assigned when __PreserveProperties receives the style.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1( __p1 => {
				// The resolved value is cast explicitly to Style. A resource under this key that
				// is not a Style would make the cast throw InvalidCastException when this getter
				// runs.
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialFlyoutPresenterStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})));
			}
			/// <summary>
			/// MenuFlyoutPresenter alias, using the same single-BasedOn pattern as Get_85 and
			/// pointing at MaterialMenuFlyoutPresenterStyle.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_86(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutPresenter),
				};
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1( __p1 => {
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMenuFlyoutPresenterStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})));
			}
			/// <summary>
			/// MenuFlyoutItem alias over MaterialMenuFlyoutItemStyle. Because no setters are added,
			/// any change to how these items look has to be made in that base style.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_87(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutItem),
				};
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1( __p1 => {
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMenuFlyoutItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})));
			}
			/// <summary>
			/// ToggleMenuFlyoutItem alias whose whole content is the BasedOn lookup of
			/// MaterialToggleMenuFlyoutItemStyle.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_88(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.ToggleMenuFlyoutItem),
				};
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1( __p1 => {
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialToggleMenuFlyoutItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})));
			}
			/// <summary>
			/// RadioMenuFlyoutItem alias whose whole content is the BasedOn lookup of
			/// MaterialRadioMenuFlyoutItemStyle.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_89(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.RadioMenuFlyoutItem),
				};
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1( __p1 => {
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialRadioMenuFlyoutItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})));
			}
			/// <summary>
			/// A second MenuFlyoutSubItem style, built independently of Get_83. It adds no setters
			/// and inherits everything from MaterialMenuFlyoutSubItemStyle, so the two resources
			/// can style the same control type differently.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_90(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutSubItem),
				};
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1( __p1 => {
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMenuFlyoutSubItemStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})));
			}
			/// <summary>
			/// A second MenuFlyoutSeparator style, separate from Get_84, that only aliases
			/// MaterialMenuFlyoutSeparatorStyle. Its padding and background come from that base
			/// rather than from the literal and SurfaceVariantBrush values set in Get_84.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_91(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.MenuFlyoutSeparator),
				};
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1( __p1 => {
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialMenuFlyoutSeparatorStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})));
			}
			/// <summary>
			/// Builds a complete HyperlinkButton style with no BasedOn. Foreground, padding, font
			/// size and font family each follow a theme resource whose key starts with
			/// HyperlinkButton, and the template is its own.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_92(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.HyperlinkButton),
				};
				// All four value setters use the record-then-resolve pattern, so each is re-read
				// on a theme change, unlike the static Height in Get_83.
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}, "HyperlinkButtonForeground", __ParseContext_, isThemeResourceExtension:true, isParserLevelOnly:false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0( __p1 => 	__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HyperlinkButtonForeground", typeof(object), __ParseContext_)))));
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					// Padding comes from a resource here rather than a literal Thickness, so its
					// size depends on whatever HyperlinkButtonPadding resolves to.
					Property = Microsoft.UI.Xaml.Controls.Control.PaddingProperty,
				}, "HyperlinkButtonPadding", __ParseContext_, isThemeResourceExtension:true, isParserLevelOnly:false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0( __p1 => 	__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HyperlinkButtonPadding", typeof(object), __ParseContext_)))));
				// FontSize and FontFamily are theme-bound as well, so text size and face are
				// refreshed along with the colour when the theme changes.
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = Microsoft.UI.Xaml.Controls.Control.FontSizeProperty,
				}, "HyperlinkButtonFontSize", __ParseContext_, isThemeResourceExtension:true, isParserLevelOnly:false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0( __p1 => 	__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HyperlinkButtonFontSize", typeof(object), __ParseContext_)))));
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = Microsoft.UI.Xaml.Controls.Control.FontFamilyProperty,
				}, "HyperlinkButtonFontFamily", __ParseContext_, isThemeResourceExtension:true, isParserLevelOnly:false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0( __p1 => 	__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("HyperlinkButtonFontFamily", typeof(object), __ParseContext_)))));
				// The template setter is added last and uses
				// Build_ResDicΞ91_StyΞ4_Set_ValΞ0_ConTem through the same deferred
				// CreateControlTemplate call.
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(new global::Microsoft.UI.Xaml.Setter
				{
					Property = Microsoft.UI.Xaml.Controls.Control.TemplateProperty,
					Value = global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(Uno.UI.Helpers.MarkupHelper.CreateControlTemplate(__ResourceOwner_1, Build_ResDicΞ91_StyΞ4_Set_ValΞ0_ConTem)), 
				}));
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(s);
			}
			/// <summary>
			/// Builds a HyperlinkButton style that derives from MaterialHyperlinkButtonStyle but
			/// sets Foreground to SecondaryBrush. A setter in the derived style takes precedence
			/// over a setter for the same property anywhere in its BasedOn chain.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_93(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.HyperlinkButton),
				};
				// The Foreground setter is added before BasedOn is assigned. The order does not
				// affect precedence, because the style's own setters override the base style
				// either way.
				s.Setters.Add(global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(global::Uno.UI.Helpers.Xaml.SetterExtensions.ApplyThemeResourceUpdateValues(new global::Microsoft.UI.Xaml.Setter
				{
					Property = Microsoft.UI.Xaml.Controls.Control.ForegroundProperty,
				}, "SecondaryBrush", __ParseContext_, isThemeResourceExtension:true, isParserLevelOnly:false), new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler0( __p1 => 	__p1.Value = global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("SecondaryBrush", typeof(object), __ParseContext_)))));
				// This getter mixes both patterns: it appends a setter first, then runs the
				// XamlApplyHandler1 lambda to attach the base style before the result is returned.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1( __p1 => {
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialHyperlinkButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})));
			}
			/// <summary>
			/// Plain HyperlinkButton alias over MaterialHyperlinkButtonStyle. It is Get_93 without
			/// the SecondaryBrush foreground, so buttons using this resource keep the base style's
			/// foreground.
			/// </summary>
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2026", Justification = "Generated code")]
			[global::System.Diagnostics.CodeAnalysis.UnconditionalSuppressMessage("Trimming", "IL2111", Justification = "Generated code")]
			object Get_94(object __ResourceOwner_1)
			{
				var s = new global::Microsoft.UI.Xaml.Style()
				{
					TargetType = typeof(global::Microsoft.UI.Xaml.Controls.HyperlinkButton),
				};
				// As with the other aliases, each call returns a new Style object, so separate
				// calls never share one instance.
				return global::PririDor.WinUI.GlobalStaticResources.__PreserveProperties(mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.mergedpages_v2_44627d8de4433209f2b1934267892e44_XamlApply(s, new mergedpages_v2_44627d8de4433209f2b1934267892e44XamlApplyExtensions.XamlApplyHandler1( __p1 => {
				__p1.BasedOn = (global::Microsoft.UI.Xaml.Style) global::Uno.UI.ResourceResolverSingleton.Instance.ResolveResourceStatic("MaterialHyperlinkButtonStyle", typeof(global::Microsoft.UI.Xaml.Style), __ParseContext_);
			})));
			}
		}
	}
}
